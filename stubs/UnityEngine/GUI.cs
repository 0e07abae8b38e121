// Stand-in for UnityEngine.GUI: immediate-mode drawing draws nothing.
namespace UnityEngine
{
	public static class GUI
	{
		public static void Box(Rect position, string text) { }
	}
}
