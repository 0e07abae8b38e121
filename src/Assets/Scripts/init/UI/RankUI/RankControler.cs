using System;
using System.Collections.Generic;

public class RankControler
{
	public static List<GloryData> GetAllAchievementDataShouldShow()
	{
		List<GloryData> list = new List<GloryData>();
		List<GloryData> list2 = new List<GloryData>();
		foreach (GloryData gloryData in DataManager.Glorys.Objects)
		{
			if (gloryData.Category == 1)
			{
				list2.Add(gloryData);
			}
		}
		foreach (GloryData gloryData2 in list2)
		{
			if (RankUIControler.myRank <= gloryData2.Target && !GameRunningData.Instance.ReceivedAchievement.Contains(gloryData2.Id))
			{
				list.Add(gloryData2);
			}
		}
		return list;
	}

	public static List<DailyData> GetAllDailyDataShouldShow()
	{
		List<DailyData> list = new List<DailyData>();
		return list;
	}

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
