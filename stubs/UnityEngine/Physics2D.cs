// Stand-in for UnityEngine.Physics2D: each fixed step moves bodies by velocity and sends OnTrigger*2D/OnCollision*2D for overlapping colliders.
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

		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>())
			{
				if (rb.velocity.x != 0f || rb.velocity.y != 0f)
					rb.transform.position += (Vector3)(rb.velocity * dt);
			}

			List<Collider2D> live = new List<Collider2D>();
			foreach (Collider2D c in Object.FindObjectsOfType<Collider2D>())
				if ((c is BoxCollider2D || c is CircleCollider2D) && c.enabled && c.gameObject.activeInHierarchy) live.Add(c);
			int n = live.Count;
			Vector3[] scale = new Vector3[n];
			Rigidbody2D[] body = new Rigidbody2D[n];
			for (int i = 0; i < n; i++)
			{
				scale[i] = Collider2D.WorldScale(live[i].transform);
				body[i] = live[i].attachedRigidbody;
			}

			Dictionary<long, Contact> now = new Dictionary<long, Contact>();
			List<KeyValuePair<Contact, string>> sends = new List<KeyValuePair<Contact, string>>();
			for (int i = 0; i < n; i++)
			{
				for (int j = i + 1; j < n; j++)
				{
					Collider2D a = live[i], b = live[j];
					if (a.gameObject == b.gameObject || (body[i] != null && body[i] == body[j])) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					if (!trigger && body[i] == null && body[j] == null) continue;
					if (!Overlap(a, scale[i], b, scale[j])) continue;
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

		static bool Overlap(Collider2D a, Vector3 sa, Collider2D b, Vector3 sb)
		{
			BoxCollider2D ba = a as BoxCollider2D, bb = b as BoxCollider2D;
			if (ba == null && bb != null) return Overlap(b, sb, a, sa);
			Vector2 ca = a.WorldCenter(sa), cb = b.WorldCenter(sb);
			if (ba != null)
			{
				Vector2 ha = new Vector2(Mathf.Abs(ba.size.x * sa.x) / 2f, Mathf.Abs(ba.size.y * sa.y) / 2f);
				if (bb != null)
				{
					Vector2 hb = new Vector2(Mathf.Abs(bb.size.x * sb.x) / 2f, Mathf.Abs(bb.size.y * sb.y) / 2f);
					return Mathf.Abs(ca.x - cb.x) < ha.x + hb.x && Mathf.Abs(ca.y - cb.y) < ha.y + hb.y;
				}
				float rb = Radius((CircleCollider2D)b, sb);
				float dx = cb.x - Mathf.Clamp(cb.x, ca.x - ha.x, ca.x + ha.x);
				float dy = cb.y - Mathf.Clamp(cb.y, ca.y - ha.y, ca.y + ha.y);
				return dx * dx + dy * dy < rb * rb;
			}
			float r = Radius((CircleCollider2D)a, sa) + Radius((CircleCollider2D)b, sb);
			return (ca - cb).sqrMagnitude < r * r;
		}

		static float Radius(CircleCollider2D c, Vector3 s)
		{
			return c.radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y));
		}
	}
}
