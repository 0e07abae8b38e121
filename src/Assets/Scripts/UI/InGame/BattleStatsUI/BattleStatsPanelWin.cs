/*
 * Shows the victory panel. Show finds the level's reward row, splits it into a base reward and a
 * grade bonus, credits gold, gems, progress, daily tasks and random fragments, then saves.
 * PanelDownFinish, when called, starts AnimResultUI, which counts the stats and rewards up from
 * zero. The coroutine then routes to a trial gift, a character or weapon offer, the touch prompt,
 * or the end slot. Show must run before the animation, because the animation reads levelData,
 * score and the reward fields Show sets. Subclasses may override both Show and AnimResultUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleStatsPanelWin : MonoBehaviour {
    public UILabel lifeLabel;
    public UILabel timeLabel;
    public UILabel hitRateLabel;
    public UILabel coinLabel;
    public UILabel gemLabel;
    public Transform scoreIcons;
    public BattleStatsPanelEndSlot endSlot;
    public LootFragmentUI lootFragmentUI;

    /// <summary>
    /// Grade bonus: the gap between this score's reward row and the score-0 row. It is shown as
    /// "+N" after the base amount.
    /// </summary>
    protected int extraGold = 0;
    int extraGem = 0;
    /// <summary>
    /// Reward amounts shown as the base; gem values are zeroed when gems were already claimed.
    /// </summary>
    int baseRewardGold=0;
    int baseRewardGem=0;
    protected LevelData levelData;
    protected int score;
    /// <summary>
    /// Indexed by score, so score must be 0 to 3; 3 is the top grade, S.
    /// </summary>
    static string[] SCORE_NAMES = new string[] { "C", "B", "A", "S" };

    public virtual void Show(int _score) {
        score = _score;
        endSlot.gameObject.SetActive(false);
        scoreIcons.SetChildActive(SCORE_NAMES[score]);
        // 查找奖励信息
        levelData = BattleScene.Instance.levelData;
        LevelRewardData levelReward = null;
        // Level type 2 uses the level's first reward row whatever the score; other types need a
        // row matching both level and score.
        if (levelData.Type == 2) {
            foreach (LevelRewardData data in DataManager.LevelRewads.Objects) {
                if (data.LevelId == levelData.Id) {
                    levelReward = data;
                    break;
                }
            }
        } else {
            foreach (LevelRewardData data in DataManager.LevelRewads.Objects) {
                if (data.LevelId == levelData.Id && data.Score == score) {
                    levelReward = data;
                    break;
                }
            }
        }
        // With no matching row, Show logs and returns before crediting or saving anything.
        if (levelReward == null) {
            Debug.LogError(string .Format( "Can't find reward data, level: {0}, score: {1}",levelData.Id, score));
            return;
        }

        // For a higher grade, the score-0 row gives the base and the difference gives the bonus.
        // For example, score-0 gold 100 and score-2 gold 250 give base 100 and extra 150. A
        // missing score-0 row would throw here.
        if (score > 0) {
            LevelRewardData score0Reward = null;
            if (levelData.Type == 2) {
                foreach (LevelRewardData data in DataManager.LevelRewads.Objects) {
                    if (data.LevelId == levelData.Id) {
                        score0Reward = data;
                        break;
                    }
                }
            } else {
                foreach (LevelRewardData data in DataManager.LevelRewads.Objects) {
                    if (data.LevelId == levelData.Id && data.Score == 0) {
                        score0Reward = data;
                        break;
                    }
                }
            }

            baseRewardGold = score0Reward.Gold;
            baseRewardGem = score0Reward.Gem;
            extraGold = levelReward.Gold - score0Reward.Gold;
            extraGem = levelReward.Gem - score0Reward.Gem;
        } else {
            baseRewardGold = levelReward.Gold;
            baseRewardGem = levelReward.Gem;
            extraGold = 0;
            extraGem = 0;
        }
        
        // Gold for this score is credited on every clear, replays included.
        GameRunningData.Instance.GoldSize += levelReward.Gold;
        
        // Type 1 levels advance the campaign. Gems are credited only when the Id is past
        // CurrLevel, so first clears only, and the gem figures are zeroed on replays so the labels
        // show none.
        if (levelData.Type==1){
            FightingControler.AddBaseFightingByGold(levelReward.Gold);
            if (levelData.Id > GameRunningData.Instance.CurrLevel) {
                GameRunningData.Instance.CurrLevel = levelData.Id;
                GameRunningData.Instance.GemSize += levelReward.Gem;
                FightingControler.AddBaseFightingByGem(levelReward.Gem);
                // At the top grade, gem fighting power is added a second time.
                if (score==3){
                    FightingControler.AddBaseFightingByGem(levelReward.Gem);
                }
            } else {
                baseRewardGem = 0;
                extraGem = 0;
            }
            
            int val;
            // Keeps the best score per level.
            if (GameRunningData.Instance.LevelScore.TryGetValue(levelData.Id, out val)) {
                if (val < score) {
                    GameRunningData.Instance.LevelScore[levelData.Id] = score;
                }
            } else {
                GameRunningData.Instance.LevelScore.Add(levelData.Id, score);
            }
            
            // Levels with Id below 1 reset the achievement counters instead of counting toward
            // daily tasks.
            if (levelData.Id < 1) {
                // 新手关不计入成就
                GameRunningData.Instance.AchievementKill = 0;
                GameRunningData.Instance.AchievementBoss = 0;
                GameRunningData.Instance.AchievementPlayTime = 0f;
                GameRunningData.Instance.AchievementWeaponUpgrades = 0;
                GameRunningData.Instance.AchievementHeroUpgrades = 0;
            } else {
                int val2;
                // Maps the objective to a daily task type: Kill 8, Escape 9, Survive 10. The task
                // is incremented only if the dictionary already holds that type.
                int dailyTaskType = -1;
                if (levelData.QuestObjectiveType.Equals("Kill")) {
                    dailyTaskType = 8;
                } else if (levelData.QuestObjectiveType.Equals("Escape")) {
                    dailyTaskType = 9;
                } else if (levelData.QuestObjectiveType.Equals("Survive")) {
                    dailyTaskType = 10;
                }
                if (dailyTaskType != -1 && GameRunningData.Instance.DailyTask.TryGetValue(dailyTaskType, out val2)) {
                    GameRunningData.Instance.DailyTask[dailyTaskType] = val2 + 1;
                }
            } 
         }
        else
        {
            // Other level types pay gems once per level, tracked by Id in TJLScore; later clears
            // zero the gem display.
            if (GameRunningData.Instance.TJLScore.Contains(levelData.Id)){
                 baseRewardGem =0;
                 extraGem  = 0;
            }else {
                 GameRunningData.Instance.TJLScore.Add(levelData.Id);
                 GameRunningData.Instance.GemSize += levelReward.Gem;
            }
        }

        //每日任务相关
        MedalControler.RefreshLevelCountDailyTask(1);
        
        int lootHeroFragmentAmount = 0;
        // Each fragment kind rolls independently against its own probability; a failed roll leaves
        // the amount at 0.
        if (UnityEngine.Random.value < levelReward.LootHeroFragmentProbability) {
            lootHeroFragmentAmount = levelReward.LootHeroFragmentAmount;
        }
        
        int lootWeaponFragmentAmount = 0;
        if (UnityEngine.Random.value < levelReward.LootWeaponFragmentProbability) {
            lootWeaponFragmentAmount = levelReward.LootWeaponFragmentAmount;
        }
        

        int lootMechFragmentAmount = 0;
        if (UnityEngine.Random.value < levelReward.LootMechFragmentProbability) {
            lootMechFragmentAmount = levelReward.LootMechFragmentAmount;
            // When Util.GetTJLType returns 2, the table amount is replaced by a random one from
            // the last two digits of the Id. Random.Range on ints excludes the upper bound: 01
            // gives 2, 02 gives 4 or 5, and anything else gives 4 to 6. For example, Id 2102 %
            // 1000 % 100 = 2.
            if (Util.GetTJLType(levelData.Id) == 2){
                int levelLvl = levelData.Id % 1000 %100;
                if (levelLvl == 1) {
                    lootMechFragmentAmount = UnityEngine.Random.Range(2, 3);
                } else if (levelLvl == 2) {
                    lootMechFragmentAmount = UnityEngine.Random.Range(4, 6);
                } else {
                    lootMechFragmentAmount = UnityEngine.Random.Range(4, 7);
                }
            }
        }

        // All three grants are made even when an amount is 0, and the loot panel shows the same
        // amounts.
        Util.GetItem(Item_Type.CharacterFragment, levelReward.LootHeroFragment, lootHeroFragmentAmount,true); 
        Util.GetItem(Item_Type.WeaponFragment, levelReward.LootWeaponFragment, lootWeaponFragmentAmount,true);
        Util.GetItem(Item_Type.MechFragment, levelReward.LootMechFragment, lootMechFragmentAmount,true);
        lootFragmentUI.Show(
            levelReward.LootHeroFragment,lootHeroFragmentAmount,
            levelReward.LootWeaponFragment,lootWeaponFragmentAmount,
            levelReward.LootMechFragment,lootMechFragmentAmount);

        GameRunningData.Save();
        CollectInfoManager.LevelComplete(new string[] { levelData.Id.ToString() });
    }

    public void PanelDownFinish() {
        StartCoroutine(AnimResultUI());
    }

    public void PanelScoreIconsDown() {
        AudioManager.PlaySound(AudioManager.PlayFilePath, 0.1f);
        // Score 3, the S grade, adds the cheer sound.
        if (score > 2) {
            AudioManager.PlaySound(AudioManager.YouAreGreatFilePath, 0.1f);
        }
    }

    /// <summary>
    /// Counts hit rate, time, life fraction, base gold and base gem up over 30 steps of 0.03 s,
    /// then writes the exact values. A 20-step "+N" bonus count follows when there is any extra.
    /// Then it routes to the next screen.
    /// </summary>
    protected virtual IEnumerator AnimResultUI() {
        int showNum = 30;
        
        float Show_Hp = 0f;
        float Show_HitRate = 0f;
        float Show_Time = 0f;
        float Show_BaseRewardGold = 0f;
        float Show_BaseRewardGem = 0f;
        
        // Each ratio is a per-step increment, the final value divided by the 30 steps.
        float HpRatio = BattleStatsPanelController.m_pIns.hero.life / BattleStatsPanelController.m_pIns.hero.lifeMax  / showNum;
        float HitRateRatio = BattleScene.Instance.HitRate / showNum;
        float TimeRatio = BattleScene.Instance.PlayTime / showNum;
        float BaseRewardGoldRatio = baseRewardGold / (float)showNum;
        float BaseRewardGemRatio = baseRewardGem / (float)showNum;
        
        while (showNum > 0) {
            Show_Hp += HpRatio;
            Show_HitRate += HitRateRatio;
            Show_Time += TimeRatio;
            Show_BaseRewardGold += BaseRewardGoldRatio;
            Show_BaseRewardGem += BaseRewardGemRatio;
            
            hitRateLabel.text = Util.ToPercentage(Show_HitRate);
            timeLabel.text = Util.ToTimeMinutes((int)Show_Time);
            lifeLabel.text = Util.ToPercentage(Show_Hp);
            coinLabel.text = ((int)Show_BaseRewardGold) + string.Empty;
            gemLabel.text = ((int)Show_BaseRewardGem) + string.Empty;
            
            showNum--;
            AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0);
            yield return new WaitForSeconds(0.03f);
        }
        
        // Exact final values replace the truncated float totals.
        hitRateLabel.text = Util.ToPercentage(BattleScene.Instance.HitRate);
        timeLabel.text = Util.ToTimeMinutes((int)BattleScene.Instance.PlayTime);
        lifeLabel.text = Util.ToPercentage(BattleStatsPanelController.m_pIns.hero.life / BattleStatsPanelController.m_pIns.hero.lifeMax);
        coinLabel.text = baseRewardGold.ToString();
        gemLabel.text = baseRewardGem.ToString();

        yield return new WaitForSeconds(1f);

        // The bonus phase runs only when a grade bonus exists; the final labels are set below
        // either way.
        if (extraGold > 0 || extraGem > 0) {
            showNum = 20;
            
            float Show_extraGold = 0f;
            float Show_extraGem = 0f;
            
            float extraGoldRatio = extraGold / (float)showNum;
            float extraGemRatio = extraGem / (float)showNum;
            
            while (showNum > 0) {
                Show_extraGold += extraGoldRatio;
                Show_extraGem += extraGemRatio;
                
                coinLabel.text = baseRewardGold + (((int)Show_extraGold) > 0 ? "+" + ((int)Show_extraGold) : string.Empty);
                gemLabel.text = baseRewardGem + (((int)Show_extraGem) > 0 ? "+" + ((int)Show_extraGem) : string.Empty);
                showNum--;
                AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0);
                yield return new WaitForSeconds(0.03f);
            }
        }

        coinLabel.text = baseRewardGold + (extraGold > 0 ? "+" + extraGold : string.Empty);
        gemLabel.text = baseRewardGem + (extraGem > 0 ? "+" + extraGem : string.Empty);

        FightingControler.ShowChangeDialog();

        // 判定体验关、剧情关、还是副本关
        if (levelData.Id == 0) {
            //体验关逻辑
            GiftUIControl.Instance.ShowXINREN();
            
        }else if (levelData.Id ==1){
            //剧情关逻辑
            ShowEndSlot();
            
        } else if (levelData.Type == 2) {
            BattleStatsPanelController.m_pIns.ShowTouch();
            
        } else if (!Util.IsHaveHeroOrMech(BattleStatsPanelController.m_pIns.hero.id)) {
            GiftData data = DataManager.GiftDatas.GetObject(15);
            if (!GameRunningData.Instance.CharactersBuyFlag.Contains(data.Gift2ExtraData)) {
                GiftUIControl.Instance.ShowJUESE(data,null, 
                                                 () => {
                    ShowEndSlot();
                }, () => {
                    ShowEndSlot();
                });
            } else {
                ShowEndSlot();
            }
        } else if (BattleScene.Instance.LootWeaponID != -1) {
            GiftData _WeaponGiftData = null;

            foreach(GiftData d in DataManager.GiftDatas.Objects) {
                if (d.Type == 4 && Util.GetOriginalID(d.Gift1ExtraData) == Util.GetOriginalID(BattleScene.Instance.LootWeaponID)) {
                    _WeaponGiftData = d;
                    break;
                }
            }

            if (_WeaponGiftData != null && !Util.IsHaveWeapon(_WeaponGiftData.Gift1ExtraData)) {
                GiftUIControl.Instance.ShowWUQI(_WeaponGiftData, () => {
                    ShowEndSlot();
                }, () => {
                    ShowEndSlot();
                });
            } else {
                ShowGift();
            }
        } else {
            ShowGift();
        }
    }

    protected void ShowGift() {
        // A 10% roll offers a random unowned type-4 weapon gift. Every other outcome, and both
        // gift callbacks, lead to the end slot.
        if (UnityEngine.Random.value < 0.1f) {
            List<GiftData> datas = new List<GiftData>();
            foreach (GiftData d in DataManager.GiftDatas.Objects) {
                if (d.Type == 4 && !Util.IsHaveWeapon(d.Gift1ExtraData)) {
                    datas.Add(d);
                }
            }

            if (datas.Count > 0) {
                GiftUIControl.Instance.ShowWUQI(datas[UnityEngine.Random.Range(0, datas.Count)], () => {
                    ShowEndSlot();
                }, () => {
                    ShowEndSlot();
                });
            } else {
                ShowEndSlot();
            }
        } else {
            ShowEndSlot();
        }
    }

    protected void ShowEndSlot() {
        endSlot.Show(levelData);
    }
}
