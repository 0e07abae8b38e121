using UnityEngine;

/// <summary>
/// Reward row for one level at one score. Hero, weapon and mech fragments each have their own ID,
/// amount and probability columns, so the three drops are configured independently of each other.
/// </summary>
public class LevelRewardData
{
	public LevelRewardData()
	{
	}

    /// <summary>
    /// 关卡编号
    /// </summary>
    [CsvColumn]
    public int LevelId { get; set; }

    /// <summary>
    /// 达到评分时获得
    /// </summary>
    [CsvColumn]
    public int Score { get; set; }

    /// <summary>
    /// 金币奖励
    /// </summary>
    [CsvColumn]
    public int Gold { get; set; }

    /// <summary>
    /// 钻石奖励
    /// </summary>
    [CsvColumn]
    public int Gem { get; set; }

    /// <summary>
    /// 英雄碎片ID
    /// </summary>
    [CsvColumn]
    public int LootHeroFragment { get; set; }

    /// <summary>
    /// 英雄碎片数量
    /// </summary>
    [CsvColumn]
    public int LootHeroFragmentAmount { get; set; }

    /// <summary>
    /// 英雄碎片掉落数量概率
    /// </summary>
    [CsvColumn]
    public float LootHeroFragmentProbability { get; set; }

    /// <summary>
    /// 武器碎片ID
    /// </summary>
    [CsvColumn]
    public int LootWeaponFragment { get; set; }

    /// <summary>
    /// 武器碎片数量
    /// </summary>
    [CsvColumn]
    public int LootWeaponFragmentAmount { get; set; }

    /// <summary>
    /// 武器碎片掉落概率
    /// </summary>
    [CsvColumn]
    public float LootWeaponFragmentProbability { get; set; }

    /// <summary>
    /// 机甲碎片ID
    /// </summary>
    [CsvColumn]
    public int LootMechFragment { get; set; }

    /// <summary>
    /// 机甲碎片数量
    /// </summary>
    [CsvColumn]
    public int LootMechFragmentAmount { get; set; }


    /// <summary>
    /// 机甲碎片掉落概率
    /// </summary>
    [CsvColumn]
    public float LootMechFragmentProbability { get; set; }
}
