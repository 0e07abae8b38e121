/*
 * Row placing the street object StreetObjId in street StreetId at the point SpawnX, SpawnY.
 */
using UnityEngine;

public class StaticStreetData
{
    public StaticStreetData()
    {
    }

    [CsvColumn]
    public int StreetId { get; set; }

    [CsvColumn]
    public int StreetObjId { get; set; }

    [CsvColumn]
    public float SpawnX { get; set; }

    [CsvColumn]
    public float SpawnY { get; set; }
}
