// Stand-in for UnityEngine.Physics2D: each fixed step moves bodies by velocity and sends OnTrigger*2D/OnCollision*2D for overlapping colliders, and keeps a body's solid collider out of solid colliders without a body.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics2D
	{
		class Contact
		{
			public Collider2D a, b;
			public bool trigger;
		}

		static Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();

		internal static void Reset() { contacts.Clear(); }

		// a collider made inactive leaves its contacts (no Exit), so on re-activation it enters again, as in Unity
		internal static void Forget()
		{
			foreach (long key in new List<long>(contacts.Keys))
			{
				Contact c = contacts[key];
				if (c.a == null || c.b == null || !c.a.gameObject.activeInHierarchy || !c.b.gameObject.activeInHierarchy) contacts.Remove(key);
			}
		}

		internal static void Step()
		{
			float dt = Time.deltaTime;
			// Bodies move only by their velocity: no gravity, force, drag or mass is applied,
			// unlike Unity, where a dynamic Rigidbody2D falls by its gravityScale.
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (rb.velocity.x != 0f || rb.velocity.y != 0f)
					rb.transform.position += (Vector3)(rb.velocity * dt);
			}

			List<Collider2D> live = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if ((c is BoxCollider2D || c is CircleCollider2D) && c.enabled && c.gameObject.activeInHierarchy) live.Add(c);
			int n = live.Count;
			Shape[] shape = new Shape[n];
			for (int i = 0; i < n; i++) shape[i] = new Shape(live[i]);
			System.Array.Sort(shape, (p, q) => (p.center.x - p.half.x).CompareTo(q.center.x - q.half.x));

			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			List<KeyValuePair<Contact, string>> sends = new List<KeyValuePair<Contact, string>>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Shape sa = shape[i], sb = shape[j];
					if (sb.center.x - sb.half.x >= sa.center.x + sa.half.x) break;
					Collider2D a = sa.collider, b = sb.collider;
					bool trigger = a.isTrigger || b.isTrigger;
					// Two triggers without a body still report contacts here, unlike Unity, where
					// two colliders with no Rigidbody2D never meet.
					if (!trigger && sa.body == null && sb.body == null) continue;
					if (!Overlap(sa, sb) || ReferenceEquals(sa.go, sb.go) || (sa.body != null && ReferenceEquals(sa.body, sb.body))) continue;
					// Two bodies overlap freely and velocity never changes, unlike Unity, where
					// dynamic bodies block and bounce off each other.
					if (!trigger && (sa.body == null) != (sb.body == null)) PushOut(ref shape[sa.body != null ? i : j], sa.body != null ? sb : sa);
					long key = Key(a, b);
					Contact old;
					Contact c = new Contact { a = a, b = b, trigger = trigger };
					now[key] = c;
					if (contacts.TryGetValue(key, out old) && old.trigger == trigger)
					{
						sends.Add(new KeyValuePair<Contact, string>(c, "Stay2D"));
					}
					else
					{
						if (old != null) sends.Add(new KeyValuePair<Contact, string>(old, "Exit2D"));
						sends.Add(new KeyValuePair<Contact, string>(c, "Enter2D"));
					}
				}
			}
			foreach (var kv in contacts)
				if (!now.ContainsKey(kv.Key)) sends.Add(new KeyValuePair<Contact, string>(kv.Value, "Exit2D"));
			contacts = now;

			foreach (var s in sends)
			{
				Deliver(s.Key.a, s.Key.b, s.Key.trigger, s.Value);
				Deliver(s.Key.b, s.Key.a, s.Key.trigger, s.Value);
			}
		}

		static long Key(Collider2D a, Collider2D b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) ^ (uint)y : (y << 32) ^ (uint)x;
		}

		static void Deliver(Collider2D self, Collider2D other, bool trigger, string phase)
		{
			if (self == null || other == null) return;
			object arg = other;
			if (!trigger) arg = new Collision2D { collider = other, rigidbody = other.attachedRigidbody };
			string msg = (trigger ? "OnTrigger" : "OnCollision") + phase;
			GameObject go = self.gameObject;
			if (go.activeInHierarchy) go.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody2D rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != go && rb.gameObject.activeInHierarchy)
				rb.gameObject.SendMessage(msg, arg, SendMessageOptions.DontRequireReceiver);
		}

		struct Shape
		{
			public Collider2D collider;
			public GameObject go;
			public Rigidbody2D body;
			public Vector2 center, half;
			public float radius;

			public Shape(Collider2D c)
			{
				collider = c;
				go = c.gameObject;
				body = c.attachedRigidbody;
				Vector3 s = Collider2D.WorldScale(c.transform);
				center = c.WorldCenter(s);
				BoxCollider2D box = c as BoxCollider2D;
				radius = box != null ? -1f : ((CircleCollider2D)c).radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
				// Boxes stay axis-aligned whatever the transform's rotation, unlike Unity, which
				// rotates the box with its object.
				half = box != null ? new Vector2(Mathf.Abs(box.size.x * s.x) / 2f, Mathf.Abs(box.size.y * s.y) / 2f) : new Vector2(radius, radius);
			}
		}

		// a body's solid collider is moved out of a solid collider without a body, the shorter way (as boxes)
		static void PushOut(ref Shape a, Shape b)
		{
			float dx = a.center.x - b.center.x, dy = a.center.y - b.center.y;
			float px = a.half.x + b.half.x - Mathf.Abs(dx), py = a.half.y + b.half.y - Mathf.Abs(dy);
			Vector2 d = px < py ? new Vector2(dx < 0f ? -px : px, 0f) : new Vector2(0f, dy < 0f ? -py : py);
			a.body.transform.position += (Vector3)d;
			a.center += d;
		}

		static bool Overlap(Shape a, Shape b)
		{
			if (Mathf.Abs(a.center.x - b.center.x) >= a.half.x + b.half.x || Mathf.Abs(a.center.y - b.center.y) >= a.half.y + b.half.y) return false;
			if (a.radius < 0f && b.radius < 0f) return true;
			if (a.radius >= 0f && b.radius >= 0f)
			{
				float r = a.radius + b.radius;
				return (a.center - b.center).sqrMagnitude < r * r;
			}
			if (a.radius >= 0f) { Shape t = a; a = b; b = t; }
			float dx = b.center.x - Mathf.Clamp(b.center.x, a.center.x - a.half.x, a.center.x + a.half.x);
			float dy = b.center.y - Mathf.Clamp(b.center.y, a.center.y - a.half.y, a.center.y + a.half.y);
			return dx * dx + dy * dy < b.radius * b.radius;
		}
	}
}
