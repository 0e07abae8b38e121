/*
 * Describes one mech as a row of a CSV table: each property tagged CsvColumn is a column, and the
 * type extends CharacterData, as HeroData and ZombieData do. Its layout follows HeroData closely.
 * In place of the hero's roll and unlock columns it carries cooldown and existence-time values,
 * its own display stats, weapon ids and sound paths.
 */
using UnityEngine;

public class MechData : CharacterData
{
    public MechData()
    {
    }

    [CsvColumn]
    public int DisplayIndex { get; set; }

    [CsvColumn]
    public int Quality { get; set; }

    /// <summary>
    /// Unlike the string PrefabHeadPath in HeroData, the column header PrefabHeadPath is bound here
    /// to a GameObject property flagged IsResource, so the property name and the column name
    /// differ.
    /// </summary>
    [CsvColumn(HeaderName = "PrefabHeadPath", IsResource = true)]
    public GameObject HeadPrefab { get; set; }

    [CsvColumn]
    public string PrefabPath { get; set; }

    [CsvColumn]
    public float CoolDown { get; set; }

    [CsvColumn]
    public float ExistTime { get; set; }

    [CsvColumn]
    public float Armor { get; set; }

    [CsvColumn]
    public int PriceGold { get; set; }

    [CsvColumn]
   	public int PriceGem { get; set; }

    [CsvColumn]
    public int PriceMoney { get; set; }

    [CsvColumn]
    public int DisplayAttack { get; set; }

    [CsvColumn]
    public int DisplaySpeed { get; set; }

    [CsvColumn]
    public int DisplayFireRate { get; set; }

    [CsvColumn]
    public int DisplayTime { get; set; }

    [CsvColumn]
    public int DisplayOverall { get; set; }

    [CsvColumn]
    public int FragmentTotal { get; set; }

    /// <summary>
    /// 玩家使用碎片兑换Hero时不足时使用的对应价格表
    /// </summary>
    [CsvColumn]
    public int FragmentExchangePrice { get; set; }

    [CsvColumn]
    public string TalentName { get; set; }

	/// <summary>
	/// A second talent name column, which HeroData does not have.
	/// </summary>
	[CsvColumn]
	public string TalentName2 { get; set; }

    /// <summary>
    /// 天赋说明.
    /// </summary>
    [CsvColumn]
    public string TalentText { get; set; }

	/// <summary>
	/// Talent/Skill paramter.
	/// </summary>
	[CsvColumn]
	public float SkillParameter { get; set; }

    [CsvColumn]
    public int FireGunId { get; set; }

    [CsvColumn]
    public int MainBatteryId { get; set; }

    [CsvColumn]
    public string ChangeSoundPath { get; set; }

    [CsvColumn]
    public string MoveSoundPath { get; set; }

    [CsvColumn]
    public string AlarmSoundPath { get; set; }

    [CsvColumn]
    public string DieSprintSoundPath { get; set; }
}
