/*
 * Row for one street element. It holds an id, the owning StreetId, a type and a prefab path,
 * Min/Max pairs for spacing and Y, a starting X with an initial count, X and Y move speeds, and a
 * MoveSelf flag.
 */
using UnityEngine;
using System;

public class StreetData
{
    public StreetData()
    {
    }

    [CsvColumn]
    public int Id { get;set; }

    [CsvColumn]
    public int StreetId { get; set; }

    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public string Prefab { get; set; }

    [CsvColumn]
	public float MinSpacing { get; set; }

	[CsvColumn]
	public float MaxSpacing { get; set; }

	[CsvColumn]
	public float MinY { get; set; }

    [CsvColumn]
    public float MaxY { get; set; }

    [CsvColumn]
    public float InitX { get;set; }

    [CsvColumn]
    public int InitGenerates { get; set; }

    [CsvColumn]
    public float MoveSpeed { get; set; }

    [CsvColumn]
    public float MoveSpeedY { get; set; }

    [CsvColumn]
    public bool MoveSelf { get; set; }
}
