// Stand-in for UnityEngine (Unity 4 API): colliders, Rigidbody, Physics queries and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live { get { return enabled && !destroyed && go.activeInHierarchy; } }
		internal Rigidbody Body
		{
			get
			{
				for (Transform t = transform; t is not null; t = t.par) { Rigidbody rb = t.go.GetComponent<Rigidbody>(); if (rb is not null) return rb; }
				return null;
			}
		}
		internal virtual Bounds WorldBounds { get { return default(Bounds); } }
		internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center;
		Vector3 size = Vector3.one;
		public Vector3 extents { get { return size * 0.5f; } set { size = value * 2f; } }

		internal override Bounds WorldBounds
		{
			get
			{
				Vector3 e = extents, min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 p = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z));
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}

		// Slab test in the box's own space; a ray starting inside does not hit, as in the engine.
		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 lo = center - extents, hi = center + extents;
			float enter = float.MinValue, exit = float.MaxValue;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float a = i == 0 ? lo.x : i == 1 ? lo.y : lo.z, b = i == 0 ? hi.x : i == 1 ? hi.y : hi.z;
				if (Math.Abs(di) < 1e-12f) { if (oi < a || oi > b) return false; continue; }
				float t1 = (a - oi) / di, t2 = (b - oi) / di;
				enter = Math.Max(enter, Math.Min(t1, t2));
				exit = Math.Min(exit, Math.Max(t1, t2));
			}
			distance = enter;
			return enter <= exit && enter >= 0;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal Vector3 WorldCenter { get { return transform.TransformPoint(center); } }
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		internal override Bounds WorldBounds { get { float r = WorldRadius * 2; return new Bounds(WorldCenter, new Vector3(r, r, r)); } }

		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 m = ray.origin - WorldCenter;
			float r = WorldRadius, b = Vector3.Dot(m, ray.direction), c = m.sqrMagnitude - r * r, disc = b * b - c;
			distance = -b - (float)Math.Sqrt(Math.Max(disc, 0));
			return c > 0 && disc >= 0 && distance >= 0;
		}
	}

	// Marks a body that moves: trigger messages need one on either side.
	public sealed class Rigidbody : Component { }

	public struct RaycastHit
	{
		/// <summary>
		/// Only the collider is recorded, unlike Unity's RaycastHit, which also reports the hit
		/// point, normal and distance.
		/// </summary>
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> pairs = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders(int layerMask)
		{
			var list = new List<Collider>();
			foreach (Component c in Engine.components)
				if (c is Collider col && col.Live && (layerMask & (1 << col.go.layer)) != 0) list.Add(col);
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = default(RaycastHit);
			float best = distance, d;
			foreach (Collider c in Colliders(layerMask))
				if (c.Hit(ray, out d) && d <= best) { best = d; hitInfo.collider = c; }
			return hitInfo.collider is not null;
		}

		// Like the engine, this tests the colliders' bounding boxes.
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			var found = new List<Collider>();
			foreach (Collider c in Colliders(layerMask)) if (SphereBox(position, radius, c.WorldBounds)) found.Add(c);
			return found.ToArray();
		}

		static bool SphereBox(Vector3 p, float r, Bounds b)
		{
			Vector3 lo = b.min, hi = b.max;
			Vector3 q = new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
			return (q - p).sqrMagnitude <= r * r;
		}

		static bool Overlap(Collider a, Bounds ba, Collider b, Bounds bb)
		{
			if (a is SphereCollider sa && b is SphereCollider sb)
			{
				float r = sa.WorldRadius + sb.WorldRadius;
				return (sa.WorldCenter - sb.WorldCenter).sqrMagnitude <= r * r;
			}
			if (a is SphereCollider s1) return SphereBox(s1.WorldCenter, s1.WorldRadius, bb);
			if (b is SphereCollider s2) return SphereBox(s2.WorldCenter, s2.WorldRadius, ba);
			Vector3 l1 = ba.min, h1 = ba.max, l2 = bb.min, h2 = bb.max;
			return l1.x <= h2.x && l2.x <= h1.x && l1.y <= h2.y && l2.y <= h1.y && l1.z <= h2.z && l2.z <= h1.z;
		}

		// Each frame: OnTriggerEnter/Stay/Exit between overlapping colliders, one a trigger, one side with a Rigidbody.
		internal static void Step()
		{
			List<Collider> cols = Colliders(-1);
			var bounds = new Bounds[cols.Count];
			var bodies = new Rigidbody[cols.Count];
			for (int i = 0; i < cols.Count; i++) { bounds[i] = cols[i].WorldBounds; bodies[i] = cols[i].Body; }
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider a = cols[i], b = cols[j];
					// A pair in which neither collider is a trigger is skipped, so no
					// OnCollisionEnter, OnCollisionStay or OnCollisionExit message is ever sent,
					// unlike Unity, which reports contacts between solid colliders through those
					// messages.
					if (!a.isTrigger && !b.isTrigger || bodies[i] is null && bodies[j] is null || ReferenceEquals(bodies[i], bodies[j])) continue;
					if (Overlap(a, bounds[i], b, bounds[j])) now.Add((a, b));
				}
			foreach (var p in now) Send(p, pairs.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var p in pairs) if (!now.Contains(p)) Send(p, "OnTriggerExit");
			pairs = now;
		}

		static void Send((Collider, Collider) p, string message)
		{
			Collider a = p.Item1, b = p.Item2;
			if (!a.Live || !b.Live) return;
			To(a, b, message);
			if (a.Live && b.Live) To(b, a, message);
		}

		static void To(Collider self, Collider other, string message)
		{
			Engine.Deliver(self.go, message, other);
			Rigidbody rb = self.Body;
			if (rb is not null && rb.go != self.go) Engine.Deliver(rb.go, message, other);
		}
	}
}
