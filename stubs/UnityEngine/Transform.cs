// Stand-in for UnityEngine (Unity 4 API): Transform hierarchy and its maths.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public sealed class Transform : Component
	{
		internal Vector3 lpos, lscale = Vector3.one;
		internal Quaternion lrot = Quaternion.identity;
		internal Transform par;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lpos; } set { lpos = value; } }
		public Vector3 localScale { get { return lscale; } set { lscale = value; } }

		public Vector3 position
		{
			get { return par is null ? lpos : par.TransformPoint(lpos); }
			set { lpos = par is null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par is null ? lrot : par.rotation * lrot; }
			set { lrot = par is null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		/// <summary>
		/// Read-only in this stub; in Unity, up also has a setter, which turns the transform so its
		/// up axis points along the given vector.
		/// </summary>
		public Vector3 up { get { return rotation * Vector3.up; } }
		internal Vector3 lossyScale { get { return par is null ? lscale : Vector3.Scale(par.lossyScale, lscale); } }

		// Setting the parent keeps the world position, rotation and scale, as in the engine.
		public Transform parent
		{
			get { return par; }
			set
			{
				if (ReferenceEquals(value, par)) return;
				for (Transform t = value; t is not null; t = t.par) if (t == this) return;
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				bool wasActive = go.activeInHierarchy;
				if (par is not null) par.children.Remove(this);
				par = value;
				if (par is not null) par.children.Add(this);
				position = p;
				rotation = r;
				lscale = par is null ? s : Div(s, par.lossyScale);
				if (!wasActive) Engine.Activate(go);
			}
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = lpos + lrot * Vector3.Scale(lscale, p);
			return par is null ? q : par.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 q = (par is null ? p : par.InverseTransformPoint(p)) - lpos;
			return Div(Quaternion.Inverse(lrot) * q, lscale);
		}
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Translate(float x, float y, float z, Space relativeTo = Space.Self)
		{
			Vector3 v = new Vector3(x, y, z);
			position = position + (relativeTo == Space.World ? v : rotation * v);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) { Turn(Quaternion.Euler(xAngle, yAngle, zAngle), relativeTo); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) { Turn(Quaternion.AngleAxis(angle, axis), relativeTo); }
		void Turn(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) lrot = Quaternion.Normalize(lrot * q);
			else rotation = Quaternion.Normalize(q * rotation);
		}

		public System.Collections.IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A child name or a path of child names ("a/b"); inactive children are found too.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children) if (c.go.objName == part) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}

		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }
	}
}
