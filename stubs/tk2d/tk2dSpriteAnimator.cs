// Stand-in for 2D Toolkit's sprite animation (tk2dSpriteAnimator, tk2dAnimatedSprite, clips): clip timing only, nothing drawn.
using UnityEngine;

[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }
	public string name;
	public int frameCount = 1;
	public float fps = 30f;
	public WrapMode wrapMode;
}

// The playing clip and its time; shared by the animator and the older animated sprite.
class tk2dClipPlayer
{
	tk2dSpriteAnimationClip clip;
	float time;

	public void Play(tk2dSpriteAnimationClip[] clips, string name, float startTime, bool restart)
	{
		tk2dSpriteAnimationClip c = System.Array.Find(clips ?? new tk2dSpriteAnimationClip[0], x => x.name == name);
		if (c == null) {
			Debug.LogError("Unable to find clip named '" + name + "' in library");
			return;
		}
		if (c == clip && !restart) return;		// playing it already
		clip = c;
		time = startTime;
	}

	public bool IsPlaying(string name) { return clip != null && clip.name == name; }

	public void Tick()
	{
		if (clip == null) return;
		time += Time.deltaTime;
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && time >= clip.frameCount / clip.fps)
			clip = null;
	}
}

public class tk2dSpriteAnimator : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips;
	tk2dClipPlayer player = new tk2dClipPlayer();

	public void Play(string name) { player.Play(clips, name, 0f, false); }
	public void PlayFrom(string name, float clipStartTime) { player.Play(clips, name, clipStartTime, true); }
	public bool IsPlaying(string name) { return player.IsPlaying(name); }
	void Update() { player.Tick(); }
}

public class tk2dAnimatedSprite : tk2dSprite
{
	public tk2dSpriteAnimationClip[] clips;
	tk2dClipPlayer player = new tk2dClipPlayer();

	public void Play(string name) { player.Play(clips, name, 0f, false); }
	public bool IsPlaying(string name) { return player.IsPlaying(name); }
	void Update() { player.Tick(); }
}
