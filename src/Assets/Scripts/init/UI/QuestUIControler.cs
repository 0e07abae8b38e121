/*
 * Handles the briefing window for normal stages. It fills the shared QuestUI panel and shows a
 * random tip. On accept, it offers an unowned trial role and warns about low fighting power before
 * loading the Battle scene.
 */
using UnityEngine;
using System;
using Broadcast;
using com.P31.GameStudio;
using Object = UnityEngine.Object;

public class QuestUIControler : BaseWin
{
    // # 上一级的父对象
    public GameObject[] m_GiftFlag;

    private LevelData m_LevelData;

    public QuestUI _questUI;

    public UILabel m_Tips;//TIPS

    public void InitData(LevelData levelData)
    {
        gameObject.SetActive(true);
        m_LevelData = levelData;

        _questUI.InitData(m_LevelData);

        // A random entry of TipsText is shown after a colored TIPS prefix.
        m_Tips.text = "[edc02f]TIPS:[-]" + GlobalText.TipsText[UnityEngine.Random.Range(0, GlobalText.TipsText.Length)];

        AudioManager.PlaySound(AudioManager.CloseDoorFilePath, 0.1f);
    }

    /// <summary>
    /// Paired with RemoveListener, which releases the same REFRESH_DAOJU handler.
    /// </summary>
    public override void AddListener()
    {
        base.AddListener();
        BroadcastMsg.Instance.AddListener(MSG_HUD.REFRESH_DAOJU.ToString(), RefreshDaojv);
    }

    public override void RemoveListener()
    {
        base.RemoveListener();
        BroadcastMsg.Instance.ReleaseListener(MSG_HUD.REFRESH_DAOJU.ToString(), RefreshDaojv);
    }

    public void Invoke_QuestClose()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The trial-role offer appears only when the level has a trial role whose original ID is not
    /// in CharactersBuyFlag. Its first callback goes straight into battle, skipping the fighting
    /// check, and its second continues to the fighting check.
    /// </summary>
    public void Invoke_AcceptTask()
    {
        //如果是试玩角色，那么显示试玩角色
        if (m_LevelData.TrialRoleId > 0 && !GameRunningData.Instance.CharactersBuyFlag.Contains(Util.GetOriginalID(m_LevelData.TrialRoleId)))
        {
            DialogUIControl.Instance.ShowTrialNewRole(m_LevelData,
                () =>
                {
                    EnterBattle();
                },
                () =>
                {
                    ShowFightingDialog();
                });
            return;
        }
        ShowFightingDialog();
    }

    /// <summary>
    /// Equips the current hero and its best favourite weapon first. The power warning appears only
    /// when the level's recommended fighting exceeds the player's total. Confirming there enters
    /// battle, and the other choice closes the window.
    /// </summary>
    private void ShowFightingDialog()
    {
        GameRunningData.Instance.LevelHeroId = GameRunningData.Instance.HeroId;
        int mainWeaponTypeId = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
        GameRunningData.Instance.Weapons[0].WeaponId = Util.GetCurrMaxID(true, mainWeaponTypeId);

        if (m_LevelData.RecommendedFighting > FightingControler.GetAllFighting())
        {
            DialogUIControl.Instance.ShowFighting(() =>
            {
                EnterBattle();
            },
             () =>
             {
                 Invoke_QuestClose();
             });
        }
        else
        {
            EnterBattle();
        }
    }

    private void EnterBattle()
    {
        //是真正上场的角色，才算点击开始游戏
        if (m_LevelData.Id > 0)
        {
            CollectInfoManager.OrdinaryEvent("EffectiveUser");
        }

        GameRunningData.Instance.LevelId = m_LevelData.Id;
        CollectInfoManager.LevelStart(GameRunningData.Instance.LevelId.ToString());
        GameRunningData.Instance.LastResult = true;
        GameRunningData.Instance.BuyWeaponID = -2;
        GameRunningData.Instance.BuyHeroID = -2;
        Loading.Instance.ApplicationLoadLevel("Battle", 1);
    }

    private void RefreshDaojv()
    {
        _questUI.RefreshTJLSize();
    }
}
