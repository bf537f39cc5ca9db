// Stand-in for UnityEngine: Engine is not Unity API; it is what the host drives (frames, scenes, settings, input).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameStep = 1f / 30f;
		public static Action<string> output = Console.WriteLine;
		public static int exceptionCount;
		public static event Action<GameObject, bool> activeChanged;
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
		public static string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Dictionary<string, string> wwwHosts = new Dictionary<string, string>();
		public static bool online = true;          // Application.internetReachability
		public static bool quitRequested;          // set by Application.Quit
		// Input: a touch is reported while touching; after each frame Began/Moved become Stationary and an
		// Ended/Canceled touch is lifted.
		public static bool touching;
		public static Vector2 touchPosition;
		public static TouchPhase touchPhase;
		public static Vector3 acceleration;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static readonly List<WWW> downloads = new List<WWW>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static string pendingLevel;
		internal static int building, frameCount;

		class Routine { public MonoBehaviour owner; public IEnumerator e; public object wait; public int frame; public Coroutine handle; }

		public static void Print(string line) { output(line); }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void LoadScene(string name) { Load(name, false); }

		// Keeps go (and its children) out of the scene: never updated or found; Instantiate copies it.
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			var tree = new HashSet<GameObject>();
			Collect(go, tree);
			objects.RemoveAll(tree.Contains);
			components.RemoveAll(c => tree.Contains(c.go));
			return go;
		}
		static void Collect(GameObject g, HashSet<GameObject> tree) { tree.Add(g); foreach (Transform t in g.transform.children) Collect(t.go, tree); }

		public static void Frame()
		{
			frameCount++;
			// Time moves by the fixed frameStep, not by the clock. At the default 1/30, each frame
			// adds about 0.0333 s: scaled by timeScale for deltaTime and time, unscaled for
			// realtimeSinceStartup.
			Time.deltaTime = frameStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += frameStep;
			foreach (WWW w in downloads) w.isDone = true;
			downloads.Clear();
			foreach (AsyncOperation op in loads.ToArray())
			{
				// Unlike a real load, the timing is fixed: after frames 1, 2 and 3 progress reads
				// 0.3, 0.6 and 0.9, and on the fourth frame the scene is built and progress
				// becomes 1.
				if (++op.frames < 4) { op.progress = Mathf.Min(0.9f, 0.3f * op.frames); continue; }
				loads.Remove(op);
				Load(op.level, op.additive);
				op.progress = 1f;
				op.isDone = true;
			}
			List<MonoBehaviour> list = Behaviours();
			foreach (MonoBehaviour b in list)
				if (!b.started && Live(b)) { b.started = true; Deliver(b, "Start", null); }
			Physics.Step();
			foreach (MonoBehaviour b in list) if (b.started && Live(b)) Deliver(b, "Update", null);
			foreach (Routine r in routines.ToArray())
			{
				if (!r.owner || !r.owner.go.activeInHierarchy) routines.Remove(r);
				else if (Ready(r) && !Step(r)) routines.Remove(r);
			}
			while (destroyQueue.Count > 0)
			{
				Object[] queue = destroyQueue.ToArray();
				destroyQueue.Clear();
				foreach (Object o in queue) DestroyNow(o, true);
			}
			Compact();
			if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; Load(level, false); }
			if (touching && (touchPhase == TouchPhase.Began || touchPhase == TouchPhase.Moved)) touchPhase = TouchPhase.Stationary;
			else if (touching && (touchPhase == TouchPhase.Ended || touchPhase == TouchPhase.Canceled)) touching = false;
		}

		public static void Run(float seconds)
		{
			int n = (int)Math.Ceiling(seconds / frameStep - 1e-4);
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) DestroyNow(g, false);
			objects.Clear();
			components.Clear();
			destroyQueue.Clear();
			loads.Clear();
			downloads.Clear();
			routines.Clear();
			Physics.pairs.Clear();
			pendingLevel = null;
			building = frameCount = exceptionCount = 0;
			Time.deltaTime = Time.time = Time.realtimeSinceStartup = 0f;
			Time.timeScale = 1f;
			touching = quitRequested = false;
			touchPosition = default(Vector2);
			touchPhase = TouchPhase.Began;
			acceleration = default(Vector3);
			PlayerPrefs.prefs = null;
			// Reseeding with 1 makes every run after Reset draw the same sequence, whereas Unity
			// seeds its generator differently at each start.
			Random.rng = new System.Random(1);
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (MonoBehaviour b in Behaviours())
			{
				if (!b.go.activeInHierarchy) continue;
				Deliver(b, "OnApplicationPause", paused);
				Deliver(b, "OnApplicationFocus", !paused);
			}
		}

		public static void ApplicationQuit()
		{
			foreach (MonoBehaviour b in Behaviours()) if (b.go.activeInHierarchy) Deliver(b, "OnApplicationQuit", null);
		}

		internal static void ActiveChanged(GameObject g, bool value) { if (!g.Root.prefab && activeChanged != null) activeChanged(g, value); }

		internal static bool HasScene(string name)
		{
			if (scenes.ContainsKey(name)) return true;
			Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return false;
		}

		static void Load(string name, bool additive)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) { HasScene(name); return; }
			if (!additive)
			{
				foreach (GameObject g in objects.ToArray())
					if (!g.destroyed && g.transform.par is null && !g.keep) DestroyNow(g, true);
				Compact();
			}
			Print("scene: " + name);
			building++;
			try { build(); }
			catch (Exception e) { LogException(e); }
			finally { building--; }
			foreach (GameObject g in objects.ToArray()) if (g.transform.par is null) Activate(g);
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			components.RemoveAll(c => c.destroyed);
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (Component c in components) if (c is MonoBehaviour b) list.Add(b);
			return list;
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.go.activeInHierarchy; }

		// Awake for every component not yet awake, on go and its children, if go is in the scene and active.
		internal static void Activate(GameObject go)
		{
			// While a scene is being built, Awake is held back and given to each root once the
			// build ends. Unity instead calls Awake at once from AddComponent on an active object.
			if (building > 0 || !go.activeInHierarchy) return;
			AwakeTree(go);
		}
		static void AwakeTree(GameObject go)
		{
			if (!go.activeFlag || go.destroyed) return;
			foreach (Component c in go.components.ToArray()) AwakeComponent(c);
			foreach (Transform t in go.transform.children.ToArray()) AwakeTree(t.go);
		}
		internal static void AwakeComponent(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (c is MonoBehaviour) Deliver(c, "Awake", null);
			else c.EngineAwake();
		}

		internal static void DestroyNow(Object o, bool notify)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Component c in g.components.ToArray()) Kill(c, notify);
				foreach (Transform t in g.transform.children.ToArray()) DestroyNow(t.go, notify);
				g.destroyed = true;
				if (g.transform.par is not null) g.transform.par.children.Remove(g.transform);
			}
			else if (o is Component c)
			{
				if (c is Transform) return;
				Kill(c, notify);
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void Kill(Component c, bool notify)
		{
			if (notify && c.awoken && c is MonoBehaviour) Deliver(c, "OnDestroy", null);
			c.destroyed = true;
		}

		// Messages: every MonoBehaviour of the object whose class has the method (any access), with or
		// without the one argument. An exception is logged and the caller goes on, as in the engine.
		internal static bool Deliver(GameObject go, string name, object arg)
		{
			bool got = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) got |= Deliver(c, name, arg);
			return got;
		}

		internal static bool Deliver(Component c, string name, object arg)
		{
			MethodInfo[] found;
			Type type = c.GetType();
			if (!methods.TryGetValue((type, name), out found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) list.Add(m);
				list.Sort((a, b) => a.GetParameters().Length - b.GetParameters().Length);
				methods[(type, name)] = found = list.ToArray();
			}
			if (found.Length == 0) return false;
			MethodInfo method = found[0];
			if (arg != null && found[found.Length - 1].GetParameters().Length == 1) method = found[found.Length - 1];
			object[] args = null;
			ParameterInfo[] ps = method.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (arg == null) args = new object[] { pt.IsValueType ? Activator.CreateInstance(pt) : null };
				else if (pt.IsInstanceOfType(arg)) args = new object[] { arg };
				else
				{
					Debug.LogError("Failed to call function " + name + " of class " + type.Name + ": argument " + arg.GetType().Name + " is not " + pt.Name);
					return true;
				}
			}
			try { method.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { LogException(e); }
			return true;
		}

		internal static void NoReceiver(bool got, string name, SendMessageOptions options)
		{
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void LogException(Exception e)
		{
			// Only the top stack frame is printed, where Unity logs the whole trace.
			string frame = (e.StackTrace ?? "").Split('\n')[0].Trim();
			if (frame.StartsWith("at ")) frame = frame.Substring(3);
			exceptionCount++;
			Print("Exception: " + e.GetType().Name + ": " + e.Message + " at " + frame);
		}

		// Coroutines run at once up to their first yield, then after Update each frame once their wait is over.
		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
		{
			var r = new Routine { owner = owner, e = e, handle = new Coroutine() };
			if (Step(r)) routines.Add(r);
			return r.handle;
		}
		static bool Step(Routine r)
		{
			bool more;
			try { more = r.e.MoveNext(); }
			catch (Exception ex) { LogException(ex); more = false; }
			if (!more) { r.handle.done = true; return false; }
			r.wait = r.e.Current;
			r.frame = frameCount;
			return true;
		}
		static bool Ready(Routine r)
		{
			if (r.wait is WWW www) return www.isDone;
			if (r.wait is Coroutine co) return co.done;
			if (r.wait is AsyncOperation op) return op.isDone;
			// Any other yielded value resumes on the next frame, so timed waits that Unity honours
			// last only one frame here.
			return frameCount > r.frame;
		}

		// Instantiate: copies the tree and the serialized fields of its components (public or [SerializeField]
		// in scripts; all but [NonSerialized] in the stand-ins), pointing references inside the tree at the copy.
		internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject src = original is Component oc ? oc.go : original as GameObject;
			if (src is null) throw new ArgumentException("The thing you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(src, null, map);
			root.objName = src.objName + "(Clone)";
			if (place) { root.transform.lpos = position; root.transform.lrot = rotation; }
			foreach (KeyValuePair<object, object> kv in map)
				if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
			Activate(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			var d = new GameObject(s.objName) { tag = s.tag, layer = s.layer, activeFlag = s.activeFlag };
			map[s] = d;
			map[s.transform] = d.transform;
			d.transform.lpos = s.transform.lpos;
			d.transform.lrot = s.transform.lrot;
			d.transform.lscale = s.transform.lscale;
			if (parent is not null) { d.transform.par = parent; parent.children.Add(d.transform); }
			foreach (Component c in s.components)
			{
				if (c is Transform || c.destroyed) continue;
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				d.Attach(n);
				map[c] = n;
				if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
			}
			foreach (Transform t in s.transform.children) CloneTree(t.go, d.transform, map);
			return d;
		}

		static void CopyFields(object s, object d, Dictionary<object, object> map, int depth)
		{
			for (Type t = s.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				bool isStandIn = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(isStandIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					object v;
					if (Copy(f.GetValue(s), f.FieldType, map, depth, out v)) f.SetValue(d, v);
				}
			}
		}

		static bool Copy(object v, Type type, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			object m;
			if (typeof(Object).IsAssignableFrom(type)) { if (v != null && map.TryGetValue(v, out m)) result = m; return true; }
			if (type == typeof(string)) { result = v ?? ""; return true; }
			if (type.IsValueType) return true;
			Type element = type.IsArray && type.GetArrayRank() == 1 ? type.GetElementType()
				: type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null)
			{
				if (element.IsArray || !Plain(element) && !typeof(Object).IsAssignableFrom(element) && element != typeof(string)) return false;
				var items = new List<object>();
				if (v != null) foreach (object o in (IEnumerable)v) { object c; Copy(o, element, map, depth, out c); items.Add(c); }
				if (type.IsArray)
				{
					Array a = Array.CreateInstance(element, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					result = a;
				}
				else
				{
					var l = (IList)Activator.CreateInstance(type);
					foreach (object o in items) l.Add(o);
					result = l;
				}
				return true;
			}
			if (!Plain(type) || type.IsValueType || depth > 7) return false;
			result = Activator.CreateInstance(type, true);
			if (v != null) CopyFields(v, result, map, depth + 1);
			return true;
		}

		// Value types, and [Serializable] classes of the game's own.
		static bool Plain(Type t)
		{
			return t.IsValueType || t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Object).IsAssignableFrom(t) && !t.FullName.StartsWith("System.") && t.GetConstructor(Type.EmptyTypes) != null;
		}
	}
}
