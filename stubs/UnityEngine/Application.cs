// Stand-in for UnityEngine (Unity 4 API): Application (scene loading, platform), AsyncOperation, Time, Debug.
namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>
		/// This is always Android here, unlike Unity, which reports the platform actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string persistentDataPath { get { return Engine.persistentDataPath; } }
		public static int targetFrameRate { get; set; } = -1;
		public static NetworkReachability internetReachability
		{
			get { return Engine.online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable; }
		}

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { if (Engine.HasScene(name)) Engine.pendingLevel = name; }
		public static AsyncOperation LoadLevelAsync(string name) { return Async(name, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Async(name, true); }
		static AsyncOperation Async(string name, bool additive)
		{
			var op = new AsyncOperation { level = name, additive = additive };
			if (Engine.HasScene(name)) Engine.loads.Add(op);
			return op;
		}

		/// <summary>
		/// Both only print here: Unity opens the URL, and its Quit closes the player instead of
		/// setting a flag.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("open url: " + url); }
		public static void Quit() { Engine.Print("application: quit"); Engine.quitRequested = true; }
	}

	// Progress rises over a few frames to 0.9; then the scene is built and the operation is done.
	public sealed class AsyncOperation
	{
		internal string level;
		internal bool additive;
		internal int frames;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Game code cannot set this here, unlike in Unity.
		/// </summary>
		internal static float timeScale = 1f;
		public static float realtimeSinceStartup { get; internal set; }
		internal static float time;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Engine.Print("Warning: " + message); }
		public static void LogError(object message) { Engine.Print("Error: " + message); }
	}
}
