using UnityEngine;

/// <summary>
/// One spawner row. The AttackMode column is held as text here, while StateTriggerData stores its
/// AttackMode as a float. Capacity and Count are read from the sheet like every other column.
/// </summary>
public class LevelSpawnerData
{
	public LevelSpawnerData()
	{
	}


    /// <summary>
    /// 关卡编号
    /// </summary>
    [CsvColumn]
    public int Level { get; set; }

    /// <summary>
    /// 用于策划分组的值，无实际作用
    /// </summary>
    [CsvColumn]
    public int StageLevel { get; set; }

    /// <summary>
    /// 预制体资源路径
    /// </summary>
    [CsvColumn]
    public string PrefabPath { get; set; }

	/// <summary>
	/// 僵尸ID
	/// </summary>
	[CsvColumn]
	public int ZombieId { get; set; }

	/// <summary>
	/// 主动攻击 -1 被动攻击 0 休眠状态 1 到了Hero所在街道自动变成主动攻击
	/// </summary>
	[CsvColumn]
	public string AttackMode{ get; set; }

    /// <summary>
    /// X偏移值
    /// </summary>
    [CsvColumn]
    public float StartX { get; set; }

    /// <summary>
    /// Y偏移值
    /// </summary>
    [CsvColumn]
    public float StartY { get; set; }

    /// <summary>
    /// 生成触发倒计时-->当Hero到达生成点的X值时开始计时
    /// </summary>
    [CsvColumn]
    public float StartTime { get; set; }

    /// <summary>
    /// 生成最小间隔
    /// </summary>
    [CsvColumn]
    public float MinInterval { get; set; }

    /// <summary>
    /// 生成最大间隔
    /// </summary>
    [CsvColumn]
    public float MaxInterval { get; set; }

	/// <summary>
	/// 最小X范围
	/// </summary>
	[CsvColumn]
	public float DistanceX { get; set; }

	/// <summary>
	/// 最小Y范围
	/// </summary>
	[CsvColumn]
	public float DistanceY { get; set; }

    /// <summary>
    /// 生成点偏移值X
    /// </summary>
    [CsvColumn]
    public float SpawnX { get; set; }

    /// <summary>
    /// 生成点偏移值Y
    /// </summary>
    [CsvColumn]
    public float SpawnY { get; set; }

    /// <summary>
    /// 僵尸对象池数量
    /// </summary>
    [CsvColumn]
    public int Capacity { get; set; }

    /// <summary>
    /// 僵尸当前生成数量
    /// </summary>
    [CsvColumn]
    public int Count { get; set; }

    /// <summary>
    /// 物品预制体资源路径
    /// </summary>
    [CsvColumn]
    public string LootPrefabPath { get; set; }

	/// <summary>
	/// 物品开启数量
	/// </summary>
	[CsvColumn]
	public int LootCount { get; set; }

	/// <summary>
	/// 掉落道具的数值（Value），例如掉落银币：10，只掉落武器碎片和英雄碎片可以不填
	/// </summary>
	[CsvColumn]
	public int LootValue{ get; set; }

    /// <summary>
    /// 物品开启概率
    /// </summary>
    [CsvColumn]
    public float Probability { get; set; }

	/// <summary>
	/// Lists every column for logging. A new column must be added both to the format string and to
	/// the argument list.
	/// </summary>
	public override string ToString()
	{
		// Each {n} index must have a matching argument. An index past the end of the list throws
		// FormatException when this runs.
		return string.Format("[LevelSpawnerData: Level={0}, StageLevel={1}, PrefabPath={2}, ZombieId={3}, AttackMode={4}, StartX={5}, StartY={6}, StartTime={7}, MinInterval={8}, MaxInterval={9}, DistanceX={10}, DistanceY={11}, SpawnX={12}, SpawnY={13}, Capacity={14}, Count={15}, LootPrefabPath={16}, LootCount={17}, LootValue={18}, Probability={19}]", Level, StageLevel, PrefabPath, ZombieId, AttackMode, StartX, StartY, StartTime, MinInterval, MaxInterval, DistanceX, DistanceY, SpawnX, SpawnY, Capacity, Count, LootPrefabPath, LootCount, LootValue, Probability);
	}
}
