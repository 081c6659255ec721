// Stand-in of the Unity engine (not Unity itself): a plain 2D physics over BoxCollider2D boxes. Bodies fall by
// gravity, slow by drag and move by their velocity; a body's solid box is set back out of other solid boxes;
// triggers report enter, stay and exit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's 2D physics over axis-aligned boxes, keeping the set of touching trigger
	/// pairs from one Step to the next so that enter, stay and exit come from comparing the two
	/// sets.
	/// </summary>
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float mass = 1;
		public float gravityScale = 1;
		public float drag;
		public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (isKinematic) return;
			velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody2D>() != null) return t.GetComponent<Rigidbody2D>();
				return null;
			}
		}
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;
		/// <summary>
		/// The box ignores the object's rotation, since the size is only scaled. A turned box keeps
		/// its unturned extent, whereas Unity's bounds grow to enclose the rotated box.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector2 gravity = new Vector2(0, -9.81f);
		static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() { ignored.Clear(); touching.Clear(); }

		public static void IgnoreCollision(Collider2D a, Collider2D b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider2D a, Collider2D b, bool ignore)
		{
			if (ignore) { ignored.Add((a, b)); ignored.Add((b, a)); }
			else { ignored.Remove((a, b)); ignored.Remove((b, a)); }
		}
		public static bool GetIgnoreCollision(Collider2D a, Collider2D b) { return ignored.Contains((a, b)); }

		static List<Collider2D> Colliders(int mask)
		{
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && (mask & 1 << c.gameObject.layer) != 0).ToList();
		}

		/// <summary>
		/// Only trigger messages are sent. Solid colliders that meet are just pushed apart, with
		/// none of the OnCollisionEnter2D family of messages that Unity sends for them.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Collider2D> solid = Colliders(~0).Where(c => !c.isTrigger).ToList();
			foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (!body.isKinematic) body.velocity = (body.velocity + gravity * body.gravityScale * dt) / (1 + body.drag * dt);
				body.transform.position += (Vector3)(body.velocity * dt);
				if (!body.isKinematic) SetBack(body, solid);
			}
			List<Collider2D> all = Colliders(~0);
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider2D a = all[i], b = all[j];
					if (!(a.isTrigger || b.isTrigger) || a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
					if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody || ignored.Contains((a, b))) continue;
					if (Overlap(a.bounds, b.bounds)) now.Add((a, b));
				}
			HashSet<(Collider2D, Collider2D)> before = touching;
			touching = now;
			foreach ((Collider2D a, Collider2D b) in now.ToList())
				Report(a, b, before.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach ((Collider2D a, Collider2D b) in before.Where(p => !now.Contains(p)).ToList())
				Report(a, b, "OnTriggerExit2D");
		}

		/// <summary>Sets the body's solid boxes back out of the other solid boxes, the shortest way, and stops its motion into them.</summary>
		static void SetBack(Rigidbody2D body, List<Collider2D> solid)
		{
			foreach (Collider2D mine in solid.Where(c => c.attachedRigidbody == body))
				foreach (Collider2D other in solid.Where(c => c.attachedRigidbody != body && !ignored.Contains((mine, c))))
				{
					Bounds a = mine.bounds, b = other.bounds;
					float left = b.min.x - a.max.x, right = b.max.x - a.min.x, down = b.min.y - a.max.y, up = b.max.y - a.min.y;
					if (left >= 0 || right <= 0 || down >= 0 || up <= 0) continue;
					Vector2 move = new Vector2(-left < right ? left : right, -down < up ? down : up);
					if (Math.Abs(move.x) < Math.Abs(move.y)) move.y = 0; else move.x = 0;
					body.transform.position += (Vector3)move;
					if (move.x * body.velocity.x < 0) body.velocity.x = 0;
					if (move.y * body.velocity.y < 0) body.velocity.y = 0;
				}
		}

		static void Report(Collider2D a, Collider2D b, string message)
		{
			if (a) Send(a, b, message);
			if (b && a) Send(b, a, message);
		}
		static void Send(Collider2D to, Collider2D other, string message)
		{
			to.gameObject.SendMessage(message, other);
			Rigidbody2D body = to.attachedRigidbody;
			if (body != null && body.gameObject != to.gameObject) body.gameObject.SendMessage(message, other);
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask)
		{
			foreach (Collider2D c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				Vector2 near = new Vector2(Mathf.Clamp(point.x, b.min.x, b.max.x), Mathf.Clamp(point.y, b.min.y, b.max.y));
				if (Vector2.Distance(near, point) <= radius) return c;
			}
			return null;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, direction, distance, layerMask).FirstOrDefault();
		}
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) { return RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			return Cast(origin, direction, distance, layerMask).ToArray();
		}

		/// <summary>The boxes a ray meets, nearest first; a zero direction asks what holds the point.</summary>
		static IEnumerable<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int mask)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			Vector2 d = direction.normalized;
			foreach (Collider2D c in Colliders(mask))
			{
				Bounds b = c.bounds;
				if (d == Vector2.zero)
				{
					if (b.Contains(origin)) hits.Add(new RaycastHit2D { collider = c, point = origin });
					continue;
				}
				float tMin = 0, tMax = distance;
				if (!Slab(origin.x, d.x, b.min.x, b.max.x, ref tMin, ref tMax) || !Slab(origin.y, d.y, b.min.y, b.max.y, ref tMin, ref tMax)) continue;
				hits.Add(new RaycastHit2D { collider = c, point = origin + d * tMin, distance = tMin });
			}
			return hits.OrderBy(h => h.distance);
		}

		static bool Slab(float o, float d, float min, float max, ref float tMin, ref float tMax)
		{
			if (Math.Abs(d) < 1e-7f) return o >= min && o <= max;
			float t1 = (min - o) / d, t2 = (max - o) / d;
			tMin = Math.Max(tMin, Math.Min(t1, t2));
			tMax = Math.Min(tMax, Math.Max(t1, t2));
			return tMin <= tMax;
		}
	}
}
