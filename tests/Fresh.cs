// Starts the game as a new process does: a fresh PlayerPrefs file, the engine and the game's static state reset,
// then the MainMenu scene loaded and run for its first frames, as play/ does.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

static class Fresh
{
	public static string PrefsFile;

	// a new install; `played` runs first on the same file as an earlier session that saved a game
	public static void Start(Action played = null)
	{
		// A new file per start keeps tests from sharing saved prefs.
		PrefsFile = Path.Combine(Path.GetTempPath(), "fresh-" + Guid.NewGuid().ToString("N") + ".prefs");
		if (played != null)
		{
			// played runs in a process of its own, so the restart below loads only what it saved.
			NewProcess();
			played();
		}
		Restart();
	}

	// a new process on the same PlayerPrefs file
	public static void Restart()
	{
		NewProcess();
		Application.LoadLevel("MainMenu");
		Engine.Run(0.1f);
	}

	static void NewProcess()
	{
		Engine.Reset(PrefsFile);
		// Statics survive between tests, so the singleton, the pool and the pay answer are reset
		// by hand; purchases fail until a test sets PayAnswer to true.
		GameRunningData.Instance = null;
		PoolManager.Instance.Clear();
		PGIAPManager.PayAnswer = false;
	}

	// the scene's instance of a class, active or not (what a button of the scene is wired to)
	public static T Scene<T>() where T : Component
	{
		// Throws if the scene holds no component of that type.
		return GameObject.Find("/" + Application.loadedLevelName).GetComponentsInChildren<T>(true)[0];
	}

	public static GameObject Child(string path)
	{
		// transform.Find gives null for a missing path, so a wrong path fails here with a null
		// reference.
		return GameObject.Find("/" + Application.loadedLevelName).transform.Find(path).gameObject;
	}

	// a saved game at that level (and what `setup` sets) started
	public static void Saved(int currLevel, Action setup = null)
	{
		Start(() =>
		{
			GameRunningData.Instance.CurrLevel = currLevel;
			if (setup != null)
				setup();
			GameRunningData.Save();
		});
	}

	// a saved game at that level (and what `setup` sets) started and taken from the main menu to the level hub
	public static GameRunningData ToLevel(int currLevel, Action setup = null)
	{
		Saved(currLevel, setup);
		return Play("Level");
	}

	// a saved game at that level (and what `setup` sets) sent into a battle level as the briefing sends it, guides off
	public static BattleScene ToBattle(int currLevel, int levelId, Action setup = null)
	{
		Saved(currLevel, setup);
		GameRunningData.Instance.isGuide = false;
		GameRunningData.Instance.LevelId = levelId;
		Loading.Instance.ApplicationLoadLevel("Battle", 1);
		Engine.Run(6f);
		Assert.Equal("Battle", Application.loadedLevelName);
		return BattleScene.Instance;
	}

	// a saved game (the mech guide done) enters a level as the briefing does
	public static Hero Battle(int levelId, int gems = 0, int grenades = 0, int medkits = 0)
	{
		return ToBattle(10, levelId, () =>
		{
			GameRunningData.Instance.GemSize = gems;
			GameRunningData.Instance.GrenadesCount = grenades;
			GameRunningData.Instance.MedicalCount = medkits;
			GameRunningData.Instance.FinishedGuideZoneID.Add(28);
		}).GetHero();
	}

	// the battle's living zombies (of that id)
	public static Zombie[] Zombies(int id = 0)
	{
		// An id of 0 means any id.
		return BattleScene.Instance.GetEnemies().OfType<Zombie>().Where(z => !z.Dying && (id == 0 || z.id == id)).ToArray();
	}

	// the Horizontal axis held that long
	public static void Walk(float x, float seconds)
	{
		Input.SetAxis("Horizontal", x);
		Engine.Run(seconds);
		Input.SetAxis("Horizontal", 0f);
		// One frame after release lets the zero axis be read.
		Engine.Step();
	}

	// the Horizontal axis held that long, the Roll axis pressed again and again: the hero rolls through the zombies in its way
	public static void RollOn(float x, float seconds)
	{
		Input.SetAxis("Horizontal", x);
		for (float t = 0; t < seconds; t += 0.1f)
		{
			// The roll axis flips every 0.1 s, so each press follows a released frame and counts
			// as a new press.
			Input.SetAxis("Roll", Input.GetAxis("Roll") > 0f ? 0f : 1f);
			Engine.Run(0.1f);
		}
		Input.SetAxis("Roll", 0f);
		Walk(x, 0f);
	}

	// the Horizontal axis held that long, each zombie that stands in the hero's way killed (as its gun would)
	public static void WalkKilling(float x, float seconds)
	{
		Transform hero = BattleScene.Instance.hero.transform;
		Input.SetAxis("Horizontal", x);
		// t adds up 0.1f steps, so the number of steps can be one off from seconds / 0.1.
		for (float t = 0; t < seconds; t += 0.1f)
		{
			// Kills zombies within 0.6 of a point half a unit ahead in the walk direction: with x
			// 1 and the hero at 10, that means zombies between 9.9 and 11.1.
			foreach (Zombie z in Zombies().Where(z => Mathf.Abs(z.transform.position.x - hero.position.x - x * 0.5f) < 0.6f))
				z.Die();
			Engine.Run(0.1f);
		}
		Walk(x, 0f);
	}

	// the day already rolled over and its award taken
	public static void Today()
	{
		GameRunningData.Instance.ShowDailyAwards = Util.GetCurrentTime();
		GameRunningData.Instance.DailyAwardsHasReceived = true;
	}

	// the main menu's start, then the scene it leads to (checked if named)
	public static GameRunningData Play(string scene = null)
	{
		Scene<MainmenuUIControler>().Invoke_StartGame();
		Engine.Run(6f);
		if (scene != null)
			Assert.Equal(scene, Application.loadedLevelName);
		return GameRunningData.Instance;
	}

	// a tap, then `wait` seconds run (0: one frame)
	public static void Tap(string path, float wait = 0.5f)
	{
		Tap(Child(path), wait);
	}

	public static void Tap(GameObject go, float wait = 0.5f)
	{
		UICamera.Tap(go);
		if (wait > 0)
			Engine.Run(wait);
		else
			Engine.Step();
	}

	// a held button: pressed, `seconds` run, released, then one frame
	public static void Hold(string button, float seconds = 0.1f)
	{
		UICamera.Press(Child(button), true);
		Engine.Run(seconds);
		// The button is looked up again at release, after the run.
		UICamera.Press(Child(button), false);
		Engine.Step();
	}

	public static string Text(string path)
	{
		return Child(path).GetComponent<UILabel>().text;
	}

	public static bool Active(string path)
	{
		return Child(path).activeInHierarchy;
	}

	public static T[] Items<T>(string grid) where T : Component
	{
		return Child(grid).GetComponentsInChildren<T>();
	}
}
