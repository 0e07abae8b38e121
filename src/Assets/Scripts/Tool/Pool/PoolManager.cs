/*
 * Keeps one GameObjectPool per resource path inside a lazily created singleton, and holds the
 * common prefab paths as static strings. BorrowResource creates the pool for a path on first use.
 * ReturnResource hands an object back under the same path, and destroys it instead when that path
 * has no pool. Clear drops every pool at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager
{
	public static string DamageTextFilePath = "Prefab/Effect/DamageText";
	public static string DamageTextBaojiFilePath = "Prefab/Effect/DamageTextBaoji";
	public static string DamageOuchFilePath = "Prefab/Effect/DamageOuch";
	public static string AddBloodFilePath = "Prefab/Effect/AddBlood";
	public static string FrozenFilePath = "Prefab/Effect/Frozen";
	public static string ResurrectionFilePath = "Prefab/Effect/Resurrection";
	public static string ResurrectionBaozhaFilePath = "Prefab/Effect/DamageBody";
	public static string ResurrectionFighterFilePath = "Prefab/Effect/ResurrectionFighter";
	public static string BombAnimFilePath = "Prefab/Effect/Grenades";
	public static string GETAnimFilePath = "Prefab/Effect/GETAnim";
	public static string HeadBoomFilePath = "Prefab/Effect/HeadBoom";
	public static string Hit_fly_effectFilePath = "Prefab/Effect/Hit_fly_effect";
	public static string Hit_fly_1_aFilePath = "Prefab/Effect/Hit_fly_1_a";
	public static string ZombieAppearFilePath = "Prefab/Effect/ZombieAppear";
	public static string ZombieSleepFilePath = "Prefab/Effect/ZombieSleep";
	public static string ZombieBreak1FilePath = "Prefab/Effect/ZombieBreak1";
	public static string ZombieBreak2FilePath = "Prefab/Effect/ZombieBreak2";
	public static string ZombieBreak3FilePath = "Prefab/Effect/ZombieBreak3";
	public static string ExtralRewardInfoFilePath = "Prefab/Effect/ExtralRewardInfo";
	public static string PoisonFasFilePath = "Prefab/Effect/PoisonFas";
	public static string shieldFilePath = "Prefab/Effect/shield";
	public static string TankAppearFilePath = "Prefab/Effect/TankAppear";
	public static string TankExplosionFilePath = "Prefab/Effect/TankExplosion";
	public static string WeaponLightFilePath = "Prefab/Effect/WeaponLight";
	public static string MainBatteryFilePath = "Prefab/Weapons/MainBattery";
	public static string MainBatteryZombieFilePath = "Prefab/Weapons/MainBattery_Zombie";
	public static string GoldFilePath = "Prefab/Loot/Loot_Gold";
	public static string WarningFilePath = "Prefab/UI/Warning";
	public static string Map_TargetEffectFilePath = "Prefab/UI/StreetItem";
	public static string TJL_TargetEffectFilePath = "Prefab/UI/StreetItem_TJL";
	public static string AchievementItemFilePath = "Prefab/UI/AchievementItem";
	public static string GloryItemFilePath = "Prefab/UI/GloryItem";
	public static string RankItemFilePath = "Prefab/UI/RankItem";
	public static string BuyBoxFilePath = "Prefab/UI/ShopBuyItem";
	public static string BuyGiftBoxFilePath = "Prefab/UI/ShopGiftItem";
	public static string WeaponScrollViewFilePath = "Prefab/UI/WeaponItemScript";
	public static string HeroIconScrollViewFilePath = "Prefab/UI/HeroIconScript";
	public static string HeroItemScrollViewFilePath = "Prefab/UI/HeroItemScript";
	public static string MechIconScrollViewFilePath = "Prefab/UI/MechIconScript";
	public static string MechItemScrollViewFilePath = "Prefab/UI/MechItemScript";

	/// <summary>
	/// Created on the first read of Instance. As a plain static object it survives scene loads, so
	/// only Clear empties it.
	/// </summary>
	private static PoolManager m_pIns = null;

	public static PoolManager Instance
	{
		get
		{
			if (m_pIns == null)
			{
				m_pIns = new PoolManager();
			}
			return m_pIns;
		}
	}

	/// <summary>
	/// Keyed by resource path. InitResource adds an entry only when its key is missing, so repeated
	/// calls keep a single pool per path.
	/// </summary>
	public Dictionary<string, GameObjectPool> _resourcePool = new Dictionary<string, GameObjectPool>();

	/// <summary>
	/// Can be called ahead of time to build a pool before the first borrow. A second call for the
	/// same path leaves the existing pool in place.
	/// </summary>
	public void InitResource(string path)
	{
		if (!_resourcePool.ContainsKey(path))
		{
			_resourcePool.Add(path, new GameObjectPool(path));
		}
	}

	/// <summary>
	/// An unknown path does not fail here, because InitResource runs first. What comes back is
	/// whatever GameObjectPool.Borrow returns.
	/// </summary>
	public GameObject BorrowResource(string path)
	{
		InitResource(path);
		return _resourcePool[path].Borrow();
	}

	/// <summary>
	/// The path must be the one the object was borrowed under. After Clear, or under any other
	/// path, the lookup fails and the object is destroyed rather than pooled.
	/// </summary>
	public void ReturnResource(string path, GameObject go)
	{
		GameObjectPool pool;
		if (_resourcePool.TryGetValue(path, out pool))
		{
			pool.Return(go);
		}
		else
		{
			Object.Destroy(go);
		}
	}

	//切换场景时清空，场景里的对象随场景销毁
	public void Clear()
	{
		// Only the dictionary is emptied; the pools are not asked to release anything. The next
		// BorrowResource for a path builds a fresh pool.
		_resourcePool.Clear();
	}
}
