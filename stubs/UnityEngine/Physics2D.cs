// Stand-in for the Unity engine: a plain replacement so the scripts run here; not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public class Rigidbody2D : Component
	{
		[NonSerialized] internal Vector2 v, force;
		[SerializeField] bool kinematic;
		public float gravityScale = 1, mass = 1;
		public Vector2 velocity { get { return v; } set { v = value; } }
		public bool isKinematic { get { return kinematic; } set { kinematic = value; if (value) v = Vector2.zero; } }
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public void AddForce(Vector2 f) { AddForce(f, ForceMode2D.Force); }
		public void AddForce(Vector2 f, ForceMode2D mode)
		{
			if (kinematic) return;
			if (mode == ForceMode2D.Impulse) v += f / mass; else force += f;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		[NonSerialized] internal Rigidbody2D body;
		[NonSerialized] internal Bounds wb;
		[NonSerialized] internal int slot;
		public virtual Bounds bounds { get { Vector3 p = transform.TransformPoint(offset); return new Bounds(p, Vector3.zero); } }
		public Rigidbody2D attachedRigidbody { get { return Body(); } }
		internal Rigidbody2D Body()
		{
			for (Transform t = transform; (object)t != null; t = t.parent_) { Rigidbody2D r = t.go.GetComponent<Rigidbody2D>(); if ((object)r != null) return r; }
			return null;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				float hx = size.x / 2, hy = size.y / 2;
				Vector3 a = t.TransformPoint(new Vector3(offset.x - hx, offset.y - hy)), b = t.TransformPoint(new Vector3(offset.x + hx, offset.y + hy));
				Vector3 c = t.TransformPoint(new Vector3(offset.x - hx, offset.y + hy)), d = t.TransformPoint(new Vector3(offset.x + hx, offset.y - hy));
				Vector3 min = new Vector3(Math.Min(Math.Min(a.x, b.x), Math.Min(c.x, d.x)), Math.Min(Math.Min(a.y, b.y), Math.Min(c.y, d.y)), t.position.z);
				Vector3 max = new Vector3(Math.Max(Math.Max(a.x, b.x), Math.Max(c.x, d.x)), Math.Max(Math.Max(a.y, b.y), Math.Max(c.y, d.y)), t.position.z);
				return new Bounds((min + max) * 0.5f, max - min);
			}
		}
	}

	public class Collision2D
	{
		public Collider2D collider, otherCollider;
		public Rigidbody2D rigidbody, otherRigidbody;
		public Vector2 relativeVelocity;
		public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public static class Physics2D
	{
		internal static List<Collider2D> colliders = new List<Collider2D>();
		internal static List<Rigidbody2D> bodies = new List<Rigidbody2D>();
		static bool[,] ignore = new bool[32, 32];
		static HashSet<long> contacts = new HashSet<long>();
		public static Vector2 gravity = new Vector2(0, -9.81f);

		public static void IgnoreLayerCollision(int a, int b) { IgnoreLayerCollision(a, b, true); }
		public static void IgnoreLayerCollision(int a, int b, bool ignoreIt) { ignore[a, b] = ignore[b, a] = ignoreIt; }
		public static bool GetIgnoreLayerCollision(int a, int b) { return ignore[a, b]; }

		internal static void Clear()
		{
			colliders.Clear(); bodies.Clear(); contacts.Clear();
			ignore = new bool[32, 32];
			gravity = new Vector2(0, -9.81f);
		}

		static bool Dynamic(Rigidbody2D b) { return (object)b != null && !b.isKinematic; }

		internal static void Step(float dt)
		{
			foreach (Rigidbody2D b in bodies.ToArray())
			{
				if (b.dead || !b.go.activeInHierarchy) continue;
				if (!b.isKinematic)
				{
					b.v += (gravity * b.gravityScale + b.force / b.mass) * dt;
					b.transform.position += (Vector3)(b.v * dt);
				}
				b.force = Vector2.zero;
			}
			List<Collider2D> all = new List<Collider2D>(), bodied = new List<Collider2D>();
			foreach (Collider2D c in colliders)
			{
				if (c.dead || !c.enabled || !c.go.activeInHierarchy) continue;
				c.body = c.Body();
				c.wb = c.bounds;
				c.slot = -1;
				all.Add(c);
				if ((object)c.body != null) { c.slot = bodied.Count; bodied.Add(c); }
			}
			HashSet<long> now = new HashSet<long>();
			List<object[]> events = new List<object[]>();
			for (int i = 0; i < bodied.Count; i++)
			{
				Collider2D a = bodied[i];
				foreach (Collider2D b in all)
				{
					if (b.body == a.body || (b.slot >= 0 && b.slot < i) || ignore[a.go.layer, b.go.layer]) continue;
					Vector3 amin = a.wb.min, amax = a.wb.max, bmin = b.wb.min, bmax = b.wb.max;
					// Contacts are judged from axis-aligned bounds only, unlike Unity, which tests
					// the true collider shapes.
					float px = Math.Min(amax.x, bmax.x) - Math.Max(amin.x, bmin.x), py = Math.Min(amax.y, bmax.y) - Math.Max(amin.y, bmin.y);
					if (px < -1e-4f || py < -1e-4f) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && !Dynamic(a.body) && !Dynamic(b.body)) continue;
					long key = a.id < b.id ? ((long)a.id << 32) | (uint)b.id : ((long)b.id << 32) | (uint)a.id;
					now.Add(key);
					bool enter = !contacts.Contains(key);
					if (trigger) { if (enter) events.Add(new object[] { a, b, null }); continue; }
					Vector2 rel = ((object)b.body != null ? b.body.v : Vector2.zero) - a.body.v;
					if (px > 0 && py > 0) Separate(a, b, px, py, bodied);
					if (enter) events.Add(new object[] { a, b, rel });
				}
			}
			contacts = now;
			// Only enter messages are sent, for triggers and collisions alike; unlike Unity, no
			// Stay or Exit message follows while a pair stays in contact or after it parts.
			foreach (object[] e in events)
			{
				Collider2D a = (Collider2D)e[0], b = (Collider2D)e[1];
				if (e[2] == null) { Notify(a, "OnTriggerEnter2D", b); Notify(b, "OnTriggerEnter2D", a); }
				else
				{
					Vector2 rel = (Vector2)e[2];
					Notify(a, "OnCollisionEnter2D", new Collision2D { collider = b, otherCollider = a, rigidbody = b.body, otherRigidbody = a.body, relativeVelocity = rel });
					Notify(b, "OnCollisionEnter2D", new Collision2D { collider = a, otherCollider = b, rigidbody = a.body, otherRigidbody = b.body, relativeVelocity = -rel });
				}
			}
		}

		static void Separate(Collider2D a, Collider2D b, float px, float py, List<Collider2D> bodied)
		{
			bool da = Dynamic(a.body), db = Dynamic(b.body);
			float share = da && db ? 0.5f : 1f;
			// The overlap is removed along the axis of smaller overlap, and only the velocity into
			// the other body is dropped, with no bounce or friction, unlike Unity's solver, which
			// also applies physics materials.
			Vector2 dir = px < py ? new Vector2(a.wb.center.x >= b.wb.center.x ? 1 : -1, 0) : new Vector2(0, a.wb.center.y >= b.wb.center.y ? 1 : -1);
			float pen = Math.Min(px, py) * share;
			if (da) Push(a.body, dir * pen, dir, bodied);
			if (db) Push(b.body, dir * -pen, -dir, bodied);
		}

		static void Push(Rigidbody2D body, Vector2 delta, Vector2 dir, List<Collider2D> bodied)
		{
			body.transform.position += (Vector3)delta;
			float along = Vector2.Dot(body.v, dir);
			if (along < 0) body.v -= dir * along;
			foreach (Collider2D c in bodied) if (c.body == body) c.wb = c.bounds;
		}

		static void Notify(Collider2D c, string message, object arg)
		{
			if (c.dead || !c.go.activeInHierarchy) return;
			Life.SendTo(c.go, message, arg, true, false);
			if ((object)c.body != null && c.body.go != c.go && c.body.go.activeInHierarchy) Life.SendTo(c.body.go, message, arg, true, false);
		}
	}

	public struct LayerMask
	{
		static string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		public static void SetLayerName(int layer, string name) { names[layer] = name ?? ""; }
		public static string LayerToName(int layer) { return layer >= 0 && layer < 32 ? names[layer] : ""; }
		public static int NameToLayer(string name)
		{
			if (!string.IsNullOrEmpty(name)) for (int i = 0; i < 32; i++) if (names[i] == name) return i;
			return -1;
		}
	}
}
