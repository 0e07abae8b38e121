/*
 * Gives static access to the game's CSV tables. Each property reads its TextAsset from Resources
 * under Data/ on first access, parses it with CsvData and caches it in a private static field.
 * Most tables pass an id column so GetObject works, while the rest are read through Objects or the
 * indexer. The attack/defence grid is cached as a float matrix, level spawner tables are parsed
 * fresh on each request, and the buy table is reached only through GetBuyDataByID.
 */
using UnityEngine;

namespace DataConfig
{

/// <summary>
/// Because the class is static, every loaded table stays in memory for the rest of the run and is
/// shared by all callers; nothing here reloads or releases one.
/// </summary>
public static class DataManager
{
	public enum HeroName { BearheadGirl = 3, PurifiedGirl = 4 }

	/// <summary>
	/// Stays null until first use. A missing asset or a bad cell throws inside the getter, and the
	/// field stays null, so the next read tries again.
	/// </summary>
	private static CsvData<WeaponData> _weapons;
	public static CsvData<WeaponData> Weapons
	{
		get
		{
			if (_weapons == null)
				_weapons = new CsvData<WeaponData>(Resources.Load<TextAsset>("Data/Weapons").text, "Id");
			return _weapons;
		}
	}
	
	private static CsvData<MechWeaponData> _mechWeapons;
	public static CsvData<MechWeaponData> MechWeapons
	{
		get
		{
			if (_mechWeapons == null)
				_mechWeapons = new CsvData<MechWeaponData>(Resources.Load<TextAsset>("Data/MechWeapons").text, "Id");
			return _mechWeapons;
		}
	}


	private static CsvData<WeaponUpgrades> _weaponUpgrades;
	public static CsvData<WeaponUpgrades> WeaponUpgrades
	{
		get
		{
			if (_weaponUpgrades == null)
				_weaponUpgrades = new CsvData<WeaponUpgrades>(Resources.Load<TextAsset>("Data/WeaponUpgrades").text, "FromId");
			
			return _weaponUpgrades;
		}

	}
	
	private static CsvData<HeroUpgrades> _heroUpgrades;
	public static CsvData<HeroUpgrades> HeroUpgrades
	{
		get
		{
			if (_heroUpgrades == null)
				_heroUpgrades = new CsvData<HeroUpgrades>(Resources.Load<TextAsset>("Data/HeroUpgrades").text, "FromId");
			
			return _heroUpgrades;
		}
		
	}
	
	private static CsvData<MechUpgrades> _mechUpgrades;
	public static CsvData<MechUpgrades> MechUpgrades
	{
		get
		{
			if (_mechUpgrades == null)
				_mechUpgrades = new CsvData<MechUpgrades>(Resources.Load<TextAsset>("Data/MechUpgrades").text, "FromId");
			
			return _mechUpgrades;
		}
		
	}
	
	private static CsvData<HeroData> _heroes;
	public static CsvData<HeroData> Heroes
	{
		get
		{
			if (_heroes == null)
				_heroes = new CsvData<HeroData>(Resources.Load<TextAsset>("Data/Heroes").text, "Id");
			return _heroes;
		}
	}
	
	private static CsvData<MechData> _mechs;
	public static CsvData<MechData> Mechs
	{
		get
		{
			if (_mechs == null)
				_mechs = new CsvData<MechData>(Resources.Load<TextAsset>("Data/Mechs").text, "Id");
			return _mechs;
		}
	}

	private static CsvData<PlayerNameData> _playerNames;
	public static CsvData<PlayerNameData> PlayerNames
	{
		get
		{
			if (_playerNames == null)
				_playerNames = new CsvData<PlayerNameData>(Resources.Load<TextAsset>("Data/PlayerNames").text);
			return _playerNames;
		}
	}

	private static CsvData<ZombieData> _zombies;
	public static CsvData<ZombieData> Zombies
	{
		get
		{
			if (_zombies == null)
				_zombies = new CsvData<ZombieData>(Resources.Load<TextAsset>("Data/Zombies").text, "Id");
			return _zombies;
		}
	}

    private static CsvData<StateData> _states;
    public static CsvData<StateData> States
    {
        get
        {
            if (_states == null)
                _states = new CsvData<StateData>(Resources.Load<TextAsset>("Data/States").text, "Id");
            return _states;
        }
    }

    private static CsvData<StateTriggerData> _stateTriggers;
    public static CsvData<StateTriggerData> StatesTriggers
    {
        get
        {
            if (_stateTriggers == null)
                _stateTriggers = new CsvData<StateTriggerData>(Resources.Load<TextAsset>("Data/StateTriggers").text, "Id");
            return _stateTriggers;
        }
    }
    
    private static CsvData<ZombieSkillData> _zombieSkills;
    public static CsvData<ZombieSkillData> ZombieSkills
    {
        get
        {
            if (_zombieSkills == null)
                _zombieSkills = new CsvData<ZombieSkillData>(Resources.Load<TextAsset>("Data/ZombieSkill").text, "Id");
            return _zombieSkills;
        }
    }
    
    private static CsvData<GloryData> _glorys;
    public static CsvData<GloryData> Glorys
    {
        get
        {
            if (_glorys == null)
                _glorys = new CsvData<GloryData>(Resources.Load<TextAsset>("Data/Glory").text, "Id");
            return _glorys;
        }
    }
    
    private static CsvData<AchievementData> _achievements;
    public static CsvData<AchievementData> Achievements
    {
        get
        {
            if (_achievements == null)
                _achievements = new CsvData<AchievementData>(Resources.Load<TextAsset>("Data/Achievement").text, "Id");
            return _achievements;
        }
    }

    private static CsvData<DailyData> _dailyDatas;
    public static CsvData<DailyData> DailyDatas
    {
        get
        {
            if (_dailyDatas == null)
                _dailyDatas = new CsvData<DailyData>(Resources.Load<TextAsset>("Data/Daily").text, "Id");
            return _dailyDatas;
        }
    }

    private static CsvData<ItemData> _itemDatas;
    public static CsvData<ItemData> ItemDatas
    {
        get
        {
            if (_itemDatas == null)
                _itemDatas = new CsvData<ItemData>(Resources.Load<TextAsset>("Data/Item").text, "Id");
            return _itemDatas;
        }
    }

	private static CsvData<BuyData> _buyDatas;
	/// <summary>
	/// Private, so callers go through GetBuyDataByID, which also filters rows by MobileType.
	/// </summary>
	private static CsvData<BuyData> BuyDatas
	{
		get
		{
			if (_buyDatas == null)
				_buyDatas = new CsvData<BuyData>(Resources.Load<TextAsset>("Data/Buy").text);
			return _buyDatas;
		}
	}

    private static CsvData<GuideData> _guideDatas;
    public static CsvData<GuideData> GuideDatas
    {
        get
        {
            if (_guideDatas == null)
                _guideDatas = new CsvData<GuideData>(Resources.Load<TextAsset>("Data/Guide").text, "Id");
            return _guideDatas;
        }
    }

    private static CsvData<LevelData> _levels;
    public static CsvData<LevelData> Levels
    {
        get
        {
            if (_levels == null)
                _levels = new CsvData<LevelData>(Resources.Load<TextAsset>("Data/Levels").text, "Id");

            return _levels;
        }
    }

    private static CsvData<LevelRewardData> _levelRewards;
    public static CsvData<LevelRewardData> LevelRewads
    {
        get
        {
            if (_levelRewards == null)
                _levelRewards = new CsvData<LevelRewardData>(Resources.Load<TextAsset>("Data/LevelRewards").text);
            return _levelRewards;
        }
    }
    
    private static CsvData<SlotData> _slotDatas;
    public static CsvData<SlotData> SlotDatas
    {
        get
        {
            if (_slotDatas == null)
                _slotDatas = new CsvData<SlotData>(Resources.Load<TextAsset>("Data/Slot").text );
            return _slotDatas;
        }
    }
    
    private static CsvData<GiftData> _giftDatas;
    public static CsvData<GiftData> GiftDatas
    {
        get
        {
            if (_giftDatas == null)
                _giftDatas = new CsvData<GiftData>(Resources.Load<TextAsset>("Data/Gift").text,"Id" );
            return _giftDatas;
        }
    }
    
    private static CsvData<DailyAwardsData> _dailyAwardsDatas;
    public static CsvData<DailyAwardsData> DailyAwardsDatas
    {
    	get
        {
            if (_dailyAwardsDatas == null)
                _dailyAwardsDatas = new CsvData<DailyAwardsData>(Resources.Load<TextAsset>("Data/DailyAwards").text ,"Id");
            return _dailyAwardsDatas;
        }
    }

    private static CsvData<TaskData> _taskDatas;
    public static CsvData<TaskData> TaskData
    {
        get
        {
            if (_taskDatas == null)
                _taskDatas = new CsvData<TaskData>(Resources.Load<TextAsset>("Data/Task").text,"Id");
            return _taskDatas;
        }
    }
    
    private static CsvData<EndSlotData> _endSlotDatas;
    public static CsvData<EndSlotData> EndSlotDatas
    {
        get
        {
            if (_endSlotDatas == null)
                _endSlotDatas = new CsvData<EndSlotData>(Resources.Load<TextAsset>("Data/EndSlot").text);
            return _endSlotDatas;
        }
    }
    
    private static CsvData<StreetData> _streetDatas;
    public static CsvData<StreetData> StreetDatas
    {
        get
        {
            if (_streetDatas == null)
                _streetDatas = new CsvData<StreetData>(Resources.Load<TextAsset>("Data/Street").text, "Id");
            return _streetDatas;
        }
    }

    private static CsvData<StaticStreetData> _staticStreetData;
    public static CsvData<StaticStreetData> StaticStreetData
    {
        get
        {
            if (_staticStreetData == null)
                _staticStreetData = new CsvData<StaticStreetData>(Resources.Load<TextAsset>("Data/StaticStreet").text);
            return _staticStreetData;
        }
    }

    /// <summary>
    /// A jagged array read once; rows may differ in length.
    /// </summary>
    private static float[][] _attackDefenceFactors;
    public static float GetAttackDefenceFactor(int attackType, int defenceType)
    {
        // ParseMatrix drops the header row and the label column, so attackType 0 is the first data
        // row and defenceType 0 is the first value column. With the lines x,d0,d1 and a0,1,0.5,
        // factor (0,1) is 0.5, and an index past the grid throws.
        if (_attackDefenceFactors == null)
            _attackDefenceFactors = CsvData<float>.ParseMatrix(Resources.Load<TextAsset>("Data/AttackDefenceFactors").text);

		return _attackDefenceFactors[attackType][defenceType];
    }

    public static CsvData<LevelSpawnerData> GetLevelSpawners(int levelID)
    {
        // Not cached: each call loads and parses the file again, so levelID 3 reads
        // Data/Level/Level3.
        return new CsvData<LevelSpawnerData>(Resources.Load<TextAsset>("Data/Level/Level" + levelID).text);
    }


	public static BuyData GetBuyDataByID(int id)
	{
		// Stays 1 when no IAP manager instance exists; otherwise the manager's MobileType chooses
		// among rows that share an Id.
		int mobileType = 1;
		if (PGIAPManager.sharedInstance != null)
		{
			mobileType = PGIAPManager.sharedInstance.MobileType;
		}
		BuyData buyData = null;
		// A linear scan in which the first row matching both MobileType and Id wins; if none
		// matches, null is returned.
		foreach (BuyData data in BuyDatas.Objects)
		{
			if (data.MobileType == mobileType && data.Id == id)
			{
				buyData = data;
				break;
			}
		}
		
		return buyData;
	}

}

}
