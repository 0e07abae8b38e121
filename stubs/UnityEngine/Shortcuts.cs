// Stand-in for Unity's legacy component shortcuts (collider2D, rigidbody2D, renderer, audio, camera): GetComponent of that type.
namespace UnityEngine
{
	public partial class Component
	{
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
	}

	public partial class GameObject
	{
		public Camera camera { get { return GetComponent<Camera>(); } }
	}
}
