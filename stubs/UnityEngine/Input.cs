// Stand-in for UnityEngine.Input (with KeyCode, Touch, TouchPhase): reads a state the start or a test sets.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Escape = 27
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Dictionary<string, float> axes = new Dictionary<string, float>();
		static Dictionary<string, bool> buttons = new Dictionary<string, bool>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> changed = new HashSet<KeyCode>();
		static HashSet<KeyCode> down = new HashSet<KeyCode>();

		public static void SetAxis(string name, float v) { axes[name] = v; }

		public static void SetButton(string name, bool down) { buttons[name] = down; }

		public static void SetKey(KeyCode k, bool isDown)
		{
			if (isDown ? held.Add(k) : held.Remove(k)) changed.Add(k);
		}

		/// <summary>
		/// An axis or button never set reads 0 or false here; Unity throws an ArgumentException for
		/// names missing from its Input Manager.
		/// </summary>
		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0f;
		}

		public static bool GetButton(string name)
		{
			bool b;
			return buttons.TryGetValue(name, out b) && b;
		}

		public static bool GetKey(KeyCode k) { return held.Contains(k); }

		public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }

		internal static void NextFrame()
		{
			down.Clear();
			foreach (KeyCode k in changed)
				if (held.Contains(k)) down.Add(k);
			changed.Clear();
		}

		internal static void Reset()
		{
			axes.Clear();
			buttons.Clear();
			held.Clear();
			changed.Clear();
			down.Clear();
		}
	}
}
