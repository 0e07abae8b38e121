// Stand-in for UnityEngine.AsyncOperation: a pending scene load, finished by Engine at the end of a frame.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal string m_Scene;

		public bool allowSceneActivation { get; set; } = true;
		public float progress { get; internal set; }
		internal bool isDone;
	}
}
