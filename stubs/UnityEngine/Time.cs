// Stand-in for UnityEngine.Time: frame clock advanced by Engine.Step.
namespace UnityEngine
{
	public static class Time
	{
		internal static double s_Time, s_Realtime;
		internal static float s_DeltaTime;
		internal static bool s_InFixed;

		public static float timeScale { get; set; } = 1f;
		public static float deltaTime { get { return s_InFixed ? fixedDeltaTime : s_DeltaTime; } }
		public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
		/// <summary>
		/// Read-only and equal to the frame time, unlike Unity's settable fixed step.
		/// </summary>
		public static float fixedDeltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)s_Time; } }
		public static float realtimeSinceStartup { get { return (float)s_Realtime; } }
		public static int frameCount { get; internal set; }
	}
}
