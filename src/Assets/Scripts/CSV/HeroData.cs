using UnityEngine;

/// <summary>
/// One row of the hero table. Columns bind by property name unless a HeaderName is given, so
/// renaming a property detaches it from its column.
/// </summary>
public class HeroData : CharacterData
{
	public HeroData()
	{
	}

	[CsvColumn]
	public int DisplayIndex { get; set; }

	[CsvColumn]
	public int Quality { get; set; }

	[CsvColumn]
	public string PrefabHeadPath { get; set; }

	[CsvColumn]
	public string PrefabPath { get; set; }

	[CsvColumn]
	public float RollSpeedScaleCorrection { get; set; }

	[CsvColumn]
	public float RollCoolDown { get; set; }

	[CsvColumn]
	public float Armor { get; set; }

	[CsvColumn]
	public int UnlockLevel { get; set; }

	[CsvColumn]
	public int UnlockGold { get; set; }

	[CsvColumn]
	public int UnlockGems { get; set; }

	[CsvColumn]
	public int PriceGold { get; set; }

	[CsvColumn]
	public int PriceGem { get; set; }

	[CsvColumn]
	public int PriceMoney { get; set; }

	/// <summary>
	/// The Display values are separate columns from the stats such as Armor, so editing one never
	/// changes the other.
	/// </summary>
	[CsvColumn]
	public int DisplayHealth { get; set; }

	[CsvColumn]
	public int DisplaySpeed { get; set; }

	[CsvColumn]
	public int DisplayArmor { get; set; }

	[CsvColumn]
	public int DisplayOverall { get; set; }

	[CsvColumn]
	public int FragmentTotal { get; set; }

    /// <summary>
    /// 玩家使用碎片兑换Hero时不足时使用的对应价格表
    /// </summary>
    [CsvColumn]
    public int FragmentExchangePrice { get; set; }

	/// <summary>
	/// Favorite weapon ID. <=0 means no favorite weapons. Favorite weapon takes precedence of default weapon set by Level data.
	/// </summary>
	[CsvColumn]
	public int FavoriteWeaponID { get; set; }

	[CsvColumn]
	public float WeaponBuff { get; set; }

	[CsvColumn]
	public string TalentName { get; set; }

	/// <summary>
	/// Talent/Skill description.
	/// </summary>
	[CsvColumn]
	public string TalentText { get; set; }

	/// <summary>
	/// Talent/Skill paramter.
	/// </summary>
	[CsvColumn]
	public float SkillParameter { get; set; }

	/// <summary>
	/// Skill Hit Effect Prefab
	/// </summary>
	[CsvColumn]
	public string SkillHitEffectPrefab { get; set; }

	/// <summary>
	/// Read as raw text, not a number; any parsing happens where the value is used.
	/// </summary>
	[CsvColumn]
	public string SkillHitDamage { get; set; }

}
