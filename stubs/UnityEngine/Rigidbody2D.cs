// Stand-in for UnityEngine.Rigidbody2D: the body settings the game sets; Physics2D moves it by velocity.
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public float drag;
		public bool fixedAngle;
		public float gravityScale = 1f;
	}
}
