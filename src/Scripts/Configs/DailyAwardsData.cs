/*
 * A slot-table row with one added Text column.
 */
using UnityEngine;

public class DailyAwardsData : SlotData
{
	
	public DailyAwardsData()
	{
		
	}
	[CsvColumn]
	public string Text {get;set;}

}
