// Stand-in for the Facebook SDK for Unity (FB, FBResult): logged; init, login and API requests answer through their callbacks as the SDK does, without reaching a server.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate(FBResult result);
	public enum HttpMethod { POST }
}

// The game only logs a result, so it carries nothing.
public class FBResult { }

public static class FB
{
	public static bool IsLoggedIn { get; private set; }

	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null)
	{
		Engine.Print("facebook: init");
		onInitComplete();
	}

	// The user signs in and grants what is asked.
	public static void Login(string scope, Facebook.FacebookDelegate callback = null)
	{
		Engine.Print("facebook: login (" + scope + ")");
		IsLoggedIn = true;
		if (callback != null) callback(new FBResult());
	}

	public static void Logout()
	{
		Engine.Print("facebook: logout");
		IsLoggedIn = false;
	}

	public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		Engine.Print("facebook: " + method + " " + query);
		if (callback != null) callback(new FBResult());
	}
}
