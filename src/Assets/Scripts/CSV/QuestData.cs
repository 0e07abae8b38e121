/*
 * One quest row: an id, a coin reward, and an objective given as a type, a numeric target, a
 * parameter string and a status text format.
 */
using UnityEngine;

public class QuestData
{
	public QuestData()
	{
	}

    /// <summary>
    /// 任务编号
    /// </summary>
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int RewardCoin { get; set; }

    [CsvColumn]
    public string ObjectiveType { get; set; }

	[CsvColumn]
	public float ObjectiveTarget{ get; set; }

    [CsvColumn]
    public string ObjectiveParam { get; set; }

    [CsvColumn]
    public string StatusTextFormat { get; set; }

}
