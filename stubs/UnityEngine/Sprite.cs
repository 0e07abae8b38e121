// Stand-in for UnityEngine.Sprite: a blank art placeholder with a name.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}
