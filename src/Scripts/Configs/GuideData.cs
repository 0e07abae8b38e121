/*
 * One guide step from the Guide table, keyed by Id. It covers NPC placement and sound, text, arrow
 * and finger hints, a time scale and start and touch delays.
 */
using UnityEngine;

public class GuideData {

    public GuideData()
	{}

    [CsvColumn]
	public int Id {get;set;}
    [CsvColumn]
    public int ZoneId { get; set; }
    [CsvColumn]
    public int LevelStart { get; set; }
    [CsvColumn]
    public string NPCName { get; set; }
    [CsvColumn]
    public string NPCGameObject { get; set; }
    [CsvColumn]
    public string SoundPath { get; set; }
    [CsvColumn]
    public float NPCPositionX { get; set; }
    [CsvColumn]
    public float NPCPositionY { get; set; }
    [CsvColumn]
    public string Text { get; set; }
    /// <summary>
    /// Bool columns go through Convert.ChangeType, so cells must read true or false in any case,
    /// and an empty cell throws because bool is a value type.
    /// </summary>
    [CsvColumn]
    public bool TouchScreen { get; set; }
    [CsvColumn]
    public string CopyButton { get; set; }
    [CsvColumn]
    public bool ShowArrow { get; set; }
    [CsvColumn]
    public bool ShowFinger { get; set; }
    [CsvColumn]
    public bool UseButtonPos { get; set; }
    [CsvColumn]
    public int ShowArrowOffsetX { get; set; }
    [CsvColumn]
    public int ShowArrowOffsetY { get; set; }
    [CsvColumn]
    public float ArrowEulerAngles { get; set; }
    [CsvColumn]
    public float LocalScale { get; set; }
    /// <summary>
    /// Declared as int, so a fractional cell such as 0.5 fails to parse.
    /// </summary>
    [CsvColumn]
    public int TimeScale { get; set; }
    [CsvColumn]
    public string SimInput { get; set; }
    [CsvColumn]
    public float TouchScreenDelayTime { get; set; }
    [CsvColumn]
    public float StartDelayTime { get; set; }
}
