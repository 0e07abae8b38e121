using System.Linq;
using UnityEngine;
using Xunit;
using static Fresh;

public class EndTests
{
	// a saved game (the tutorial done) enters a level as the briefing does
	static BattleScene Battle(int levelId, int gold = 0, int gems = 0)
	{
		BattleScene battle = Fresh.ToBattle(0, levelId, () =>
		{
			GameRunningData.Instance.GoldSize = gold;
			GameRunningData.Instance.GemSize = gems;
		});
		// Cleared so that Recorded sees only the calls made in this battle.
		TalkingDataGA.Calls.Clear();
		return battle;
	}

	// the player kills what comes until the plane takes the hero out, and the result runs;
	// a weapon offer (one time in ten) is closed
	static void Win(BattleScene battle)
	{
		// At most 120 rounds of 0.5 s; the 6 s after leave time for the plane and the result
		// screen.
		for (int i = 0; i < 120 && !battle.isComplete; i++)
		{
			foreach (Zombie z in Zombies())
				z.Die();
			Engine.Run(0.5f);
		}
		Engine.Run(6f);
		if (GiftUIControl.Instance.gameObject.activeSelf)
			Tap("GiftUIControl/Close", 1f);
	}

	static void Die(BattleScene battle)
	{
		// A hundred times lifeMax kills the hero from any life.
		battle.hero.TakeDamage(battle.hero.lifeMax * 100f, 0, true);
		Engine.Run(3f);
	}

	static bool Recorded(string call)
	{
		// Matches by prefix, so a call is found whatever follows the given text.
		return TalkingDataGA.Calls.Any(c => c.StartsWith(call));
	}

	// touch to continue: back to the hub
	static void Continue()
	{
		Assert.True(Child("Stats/Touch").activeSelf);
		Tap("Stats", 6f);
		Assert.Equal("Level", Application.loadedLevelName);
	}

	[Fact]
	public void WinningScoresTheRewardAdvancesTheLevelAndSaves()
	{
		BattleScene battle = Battle(1, 0, 0);
		Win(battle);
		Assert.True(Child("Stats/Win").activeSelf);
		Assert.False(Child("Stats/Lose").activeSelf);
		Assert.True(Child("Stats/Win/Score/S").activeSelf);
		Assert.False(Child("Stats/Win/Score/C").activeSelf);
		// The reward is 300 plus 300, which the 600 gold below adds up to; score 3 shows as S.
		Assert.Equal("300+300", Text("Stats/Win/Coin"));
		Assert.Equal("100%", Text("Stats/Win/Life"));
		GameRunningData data = GameRunningData.Instance;
		Assert.True(data.LastResult);
		Assert.Equal(1, data.CurrLevel);
		Assert.Equal(600, data.GoldSize);
		Assert.Equal(20, data.GemSize);
		Assert.Equal(3, data.LevelScore[1]);
		Assert.True(Recorded("TDGAMission.OnCompleted 1"));
		// After the restart the level, score and gold still hold, so the win was saved.
		Fresh.Restart();
		Assert.Equal(1, GameRunningData.Instance.CurrLevel);
		Assert.Equal(3, GameRunningData.Instance.LevelScore[1]);
		Assert.Equal(600, GameRunningData.Instance.GoldSize);
	}

	[Fact]
	public void TheCardDrawGrantsTwoCardsThenGoesOnToTouchToContinue()
	{
		BattleScene battle = Battle(1, 0, 0);
		Win(battle);
		Assert.True(Child("Stats/EndSlot").activeSelf);
		// The first general draw is free; afterwards it costs 200 gold, and a high draw costs 20.
		Assert.Equal("免费抽取", Text("Stats/EndSlot/GeneralPrice"));
		Tap("Stats/EndSlot/General/General1", 1f);
		Assert.Equal("X200抽取", Text("Stats/EndSlot/GeneralPrice"));
		Tap("Stats/EndSlot/High/High1", 1f);
		Assert.Equal("X20抽取", Text("Stats/EndSlot/HighPrice"));
		EndSlotUI[] drawn = Child("Stats/EndSlot").GetComponentsInChildren<EndSlotUI>().Where(c => c.isUse).ToArray();
		Assert.Equal(new[] { "General1", "High1" }, drawn.Select(c => c.name));
		foreach (EndSlotUI card in drawn)
			Assert.NotEmpty(card.GetComponentsInChildren<UILabel>().First().text);
		Assert.True(Recorded("TalkingDataGA.OnEvent EndSlot1Complete"));
		Assert.True(Recorded("TalkingDataGA.OnEvent EndSlot4Complete"));
		Tap("Stats/EndSlot/Close", 1f);
		Assert.False(Child("Stats/EndSlot").activeSelf);
		Continue();
	}

	// a trial hero wins while the hero gift's hero is already owned: no gift to offer, the card draw comes
	[Fact]
	public void WinningWithATrialHeroWhoseGiftIsBoughtGoesOnToTheCardDraw()
	{
		Fresh.ToLevel(6, () => { Today(); GameRunningData.Instance.CharactersBuyFlag.Add(3); });
		Tap("Panels/Map/StreetRoot/7");
		Tap("Quest/Accept");
		Tap("DialogUIControl/Dialogs/TrialNewRole/Ok", 6f);
		Assert.Equal(4, BattleScene.Instance.hero.id);
		Win(BattleScene.Instance);
		Assert.True(Child("Stats/Win").activeSelf);
		Assert.True(Child("Stats/EndSlot").activeSelf);
	}

	[Fact]
	public void ADrawWithoutEnoughGoldOffersGoldInsteadOfACard()
	{
		BattleScene battle = Battle(1, 0, 0);
		Win(battle);
		Tap("Stats/EndSlot/General/General1", 1f);
		// 100 gold is below the 200 price, so the draw is refused, the gold is kept and the gold
		// gift is shown in its place.
		GameRunningData.Instance.GoldSize = 100;
		Tap("Stats/EndSlot/General/General2", 1f);
		Assert.Equal(100, GameRunningData.Instance.GoldSize);
		Assert.False(Child("Stats/EndSlot/General/General2").GetComponent<EndSlotUI>().isUse);
		Assert.True(Child("GiftUIControl/Gifts/XINSHOU").activeInHierarchy);
		Assert.Equal("X200抽取", Text("Stats/EndSlot/GeneralPrice"));
	}

	[Fact]
	public void DyingOffersTheReviveAndUnpaidItEndsOnTheLoseScreen()
	{
		BattleScene battle = Battle(2, 0, 0);
		Die(battle);
		Assert.True(Child("GiftUIControl/Gifts/FUHUO").activeInHierarchy);
		Assert.Equal(0f, Time.timeScale);
		// Paying is not answered yes, so the purchase fails and the hero stays dead.
		Tap("GiftUIControl/Gifts/FUHUO/Ok", 1f);
		Assert.True(Child("DialogUIControl/Dialogs/Buy_Fail").activeSelf);
		Assert.True(Recorded("TalkingDataGA.OnEvent Defined_FailedIAP"));
		Tap("DialogUIControl/Dialogs/Buy_Fail/Close", 1f);
		Assert.False(Child("DialogUIControl/Dialogs/Buy_Fail").activeSelf);
		Tap("GiftUIControl/Close", 3f);
		Assert.True(Child("Stats/Lose").activeSelf);
		Assert.False(Child("Stats/Win").activeSelf);
		Assert.False(battle.hero.gameObject.activeSelf);
		Assert.False(GameRunningData.Instance.LastResult);
		Assert.Equal(battle.levelData.MissionTips, Text("Stats/Lose/Content"));
		Assert.True(Child("Stats/Lose/Recommend").activeSelf);
		Assert.True(Recorded("TDGAMission.OnFailed 2"));
		Continue();
		Assert.Equal(0, GameRunningData.Instance.CurrLevel);
	}

	[Fact]
	public void APaidReviveSendsTheFighterAndTheHeroComesBackFullAndInvincible()
	{
		BattleScene battle = Battle(2, 0, 0);
		Hero hero = (Hero)battle.hero;
		// Ammo is emptied before dying so that the revive can be seen refilling it.
		hero.weapons[1].Ammo = 0;
		hero.weapons[1].AmmoBox = 0;
		Die(battle);
		PGIAPManager.PayAnswer = true;
		Tap("GiftUIControl/Gifts/FUHUO/Ok", 0.1f);
		Assert.False(GiftUIControl.Instance.gameObject.activeSelf);
		Assert.NotNull(battle.enemiesRoot.GetComponentInChildren<ResurrectionFighter>());
		Engine.Run(6f);
		// the fighter drops its bombs, takes them back and goes: no bomb after the last
		Assert.Equal(0, PoolManager.Instance._resourcePool[PoolManager.ResurrectionBaozhaFilePath].BorrowedCount);
		Assert.False(hero.Dying);
		Assert.Equal(hero.lifeMax, hero.life);
		Assert.True(hero.weapons[1].Ammo > 0 && hero.weapons[1].AmmoBox > 0);
		Assert.Contains(hero.weapons, w => w != null && w.WeaponId == 9);
		// Still invincible: a full lifeMax of damage does not count and life stays full.
		Assert.False(hero.TakeDamage(hero.lifeMax, 0, true));
		Assert.Equal(hero.lifeMax, hero.life);
		Assert.False(Child("Stats").activeSelf);
		Assert.True(Recorded("TalkingDataGA.OnEvent Finish_GiftIAP"));
	}

	[Fact]
	public void TheGoldLevelPaysGoldByScore()
	{
		BattleScene battle = Battle(1000101, 0, 0);
		QuestObjective_Gold gold = Assert.IsType<QuestObjective_Gold>(battle.quest.objectives);
		gold.CountScore(300f);
		// PlayTime is set to the objective's timeCount, so the gold level ends within the 12 s
		// run.
		battle.PlayTime = gold.timeCount;
		Engine.Run(12f);
		Assert.True(Child("Stats/Gold").activeSelf);
		Assert.False(Child("Stats/Win").activeSelf);
		// 300 damage scores 15 (5%), a tenth of it is 1 gold, times 3 for the boss's life stage
		Assert.Equal(3, GameRunningData.Instance.GoldSize);
		Assert.Equal("3", Text("Stats/Gold/Coin"));
		Assert.Equal(3, GameRunningData.Load<System.Collections.Generic.Dictionary<int, int>>("GoldLevel_Record", null)[1000101]);
		Assert.True(Recorded("TDGAMission.OnCompleted 1000101"));
		Continue();
	}

	[Fact]
	public void PauseShowsTheQuestFreezesTimeAndBackLeavesForTheHub()
	{
		BattleScene battle = Battle(2, 0, 0);
		Tap("HUD/PauseButton", 1f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("1-2 商业街", Text("Pause/Info/m_Title"));
		Tap("Pause/Continue", 1f);
		Assert.False(Child("Pause").activeSelf);
		Assert.Equal(1f, Time.timeScale);
		// The level hero is changed during the pause; after Back it must equal HeroId.
		GameRunningData.Instance.LevelHeroId = 3;
		Tap("HUD/PauseButton", 1f);
		Tap("Pause/Back", 6f);
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal(GameRunningData.Instance.HeroId, GameRunningData.Instance.LevelHeroId);
		Assert.Equal(26, Util.GetOriginalID(GameRunningData.Instance.Weapons[0].WeaponId));
	}

	// a new player: every guide step answered as it asks (a tap, or its input), the zombies near the hero killed
	// but the tutorial's huge zombie, which strikes at the screen and runs off for the finale
	[Fact]
	public void ANewGamePlaysTheTutorialThroughToTheHub()
	{
		Fresh.Start();
		TalkingDataGA.Calls.Clear();
		Tap("StartButton", 6f);
		Assert.Equal("Battle", Application.loadedLevelName);
		Assert.True(Recorded("TDGAMission.OnBegin -1"));
		Tap("HUD/PauseButton", 1f);
		Assert.Equal("0-0 新手教学", Text("Pause/Info/m_Title"));
		Tap("Pause/Continue", 1f);
		bool finale = false, highlighted = false;
		// At most 400 rounds of 0.5 s, ending once the tutorial leaves the battle scene; Fire is
		// released after every round.
		for (int t = 0; t < 400 && Application.loadedLevelName == "Battle"; t++)
		{
			GuideUIControler guide = GuideUIControler.m_pIns;
			Input.SetAxis("Horizontal", 1f);
			if (guide.currGuide != null && guide.currGuide.CopyButton != "")
			{
				Engine.Step(); // the guide's Update places the arrow
				Transform copy = Child("HUD/Guide/CopyButton/" + System.IO.Path.GetFileName(guide.currGuide.CopyButton)).transform;
				Assert.True(Child("HUD/Guide/Arrow/FingerAnim").activeSelf);
				Assert.Equal(copy.position.x, guide.Arrow.position.x, 2);
				UICamera.Tap(copy.gameObject);
				highlighted = true;
			}
			else if (guide.currGuide != null && guide.currGuide.TouchScreen)
				UICamera.Tap(Child("HUD/Guide/Mask"));
			else if (guide.currGuide != null && guide.currGuide.SimInput != "")
				Input.SetAxis(guide.currGuide.SimInput, 1f);
			if (Child("Stats").activeSelf)
			{
				if (GiftUIControl.Instance.gameObject.activeSelf)
					UICamera.Tap(Child("GiftUIControl/Close"));
				UICamera.Tap(Child("Stats"));
			}
			finale |= BattleScene.Instance.GetComponent<GuideLevel>() != null;
			Hero hero = BattleScene.Instance.GetHero();
			Loot_Weapon loot = BattleScene.Instance.enemiesRoot.GetComponentInChildren<Loot_Weapon>();
			// Steers vertically towards any weapon loot, at most full input either way, so that
			// the hero walks onto it.
			Input.SetAxis("Vertical", loot == null ? 0f : Mathf.Clamp(loot.transform.position.y - hero.transform.position.y, -1f, 1f));
			// as a player fires: once a guide step is over, and the fire step comes as a zombie nears
			System.Collections.Generic.List<int> done = GameRunningData.Instance.FinishedGuideZoneID;
			bool fireStepDue = GameRunningData.Instance.LevelId == -1 && done.Contains(4) && !done.Contains(11);
			if (guide.currGuide == null && !fireStepDue)
				foreach (Zombie z in BattleScene.Instance.GetEnemies().OfType<Zombie>().Where(z => !z.Dying && z.id != 1202 && Mathf.Abs(z.transform.position.x - hero.transform.position.x) < 3f).ToArray())
					z.Die();
			Engine.Run(0.5f);
			Input.SetAxis("Fire", 0f);
		}
		Input.SetAxis("Horizontal", 0f);
		Input.SetAxis("Vertical", 0f);
		Engine.Run(3f);
		Assert.True(finale && highlighted);
		Assert.Equal("Level", Application.loadedLevelName);
		GameRunningData data = GameRunningData.Instance;
		Assert.Equal(0, data.CurrLevel);
		int[] zones = { 2, 4, 11, 12, 87, 88, 89, 20, 22, 79, 81 };
		// Where keeps the order of zones, so equality holds only if every zone listed is finished.
		Assert.Equal(zones, zones.Where(data.FinishedGuideZoneID.Contains));
		Assert.True(Recorded("TDGAMission.OnCompleted 0"));
		Assert.Equal("这里是地图，选择街道开始战斗。", Fresh.Child("Guide").GetComponentsInChildren<UILabel>().First(l => l.name == "GirlText").text);
		Engine.Run(1f);
		// Two taps on the map guide end it, and it records zone 92.
		Tap("Guide/Mask", 1f);
		Tap("Guide/Mask", 1f);
		Assert.Null(GuideUIControler.m_pIns.currGuide);
		Assert.Contains(92, data.FinishedGuideZoneID);
	}

}
