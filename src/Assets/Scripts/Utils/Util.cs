/*
 * Shared game helpers built around the GameRunningData singleton and the DataManager tables. Item
 * IDs follow one scheme: values below 100 are base IDs, and upgraded IDs are base * 100 + (level -
 * 1), so most helpers reduce an ID with GetOriginalID before comparing ownership or slots. GetItem
 * is the entry point for granting rewards: it updates the player data, may equip weapons through
 * EquipWeapon, shows a dialog and saves. Other parts format numbers and times, split delimited
 * strings into arrays, pick prices and unlock state, swap weapons in battle, and attach pooled
 * prefabs to scene objects by coroutine.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Globalization;

public static class Util
{
	/// <summary>
	/// 武器最大等级
	/// </summary>
	public const int WeaponMaxLevel = 30;

	/// <summary>
	/// 英雄最大等级
	/// </summary>
	public const int HeroMaxLevel = 30;

	/// <summary>
	/// 机甲最大等级
	/// </summary>
	public const int MechMaxLevel = 15;

	/// <summary>
	/// Ammo boxes given to each weapon slot that the equip paths below create.
	/// </summary>
	public const int DefaultAmmoBox = 2;

	/// <summary>
	/// 随机符号
	/// </summary>
	public static int RandomSign
	{ 
		get{ 
			// Returns -1 or +1 with roughly equal odds; a value of exactly 0.5 gives +1.
			return UnityEngine.Random.value < 0.5f ? -1 : 1;
		}
	}

	/// <summary>
	/// topercentage
	/// </summary>
	/// <param name="f">The floating point to process.</param>
	public static string ToPercentage(float f)
	{
		// The small offset absorbs float error before truncation; a product like 28.99999 would
		// otherwise print "28%".
		return (int)((f + 0.0001f) * 100) + "%";
	}

	public static string ToTimeMinutes(int seconds)
	{
		// Only counts above one hour get an hours field; exactly 3600 prints "60:00", and 3725
		// prints "01:02:05".
		if (seconds > 60 * 60)
		{
			int hour = seconds / (60 * 60);
			int minute = (seconds % (60 * 60)) / 60;
			int second = seconds % 60;
			return string.Format("{0:D2}:{1:D2}:{2:D2}", hour, minute, second);
		}
		else
		{
			int minute = seconds / 60;
			int second = seconds % 60;
			return string.Format("{0:D2}:{1:D2}", minute, second);
		}
	}

	/// <summary>
	/// 数字转字符串，（部分加ID的数据）
	/// 零至十
	/// </summary>
	/// <param name="x">The number to convert.</param>
	public static string NumToString(int x)
	{
		string[] arr = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九", "十" };
		
		// Covers 0 through 10; larger values return an empty string.
		if (x < arr.Length)
		{
			return arr[x];
		}
		
		return string.Empty;
	}

	/// <summary>
	/// 获取天降类型
	/// </summary>
	/// <returns>The TJL type.</returns>
	/// <param name="TJLLevelId">TJL level identifier.</param>
	public static int GetTJLType(int TJLLevelId)
	{
		// IDs below 1,000,000 return -100; otherwise the hundreds digit is taken, e.g. 1000305
		// gives 3.
		if( TJLLevelId < 1000000 )
		{
			return -100;
		}
		
		return TJLLevelId % 1000 / 100;
	}

	/// <summary>
	/// 通过物品实际的ID，得到物品原始的ID(强化前的ID)。
	/// </summary>
	/// <param name="currentID">Identifier.</param>
	public static int GetOriginalID(int currentID)
	{
		// Example: 21 stays 21 and 2129 gives 21; zero and negative IDs log an error and return
		// -1.
		if (currentID > 0 && currentID < 100)
		{
			return currentID;
		} 

		if (currentID >= 100)
		{
			return currentID / 100;
		}

		Debug.LogError("Error ID" + currentID);
		return -1;
	}

	/// <summary>
	/// ["1,2,", "4", ""] => [1,2,0,4,0]
	/// 后续拆分字符串的也用这个 传进去后得到数组 
	/// </summary>
	public static int[] GetIntArrayFromString(string src, char _split = ',')
	{
		if(string.IsNullOrEmpty(src))
		{
			Debug.LogError("IntArray is null!!!");
			return null;
		}
		
		// Each piece parses on its own in the current culture; empty or non-numeric pieces stay 0
		// because TryParse writes 0 on failure.
		string[] _strArray = src.Split(_split);
		int[] _intArray = new int[_strArray.Length];
		for( int i = 0; i < _strArray.Length; ++i )
		{
			int.TryParse(_strArray[i], out _intArray[i]);
		}
		
		return _intArray;
	}

	/// <summary>
	/// 字符串拆分为字符串数组
	/// </summary>
	public static string[] GetStringArrayFromString(string src, char _split = ',')
	{
		if(string.IsNullOrEmpty(src))
		{
			Debug.LogError("StringArray is null!!!");
			return null;
		}
		
		// The split result is copied element by element into a new array with the same length and
		// content.
		string[] _strArray = src.Split(_split);
		string[] _strArray2 = new string[_strArray.Length];
		for( int i = 0; i < _strArray.Length; ++i )
		{
			 _strArray2[i] = _strArray[i];
		}
		
		return _strArray2;
	}

	public static float[] GetFloatArrayFromString(string src, char _split = ',')
	{
		if(string.IsNullOrEmpty(src))
		{
			Debug.LogError("IntArray is null!!!");
			return null;
		}
		
		string[] _strArray = src.Split(_split);
		float[] _intArray = new float[_strArray.Length];
		for( int i = 0; i < _strArray.Length; ++i )
		{
			// Invariant culture makes "1.5" parse the same on every device locale; a piece that
			// fails to parse stays 0.
			float.TryParse(_strArray[i], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _intArray[i]);
		}
		return _intArray;
	}

	/// <summary>
	/// 得到游戏中正确 当前最大的ID（英雄/武器）
	/// </summary>
	public static int GetCurrMaxID(bool isWeapon, int currentID)
	{
		if (isWeapon)
		{
			// The upgrade maps are keyed by base ID and hold the highest upgraded ID reached;
			// without an entry the base ID is returned, not currentID.
			int id = GetOriginalID(currentID);
			
			if (GameRunningData.Instance.WeaponsUpgradesFlag.ContainsKey(id))
			{
				id = GameRunningData.Instance.WeaponsUpgradesFlag[id];
			} 
			
			// 比如腕炮 比如返回的是：1028[第29级] 这样的话 就是在找到腕炮最强的那个定格动画：牛排刀
			return id;
		} else {
			int id = GetOriginalID(currentID);
			
			if (GameRunningData.Instance.HerosUpgradesFlag.ContainsKey(id))
			{
				id = GameRunningData.Instance.HerosUpgradesFlag[id];
			} 
			
			return id;
			// 比如霍米 比如返回的是：5027[第28级] 这样的话 就是在找到霍米最强的那个定格动画：栗子
		} 
	}

	/// <summary>
	/// 得到强化链的最后一个
	/// 比如21 钛王大剑 返回 2129[等级30]钛王大剑的最后
	/// </summary>
	/// <returns>The max I.</returns>
	/// <param name="isWeapon">If set to <c>true</c> is weapon.</param>
	/// <param name="id">Identifier.</param>
	public static int GetMaxID(bool isWeapon, int id)
	{ 
		if (isWeapon)
		{
			// Last ID of the upgrade chain is base * 100 + max level - 1, e.g. 21 gives 2129.
			return GetOriginalID(id) * 100 + WeaponMaxLevel - 1;
		}

		// Non-weapon base IDs above 50 use the mech cap, e.g. 52 gives 5214; the rest use the hero
		// cap.
		if (GetOriginalID(id) > 50)
		{
			return GetOriginalID(id) * 100 + MechMaxLevel - 1;
		}

		return GetOriginalID(id) * 100 + HeroMaxLevel - 1;
	}

	public static int GetMaxLevel(bool isWeapon, int currentID)
	{
		if (isWeapon)
		{
			// Both branches return 30 because WeaponMaxLevel and HeroMaxLevel are equal.
			return WeaponMaxLevel;
		}

		return HeroMaxLevel;
	}


	/// <summary>
	/// 若传过来的ID是强化之后的id 0100 传过来100  ; 1030 传过来1030
	/// 返回Level（1-30）
	/// </summary>
	public static int GetWeaponHeroLevelID(int currentID)
	{
		// Base IDs are level 1; upgraded IDs take their last two digits plus one, e.g. 2129 gives
		// 30; zero and negative IDs log an error and return -1.
		if (currentID > 0 && currentID < 100)
		{
			return 1;
		} 
		
		if (currentID >= 100)
		{
			return currentID % 100 + 1;
		}

		Debug.LogError("Error ID" + currentID);
		return -1;
	}

	public static int GetLevel(int currentID)
	{
		// Unlike GetWeaponHeroLevelID, zero and negative IDs also count as level 1, with no error
		// logged.
		if (currentID < 100)
		{
			return 1;
		}

		/// 5001 % 100 + 1 ; 5030 % 100 + 1 
		return currentID % 100 + 1;
	}

	//机器人，有时候会变成小僵尸，需要考虑机器人小僵尸
	public static bool IsZombie(this Character c)
	{
		// A null character is never a zombie; robots count alongside the four other defence types.
		if (c != null)
		{
			switch (c.defenceType)
			{
			case Actor.DefenceType.Xiao:
			case Actor.DefenceType.Da:
			case Actor.DefenceType.Babao:
			case Actor.DefenceType.Zhao:
			case Actor.DefenceType.Robot:
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// 是否有足够的金币和宝石购买
	/// </summary>
	public static bool CanBuy(int Gold, int Gem)
	{
		// Each balance must be at least its price for the purchase to be allowed.
		if (GameRunningData.Instance.GoldSize >= Gold && 
		    GameRunningData.Instance.GemSize >= Gem)
		{
			return true;
		}
		
		return false;
	}

	public static BuyData GetBuyDataByGoldOrGem(int Gold, int Gem, bool constFlag = false)
	{
		// Unless constFlag is set, the arguments are prices and become the shortfall against the
		// balance: only the gold amount is reduced when Gold is positive, otherwise only the gem
		// amount. Example: Gold 500 with 200 held leaves 300.
		if (!constFlag) {
			if (Gold > 0) {
				Gold -= GameRunningData.Instance.GoldSize;
			} else {
				Gem -= GameRunningData.Instance.GemSize;
			}
		}
		
		BuyData currData;
		// Scans buy entries 1 to 8 in order and returns the first whose amount covers the
		// shortfall; for 300 gold that is the first entry with at least 300 Gold.
		for (int i = 1; i <= 8; i++)
		{
			currData = DataManager.GetBuyDataByID(i);
			
			// The currency is chosen again after the subtraction, so a gold price the balance
			// already covers falls through to comparing the unreduced Gem amount.
			if (Gold > 0)
			{
				if (Gold <= currData.Gold)
				{
					return currData;
				}
			} else {
				if (Gem <= currData.Gem)
				{
					return currData;
				}
			}
		}
		
		// When no entry covers the amount, entry 8 is the fallback for gold and entry 7 for gems.
		if (Gold > 0) 
		{
			return DataManager.GetBuyDataByID(8);
		} else {
			return DataManager.GetBuyDataByID(7);
		}
	}

	/// <summary>
	/// 判断武器是否解锁了
	/// </summary>
	public static bool GetWeaponIsLock(WeaponData _weapon)
	{
		// Unlock fields are read from the base weapon row; this reassignment stays inside the
		// method, so the caller keeps its own row.
		if (_weapon.Id > 100) 
		{
			int baseID = GetOriginalID(_weapon.Id);
			_weapon = DataManager.Weapons.GetObject(baseID);
		}
		
		// Locked if either the level requirement or the day requirement, compared with
		// Last_Award_Which, is not yet met.
		if (_weapon.UnlockLevel > GameRunningData.Instance.CurrLevel || _weapon.UnlockDay > GameRunningData.Instance.Last_Award_Which)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// 判断英雄是否解锁了
	/// </summary>
	public static bool GetHeroIsLock(HeroData _hero)
	{
		// Heroes resolve to their base row the same way, but only the unlock level is checked.
		if (_hero.Id > 100) 
		{
			int baseID = GetOriginalID(_hero.Id);
			_hero = DataManager.Heroes.GetObject(baseID);
		}
		
		if (_hero.UnlockLevel > GameRunningData.Instance.CurrLevel)
		{
			return true;
		}
		
		return false;
	}

	public static PriceItem GetWeaponPrice(WeaponData _weapon)
	{
		PriceItem _result = new PriceItem(0, 0, 0f);
		
		// Locked items cost the unlock price plus a money price; unlocked ones cost the regular
		// gold and gem price with money 0. Prices come from the passed row, which may be an
		// upgraded one.
		if (GetWeaponIsLock(_weapon))
		{
			_result.GoldSize = _weapon.UnlockGold;
			_result.GemSize = _weapon.UnlockGems;
			_result.Money = _weapon.PriceMoney;
		}
		else 
		{
			_result.GoldSize = _weapon.PriceGold;
			_result.GemSize = _weapon.PriceGems;
			_result.Money = 0;
		}
		
		return _result;
	}
	
	public static PriceItem GetAmmoBoxPrice(WeaponData _weapon)
	{
		PriceItem _result = new PriceItem(0, 0, 0f);
		_result.GoldSize = _weapon.AmmoBoxGold;
		_result.GemSize = _weapon.AmmoBoxGem;
		_result.Money = _weapon.AmmoBoxMoney;
		return _result;
	}
	
	public static PriceItem GetHeroPrice(HeroData _hero)
	{
		PriceItem _result = new PriceItem(0, 0, 0f);
		if (GetHeroIsLock(_hero))
		{
			_result.GoldSize = _hero.UnlockGold;
			_result.GemSize = _hero.UnlockGems;
			_result.Money = _hero.PriceMoney;
		}
		else 
		{
			_result.GoldSize = _hero.PriceGold;
			_result.GemSize = _hero.PriceGem;
			_result.Money = 0;
		}
		
		return _result;
	}
	
	public static PriceItem GetMechPrice(MechData _mech)
	{
		PriceItem _result = new PriceItem(0, 0, 0f);
		_result.GoldSize = _mech.PriceGold;
		_result.GemSize = _mech.PriceGem;
		_result.Money = _mech.PriceMoney;
		
		return _result;
	}

	public static int GetCurrentTime()
	{
		int _currTime;
		if (ServerTime.Instance == null)
		{
			// Falls back to the device clock when no ServerTime exists; the date digits become
			// year * 10000 + month * 100 + day.
			_currTime = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
		} 
		else
		{
			_currTime = int.Parse(ServerTime.Instance.GetTime().ToString("yyyyMMdd"));
		}
		
		return _currTime;
	}

	public static void GetItem(Item_Type type, int ExtraData, int Num, bool showDialog = true)
	{
		// A zero amount returns before any change, dialog or save.
		if (Num == 0)
		{
			return;
		}

		switch (type)
		{
		case Item_Type.Gold:
			GameRunningData.Instance.GoldSize += Num;
			AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f);
			break;
		case Item_Type.Gem:
			GameRunningData.Instance.GemSize += Num;
			AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
			break;
		case Item_Type.Medical:
			GameRunningData.Instance.MedicalCount += Num;
			AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
			break;
		case Item_Type.Grenade:
			GameRunningData.Instance.GrenadesCount += Num;
			AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
			break;
		// ExtraData: 武器ID
		case Item_Type.WeaponFragment:
			FragmentUtils.AddFragment(Fragment_Type.Weapon, ExtraData, Num);
			// Fragments are added for any amount, but collection info is reported only for gains,
			// using the base row of the fragment ID.
			if (Num > 0)
			{
				WeaponData current = DataManager.Weapons.GetObject(FragmentUtils.GetFragmentBaseID(ExtraData));
				CollectInfoManager.GetWeaponPart(new string[]{current.Name, ExtraData.ToString()});
			}
			break;
		// ExtraData: 英雄ID
		case Item_Type.CharacterFragment:
			FragmentUtils.AddFragment(Fragment_Type.Hero, ExtraData, Num);
			if (Num > 0)
			{
				HeroData current = DataManager.Heroes.GetObject(FragmentUtils.GetFragmentBaseID(ExtraData));
				CollectInfoManager.GetRoleDNA(new string[]{current.Name, ExtraData.ToString(), Num.ToString()});
			}
			break;
		// ExtraData: 英雄ID
		case Item_Type.Character:
			// Ownership is stored by base ID; an already owned hero returns early, skipping the
			// dialog and the save.
			ExtraData = Util.GetOriginalID(ExtraData);
			if (IsHaveHeroOrMech(ExtraData))
			{
				return;
			}
			
			GameRunningData.Instance.CharactersBuyFlag.Add(ExtraData);
			// Granting a hero also selects it and replaces slot 0 with its favorite weapon at the
			// highest upgrade reached, with 100 ammo and DefaultAmmoBox boxes.
			GameRunningData.Instance.HeroId = ExtraData;
			
			int favoriteID = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
			GameRunningData.Instance.Weapons[0] = new BattleWeapon{ WeaponId = Util.GetCurrMaxID(true, favoriteID), Ammo = 100, AmmoBox = DefaultAmmoBox };
			break;
		// ExtraData: 武器ID
		case Item_Type.Weapon:
			ExtraData = Util.GetOriginalID(ExtraData);
			if (IsHaveWeapon(ExtraData))
			{
				return;
			}
			
			GameRunningData.Instance.WeaponsBuyFlag.Add(ExtraData);
			
			// The weapon's stored ammo record is loaded and written back before EquipWeapon places
			// it in the slots.
			BattleWeapon newWeapon = GameRunningData.LoadWeaponAmmo(ExtraData);
			GameRunningData.SaveWeaponAmmo(newWeapon);
			EquipWeapon(ExtraData);
			break;
		// ExtraData: 天降
		case Item_Type.TJL:
			if (ExtraData != 0)
			{
				// 大于默认的数量小于最大的数量。
				Num = Mathf.Clamp(Num, 0, Util.GetTJLTypeDefaultCount(ExtraData));
				GameRunningData.SaveTJLTypeCountData(ExtraData, Num);
			}
			else // 全面屏炮弹
			{
				//  1 破片弹|2 破坏弹|3 冰死弹|4 雷电弹|5 燃烧弹|6 毒气弹|7 黏胶弹|8 全面屏炮弹
				for (int i = 1; i < 8; i++)
				{
					int currNum = Mathf.Clamp(Num, 0, Util.GetTJLTypeDefaultCount(i));
					GameRunningData.SaveTJLTypeCountData(i, currNum);
				}
			}
			break;
		// ExtraData: 机甲ID
		case Item_Type.MechFragment:
			FragmentUtils.AddFragment(Fragment_Type.Mech, ExtraData, Num);
			if (Num > 0)
			{
				MechData current = DataManager.Mechs.GetObject(FragmentUtils.GetFragmentBaseID(ExtraData));
				CollectInfoManager.GetRoleDNA(new string[]{current.Name, ExtraData.ToString(), Num.ToString()});
			}
			break;
		// ExtraData: 机甲ID
		case Item_Type.Mech:
			ExtraData = Util.GetOriginalID(ExtraData);
			if (IsHaveHeroOrMech(ExtraData))
			{
				return;
			}
		
			GameRunningData.Instance.CharactersBuyFlag.Add(ExtraData);
			// A mech grant stores the mech ID under the "MechId" key instead of changing HeroId.
			GameRunningData.SaveData("MechId", ExtraData);
			break;
		default:
			// Unhandled types return without a dialog or a save.
			return;
		}

		if (SimpleDialog.Instance != null && showDialog)
		{
			SimpleDialog.Instance.ShowItem(type, ExtraData, Num);
		}
		
		// Every grant that reaches this point is saved, whether or not a dialog was shown.
		GameRunningData.Save();
	}

	/// <summary>
	/// GameRunningData.GetTJLTypeCountData()
	/// </summary>
	/// <returns>The TJL type count.</returns>
	/// <param name="TJLType">TJL类型.</param>
	public static int GetTJLTypeCount(int TJLType)
	{
		Dictionary<int, int> TJLData = GameRunningData.GetTJLTypeCountData();
		// The dictionary indexer throws KeyNotFoundException when the type has no stored count.
		return TJLData[TJLType];
	}

	public static int GetTJLTypeDefaultCount(int TJLType)
	{
		int _defaultCount = 2;
		if (TJLType == 1)
		{
			_defaultCount = 3;
		}

		return _defaultCount;
	}

	/// <summary>
	/// 从武器槽移除weaponID
	/// </summary>
	public static void RemoveWeapon(int weaponID)
	{
		// Only slots 0 to 2 are checked, and only the first slot holding the same base ID is
		// cleared.
		for (int i = 0; i < 3; i++)
		{
			if (GameRunningData.Instance.Weapons[i] != null 
			    && GameRunningData.Instance.Weapons[i].WeaponId != 0 
			    && GetOriginalID(GameRunningData.Instance.Weapons[i].WeaponId) == GetOriginalID(weaponID))
			{
				GameRunningData.Instance.Weapons[i] = null;
				return;
			}
		}
	}

	public static bool IsHaveWeapon(int weaponID)
	{
		// Matching on base IDs means any upgrade level of an owned weapon counts as owned.
		return GameRunningData.Instance.WeaponsBuyFlag.Contains(GetOriginalID(weaponID));
	}
	
	public static bool IsHaveHeroOrMech(int heroID)
	{
		return GameRunningData.Instance.CharactersBuyFlag.Contains(GetOriginalID(heroID));
	}

	public static List<int> GetWeaponBuyPrompt()
	{
		// The first call seeds the list with every weapon owned at that moment and saves it; later
		// calls return the stored list.
		List<int> _prompt  = GameRunningData.Load<List<int>>("WeaponBuyPrompted", null);
		if (_prompt == null)
		{
			_prompt = new List<int>();
			foreach (int item in GameRunningData.Instance.WeaponsBuyFlag)
			{
				_prompt.Add(item);
			}
			
			GameRunningData.Save("WeaponBuyPrompted", _prompt);
		}
		return _prompt;
	}

	//从背包装备武器
	public static void EquipWeapon(int weaponID)
	{
		int currentWeaponID = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
		int equipedWeaponID;
		// The current hero's favorite weapon always goes to slot 0 with fresh ammo.
		if (GetOriginalID(currentWeaponID).Equals(Util.GetOriginalID(weaponID)))
		{
			GameRunningData.Instance.Weapons[0] = new BattleWeapon{ WeaponId = weaponID, Ammo = 100, AmmoBox = DefaultAmmoBox };
		}
		else
		{
			// Otherwise any existing copy is removed first, then the weapon enters slot 1 and
			// pushes the occupants down one slot. Example: slots 1 and 2 hold B and C; equipping D
			// leaves D and B, and C is dropped. An empty slot ends the shift.
			Util.RemoveWeapon(weaponID);
			equipedWeaponID = weaponID;
			for (int i = 1; i < 3; i++)
			{
				if (equipedWeaponID == -1)
				{
					break;
				}
				
				if (GameRunningData.Instance.Weapons[i] != null 
				    && GameRunningData.Instance.Weapons[i].WeaponId != 0)
				{
					currentWeaponID = GameRunningData.Instance.Weapons[i].WeaponId;//换出来的
					// Each shifted weapon is rebuilt with 100 ammo and DefaultAmmoBox boxes, so
					// its previous ammo is not carried over.
					GameRunningData.Instance.Weapons[i] = new BattleWeapon{ WeaponId = equipedWeaponID, Ammo = 100, AmmoBox = DefaultAmmoBox };
					equipedWeaponID = currentWeaponID;//要换进去的
				}
				else
				{
					GameRunningData.Instance.Weapons[i] = new BattleWeapon{ WeaponId = equipedWeaponID, Ammo = 100, AmmoBox = DefaultAmmoBox };
					equipedWeaponID = -1;
				}
			}
		}
	}

	//满格瞬间切换武器
	public static void EquipWeaponInBattle(int weaponId)
	{
		Hero _hero = BattleScene.Instance.GetHero();
		if (null == _hero)
		{
			return;
		}
		
		BattleScene.Instance.LootWeaponID = weaponId;

		// idx holds the first empty slot, stays -1 when none is free, and becomes -2 once a weapon
		// of the same base is found and handled.
		int idx = -1;
		for (int i = 0; i < _hero.weapons.Length; i++)
		{
			BattleWeapon currWeapon = _hero.weapons [i];
			if (currWeapon == null || currWeapon.WeaponId == 0)
			{
				/// 查到一个空的弹药位
				if (idx < 0)
				{
					idx = i;
				} else {
					/// 不能添加这个武器
				}

				continue;
			}

			if (Util.GetOriginalID(currWeapon.WeaponId) == Util.GetOriginalID(weaponId))
			{
				// Same base already held: an equal or higher upgrade gains one ammo box, clamped
				// to 1..AmmoBoxMax of its own row.
				if (currWeapon.WeaponId >= weaponId)//原有武器的强化大于捡起来的武器 | 加满弹药
				{
					currWeapon.AmmoBox++;
					WeaponData currData = DataManager.Weapons.GetObject(currWeapon.WeaponId);
					currWeapon.AmmoBox = Mathf.Clamp(currWeapon.AmmoBox, 1, currData.AmmoBoxMax);
					GameRunningData.SaveWeaponAmmo(currWeapon);
				} 
				else //增加弹药上限
				{
					// A lower upgrade is replaced by the picked ID, keeping its ammo and taking
					// one more box, clamped by the new row's maximum.
					currWeapon.AmmoBox++;
					WeaponData currData = DataManager.Weapons.GetObject(weaponId);
					currWeapon.AmmoBox = Mathf.Clamp(currWeapon.AmmoBox, 1, currData.AmmoBoxMax);
					BattleWeapon newWeapon = new BattleWeapon{ WeaponId = weaponId, Ammo = currWeapon.Ammo, AmmoBox = currWeapon.AmmoBox };
					currWeapon = newWeapon;
					_hero.weapons[i] = newWeapon;
					GameRunningData.SaveWeaponAmmo(currWeapon);
				}
				
				_hero.weaponIndex = i;
				idx = -2;
				break;
			}
		}

		// The picked weapon's stored ammo record is what a new slot receives.
		BattleWeapon newWeaponInfo = GameRunningData.LoadWeaponAmmo(weaponId);
		newWeaponInfo.WeaponId = weaponId;
		if (idx >= 0)
		{
			_hero.weapons[idx] = newWeaponInfo;
			_hero.weaponIndex = idx;
		}
		else if (idx == -1)//武器存满了 最后一个
		{
			// With no free slot and no match, slot 3 is overwritten, so the hero's weapon array
			// needs at least four entries.
			idx = 3;
			_hero.weapons[idx] = newWeaponInfo;
			_hero.weaponIndex = idx;
		}

		// The refresh runs whenever a hero exists, including when the pickup only changed an
		// existing slot.
		_hero.UpdateWeapon(null,true);
	}

	#region 挂载特殊预设到物件上
	public static IEnumerator CoroutineDestroyExtraPrefab(SceneObject sceneObj, string PrefabPath, Vector3 pos, float delayTime, float lastTime, Transform parentRoot, Action callback)
	{
		// Waits delayTime, then attaches the pooled prefab once per path; a later call with the
		// same path reuses the instance already attached.
		yield return new WaitForSeconds(delayTime);
		
		if (sceneObj._ExtraPrefab == null)
		{
			sceneObj._ExtraPrefab = new Dictionary<string, GameObject>();
		}
		
		GameObject go = null;
		if (!sceneObj._ExtraPrefab.TryGetValue(PrefabPath, out go))
		{
			go = PoolManager.Instance.BorrowResource(PrefabPath);
			if (parentRoot == null)
			{
				// Without a given parent, characters attach at their Pivot and other objects at
				// their own transform.
				if (sceneObj is Character)
				{
					parentRoot = (sceneObj as Character).Pivot;
				}
				else 
				{
					parentRoot = sceneObj.transform;
				}
			}
			
			parentRoot.AttachChild(go.transform, true);
			
			go.transform.localPosition = pos;
			
			// Registering under the path lets DestroyExtraPrefab find the instance; the scale set
			// next follows the object's scale relative to its default, e.g. 2 over 1 gives 2.
			sceneObj._ExtraPrefab[PrefabPath] = go;
			/// AnimWrap会调用ScaleRoot()使localScale=1
			go.transform.localScale = Vector3.one * sceneObj.transform.localScale.x / sceneObj.defaultlocalScale.x;
		}
		
		// A positive lastTime returns the prefab to the pool after that delay, which also removes
		// it for any other call sharing the path; otherwise it stays attached and the callback
		// runs at once.
		if (lastTime > 0)
		{
			yield return new WaitForSeconds(lastTime);
			DestroyExtraPrefab(sceneObj, PrefabPath);
			if (callback != null)
			{
				callback();
			}
		} 
		else if (callback != null)
		{
			callback();
		}
	}
	
	public static void DestroyExtraPrefab(SceneObject sceneObj, string PrefabPath)
	{
		GameObject go = null;
		// Does nothing when the path is not registered; otherwise unregisters it and returns the
		// instance to the pool.
		if (sceneObj._ExtraPrefab != null && sceneObj._ExtraPrefab.TryGetValue(PrefabPath, out go))
		{
			sceneObj._ExtraPrefab.Remove(PrefabPath);
			PoolManager.Instance.ReturnResource(PrefabPath, go);
		}
	}
	#endregion
}
