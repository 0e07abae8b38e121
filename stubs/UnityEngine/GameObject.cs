// Stand-in for UnityEngine.GameObject: name, tag, layer, activity, components and messages by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_InScene;
		internal bool m_Kept;
		internal bool m_SceneRoot;
		Transform m_Transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			m_InScene = inScene;
			m_Transform = new Transform();
			Attach(m_Transform);
			if (inScene) Engine.Register(this);
		}

		internal string m_Tag = "Untagged";
		/// <summary>
		/// Accepts any int; Unity rejects layers outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }
		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		/// <summary>
		/// An undefined tag simply gives false here; Unity reports an error for a tag that is not
		/// defined in its tag list.
		/// </summary>
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public static GameObject Find(string name)
		{
			foreach (Transform t in Engine.FindObjects<Transform>())
			{
				if (name.Contains("/") ? Engine.PathOf(t) == name.TrimStart('/') : t.name == name) return t.m_GameObject;
			}
			return null;
		}

		public void SetActive(bool value)
		{
			if (value == m_ActiveSelf) return;
			bool parentActive = m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy;
			m_ActiveSelf = value;
			if (parentActive && m_InScene)
			{
				if (value) Engine.Activate(this);
				else { Engine.Deactivate(this); Physics2D.Forget(); }
			}
		}

		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
		}

		internal Component AddComponent(Type type)
		{
			foreach (object a in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				Type t = ((RequireComponent)a).m_Type;
				if (GetComponent(t) == null) AddComponent(t);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			ObjectCloner.InitSerialized(c);
			if (m_InScene) Engine.Added(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

		public Component GetComponent(Type type)
		{
			for (int i = 0; i < m_Components.Count; i++)
			{
				Component c = m_Components[i];
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public T[] GetComponents<T>() { return Collect<T>(false, false, false); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] found = Collect<T>(true, includeInactive, true);
			return found.Length > 0 ? found[0] : default(T);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> r = new List<Component>();
			foreach (Component c in Collect<Component>(true, includeInactive, false))
				if (type.IsInstanceOfType(c)) r.Add(c);
			return r.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive, false); }

		T[] Collect<T>(bool children, bool includeInactive, bool first)
		{
			List<T> r = new List<T>();
			Collect(r, children, includeInactive, first);
			return r.ToArray();
		}

		void Collect<T>(List<T> into, bool children, bool includeInactive, bool first)
		{
			if (children && !includeInactive && !activeInHierarchy) return;
			foreach (Component c in m_Components)
			{
				if (c.m_Destroyed || !(c is T)) continue;
				into.Add((T)(object)c);
				if (first) return;
			}
			if (!children) return;
			foreach (Transform t in m_Transform.m_Children)
			{
				t.m_GameObject.Collect(into, true, includeInactive, first);
				if (first && into.Count > 0) return;
			}
		}

		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
