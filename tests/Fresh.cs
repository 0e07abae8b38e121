// Starts the game as a new process does: a fresh PlayerPrefs file, the engine and the game's static state reset,
// then the MainMenu scene loaded and run for its first frames, as play/ does.
using System;
using System.IO;
using UnityEngine;

static class Fresh
{
	public static string PrefsFile;

	// a new install; `played` runs first on the same file as an earlier session that saved a game
	public static void Start(Action played = null)
	{
		PrefsFile = Path.Combine(Path.GetTempPath(), "fresh-" + Guid.NewGuid().ToString("N") + ".prefs");
		if (played != null)
		{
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
		GameRunningData.Instance = null;
		PGIAPManager.PayAnswer = false;
	}

	// the scene's instance of a class, active or not (what a button of the scene is wired to)
	public static T Scene<T>() where T : Component
	{
		return GameObject.Find("/" + Application.loadedLevelName).GetComponentsInChildren<T>(true)[0];
	}

	public static GameObject Child(string path)
	{
		return GameObject.Find("/" + Application.loadedLevelName).transform.Find(path).gameObject;
	}
}
