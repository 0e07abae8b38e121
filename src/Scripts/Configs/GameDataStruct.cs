/*
 * Holds the player's save state in one lazily created GameRunningData singleton and persists it,
 * along with smaller values, in PlayerPrefs. Objects are saved through BinaryFormatter, then
 * Base64, then PGText.EncryptDES, then PlayerPrefs.SetString, and loading reverses these steps.
 * SaveDataBinder limits which types may be rebuilt. Load returns at once if the singleton already
 * exists, so it has to run before anything reads Instance, or the saved copy is never read. Weapon
 * ammo and the TJL counters use their own keys, and each is seeded with defaults and saved on
 * first read.
 */
using System.Collections.Generic;
using System.Text;
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine;

/// <summary>
/// Serializable so that BinaryFormatter can store it both in GameRunningData.Weapons and in the
/// separate weaponsAmmo list.
/// </summary>
[System.Serializable]//序列化标记
public class BattleWeapon
{
    [SerializeField]public int WeaponId;            // 武器原始ID
    [SerializeField]public int Ammo;                // 弹药
    [SerializeField]public int AmmoBox;             // 弹药箱   
}

[System.Serializable]//序列化标记
public class GameRunningData
{
    /// <summary>
    /// Backing store for Instance. Save, Load and the Instance setter read or replace it directly.
    /// </summary>
    private static GameRunningData m_pIns = null;

    private int _GoldSize;
    /// <summary>
    /// Clamped only from above: 100000000 is stored as 99999999, and negative values pass through
    /// unchanged.
    /// </summary>
    public int GoldSize
    {
        get { return _GoldSize; }
        set
        {
            if (value > 99999999)
                value = 99999999;
            _GoldSize = value;
        }
    }

    private int _GemSize;
    /// <summary>
    /// Capped at 999999, with no lower bound.
    /// </summary>
    public int GemSize
    {
        get { return _GemSize; }
        set
        {
            if (value > 999999)
                value = 999999;
            _GemSize = value;
        }
    }

    public int CurrLevel { get; set; }

    public List <int> TJLScore { get; set; }

    private int _TJLSize;
    /// <summary>
    /// Capped at 6, so 9 becomes 6.
    /// </summary>
    public int TJLSize
    {
        get { return _TJLSize; }
        set
        {
            if (value > 6)
                value = 6;
            _TJLSize = value;
        }
    }
    public int ShowDailyAwards { get; set; }
    public bool DailyAwardsHasReceived { get; set; }
    public int Last_Award_Which { get; set; }
    public List<int> ReceivedAchievement { get; set; }
    public int AchievementKill { get; set; }
    public int AchievementBoss { get; set; }
    public float AchievementPlayTime { get; set; }
    public int AchievementWeaponOwn { get; set; }
    public int AchievementWeaponUpgrades { get; set; }
    public int AchievementHeroUpgrades { get; set; }
    public Dictionary<int, int> DailyTask { get; set; }
    public List<int> ReceivedDaily { get; set; }
    public int[] SlotTime { get; set; }

    /// <summary>
    /// Kept in PlayerPrefs under "Music" with no backing field, so it is not part of the binary
    /// save. It reads 1.0 when unset and writes only when the value changes.
    /// </summary>
    public float musicVolume
    {
        get
        {
            return PlayerPrefs.GetFloat("Music", 1.0f);
        }
        set
        {
            if (musicVolume != value)
            {
                PlayerPrefs.SetFloat("Music", value);
            }
        }
    }

    /// <summary>
    /// Same scheme as musicVolume, under "Sound".
    /// </summary>
    public float soundVolume
    {
        get
        {
            return PlayerPrefs.GetFloat("Sound", 1.0f);
        }
        set
        {
            if (soundVolume != value)
            {
                PlayerPrefs.SetFloat("Sound", value);
            }
        }
    }

    public Dictionary <int, int> LevelScore { get; set; }
    public List<int> NewWeaponUnlockedShow { get; set; }
    public List<int> NewHeroUnlockedShow { get; set; }
    public List<int> WeaponsBuyFlag { get; set; }
    public Dictionary<int, int> WeaponsUpgradesFlag { get; set; }
    public Dictionary<int, int> HerosUpgradesFlag { get; set; }
    public List<int> CharactersBuyFlag { get; set; }

    public int StreetId { get; set; }
    public int LevelId { get; set; }
    public int LevelHeroId { get; set; }

    public int HeroId { get; set; }
    public int HeroLevel { get; set; }
    public BattleWeapon[] Weapons { get; set; }
    public int GrenadesCount { get; set; }
    public int MedicalCount { get; set; }

    /// <summary>
    /// Defaults for a new player. CurrLevel starts at -2, which Load treats as a fresh game.
    /// Weapons 2, 25 and 26 start as bought, but only 26 and 2 fill two of the four Weapons slots,
    /// each with 100 rounds and Util.DefaultAmmoBox.
    /// </summary>
    public GameRunningData()
    {
        LevelId = -1;
        LevelHeroId = 2;    // 等级模式用第1关的角色代替
        LevelScore = new Dictionary<int, int>();
        ReceivedAchievement = new List<int>();
        DailyTask = new Dictionary<int, int>();
        ReceivedDaily = new List<int>();
        AchievementKill = 0;
        AchievementBoss = 0;
        AchievementPlayTime = 0;
        AchievementWeaponUpgrades = 0;
        AchievementHeroUpgrades = 0;

        HeroId = 2;
        MedicalCount = 0;
        GrenadesCount = 0;

        NewWeaponUnlockedShow = new List<int>();
        NewHeroUnlockedShow = new List<int>();

        WeaponsBuyFlag = new List<int>(); 
        WeaponsBuyFlag.Add(2);
        WeaponsBuyFlag.Add(25);
        WeaponsBuyFlag.Add(26);

        WeaponsUpgradesFlag = new Dictionary<int, int>();
        CharactersBuyFlag = new List<int>();
        CharactersBuyFlag.Add(2);
        HerosUpgradesFlag = new Dictionary<int, int>();

        GoldSize = 0;
        GemSize = 0;

        CurrLevel = -2;
        TJLScore = new List<int>();

        TJLSize = 0;
        ShowDailyAwards = 0;
        Last_Award_Which = 0;
        
        Weapons = new BattleWeapon[]
        {
            new BattleWeapon() { WeaponId = 26 , Ammo = 100 , AmmoBox = Util.DefaultAmmoBox},
            new BattleWeapon() { WeaponId = 2 , Ammo = 100 , AmmoBox = Util.DefaultAmmoBox},
            null,
            null
        };

        SlotTime = new int[3];
        isGuide = true;
        FinishedGuideZoneID = new List<int>();

        LuckyGiftIsBuy = false;
        EffectiveUser = false;
        UniquePayingUser = false;
        // Records the local clock at construction as text, in month/day/year 24-hour form.
        m_ServerTime = System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");

        WeaponFragments = new Dictionary<int, Fragment>();
        HeroFragments = new Dictionary<int, Fragment>();

        ADIsBuy = true;


    }

    // 新手引导
     public bool isGuide { get;set; }
     public List<int> FinishedGuideZoneID { get; set; }

    // 是否已经购买大礼包
     public bool LuckyGiftIsBuy { get; set; }
     public bool ADIsBuy { get; set; }

     //是否是有效玩家
     public bool EffectiveUser { get; set; }
     public bool UniquePayingUser { get; set; }

     //记录所有的战斗结果
     public bool LastResult { get; set; }
     public int BuyWeaponID { get; set; }
     public int BuyHeroID { get; set; }
     public Dictionary<int,Fragment> HeroFragments { get; set; }
     public Dictionary<int,Fragment> WeaponFragments { get; set; }
     
    public string m_ServerTime { get; set; }
    /// <summary>
    /// A getter with no backing field, so it always returns 7 and is not stored in the save.
    /// </summary>
    public int SlotUnlock { get { return 7; } }
   
    #region 公共方法
    /// <summary>
    /// Built with constructor defaults on first read. The setter lets callers replace or clear the
    /// singleton.
    /// </summary>
    public static GameRunningData Instance
    {
        get
        {
            if (m_pIns == null)
            {
                if (m_pIns == null)
                {
                    m_pIns = new GameRunningData();
                }
            }

            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }
    //存储数据
    public static void Save()
    {
        // Reads the field rather than Instance, so saving never creates a default object.
        Save<GameRunningData>("GameRunningData", m_pIns);
    }

    public static void Load()
    {
        // An existing singleton, whether loaded or default, wins over the saved copy.
        if (m_pIns != null)
        {
            return;
        }
        // When nothing is saved or decoding fails, the default handed back is m_pIns, which is
        // null at this point.
        m_pIns = Load<GameRunningData>("GameRunningData", m_pIns);

        // Every load resets this key to an empty dictionary.
        Save<Dictionary<int, int>>("LevelTiralRoleCount", new Dictionary<int, int>());

        // Instance builds defaults when nothing was loaded, and those defaults have CurrLevel -2.
        // On a first launch, for example, nothing loads, Instance builds defaults, and -2 < 0. All
        // PlayerPrefs are then deleted, including the key written just above, and the singleton is
        // cleared so the next read rebuilds it.
        if (Instance.CurrLevel < 0)
        {
			// 从头开始玩了，需要删掉以前的数据			
			PlayerPrefs.DeleteAll();
            m_pIns = null;
        }
    }

    /// <summary>
    /// On any exception the error is logged and an empty string is returned, and Save still
    /// encrypts and stores that result.
    /// </summary>
    private static string Serialize<T>(T obj)
    {
        try
        {
            IFormatter serializer = new BinaryFormatter();
            MemoryStream ms = new MemoryStream();
            serializer.Serialize(ms, obj);
            // Rewinds the stream so the whole written buffer can be copied into an array of its
            // length.
            ms.Position = 0;
            byte[] buffer = new byte[ms.Length];
            ms.Read(buffer, 0, buffer.Length);
            ms.Flush();
            ms.Close();
            return System.Convert.ToBase64String(buffer);
        }
        catch (System.Exception e)
        {
            Debug.LogError("Load失败,原因:" + e.Message);
            return string.Empty;
        }
    }

    /// <summary>
    /// A bad Base64 string, a disallowed type or any other exception is logged, and objdef is
    /// returned instead of a partial object.
    /// </summary>
    private static T Deserialize<T>(T objdef, string str)
    {
        T obj = default(T);
        try
        {
            IFormatter serializer = new BinaryFormatter();
            serializer.Binder = new SaveDataBinder();
            byte[] buffer = System.Convert.FromBase64String(str);
            MemoryStream ms = new MemoryStream(buffer);
            obj = (T)serializer.Deserialize(ms);
            ms.Flush();
            ms.Close();
        }
        catch (System.Exception e)
        {
            Debug.LogError("反序列化失败,原因:" + e.Message);
            return objdef;
        }
        return obj;
    }

    // 只允许反序列化存档中存放的类型
    private sealed class SaveDataBinder : SerializationBinder
    {
        /// <summary>
        /// Any type stored in a new saved field must be listed here. Otherwise reading that save
        /// throws, and the caller's default is used.
        /// </summary>
        private static readonly Type[] SavedTypes = { typeof(GameRunningData), typeof(BattleWeapon), typeof(Fragment), typeof(Fragment_Type), typeof(RankBean) };
        /// <summary>
        /// Open generic definitions that are allowed. The last entry is the definition of the
        /// default int comparer's runtime type, which Dictionary&lt;int,int&gt; serializes along
        /// with its entries.
        /// </summary>
        private static readonly Type[] SavedGenericTypes = { typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>), EqualityComparer<int>.Default.GetType().GetGenericTypeDefinition() };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // A name that does not resolve is rejected the same way as a disallowed type.
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
            {
                throw new SerializationException("Type not allowed: " + typeName);
            }
            return type;
        }

        /// <summary>
        /// Arrays are checked by element type, and generics by their definition and by every type
        /// argument. Anything else must be primitive or listed. Dictionary&lt;int,Fragment&gt;
        /// passes, but List&lt;string&gt; fails because string is neither primitive nor listed.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
            {
                return IsAllowed(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                if (Array.IndexOf(SavedGenericTypes, type.GetGenericTypeDefinition()) < 0)
                {
                    return false;
                }
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                    {
                        return false;
                    }
                }
                return true;
            }
            return type.IsPrimitive || Array.IndexOf(SavedTypes, type) >= 0;
        }
    }

    //这里使用整形的有问题,我们就统一存string
    public static void SaveData(string key, string value)
    {
        // Each simple value is stored as DES-encrypted text under its own key. The int and bool
        // overloads end up here.
        PlayerPrefs.SetString(key, PGText.EncryptDES(value, "YOUR_DES_KEY"));
    }

    public static string LoadData(string key, string defaultValue)
    {
        // A missing key and a stored empty string both return defaultValue without decrypting.
        string sData = PlayerPrefs.GetString(key, string.Empty);
        if (string.IsNullOrEmpty(sData))
        {
            return defaultValue;
        }

        return PGText.DecryptDES(sData, "YOUR_DES_KEY");
    }

    //这里使用整形的有问题,我们就统一存string
    public static void SaveData(string key, int value)
    {
        SaveData(key, value.ToString());
    }

    public static int LoadData(string key, int defaultValue)
    {
        int retVal = defaultValue;
        string sData = LoadData(key, string.Empty);
        // Missing text or text that is not an integer yields defaultValue, so "12" gives 12 and
        // "abc" gives the default.
        if (!int.TryParse(sData, out retVal))
        {
            retVal = defaultValue;
        }
        return retVal;
    }

    public static void SaveData(string key, bool value)
    {
        // Stored as the integer 1 or 0.
        SaveData(key, value ? 1 : 0);
    }

    public static bool LoadData(string key, bool defaultValue)
    {
        // Only a stored 1 reads as true, and any other integer reads as false. A missing or
        // unparseable value gives the default.
        int retVal = LoadData(key, defaultValue ? 1 : 0);
        return retVal == 1;
    }

    public static void SaveData<T>(string key, T value)
    {
        // Bools keep the 1/0 form so they round-trip through LoadData<bool>. Other values are
        // stored as Convert.ToString text.
        if (value is bool)
            SaveData(key, (bool)(object)value);
        else
            SaveData(key, Convert.ToString(value));
    }

    public static T LoadData<T>(string key, T defaultValue)
    {
        // Dispatches on the runtime type of defaultValue, so a null string default skips the
        // string branch and reaches ChangeType below.
        if (defaultValue is bool)
            return (T)(object)LoadData(key, (bool)(object)defaultValue);
        if (defaultValue is int)
            return (T)(object)LoadData(key, (int)(object)defaultValue);
        if (defaultValue is string)
            return (T)(object)LoadData(key, defaultValue as string);
        string sData = LoadData(key, string.Empty);
        // Convert.ChangeType throws if the text cannot be converted to T.
        return string.IsNullOrEmpty(sData) ? defaultValue : (T)Convert.ChangeType(sData, typeof(T));
    }

    //存储更复杂的东西，比如List
    public static void Save<T>(string key, T obj)
    {
        // The whole object goes through BinaryFormatter, so reading it back requires every type in
        // it to pass SaveDataBinder.
        string sData = Serialize<T>(obj);        
        PlayerPrefs.SetString(key, PGText.EncryptDES(sData, "YOUR_DES_KEY"));        
    }

    public static T Load<T>(string key, T obj)
    {
        // A missing key returns the caller's obj. Callers pass null here so they can detect absent
        // data.
        string sData = PlayerPrefs.GetString(key);
        if (string.IsNullOrEmpty(sData))
        {
            Debug.Log(key + " data is null!");
            return obj;
        }
        string data = PGText.DecryptDES(sData, "YOUR_DES_KEY");        
        return Deserialize<T>(obj, data);
    }

    public static BattleWeapon LoadWeaponAmmo(int weaponId)
    {
        // Records are matched by original ID, so every ID that GetOriginalID maps to the same
        // value shares one record.
        int originalWeaponId = Util.GetOriginalID(weaponId);
        BattleWeapon weapon = null;
        List<BattleWeapon> allWeaponsAmmo = LoadAllWeaponsAmmo();
        foreach(BattleWeapon w in allWeaponsAmmo)
        {
            if (Util.GetOriginalID(w.WeaponId) == originalWeaponId)
            {
                weapon = w;
                break;
            }
        }

        // With no record, the Ammo comes from AmmoCapacity for the weaponId passed in, but the
        // record is not saved and it keeps the original ID.
        if (weapon == null)
        {
            WeaponData weaponData = DataManager.Weapons.GetObject(weaponId);
            weapon = new BattleWeapon
            {
                AmmoBox = Util.DefaultAmmoBox,
                Ammo = weaponData.AmmoCapacity,
                WeaponId = originalWeaponId
            };
        }
        return weapon;
    }

    public static List<BattleWeapon> LoadAllWeaponsAmmo()
    {
        // The first call seeds one record for each bought weapon and saves the list.
        List<BattleWeapon> allWeaponsAmmo = Load<List<BattleWeapon>>("weaponsAmmo", null);
        if (allWeaponsAmmo == null)
        {
            allWeaponsAmmo = new List<BattleWeapon>();

            foreach (int id in GameRunningData.Instance.WeaponsBuyFlag)
            {
                // Capacity is read for the ID that GetCurrMaxID returns, while the record keeps
                // the bought ID.
                int finalID = Util.GetCurrMaxID(true, id);
                WeaponData weaponData = DataManager.Weapons.GetObject(finalID);
                BattleWeapon weapon = new BattleWeapon
                {
                    AmmoBox = Util.DefaultAmmoBox,
                    Ammo = weaponData.AmmoCapacity,
                    WeaponId = id
                };
                allWeaponsAmmo.Add(weapon);
            }
            
            Save<List<BattleWeapon>>("weaponsAmmo", allWeaponsAmmo);
        }
        return allWeaponsAmmo;
    }

    public static void SaveWeaponAmmo(BattleWeapon _weapon)
    {
        int originalWeaponId = Util.GetOriginalID(_weapon.WeaponId);

        // The check uses the original ID, so any ID that maps to a bought weapon is recorded.
        if (!GameRunningData.Instance.WeaponsBuyFlag.Contains(originalWeaponId))
        {
            return;
        }

        List<BattleWeapon> allWeaponsAmmo = LoadAllWeaponsAmmo();

        // The break is required, because changing the list inside foreach makes the next iteration
        // throw.
        foreach (BattleWeapon w in allWeaponsAmmo)
        {
            if (Util.GetOriginalID(w.WeaponId) == originalWeaponId)
            {
                allWeaponsAmmo.Remove(w);
                break;
            }
        }

        BattleWeapon weapon = new BattleWeapon
        {
            AmmoBox = _weapon.AmmoBox,
            Ammo = _weapon.Ammo,
            WeaponId = originalWeaponId
        };
        // Appended at the end, so saving a weapon moves its record to the last position.
        allWeaponsAmmo.Add(weapon);       

        Save<List<BattleWeapon>>("weaponsAmmo", allWeaponsAmmo);
    }

    public static void SaveAllWeaponsAmmo(List<BattleWeapon> allWeaponsAmmo)
    {
        Save<List<BattleWeapon>>("weaponsAmmo", allWeaponsAmmo);
    }

    public static void SaveTJLTypeCountData(int TJLType, int addCount)
    {
        Dictionary<int, int> TypeCount = GetTJLTypeCountData();
        int count = 0;
        // A known type gets addCount added and is clamped to the range 0 to
        // Util.GetTJLTypeDefaultCount. With a stored 3 and a default of 5, adding -1 gives 2 and
        // adding 4 gives 5. For an unknown type, TryGetValue leaves count at 0, so the type is
        // stored as 0 and addCount is dropped.
        if (TypeCount.TryGetValue(TJLType, out count))
        {
            count = count + addCount;
            count = Mathf.Clamp(count, 0, Util.GetTJLTypeDefaultCount(TJLType));
        }

        TypeCount[TJLType] = count;

        Save<Dictionary<int, int>>("TJLTypeCount", TypeCount);
    }

    public static Dictionary<int, int> GetTJLTypeCountData()
    {
        Dictionary<int, int> TypeCount = Load<Dictionary<int, int>>("TJLTypeCount", null);
        if (TypeCount == null)
        {
            TypeCount = new Dictionary<int, int>();
            // Seeds types 1 through 7 with their default counts.
            for (int i = 1; i < 8; i++)
            {
                TypeCount.Add(i, Util.GetTJLTypeDefaultCount(i));
            }

            Save<Dictionary<int, int>>("TJLTypeCount", TypeCount);
        }
        return TypeCount;
    }

    public static void SaveTJLResetData(int TJLType, int addCount)
    {
        Dictionary<int, int> TypeCount = GetTJLResetData();
        int count = 0;
        if (TypeCount.TryGetValue(TJLType, out count))
        {
            // Not clamped, so totals can go below 0. An unknown type is stored as 0.
            count = count + addCount;
        }

        TypeCount[TJLType] = count;

        Save<Dictionary<int, int>>("TJLReset", TypeCount);
    }

    public static Dictionary<int, int> GetTJLResetData()
    {
        Dictionary<int, int> TypeCount = Load<Dictionary<int, int>>("TJLReset", null);
        if (TypeCount == null)
        {
            TypeCount = new Dictionary<int, int>();
            // Seeds types 1 through 7 at 0.
            for (int i = 1; i < 8; i++)
            {
                TypeCount.Add(i, 0);
            }

            Save<Dictionary<int, int>>("TJLReset", TypeCount);
        }
        return TypeCount;
    }

    public static int GetTJLResetData(int TJLType)
    {
        Dictionary<int, int> TypeCount = GetTJLResetData();
        int count = 0;
        // TryGetValue leaves count at 0 for an unknown type, and that 0 is what gets returned.
        if (TypeCount.TryGetValue(TJLType, out count))
        {
        }
        return count;
    }


    
    #endregion


}
