/*
 * World map controller with two modes, the street map (level type 1) and the TJL map (level type
 * 2). Init computes each mode's highest reachable zone and primes currZoneID and currZoneIDTemp in
 * reverse, because ChangeTJL swaps them and flips isTJLFlag before building the view.
 * InitLevelData rebuilds a zone by spawning pooled markers under StreetRoot and calling
 * RefreshZoneName for the title and background. Left and right buttons step through zones 1 to
 * MaxZone.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MapUIControler : MonoBehaviour {
	public static MapUIControler m_pIns;

	public int currZoneID = -1;
	private int currZoneIDTemp = -1;
	
	public Transform BG;
	
    public Transform TJLOnlyRoot;
    public Transform MapOnlyRoot;
    public Transform StreetRoot;
	public Transform Tips;
	public Transform TJLTips;
	
	public bool isTJLFlag = false;
	
	private int MaxZone = 0;
	private int MapMaxZone = 0;
	private int TJLMaxZone = 0;
	
    public GameObject leftButton;
    public GameObject rightButton;
    public GameObject Lock;
    public GameObject TJLLock;
    public GameObject TJLunLock;

    public TaskButton taskButton;

	private List<int> levelsID = new List<int>();

	private void Awake() 
	{
		m_pIns = this;
		currZoneID = -1;
		currZoneIDTemp = -1;
		// The TJL lock shows below CurrLevel 4, while Lock and OnClickChangeTJL use CurrLevel 9.
		if(GameRunningData.Instance.CurrLevel < 4) {
			TJLLock.SetActive(true);
			TJLunLock.SetActive(false);
		}
		else {
			TJLLock.SetActive(false);
			TJLunLock.SetActive(true);
		}
		Lock.SetActive(GameRunningData.Instance.CurrLevel < 9);
	}

    void Start()
    {
		Init();

		// Start and OnEnable both reopen an unsubmitted task, but only when no guide is running.
		if (GuideUIControler.m_pIns.currGuide == null) {
			Task task = TaskControler.LoadTask();
			if (task.taskStatus == Task.TaskStatus.UnSubmit) {
				TaskUIController.m_pIns.Invoke_OpenTask_GoNext(false);
			}
		}
	}

	void OnEnable()
	{
		if (GuideUIControler.m_pIns.currGuide == null) {
			Task task = TaskControler.LoadTask();
			if (task.taskStatus == Task.TaskStatus.UnSubmit) {
				TaskUIController.m_pIns.Invoke_OpenTask_GoNext(false);
			}
		}
	}

	void OnDisable()
	{
		if(TaskUIController.m_pIns != null) {
			TaskUIController.m_pIns.OnCloseClick();
		}
	}

	// 获得所有可展示的关卡
	public void Init()
	{
        // The street map's zone limit comes from the next level's zone, falling back to the
        // current level when there is no next one.
        LevelData ld = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel + 1);
        if (ld == null) {
            ld = DataManager.Levels.GetObject(GameRunningData.Instance.CurrLevel);
        }
		MapMaxZone = ld.ZoneId;
		
		TJLMaxZone = 0;
		List<LevelData> tempList = new List<LevelData>();
		foreach(LevelData data in DataManager.Levels.Objects) {
			if(data.Type == 2) {
				tempList.Add(data);
			}
		}
		// The TJL limit is the highest zone among type-2 levels whose OpenLevel is at most
		// CurrLevel, capped at 2.
		foreach(LevelData data in tempList) {
			if(data.OpenLevel > GameRunningData.Instance.CurrLevel)
				continue;

			if(TJLMaxZone < data.ZoneId) {
				TJLMaxZone = data.ZoneId;
			}
		}
		if(TJLMaxZone > 2) {
			TJLMaxZone = 2;
		}
		
		LevelData lastLevelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
		// Values are stored opposite to the wanted mode. After a TJL level, isTJLFlag is false and
		// currZoneIDTemp holds TJLMaxZone, so ChangeTJL below opens the TJL map at its top zone.
		// Otherwise it opens the street map at MapMaxZone.
		if(lastLevelData != null && lastLevelData.Type == 2) {
            isTJLFlag = false;
			currZoneIDTemp = TJLMaxZone;
			currZoneID = MapMaxZone;
		}
		else { //1,-1
			isTJLFlag = true;
			currZoneID = TJLMaxZone;
			currZoneIDTemp = MapMaxZone;
		}
		ChangeTJL();
        taskButton.Show();
    }
    
    public void InitLevelData(int ZoneId) {
        List<LevelData> tempList = new List<LevelData>();
        foreach(LevelData data in DataManager.Levels.Objects) {
			if(data.Type == (isTJLFlag ? 2 : 1) && data.ZoneId == ZoneId) {
                tempList.Add(data);
			}
		}
		StreetRoot.DestroyAllChild();
		if(isTJLFlag) {
			TJLTips.SetChildActive(currZoneID.ToString());
		}
		else {
			Tips.SetChildActive(currZoneID.ToString());
		}

		RefreshZoneName();
		
    	string targetEffectFilePath = null;
        if(isTJLFlag) {
		   targetEffectFilePath = PoolManager.TJL_TargetEffectFilePath;
        }
        else {
		   targetEffectFilePath = PoolManager.Map_TargetEffectFilePath;
        }
		
		levelsID.Clear();
        foreach(LevelData data in tempList) {
			int type = Util.GetTJLType(data.Id);
			if(isTJLFlag) {
				// In TJL mode only the first level of each GetTJLType value gets a marker.
				if(levelsID.Contains(type)) {
					continue;
				}
				levelsID.Add(type);
			}
            
			Transform TargetEffectT =(PoolManager.Instance.BorrowResource(targetEffectFilePath)).transform;
			// TJL markers are named by Id / 100, e.g. level 1203 becomes "12"; street markers use
			// the full id.
			TargetEffectT.name = isTJLFlag ? (data.Id / 100).ToString() : data.Id.ToString();
			StreetRoot.AttachChild(TargetEffectT.transform);
			TargetEffectT.localPosition = new Vector3(data.StreetLocX,data.StreetLocY);
			if(isTJLFlag) {
				TargetEffectT.GetComponent<StreetItem_TJL>().Init(type);
			}
			else {
				TargetEffectT.GetComponent<StreetItem>().Init(data.Id);
			}
		}
	}
	
	public void RefreshZoneName()
	{
		// -1 means no zone has been chosen yet, so nothing is drawn.
		if(currZoneID == -1) {
			return;
		}

        LevelData street = null;
        foreach(LevelData data in DataManager.Levels.Objects) {
			if(data.ZoneId == currZoneID) {
				// The first level matching this zone and mode supplies the zone name.
				if(data.Type == (isTJLFlag ? 2 : 1)) {
					street = data;
					break;
				}
			}
		}
        string bgFilePath = string.Empty;
        if(isTJLFlag) {
            TJLOnlyRoot.FindChild("Title").GetComponent<UILabel>().text = street.ZoneName;
			GameUIControler.SetTitle(GlobalText.TJL);
            // The background prefab path ends with the zone id, e.g. zone 3 on the street map
            // loads "Prefab/Scene/Map/map3".
            bgFilePath = "Prefab/Scene/Map/TJLBG" + currZoneID;
        }
        else {
			GameUIControler.SetTitle(street.ZoneName);
            bgFilePath = "Prefab/Scene/Map/map" + currZoneID;
        }
		BG.DestroyAllChild();
		Transform bgT =(PoolManager.Instance.BorrowResource(bgFilePath)).transform;
		BG.AttachChild(bgT.transform);
		bgT.localPosition = Vector3.zero;
	}
	
	public void LeftOnClick() {
		currZoneID--;
		LeftRightRefresh();
		InitLevelData(currZoneID);
	}
	
	public void RightOnClick() {
		currZoneID++;
		LeftRightRefresh();
		InitLevelData(currZoneID);
	}
	
	/// <summary>
	/// The right button shows below MaxZone and the left button above zone 1.
	/// </summary>
	private void LeftRightRefresh() {
		rightButton.SetActive(currZoneID < MaxZone);
		leftButton.SetActive(currZoneID > 1);
	}
	
	public void OnClickChangeTJL() {
		if(GameRunningData.Instance.CurrLevel < 9) {
			SimpleDialog.Instance.ShowTips(GlobalText.TJLTips);
		}
		else {
			ChangeTJL();
		}
	}
	
	private void ChangeTJL() {
		// Swaps in the zone remembered for the other mode, so each mode keeps its own zone across
		// toggles.
		int temp = currZoneIDTemp;
		currZoneIDTemp = currZoneID;
		currZoneID = temp;
		
		isTJLFlag = !isTJLFlag;
        TJLOnlyRoot.gameObject.SetActive(isTJLFlag);
        MapOnlyRoot.gameObject.SetActive(!isTJLFlag);

		if(isTJLFlag) {
			MaxZone = TJLMaxZone;
			// Entering TJL mode with no remembered zone starts at zone 1.
			if(currZoneID == -1) {
				currZoneID = 1;
			}
			RefreshTJLSize();
		}
		else {
			MaxZone = MapMaxZone;
            // Switching to the street map resets LevelId to 1.
            GameRunningData.Instance.LevelId = 1;
        }

		if(currZoneID <= 1) {
			leftButton.SetActive(false);
        }
        else {
			leftButton.SetActive(true);
        }
		if(currZoneID >= MaxZone) {
			rightButton.SetActive(false);
		}
		else {
			rightButton.SetActive(true);
		}
		InitLevelData(currZoneID);
        taskButton.Show();
    }

	public void RefreshTJLSize() 
	{
		Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_TJ_SIZE.ToString());
	}
	
	public void ShowTJLGuiZe() 
	{
		DialogUIControl.Instance.ShowGuiZe();
	}
}
