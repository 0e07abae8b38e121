/*
 * Task row declared inside the DataConfig namespace, while the other CSV rows here are global, so
 * users must import or qualify it. TaskBefore and TaskAfter are kept as raw strings, while ToLevel
 * and the rewards are integers.
 */
using UnityEngine;
using System;

namespace DataConfig
{

public class TaskData
{
    public TaskData()
    {
    }

    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Type { get; set; }

    [CsvColumn]
    public int ToLevel { get; set; }

    [CsvColumn]
    public string TargetParam {get; set;}

    [CsvColumn]
    public int TargerCount {get; set;}

    [CsvColumn]
    public string TaskBefore{ get; set; }

    [CsvColumn]
    public string TaskAfter { get; set; }

    [CsvColumn]
    public int RewardGold { get; set; }

    [CsvColumn]
    public int RewardGems { get; set; }

    [CsvColumn]
    public string Explain { get; set; }
}

}
