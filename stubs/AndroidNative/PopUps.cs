// Stand-in for the Android native plug-in's native dialogs (AndroidMessage, AndroidDialog, AndroidRateUsPopUp): printed; the host or a test answers through onPopUpCallBack as the device would.
using UnityEngine;

public enum AndroidDialogResult { YES, NO, RATED, REMIND, DECLINED, CLOSED }

public abstract class AndroidPopUpBase : EventDispatcher
{
	protected static T Show<T>(string title, string message, params string[] buttons) where T : AndroidPopUpBase, new()
	{
		T popUp = new GameObject(typeof(T).Name).AddComponent<T>();
		DontDestroyOnLoad(popUp.gameObject);		// a native dialog outlives scene loads
		string line = "native dialog " + typeof(T).Name + ": " + title + ": " + message;
		for (int i = 0; i < buttons.Length; i++)
			line += " [" + i + ": " + buttons[i] + "]";
		Engine.Print(line);
		return popUp;
	}

	// The device's answer: the index of the button pressed, as a string.
	public void onPopUpCallBack(string buttonIndex)
	{
		AndroidDialogResult result = Result(int.Parse(buttonIndex));
		Destroy(gameObject);
		dispatch("complete", result);
	}

	protected abstract AndroidDialogResult Result(int button);
}

public class AndroidMessage : AndroidPopUpBase
{
	public static AndroidMessage Create(string title, string message)
	{
		return Show<AndroidMessage>(title, message, "Ok");
	}

	protected override AndroidDialogResult Result(int button) { return AndroidDialogResult.CLOSED; }
}

public class AndroidDialog : AndroidPopUpBase
{
	public static AndroidDialog Create(string title, string message, string yes, string no)
	{
		return Show<AndroidDialog>(title, message, yes, no);
	}

	protected override AndroidDialogResult Result(int button) { return button == 0 ? AndroidDialogResult.YES : AndroidDialogResult.NO; }
}

public class AndroidRateUsPopUp : AndroidPopUpBase
{
	public string url;

	public static AndroidRateUsPopUp Create(string title, string message, string url)
	{
		AndroidRateUsPopUp popUp = Show<AndroidRateUsPopUp>(title, message, "Rate", "Remind me later", "No, thanks");
		popUp.url = url;
		return popUp;
	}

	protected override AndroidDialogResult Result(int button)
	{
		if (button == 0) {
			Application.OpenURL(url);
			return AndroidDialogResult.RATED;
		}
		return button == 1 ? AndroidDialogResult.REMIND : AndroidDialogResult.DECLINED;
	}
}
