/*
 * Slides a news panel between hidden, loading and shown positions and spawns the news prefab,
 * whose NewsPanel2 fetches the news. Children report back through MoveToLoading and
 * WebSpriteLoaded messages sent upward, and showingNews records whether the panel is out.
 */
using UnityEngine;

public class NewsPanel1 : MonoBehaviour
{
	public GameObject newsSpritePrefab;
    public GameObject newsImageAnchor;

	public GameObject loadingBar;
	public GameObject loadedBar;
		
	public bool showingNews = false;
	
	private GameObject webSprite = null;
		
	void Start() {
		showingNews = false;
		if (GlobalData.triedToAutoShowNews == false) {
			CheckForNewNews();
			// Set only after the call, because CheckForNewNews returns early once this flag is
			// true.
			GlobalData.triedToAutoShowNews = true;
		}
	}
	
	void Update() {}
	
	void MoveToShow() {
		showingNews = true;
		float z = transform.localPosition.z;
		transform.localPosition = new Vector3(1.23f, 0f, z);
	}
	void MoveToHide() {
		showingNews = false;
		transform.localPosition = new Vector3(0f, 0f, 0f);
	}
	void MoveToLoading() {
		showingNews = true;
		float z = transform.localPosition.z;
		transform.localPosition = new Vector3(0.23f, 0f, z);
	}
	
	bool InternetAvailable() {
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork ||
		    Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		     return true;

		else return false;
	}
	
	void CheckForNewNews() {
		
		if (!InternetAvailable())
			return;
		
		if (GlobalData.triedToAutoShowNews == true)
			return;
		
		if (webSprite != null)	
			return;
	
		webSprite = (GameObject)(Instantiate(newsSpritePrefab));
		webSprite.transform.parent = newsImageAnchor.transform;
		webSprite.transform.localPosition = new Vector3(0f, 0f, 0f);
		NewsPanel2 newsPanel = webSprite.GetComponent<NewsPanel2>();
		// Set right after Instantiate, before the new object's Start launches its download
		// coroutine, so that coroutine reads the automatic case.
		newsPanel.wasTriggeredByUser = false;
	}
	
	void OnNewsButton() {
		
		// With no prefab spawned yet, the user path spawns one and lets NewsPanel2 show it after
		// the news text arrives.
		if (!showingNews && webSprite == null) {
			
			if(!InternetAvailable())
				return;
			
			webSprite = (GameObject)(Instantiate(newsSpritePrefab));
			webSprite.transform.parent = newsImageAnchor.transform;	
			webSprite.transform.localPosition = new Vector3(0f, 0f, 0f);
			NewsPanel2 newsPanel = webSprite.GetComponent<NewsPanel2>();
			newsPanel.wasTriggeredByUser = true;
		}

		else if (webSprite != null  && showingNews == false) {
			
			NewsPanel2 newsPanel = webSprite.GetComponent<NewsPanel2>();
			newsPanel.wasTriggeredByUser = true;
			// Returns true only when the image child already exists; otherwise it starts the image
			// download, and WebSpriteLoaded shows the panel later.
			var didQuicklyLoad = newsPanel.LoadAndShowWebSprite();
			if (didQuicklyLoad) {
				MoveToShow();
			}
		}
		
		else if (webSprite != null  && showingNews == true) {
			MoveToHide();
		}
	}
	
	void WebSpriteLoaded(GameObject sprite) {
		loadedBar.SetActive(true);
		loadingBar.SetActive(false);
		MoveToShow();
	}
}
