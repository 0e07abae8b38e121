using UnityEngine;

/// <summary>
/// One item level. UpgradesToID points to the next level's row, so the item's levels form a chain
/// through this table.
/// </summary>
public class ItemData
{
    public ItemData()
    {
    }

	[CsvColumn]
	public int Id { get; set; }

	[CsvColumn]
	public string Name { get; set; }

	/// <summary>
	/// 道具参数
	/// </summary>
	[CsvColumn]
	public float Parameter { get; set; }

	/// <summary>
	/// 道具X范围
	/// </summary>
	[CsvColumn]
	public float RangeX { get; set; }

	/// <summary>
	/// 道具Y范围
	/// </summary>
	[CsvColumn]
	public float RangeY { get; set; }

	/// <summary>
	/// 下一等级数据ID
	/// </summary>
	[CsvColumn]
	public int UpgradesToID { get; set; }

	/// <summary>
	/// 升级需要的Gem
	/// </summary>
	[CsvColumn]
	public int UpgradesPriceGem { get; set; }

	/// <summary>
	/// MAX升级需要的gems
	/// </summary>
	[CsvColumn]
	public int UpgradesToMAXPriceGem { get; set; }

	/// <summary>
	/// Item description
	/// </summary>
	[CsvColumn]
	public string Describe { get; set; }
}
