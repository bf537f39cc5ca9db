/*
 * Starts one shared RevMob session with a per-platform app ID table and creates a fullscreen ad
 * from it. It then logs the ad callbacks it receives. Its game object survives scene loads until
 * an ad fails, is displayed, is clicked or is closed, and then it destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;


public class RevMobTest : MonoBehaviour,IRevMobListener {
	
	private static Dictionary<string, string> appIds = new Dictionary<string, string>() { 
		{"Android","YOUR_REVMOB_ANDROID_APP_ID"},
		{"IOS","YOUR_REVMOB_IOS_APP_ID"} 
	};
	private static RevMob revmob;
	public RevMobFullscreen fullscreen;
	private RevMobPopup popup;
	private RevMobLink adLink;
	
	void Awake () {
		//start only one revmob
		DontDestroyOnLoad(gameObject);
		// Because revmob is static, a later instance of this object reuses the first session and
		// only creates its own fullscreen ad.
		if(revmob == null) // IMPORTANT
		revmob = RevMob.Start(appIds,gameObject.name);
		// If no session exists, fullscreen is left unset.
		if (revmob != null) {
			fullscreen = revmob.CreateFullscreen ("YOUR_REVMOB_PLACEMENT_ID");
		}
		
	}
	
	void OnApplicationFocus(){
	}
	
	void Update () {
	}
	
	public void AdDidReceive(string revMobAdType) {
		Debug.Log(">>> AdDidReceive: "+revMobAdType);
	}
	
	public void AdDidFail(string revMobAdType) {
		Debug.Log(">>> AdDidFail: "+revMobAdType);
		// This and the next three callbacks end the object's scene-surviving lifetime.
		DestroyObject(gameObject);
	}
	
	public void AdDisplayed(string revMobAdType) {
		Debug.Log(">>> AdDisplayed: "+revMobAdType);
		DestroyObject(gameObject);
	}
	
	public void UserClickedInTheAd(string revMobAdType) {
		Debug.Log(">>> AdClicked: "+revMobAdType);
		DestroyObject(gameObject);
	}
	
	public void UserClosedTheAd(string revMobAdType) {
		Debug.Log(">>> AdClosed: "+revMobAdType);
		DestroyObject(gameObject);
	}
	
	public void InstallDidReceive(string message) {
	}
	
	public void InstallDidFail(string message) {
	}
}
