using UnityEngine;

/// <summary>
/// One skill of a zombie type. ZombieID and SkillId are text, unlike the int Id. Each Min/Max range
/// pair bounds where the skill takes effect. ComboSkillId and ComboProbability share the "a_b|c_d"
/// layout, with one probability entry for each combo skill.
/// </summary>
public class ZombieSkillData
{
    public ZombieSkillData()
    {
    }

	[CsvColumn]
	public int Id { get; set; }

	/// <summary>
	/// 僵尸类型ID
	/// </summary>
	[CsvColumn]
	public string ZombieID { get; set; }

	/// <summary>
	/// 技能ID
	/// </summary>
	[CsvColumn]
	public string SkillId { get; set; }

	/// <summary>
	/// 是否是被动技能
	/// </summary>
	[CsvColumn]
	public bool Passive { get; set; }

	/// <summary>
	/// 冷却时间
	/// </summary>
	[CsvColumn]
	public float Cooldown { get; set; }

	/// <summary>
	/// 发动概率
	/// </summary>
	[CsvColumn]
	public float Probability { get; set; }

	/// <summary>
	/// 生命下限
	/// </summary>
	[CsvColumn]
	public float MinLife { get; set; }

	/// <summary>
	/// 生命上限
	/// </summary>
	[CsvColumn]
	public float MaxLife { get; set; }

	/// <summary>
	/// 动画参数 多个以"|"分割 例： "Idle|Move2" 表示只能在这两个动作组内执行
	/// </summary>
	[CsvColumn]
	public string AnimationParameter { get; set; }

    /// <summary>
    /// 通过动画完成技能效果
    /// </summary>
    [CsvColumn]
    public bool TriggerEffectsByAnimation { get; set; }

	/// <summary>
	/// 技能随机生效范围X最小值
	/// </summary>
	[CsvColumn]
	public float MinRangeX { get; set; }

	/// <summary>
	/// 技能随机生效范围X最大值
	/// </summary>
	[CsvColumn]
	public float MaxRangeX { get; set; }

	/// <summary>
	/// 技能随机生效范围Y最小值
	/// </summary>
	[CsvColumn]
	public float MinRangeY { get; set; }

	/// <summary>
	/// 技能随机生效范围Y最大值
	/// </summary>
	[CsvColumn]
	public float MaxRangeY { get; set; }

	/// <summary>
	/// 技能在生效范围内释放
	/// </summary>
	[CsvColumn]
	public bool CastInRange { get; set; }

	/// <summary>
	/// 使用僵尸攻击范围计算生效范围
	/// </summary>
	[CsvColumn]
	public bool UseAttackRange { get; set; }

	/// <summary>
	/// 施放技能后销毁僵尸
	/// </summary>
	[CsvColumn]
	public bool DestroyOnCast { get; set; }

	/// <summary>
	/// 施放技能声音
	/// </summary>
	[CsvColumn]
	public string CastSound { get; set; }

	/// <summary>
	/// 技能尚未生效声音
	/// </summary>
	[CsvColumn]
	public string MakeTakeEffectSound { get; set; }

	/// <summary>
	/// 技能已经生效声音
	/// </summary>
	[CsvColumn]
	public string TakeEffectSound { get; set; }

	/// <summary>
	/// Prefab path as text, separate from RangeWarnPrefab below.
	/// </summary>
	[CsvColumn]
	public string PrefabPath { get; set; }

	/// <summary>
	/// 连招技能ID 格式 "1_1|2_2|3_3"
	/// </summary>
	[CsvColumn]
	public string ComboSkillId { get; set; }

	/// <summary>
	/// 各个连招技能的发动概率 格式 "1_1|2_2|3_3"
	/// </summary>
	[CsvColumn]
	public string ComboProbability { get; set; }

	/// <summary>
    /// 攻击范围预警结点路径
    /// </summary>
    [CsvColumn]
    public string RangeWarnPrefab { get; set; }

    /// <summary>
    /// 预警节点是否显示在Hero位置
    /// </summary>
    [CsvColumn]
    public bool RangeWarnAppearHeroPos { get; set; }

    /// <summary>
    /// 预警节点显示时间
    /// </summary>
    [CsvColumn]
    public float RangeWarnTime { get; set; }

    /// <summary>
    /// 预警节点缩放比例参数
    /// </summary>
    [CsvColumn]
    public float RangeWarnScale { get; set; }
}
