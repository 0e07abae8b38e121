// Stand-in for TalkingData's TDGAMission: logs what it is given, sends nothing.
using UnityEngine;

public static class TDGAMission
{
	public static void OnBegin(string missionId)
	{
		Debug.Log("TDGAMission.OnBegin " + missionId);
	}

	public static void OnCompleted(string missionId)
	{
		Debug.Log("TDGAMission.OnCompleted " + missionId);
	}

	public static void OnFailed(string missionId, string cause)
	{
		Debug.Log("TDGAMission.OnFailed " + missionId + " " + cause);
	}
}
