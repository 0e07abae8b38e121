// Stand-in for NGUI's EventDelegate: a callback or a (target, method name) pair, kept in lists and run by Execute.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	[SerializeField] MonoBehaviour mTarget;
	[SerializeField] string mMethodName;
	/// <summary>
	/// This stub passes at most one object argument. NGUI keeps an array of Parameter entries, each
	/// of which can also read a field or property of its object.
	/// </summary>
	[SerializeField] UnityEngine.Object mArg;
	public bool oneShot = false;
	[NonSerialized] Callback mCachedCallback;
	[NonSerialized] bool mRawDelegate;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }
	// a handler with the one parameter NGUI's inspector sets (Parameter.obj)
	public EventDelegate(MonoBehaviour target, string methodName, UnityEngine.Object arg) : this(target, methodName) { mArg = arg; }

	void Set(Callback call)
	{
		if (call == null) return;
		mTarget = call.Target as MonoBehaviour;
		if (mTarget == null) { mRawDelegate = true; mCachedCallback = call; }
		else mMethodName = call.Method.Name;
	}

	public bool Execute()
	{
		if (mRawDelegate) { mCachedCallback(); return true; }
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		MethodInfo m = null;
		for (Type t = mTarget.GetType(); m == null && t != null; t = t.BaseType)
			m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, mArg != null ? new[] { mArg.GetType() } : Type.EmptyTypes, null);
		if (m == null) return false;
		m.Invoke(mTarget, mArg != null ? new object[] { mArg } : null);
		return true;
	}

	public override bool Equals(object obj)
	{
		Callback cb = obj as Callback;
		if (cb != null)
		{
			if (cb.Equals(mCachedCallback)) return true;
			MonoBehaviour mb = cb.Target as MonoBehaviour;
			return mb != null && mTarget == mb && mMethodName == cb.Method.Name;
		}
		EventDelegate del = obj as EventDelegate;
		return del != null && mTarget == del.mTarget && mMethodName == del.mMethodName;
	}

	public override int GetHashCode() { return 0; }

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				try { del.Execute(); }
				catch (Exception ex) { Debug.LogError((ex.InnerException ?? ex).ToString()); }
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		foreach (EventDelegate del in list)
			if (del != null && del.Equals(callback)) return del;
		EventDelegate ed = new EventDelegate(callback);
		ed.oneShot = oneShot;
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (ev.mRawDelegate || ev.mTarget == null || string.IsNullOrEmpty(ev.mMethodName))
		{
			Add(list, ev.mCachedCallback, oneShot);
			return;
		}
		foreach (EventDelegate del in list)
			if (del != null && del.Equals(ev)) return;
		EventDelegate copy = new EventDelegate(ev.mTarget, ev.mMethodName, ev.mArg);
		copy.oneShot = oneShot;
		list.Add(copy);
	}
}
