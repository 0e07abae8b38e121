// Stand-in for UnityEngine.SystemInfo and DeviceType: describes this machine.
using System;

namespace UnityEngine
{
	public enum DeviceType
	{
		Unknown,
		Handheld,
		Console,
		Desktop
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
		public static string deviceModel { get { return Environment.OSVersion.ToString(); } }
		/// <summary>
		/// Always Desktop, whatever the machine, unlike Unity.
		/// </summary>
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
	}
}
