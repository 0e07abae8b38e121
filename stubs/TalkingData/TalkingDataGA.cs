// Stand-in for the TalkingData game analytics SDK (TalkingDataGA): records and logs what it is given, sends nothing.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
	public static readonly List<string> Calls = new List<string>();

	internal static void Record(string call)
	{
		Calls.Add(call);
		Debug.Log(call);
	}

	public static void OnStart(string appId, string channelId)
	{
		Debug.Log("TalkingDataGA.OnStart " + appId + " " + channelId);
	}

	public static void OnEnd()
	{
		Debug.Log("TalkingDataGA.OnEnd");
	}

	public static string GetDeviceId()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public static void OnEvent(string eventId, Dictionary<string, string> attributes)
	{
		Record("TalkingDataGA.OnEvent " + eventId + " " + string.Join(";", attributes));
	}
}
