// What a player's finger does: finds what to touch and touches it on screen, frame by frame.
using UnityEngine;

namespace Host
{
	public static class Player
	{
		/// <summary>Finds an object by its path; "name#n" takes the n-th (from 1) of same-named siblings.</summary>
		public static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			GameObject found = GameObject.Find(parts[0]);
			for (int i = 1; found && i < parts.Length; i++)
				found = Child(found.transform, parts[i]);
			if (!found)
				Engine.Print("not found: " + path);
			return found;
		}

		static GameObject Child(Transform parent, string part)
		{
			string name = part;
			int n = 1;
			int hash = part.IndexOf('#');
			if (hash >= 0)
			{
				name = part.Substring(0, hash);
				n = int.Parse(part.Substring(hash + 1));
			}
			foreach (Transform child in parent)
			{
				if (child.name == name && --n == 0)
					return child.gameObject;
			}
			return null;
		}

		/// <summary>A touch at the object's place on screen: down, held a frame, up.</summary>
		public static void Tap(GameObject target)
		{
			Drag(target, 0, 0);
		}

		/// <summary>A touch that starts on the object and moves by (dx, dy) pixels before it lifts; none if it was not found.</summary>
		public static void Drag(GameObject target, float dx, float dy)
		{
			if (!target)
				return;
			Vector3 at = Camera.main.WorldToScreenPoint(target.transform.position);
			Touch(at, TouchPhase.Began);
			const int steps = 5;
			for (int i = 1; i <= steps; i++)
				Touch(at + new Vector3(dx, dy, 0) * ((float)i / steps), dx == 0 && dy == 0 ? TouchPhase.Stationary : TouchPhase.Moved);
			Touch(at + new Vector3(dx, dy, 0), TouchPhase.Ended);
			Engine.touching = false;
			Engine.Frame();
		}

		static void Touch(Vector3 at, TouchPhase phase)
		{
			Engine.touching = true;
			Engine.touchPosition = new Vector2(at.x, at.y);
			Engine.touchPhase = phase;
			Engine.Frame();
		}
	}
}
