/*
 * Fills the shared stage-briefing panel from a LevelData: rewards, lock state, objective text,
 * thumbnail, score targets, fighting power and an optional boss preview. Reward rows are looked up
 * twice, once for gold and gems and once for fragments, with different matching rules per level
 * type. Many label fields are optional and are only touched when assigned. The boss preview is
 * spawned one second later through Invoke.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuestUI : MonoBehaviour
{
    //Text
    public UILabel m_GoldText;
    public UILabel m_GemText;
    public UILabel m_Title;
    public UILabel m_Quest_Objective_Target;

    public Transform m_ThumbParent;
    public Transform m_BossParent;

    private LevelData m_LevelData;

    public UILabel m_HP;
    public UILabel m_HIT;
    public UILabel m_TIME;

    public BuyItem m_MedicalCount;
    public BuyItem m_GrenadesCount;
    public UILabel m_TJLTargetTip;
    public LootFragmentUI lootFragmentUI;
    //出战力
    public UILabel m_Fighting;
    public UILabel m_curFighting;
    public Transform m_Tishi;
    //金币、签到挑战关卡奖励展示
    public Transform levelTypeReward;
    //当前已得奖励进度
    public UISlider goldLevel_uiSlider;
    //当前已得奖励进度值 带📈动画
    public UILabel goldLevel_curReward;
    //当前已得奖励进度值
    public UILabel goldLevel_curReward1;
    //最大奖励值 带📈动画
    public UILabel goldLevel_maxReward;
    //最大奖励值
    public UILabel goldLevel_maxReward1;
    ZombieData bossZombieData;
    //TJL
    public GameObject m_TJL_Lock;
    public GameObject m_TJL_Accept;
    public UILabel m_TJL_LockTip;
    public UILabel m_TJL_LockTip2;
    /// <summary>
    /// Type 2 levels take the first reward row with their ID. Other levels take the row with Score
    /// 0, which is the lowest reward tier.
    /// </summary>
    public void InitData(LevelData levelData)
    {
        m_LevelData = levelData;
        LevelRewardData levelRewardData;
        if (m_LevelData.Type == 2)
        {
            //脚本关卡
            levelRewardData = null;
            foreach (LevelRewardData tem in DataManager.LevelRewads.Objects)
            {
                if (tem.LevelId == m_LevelData.Id)
                {
                    levelRewardData = tem;
                    break;
                }
            }
            //锁
            if (m_TJL_Lock != null)
            {
                // The level is locked while its OpenLevel is above the player's CurrLevel. Both
                // tip labels then name the ZoneId_Index of that unlocking level.
                if (levelData.OpenLevel > GameRunningData.Instance.CurrLevel)
                {
                    m_TJL_Lock.SetActive(true);
                    m_TJL_Accept.SetActive(false);
                    m_TJL_LockTip.text = string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(levelData.OpenLevel).ZoneId_Index);
                    m_TJL_LockTip2.text = string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(levelData.OpenLevel).ZoneId_Index);
                }
                else
                {
                    m_TJL_Lock.SetActive(false);
                    m_TJL_Accept.SetActive(true);
                }
            }
        }
        else
        {
            //非脚本关卡
            levelRewardData = null;
            //奖励保存最低档的值，若需要额外的奖励，则用这里的值与玩家当前值比较（如果无过最低档则优先读入无过奖励
            foreach (LevelRewardData tem in DataManager.LevelRewads.Objects)
            {
                if (tem.LevelId == m_LevelData.Id && tem.Score == 0)
                {
                    levelRewardData = tem;
                    break;
                }
            }
        }
        #region 金币、转转盘、签到关卡奖励UI各自的改动
        if (levelTypeReward != null)
        {
            // Gold levels (Util.GetTJLType == 1) show the saved gold record for this level against
            // the reward row's gold. A level with no saved entry counts as 0.
            if (Util.GetTJLType(m_LevelData.Id) == 1)
            {
                //显示金币关
                levelTypeReward.SetChildActive("GoldLevel");
                //得到已保存金币记录
                Dictionary<int, int> save_gold_record = GameRunningData.Load<Dictionary<int, int>>("GoldLevel_Record", null);
                if (save_gold_record == null)
                {
                    save_gold_record = new Dictionary<int, int>();
                }
                int goldRecord;
                if (save_gold_record.TryGetValue(levelData.Id, out goldRecord))
                {
                    //do nothing
                }
                else
                {
                    goldRecord = 0;
                }
                if (goldLevel_curReward != null)
                {
                    //动画
                    goldLevel_curReward.text = goldRecord.ToString();
                }

                if (goldLevel_curReward1 != null)
                    goldLevel_curReward1.text = goldRecord.ToString();

                if (goldLevel_maxReward != null)
                    goldLevel_maxReward.text = levelRewardData.Gold.ToString();

                if (goldLevel_maxReward1 != null)
                    goldLevel_maxReward1.text = levelRewardData.Gold.ToString();

                // The slider shows the record as a fraction of the reward. For example, 300 of
                // 1200 gives 0.25.
                if (goldLevel_uiSlider != null)
                    goldLevel_uiSlider.value = goldRecord / (float)levelRewardData.Gold;
            }
            else
            {
                levelTypeReward.SetChildActive("Other");
            }
        }
        #endregion
        m_GoldText.text = levelRewardData.Gold.ToString();
        m_GemText.text = levelRewardData.Gem.ToString();
        // With no gem reward, the gem label is hidden and the fragment display shifts left to x 43
        // into its place. Otherwise it sits at x 143.
        if (levelRewardData.Gem == 0)
        {
            m_GemText.gameObject.SetActive(false);
            lootFragmentUI.transform.localPosition = new Vector3(43, -117, 0);
        }
        else
        {
            m_GemText.gameObject.SetActive(true);
            lootFragmentUI.transform.localPosition = new Vector3(143, -117, 0);
            // The ISGET marker under the gem label means the gems are already earned. For type 1
            // this is judged by ID against CurrLevel, for others by membership in TJLScore.
            if (m_LevelData.Type == 1)
            {
                m_GemText.transform.FindChild("ISGET").gameObject.SetActive(m_LevelData.Id <= GameRunningData.Instance.CurrLevel);
            }
            else
            {
                if (GameRunningData.Instance.TJLScore.Contains(m_LevelData.Id))
                {
                    m_GemText.transform.FindChild("ISGET").gameObject.SetActive(true);
                }
                else
                {
                    m_GemText.transform.FindChild("ISGET").gameObject.SetActive(false);
                }
            }
        }

        #region 碎片
        // Fragments use a second lookup. Non-type-2 levels take the Score 3 row here, so fragment
        // loot can differ from the gold and gem row above.
        levelRewardData = null;
        if (m_LevelData.Type == 2)
        {
            //脚本关卡
            levelRewardData = null;
            foreach (LevelRewardData tem in DataManager.LevelRewads.Objects)
            {
                if (tem.LevelId == m_LevelData.Id)
                {
                    levelRewardData = tem;
                    break;
                }
            }
        }
        else
        {
            //非脚本关卡
            levelRewardData = null;
            foreach (LevelRewardData tem in DataManager.LevelRewads.Objects)
            {
                if (tem.LevelId == m_LevelData.Id && tem.Score == 3)
                {
                    levelRewardData = tem;
                    break;
                }
            }
        }
        lootFragmentUI.Show(
            levelRewardData.LootHeroFragment, -1,
        levelRewardData.LootWeaponFragment, -1,
         levelRewardData.LootMechFragment, -1);
        #endregion

        // The objective template comes from QuestText by objective type. When no template exists,
        // a bare "{0}" shows the target as it is.
        string tempStr = "{0}";
        if (!GlobalText.QuestText.TryGetValue(m_LevelData.QuestObjectiveType, out tempStr))
            tempStr = "{0}";

        string questType = m_LevelData.QuestObjectiveType;
        string target = m_LevelData.QuestObjectiveTarget.ToString();
        string[] temp = target.Split(',');
        // Only the last comma-separated item of the target is kept. For example, "5,10,20" becomes
        // "20".
        target = temp[temp.Length - 1];
        if (questType.Equals("Escape"))
        {
            target = m_LevelData.QuestObjectiveParam.ToString();
        }
        else if (questType.Equals("Boss"))
        {
            int zID = 0;
            // The objective parameter is parsed as a zombie ID. An unparsable value leaves zID at
            // 0.
            int.TryParse(m_LevelData.QuestObjectiveParam, out zID);
            bossZombieData = DataManager.Zombies.GetObject(zID);
            if (bossZombieData != null)
            {
                target = bossZombieData.Name;
                // The preview is skipped inside the Battle scene. CancelInvoke ensures that
                // repeated InitData calls within a second queue only one AddBoss.
                if (!(Application.loadedLevelName.Equals("Battle")))
                {
                    CancelInvoke("AddBoss");
                    Invoke("AddBoss", 1.0f);
                }
            }
            else
            {
                target = "Boss";
            }
        }
        else
        {
            if (m_BossParent != null)
                m_BossParent.gameObject.SetActive(false);
            bossZombieData = null;
        }

        // Type 2 levels show MissionTips in place of the formatted objective.
        if (m_LevelData.Type == 2)
        {
            if (m_Quest_Objective_Target != null)
                m_Quest_Objective_Target.text = m_LevelData.MissionTips;
        }
        else
        {
            if (m_Quest_Objective_Target != null)
                m_Quest_Objective_Target.text = string.Format(tempStr, target);
        }
        if (m_Title != null)
            m_Title.text = m_LevelData.FullStreetName;

        // Old thumbnail and boss children are cleared here. The new boss is only attached later,
        // by the delayed AddBoss.
        if (m_ThumbParent != null)
            m_ThumbParent.DestroyAllChild();
        if (m_BossParent != null)
            m_BossParent.DestroyAllChild();
        // Picks Thumb1 or Thumb2 with equal odds from the folder of the street's original ID.
        string thumPath = "Prefab/Scene/" + Util.GetOriginalID(m_LevelData.StreetId) + (Random.value >= 0.5f ? "/Thumb1" : "/Thumb2");
        if (m_ThumbParent != null)
        {
            Transform thumb = PoolManager.Instance.BorrowResource(thumPath).transform;
            m_ThumbParent.AttachChild(thumb);
            thumb.localPosition = Vector3.zero;
            thumb.localRotation = Quaternion.identity;
            thumb.localScale = Vector3.one;

            thumb.GetComponent<UI2DSprite>().depth = 5;
        }

        if (m_HP != null)
            m_HP.text = Util.ToPercentage(m_LevelData.ScoreLife);
        if (m_HIT != null)
            m_HIT.text = Util.ToPercentage(m_LevelData.ScoreHitRate);
        if (m_TIME != null)
        {
            m_TIME.text = Util.ToTimeMinutes(m_LevelData.ScoreTime);
        }
        RefreshTJLSize();
        if (m_Fighting != null)
            m_Fighting.text = m_LevelData.RecommendedFighting.ToString();
        if (m_curFighting != null)
            m_curFighting.text = FightingControler.GetAllFighting().ToString();

        if (m_TJLTargetTip != null)
            m_TJLTargetTip.text = m_LevelData.MissionTips;

        if (m_Tishi != null)
        {
            // Fighting power counts as enough when the recommendation is at or below the player's
            // total. When it falls short, the current-power label runs its color tween, starting
            // from white.
            bool isEnough = m_LevelData.RecommendedFighting <= FightingControler.GetAllFighting();
            m_Tishi.SetChildActive(isEnough ? "Enough" : "NotEnough");
            m_curFighting.color = Color.white;
            m_curFighting.GetComponent<TweenColor>().enabled = !isEnough;
        }
    }

    /// <summary>
    /// Refreshes the medical-kit and grenade counters. This is also called from outside whenever
    /// item counts change.
    /// </summary>
    public void RefreshTJLSize()
    {
        if (m_MedicalCount != null)
            m_MedicalCount.RefreshUI();
        if (m_GrenadesCount != null)
            m_GrenadesCount.RefreshUI();
    }

    /// <summary>
    /// Spawns the boss prefab at one fifth of its scale, with its updates switched off. Sprites on
    /// the "Characters" sorting layer move to "UI" at order 21, so the boss draws inside the
    /// briefing panel and not in the game world.
    /// </summary>
    public void AddBoss()
    {
        if (bossZombieData != null && m_BossParent != null)
        {
            m_BossParent.gameObject.SetActive(true);
            Transform boss = PoolManager.Instance.BorrowResource(bossZombieData.PrefabPath).transform;
            m_BossParent.AttachChild(boss);
            boss.localRotation = Quaternion.identity;
            boss.localScale = boss.localScale * 0.2f;
            boss.localPosition = Vector3.zero;
            Zombie zombieObj = boss.GetComponent<Zombie>();
            zombieObj.id = bossZombieData.Id;
            zombieObj.ignoreUpdate = true;
            zombieObj.Init();
            SpriteRenderer[] layers = boss.GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in layers)
            {
                if (sr.sortingLayerName.Equals("Characters"))
                {
                    sr.sortingLayerName = "UI";
                    sr.sortingOrder = 21;
                }
            }
        }
    }
}
