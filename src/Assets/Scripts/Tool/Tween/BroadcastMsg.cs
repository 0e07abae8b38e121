/*
 * A lazily created global registry maps message names to multicast Callback delegates. Adding
 * combines delegates, so a callback added twice runs twice. Releasing removes one copy and drops
 * the entry once none remain. Broadcast invokes every listener in the order they were added and
 * does nothing for an unknown name.
 */
using System.Collections.Generic;

namespace Broadcast
{
	public class BroadcastMsg
	{
		private static BroadcastMsg m_pIns = null;

		public static BroadcastMsg Instance
		{
			get
			{
				if (m_pIns == null)
				{
					m_pIns = new BroadcastMsg();
				}
				return m_pIns;
			}
		}

		private Dictionary<string, Callback> _listeners = new Dictionary<string, Callback>();

		public void AddListener(string msg, Callback callback)
		{
			Callback current;
			_listeners.TryGetValue(msg, out current);
			_listeners[msg] = current + callback;
		}

		public void ReleaseListener(string msg, Callback callback)
		{
			Callback current;
			if (_listeners.TryGetValue(msg, out current))
			{
				current -= callback;
				if (current == null)
				{
					_listeners.Remove(msg);
				}
				else
				{
					_listeners[msg] = current;
				}
			}
		}

		public void Broadcast(string msg)
		{
			Callback current;
			if (_listeners.TryGetValue(msg, out current))
			{
				current();
			}
		}
	}
}
