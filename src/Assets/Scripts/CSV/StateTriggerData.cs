using UnityEngine;

/// <summary>
/// One transition from FormStateId to ToStateId for a zombie. The condition columns are floats even
/// where they read as yes or no.
/// </summary>
public class StateTriggerData
{
    public StateTriggerData()
    {
    }

    [CsvColumn]
	public int Id{ get; set; }

	[CsvColumn]
	public string Name { get; set; }

	[CsvColumn]
	public int ZombieID { get; set; }

	/// <summary>
	/// 源状态ID
	/// </summary>
	[CsvColumn]
	public int FormStateId{ get; set; }

	/// <summary>
	/// 目标状态ID
	/// </summary>
	[CsvColumn]
	public int ToStateId { get; set; }

	/// <summary>
	/// 是否在视野范围内
	/// </summary>
	[CsvColumn]
	public float InViewRange{ get; set; }

	/// <summary>
	/// 是否在攻击范围内
	/// </summary>
	[CsvColumn]
	public float InAttackRange { get; set; }

	/// <summary>
	/// 是否受伤
	/// </summary>
	[CsvColumn]
	public float IsTakeDamage { get; set; }

	/// <summary>
	/// 是否有目标
	/// </summary>
	[CsvColumn]
	public float HaveTarget{ get; set; }

	/// <summary>
	/// 攻击模式 -1 被动 0 休眠 1 激活
	/// </summary>
	[CsvColumn]
	public float AttackMode { get; set; }

    [CsvColumn]
    public float DelayTimeMin { get; set; }

    [CsvColumn]
    public float DelayTimeMax { get; set; }

    /// <summary>
    /// Carries no CsvColumn attribute, unlike DelayTimeMin and DelayTimeMax. Its value is whatever
    /// code last stored, and 0 by default.
    /// </summary>
    float _DelayTime;
	public float DelayTime { 
		get{ 
			return _DelayTime;
		} 
		set{
			_DelayTime = value;
		}
	}

	[CsvColumn]
	public float CustomRange { get; set; }

	[CsvColumn]
	public float InScreen { get; set; }
}
