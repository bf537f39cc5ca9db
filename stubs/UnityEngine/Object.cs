// Stand-in for UnityEngine (Unity 4 API): Object (null once destroyed), Component, Behaviour, MonoBehaviour, attributes.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Object
	{
		internal string objName;
		internal bool destroyed;

		public string name
		{
			get { return this is Component c ? c.go.objName : objName; }
			set { if (this is Component c) c.go.objName = value; else objName = value; }
		}

		// As in the engine, a destroyed object equals null and tests false.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = !a, bn = !b; return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o is null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original) { return Engine.Clone(original, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, true, position, rotation); }
		public static void Destroy(Object obj) { if (!ReferenceEquals(obj, null)) Engine.destroyQueue.Add(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target is Component c ? c.go : target as GameObject;
			if (!ReferenceEquals(g, null)) g.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			Object[] all = FindObjectsOfType(typeof(T));
			return all.Length > 0 ? (T)all[0] : null;
		}
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new System.Collections.Generic.List<Object>();
			// Only components are searched, and Transforms are never added to Engine.components,
			// so asking for GameObject or Transform gives an empty array here, unlike Unity, which
			// returns the active ones.
			foreach (Component c in Engine.components)
				if (type.IsInstanceOfType(c) && !c.destroyed && c.go.activeInHierarchy) found.Add(c);
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Collider collider { get { return go.GetComponent<Collider>(); } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public AudioSource audio { get { return go.GetComponent<AudioSource>(); } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { go.BroadcastMessage(methodName, null, options); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { go.SendMessageUpwards(methodName, null, options); }
		internal virtual void EngineAwake() { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public static void print(object message) { Debug.Log(message); }
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class Coroutine { internal bool done; }


	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
