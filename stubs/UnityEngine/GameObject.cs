// Stand-in for UnityEngine (Unity 4 API): GameObject (components, activation, messages, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true, prefab, keep;
		readonly Transform trans;
		/// <summary>
		/// The tag is a plain field, so any string can be assigned here, unlike Unity, which
		/// rejects a tag that is not defined in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name)
		{
			objName = name;
			trans = new Transform();
			Attach(trans);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (!(c is Transform)) Engine.components.Add(c);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return activeFlag; } }
		internal bool ActiveChain { get { return activeFlag && (trans.par is null || trans.par.go.ActiveChain); } }
		internal GameObject Root { get { return trans.par is null ? this : trans.par.go.Root; } }
		public bool activeInHierarchy { get { return ActiveChain && !Root.prefab; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeFlag == value) return;
			activeFlag = value;
			Engine.ActiveChanged(this, value);
			if (value) Engine.Activate(this);
		}

		public void SetActiveRecursively(bool state)
		{
			SetFlags(state);
			if (state) Engine.Activate(this);
		}

		void SetFlags(bool state)
		{
			if (activeFlag != state) { activeFlag = state; Engine.ActiveChanged(this, state); }
			foreach (Transform t in trans.children.ToArray()) t.go.SetFlags(state);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T), true);
			Attach(c);
			if (Engine.building == 0 && activeInHierarchy) Engine.AwakeComponent(c);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) if (c is T t) return t;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}

		// Depth first over this object and its children; inactive objects are skipped.
		public T GetComponentInChildren<T>() where T : Component
		{
			if (!ActiveChain) return null;
			T found = GetComponent<T>();
			foreach (Transform t in trans.children)
			{
				if (found is not null) break;
				found = t.go.GetComponentInChildren<T>();
			}
			return found;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = activeInHierarchy && Engine.Deliver(this, methodName, value);
			Engine.NoReceiver(got, methodName, options);
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.NoReceiver(Broadcast(methodName, parameter), methodName, options);
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }

		bool Broadcast(string methodName, object parameter)
		{
			if (!activeInHierarchy) return false;
			bool got = Engine.Deliver(this, methodName, parameter);
			foreach (Transform t in trans.children.ToArray()) got |= t.go.Broadcast(methodName, parameter);
			return got;
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = false;
			for (Transform t = trans; t is not null; t = t.par)
				if (t.go.activeInHierarchy) got |= Engine.Deliver(t.go, methodName, value);
			Engine.NoReceiver(got, methodName, options);
		}

		// A name, or a path ("a/b/c"; a leading '/' means from a root object). Active objects only.
		public static GameObject Find(string name)
		{
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed || g.objName != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
				Transform t = g.trans;
				int i = parts.Length - 2;
				for (; i >= (rooted ? 1 : 0); i--)
				{
					t = t.par;
					if (t is null || t.go.objName != parts[i]) break;
				}
				if (i < (rooted ? 1 : 0) && (!rooted || t.par is null)) return g;
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>
		/// A tag that no object carries gives an empty array in this stub, even when the tag is not
		/// defined at all, unlike Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var found = new List<GameObject>();
			foreach (GameObject g in Engine.objects) if (!g.destroyed && g.tag == tag && g.activeInHierarchy) found.Add(g);
			return found.ToArray();
		}
	}
}
