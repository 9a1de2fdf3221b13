// Engine stand-in: 2D physics as the scripts use it. Bodies move by their velocity each fixed
// step; a raycast is a point test on enabled colliders; OnTriggerEnter2D comes when a collider
// starts to overlap a trigger, OnCollisionEnter2D when a moving body starts to touch a solid one.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal Vector2 worldCenter { get { return transform.position; } }

		internal Rigidbody2D body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.GetComponent<Rigidbody2D> ();
					if (rb != null)
						return rb;
				}
				return null;
			}
		}

		/// <summary>
		/// The half size of the box around the collider, in world units.
		/// </summary>
		internal virtual Vector2 extents { get { return Vector2.zero; } }

		public bool OverlapPoint (Vector2 point)
		{
			Vector2 d = point - worldCenter;
			return this is CircleCollider2D ? d.magnitude <= extents.x : Mathf.Abs (d.x) <= extents.x && Mathf.Abs (d.y) <= extents.y;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override Vector2 extents
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Mathf.Max (Mathf.Abs (s.x), Mathf.Abs (s.y));
				return new Vector2 (r, r);
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;

		internal override Vector2 extents
		{
			get { Vector3 s = transform.lossyScale; return new Vector2 (Mathf.Abs (size.x * s.x), Mathf.Abs (size.y * s.y)) / 2f; }
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float rotation;
		public bool isKinematic;
	}

	public struct ContactPoint2D
	{
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Transform transform;
		public ContactPoint2D[] contacts;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public Transform transform { get { return collider == null ? null : collider.transform; } }

		public static implicit operator bool (RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public static class Physics2D
	{
		internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)> ();

		/// <summary>
		/// With a zero direction this is a point test; the newest collider there is hit.
		/// </summary>
		public static RaycastHit2D Raycast (Vector2 origin, Vector2 direction)
		{
			RaycastHit2D hit = new RaycastHit2D ();
			foreach (Component c in Engine.Live (typeof (Collider2D)))
			{
				if (((Collider2D)c).enabled && ((Collider2D)c).OverlapPoint (origin))
					hit.collider = (Collider2D)c;
			}
			return hit;
		}

		internal static void Step (float dt)
		{
			List<Collider2D> colliders = new List<Collider2D> ();
			foreach (Component c in Engine.Live (typeof (Rigidbody2D)))
			{
				Rigidbody2D rb = (Rigidbody2D)c;
				rb.transform.position += (Vector3)(rb.velocity * dt);
				rb.rotation += rb.angularVelocity * dt;
			}
			foreach (Component c in Engine.Live (typeof (Collider2D)))
			{
				if (((Collider2D)c).enabled)
					colliders.Add ((Collider2D)c);
			}
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
					Contact (colliders [i], colliders [j]);
			}
			touching.RemoveWhere (pair => !colliders.Contains (pair.Item1) || !colliders.Contains (pair.Item2));
		}

		private static void Contact (Collider2D a, Collider2D b)
		{
			Rigidbody2D ra = a.body, rb = b.body;
			if ((ra == null && rb == null) || ra == rb)
				return;
			bool trigger = a.isTrigger || b.isTrigger;
			bool moving = (ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic);
			if (!trigger && !moving)
				return;
			Vector2 normal;
			if (!Overlap (a, b, out normal))
			{
				touching.Remove ((a, b));
				return;
			}
			if (!touching.Add ((a, b)))
				return;
			if (trigger)
			{
				Engine.SendTo (a.gameObject, "OnTriggerEnter2D", b);
				Engine.SendTo (b.gameObject, "OnTriggerEnter2D", a);
				return;
			}
			// The engine resolves the impact first: a body that hits a collider with no body loses
			// the part of its velocity that goes into it.
			if (rb == null && !ra.isKinematic)
				ra.velocity -= System.Math.Min (0f, Vector2.Dot (ra.velocity, normal)) * normal;
			if (ra == null && !rb.isKinematic)
				rb.velocity -= System.Math.Min (0f, Vector2.Dot (rb.velocity, -normal)) * -normal;
			Engine.SendTo (a.gameObject, "OnCollisionEnter2D", new Collision2D { transform = b.transform, contacts = new [] { new ContactPoint2D { normal = normal } } });
			Engine.SendTo (b.gameObject, "OnCollisionEnter2D", new Collision2D { transform = a.transform, contacts = new [] { new ContactPoint2D { normal = -normal } } });
		}

		/// <summary>
		/// The normal points from b towards a.
		/// </summary>
		private static bool Overlap (Collider2D a, Collider2D b, out Vector2 normal)
		{
			Vector2 d = a.worldCenter - b.worldCenter, ea = a.extents, eb = b.extents;
			normal = d.normalized;
			if (a is CircleCollider2D && b is CircleCollider2D)
				return d.magnitude < ea.x + eb.x;
			if (a is CircleCollider2D || b is CircleCollider2D)
			{
				// The box's closest point to the circle's centre.
				CircleCollider2D circle = a as CircleCollider2D ?? (CircleCollider2D)b;
				Collider2D box = circle == a ? b : a;
				Vector2 c = circle.worldCenter - box.worldCenter, e = box.extents;
				Vector2 closest = new Vector2 (System.Math.Max (-e.x, System.Math.Min (e.x, c.x)), System.Math.Max (-e.y, System.Math.Min (e.y, c.y)));
				Vector2 away = c - closest;
				if (away.magnitude < 1e-5f)
					away = e.x - Mathf.Abs (c.x) < e.y - Mathf.Abs (c.y) ? new Vector2 (System.Math.Sign (c.x), 0f) : new Vector2 (0f, System.Math.Sign (c.y));
				normal = circle == a ? away.normalized : -away.normalized;
				return (c - closest).magnitude < circle.extents.x;
			}
			float px = ea.x + eb.x - Mathf.Abs (d.x), py = ea.y + eb.y - Mathf.Abs (d.y);
			normal = px < py ? new Vector2 (System.Math.Sign (d.x), 0f) : new Vector2 (0f, System.Math.Sign (d.y));
			return px > 0f && py > 0f;
		}
	}
}
