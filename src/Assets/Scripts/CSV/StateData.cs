/*
 * Maps a numeric state id to a state name and a class name.
 */
using UnityEngine;

public class StateData
{
    public StateData()
    {
    }

	[CsvColumn]
	public int Id{ get; set; }

	[CsvColumn]
	public string StateName{ get; set; }

	[CsvColumn]
	public string ClassName{ get; set; }
}
