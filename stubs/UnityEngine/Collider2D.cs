// Stand-in for UnityEngine.Collider2D, BoxCollider2D and CircleCollider2D: shapes Physics2D overlaps (rotation ignored).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;

		/// <summary>
		/// Internal here; Unity's Collider2D exposes attachedRigidbody publicly.
		/// </summary>
		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
					if (rb != null) return rb;
				}
				return null;
			}
		}

		internal static Vector3 WorldScale(Transform t)
		{
			Vector3 s = Vector3.one;
			for (; t != null; t = t.parent)
			{
				Vector3 l = t.localScale;
				s = new Vector3(s.x * l.x, s.y * l.y, s.z * l.z);
			}
			return s;
		}

		internal Vector2 WorldCenter(Vector3 scale)
		{
			Vector3 p = transform.position;
			return new Vector2(p.x + offset.x * scale.x, p.y + offset.y * scale.y);
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		public Vector2 center { get { return offset; } set { offset = value; } }
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}
}
