// Stand-in for UnityEngine.Resources: text files, prefab files, prefabs made from a class name, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = path + "|" + systemTypeInstance.FullName;
			Object o;
			if (!s_Cache.TryGetValue(key, out o) || o == null)
			{
				o = LoadNew(path, systemTypeInstance);
				if (o != null) s_Cache[key] = o;
			}
			return o;
		}

		static Object LoadNew(string path, Type type)
		{
			string file = Path.Combine(Engine.ResourcesPath, path);
			string name = System.IO.Path.GetFileName(path);
			bool any = type == typeof(Object);
			if (any || type == typeof(TextAsset))
			{
				foreach (string ext in new[] { ".csv", ".txt" })
					if (File.Exists(file + ext)) return new TextAsset(File.ReadAllText(file + ext)) { name = name };
				if (!any) return null;
			}
			if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject go = null;
				if (File.Exists(file + ".prefab")) go = PrefabBuilder.Build(File.ReadAllText(file + ".prefab"), name);
				else
				{
					Type cls = Engine.FindType(name);
					if (cls != null && !cls.IsAbstract) go = PrefabBuilder.BuildClass(cls, name);
					else if (!any) go = new GameObject(name, false);
				}
				if (go != null)
				{
					if (!typeof(Component).IsAssignableFrom(type)) return go;
					// A prefab without the requested component gets one added, unlike Unity's
					// Resources.Load, which gives null.
					return go.GetComponent(type) ?? (type.IsAbstract ? null : go.AddComponent(type));
				}
				type = typeof(AudioClip); // the game loads only sounds without a type
			}
			// A missing asset yields a blank object of the type, unlike Unity, which returns null.
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			return blank;
		}
	}
}
