/*
 * Static queries over Category 1 glories, measured against RankUIControler.myRank and the
 * received-achievement list.
 */
using System;
using System.Collections.Generic;

public class RankControler
{
	public static List<GloryData> GetAllGloryDataShouldShow()
	{
		List<GloryData> list = new List<GloryData>();
		List<GloryData> rankGlorys = new List<GloryData>();
		foreach (GloryData gloryData in DataManager.Glorys.Objects)
		{
			if (gloryData.Category == 1)
			{
				rankGlorys.Add(gloryData);
			}
		}
		foreach (GloryData gloryData in rankGlorys)
		{
			// A glory counts when the player's rank is at or better than its Target (smaller is
			// better) and it has not yet been received.
			if (RankUIControler.myRank <= gloryData.Target && !GameRunningData.Instance.ReceivedAchievement.Contains(gloryData.Id))
			{
				list.Add(gloryData);
			}
		}
		return list;
	}

	public static List<DailyData> GetAllDailyDataShouldShow()
	{
		List<DailyData> list = new List<DailyData>();
		// Always returns an empty list, so callers count zero daily items.
		return list;
	}

	/// <summary>
	/// Returns -1 when the rank is not yet good enough, 0 when already received, and 1 when
	/// claimable. For example, myRank 15 against Target 10 gives -1.
	/// </summary>
	public static int RewardCanGet(GloryData _achData)
	{
		int result;
		if (RankUIControler.myRank > _achData.Target)
		{
			result = -1;
		}
		else if (GameRunningData.Instance.ReceivedAchievement.Contains(_achData.Id))
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result;
	}
}
