// Stand-in for UnityEngine (Unity 4 API): AudioClip and AudioSource; silent, playing lasts the clip's length.
using System;

namespace UnityEngine
{
	// Clips made by the host are blank; length in seconds.
	public sealed class AudioClip : Object
	{
		public float length = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute, playOnAwake = true;
		public float volume = 1f, pitch = 1f;
		[NonSerialized] bool playing;
		[NonSerialized] float end;

		public bool isPlaying { get { return playing && (loop || Time.realtimeSinceStartup < end); } }

		public void Play()
		{
			if (!clip) return;
			playing = true;
			end = Time.realtimeSinceStartup + clip.length / Math.Max(Math.Abs(pitch), 0.01f);
			Engine.Print("sound: play " + clip.name);
		}

		public void Stop()
		{
			if (isPlaying) Engine.Print("sound: stop " + clip.name);
			playing = false;
		}

		internal override void EngineAwake() { if (playOnAwake && enabled) Play(); }
	}

	// Switched on and off only; nothing is filtered.
	public sealed class AudioHighPassFilter : Behaviour { }
}
