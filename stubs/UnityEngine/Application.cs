// Stand-in for UnityEngine.Application: scene loading by name, platform, quit flag.
namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always Android here; Unity reports the platform that is actually running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		public static void LoadLevel(string name) { Engine.s_PendingScene = new AsyncOperation { m_Scene = name }; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation { m_Scene = name };
			Engine.s_PendingScene = op;
			return op;
		}

		public static void Quit() { Engine.QuitRequested = true; }
	}
}
