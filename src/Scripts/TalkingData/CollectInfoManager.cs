/*
 * Reports gameplay and purchase analytics to the TalkingData SDK through one persistent
 * MonoBehaviour. The static instance property creates the manager on first use, and Awake keeps
 * only the first instance alive across scene loads. Each event method checks its string arguments
 * and builds an attribute dictionary of device type, model and identifier plus its own fields. It
 * hands that dictionary to onEvent, which logs it and forwards it only when CheckPlatformIsOK
 * passes. Purchases arrive through PGIAPManager's billing callbacks: BuyStart stores an order ID
 * in shared state, and BuyFinished later reports that ID as a successful charge.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectInfoManager : MonoBehaviour {
	
	/// <summary>
	/// When true, Log writes each message to the Unity console. It is read through instance, so
	/// only the surviving singleton's setting counts.
	/// </summary>
	public bool enableLog;
	/// <summary>
	/// Master switch read by CheckPlatformIsOK. When false, nothing reaches the SDK, and OnGUI
	/// shows a warning box for up to MaxShowTime seconds.
	/// </summary>
	public bool enableTalkingData = true;
	
	/// <summary>
	/// Seconds the warning box has been visible. It is advanced at most once per frame with the
	/// help of lastShowFrame, because OnGUI can run several times in one frame.
	/// </summary>
	float currentShowTime  = 0;
	int lastShowFrame = -1;
	const float MaxShowTime = 30;
	
	/// <summary>
	/// Vertical layout of the warning box, which is drawn at y = TipBar_YPos + TipBar_YDelta, that
	/// is 20 + 30 = 50 pixels.
	/// </summary>
	int TipBar_YPos 	= 20;
	int TipBar_YDelta 	= 30;
	bool TipBar_Show 	= true;
	
	/// <summary>
	/// Order ID created by the latest BuyStart and reused by BuyFinished. A finished purchase is
	/// reported under whatever ID the most recent BuyStart stored.
	/// </summary>
	string OrderID		= string.Empty;
	
	static CollectInfoManager m_pIns = null; 
	public static CollectInfoManager instance
    { 
        get
        {
            // Any static method that reads instance, including Log and CheckPlatformIsOK, creates
            // a new manager GameObject if none exists yet.
            if (m_pIns == null)
            {
               GameObject managerObject = new GameObject("CollectInfoManager"); 
               m_pIns = managerObject.AddComponent<CollectInfoManager>();    
            }
            return m_pIns; 
        }
    }
	
	void Awake()
	{
		// A later copy destroys its own GameObject, so m_pIns keeps pointing at the first
		// instance.
		if (null != m_pIns)
		{
			if(m_pIns != this)
			{
				Destroy(gameObject);
			}
		}
		else 
		{
			m_pIns = this;
			// Keeps the manager and its billing subscriptions alive across scene loads.
			DontDestroyOnLoad(this);
		}
	}
	
	#region MonoBehaviour
	void OnEnable()
	{
		// These subscriptions are paired with the removals in OnDisable, so a disabled or
		// destroyed copy stops receiving billing callbacks.
		PGIAPManager.OnBillingStart += BuyStart;
        PGIAPManager.OnBillingFinished += BuyFinished;
	}
	
	void OnDisable()
	{
		PGIAPManager.OnBillingStart -= BuyStart;
        PGIAPManager.OnBillingFinished -= BuyFinished;
	}
	
	// Use this for initialization
	void Start () {
		InitTalkingData ();
	}
	
	// Update is called once per frame
	void Update () {
		if(!CheckPlatformIsOK())
			return;
	}
	
	void OnGUI()
	{
		if(!TipBar_Show)
			return;
		
		// OnGUI runs for several GUI events in one frame, so the frame check adds Time.deltaTime
		// only once per frame. After more than 30 seconds the box is hidden, and TipBar_Show is
		// never set back to true.
		if(lastShowFrame != Time.frameCount)
		{
			lastShowFrame = Time.frameCount;
			currentShowTime += Time.deltaTime;
		}
		if(currentShowTime > MaxShowTime)
		{
			TipBar_Show = false;
			currentShowTime = 0;
			return;
		}
		
		// The box appears only while enableTalkingData is false, as a visible sign that events are
		// being dropped.
		if(!instance.enableTalkingData)
		{
			GUI.Box ( new Rect( 10, TipBar_YPos + TipBar_YDelta, 200, 25 ), "TalkingData is Close!!!" );
		}
	}
	
	#endregion
	
	
	#region private 
	/// <summary>
	/// Starts the SDK session with the channel from CallJavaManager and registers the device ID as
	/// an anonymous account. It runs on Start and again each time the app resumes from pause.
	/// </summary>
	void InitTalkingData()
	{
		if(!CheckPlatformIsOK())
			return;
		
		string appid = "YOUR_TALKINGDATA_APP_ID";
		
		// Any SDK exception is logged rather than thrown, so a failed start does not break Start
		// or OnApplicationPause.
		try
		{
			TalkingDataGA.OnStart( appid, CallJavaManager.Instance.GetTDAppChannel());
			
			
			TDGAAccount account = TDGAAccount.SetAccount(TalkingDataGA.GetDeviceId()); 
			account.SetAccountType(AccountType.ANONYMOUS);
		}
		catch (System.Exception ex)
		{
			Debug.LogError(ex!=null?ex.Message:"<null>");
		}
	}
	#endregion
	
	#region life
	void OnApplicationPause(bool pause)
	{
		if(!CheckPlatformIsOK())
			return;
		
		// Pausing ends the SDK session and resuming starts a fresh one through InitTalkingData, so
		// sessions follow the time the app is in the foreground.
		if(pause)
		{
			TalkingDataGA.OnEnd();
		}
		else
		{
			InitTalkingData();
		}
	}
	
	void OnApplicationQuit()
	{
		if(!CheckPlatformIsOK())
			return;
		
		// Quitting closes the session the same way pausing does.
		TalkingDataGA.OnEnd();
	}
	#endregion
	
	#region  public
	
	/// <summary>
	/// Joins the arguments with semicolons for logging. A null array gives an empty string, and the
	/// two strings a and b give "a;b".
	/// </summary>
	public static string StringArray2String(string[] strs)
	{
		string strValue = string.Empty;
		
		if (strs != null)
		{
			strValue += string.Join(";", strs);
		}
		
		return strValue;
	}
	
	/// <summary>
	/// Log
	/// </summary>
	/// <param name='logInfo'>
	/// Log info.
	/// </param>
	public static void Log(string logInfo)
	{
		if(instance.enableLog)
		{
			Debug.Log("CollectInfoManager>>>" + logInfo);
		}
	}
	
	
	///event
	/// <summary>
	/// Tjs the level start.
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void LevelStart(params string[] strs)
	{
		// Mission events need at least one string, and only strs[0] is sent as the mission ID;
		// extra strings appear only in the log. The log is written before the platform check, so
		// it also shows in the editor.
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("LevelStart:" + StringArray2String(strs));
		
		if(!CheckPlatformIsOK())
			return;
		
		// LevelComplete and LevelFailed pass the same first string to OnCompleted and OnFailed.
		TDGAMission.OnBegin( strs[ 0 ] );
	}
	
	/// <summary>
	/// Tjs the level complete.
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void LevelComplete(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("LevelComplete:" + StringArray2String(strs));
		
		if(!CheckPlatformIsOK())
			return;
		
		TDGAMission.OnCompleted( strs[ 0 ] );
	}
	
	/// <summary>
	/// Tjs the level failed.
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void LevelFailed(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("LevelFailed:" + StringArray2String(strs));
		
		if(!CheckPlatformIsOK())
			return;
		
		// The failure is reported with an empty reason string.
		TDGAMission.OnFailed(strs[0], string.Empty);
	}
	
	
	/// <summary>
	/// Tasks the success.
	/// </summary>
	/// <param name='taskId'>
	/// Task identifier.
	/// </param>
	public static void TaskSuccess(string taskId)
	{
		// Unlike the params-based methods, this method checks no arguments. A null taskId still
		// becomes an empty FinishTaskId value, because it is concatenated with string.Empty.
		Log("TaskSuccess:" + taskId);
			
		Dictionary<string, string> dics = new Dictionary<string, string>();
		
		// Every custom event starts with these three device attributes, and the same block repeats
		// in each event method below.
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("FinishTaskId", string.Empty + taskId);
			
		onEvent("TaskSuccess",dics);
	}
	
	
	/// <summary>
	/// Achievements the success.
	/// </summary>
	/// <param name='achievementId'>
	/// Achievemnt identifier.
	/// </param>
	public static void AchievementSuccess(string achievementId)
	{
		Log("AchievementSuccess:" + achievementId);
			
		Dictionary<string, string> dics = new Dictionary<string, string>();
		
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("FinishAchievementId", string.Empty + achievementId);
		
		onEvent("AchievementSuccess",dics);
	}

    /// <summary>
	/// 排行榜Achievements
	/// </summary>
	/// <param name='achievementId'>
	/// Taskachievemnt identifier.
	/// </param>
	public static void RankAchievementSuccess(string achievementId)
    {
        // Sends the same FinishAchievementId attribute as AchievementSuccess, but under its own
        // event ID.
        Log("RankAchievementSuccess:" + achievementId);

        Dictionary<string, string> dics = new Dictionary<string, string>();

        dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
        dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
        dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);

        dics.Add("FinishAchievementId", string.Empty + achievementId);

        onEvent("RankAchievementSuccess", dics);
    }

    /// <summary>
    /// 世界Boss收集金币
    /// </summary>
    public static void WorldBossGetGold(string levelID, int stage)
    {
        Log("WorldBossGetGold:" + levelID + " stage:" + stage);

        Dictionary<string, string> dics = new Dictionary<string, string>();

        dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
        dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
        dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);

        // The stage number is appended after a fixed "_0", so stage 3 gives WorldBOSSGold_03 and
        // stage 12 gives WorldBOSSGold_012.
        dics.Add("stage", "WorldBOSSGold_0" + stage);

        // The event ID varies with levelID, so each level is a separate event.
        onEvent("WorldBossGetGold_" + levelID, dics);
    }

	/// <summary>
	/// Dailys the success.
	/// </summary>
	/// <param name='dailyId'>
	/// Daily identifier.
	/// </param>
	public static void DailySuccess(string dailyId)
	{
		Log("DailySuccess:" + dailyId);
			
		Dictionary<string, string> dics = new Dictionary<string, string>();
		
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("FinishDailyId", string.Empty + dailyId);
			
		onEvent("DailySuccess",dics);
	}

    /// <summary>
    /// 排行Dailys
    /// </summary>
    /// <param name='dailyId'>
    /// Daily identifier.
    /// </param>
    public static void RankGlorySuccess(string dailyId)
    {
        // Reuses the FinishDailyId key of DailySuccess under the event ID RankGlorySuccess.
        Log("RankGlorySuccess:" + dailyId);

        Dictionary<string, string> dics = new Dictionary<string, string>();

        dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
        dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
        dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);

        dics.Add("FinishDailyId", string.Empty + dailyId);

        onEvent("RankGlorySuccess", dics);
    }
	
	/// <summary>
	/// 武器升级成功
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// weaponName, weaponLevel;
	/// </param>
	public static void WeaponUpgradeSuccess(params string[] strs)
	{
		// Needs at least two strings, weapon name then level. A call with only ("Gun") fails the
		// check and is dropped silently, before anything is logged.
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		Log("WeaponUpgradeSuccess:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("WeaponName", strs[0]);
		dics.Add("WeaponLevel", strs[1]);
		
		onEvent("WeaponUpgradeSuccess",dics);
	}
	
	/// <summary>
	/// 角色升级成功
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// roleName, roleLevel;
	/// </param>
	public static void RoleUpgradeSuccess(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		Log("RoleUpgradeSuccess:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("RoleName", strs[0]);
		dics.Add("RoleLevel", strs[1]);
		
		onEvent("RoleUpgradeSuccess",dics);
	}
	
	/// <summary>
	/// Mech升级成功
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// MechName, mechLevel;
	/// </param>
	public static void MechUpgradeSuccess(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		Log("MechUpgradeSuccess:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("MechName", strs[0]);
		dics.Add("MechLevel", strs[1]);
		
		onEvent("MechUpgradeSuccess",dics);
	}
	
	/// <summary>
	/// 使用Mech
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// MechName, mechLevel;
	/// </param>
	public static void UseMech(params string[] strs)
	{
		// Sends the same MechName and MechLevel keys as MechUpgradeSuccess, under a different
		// event ID.
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		Log("UseMech:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("MechName", strs[0]);
		dics.Add("MechLevel", strs[1]);
		
		onEvent("UseMech",dics);
	}
	
	/// <summary>
	/// 武器解锁成功
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void UnlockWeaponSuccess(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("UnlockWeaponSuccess:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("WeaponName", strs[0]);
		
		onEvent("UnlockWeaponSuccess",dics);
	}
	
	/// <summary>
	/// 角色解锁成功
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void UnlockRoleSuccess(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("UnlockRoleSuccess:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("RoleName", strs[0]);
		
		onEvent("UnlockRoleSuccess",dics);
	}
	
	/// <summary>
	/// Mech解锁成功
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void UnlockMechSuccess(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("UnlockMechSuccess:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("MechName", strs[0]);
		
		onEvent("UnlockMechSuccess",dics);
	}
	
	
	/// <summary>
	/// 武器被解锁时，收集数据
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void CollectUnlockWeapon(params string[] strs)
	{
		// Unlike UnlockWeaponSuccess, the first string is sent under the key WeaponId rather than
		// WeaponName.
		if(!CheckPlatAndStr(strs, 1))
			return;

		Log("CollectUnlockWeapon:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("WeaponId", strs[0]);
		
		onEvent("CollectUnlockWeapon",dics);
	}
	
	/// <summary>
	/// 角色被解锁时，收集数据
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void CollectUnlockRole(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;

		Log("CollectUnlockRole:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		dics.Add("RoleId", strs[0]);
		
		onEvent("CollectUnlockRole",dics);
	}
	
	/// <summary>
	/// 购买武器配件
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void BuyWeaponPart(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		Log("BuyWeaponPart:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		dics.Add("WeaponName", strs[0]);
		dics.Add("WeaponPartId", strs[1]);
		
		onEvent("BuyWeaponPart",dics);
	}
	
	/// <summary>
	/// 购买角色DNA
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void BuyRoleDNA(params string[] strs)
	{
		// Three strings are required, in the order role name, DNA ID, DNA count. The count is
		// passed on as text and is not parsed.
		if(!CheckPlatAndStr(strs, 3))
			return;
		
		Log("BuyRoleDNA:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
	
		dics.Add("RoleName", strs[0]);
		dics.Add("RoleDNAId", strs[1]);
		dics.Add("RoleDNACount", strs[2]);
		
		onEvent("BuyRoleDNA",dics);
	}
	
		/// <summary>
	/// 获得武器配件
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void GetWeaponPart(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 2))
			return;
		
		Log("GetWeaponPart:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		dics.Add("WeaponName", strs[0]);
		dics.Add("WeaponPartId", strs[1]);
		
		onEvent("GetWeaponPart",dics);
	}
	
	/// <summary>
	/// 获得角色DNA
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void GetRoleDNA(params string[] strs)
	{
		// Uses the same three-string layout as BuyRoleDNA, under the event ID GetRoleDNA.
		if(!CheckPlatAndStr(strs, 3))
			return;
		
		Log("GetRoleDNA:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
	
		dics.Add("RoleName", strs[0]);
		dics.Add("RoleDNAId", strs[1]);
		dics.Add("RoleDNACount", strs[2]);
		
		onEvent("GetRoleDNA",dics);
	}
	
	/// <summary>
	/// 购买角色成功
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void BuyRoleSuccess(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("BuyRoleSuccess:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
	
		dics.Add("RoleName", strs[0]);
		
		onEvent("BuyRoleSuccess",dics);
	}
	
	/// <summary>
	/// 购买Mech成功
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void BuyMechSuccess(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("BuyMechSuccess:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
	
		dics.Add("MechName", strs[0]);
		
		onEvent("BuyMechSuccess",dics);
	}
	
	/// <summary>
	/// 购买武器成功
	/// </summary>
	/// <param name='strs'>
	/// Strs.
	/// </param>
	public static void BuyWeaponSuccess(params string[] strs)
	{
		if(!CheckPlatAndStr(strs, 1))
			return;
		
		Log("BuyWeaponSuccess:" + StringArray2String(strs));
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
	
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
	
		dics.Add("WeaponName", strs[0]);
		
		onEvent("BuyWeaponSuccess",dics);
	}
		
	/// <summary>
	/// Ends the slot success.
	/// </summary>
	/// <param name='key'>
	/// Event identifier.
	/// </param>
	public static void EndSlotComplete(string key, string levelid)
	{
		// The caller's key becomes the event ID. A null or empty key still produces this log line,
		// but onEvent then drops the event.
		Log("EndSlotComplete:" + key + " levelid:" + levelid);
			
		Dictionary<string, string> dics = new Dictionary<string, string>();
		
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);	
		
		dics.Add("LevelID", levelid);
			
		onEvent(key,dics);			
	}

	public static void BuyAmmoSuccess(string weaponID)
	{
		Log("BuyAmmoSuccess:" + weaponID);
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
		
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);	
		
		dics.Add("WeaponID", weaponID);
			
		onEvent("BuyAmmoSuccess",dics);			
	}

	public static void SlotComplete(string key, string slotId)
	{
		// As in EndSlotComplete, key is the event ID and only the SlotID attribute varies.
		Log(key + " .slotId:" + slotId);
		
		Dictionary<string, string> dics = new Dictionary<string, string>();
		
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);	
		
		dics.Add("SlotID", slotId);
			
		onEvent(key,dics);		
	}
	
	/// <summary>
	/// 关卡完成某事件，每个等级只上传一次
	/// </summary>
	public static void OrdinaryEvent(string eventId, bool isOnce = false)
	{
		// With isOnce, the PlayerPrefs key "OrdinaryEvent" plus eventId marks the event as sent,
		// and the default -1 means it was never sent. The mark is written before onEvent runs, so
		// a call made while the platform check fails still uses up the single send.
		if (isOnce)
		{
			if (PlayerPrefs.GetInt("OrdinaryEvent" + eventId, -1) == -1)
			{
				PlayerPrefs.SetInt("OrdinaryEvent" + eventId, 1);
			}
			else
			{
				return;
			}
		}

		Log(eventId);

		Dictionary<string, string> dics = new Dictionary<string, string>();

		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		
		onEvent(eventId,dics);
	}


    /// <summary>
    /// 记录点击礼包按钮
    /// </summary>
    public static void Click_GiftIAP(params string[] strs)
    {
        if (!CheckPlatAndStr(strs, 1))
            return;

        Log("Click_GiftIAP:" + StringArray2String(strs));

        Dictionary<string, string> dics = new Dictionary<string, string>();

        dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
        dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
        dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);

        dics.Add("GiftName", strs[0]);

        onEvent("Click_GiftIAP", dics);
    }

    /// <summary>
    /// 记录完成购买礼包
    /// </summary>
    public static void Finish_GiftIAP(params string[] strs)
    {
        if (!CheckPlatAndStr(strs, 1))
            return;

        Log("Finish_GiftIAP:" + StringArray2String(strs));

        Dictionary<string, string> dics = new Dictionary<string, string>();

        dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
        dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
        dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);

        dics.Add("GiftName", strs[0]);

        onEvent("Finish_GiftIAP", dics);
    }

	#endregion
	
	#region private
	/// <summary>
	/// Returns false for a null array or one shorter than Length; with the default 0, only null is
	/// rejected. It checks only the array, and the platform is checked later in onEvent or by the
	/// caller.
	/// </summary>
	static bool CheckPlatAndStr(string[] strs, int Length = 0)
	{
		if(null == strs || strs.Length < Length)
			return false;
		
		return true;
	}
	
	#endregion
	
	#region iap
	/// <summary>
	/// 购买点击
	/// </summary>
	/// <param name='_item'>
	/// Item.
	/// </param>
	public void BuyStart(BuyData _item)
	{
		// _item must not be null, because its ToString, Name2 and Price are read before any check.
		Log("BuyStart:" + _item.ToString());
			
		Dictionary<string, string> dics = new Dictionary<string, string>();
		
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		dics.Add("ItemName", _item.Name2);
		dics.Add("Price", _item.Price.ToString());
			
		onEvent("Defined_ClickIAP",dics);
		
		
		// A new order ID is stored even when the platform check below fails, so BuyFinished
		// reports the ID of the latest BuyStart.
		OrderID = CreateOrderID();
		
		if(!CheckPlatformIsOK())
			return;
		
		TDGAVirtualCurrency.OnChargeRequest( OrderID,	//订单ID
				 _item.Name2,								//女王头像碎片10个
				 _item.Price,							//7.99 CNY = 7.99f，最大999999
				 "CNY",									//币种
				 0, 									//一次性物品不用设置该值
				 "ObvaVik");								//支付渠道

	}
	
	/// <summary>
	/// Creates the order identifier.
	/// </summary>
	/// <returns>
	/// The order identifier.
	/// </returns>
	public string CreateOrderID()
	{
		// The format is a 14-digit local timestamp, an underscore, and a random integer from 100
		// to 999999, because the int overload of Random.Range excludes its upper bound. Two orders
		// in the same second differ only in the random part.
		return string.Empty + System.DateTime.Now.ToString("yyyyMMddHHmmss") + "_" + UnityEngine.Random.Range(100, 1000000);
	}
	
	
	/// <summary>
	/// Called from BuyFinished when a purchase fails. The billing code is recorded as FailCode.
	/// </summary>
	public void BuyFailed(BuyData _item, string ret)
	{
		Log("BuyFailed:" + _item.ToString());
			
		Dictionary<string, string> dics = new Dictionary<string, string>();
		
		dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		dics.Add("ItemName", _item.Name2);
		dics.Add("Price", _item.Price.ToString());
		dics.Add("FailCode", ret);
			
		onEvent("Defined_FailedIAP",dics);
	}
	
	public void BuyFinished(BuyData _item, bool success, string code)
	{
		// A failed purchase goes to BuyFailed and skips both the paying-user flag and the
		// charge-success report.
		if(!success)
		{
			BuyFailed(_item, code);
			return;
		}
		
		// The UniquePayingUser flag in PlayerPrefs makes this event fire only on the first
		// successful purchase stored on the device. Later successes go straight to the finish
		// event.
		if(PlayerPrefs.GetInt("UniquePayingUser", -1) == -1)
		{
			PlayerPrefs.SetInt("UniquePayingUser", 1);
			Log("UniquePayingUser:");
			
			Dictionary<string, string> dics = new Dictionary<string, string>();
			
			dics.Add("DeviceType", string.Empty + SystemInfo.deviceType);
			dics.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
			dics.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
			dics.Add("IAP", "Test");
				
			onEvent("UniquePayingUser",dics);
		}
		
		
		Dictionary<string, string> dics2 = new Dictionary<string, string>();
		dics2.Add("DeviceType", string.Empty + SystemInfo.deviceType);
		dics2.Add("DeviceModel", string.Empty + SystemInfo.deviceModel);
		dics2.Add("DeviceID", string.Empty + SystemInfo.deviceUniqueIdentifier);
		dics2.Add("ItemName", _item.Name2);
		dics2.Add("Price", _item.Price.ToString());
			
		onEvent("Defined_FinishIAP",dics2);
		
		
		if(!CheckPlatformIsOK())
		{
			return;
		}
		
		// The charge success is matched to its request by OrderID, so this step relies on BuyStart
		// having run for the same purchase. Otherwise OrderID is still empty or holds an earlier
		// order's ID.
		TDGAVirtualCurrency.OnChargeSuccess( OrderID );
	}
	#endregion
	

	#region TalkingDataUnity3dSDK

    public static void onEvent(string eventId, Dictionary<string, string> attributes)
    {
        // Null or empty event IDs and missing attributes are dropped before anything is logged.
        if (string.IsNullOrEmpty(eventId) || null == attributes)
            return;

        // string.Join formats each key-value pair with its ToString, giving entries like
        // [DeviceType, Handheld].
        Log("onEvent:" + eventId + ", attributes:" + string.Join(", ", attributes));

        if (!CheckPlatformIsOK())
            return;

        TalkingDataGA.OnEvent(eventId, attributes);
    }

	/// <summary>
	/// Returns true only when enableTalkingData is set and the app runs on Android. Every SDK call
	/// in this class is guarded by it, so in the editor and on other platforms events are only
	/// logged.
	/// </summary>
	public static bool CheckPlatformIsOK()
	{
		if(!instance.enableTalkingData)
			return false;
		
		if( RuntimePlatform.Android == Application.platform)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	#endregion
}
