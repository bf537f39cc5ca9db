// Stand-in for 2D Toolkit's sprite animation (tk2dSpriteAnimator, tk2dAnimatedSprite, clips): which clip plays, nothing drawn.
using UnityEngine;

[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public string name;
}

// The playing clip (clips loop until another is played); shared by the animator and the older animated sprite.
class tk2dClipPlayer
{
	tk2dSpriteAnimationClip clip;

	public void Play(tk2dSpriteAnimationClip[] clips, string name)
	{
		tk2dSpriteAnimationClip c = System.Array.Find(clips ?? new tk2dSpriteAnimationClip[0], x => x.name == name);
		if (c == null) {
			Debug.LogError("Unable to find clip named '" + name + "' in library");
			return;
		}
		clip = c;
	}

	public bool IsPlaying(string name) { return clip != null && clip.name == name; }
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips;
	tk2dClipPlayer player = new tk2dClipPlayer();

	public void Play(string name) { player.Play(clips, name); }
	public void PlayFrom(string name, float clipStartTime) { player.Play(clips, name); }
	public bool IsPlaying(string name) { return player.IsPlaying(name); }
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public tk2dSpriteAnimationClip[] clips;
	tk2dClipPlayer player = new tk2dClipPlayer();

	public void Play(string name) { player.Play(clips, name); }
	public bool IsPlaying(string name) { return player.IsPlaying(name); }
}
