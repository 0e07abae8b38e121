/*
 * A slot-table row plus an IsGeneral flag read as a bool.
 */
using UnityEngine;

public class EndSlotData : SlotData
{
	public EndSlotData()
	{}
	[CsvColumn]
	public bool IsGeneral {get;set;}

}
