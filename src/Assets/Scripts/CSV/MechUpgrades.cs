using UnityEngine;

/// <summary>
/// Same shape as HeroUpgrades, plus Fragment, the number of fragments a fragment upgrade needs.
/// </summary>
public class MechUpgrades
{
	public MechUpgrades()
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
    public int Gold { get; set; }

	/// <summary>
	/// 需要升级的钻石数
	/// </summary>
	[CsvColumn]
	public int Gems{ get; set; }

    /// <summary>
    /// 碎片升级时需要的碎片数
    /// </summary>
    [CsvColumn]
    public int Fragment { get; set; }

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
