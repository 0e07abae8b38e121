/*
 * Handles the difficulty picker for a TJL stage. InitData remembers the stage, works out its type,
 * and simulates a click on the requested difficulty button. The button event then loads the
 * LevelData for that difficulty into the shared QuestUI panel. Accepting uses that LevelData, so a
 * difficulty must have been resolved before Invoke_AcceptTask runs.
 */
using System;
using Broadcast;
using UnityEngine;
using com.P31.GameStudio;
using Object = UnityEngine.Object;

public class QuestTJLUIControler : BaseWin
{
    // # 上一级的父对象
    public Transform[] m_Recommend;

    private LevelData m_LevelData;

    private int m_LevelID;

    public QuestUI _questUI;

    public MainButton[] mbs;
    // Gift角标
    public GameObject[] m_GiftFlag;
    int type;

    #region public method
    /// <summary>
    /// type is the hundreds digit of the level ID: 12345 % 1000 = 345, and 345 / 100 = 3. _Degree
    /// is clamped to 1..3, so the default of -1 opens the first difficulty.
    /// </summary>
    public void InitData(int levelID, int _Degree = -1)
    {
        gameObject.SetActive(true);
        m_LevelID = levelID;
        type = m_LevelID % 1000 / 100;
        _Degree = Mathf.Clamp(_Degree, 1, 3);

        // All three difficulty buttons are re-enabled each time, so mbs needs at least three
        // entries.
        mbs[2].gameObject.SetActive(true);
        mbs[1].gameObject.SetActive(true);
        mbs[0].gameObject.SetActive(true);
        OpenNotByClick(_Degree);
        AudioManager.PlaySound(AudioManager.CloseDoorFilePath, 0.1f);
    }
    #endregion

    /// <summary>
    /// Paired with RemoveListener. The broadcast and the button event must both be released there
    /// to avoid handlers on a closed window.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_TJ_SIZE.ToString(), RefreshTJLSize);
        MainButton.OnGroupButtonClick += OnButtonClick;
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_TJ_SIZE.ToString(), RefreshTJLSize);
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public void OnButtonClick(int Group, int which)
    {
        if (Group != (int)ButtonGroup.TIAOJIAN_BUTTON) return;

        int levelID = 0;

        switch (which)
        {
            case (int)TJLButton.EASY:
                // The last two digits of the ID are replaced by the difficulty. For example, 12345
                // with HARD gives 12300 + 3 = 12303. A button outside the three cases leaves
                // levelID at 0.
                levelID = m_LevelID / 100 * 100 + 1;
                break;
            case (int)TJLButton.NORMAL:
                levelID = m_LevelID / 100 * 100 + 2;
                break;
            case (int)TJLButton.HARD:
                levelID = m_LevelID / 100 * 100 + 3;
                break;
        }
        m_LevelData = DataManager.Levels.GetObject(levelID);
        _questUI.InitData(m_LevelData);
    }

    /// <summary>
    /// Finds the TIAOJIAN button whose ButtonID matches flag, resets its state flags, and clicks
    /// it. That click drives OnButtonClick exactly as a player's tap would.
    /// </summary>
    private void OpenNotByClick(int flag)
    {
        foreach (MainButton _MainButtonItem in mbs)
        {
            if (_MainButtonItem.Group == (int)ButtonGroup.TIAOJIAN_BUTTON)
            {
                if (_MainButtonItem.ButtonID == flag)
                {
                    _MainButtonItem.startsActive = true;
                    _MainButtonItem.mIsActive = false;
                    _MainButtonItem.OnClick();
                    break;
                }
            }
        }
    }

    public void Invoke_QuestClose()
    {
        gameObject.SetActive(false);
    }

    public void Invoke_AcceptTask()
    {
        // The fighting hero becomes the current hero, and slot 0 gets Util.GetCurrMaxID's result
        // for that hero's favourite weapon type.
        GameRunningData.Instance.LevelHeroId = GameRunningData.Instance.HeroId;
        int mainWeaponTypeId = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
        GameRunningData.Instance.Weapons[0].WeaponId = Util.GetCurrMaxID(true, mainWeaponTypeId);

        EnterBattle();
    }

    private void EnterBattle()
    {
        // Records -1 against this stage type's count, then refreshes the map's display of those
        // counts.
        GameRunningData.SaveTJLTypeCountData(type, -1);
        MapUIControler.m_pIns.RefreshTJLSize();
        GameRunningData.Instance.LevelId = m_LevelData.Id;
        CollectInfoManager.LevelStart(GameRunningData.Instance.LevelId.ToString());
        GameRunningData.Instance.LastResult = true;
        // -2 is written to both purchase IDs before loading the Battle scene.
        GameRunningData.Instance.BuyWeaponID = -2;
        GameRunningData.Instance.BuyHeroID = -2;
        Loading.Instance.ApplicationLoadLevel("Battle", 1);
    }

    private void RefreshTJLSize()
    {
        _questUI.RefreshTJLSize();
    }
}
