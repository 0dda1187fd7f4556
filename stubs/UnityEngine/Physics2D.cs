// Stand-in for Unity's UnityEngine 2D physics (not Unity's code): box/circle colliders and ray/line/overlap queries; no simulation.
using System;
using System.Collections.Generic;
using UnityStandIn;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }
		public virtual Bounds bounds { get { return new Bounds(Center, Vector3.zero); } }
		internal Vector3 Center { get { return transform.position + transform.rotation * Vector3.Scale(transform.lossyScale, offset); } }
		public bool OverlapPoint(Vector2 point) { return Physics2D.Contains(this, point); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		/// <summary>
		/// These bounds ignore the transform's rotation: a box turned 45 degrees keeps its
		/// unrotated extents, whereas Unity's bounds enclose the rotated shape. Every Physics2D
		/// query below uses these extents as the box itself.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(transform.lossyScale, size);
				return new Bounds(Center, new Vector3(Math.Abs(s.x), Math.Abs(s.y), 0f));
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
		internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		public override Bounds bounds { get { float r = WorldRadius; return new Bounds(Center, new Vector3(r * 2f, r * 2f, 0f)); } }
	}

	public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

	[Flags]
	public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

	public enum ForceMode2D { Force = 0, Impulse = 1 }

	public class Rigidbody2D : Component
	{
		/// <summary>
		/// Velocity and the other simulation settings are only stored. No step applies them,
		/// whereas Unity integrates them on each physics update.
		/// </summary>
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float gravityScale { get; set; } = 1f;
		public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
		public RigidbodyType2D bodyType { get; set; }
		public bool simulated { get; set; } = true;
		public bool freezeRotation { get; set; }
		public RigidbodyConstraints2D constraints { get; set; }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0f, 0f, value); } }
		/// <summary>
		/// Unity moves the body during the next physics step, but this stub sets the transform at
		/// once, so a position read right after the call already shows the new value.
		/// </summary>
		public void MovePosition(Vector2 p) { position = p; }
		public void MoveRotation(float angle) { rotation = angle; }
		/// <summary>
		/// Both AddForce overloads do nothing here, while Unity adds the force to the body's motion
		/// on the next physics step.
		/// </summary>
		public void AddForce(Vector2 force) { }
		public void AddForce(Vector2 force, ForceMode2D mode) { }
		public void Sleep() { }
		public void WakeUp() { }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public Vector2 normal { get; set; }
		public float distance { get; set; }
		public float fraction { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		internal static readonly List<Collider2D> colliders = new List<Collider2D>();
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static bool queriesHitTriggers { get; set; } = true;
		public static bool queriesStartInColliders { get; set; } = true;
		public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);

		static List<Collider2D> Candidates(int layerMask)
		{
			List<Collider2D> l = new List<Collider2D>();
			colliders.RemoveAll(c => c.destroyed);
			foreach (Collider2D c in colliders)
			{
				if (c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && (queriesHitTriggers || !c.isTrigger)) l.Add(c);
			}
			return l;
		}

		internal static bool Contains(Collider2D c, Vector2 p)
		{
			CircleCollider2D cc = c as CircleCollider2D;
			if (cc != null) return ((Vector2)cc.Center - p).sqrMagnitude <= cc.WorldRadius * cc.WorldRadius;
			Bounds b = c.bounds;
			return p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y;
		}

		static bool Cast(Collider2D c, Vector2 o, Vector2 d, float maxDist, out float t, out Vector2 normal)
		{
			t = 0f;
			normal = -d;
			CircleCollider2D cc = c as CircleCollider2D;
			if (cc != null)
			{
				Vector2 m = o - (Vector2)cc.Center;
				float r = cc.WorldRadius, bq = Vector2.Dot(m, d), cq = m.sqrMagnitude - r * r, disc = bq * bq - cq;
				if (cq <= 0f) return queriesStartInColliders;
				if (disc < 0f) return false;
				t = -bq - (float)Math.Sqrt(disc);
				if (t < 0f || t > maxDist) return false;
				normal = (o + d * t - (Vector2)cc.Center).normalized;
				return true;
			}
			Bounds b = c.bounds;
			Vector3 mn = b.min, mx = b.max;
			if (o.x >= mn.x && o.x <= mx.x && o.y >= mn.y && o.y <= mx.y) return queriesStartInColliders;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			Vector2 n = Vector2.zero;
			for (int i = 0; i < 2; i++)
			{
				float oi = i == 0 ? o.x : o.y, di = i == 0 ? d.x : d.y, lo = i == 0 ? mn.x : mn.y, hi = i == 0 ? mx.x : mx.y;
				if (Math.Abs(di) < 1E-9f) { if (oi < lo || oi > hi) return false; continue; }
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				float sign = -1f;
				if (t1 > t2) { float x = t1; t1 = t2; t2 = x; sign = 1f; }
				if (t1 > tmin) { tmin = t1; n = i == 0 ? new Vector2(sign, 0f) : new Vector2(0f, sign); }
				tmax = Math.Min(tmax, t2);
				if (tmin > tmax) return false;
			}
			if (tmin < 0f || tmin > maxDist) return false;
			t = tmin;
			normal = n;
			return true;
		}

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance) { return RaycastAll(origin, direction, distance, DefaultRaycastLayers); }

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector2 d = direction.normalized;
			foreach (Collider2D c in Candidates(layerMask))
			{
				float t;
				Vector2 n;
				if (!Cast(c, origin, d, distance, out t, out n)) continue;
				RaycastHit2D h = new RaycastHit2D();
				h.collider = c;
				h.distance = t;
				h.point = origin + d * t;
				h.normal = n;
				h.fraction = float.IsInfinity(distance) || distance == 0f ? 0f : t / distance;
				hits.Add(h);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			RaycastHit2D[] hits = RaycastAll(origin, direction, distance, layerMask);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end) { return LinecastAll(start, end, DefaultRaycastLayers); }
		public static RaycastHit2D[] LinecastAll(Vector2 start, Vector2 end, int layerMask)
		{
			Vector2 d = end - start;
			float m = d.magnitude;
			return RaycastAll(start, m > 0f ? d / m : Vector2.right, m, layerMask);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end) { return Linecast(start, end, DefaultRaycastLayers); }
		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
		{
			RaycastHit2D[] hits = LinecastAll(start, end, layerMask);
			return hits.Length > 0 ? hits[0] : new RaycastHit2D();
		}

		public static Collider2D[] OverlapPointAll(Vector2 point) { return OverlapPointAll(point, DefaultRaycastLayers); }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) { return Candidates(layerMask).FindAll(c => Contains(c, point)).ToArray(); }
		public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) { Collider2D[] a = OverlapPointAll(point, layerMask); return a.Length > 0 ? a[0] : null; }

		/// <summary>
		/// Every collider is tested by its bounds, so a circle counts as its enclosing square: a
		/// circle of radius 1 at the origin matches an area touching (0.9, 0.9), which Unity's
		/// shape test would reject.
		/// </summary>
		static bool BoxHit(Collider2D c, Vector2 mn, Vector2 mx)
		{
			Bounds b = c.bounds;
			return b.min.x <= mx.x && b.max.x >= mn.x && b.min.y <= mx.y && b.max.y >= mn.y;
		}

		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB) { return OverlapAreaAll(pointA, pointB, DefaultRaycastLayers); }
		public static Collider2D[] OverlapAreaAll(Vector2 pointA, Vector2 pointB, int layerMask)
		{
			Vector2 mn = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y)), mx = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
			return Candidates(layerMask).FindAll(c => BoxHit(c, mn, mx)).ToArray();
		}
		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB) { return OverlapArea(pointA, pointB, DefaultRaycastLayers); }
		public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask) { Collider2D[] a = OverlapAreaAll(pointA, pointB, layerMask); return a.Length > 0 ? a[0] : null; }

		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle) { return OverlapBoxAll(point, size, angle, DefaultRaycastLayers); }
		/// <summary>
		/// The angle is ignored in this stub, so the box stays axis-aligned, while Unity rotates it
		/// by that many degrees.
		/// </summary>
		public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask) { return OverlapAreaAll(point - size / 2f, point + size / 2f, layerMask); }
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle) { return OverlapBox(point, size, angle, DefaultRaycastLayers); }
		public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask) { Collider2D[] a = OverlapBoxAll(point, size, angle, layerMask); return a.Length > 0 ? a[0] : null; }

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) { return OverlapCircleAll(point, radius, DefaultRaycastLayers); }
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
		{
			return Candidates(layerMask).FindAll(c =>
			{
				CircleCollider2D cc = c as CircleCollider2D;
				if (cc != null) { float r = cc.WorldRadius + radius; return ((Vector2)cc.Center - point).sqrMagnitude <= r * r; }
				Bounds b = c.bounds;
				float dx = Math.Max(b.min.x - point.x, Math.Max(0f, point.x - b.max.x)), dy = Math.Max(b.min.y - point.y, Math.Max(0f, point.y - b.max.y));
				return dx * dx + dy * dy <= radius * radius;
			}).ToArray();
		}
		public static Collider2D OverlapCircle(Vector2 point, float radius) { return OverlapCircle(point, radius, DefaultRaycastLayers); }
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) { Collider2D[] a = OverlapCircleAll(point, radius, layerMask); return a.Length > 0 ? a[0] : null; }

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
	}
}
