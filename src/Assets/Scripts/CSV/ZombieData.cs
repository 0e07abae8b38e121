using UnityEngine;

/// <summary>
/// Zombie row. Explosive reads this same table and reuses AttackRangeX/Y as blast radii,
/// AttackInterval as the hero damage factor and Damage as blast damage. DieDelay becomes its
/// explosion delay, so these columns mean something else for explosive rows. With LevelControl
/// true, Explosive multiplies Damage by the level's DamageScale. zombieSkillId is a "|"-separated
/// list.
/// </summary>
public class ZombieData : CharacterData
{
    public ZombieData()
    {
    }

    /// <summary>
    /// 奖励金币
    /// </summary>
    [CsvColumn]
    public int Gold { get; set; }

	/// <summary>
	/// 视野范围
	/// </summary>
	[CsvColumn]
	public float ViewRange { get; set; }

	/// <summary>
	/// 攻击范围X
	/// </summary>
	[CsvColumn]
	public float AttackRangeX { get; set; }

	/// <summary>
	/// 攻击范围Y
	/// </summary>
	[CsvColumn]
	public float AttackRangeY { get; set; }

	/// <summary>
	/// 攻击间隔
	/// </summary>
	[CsvColumn]
	public float AttackInterval { get; set; }

	/// <summary>
	/// 伤害
	/// </summary>
	[CsvColumn]
	public float Damage { get; set; }

    /// <summary>
    /// 濒死状态音效
    /// </summary>
    [CsvColumn]
    public string StartChastSoundPath { get; set; }

	/// <summary>
	/// 远程攻击的子弹 
	/// </summary>
	[CsvColumn]
	public string BulletPath { get; set; }

	/// <summary>
	/// 子弹飞行速度
	/// </summary>
	[CsvColumn]
	public float BulletSpeed { get; set; }

	/// <summary>
	/// 子弹飞行最大距离
	/// </summary>
	[CsvColumn]
	public float BulletMaxDistance { get; set; }

	/// <summary>
	/// 子弹初始Y偏移
	/// </summary>
	[CsvColumn]
	public float BulletYOffset { get; set; }

	/// <summary>
	/// 死亡后生成的残余预制体
	/// </summary>
	[CsvColumn]
	public string DieRemainsPrefab { get; set; }

    /// <summary>
    /// 预制体路径
    /// </summary>
    [CsvColumn]
    public string PrefabPath { get; set; }

	/// <summary>
	/// 强制使该僵尸的所有 关卡 属性增幅生效 
	/// </summary>
	[CsvColumn]
	public bool LevelControl { get; set; }

	/// <summary>
	/// 死亡演出延时
	/// </summary>
	[CsvColumn]
	public float DieDelay { get; set; }

	/// <summary>
	/// Prefab path of the armor which is worn by the zombie whem dying.
	/// </summary> 
	[CsvColumn]
	public string ArmorPath { get; set; }

	/// <summary>
	/// 死亡后分裂为N个僵尸
	/// </summary>
	[CsvColumn]
	public int LifeSplit { get; set; }

	/// <summary>
	/// 刷新出来后从地里冒出的时间
	/// </summary>
	[CsvColumn]
	public float AppearTime { get; set; }

	/// <summary>
	/// Zombie skill id..Format "1|2|1...
	/// </summary>
	[CsvColumn]
	public string zombieSkillId { get; set; }

	/// <summary>
	/// Gun ID for the zombie
	/// </summary>
	[CsvColumn]
	public int WeaponId { get; set; }

	/// <summary>
	/// 僵尸等级
	/// </summary>
	[CsvColumn]
	public int ZombieLevel { get; set; }

	/// <summary>
	/// 击打倒地重击僵尸，僵尸被击打迫使要求重击次数，再击中即爆血
	/// </summary>
	[CsvColumn]
	public int BreakHitTime { get; set; }

	/// <summary>
	/// Hit effect prefab path
	/// </summary>
	[CsvColumn]
	public string HitEffectPrefab{ get; set; }
}
