using UnityEngine;
using System;

/// <summary>
/// One level row. The recommended weapons and heroes are three fixed columns each, not a list, so a
/// fourth entry needs a new column.
/// </summary>
public class LevelData
{
	public LevelData()
	{
	}

    /// <summary>
    /// 关卡编号
    /// </summary>
    [CsvColumn]
    public int Id { get; set; }

    /// <summary>
    /// 关卡类型
    /// </summary>
    [CsvColumn]
    public int Type { get; set; }

    /// <summary>
    /// 是否有机甲关卡
    /// </summary>
    [CsvColumn]
    public bool IsMechLevel{ get; set; }

	/// <summary>
	/// 城区名称
	/// </summary>
	[CsvColumn]
	public string ZoneName { get; set; }

	/// <summary>
	/// 城区ID
	/// </summary>
	[CsvColumn]
	public int ZoneId { get; set; }

	/// <summary>
	/// 街道名称
	/// </summary>
	[CsvColumn]
	public string StreetName { get; set; }

	/// <summary>
	/// 街道编号/Index based on 0
	/// </summary>
	[CsvColumn]
	public int StreetIndex { get; set; }

	/// <summary>
	/// Built fresh on each read. For example, ZoneId 2, StreetIndex 0 and StreetName "Main" give
	/// "2-0 Main".
	/// </summary>
	public string FullStreetName {
		get {
			return ZoneId + "-" + StreetIndex + " " + StreetName;
		}
	}

    /// <summary>
    /// Same as the start of FullStreetName, without the name. For example, ZoneId 2 and StreetIndex
    /// 0 give "2-0".
    /// </summary>
    public string ZoneId_Index {
        get {
            return ZoneId + "-" + StreetIndex;
        }
    }

	/// <summary>
	/// 地图街道位置X
	/// </summary>
	[CsvColumn]
	public float StreetLocX { get; set; }

	/// <summary>
	/// 地图街道位置Y
	/// </summary>
	[CsvColumn]
	public float StreetLocY { get; set; }

	/// <summary>
	/// A separate column from StreetIndex. The two names above use the index, not this ID.
	/// </summary>
	[CsvColumn]
	public int StreetId { get; set; }

    /// <summary>
    /// 英雄出生位置的X偏移值
    /// </summary>
    [CsvColumn]
    public float StartX { get; set; }

    /// <summary>
    /// 英雄上下移动边界之下边界值
    /// </summary>
    [CsvColumn]
    public float MoveRangeYMin { get; set; }

	/// <summary>
	/// 英雄上下移动边界值之上边界值 
	/// </summary>
	[CsvColumn]
	public float MoveRangeYMax { get; set; }

	/// <summary>
	/// Same three objective fields as QuestData, with the target held as a float.
	/// </summary>
	[CsvColumn]
	public string QuestObjectiveType { get; set; }

	[CsvColumn]
	public float QuestObjectiveTarget{ get; set; }

	[CsvColumn]
	public string QuestObjectiveParam { get; set; }

	/// <summary>
	/// 关卡过关条件，怪物出现数量等
	/// </summary>
	[CsvColumn]
	public string StageQuestObjectiveTarget { get; set; }

	/// <summary>
	/// 关卡过关状态文本
	/// </summary>
	[CsvColumn]
	public string QuestStatusTextFormat { get; set; }

	/// <summary>
	/// 生命系数
	/// </summary>
	[CsvColumn]
	public float ScoreLife { get; set; }

	/// <summary>
	/// 用时系数
	/// </summary>
	[CsvColumn]
	public int ScoreTime { get; set; }

	/// <summary>
	/// 击中率系数
	/// </summary>
	[CsvColumn]
	public float ScoreHitRate { get; set; }

	/// <summary>
	/// 推荐武器1的ID
	/// </summary>
	[CsvColumn]
	public int Recommend1 { get; set; }

	/// <summary>
	/// 推荐武器2的ID
	/// </summary>
	[CsvColumn]
	public int Recommend2 { get; set; }

	/// <summary>
	/// 推荐武器3的ID
	/// </summary>
	[CsvColumn]
	public int Recommend3 { get; set; }

	/// <summary>
	/// 推荐英雄1的ID
	/// </summary>
	[CsvColumn]
	public int RecommendHero1 { get; set; }

	/// <summary>
	/// 推荐英雄2的ID
	/// </summary>
	[CsvColumn]
	public int RecommendHero2 { get; set; }

	/// <summary>
	/// 推荐英雄3的ID
	/// </summary>
	[CsvColumn]
	public int RecommendHero3 { get; set; }

	/// <summary>
	/// 关卡对杂兵的伤害系数
	/// </summary>
	[CsvColumn]
	public float DamageScale { get; set; }

	/// <summary>
	/// 关卡对杂兵的生命系数
	/// </summary>
	[CsvColumn]
	public float LifeScale { get; set; }

	/// <summary>
	/// 关卡对杂兵的速度系数
	/// </summary>
	[CsvColumn]
	public float SpeedScale { get; set; }

	/// <summary>
	/// 关卡镜头范围
	/// </summary>
	[CsvColumn]
	public string CameraRangeX { get; set; }

	/// <summary>
	/// 任务提示文本的字符串KEY
	/// </summary>
	[CsvColumn]
	public string MissionTips { get; set; }

	/// <summary>
	/// 达到该关时，就解锁下一关
	/// </summary>
	[CsvColumn]
	public int OpenLevel { get; set; }

	/// <summary>
	/// 关卡描述，如果为空则显示Mission Tips，否则显示LevelTips
	/// </summary>
	[CsvColumn]
	public string LevelTips { get; set; }

	/// <summary>
	/// Prices are kept as text, so their format is set by the code that reads them.
	/// </summary>
	[CsvColumn]
	public string EndSlotGoldPrice{ get; set; }

	[CsvColumn]
	public string EndSlotGemPrice { get; set; }

	/// <summary>
	/// 推荐战力
	/// </summary>
	[CsvColumn]
	public int RecommendedFighting{ get; set; }

	/// <summary>
	/// 匹配奖励战力
	/// </summary>
	[CsvColumn]
	public int ExtraFighting{ get; set; }

	/// <summary>
	/// Per-level fighter bomb settings. The times are floats and the count is an int.
	/// </summary>
	[CsvColumn]
	public float FighterStartBombTime { get; set; }

	[CsvColumn]
	public int FighterBombCount { get; set; }

	[CsvColumn]
	public float FighterBombCooldownTime { get; set; }

	[CsvColumn]
	public float FighterBombDamage { get; set; }

	/// <summary>
	/// 试用的英雄ID
	/// </summary>
	[CsvColumn]
	public int TrialRoleId{ get; set; }

	/// <summary>
	/// 试用英雄数量
	/// </summary>
	[CsvColumn]
	public int TrialRoleCount{ get; set; }
}
