using UnityEngine;

/// <summary>
/// One weapon upgrade step. StrengthenProbability is a whole-number percent, so 75 means 75 in 100.
/// </summary>
public class WeaponUpgrades
{
    public WeaponUpgrades()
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
	/// In percentage.
	/// </summary>
	[CsvColumn]
	public int StrengthenProbability { get; set; }

}
