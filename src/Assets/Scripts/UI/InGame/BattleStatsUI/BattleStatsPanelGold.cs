/*
 * Shows the result of a gold-collecting level. Show overrides the win panel's Show: it computes
 * the gold earned from the gold quest objective, keeps the best result per level, credits the gold
 * and saves. AnimResultUI then plays the count-up once the base panel's PanelDownFinish starts it.
 * Show must run first, because the animation reads the goldscore, gold, finalGold and maxGold
 * fields that Show fills. Unlike the base Show, it grants no gems or fragments, and it ends with
 * the touch prompt instead of gift offers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleStatsPanelGold : BattleStatsPanelWin {
    public UISlider _uislider;
    int goldscore;//杀敌数目
    int gold;//单个敌人获得金钱值
    int finalGold;//最终获取的金钱
    int maxGold;//最大金钱值
    /// <summary>
    /// Hides the base table with three grades, so score is expected to be 0 to 2 here, indexing B,
    /// A or S.
    /// </summary>
    static string[] SCORE_NAMES = new string[] { "B", "A", "S" };

    public override void Show(int _score) {
        score = _score;
        scoreIcons.SetChildActive(string.Empty);
        _uislider.gameObject.SetActive (false);
        levelData = BattleScene.Instance.levelData;
        LevelRewardData levelReward = null;
        levelReward = null;
        // Takes the first reward row for the level whatever the score; the base panel also matches
        // on score.
        foreach (LevelRewardData data in DataManager.LevelRewads.Objects) {
            if (data.LevelId == levelData.Id) {
                levelReward = data;
                break;
            }
        }
        // A missing reward row or a non-gold objective logs an error and returns before anything
        // is credited or saved.
        if (levelReward == null) {
            Debug.LogError(string .Format( "Can't find reward data, level: {0}, score: {1}",levelData.Id, score));
            return;
        }
        if (!(BattleScene.Instance.quest.objectives is QuestObjective_Gold))
        {
            Debug.LogError("This level is not gold level,get the wrong BattlestatsPanel!!");
            return;
        }
        //金币关卡的处理逻辑
        maxGold = levelReward.Gold;
        QuestObjective_Gold quest = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
        goldscore = (int)quest.scoreCount;
        gold = quest.GoldByScore();
        // Each grade step multiplies the per-score gold, e.g. gold 333 at score 2 gives 333 * 3 =
        // 999.
        finalGold = gold * (score + 1);
        // Snaps near misses to the table value, e.g. 999 against a reward of 1000 differs by 1,
        // which is under 4, so finalGold becomes 1000.
        if (Mathf.Abs(levelReward.Gold - finalGold) < 4) {
            finalGold = levelReward.Gold;
        }
        // Per-level best gold, keyed by level Id; a null load starts an empty dictionary.
        Dictionary<int, int> goldRecord=GameRunningData.Load<Dictionary<int, int>>("GoldLevel_Record",null);
        if (goldRecord == null) {
            goldRecord=new Dictionary<int, int>();
        }
        int maxRecord;
        // Keeps the larger of the stored and new values; the entry is removed so that the Add
        // below does not throw on a duplicate key.
        if (goldRecord.TryGetValue(levelData.Id,out maxRecord)){
            if (maxRecord <= finalGold) {
                maxRecord = finalGold;
            }
            goldRecord.Remove(levelData.Id);
        }
        else{
            maxRecord = finalGold;
        }
        goldRecord.Add(levelData.Id, maxRecord);
        GameRunningData.Save("GoldLevel_Record", goldRecord);
        // The earned gold is credited on every run, not only when it sets a new best.
        GameRunningData.Instance.GoldSize += finalGold;
        GameRunningData.Save();
        CollectInfoManager.LevelComplete(new string[] { levelData.Id.ToString() });
        CollectInfoManager.WorldBossGetGold(levelData.Id.ToString(), quest.bossLifeStage);
        // timeLabel is reused here to show the level's maximum gold.
        timeLabel.text = maxGold.ToString();
    }

    /// <summary>
    /// Phase one counts goldscore down to 0 while counting gold up from 0, over 30 steps of 0.03 s.
    /// After the grade icon is shown, phase two counts from gold up to finalGold.
    /// </summary>
    protected override IEnumerator AnimResultUI() {
        lifeLabel.text = goldscore.ToString();
        coinLabel.text = "0";
        hitRateLabel.text = "0";
        yield return new WaitForSeconds(0.8f);
        _uislider.gameObject.SetActive(true);
        int showNum = 30;
        float Show_GoldScore = goldscore;
        float Show_Gold = 0f;
        // The ratio is negative so that the score label counts down to zero.
        float GoldScoreRatio = -goldscore / (float)showNum;
        float FinalGoldRatio = gold / (float)showNum;
        while (showNum > 0) {
            Show_GoldScore += GoldScoreRatio;
            Show_Gold += FinalGoldRatio;
            lifeLabel.text = ((int)Show_GoldScore) + string.Empty;
            coinLabel.text = ((int)Show_Gold) + string.Empty;
            hitRateLabel.text = ((int)Show_Gold) + string.Empty;
            // The slider shows progress as a fraction of the level's maximum gold.
            _uislider.value = Show_Gold / maxGold;
            showNum--;
            AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0);
            yield return new WaitForSeconds(0.03f);
        }
        lifeLabel.text = "0" ;
        yield return new WaitForSeconds(0.8f);
        scoreIcons.SetChildActive(SCORE_NAMES[score]);
        yield return new WaitForSeconds(1);
        // Phase two runs only when grading added gold. Otherwise showNum is already 0 from phase
        // one and the loop is skipped, e.g. gold 100 and finalGold 300 give 200 / 30 ≈ 6.67 per
        // step.
        if (finalGold > gold)
        {
            showNum = 30;
            FinalGoldRatio = (finalGold - gold) / (float)showNum;
        }
        while (showNum > 0)
        {
            Show_GoldScore += GoldScoreRatio;
            Show_Gold += FinalGoldRatio;
            coinLabel.text = ((int)Show_Gold) + string.Empty;
            hitRateLabel.text = ((int)Show_Gold) + string.Empty;
            _uislider.value =Show_Gold/maxGold;
            showNum--;
            AudioManager.PlaySound(AudioManager.GoldAddFilePath, 0);
            yield return new WaitForSeconds(0.03f);
        }
        // Sets exact final values, since truncated float steps can end just short of finalGold.
        coinLabel.text = finalGold.ToString();
        hitRateLabel.text = finalGold.ToString();
        _uislider.value =(float) finalGold / (float) maxGold;
        yield return new WaitForSeconds(1f);
        BattleStatsPanelController.m_pIns.ShowTouch();
    }
}
