// Stand-in for UnityEngine (Unity 4 API): orthographic Camera and the 1280x800 Screen.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// The enabled camera tagged "MainCamera".
		public static Camera main
		{
			get
			{
				foreach (Component c in Engine.components)
					if (c is Camera cam && cam.enabled && !cam.destroyed && cam.go.tag == "MainCamera" && cam.go.activeInHierarchy) return cam;
				return null;
			}
		}

		// From the near plane (0.3) at the screen point, looking along the camera's forward (+z unturned).
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 local = new Vector3((p.x / Screen.width * 2 - 1) * orthographicSize * aspect, (p.y / Screen.height * 2 - 1) * orthographicSize, 0.3f);
			return new Ray(transform.position + transform.rotation * local, transform.rotation * Vector3.forward);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3((l.x / (orthographicSize * aspect) + 1) * 0.5f * Screen.width, (l.y / orthographicSize + 1) * 0.5f * Screen.height, l.z);
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 800; } }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static int sleepTimeout { get; set; } = -2;
	}
}
