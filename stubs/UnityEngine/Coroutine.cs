// Stand-in for UnityEngine.Coroutine: a running IEnumerator (nested ones on a stack) and what it waits for.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal const int Frame = 0, EndOfFrame = 1, Fixed = 2;

		internal readonly MonoBehaviour m_Owner;
		internal bool m_Done;
		readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
		object m_Wait;
		int m_Phase;
		int m_Frame;
		double m_Until;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_Owner = owner;
			m_Stack.Add(routine);
		}

		internal bool Ready(int phase)
		{
			if (phase != m_Phase) return false;
			if (phase != Frame) return true;
			if (m_Frame >= Time.frameCount) return false;
			if (m_Wait is WaitForSeconds) return Time.s_Time + 1e-6 >= m_Until;
			if (m_Wait is Coroutine) return ((Coroutine)m_Wait).m_Done;
			if (m_Wait is AsyncOperation) return ((AsyncOperation)m_Wait).isDone;
			return true;
		}

		internal void Advance()
		{
			while (!m_Done)
			{
				IEnumerator top = m_Stack[m_Stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogError(e);
					m_Done = true;
					return;
				}
				if (m_Done) return;
				if (!more)
				{
					m_Stack.RemoveAt(m_Stack.Count - 1);
					if (m_Stack.Count == 0) m_Done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					m_Stack.Add((IEnumerator)y);
					continue;
				}
				m_Wait = y;
				m_Frame = Engine.CurrentFrame;
				m_Phase = y is WaitForEndOfFrame ? EndOfFrame : y is WaitForFixedUpdate ? Fixed : Frame;
				if (y is WaitForSeconds) m_Until = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
				return;
			}
		}
	}
}
