using UnityEngine;

/// <summary>
/// Shop and display columns on top of WeaponSimpleData. IconPrefab is loaded as a resource with
/// PathPrefix Prefab/Weapons/UI/, so sheet entries are relative to that folder.
/// </summary>
public class WeaponData : WeaponSimpleData
{
	/// <summary>
	/// The explicit base() call changes nothing, because the base constructor is empty.
	/// </summary>
	public WeaponData() : base() {}

	[CsvColumn]
	public int Quality { get; set; }

	[CsvColumn]
	public int DisplayIndex { get; set; }

    /// <summary>
    /// 是否通过动画触发开枪
    /// </summary>
    [CsvColumn]
    public bool TriggerFireByAnimation { get; set; }

	/// <summary>
	/// 图标预制体
	/// </summary>
	[CsvColumn(PathPrefix="Prefab/Weapons/UI/", IsResource=true)]
	public GameObject IconPrefab { get; set; }

	/// <summary>
	/// The equip sound path.
	/// It's a resource path which can be loaded by Resources.Load()
	/// eg. Sound/equip_pistol
	/// </summary>
	[CsvColumn]
	public string EquipSoundPath { get; set; }

	/// <summary>
	/// 默认攻击力
	/// </summary>
	[CsvColumn]
	public int DisplayAttack{ get; set; }

	/// <summary>
	/// 默认攻速
	/// </summary>
	[CsvColumn]
	public string DisplayRate { get; set; }

	/// <summary>
	/// 默认特性
	/// </summary>
	[CsvColumn]
	public string DisplayFeature { get; set; }

	/// <summary>
	/// 默认综合
	/// </summary>
	[CsvColumn]
	public int DisplayOverall{ get; set; }

	/// <summary>
	/// Day of the unlock.
	/// </summary>
	[CsvColumn]
	public int UnlockDay{ get; set; }

    /// <summary>
    /// A second unlock condition beside UnlockDay. Each is its own column.
    /// </summary>
    [CsvColumn]
    public int UnlockLevel { get; set; }

	/// <summary>
	/// The unlock gold.
	/// </summary>
	[CsvColumn]
	public int UnlockGold{ get; set; }

	/// <summary>
	/// The unlock gems.
	/// </summary>
	[CsvColumn]
	public int UnlockGems{ get; set; }

	/// <summary>
	/// The price gold.
	/// </summary>
	[CsvColumn]
	public int PriceGold{ get; set; }

	/// <summary>
	/// The price gems.
	/// </summary>
	[CsvColumn]
	public int PriceGems{ get; set; }

	/// <summary>
	/// The price money.
	/// </summary>
	[CsvColumn]
	public int PriceMoney{ get; set; }

	/// <summary>
	/// The price gems for 50 ammo
	/// </summary>
	[CsvColumn]
	public int AmmoBoxGem{ get; set; }

	/// <summary>
	/// The price gold for 50 ammo
	/// </summary>
	[CsvColumn]
	public int AmmoBoxGold{ get; set; }

	/// <summary>
	/// The price RMB for 50 ammo
	/// </summary>
	[CsvColumn]
	public int AmmoBoxMoney{ get; set; }

	/// <summary>
	/// Descriptive text for the weapon, separate from the Name column inherited from the base.
	/// </summary>
	[CsvColumn]
	public string WeaponDescribe { get; set; }

	/// <summary>
	/// Max cound of additional ammo. A negative number means infinity.
	/// </summary>
	[CsvColumn]
	public int AmmoBoxMax { get; set; }
}
