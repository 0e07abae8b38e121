/*
 * Runs the main game menu screen: on load it lays out the side buttons, plays menu music, handles
 * daily resets and picks at most one of several start-up popups. Awake sets the static m_pIns
 * instance and the button layout, then Start runs the daily check, the tutorial guide and the
 * fallback popups. While the object is enabled, OnButtonClick listens to the MainButton group
 * event and slides one panel from m_PanelMap into view, tracking it in activeT and lastWhich.
 * RefreshGoldAndGem saves game data and recomputes the badge counts shown on the menu buttons.
 * Invoke_LevelBack uses lastWhich to decide between returning to panel 0 and leaving for the
 * MainMenu scene.
 */
using System.Collections.Generic;
using System.Collections;
using System;
using UnityEngine;

public class GameUIControler : MonoBehaviour
{
    /// <summary>
    /// Static handle to the live instance, set in Awake; SetTitle checks it for null before use.
    /// </summary>
    public static GameUIControler m_pIns;

    public GameObject m_PanelDailyAwards;
    public GameObject m_PanelGuide;
    public ShopUIControler m_ShopUIControler;
    public QuestUIControler m_QuestUIControler;
    public QuestTJLUIControler m_QuestTJLUIControler;

    public PriceIcon m_Price;
    public UILabel m_Day;
    public UILabel m_Fighting;
    public UILabel m_MedalPrompt;
    public UILabel m_WeaponPrompt;
    public UILabel m_HeroPrompt;
    public UILabel m_MechPrompt;
    public UILabel m_SoltPrompt;
    public UILabel m_GiftPrompt;

    public Dictionary<int, LevelData> streetActive = new Dictionary<int,LevelData>();

    public Transform[] m_PanelMap;
    public Transform[] m_Buttons;                   

    public ProbablyDisplayIcon m_Beginner;
    public ProbablyDisplayIcon m_BattleIcon;
    public ProbablyDisplayIcon m_WeekendIcon;


    /// <summary>
    /// Panel currently slid into view by OnButtonClick; null until the first click.
    /// </summary>
    Transform activeT = null;                         

    /// <summary>
    /// Index of the panel last opened; -1 means none yet, so the first click on any index,
    /// including 0, is handled.
    /// </summary>
    int lastWhich = -1;

    void Awake()
    {
        // Time.timeScale persists across scene loads, so it is reset to 1 here.
        Time.timeScale = 1;
        m_pIns = this;

        // Button 3 is placed only when SlotDeclaration is 1, and button 4 only when CurrLevel is
        // at least 7; hidden buttons are parked off screen at (-10000, 10000).
        bool higher = GameRunningData.Instance.CurrLevel >= 7;

        // With five buttons the spacing is 74 units (156 down to -140), with four it is 98 (155
        // down to -139), and with three it is 100 (130 down to -70).
        if (PGIAPManager.sharedInstance != null && PGIAPManager.sharedInstance.SlotDeclaration == 1)
        {
            if (higher)
            {
                m_Buttons[0].localPosition = new Vector3(-6, 156);
                m_Buttons[1].localPosition = new Vector3(-6, 82);
                m_Buttons[2].localPosition = new Vector3(-6, 8);
                m_Buttons[3].localPosition = new Vector3(-6, -66);
                m_Buttons[4].localPosition = new Vector3(-6, -140);

            }
            else
            {
                m_Buttons[0].localPosition = new Vector3(-6, 155);
                m_Buttons[1].localPosition = new Vector3(-6, 57);
                m_Buttons[2].localPosition = new Vector3(-6, -41);
                m_Buttons[3].localPosition = new Vector3(-6, -139);
                m_Buttons[4].localPosition = new Vector3(-10000, 10000);

            }

        }
        else
        {
            if (higher)
            {
                m_Buttons[0].localPosition = new Vector3(-6, 155);
                m_Buttons[1].localPosition = new Vector3(-6, 57);
                m_Buttons[2].localPosition = new Vector3(-6, -41);
                m_Buttons[4].localPosition = new Vector3(-6, -139);
                m_Buttons[3].localPosition = new Vector3(-10000, 10000);
            }
            else
            {
                m_Buttons[0].localPosition = new Vector3(-6, 130);
                m_Buttons[1].localPosition = new Vector3(-6, 30);
                m_Buttons[2].localPosition = new Vector3(-6, -70);
                m_Buttons[3].localPosition = new Vector3(-10000, 10000);
                m_Buttons[4].localPosition = new Vector3(-10000, 10000);
            }
        }


    }

    void Start()
    {


        AudioManager.Instance.PlayMusic(AudioManager.MenuBgMusicFilePath, 0);

        // Runs before the guide and popup checks, so DailyAwardsHasReceived is already reset for a
        // new day when Start tests it below.
        Invoke_DailyAwards();
        RefreshGiftButton();

        // Set when a guide or guide dialog started; it decides whether the other start-up popups
        // are skipped.
        bool show = false;

        // guide
        switch (GameRunningData.Instance.CurrLevel)
        {
            // 第一次游戏
            case -1:
                // Zone 1 is taken out of FinishedGuideZoneID before it is started for a first-time
                // player.
                GameRunningData.Instance.FinishedGuideZoneID.Remove(1);
                show = GuideUIControler.m_pIns.StartGuideZoneByID(1);
                break;
            // 解锁金币模式1
            case 0:
                show = GuideUIControler.m_pIns.StartGuideZoneByID(92);
                break;
            // 解锁生命模式
            case 1:
                show = GuideUIControler.m_pIns.StartGuideZoneByID(3);
                break;
            // 解锁金币模式2
            case 3:
                show = GuideUIControler.m_pIns.StartGuideZoneByID(93);
                break;
            case 4:
                show = GuideUIControler.m_pIns.StartGuideZoneByID(23);
                break;
            case 5:
                if (!Util.IsHaveWeapon(11))
                {
                    show = GuideUIControler.m_pIns.StartGuideZoneByID(96);
                }

                break;
            // 解锁商店老虎机
            case 7:
                if (PGIAPManager.sharedInstance != null && PGIAPManager.sharedInstance.SlotDeclaration == 1)
                    show = GuideUIControler.m_pIns.StartGuideZoneByID(10);
                break;
            case 9:
                show = GuideUIControler.m_pIns.StartGuideZoneByID(94);

                // When guide 94 does not start, guide 26 is tried, but only when the current level
                // record exists and has Type 2.
                LevelData level = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
                if (!show)
                {
                    if (level != null && level.Type == 2)
                    {
                        show = GuideUIControler.m_pIns.StartGuideZoneByID(26);
                    }

                }
                break;
            default:

                // The saved "ShowGuide" level makes each unlock message appear once per level
                // reached. For example, with 6 saved and CurrLevel 8, 8 is saved and the seven
                // level thresholds are compared; a later visit at level 8 skips all of them. Only
                // the first matching threshold shows a dialog.
                if (GameRunningData.LoadData("ShowGuide", 0) < GameRunningData.Instance.CurrLevel)
                {
                    GameRunningData.SaveData("ShowGuide", GameRunningData.Instance.CurrLevel);

                    // 2星
                    if (GameRunningData.Instance.CurrLevel == DataManager.Levels.GetObject(1000102).OpenLevel)
                    {
                        show = true;
                        DialogUIControl.Instance.ShowGuide("开启2星金币关卡");
                    }
                    // 3星
                    else if (GameRunningData.Instance.CurrLevel == DataManager.Levels.GetObject(1000103).OpenLevel)
                    {
                        show = true;
                        DialogUIControl.Instance.ShowGuide("开启3星金币关卡");
                    }
                    // 2星
                    else if (GameRunningData.Instance.CurrLevel == DataManager.Levels.GetObject(1000202).OpenLevel)
                    {
                        show = true;
                        DialogUIControl.Instance.ShowGuide("开启2星机甲关卡");
                    }
                    // 3星
                    else if (GameRunningData.Instance.CurrLevel == DataManager.Levels.GetObject(1000203).OpenLevel)
                    {
                        show = true;
                        DialogUIControl.Instance.ShowGuide("开启3星机甲关卡");
                    }
                    else if (GameRunningData.Instance.CurrLevel == DataManager.Levels.GetObject(1000301).OpenLevel)
                    {
                        show = true;
                        DialogUIControl.Instance.ShowGuide("开启武器碎片模式");
                    }
                    // 2星
                    else if (GameRunningData.Instance.CurrLevel == DataManager.Levels.GetObject(1000302).OpenLevel)
                    {
                        show = true;
                        DialogUIControl.Instance.ShowGuide("开启2星武器碎片关卡");
                    }
                    // 3星
                    else if (GameRunningData.Instance.CurrLevel == DataManager.Levels.GetObject(1000303).OpenLevel)
                    {
                        show = true;
                        DialogUIControl.Instance.ShowGuide("开启3星武器碎片关卡");
                    }
                }

                break;
        }


        // When a guide started, the task UI is closed so it does not overlap the guide. Otherwise
        // at most one of daily awards, weapon unlock or hero unlock is shown, each returning
        // early.
        if (show)
        {
            if (TaskUIController.m_pIns != null)
            {
                TaskUIController.m_pIns.OnCloseClick();

            }

        }
        else
        {
            m_PanelGuide.SetActive(false);
            if (!GameRunningData.Instance.DailyAwardsHasReceived)
            {
                OpenDailyAwards();
                return;
            }

            // Only weapons with Id below 100 and a nonzero UnlockLevel equal to the current level
            // qualify; the first match in data order is used.
            WeaponData weaponData = null;
            foreach (WeaponData data in DataManager.Weapons.Objects)
            {
                if (data.Id < 100 && data.UnlockLevel != 0 && data.UnlockLevel == GameRunningData.Instance.CurrLevel)
                {
                    weaponData = data;
                    break;
                }
            }
            // NewWeaponUnlockedShow records the Id once shown, so the dialog appears once per
            // weapon, and never for a weapon the player already has.
            if (weaponData != null && !GameRunningData.Instance.NewWeaponUnlockedShow.Contains(weaponData.Id) && !Util.IsHaveWeapon(weaponData.Id))
            {
                DialogUIControl.Instance.ShowWeaponDialog(GlobalText.DialogTitleTip, GlobalText.New_Weapon_Unlocked, weaponData.Id,
                    new EventDelegate(this, "UnlockWeaponClick"));
                GameRunningData.Instance.NewWeaponUnlockedShow.Add(weaponData.Id);
                return;
            }

            HeroData heroData = null;
            foreach (HeroData data in DataManager.Heroes.Objects)
            {
                if (data.Id < 100 && data.UnlockLevel != 0 && data.UnlockLevel == GameRunningData.Instance.CurrLevel)
                {
                    heroData = data;
                    break;
                }
            }
            // Same once-only rule as for weapons, using NewHeroUnlockedShow and skipping heroes or
            // mechs already owned.
            if (heroData != null && !GameRunningData.Instance.NewHeroUnlockedShow.Contains(heroData.Id) && !Util.IsHaveHeroOrMech(heroData.Id))
            {
                DialogUIControl.Instance.ShowWeaponDialog(GlobalText.DialogTitleTip, GlobalText.New_Hero_Unlocked, heroData.Id,
                    new EventDelegate(this, "UnlockHeroClick"), null, false);
                GameRunningData.Instance.NewHeroUnlockedShow.Add(heroData.Id);
                return;
            }

            // This notice and the gift popup below can both run in the same Start. A bought hero
            // takes precedence over a bought weapon.
            if (!GameRunningData.Instance.LastResult)
            {
                if (GameRunningData.Instance.BuyHeroID != -1)
                {
                    DialogUIControl.Instance.ShowWeaponDialog(GlobalText.DialogTitleTip, GlobalText.New_Hero_Selected, GameRunningData.Instance.BuyHeroID, null, null, false);
                }
                else if (GameRunningData.Instance.BuyWeaponID != -1)
                {
                    DialogUIControl.Instance.ShowWeaponDialog(GlobalText.DialogTitleTip, GlobalText.New_Weapon_Equiped, GameRunningData.Instance.BuyWeaponID);
                }
            }

            if (PGIAPManager.sharedInstance != null && PGIAPManager.sharedInstance.ShowOpenGift == 1)
            {
                // Each Random.value call is a separate draw. The first branch has odd 0.5, the
                // second 0.5 × 0.5 = 0.25, and each of the last two 0.125.
                if (UnityEngine.Random.value < 0.5f)
                {
                    if (!GameRunningData.Instance.LuckyGiftIsBuy)
                    {
                        GiftUIControl.Instance.ShowXINSHOU();
                    }
                    else if (PGIAPManager.sharedInstance != null && PGIAPManager.sharedInstance.WeekendDeclaration == 1)
                    {
                        //周末
                        if (GameRunningData.LoadData("Weekend", string.Empty).Equals(string.Empty))
                        {
                            GiftUIControl.Instance.ShowZHOUMO();
                        }
                    }
                }
                else if (UnityEngine.Random.value < 0.5f)
                {
                    GiftData giftData = DataManager.GiftDatas.GetObject(15);
                    // Gift record 15 is offered only when its Gift2ExtraData is not yet in
                    // CharactersBuyFlag.
                    if (!GameRunningData.Instance.CharactersBuyFlag.Contains(giftData.Gift2ExtraData))
                    {
                        GiftUIControl.Instance.ShowJUESE(giftData);
                    }
                }
                else
                {
                    if (UnityEngine.Random.value < 0.5f)
                    {
                        GiftUIControl.Instance.ShowDAOJV();
                    }
                    else
                    {
                        GiftUIControl.Instance.ShowSHUJIA();
                    }
                }
            }
        }


    }

    /// <summary>
    /// Init on m_Beginner decides which timed gift is set up. When it returns true the beginner
    /// timer is restarted once it has run out; otherwise the battle gift icon is set up and its
    /// timer restarted instead. The weekend icon and timer are handled on their own, whatever the
    /// first result.
    /// </summary>
    public void RefreshGiftButton()
    {
        //限时2
        if (m_Beginner.Init())
        {
            if (GiftTimeCount.GetBeginnerTime() <= 0)
            {
                GiftTimeCount.ResetBeginnerTime();
            }
        }
            //限时1
        else
        {
            m_BattleIcon.Init();
            if (GiftTimeCount.GetBattleGiftTime() <= 0)
            {
                GiftTimeCount.ResetBattleGiftTime();
            }
        }
        //初始开始时间
        if (m_WeekendIcon.Init())
        {
            if (GiftTimeCount.GetWeekendTime() <= 0)
            {
                GiftTimeCount.ResetWeekendTime();
            }
        }
    }

    public void OpenDailyAwards()
    {
        m_PanelDailyAwards.SetActive(true);
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps a disabled menu from receiving group
    /// clicks and stops a second subscription on re-enable. Badge counts are refreshed each time
    /// the menu is enabled.
    /// </summary>
    void OnEnable()
    {
        RefreshGoldAndGem();
        MainButton.OnGroupButtonClick += OnButtonClick;
    }

    void OnDisable()
    {
        MainButton.OnGroupButtonClick -= OnButtonClick;
    }

    /// <summary>
    /// Only group 0 is handled, and a click on the panel already open is ignored. The previous
    /// panel is parked at x = -1000 and deactivated. The new one tweens from x = -1000 to 0 over
    /// 0.4 s.
    /// </summary>
    public void OnButtonClick(int Group, int which)
    {
        if (Group != 0)
            return;

        if (lastWhich == which) return;

        if (activeT != null)
        {
            activeT.localPosition = new Vector3(-1000, 0);
            activeT.gameObject.SetActive(false);
        }

        activeT = m_PanelMap[which];
        lastWhich = which;
        activeT.localPosition = new Vector3(-1000, 0);
        activeT.gameObject.SetActive(true);
        TweenPosition tp = activeT.GetComponent<TweenPosition>();
        tp.ResetToBeginning();
        tp.enabled = true;
        tp.from = new Vector3(-1000, 0, 0);
        tp.to = Vector3.zero;
        tp.duration = 0.4f;
        tp.delay = 0f;
        // The old finish callbacks are cleared so repeated opens of the same panel do not stack
        // callbacks. The closure captures which, so the title matches the panel that was opened.
        tp.onFinished.Clear();
        tp.AddOnFinished((EventDelegate.Callback)delegate()
        {
            switch (which)
            {
                case 0:
                    MapUIControler.m_pIns.RefreshZoneName();
                    break;
                case 1:
                    SetTitle(GlobalText.Medal);
                    break;
                case 2:
                    SetTitle(GlobalText.Gift);
                    // Opening panel 2 marks the player as EffectiveUser and hides m_GiftPrompt.
                    // RefreshPromptSystem shows that badge only while EffectiveUser is false.
                    if (!GameRunningData.Instance.EffectiveUser)
                    {
                        GameRunningData.Instance.EffectiveUser = true;
                        m_GiftPrompt.gameObject.SetActive(false);
                    }
                    break;
                case 3:
                    SetTitle(GlobalText.Slot);
                    break;
                case 4:
                    SetTitle(GlobalText.Rank);
                    break;
            }

        });
    }

    /// <summary>
    /// Called by name through the EventDelegate built in Start, so renaming the method breaks that
    /// link. It opens the shop on the first weapon, in data order, whose UnlockLevel equals the
    /// current level.
    /// </summary>
    private void UnlockWeaponClick()
    {
        WeaponData weaponData = null;
        foreach (WeaponData data in DataManager.Weapons.Objects)
        {
            if (data.UnlockLevel == GameRunningData.Instance.CurrLevel)
            {
                weaponData = data;
                break;
            }
        }

        m_ShopUIControler.InvokeOpenShopToWeapon(weaponData.Id);
    }


    /// <summary>
    /// Also bound by name from Start. DisplayIndex is 1-based and selCharacterId is 0-based: a base
    /// hero with DisplayIndex 3 selects entry 2 before the hero shop opens.
    /// </summary>
    private void UnlockHeroClick()
    {
        HeroData heroData = null;
        foreach (HeroData data in DataManager.Heroes.Objects)
        {
            if (data.UnlockLevel == GameRunningData.Instance.CurrLevel)
            {
                heroData = data;
                break;
            }
        }

        int originalID = Util.GetOriginalID(heroData.Id);
        HeroData currHero = DataManager.Heroes.GetObject(originalID);
        int index = currHero.DisplayIndex;

        PanelHeroControler.selCharacterId = index - 1;
        m_ShopUIControler.InvokeOpenToHero();
    }


    /// <summary>
    /// Recomputes every badge on the menu buttons. The medal badge counts achievements plus daily
    /// entries whose Progress equals RequestFinished; for example 2 and 1 show "3", and 0 hides it.
    /// </summary>
    private void RefreshPromptSystem()
    {
        //						PanelMedal
        List<AchievementData> achievementList = new List<AchievementData>();
        foreach (AchievementData data in MedalControler.GetAllAchievementDataShouldShow())
        {
            if (data.Progress == (int)(AchievementRefreshTag.RequestFinished))
            {
                achievementList.Add(data);
            }
        }
        int achievementTaskCount = achievementList.Count;

        //						Daily
        List<AchievementData> dailyList = new List<AchievementData>();
        foreach (DailyData data in MedalControler.GetAllDailyDataShouldShow())
        {
            if (data.Progress == (int)(AchievementRefreshTag.RequestFinished))
            {
                dailyList.Add(data);
            }
        }
        int dailyCount = dailyList.Count;

        m_MedalPrompt.gameObject.SetActive((achievementTaskCount + dailyCount) > 0);
        m_MedalPrompt.text = (achievementTaskCount + dailyCount).ToString();

        //						Solt
        int freeSlotCount = 0;
        // A slot is free when its SlotTime plus freeTime is not after the current server time in
        // seconds. For example, 1000 + 600 - 1700 = -100 counts as free, and SlotTime is then
        // zeroed.
        for (int i = 0; i < 3; i++)
        {
            long time = (GameRunningData.Instance.SlotTime[i] + SlotUIControler.freeTime[i]) - (ServerTime.Instance.GetTime().currenttimemillis() / 1000);
            if (time <= 0)
            {
                GameRunningData.Instance.SlotTime[i] = 0;
                freeSlotCount++;
            }
        }
        // Below the OpenLevel of the SlotUnlock level the slot badge stays hidden whatever the
        // free count.
        if (GameRunningData.Instance.CurrLevel < DataManager.Levels.GetObject(GameRunningData.Instance.SlotUnlock).OpenLevel)
            m_SoltPrompt.gameObject.SetActive(false);
        else
        {
            m_SoltPrompt.gameObject.SetActive(freeSlotCount > 0);
            m_SoltPrompt.text = freeSlotCount.ToString();
        }

        //邮件
        m_GiftPrompt.gameObject.SetActive(!GameRunningData.Instance.EffectiveUser);

        // The weapon, hero and mech badges use the shop panels' prompt counts, each read twice:
        // once for visibility and once for the text.
        m_WeaponPrompt.gameObject.SetActive(m_ShopUIControler.m_PanelWeapon.GetPromptCount() > 0);
        m_WeaponPrompt.text = m_ShopUIControler.m_PanelWeapon.GetPromptCount().ToString();

        m_HeroPrompt.gameObject.SetActive(m_ShopUIControler.m_PanelHero.GetPromptCount() > 0);
        m_HeroPrompt.text = m_ShopUIControler.m_PanelHero.GetPromptCount().ToString();

        m_MechPrompt.gameObject.SetActive(m_ShopUIControler.m_PanelMech.GetPromptCount() > 0);
        m_MechPrompt.text = m_ShopUIControler.m_PanelMech.GetPromptCount().ToString();

    }

    /// <summary>
    /// Updates the price display and saves GameRunningData before refreshing the fighting value and
    /// all badges; OnEnable calls it on every enable.
    /// </summary>
    public void RefreshGoldAndGem()
    {
        m_Price.UpdatePrice();
        GameRunningData.Save();

        RefreshFighting();
        RefreshPromptSystem();
    }

    public void RefreshFighting()
    {
        m_Fighting.text = FightingControler.GetAllFighting().ToString();
    }

    public void Invoke_DailyAwards()
    {
        // The daily reset runs only when the stored ShowDailyAwards is smaller than the current
        // value. Because the current value is stored afterwards every time, a repeat call with the
        // same value resets nothing.
        int time = Util.GetCurrentTime();
        if (GameRunningData.Instance.ShowDailyAwards < time)
        {
            GameRunningData.Instance.DailyAwardsHasReceived = false;
            MedalControler.RefreshDailyData();
            // The reset grants the TJL item via GetItem(TJL, 0, 3), clears "TJLReset", and sets
            // the rank, glory-received and current-glory keys to their new-day values.
            Util.GetItem(Item_Type.TJL, 0, 3);
            GameRunningData.Save<Dictionary<int, int>>("TJLReset", null);
            GameRunningData.SaveData("RankRefresh", true);
            GameRunningData.SaveData("GloryIsRecived", false);
            GameRunningData.SaveData("CurrGloryID", -2);
        }
        GameRunningData.Instance.ShowDailyAwards = time;
    }

    /// <summary>
    /// Saves the game before the MainMenu scene load is requested.
    /// </summary>
    IEnumerator BackToMainMenu()
    {
        AudioManager.PlaySound(AudioManager.BackFilePath, 0.1f);
        GameRunningData.Save();
        Loading.Instance.ApplicationLoadLevel("MainMenu", 1);
        yield return new WaitForSeconds(.2f);
    }

    /// <summary>
    /// When any panel other than 0 is open, or none yet (lastWhich -1), this clicks button 0, which
    /// reaches OnButtonClick through the group event. Only from panel 0 does it leave the scene.
    /// </summary>
    public void Invoke_LevelBack()
    {
        if (lastWhich != 0)
        {
            m_Buttons[0].GetComponent<MainButton>().OnClick();
        }
        else
        {
            StartCoroutine(BackToMainMenu());
        }
    }

    /// <summary>
    /// Static so other screens can set the header text; does nothing when no instance exists.
    /// </summary>
    public static void SetTitle(string title)
    {
        if (m_pIns != null)
        {
            m_pIns.m_Day.text = title;
        }

    }

    /// <summary>
    /// Random.Range with ints excludes the upper bound, so each listed choice is equally likely:
    /// 1/2 each below level 4, and 1/3 each from level 4. Each choice hides both quest panels
    /// before opening the shop page.
    /// </summary>
    public void InvokeOpenRandom()
    {
        List<int> list = new List<int>();
        list.Add(2);
        list.Add(3);

        if (GameRunningData.Instance.CurrLevel >= 4)
        {
            list.Add(4);

        }

        int index = list[UnityEngine.Random.Range(0, list.Count)];

        switch (index)
        {
            case 2:
                m_QuestUIControler.gameObject.SetActive(false);
                m_QuestTJLUIControler.gameObject.SetActive(false);

                m_ShopUIControler.InvokeOpenToHero();
                break;
            case 3:
                m_QuestUIControler.gameObject.SetActive(false);
                m_QuestTJLUIControler.gameObject.SetActive(false);

                m_ShopUIControler.InvokeOpenShop();
                break;
            case 4:
                m_QuestUIControler.gameObject.SetActive(false);
                m_QuestTJLUIControler.gameObject.SetActive(false);

                m_ShopUIControler.InvokeOpenToMech();
                break;
        }
    }

}
