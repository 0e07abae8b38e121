/*
 * Daily rows reuse every AchievementData column and add none.
 */
using UnityEngine;

public class DailyData: AchievementData
{
    public DailyData()
	{		
	}
}
