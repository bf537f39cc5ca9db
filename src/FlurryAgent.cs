/*
 * Wraps the Android Flurry analytics Java agent in a Unity singleton that survives scene loads.
 * Every static method goes through Instance, which creates a hidden "_FlurryAgent" GameObject on
 * first use. Calls must run in order: SetAPIKey, then StartSession, then LogEvent or
 * EndTimedEvent, then EndSession. StartSession does nothing without a key. Logging calls are
 * dropped while no session is in progress. On other platforms only the session flag changes, and
 * GetAgentVersion returns 0. Pausing and resuming the app ends and restarts the session, and
 * destroy or quit ends it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FlurryAgent: MonoBehaviour {

	// Single instance
	private static FlurryAgent instance;

	// Singleton getter
	public static FlurryAgent Instance {
		get {
			if (instance == null) {
				// AddComponent runs Awake at once, and Awake assigns instance, so the return below
				// sees the new component.
				new GameObject("_FlurryAgent").AddComponent<FlurryAgent>();
			}
			return instance;
		}
	}

	public string apiKey;
	public bool sessionInProgress;

	private AndroidJavaObject mCurrentActivity;
	private AndroidJavaClass mFlurryClass;

	/// <summary>
	/// Looks up the JNI handles for the Unity activity and the Java agent class. Off Android both
	/// fields stay null, and every use of them sits behind the same platform check.
	/// </summary>
	public FlurryAgent()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			this.mCurrentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

			mFlurryClass = new AndroidJavaClass("com.flurry.android.FlurryAgent");
		}
	}

	void Awake()
	{
		// Only the first component claims the singleton. A later one leaves the existing instance
		// and its state in place.
		if (instance == null) {
			instance = this;
			// SetAPIKey reaches the field through Instance, which creates the component before
			// assigning. This reset therefore runs before the key is stored and does not erase it.
			this.apiKey = null;
			this.sessionInProgress = false;
			DontDestroyOnLoad(instance);
		}
	}

	public static void SetAPIKey(string API_KEY)
	{
		Instance.apiKey = API_KEY;
	}

	public static void StartSession()
	{
		if(Instance.sessionInProgress)
		{
			return;
		}

		if (Instance.apiKey == null) 
		{
			return;
		}

		if(Application.platform == RuntimePlatform.Android)
		{
			// Log settings and uncaught-exception capture are reapplied on every start, just
			// before the session opens with the current activity and key.
			Instance.mFlurryClass.CallStatic("setLogLevel", 2);
			Instance.mFlurryClass.CallStatic("setLogEnabled", true);
			Instance.mFlurryClass.CallStatic("setLogEvents", true);
			Instance.mFlurryClass.CallStatic("setCaptureUncaughtExceptions", true);
			Instance.mFlurryClass.CallStatic("onStartSession", Instance.mCurrentActivity, Instance.apiKey);
		}

		// The flag is set on every platform, so off Android the logging methods pass their session
		// check and then skip the Java call.
		Instance.sessionInProgress = true;
	}

	public static void EndSession()
	{
		if(!Instance.sessionInProgress)
		{
			return;
		}

		if(Application.platform == RuntimePlatform.Android)
		{
			Instance.mFlurryClass.CallStatic("onEndSession", Instance.mCurrentActivity);
		}

		Instance.sessionInProgress = false;
	}

	public static int GetAgentVersion()
	{
		if (Application.platform == RuntimePlatform.Android)
		{
			return Instance.mFlurryClass.CallStatic<int> ("getAgentVersion");
		}

		return 0;
	}

	public static void LogEvent(string eventId, bool timed = false)
	{
		if (!Instance.sessionInProgress)
		{
			return;
		}

		if(Application.platform == RuntimePlatform.Android)
		{
			if(!timed)
			{
				Instance.mFlurryClass.CallStatic("logEvent", eventId);
			}
			else
			{
				Instance.mFlurryClass.CallStatic("logEvent", eventId, true);
			}
		}
	}

	public static void LogEvent(string eventId, Dictionary<string, string> parameters, bool timed = false)
	{
		if(!Instance.sessionInProgress)
		{
			return;
		}

		if(Application.platform == RuntimePlatform.Android)
		{
			// Builds a java.util.HashMap by calling put through raw JNI. Each key and value is
			// wrapped as a java.lang.String and released by its using block after the put, while
			// args is reused for each pair. parameters must be non-null, because foreach needs a
			// dictionary to enumerate.
			using (AndroidJavaObject hashMap = new AndroidJavaObject("java.util.HashMap")) {
				IntPtr method_Put = AndroidJNIHelper.GetMethodID(hashMap.GetRawClass(), "put",
					"(Ljava/lang/Object;Ljava/lang/Object;)Ljava/lang/Object;");
				object[] args = new object[2];

				foreach (KeyValuePair<string, string> kvp in parameters) {
					using(AndroidJavaObject k = new
						AndroidJavaObject("java.lang.String", kvp.Key)) {
						using(AndroidJavaObject v = new
							AndroidJavaObject("java.lang.String", kvp.Value)) {
							args[0] = k;
							args[1] = v;
							AndroidJNI.CallObjectMethod(hashMap.GetRawObject(),
							                          method_Put, AndroidJNIHelper.CreateJNIArgArray(args));
						}
					}
				}

				if(!timed)
				{
					Instance.mFlurryClass.CallStatic("logEvent", eventId, hashMap);
				}
				else
				{
					Instance.mFlurryClass.CallStatic("logEvent", eventId, hashMap, true);
				}
			}
		}
	}

	public static void EndTimedEvent(string eventId)
	{
		if(!Instance.sessionInProgress)
		{
			return;
		}

		if(Application.platform == RuntimePlatform.Android)
		{
			Instance.mFlurryClass.CallStatic("endTimedEvent", eventId);
		}
	}

	/// <summary>
	/// A resume goes through StartSession, so it does nothing if no key has been set or a session
	/// is already running.
	/// </summary>
	void OnApplicationPause(bool isPaused)
	{
		if (isPaused) 
		{
			EndSession ();
		} 
		else 
		{
			StartSession ();
		}
	}

	/// <summary>
	/// Destroy and quit both go through EndSession, which returns early once the flag is cleared,
	/// so the session ends only once.
	/// </summary>
	void OnDestroy()
	{
		OnApplicationQuit();
	}

	void OnApplicationQuit()
	{
		EndSession();
	}
}
