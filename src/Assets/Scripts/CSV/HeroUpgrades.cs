using UnityEngine;

/// <summary>
/// One upgrade step from FromId to ToId with its cost. The one-key totals are their own columns and
/// are not summed from the steps.
/// </summary>
public class HeroUpgrades
{
	public HeroUpgrades()
	{
	}

	[CsvColumn]
	public int FromId{ get; set; }

	[CsvColumn]
	public int ToId{ get; set; }

	/// <summary>
	/// 需要升级的金币数
	/// </summary>
	[CsvColumn]
	public int Gold{ get; set; }

	/// <summary>
	/// 需要升级的钻石数
	/// </summary>
	[CsvColumn]
	public int Gems{ get; set; }

	[CsvColumn]
	public string Description{ get; set; }

	/// <summary>
	/// 一键升级到满级消耗的金币数
	/// </summary>
	[CsvColumn]
	public int OneKeyFullGold{ get; set; }

	/// <summary>
	/// 一键升级到满级消耗的钻石数
	/// </summary>
	[CsvColumn]
	public int OneKeyFullGems{ get; set; }

}
