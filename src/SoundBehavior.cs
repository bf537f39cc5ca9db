using UnityEngine;

/// <summary>
/// A music track: plays the AudioSource on this object, with a high-pass filter on the same object
/// that can be switched on and off.
/// </summary>
public class SoundBehavior : MonoBehaviour
{
	public bool IsPlaying()
	{
		return audio.isPlaying;
	}
	
	public void Play(float volume)
	{
		audio.volume = volume;
		audio.Play();
	}
	
	public void Stop()
	{
		audio.Stop();
	}
	
	public void EnableHPFilter(bool bEnable)
	{
		AudioHighPassFilter hpFilter = GetComponent<AudioHighPassFilter>();
		if (hpFilter)
		{
			hpFilter.enabled = bEnable;
		}
	}
}
