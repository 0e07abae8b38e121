using UnityEngine;
using System;

/// <summary>
/// Combat columns shared by WeaponData and MechWeaponData. A property added here is inherited by
/// both.
/// </summary>
public class WeaponSimpleData
{
    public WeaponSimpleData()
    {
    }

	[CsvColumn]
	public int Id { get; set; }

	/// <summary>
	/// 名称
	/// </summary>
	[CsvColumn]
	public string Name { get; set; }

	/// <summary>
	/// 武器类型
	/// </summary>
	[CsvColumn]
	public int WeaponType{ get; set; }

	/// <summary>
	/// 攻击类型
	/// </summary>
	[CsvColumn]
	public int AttackType{ get; set; }

	/// <summary>
	/// 子弹类型
	/// </summary>
	[CsvColumn]
	public int AnimType{ get; set; }

	/// <summary>
	/// 默认子弹量
	/// </summary>
	[CsvColumn]
	public int AmmoCapacity{ get; set; }

	/// <summary>
	/// 攻击冷却
	/// </summary>
	[CsvColumn]
	public float Cooldown{ get; set; }

	// 攻击X范围
	[CsvColumn]
	public float RangeX{ get; set; }

	/// <summary>
	/// 攻击Y范围
	/// </summary>
	[CsvColumn]
	public float RangeY{ get; set; }

	/// <summary>
	/// 攻击力（最小）
	/// </summary>
	[CsvColumn]
	public float DamageMin{ get; set; }

	/// <summary>
	/// 攻击力（最大）
	/// </summary>
	[CsvColumn]
	public float DamageMax{ get; set; }

	/// <summary>
	/// 击中时的冻结时间
	/// 等于0则代表没有冻结
	/// </summary>
	[CsvColumn]
	public float FreezingTime{ get; set; }

	/// <summary>
	/// 击飞系数
	/// </summary>
	[CsvColumn]
	public string Knockback{ get; set; }

	/// <summary>
	/// 穿透系数
	/// </summary>
	[CsvColumn]
	public float Piercing{ get; set; }

	/// <summary>
	/// 衰减系数
	/// </summary>
	[CsvColumn]
	public float Attenuation{ get; set; }

	/// <summary>
	/// Name of the prefab.
	/// </summary>
	[CsvColumn]
	public string PrefabName{ get; set; }

    /// <summary>
    /// Fire Prefab Name .
    /// </summary>
    [CsvColumn]
    public string FirePrefabName { get; set; }

    /// <summary>
    /// 子弹飞行速度
    /// </summary>
    [CsvColumn]
	public float BulletsSpeed { get; set; }

	/// <summary>
	/// 射程
	/// </summary>
	[CsvColumn]
	public float BulletsMaxRange { get; set; }

	/// <summary>
	/// 子弹初始高度（Y轴偏移值）
	/// </summary>
	[CsvColumn]
	public float BulletYOffset { get; set; }

	/// <summary>
	/// 子弹自身预制体
	/// </summary>
	[CsvColumn]
	public string BulletPrefab { get; set; }

	/// <summary>
	/// 发射声音
	/// </summary>
	[CsvColumn]
	public string FireSoundPath { get; set; }

	/// <summary>
	/// 命中声音
	/// </summary>
	[CsvColumn]
	public string HitSoundPath { get; set; }

	/// <summary>
	/// 子弹轨迹预制体
	/// </summary>
	[CsvColumn]
	public string BulletLinePrefab { get; set; }

	/// <summary>
	/// 子弹命中特效
	/// </summary>
	[CsvColumn]
	public string HitEffectPrefab { get; set; }

	[CsvColumn]
	public string OutOfAmmoSoundPath { get; set; }

	/// <summary>
	/// A fresh roll on every read, so two reads for one hit can differ. Float Random.Range includes
	/// both ends: DamageMin 10 and DamageMax 20 give any value from 10 to 20. Equal bounds always
	/// give that one value.
	/// </summary>
	public float Damage {
		get {
			return UnityEngine.Random.Range(DamageMin, DamageMax);
		}
	}
}
