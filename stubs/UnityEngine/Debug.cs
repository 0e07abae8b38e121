// Stand-in for UnityEngine.Debug: Log/LogWarning to stderr only when env UNITY_LOG=1, LogError always to stderr.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly bool verbose = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";

		public static void Log(object message)
		{
			if (verbose) Console.Error.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			if (verbose) Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}
	}
}
