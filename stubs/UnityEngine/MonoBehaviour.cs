// Stand-in for UnityEngine.MonoBehaviour: the game's scripts; life cycle called by Engine, Invoke and coroutines.
using System.Collections;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken;
		internal bool m_Live;
		internal bool m_OnEnabled;
		internal bool m_Started;
		internal bool m_StartQueued;
		internal Engine.LifeCycle m_Calls;
		internal System.Action[] m_Updates;

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}
}
