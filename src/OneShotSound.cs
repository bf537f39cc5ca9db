using UnityEngine;

/// <summary>
/// Plays its AudioSource once, then tells the registered object (if any) and destroys its own
/// object.
/// </summary>
public class OneShotSound : MonoBehaviour
{
	private GameObject objectToNotifyWhenDone;
	private string functionToCallWhenDone;
	private bool isPlaying;
	
	public void Play()
	{
		audio.Play();
		isPlaying = true;
	}
	
	public void RegisterForSoundEndedCallback(GameObject objectToNotify, string functionToCall)
	{
		objectToNotifyWhenDone = objectToNotify;
		functionToCallWhenDone = functionToCall;
	}
	
	void Update()
	{
		if (!isPlaying || audio.isPlaying)
		{
			return;
		}
		
		if (objectToNotifyWhenDone && !string.IsNullOrEmpty(functionToCallWhenDone))
		{
			objectToNotifyWhenDone.SendMessage(functionToCallWhenDone, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
}
