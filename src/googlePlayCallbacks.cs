using UnityEngine;

/// <summary>
/// Receives the Google Play connection and manager events that the splash screen registers, and
/// logs them.
/// </summary>
public class googlePlayCallbacks : MonoBehaviour
{
	public void OnPlayerConnected()
	{
		Debug.Log("Google Play: player connected");
	}
	
	public void OnPlayerDisconnected()
	{
		Debug.Log("Google Play: player disconnected");
	}
	
	public void OnAchivmentUpdated()
	{
		Debug.Log("Google Play: achievement updated");
	}
	
	public void OnPlayerInfoLoaded()
	{
		Debug.Log("Google Play: player info loaded");
	}
	
	public void OnScoreSubmited()
	{
		Debug.Log("Google Play: score submitted");
	}
}
