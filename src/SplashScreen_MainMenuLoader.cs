using UnityEngine;

public class SplashScreen_MainMenuLoader : MonoBehaviour
{
	public tk2dUIProgressBar	progressBar;
	
	AsyncOperation op;
	
	void Awake()
	{
		// starts a session
		FlurryAgent.SetAPIKey( "YOUR_FLURRY_API_KEY");
		FlurryAgent.StartSession();
		
		// setup google play services stuff
		GameObject googlePlayStuff = new GameObject( "_GooglePlayCallbacks");
		DontDestroyOnLoad( googlePlayStuff);
		googlePlayCallbacks callbacksComponent = googlePlayStuff.AddComponent< googlePlayCallbacks>();
		
		Singletone<GooglePlayConnection>.instance.addEventListener( "player_connected", callbacksComponent.OnPlayerConnected);
		Singletone<GooglePlayConnection>.instance.addEventListener( "player_disconnected", callbacksComponent.OnPlayerDisconnected);
		// The failure handler goes to a static, not to the component.
		Singletone<GooglePlayConnection>.instance.addEventListener( "google_play_services_connection_failed", GlobalData.OnGooglePlayServicesConnectionFailed);
		
		Singletone<GooglePlayManager>.instance.addEventListener( "achievement_updated", callbacksComponent.OnAchivmentUpdated);
		Singletone<GooglePlayManager>.instance.addEventListener( "player_loaded", callbacksComponent.OnPlayerInfoLoaded);
		Singletone<GooglePlayManager>.instance.addEventListener( "score_submited", callbacksComponent.OnScoreSubmited);

		// If play services is already connected, the connected callback is fired by hand, because
		// that event has passed.
		if( GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
			callbacksComponent.OnPlayerConnected();
		}
		
		// Listeners are registered before start so no event is missed.
		Singletone<GooglePlayConnection>.instance.start( 5);
	}
	
	void Start()
	{
		// start loading the menu scene in the background right away
		op = Application.LoadLevelAdditiveAsync( "MainMenuScene");
	}
	
	void Update()
	{
		// update the progress bar with the progress of loading the Main Menu Scene
		progressBar.Value = op.progress;
		
		// destroy self after done
		if( op.isDone)
		{
			DestroyObject( gameObject);		
		}
	}
}
