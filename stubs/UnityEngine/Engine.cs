// Stand-in for the Unity player loop: one Step is one frame (life cycle, Invoke, coroutines, destroys, scene switch).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static float FrameTime = 1f / 30f;
		public static bool QuitRequested;

		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
		static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_Destroys = new List<Object>();
		internal static AsyncOperation s_PendingScene;
		static double s_FixedTime;
		static bool s_QuitSent, s_InStep;
		const double Eps = 1e-6;

		class InvokeCall
		{
			public MonoBehaviour target;
			public string method;
			public double due;
			public bool done;
		}

		/// <summary>
		/// Has no counterpart in Unity: it gives scene behaviours their OnDisable and OnDestroy,
		/// empties every queue, zeroes the clocks and reopens PlayerPrefs from prefsFile, so each
		/// run starts from a fresh player.
		/// </summary>
		public static void Reset(string prefsFile)
		{
			foreach (GameObject go in s_Objects.ToArray()) if (go.m_InScene && !go.m_Destroyed) Farewell(go);
			foreach (GameObject go in s_Objects) MarkDestroyed(go);
			s_Objects.Clear();
			s_Behaviours.Clear();
			s_StartQueue.Clear();
			s_Invokes.Clear();
			s_Coroutines.Clear();
			s_Destroys.Clear();
			s_PendingScene = null;
			Resources.s_Cache.Clear();
			Time.s_Time = Time.s_Realtime = s_FixedTime = 0;
			Time.s_DeltaTime = 0f;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Application.loadedLevelName = "";
			QuitRequested = s_QuitSent = s_InStep = false;
			Input.Reset();
			Physics2D.Reset();
			PlayerPrefs.Open(prefsFile);
		}

		/// <summary>
		/// Unity's player loop runs by itself; here frames pass only through Step or Run, and
		/// Run(1) with the default FrameTime of 1/30 makes 30 Steps, the Eps keeping a sum that
		/// lands a hair under the target from costing an extra Step.
		/// </summary>
		public static void Run(float seconds)
		{
			double end = Time.s_Realtime + seconds - Eps;
			while (Time.s_Realtime < end) Step();
		}

		public static void Step()
		{
			s_InStep = true;
			Input.NextFrame();
			float dt = FrameTime * Time.timeScale;
			Time.s_DeltaTime = dt;
			Time.s_Time += dt;
			// Real time grows by exactly FrameTime per Step and ignores timeScale, unlike Unity's
			// real time, which follows the wall clock.
			Time.s_Realtime += FrameTime;
			RunStarts();

			if (Time.timeScale > 0f)
			{
				s_FixedTime += dt;
				// Fixed steps here are FrameTime long, not Unity's fixedDeltaTime of 0.02 s by
				// default; at timeScale 0.5, dt is 1/60, so FixedUpdate runs every second frame.
				while (s_FixedTime >= FrameTime - Eps)
				{
					s_FixedTime -= FrameTime;
					Time.s_InFixed = true;
					try
					{
						CallAll(0);
						Physics2D.Step();
						RunCoroutines(Coroutine.Fixed);
					}
					finally { Time.s_InFixed = false; }
				}
			}

			CallAll(1);
			RunInvokes();
			RunCoroutines(Coroutine.Frame);
			Animator.StepAll(dt);
			CallAll(2);
			RunCoroutines(Coroutine.EndOfFrame);
			RunDestroys();
			SwitchScene();
			if (QuitRequested && !s_QuitSent)
			{
				s_QuitSent = true;
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed) Send(go, "OnApplicationQuit", null);
			}
			Compact();
			Time.frameCount++;
			s_InStep = false;
		}

		// Code run between two Steps counts as the end of the last frame.
		internal static int CurrentFrame { get { return s_InStep ? Time.frameCount : Time.frameCount - 1; } }

		// ---- objects in the scene and their life cycle ----

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static void EnterScene(GameObject go)
		{
			Join(go);
			if (go.activeInHierarchy) Activate(go);
		}

		static void Join(GameObject go)
		{
			go.m_InScene = true;
			s_Objects.Add(go);
			foreach (Component c in go.m_Components) Join(c);
			foreach (Transform t in go.transform.m_Children) Join(t.m_GameObject);
		}

		static void Join(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null || mb.m_Live) return;
			mb.m_Live = true;
			s_Behaviours.Add(mb);
		}

		internal static void Added(Component c)
		{
			Join(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null && c.m_GameObject.activeInHierarchy) Wake(mb);
		}

		internal static void Activate(GameObject go)
		{
			if (go.m_Destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && !mb.m_Destroyed && go.activeInHierarchy) Wake(mb);
			}
			foreach (Transform t in go.transform.m_Children.ToArray())
				if (t.m_GameObject.m_ActiveSelf) Activate(t.m_GameObject);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_Live) return;
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, Calls(mb).Awake);
			}
			if (mb.m_Enabled && !mb.m_OnEnabled && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_OnEnabled = true;
				Call(mb, Calls(mb).OnEnable);
				QueueStart(mb);
			}
		}

		static void QueueStart(MonoBehaviour mb)
		{
			if (mb.m_Started || mb.m_StartQueued) return;
			mb.m_StartQueued = true;
			s_StartQueue.Add(mb);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is Animator) ((Animator)c).Rebind();
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null) continue;
				StopCoroutines(mb);
				if (mb.m_OnEnabled)
				{
					mb.m_OnEnabled = false;
					Call(mb, Calls(mb).OnDisable);
				}
			}
			foreach (Transform t in go.transform.m_Children.ToArray())
				if (t.m_GameObject.m_ActiveSelf) Deactivate(t.m_GameObject);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.m_Live || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled) Wake(mb);
			else if (mb.m_OnEnabled)
			{
				mb.m_OnEnabled = false;
				Call(mb, Calls(mb).OnDisable);
			}
		}

		static void RunStarts()
		{
			if (s_StartQueue.Count == 0) return;
			MonoBehaviour[] queue = s_StartQueue.ToArray();
			s_StartQueue.Clear();
			foreach (MonoBehaviour mb in queue)
			{
				mb.m_StartQueued = false;
				if (mb.m_Started || mb.m_Destroyed || !mb.m_OnEnabled) continue;
				mb.m_Started = true;
				IEnumerator routine = Call(mb, Calls(mb).Start) as IEnumerator;
				if (routine != null) StartCoroutine(mb, routine);
			}
		}

		// 0 FixedUpdate, 1 Update, 2 LateUpdate, through delegates bound once per script.
		static void CallAll(int which)
		{
			MonoBehaviour[] all = s_Behaviours.ToArray();
			foreach (MonoBehaviour mb in all)
			{
				if (!mb.m_Started || !mb.m_OnEnabled || mb.m_Destroyed) continue;
				if (mb.m_Updates == null)
				{
					LifeCycle lc = Calls(mb);
					mb.m_Updates = new[] { Bind(mb, lc.FixedUpdate), Bind(mb, lc.Update), Bind(mb, lc.LateUpdate) };
				}
				Action a = mb.m_Updates[which];
				if (a == null) continue;
				try { a(); }
				catch (Exception e) { Debug.LogError(e); }
			}
		}

		static Action Bind(MonoBehaviour mb, MethodInfo m)
		{
			return m == null || m.ReturnType != typeof(void) ? null : (Action)m.CreateDelegate(typeof(Action), mb);
		}

		// ---- destroying ----

		internal static void DestroyLater(Object obj) { s_Destroys.Add(obj); }

		static void RunDestroys()
		{
			while (s_Destroys.Count > 0)
			{
				Object[] due = s_Destroys.ToArray();
				s_Destroys.Clear();
				foreach (Object o in due) DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.m_InScene) Farewell(go);
				Transform p = go.transform.m_Parent;
				if (p != null) p.m_Children.Remove(go.transform);
				MarkDestroyed(go);
				return;
			}
			Component c = obj as Component;
			// Destroying a Transform is silently ignored; Unity logs an error instead, telling the
			// caller to destroy the GameObject.
			if (c is Transform) return;
			if (c != null)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.m_Live) Farewell(mb);
				c.m_GameObject.m_Components.Remove(c);
			}
			obj.m_Destroyed = true;
		}

		static void Farewell(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null && mb.m_Live) Farewell(mb);
			}
			foreach (Transform t in go.transform.m_Children.ToArray()) Farewell(t.m_GameObject);
		}

		static void Farewell(MonoBehaviour mb)
		{
			if (mb.m_Destroyed) return;
			if (mb.m_OnEnabled)
			{
				mb.m_OnEnabled = false;
				Call(mb, Calls(mb).OnDisable);
			}
			if (mb.m_Awoken) Call(mb, Calls(mb).OnDestroy);
			mb.m_Live = false;
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components)
			{
				c.m_Destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb != null) mb.m_Live = false;
			}
			foreach (Transform t in go.transform.m_Children) MarkDestroyed(t.m_GameObject);
		}

		static void Compact()
		{
			s_Objects.RemoveAll(o => o.m_Destroyed);
			s_Behaviours.RemoveAll(b => !b.m_Live || b.m_Destroyed);
			s_Coroutines.RemoveAll(c => c.m_Done);
			s_Invokes.RemoveAll(i => i.done);
		}

		internal static List<T> FindObjects<T>()
		{
			List<T> r = new List<T>();
			foreach (GameObject go in s_Objects)
			{
				if (go.m_Destroyed) continue;
				int state = 0;
				foreach (Component c in go.m_Components)
				{
					if (!(c is T) || c.m_Destroyed) continue;
					if (state == 0) state = go.activeInHierarchy ? 1 : 2;
					if (state == 2) break;
					r.Add((T)(object)c);
				}
			}
			return r;
		}

		// ---- scenes ----

		internal static string PathOf(Transform t) { return t.m_Parent == null ? t.name : PathOf(t.m_Parent) + "/" + t.name; }

		static void SwitchScene()
		{
			AsyncOperation op = s_PendingScene;
			if (op == null) return;
			if (op.progress < 0.9f) op.progress = 0.9f;
			if (!op.allowSceneActivation) return;
			s_PendingScene = null;
			// Scenes are read as .prefab text from Resources/Scenes and built into one root
			// object, not loaded from the build's scene list.
			string file = Path.Combine(ResourcesPath, "Scenes", op.m_Scene + ".prefab");
			if (!File.Exists(file))
			{
				Debug.LogError("Scene '" + op.m_Scene + "' couldn't be loaded: no " + file);
				return;
			}
			// The scene's single root is destroyed even when it was kept; Unity has no such root,
			// and a kept root object there survives the load.
			foreach (GameObject go in s_Objects.ToArray())
				if (!go.m_Destroyed && go.transform.m_Parent == null && (!go.m_Kept || go.m_SceneRoot))
				{
					// Unity ignores DontDestroyOnLoad on a child object and only warns, so kept
					// children surviving here is a difference.
					Rescue(go.transform);
					DestroyNow(go);
				}
			Application.loadedLevelName = op.m_Scene;
			GameObject root = PrefabBuilder.Build(File.ReadAllText(file), op.m_Scene);
			root.m_SceneRoot = true;
			op.progress = 1f;
			op.isDone = true;
			EnterScene(root);
		}

		// Objects given to DontDestroyOnLoad inside a scene's tree become roots of their own.
		static void Rescue(Transform t)
		{
			foreach (Transform c in t.m_Children.ToArray())
			{
				if (c.m_GameObject.m_Kept) c.SetParent(null, true);
				else Rescue(c);
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string method, float time)
		{
			s_Invokes.Add(new InvokeCall { target = mb, method = method, due = Time.s_Time + time });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			foreach (InvokeCall i in s_Invokes)
				if (i.target == (object)mb && i.method == method) i.done = true;
		}

		static void RunInvokes()
		{
			foreach (InvokeCall i in s_Invokes.ToArray())
			{
				if (i.done) continue;
				if (i.target.m_Destroyed) { i.done = true; continue; }
				if (Time.s_Time + Eps < i.due) continue;
				i.done = true;
				MethodInfo m = FindMethod(i.target.GetType(), i.method, 0);
				if (m != null) Call(i.target, m);
				else Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(mb, routine);
			s_Coroutines.Add(co);
			co.Advance();
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in s_Coroutines)
				if (co.m_Owner == (object)mb) co.m_Done = true;
		}

		static void RunCoroutines(int phase)
		{
			if (s_Coroutines.Count == 0) return;
			foreach (Coroutine co in s_Coroutines.ToArray())
			{
				if (co.m_Done) continue;
				if (co.m_Owner.m_Destroyed) { co.m_Done = true; continue; }
				if (co.Ready(phase)) co.Advance();
			}
		}

		// ---- reflection: life cycle and messages ----

		internal sealed class LifeCycle
		{
			public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnDestroy;
		}

		static readonly Dictionary<Type, LifeCycle> s_LifeCycles = new Dictionary<Type, LifeCycle>();
		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
		static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

		static LifeCycle Calls(MonoBehaviour mb)
		{
			if (mb.m_Calls != null) return mb.m_Calls;
			Type t = mb.GetType();
			LifeCycle lc;
			if (!s_LifeCycles.TryGetValue(t, out lc))
			{
				lc = new LifeCycle
				{
					Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0), OnDisable = FindMethod(t, "OnDisable", 0),
					Start = FindMethod(t, "Start", 0), Update = FindMethod(t, "Update", 0), LateUpdate = FindMethod(t, "LateUpdate", 0),
					FixedUpdate = FindMethod(t, "FixedUpdate", 0), OnDestroy = FindMethod(t, "OnDestroy", 0)
				};
				s_LifeCycles[t] = lc;
			}
			return mb.m_Calls = lc;
		}

		static MethodInfo FindMethod(Type type, string name, int maxParams)
		{
			var key = new KeyValuePair<Type, string>(type, name + maxParams);
			MethodInfo found;
			if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (found == null && m.Name == name && m.GetParameters().Length <= maxParams && !m.IsGenericMethodDefinition)
						found = m;
			return s_Methods[key] = found;
		}

		static object Call(MonoBehaviour mb, MethodInfo m, object arg = null)
		{
			if (m == null) return null;
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { arg == null && pt.IsValueType ? Activator.CreateInstance(pt) : arg };
			}
			try
			{
				return m.Invoke(mb, args);
			}
			catch (Exception e)
			{
				Debug.LogError(e is TargetInvocationException ? e.InnerException : e);
				return null;
			}
		}

		internal static bool Send(GameObject go, string name, object arg)
		{
			bool any = false;
			if (!go.activeInHierarchy) return false;
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if ((object)mb == null || mb.m_Destroyed) continue;
				MethodInfo m = FindMethod(mb.GetType(), name, 1);
				if (m == null) continue;
				any = true;
				Call(mb, m, arg);
			}
			return any;
		}

		// The loaded assemblies and, not loaded yet, the game's ones they reference.
		static Assembly[] LoadedAssemblies()
		{
			List<Assembly> all = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
			HashSet<string> seen = new HashSet<string>();
			foreach (Assembly a in all) seen.Add(a.GetName().Name);
			for (int i = 0; i < all.Count; i++)
				foreach (AssemblyName n in all[i].GetReferencedAssemblies())
				{
					if (n.Name.StartsWith("System") || n.Name.StartsWith("Microsoft") || !seen.Add(n.Name)) continue;
					try { all.Add(Assembly.Load(n)); }
					catch (Exception) { }
				}
			return all.ToArray();
		}

		// A component class by its name (or full name): the game's first, then the stand-ins'.
		internal static Type FindType(string name)
		{
			if (s_Types.Count == 0)
				foreach (Assembly a in LoadedAssemblies())
				{
					if (a.GetName().Name.StartsWith("System") || a.GetName().Name.StartsWith("Microsoft")) continue;
					Type[] types;
					try { types = a.GetTypes(); }
					catch (ReflectionTypeLoadException e) { types = e.Types; }
					foreach (Type t in types)
					{
						if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
						bool game = a != typeof(Component).Assembly;
						if (game || !s_Types.ContainsKey(t.Name)) s_Types[t.Name] = t;
						s_Types[t.FullName] = t;
					}
				}
			Type found;
			s_Types.TryGetValue(name, out found);
			return found;
		}
	}
}
