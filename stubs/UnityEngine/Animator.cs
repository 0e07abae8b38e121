// Stand-in for UnityEngine.Animator (with AnimatorStateInfo, AnimatorUpdateMode): parameters, current state, `entry` state on start and after its object is deactivated, animation events from the prefab's `events=State@seconds:Method,...`.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}

	public enum AnimatorUpdateMode
	{
		Normal = 0,
		UnscaledTime = 2
	}

	public class Animator : Behaviour
	{
		public string events;
		public string entry;
		public AnimatorUpdateMode updateMode;
		public float speed = 1f;

		// Runtime state; a clone made by Instantiate starts afresh, as Unity rebinds a new Animator.
		class Run
		{
			public Animator owner;
			public Dictionary<string, bool> bools = new Dictionary<string, bool>();
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public HashSet<string> triggers = new HashSet<string>();
			public string state;
			public float time;
			public int enteredStep = -1, lastStep = -2;
			public string parsedFrom;
			public List<Event> events;
		}

		class Event
		{
			public string state, method;
			public float time;
		}

		static int s_Step;
		Run m_Run;

		Run R
		{
			get
			{
				if (m_Run == null || !ReferenceEquals(m_Run.owner, this)) m_Run = new Run { owner = this };
				return m_Run;
			}
		}

		List<Event> Events
		{
			get
			{
				Run r = R;
				if (r.events == null || !ReferenceEquals(r.parsedFrom, events))
				{
					r.parsedFrom = events;
					r.events = new List<Event>();
					if (!string.IsNullOrEmpty(events))
					{
						foreach (string e in events.Split(','))
						{
							int at = e.IndexOf('@'), colon = e.IndexOf(':');
							if (at < 0 || colon < at) continue;
							r.events.Add(new Event
							{
								state = e.Substring(0, at).Trim(),
								time = float.Parse(e.Substring(at + 1, colon - at - 1), CultureInfo.InvariantCulture),
								method = e.Substring(colon + 1).Trim()
							});
						}
					}
				}
				return r.events;
			}
		}

		bool HasEvents(string name)
		{
			foreach (Event e in Events)
				if (e.state == name) return true;
			return false;
		}

		void Enter(string name, float time)
		{
			Run r = R;
			r.state = name;
			r.time = time;
			r.enteredStep = s_Step;
		}

		// a trigger set again while its state plays waits until the state is past its last event (its clip's end here)
		public void SetTrigger(string name)
		{
			Run r = R;
			r.triggers.Add(name);
			if (!HasEvents(name)) return;
			float end = 0f;
			foreach (Event e in Events)
				if (e.state == name) end = Mathf.Max(end, e.time);
			if (r.state != name || r.time > end) Enter(name, 0f);
		}

		public void ResetTrigger(string name) { R.triggers.Remove(name); }

		// deactivating its object sends it back to its entry state with default parameters, as Unity does
		internal void Rebind() { m_Run = null; }

		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			R.bools[name] = value;
			// Unity moves between states through the controller's transitions; here a bool or
			// trigger only enters the state of the same name, and only when events name that
			// state.
			if (value && HasEvents(name) && !(was && R.state == name)) Enter(name, 0f);
		}

		public bool GetBool(string name)
		{
			bool v;
			return R.bools.TryGetValue(name, out v) && v;
		}

		public void SetInteger(string name, int value) { R.ints[name] = value; }

		public int GetInteger(string name)
		{
			int v;
			return R.ints.TryGetValue(name, out v) ? v : 0;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			// The layer argument is ignored here, unlike in Unity.
			Enter(stateName, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			// normalizedTime here is seconds in the state times speed, not Unity's fraction of the
			// clip where 1 is its end; layerIndex is ignored.
			return new AnimatorStateInfo { normalizedTime = R.time };
		}

		void Advance(float dt)
		{
			Run r = R;
			if (r.lastStep != s_Step - 1 && r.enteredStep != s_Step) Enter(entry, 0f);
			r.lastStep = s_Step;
			if (r.state == null) return;
			string from = r.state;
			float t0 = r.time, t1 = r.time + dt * speed;
			r.time = t1;
			foreach (Event e in Events.ToArray())
			{
				if (e.state != from || e.time < t0 || e.time >= t1) continue;
				if (this == null || r.state != from || !enabled || !gameObject.activeInHierarchy) return;
				gameObject.SendMessage(e.method, SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static void StepAll(float dt)
		{
			foreach (Animator a in Object.FindObjectsOfType<Animator>())
			{
				if (a.enabled && a.gameObject.activeInHierarchy)
					a.Advance(a.updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : dt);
			}
			s_Step++;
		}
	}
}
