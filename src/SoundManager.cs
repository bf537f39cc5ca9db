/*
 * A persistent single sound manager that plays one-shot clips and controls the game and menu
 * music. A second copy destroys itself in Awake, and the instance property creates one on demand.
 * PlayOneShot skips a clip played less than minTimeBetweenLikeSounds ago, using per-clip timers
 * that Update advances. Each played sound gets a new child object with its own AudioSource and a
 * slightly varied pitch.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	public float minTimeBetweenLikeSounds;
	
	/// <summary>
	/// Parallel lists: the same index holds a clip and the seconds since it last played.
	/// </summary>
	public List<AudioClip> PlayedSoundClipsArray;
	public List<float> SecondsSinceLastPlayedArray;
	
	public GameObject gameMusicObj;
	public GameObject menuMusicObj;
	
	public bool bSFXEnabled;
	public bool bMusicEnabled;
	
	private static SoundManager _instance;
	
	public SoundBehavior gameMusicBehavior;
	public SoundBehavior menuMusicBehavior;
	
	public float _gameMusicVolume;

	void Awake()
	{
		if(_instance)
		{
			DestroyObject(gameObject);
			return;
		}
		else if(!_instance)
		{
			_instance = this;
			DontDestroyOnLoad(_instance);
		}
		
		gameMusicBehavior = gameMusicObj != null ? gameMusicObj.GetComponent<SoundBehavior>() : null;
		menuMusicBehavior = menuMusicObj != null ? menuMusicObj.GetComponent<SoundBehavior>() : null;
		
		PlayedSoundClipsArray = new List<AudioClip>();
		SecondsSinceLastPlayedArray = new List<float>();
		
		// A stored value of 0 means effects are off.
		bSFXEnabled = Creeps1FileIO.GetSFXEnabled() == 0 ? false : true;
		bMusicEnabled = true;
		
		// The static setter works through instance, which is already this object here.
		gameMusicVolume = 1.0f;
	}

	public static SoundManager instance
	{
        get
        {
			if (_instance == null)
			{
				_instance =
                            new GameObject("_SoundManager").AddComponent<SoundManager>();
				_instance.minTimeBetweenLikeSounds = 0.1f;
            	DontDestroyOnLoad(_instance);
			}
            return _instance;
        }
    }
	
	public static float gameMusicVolume
	{
		get
		{
			return _instance._gameMusicVolume;
		}
		set
		{
			instance._gameMusicVolume = value;
		}
	}

	void Update ()
	{
		int songTimerCount = SecondsSinceLastPlayedArray.Count;
		for(int songTimerIndex = 0; songTimerIndex < songTimerCount; ++songTimerIndex)
		{
			SecondsSinceLastPlayedArray[songTimerIndex] += Time.deltaTime;
		}
		
	}
	
	int GetClipStatsIndex(AudioClip audioClip)
	{
		int songIndexCount = PlayedSoundClipsArray.Count;
		for(int songIndex = 0; songIndex < songIndexCount; ++songIndex)
		{
			if(PlayedSoundClipsArray[songIndex] == audioClip)
			{
				return songIndex;
			}
		}
		
		return -1;
	}
		
	static public OneShotSound PlayOneShot(
								AudioClip audioClip,
								float volume = 1.0f,
								float pitch = 1.0f,
								GameObject objectToNotifyWhenDone = null,
								string functionToCallWhenDone = null,
								float pitchVariation = 0.12f)

	{
		if(!audioClip)
		{
			return null;
		}
		
		if(!instance.bSFXEnabled)
		{
			return null;
		}
		
		int clipStatsIndex = instance.GetClipStatsIndex(audioClip);
		float secondsSinceLastPlayed = 0.0f;
		if(clipStatsIndex < 0)
		{
			instance.PlayedSoundClipsArray.Add(audioClip);
			// A new clip's timer starts at the threshold, so its first play is never skipped.
			instance.SecondsSinceLastPlayedArray.Add(_instance.minTimeBetweenLikeSounds);
			
			clipStatsIndex = instance.GetClipStatsIndex(audioClip);
			secondsSinceLastPlayed = instance.SecondsSinceLastPlayedArray[clipStatsIndex];
		}
		else
		{
			secondsSinceLastPlayed = instance.SecondsSinceLastPlayedArray[clipStatsIndex];
		}
		
		if(secondsSinceLastPlayed < instance.minTimeBetweenLikeSounds)
		{
			return null;
		}
		
		GameObject obj = new GameObject("One Shot Sound");
		OneShotSound sound = obj.AddComponent<OneShotSound>();
		obj.AddComponent<AudioSource>();
		
		sound.transform.parent = instance.transform;
		sound.audio.clip = audioClip;
		sound.audio.loop = false;
		// Random.Range with ints excludes 100, so the factor runs from -0.5 to 0.49. With
		// variation 0.12, a pitch of 1 ends between 0.94 and about 1.059.
		float deviation = ((Random.Range(0,100) - 50)/100.0f) * pitchVariation;
		sound.audio.pitch = pitch + deviation;
		sound.audio.volume = volume;
		sound.audio.playOnAwake = false;
		
		sound.Play();
		if(clipStatsIndex >= 0)
		{
			// Resetting the timer makes any play of this clip within the window return null.
			instance.SecondsSinceLastPlayedArray[clipStatsIndex] = 0.0f;
		}
		
		sound.RegisterForSoundEndedCallback(objectToNotifyWhenDone, functionToCallWhenDone);
		
		return sound;
	}
	
	static public void StartGameMusic()
	{
		// Starts music only when it is not already playing, so repeated calls don't restart the
		// track.
		if(instance.bMusicEnabled && !instance.gameMusicBehavior.IsPlaying())
		{	instance.gameMusicBehavior.Play(gameMusicVolume);
		}
	}
	
	static public void StopGameMusic()
	{
		instance.gameMusicBehavior.Stop();
	}
	
	static public void GameMusic_EnableHPFilter(bool bEnable)
	{
		instance.gameMusicBehavior.EnableHPFilter(bEnable);
	}
	
	static public void StartMenuMusic()
	{
		if(instance.bMusicEnabled && !instance.menuMusicBehavior.IsPlaying())
		{	instance.menuMusicBehavior.Play(1.0f);
		}
	}
	
	static public void StopMenuMusic()
	{
		instance.menuMusicBehavior.Stop();
	}
	
	static public void ToggleEnableSFX()
	{
		instance.bSFXEnabled = !instance.bSFXEnabled;
	}
	
	static public void ToggleEnableMusic()
	{
		instance.bMusicEnabled = !instance.bMusicEnabled;
	}
	
	static public bool IsSFXEnabled()
	{
		return instance.bSFXEnabled;	
	}
	
	static public bool IsMusicEnabled()
	{
		return instance.bMusicEnabled;	
	}
	
	static public void SetMusicClip(AudioClip music)
	{
		StopGameMusic();
		// The clip is swapped while stopped; StartGameMusic plays it.
		instance.gameMusicBehavior.audio.clip = music;
	}
	
	public void Wut()
	{
		ToggleEnableSFX();	
	}
}
