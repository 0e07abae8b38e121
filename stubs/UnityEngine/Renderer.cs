// Stand-in for UnityEngine.Renderer, SpriteRenderer, LineRenderer and ParticleSystemRenderer: draw nothing, keep their settings.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }

		public void SetColors(Color start, Color end) { }
	}

	public class ParticleSystemRenderer : Renderer
	{
	}
}
