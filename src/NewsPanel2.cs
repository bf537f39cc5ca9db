/*
 * Downloads a short news listing, decides whether to show it, and creates a WebSprite2 child to
 * fetch its picture. The listing must begin with a fixed marker, followed by the news number, the
 * image file name relative to the news folder, and a link. When the picture arrives, it becomes a
 * button that opens the link and loads the level select scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewsPanel2 : MonoBehaviour
{
    public List<string> wwwListing ;
	
	public int newsID;
	public string newsImageURL;
	public string newsHyperlink;
	
	public bool wasTriggeredByUser;
	public bool loadedAndReady;
	public bool failedToLoad;
	
	private GameObject myWebSprite;
		
	void Awake() {
		myWebSprite = null;
		loadedAndReady = false;
		failedToLoad = false;
	}
		
	void Start() {
		StartCoroutine(LoadNewsInfoFromWeb());
	}
	
	void Update() {}
	
	/// <summary>
	/// Splits on semicolons and newlines and drops blank pieces without trimming the kept ones, so
	/// A;7;pic.png;L followed by a newline gives four entries.
	/// </summary>
	void wwwStr2Array(string str) {
		wwwListing.Clear();
		string[] subStrings = str.Split(new char[]{';', '\n'});
		foreach (string subString in subStrings) {
			if (subString.Trim()!=string.Empty) { //ignore empty strings
				wwwListing.Add(subString);
			}
		}
	}

	IEnumerator LoadNewsInfoFromWeb() {
		string newsBase = "http://www.news-host.example/news_creeps/";
		WWW www = null;
		www = new WWW(newsBase + "iphone_r.txt"); //portrait

        if (www == null)
		    yield break;

        yield return www;


	    if(!string.IsNullOrEmpty(www.error))  {
	        failedToLoad = true;
	        Debug.Log(www.error);
	        yield break;
	    }		
		
        wwwStr2Array(www.text);

        if (wwwListing.Count == 0)
			yield break;
		
		if (wwwListing[0] != "12345") //if the file read does not have this id, consider it corrupt
            yield break;
        
		// A number that fails to parse leaves newsID at 0, which the automatic path below refuses
		// to show.
		int.TryParse(wwwListing[1], out this.newsID);
		
		newsImageURL = newsBase + wwwListing[2];
		newsHyperlink = wwwListing[3];
		
		if (wasTriggeredByUser) {
			Creeps1FileIO.SetLastSeenNewsID(newsID);	
        	LoadAndShowWebSprite();
		}
		
		else {
			int lastSeenID = Creeps1FileIO.GetLastSeenNewsID();
			// Unprompted news shows only when its number is positive and differs from the stored
			// one, so each item appears once.
			if (newsID > 0 && lastSeenID != newsID) {
					Creeps1FileIO.SetLastSeenNewsID(newsID);
        			LoadAndShowWebSprite();
			}
		}
		
		// Stays false on any early exit above, while failedToLoad is set only for a download
		// error.
		loadedAndReady = true;
	}
	
	public bool LoadAndShowWebSprite() {
		
		if (!myWebSprite) {			
			SendMessageUpwards("MoveToLoading", SendMessageOptions.DontRequireReceiver);
			myWebSprite = new GameObject("WebSprite");
			myWebSprite.transform.parent = gameObject.transform;
			myWebSprite.transform.localPosition = new Vector3(0f, 0f, 0f);
			var webSprite = myWebSprite.AddComponent<WebSprite2>();
			webSprite.imageUrl = newsImageURL;
			return false;
		}
		
		else return true;		
	}
	
	void WebSpriteLoaded(GameObject sprite) {
		
        var button = sprite.AddComponent<rui_instantbutton3>();
        button.targetObject = gameObject;
        button.releaseMessageName = "BrowseToNewsURL";
        button.targetScale = 1f;
        button.gameObject.layer = 13;
	}
	
	void BrowseToNewsURL() {
		// Only absolute http or https links are opened, and the scene change happens either way.
		if (IsWebLink(newsHyperlink))
			Application.OpenURL(newsHyperlink);
		Application.LoadLevel("LevelSelectScene");		
	}
	
	private static bool IsWebLink(string link) {
		if (string.IsNullOrEmpty(link))
			return false;
		System.Uri uri;
		if (!System.Uri.TryCreate(link.Trim(), System.UriKind.Absolute, out uri))
			return false;
		return uri.Scheme == System.Uri.UriSchemeHttp || uri.Scheme == System.Uri.UriSchemeHttps;
	}

}
