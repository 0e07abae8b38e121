// Stand-in for UnityEngine.TextMesh: 3D text that keeps its string.
namespace UnityEngine
{
	public class TextMesh : Component
	{
		public string text;
	}
}
