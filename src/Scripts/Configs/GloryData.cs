/*
 * Achievement columns plus two extra int reward columns.
 */
using UnityEngine;

public class GloryData: AchievementData
{
    public GloryData()
	{
	}

	//--Rewards--
	[CsvColumn]
	public int RewardMedKit {get;set;}
	[CsvColumn]
	public int RewardGrenades {get;set;}
}
