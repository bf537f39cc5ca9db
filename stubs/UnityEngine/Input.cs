// Stand-in for UnityEngine (Unity 4 API): Input, read from what the host sets on Engine (one touch, mirrored as the mouse).
namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase { get; internal set; }
	}

	public static class Input
	{
		public static int touchCount { get { return Engine.touching ? 1 : 0; } }
		/// <summary>
		/// Reports at most one touch, which carries only a phase, unlike Unity, which reports every
		/// finger with its position and id.
		/// </summary>
		public static Touch[] touches { get { return Engine.touching ? new[] { new Touch { phase = Engine.touchPhase } } : new Touch[0]; } }
		public static Vector3 mousePosition { get { return Engine.touchPosition; } }
		public static Vector3 acceleration { get { return Engine.acceleration; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.touching && Engine.touchPhase == TouchPhase.Began; }
		public static bool GetMouseButton(int button) { return button == 0 && Engine.touching && Engine.touchPhase != TouchPhase.Ended && Engine.touchPhase != TouchPhase.Canceled; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.touching && (Engine.touchPhase == TouchPhase.Ended || Engine.touchPhase == TouchPhase.Canceled); }
	}
}
