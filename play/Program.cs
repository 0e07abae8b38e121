// The start: does the engine player's part. Names the PlayerPrefs file, loads MainMenu, runs frames at
// 30 per second of game time and reads typed commands between frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class Program
{
	const string Help = "commands: tap <obj> | press <obj> | release <obj> | call Class.Method [obj] | axis <name> <value> | type <obj> <text> | key <KeyCode> down|up | wait <seconds> | show | quit";

	static void Main(string[] args)
	{
		string prefs = args.Length > 0 ? args[0] : "save.prefs";
		Engine.Reset(System.IO.Path.GetFullPath(prefs));
		// LoadLevel only records MainMenu as Engine's pending scene; 0.1 seconds of frames then
		// run before the first Show.
		Application.LoadLevel("MainMenu");
		Engine.Run(0.1f);
		Console.WriteLine("PlayerPrefs: " + prefs);
		Console.WriteLine(Help);
		Show();
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// A null separator splits on any whitespace and drops empty pieces, so blank lines and
			// lines whose first word starts with # are skipped without an echo.
			string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
				continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				if (!Run(w))
					break;
			}
			catch (Exception e)
			{
				// Reflection wraps a handler's exception in TargetInvocationException, so the
				// inner one is printed; an error never ends the loop.
				Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
			}
		}
		if (Engine.QuitRequested)
			Console.WriteLine("the game quit");
	}

	/// <summary>
	/// Returns false only for quit. Input commands then advance one Engine.Step; wait runs its own
	/// frames, while show and unknown words run none.
	/// </summary>
	static bool Run(string[] w)
	{
		string arg = w.Length > 1 ? w[1] : null;
		switch (w[0])
		{
			case "tap": UICamera.Tap(Find(arg)); break;
			case "press": UICamera.Press(Find(arg), true); break;
			case "release": UICamera.Press(Find(arg), false); break;
			case "call": Call(arg, w.Length > 2 ? w[2] : null); break;
			// The invariant culture makes 0.5 parse the same in every locale.
			case "axis": Input.SetAxis(arg, float.Parse(w[2], CultureInfo.InvariantCulture)); break;
			// Words after the object name are rejoined with single spaces: type Name hello   world
			// stores hello world.
			case "type": Find(arg).GetComponent<UIInput>().value = string.Join(" ", w, 2, w.Length - 2); break;
			// Any third word other than down releases the key.
			case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), arg, true), w[2] == "down"); break;
			case "wait": Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture)); return true;
			case "show": Show(); return true;
			case "quit": return false;
			default: Console.WriteLine(Help); return true;
		}
		Engine.Step();
		return true;
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// an active object by its full path, the end of its path, or its name; `<obj>#n` the n-th of them in the order `show` lists
	static GameObject Find(string what)
	{
		// Only a # past the first character followed by an integer sets n: Button#2 gives Button
		// with n = 2, while #3 and Button#x stay whole names.
		int hash = what.LastIndexOf('#'), n = 0;
		if (hash > 0 && int.TryParse(what.Substring(hash + 1), out n))
			what = what.Substring(0, hash);
		Transform[] all = UnityEngine.Object.FindObjectsOfType<Transform>();
		// With n > 0 the matches are sorted ordinally by path and the n-th is taken; otherwise the
		// first one found wins. An exact path is tried first, then a path ending in /what, then a
		// bare name.
		Func<Func<Transform, bool>, Transform> pick = f => n > 0
			? all.Where(f).OrderBy(x => PathOf(x), StringComparer.Ordinal).ElementAtOrDefault(n - 1)
			: all.FirstOrDefault(f);
		Transform t = pick(x => PathOf(x) == what)
			?? pick(x => PathOf(x).EndsWith("/" + what))
			?? pick(x => x.name == what);
		if (t == null)
			throw new ArgumentException("no active object " + what + (n > 0 ? "#" + n : ""));
		return t.gameObject;
	}

	// a handler the scenes wire to a button, on the scene's instance (or on the named object's)
	static void Call(string handler, string obj)
	{
		int dot = handler.LastIndexOf('.');
		Type type = typeof(MainmenuUIControler).Assembly.GetType(handler.Substring(0, dot));
		if (type == null)
			throw new ArgumentException("no class " + handler.Substring(0, dot));
		// Without a named object, the first instance FindObjectOfType finds is used, else the
		// first under the root named after the loaded scene, inactive ones included.
		Component target = obj != null ? Find(obj).GetComponent(type) : UnityEngine.Object.FindObjectOfType(type) as Component;
		if (target == null && obj == null)
			target = GameObject.Find("/" + Application.loadedLevelName).GetComponentsInChildren(type, true).FirstOrDefault();
		if (target == null)
			throw new ArgumentException("no " + type.Name + " in the scene");
		MethodInfo m = type.GetMethod(handler.Substring(dot + 1), BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
		if (m == null)
			throw new ArgumentException("no method " + handler);
		m.Invoke(target, null);
	}

	static void Show()
	{
		Console.WriteLine("[" + Application.loadedLevelName + "] " + Time.realtimeSinceStartup.ToString("0.0", CultureInfo.InvariantCulture) + "s");
		// labels the game parks far off the screen (SimpleDialog, TaskUIController) are not on it; the n-th of one path is path#n
		string last = null;
		int n = 0;
		foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>().OrderBy(l => PathOf(l.transform), StringComparer.Ordinal))
		{
			string path = PathOf(l.transform);
			// n counts every label on a path in sorted order, printed or not, so the #n shown
			// follows that order.
			n = path == last ? n + 1 : 1;
			last = path;
			// Empty labels and labels 10000 or more units out on either axis are left out.
			if (!string.IsNullOrEmpty(l.text) && Mathf.Abs(l.transform.position.x) < 10000 && Mathf.Abs(l.transform.position.y) < 10000)
				Console.WriteLine("  " + path + (n > 1 ? "#" + n : "") + ": " + l.text.Replace("\n", " "));
		}
		foreach (Character c in UnityEngine.Object.FindObjectsOfType<Character>())
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} {1} at ({2:0.0}, {3:0.0}) life {4:0}/{5:0}",
				c.GetType().Name, c.id, c.transform.position.x, c.transform.position.y, c.life, c.lifeMax));
	}
}
