/*
 * Runs the medal screen, which has two tabs: achievements and dailies. Tab changes come in through
 * the shared MainButton group event and set the static RefreshFlag. Update notices the flag and
 * restarts the InitData coroutine, which rebuilds the active tab's list one row at a time. The
 * corner badges count entries that are ready to claim. They are recalculated whenever the screen
 * is enabled or the currency display is refreshed.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using com.P31.GameStudio;

/// <summary>
/// 功能：成就界面 ；UI:TaskUI 
/// </summary>
public class MedalUIControler : MonoBehaviour
{
    /// <summary>
    /// Singleton handle, assigned in Awake. A later instance replaces the earlier one.
    /// </summary>
    public static MedalUIControler m_pIns;

    /// <summary>
    /// The tab that is currently built. Show methods compare against it to skip rebuilding a tab
    /// that is already showing.
    /// </summary>
    private MedalPanel CurrPanel;

    public UIPanel m_Panel1;
    public UIPanel m_Panel2;

    //角标
    public UILabel m_Button1Point;
    public UILabel m_Button2Point;

    public Transform UIAchievementGridparent;
    public Transform UIGridDailyparent;

    public GameObject DailyEmptyTip;

    private List<AchievementData> _Achievements;
    private List<DailyData> _Dailys;

    public MainButton m_achievementButton;

    /// <summary>
    /// Static, so any code can ask for a rebuild. The request is served on this component's next
    /// Update, and only while the object is active.
    /// </summary>
    public static bool RefreshFlag = false;

    /// <summary>
    /// Hides the screen as soon as it loads and clears any leftover refresh request from a previous
    /// instance.
    /// </summary>
    void Awake()
    {
        m_pIns = this;
        gameObject.SetActive(false);
        RefreshFlag = false;
    }

    void Update()
    {
        // Stopping every coroutine first means at most one InitData is ever filling a grid. A
        // half-finished rebuild is abandoned, not merged with the new one.
        if (RefreshFlag)
        {
            StopAllCoroutines();
            StartCoroutine(InitData());
            RefreshFlag = false;
        }
    }

    void OnEnable()
    {
        // CurrPanel is set to DAILY before the simulated click, so ShowPanelACHIEVEMENT passes its
        // early-return check if that click reaches it.
        CurrPanel = MedalPanel.DAILY;
        RefreshPromptSystem();
        // This subscription is removed in OnDisable, so tab events are handled only while the
        // screen is visible.
        MainButton.OnGroupButtonClick += OnButtonClick;
        m_achievementButton.OnClick();
    }

    void OnDisable()
    {
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    public void OnButtonClick(int Group, int which)
    {
        // Clicks from other button groups share this event and are ignored here.
        if (Group != (int)ButtonGroup.MEDAL_BUTTON) return;
        switch (which)
        {
            case (int)MedalPanelButton.ACHIEVEMENT_BUTTON:
                ShowPanelACHIEVEMENT();
                break;
            case (int)MedalPanelButton.DAILY_BUTTON:
                ShowPanelDAILY();
                break;
        }
    }

    /// <summary>
    /// Clears the grid of the current tab, then adds one pooled row every 0.05 s at y = -110 ×
    /// index. For example, the third row (i = 2) sits at y = -220, and 20 rows take about a second
    /// to appear.
    /// </summary>
    IEnumerator InitData()
    {
        switch (CurrPanel)
        {
            case MedalPanel.ACHIEVEMENT:
                _Achievements = MedalControler.GetAllAchievementDataShouldShow();
                UIAchievementGridparent.DestroyAllChild();
                for (int i = 0; i < _Achievements.Count; i++)
                {
                    Transform _AchievementsItemPrefab = PoolManager.Instance.BorrowResource(PoolManager.AchievementItemFilePath).transform;
                    UIAchievementGridparent.AttachChild(_AchievementsItemPrefab);

                    AchievementItem _AchievementsItem = _AchievementsItemPrefab.GetComponent<AchievementItem>();
                    _AchievementsItem.InitData(_Achievements[i], MedalPanel.ACHIEVEMENT);
                    _AchievementsItem.transform.localPosition = new Vector3(0f, -110f * i, 0f);
                    yield return new WaitForSeconds(0.05f);
                }
                break;
            case MedalPanel.DAILY:
                _Dailys = MedalControler.GetAllDailyDataShouldShow();
                UIGridDailyparent.DestroyAllChild();

                // The empty-state tip appears only when the daily list has no entries.
                DailyEmptyTip.SetActive(_Dailys.Count == 0);
                for (int i = 0; i < _Dailys.Count; i++)
                {
                    // Daily rows reuse the achievement row prefab and its AchievementItem
                    // component. Only the MedalPanel argument tells the row which kind it holds.
                    Transform _AchievementsItemPrefab = PoolManager.Instance.BorrowResource(PoolManager.AchievementItemFilePath).transform;
                    UIGridDailyparent.AttachChild(_AchievementsItemPrefab);

                    AchievementItem _AchievementsItem = _AchievementsItemPrefab.GetComponent<AchievementItem>();
                    _AchievementsItem.InitData(_Dailys[i], MedalPanel.DAILY);

                    _AchievementsItem.transform.localPosition = new Vector3(0f, -110f * i, 0f);
                    yield return new WaitForSeconds(0.05f);
                }
                break;
        }

    }

    /// <summary>
    /// Hides and empties the daily tab, shows the achievement panel, and leaves the actual list
    /// building to the next Update.
    /// </summary>
    public void ShowPanelACHIEVEMENT()
    {
        if (CurrPanel == MedalPanel.ACHIEVEMENT) return;
        HidePanel(MedalPanel.DAILY);
        m_Panel1.gameObject.SetActive(true);
        CurrPanel = MedalPanel.ACHIEVEMENT;
        RefreshFlag = true;
    }

    public void ShowPanelDAILY()
    {
        // The guide UI is turned on so it can try zone 9, and is turned off again when
        // StartGuideZoneByID returns false. This runs even when the daily tab is already showing.
        GuideUIControler.m_pIns.gameObject.SetActive(true);
        if (!GuideUIControler.m_pIns.StartGuideZoneByID(9))
        {
            GuideUIControler.m_pIns.gameObject.SetActive(false);
        }

        if (CurrPanel == MedalPanel.DAILY) return;
        HidePanel(MedalPanel.ACHIEVEMENT);
        m_Panel2.gameObject.SetActive(true);
        CurrPanel = MedalPanel.DAILY;
        RefreshFlag = true;
    }

    /// <summary>
    /// Hiding a tab also destroys its rows, so a later Show always repopulates from fresh data.
    /// </summary>
    private void HidePanel(MedalPanel flag)
    {
        switch (flag)
        {
            case MedalPanel.ACHIEVEMENT:
                m_Panel1.gameObject.SetActive(false);
                UIAchievementGridparent.DestroyAllChild();
                break;
            case MedalPanel.DAILY:
                m_Panel2.gameObject.SetActive(false);
                UIGridDailyparent.DestroyAllChild();
                break;
        }
    }

    #region 引导
    /// <summary>
    /// Same activate-then-try pattern as ShowPanelDAILY, but for guide zone 8.
    /// </summary>
    public void Invoke_ShowMedal()
    {
        GuideUIControler.m_pIns.gameObject.SetActive(true);
        if (!GuideUIControler.m_pIns.StartGuideZoneByID(8))
        {
            GuideUIControler.m_pIns.gameObject.SetActive(false);
        }
    }
    #endregion

    /// <summary>
    /// Updates the main HUD totals, then recounts the claimable badges, since a claim changes both.
    /// </summary>
    public void RefreshGoldAndGem()
    {
        GameUIControler.m_pIns.RefreshGoldAndGem();
        RefreshPromptSystem();
    }

    /// <summary>
    /// Counts entries whose Progress equals RequestFinished in each list. A badge is shown only for
    /// a count above zero. For example, three finished achievements show "3" on the first button.
    /// </summary>
    private void RefreshPromptSystem()
    {
        List<AchievementData> achievements = new List<AchievementData>();
        foreach (AchievementData achievementData in MedalControler.GetAllAchievementDataShouldShow())
        {
            if (achievementData.Progress == (int)AchievementRefreshTag.RequestFinished)
            {
                achievements.Add(achievementData);
            }
        }
        int achievementCount = achievements.Count;

        List<AchievementData> dailys = new List<AchievementData>();
        foreach (AchievementData dailyData in MedalControler.GetAllDailyDataShouldShow())
        {
            if (dailyData.Progress == (int)AchievementRefreshTag.RequestFinished)
            {
                dailys.Add(dailyData);
            }
        }
        int dailyCount = dailys.Count;
        m_Button1Point.gameObject.SetActive(achievementCount > 0);
        m_Button1Point.text = achievementCount.ToString();
        m_Button2Point.gameObject.SetActive(dailyCount > 0);
        m_Button2Point.text = dailyCount.ToString();
    }

}
