// Stand-in for the Android native plug-in's event dispatching (CEvent, EventDispatcher) and Singletone<T>.
using System.Collections.Generic;
using UnityEngine;

public delegate void EventHandlerFunction();
public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent
{
	public object data;
	public EventDispatcher dispatcher;
}

public class EventDispatcher : MonoBehaviour
{
	Dictionary<string, List<System.Delegate>> listeners = new Dictionary<string, List<System.Delegate>>();

	public void addEventListener(string name, EventHandlerFunction f) { Add(name, f); }
	public void addEventListener(string name, DataEventHandlerFunction f) { Add(name, f); }
	public void removeEventListener(string name, DataEventHandlerFunction f) { Remove(name, f); }

	void Add(string name, System.Delegate f)
	{
		if (!listeners.ContainsKey(name)) listeners[name] = new List<System.Delegate>();
		listeners[name].Add(f);
	}

	void Remove(string name, System.Delegate f)
	{
		if (listeners.ContainsKey(name)) listeners[name].Remove(f);
	}

	public void dispatch(string name, object data = null)
	{
		if (!listeners.ContainsKey(name)) return;
		CEvent e = new CEvent { data = data, dispatcher = this };
		foreach (System.Delegate f in listeners[name].ToArray()) {
			if (f is EventHandlerFunction) ((EventHandlerFunction)f)();
			else ((DataEventHandlerFunction)f)(e);
		}
	}

	// An answer from the device arrives on a later frame.
	protected void later(System.Action answer)
	{
		// Here the answer is made up and sent by a coroutine on this object one frame later, not
		// sent back from the device.
		StartCoroutine(Later(answer));
	}

	System.Collections.IEnumerator Later(System.Action answer)
	{
		yield return null;
		answer();
	}
}

public class Singletone<T> : EventDispatcher where T : MonoBehaviour, new()
{
	protected static T _instance;

	public static T instance {
		get {
			if (_instance == null) {
				_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}
}
