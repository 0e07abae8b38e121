/*
 * End-of-battle results panel, exposed through the static m_pIns set in Awake. Show works out the
 * star score, adds play time, stores the result and clears the buy records. It then shows one of
 * the win, lose or gold sub-panels with its sound and sets the first weapon slot. PanelDownFinish
 * and PanelScoreIconsDown forward to whichever sub-panel Show chose. OnClickContinue does nothing
 * until ShowOver is set, which happens after 7 s, while time is paused, or through ShowTouch.
 */
using UnityEngine;

/// <summary>
/// 结算界面控制
/// </summary>
public class BattleStatsPanelController : MonoBehaviour
{
    public static BattleStatsPanelController m_pIns;

    public Character hero;

    public BattleStatsPanelWin _battleStatsPanelWin;
	public BattleStatsPanelLose _battleStatsPanelLose;
    public BattleStatsPanelGold _battleStatsPanelGold;
	public GameObject TouchText;
	
	private float ShowOverCoolDown;
	private bool ShowOver=false;
	
	private bool result;
    private bool isGoldLevel;
    private int score;
	
    void Awake()
    {
        m_pIns = this;
    }
	
	public void Show () 
	{
		isGoldLevel = BattleScene.Instance.quest.objectives is QuestObjective_Gold;
		hero = BattleScene.Instance.hero;
         	

		ShowOverCoolDown = 7;
		ShowOver = false;
		gameObject.SetActive (true);
		TouchText.SetActive (false);

		LevelData level = BattleScene.Instance.levelData;
        score = 0;
        if (isGoldLevel)
        {
            QuestObjective_Gold goldObjective = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
            // Gold levels score by boss life stage minus 1, clamped to 0..2: stage 4 gives 2, and
            // stage 1 gives 0.
            score = Mathf.Clamp(goldObjective.bossLifeStage - 1, 0, 2);
        }
        else
        {
            // Each met condition adds one star, up to 3. Example: life 60/100 = 0.6 meets a
            // ScoreLife of 0.5.
            if (hero.life / hero.lifeMax >= level.ScoreLife)
            {
                score += 1;
            }
            if (BattleScene.Instance.PlayTime <= level.ScoreTime)
            {
                score += 1;
            }
            if (BattleScene.Instance.HitRate >= level.ScoreHitRate)
            {
                score += 1;
            }
        }
        //玩游戏时间统计
        GameRunningData.Instance.AchievementPlayTime += BattleScene.Instance.PlayTime;

		// A win needs both a finished quest and a living hero.
		result = BattleScene.Instance.quest.isFinished && hero.life > 0f;
		GameRunningData.Instance.LastResult = result;

        //重置购买英雄/武器记录
        GameRunningData.Instance.BuyWeaponID = -1;
        GameRunningData.Instance.BuyHeroID = -1;

		// Exactly one sub-panel is active: gold on gold levels, otherwise win or lose by result.
		_battleStatsPanelWin.gameObject.SetActive(result && !isGoldLevel);
		_battleStatsPanelLose.gameObject.SetActive(!result && !isGoldLevel);
        _battleStatsPanelGold.gameObject.SetActive(isGoldLevel);
		
        if (isGoldLevel)
        {
            AudioManager.PlaySound(AudioManager.GameWinFilePath, 0.1f);
            _battleStatsPanelGold.Show(score);
            TaskControler.TypeLevel(BattleScene.Instance.levelData.Id);
        }
		else if(result)
		{
			AudioManager.PlaySound(AudioManager.GameWinFilePath, 0.1f);
			_battleStatsPanelWin.Show(score);
            TaskControler.TypeLevel(BattleScene.Instance.levelData.Id);
		}
		else
		{
			AudioManager.PlaySound(AudioManager.GameLoseFilePath, 0.1f);
			_battleStatsPanelLose.Show();
		}

		GameRunningData.Instance.LevelHeroId = GameRunningData.Instance.HeroId;

		int wpId = DataManager.Heroes.GetObject (GameRunningData.Instance.HeroId).FavoriteWeaponID;
		// The first weapon slot is set from Util.GetCurrMaxID with the current hero's favourite
		// weapon id.
		GameRunningData.Instance.Weapons [0].WeaponId = Util.GetCurrMaxID (true,wpId);
	}

    public void PanelDownFinish()
    {
        if (isGoldLevel)
        {
            _battleStatsPanelGold.PanelDownFinish();
        }
		else if (result)
        {
            _battleStatsPanelWin.PanelDownFinish();
        }
        else
        {
            // A loss has no score animation, so the touch prompt appears straight away.
            ShowTouch();
        }
    }
	
	public void PanelScoreIconsDown()
    {
        if (isGoldLevel)
        {
            _battleStatsPanelGold.PanelScoreIconsDown();
        }
		else if (result)
        {
            _battleStatsPanelWin.PanelScoreIconsDown();
        }
    }
	
	void Update()
	{
		ShowOverCoolDown -= Time.deltaTime;
		// Time.deltaTime is 0 while timeScale is 0, so the 7 s countdown would stall. A paused
		// game therefore counts as over directly.
		if( Time.timeScale == 0 || ShowOverCoolDown < 0)
		{
			ShowOver = true;
		}
	}
	
	public void OnClickContinue()
	{
		if(ShowOver ==true)
		{
			if (GameRunningData.Instance.CurrLevel < 0)
			{
				Loading.Instance.ApplicationLoadLevel("MainMenu", 1);
			}
			else
			{
				Loading.Instance.ApplicationLoadLevel("Level", 1);
			}
		}
		
	}
	
	public void ShowTouch()
	{
		TouchText.SetActive(true);
		ShowOver = true ;
        // Freezes game time; Update then keeps ShowOver set through the timeScale check.
        Time.timeScale = 0f;
	}

    /// <summary>
    /// 生命不足时可以强制购买
    /// </summary>
    public void OnBuyClick()
    {
        if (!result)
        {
            _battleStatsPanelLose.OnBuyClick();
        }
    }
}
