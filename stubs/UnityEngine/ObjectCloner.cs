// Stand-in for Unity's serialization as Instantiate uses it: which fields are serialized, whole-hierarchy clone with remapped references.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class ObjectCloner
	{
		static readonly Assembly s_Stubs = typeof(Object).Assembly;
		static readonly Dictionary<Type, FieldInfo[]> s_Copied = new Dictionary<Type, FieldInfo[]>();
		const int MaxDepth = 10;

		internal static bool IsEngineType(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(GameObject);
		}

		static bool IsUserType(Type t)
		{
			string n = t.Assembly.GetName().Name;
			return !(n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard");
		}

		internal static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializableType(f.FieldType, true);
		}

		static bool IsSerializableType(Type t, bool collection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return collection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return collection && IsSerializableType(t.GetGenericArguments()[0], false);
			if (t.IsAbstract || t.IsInterface || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsValueType && t.Assembly == s_Stubs) return true;
			return IsUserType(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		// Fields copied by Instantiate: a game type's serialized fields, every field of a stand-in type, none of the engine's own.
		static FieldInfo[] CopiedFields(Type type)
		{
			FieldInfo[] r;
			if (s_Copied.TryGetValue(type, out r)) return r;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (t.Assembly == s_Stubs || IsSerializedField(f)) list.Add(f);
			return s_Copied[type] = list.ToArray();
		}

		internal static Object Instantiate(Object original)
		{
			GameObject src = original as GameObject;
			if (src == null && original is Component) src = ((Component)original).m_GameObject;
			// An object outside a GameObject is copied field by field, so its lists, arrays and
			// class fields stay shared with the original, unlike Unity, which copies serialized
			// values into the clone.
			if (src == null) return original.CloneRaw();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			GameObject clone = CloneTree(src, null, map, sources);
			clone.name = src.name + "(Clone)";
			foreach (Component s in sources) CopyFields(s, map[s], map, 0);
			Engine.EnterScene(clone);
			return original is GameObject ? clone : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject go = new GameObject(src.name, false);
			go.m_ActiveSelf = src.m_ActiveSelf;
			go.m_Tag = src.m_Tag;
			go.layer = src.layer;
			Transform st = src.transform, t = go.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			if (parent != null)
			{
				t.m_Parent = parent;
				parent.m_Children.Add(t);
			}
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(n);
				if (c is Behaviour) ((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
				map[c] = n;
				sources.Add(c);
			}
			foreach (Transform child in st.m_Children) CloneTree(child.m_GameObject, t, map, sources);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in CopiedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			Object o = v as Object;
			if ((object)o != null)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Type t = v.GetType();
			// A [Serializable] struct is copied as it stands, so any list or class it holds is
			// shared between original and clone, unlike Unity, which copies those values too.
			if (t.IsValueType || v is string) return v;
			Array a = v as Array;
			if (a != null)
			{
				if (a.Rank != 1) return v;
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList r = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth));
				return r;
			}
			if (depth < MaxDepth && IsUserType(t) && t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
			{
				object r = RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, r, map, depth + 1);
				return r;
			}
			return v;
		}

		// Unity's serializer leaves no serialized string, array, List or [Serializable] class field of a script null.
		internal static void InitSerialized(object obj, int depth = 0)
		{
			Type type = obj.GetType();
			if (type.Assembly == s_Stubs || depth >= MaxDepth) return;
			foreach (FieldInfo f in CopiedFields(type))
			{
				if (f.DeclaringType.Assembly == s_Stubs || f.GetValue(obj) != null) continue;
				object v = NewValue(f.FieldType, depth);
				if (v != null) f.SetValue(obj, v);
			}
		}

		internal static object NewValue(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (typeof(Object).IsAssignableFrom(t) || t.IsValueType) return null;
			object v = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			InitSerialized(v, depth + 1);
			return v;
		}
	}
}
