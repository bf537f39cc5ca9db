// Stand-in for the RevMob ad SDK for Unity: logged; the ad events are sent to the listener object by name, as the SDK sends them.
using System.Collections.Generic;
using UnityEngine;

// The SDK calls the listener's methods by message name (see Send), never through the interface.
public interface IRevMobListener { }

public class RevMob
{
	internal string listenerName;

	public static RevMob Start(Dictionary<string, string> appIds, string gameObjectName)
	{
		Engine.Print("revmob: start session " + appIds["Android"]);
		return new RevMob { listenerName = gameObjectName };
	}

	internal void Send(string message, string adType)
	{
		GameObject listener = GameObject.Find(listenerName);
		if (listener) listener.SendMessage(message, adType, SendMessageOptions.DontRequireReceiver);
	}

	// The ad loads at once.
	public RevMobFullscreen CreateFullscreen(string placementId)
	{
		Engine.Print("revmob: load fullscreen ad " + placementId);
		Send("AdDidReceive", "Fullscreen");
		return new RevMobFullscreen { revmob = this };
	}
}

public class RevMobFullscreen
{
	internal RevMob revmob;

	public void Show()
	{
		Engine.Print("revmob: show fullscreen ad");
		revmob.Send("AdDisplayed", "Fullscreen");
	}
}

public class RevMobPopup { }

public class RevMobLink { }
