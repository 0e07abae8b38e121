// Stand-in for TalkingData's TDGAMission: records and logs what it is given, sends nothing.
using UnityEngine;

public static class TDGAMission
{
	public static void OnBegin(string missionId)
	{
		TalkingDataGA.Record("TDGAMission.OnBegin " + missionId);
	}

	public static void OnCompleted(string missionId)
	{
		TalkingDataGA.Record("TDGAMission.OnCompleted " + missionId);
	}

	public static void OnFailed(string missionId, string cause)
	{
		TalkingDataGA.Record("TDGAMission.OnFailed " + missionId + " " + cause);
	}
}
