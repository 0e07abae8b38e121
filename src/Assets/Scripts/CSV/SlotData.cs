using UnityEngine;
using System;

/// <summary>
/// One slot reward. Type is a plain int, so only 1 and 0 carry the meanings given below.
/// </summary>
public class SlotData
{
    public SlotData()
    {
    }

	/// <summary>
	/// 奖励编号
	/// </summary>
	[CsvColumn]
	public int Id { get; set; }

	/// <summary>
	/// 是否是固定奖励，1-》固定 0-》随机
	/// </summary>
	[CsvColumn]
	public int Type { get; set; }

	/// <summary>
	/// 附加参数
	/// </summary>
	[CsvColumn]
	public int ExtraData { get; set; }

	/// <summary>
	/// 掉落的奖励数量
	/// </summary>
	[CsvColumn]
	public int Amount { get; set; }

	/// <summary>
	/// 奖励概率
	/// </summary> 
	[CsvColumn]
	public float Probability { get; set; }
}
