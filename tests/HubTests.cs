/*
 * Drives the level hub through its UI and checks the saved game and on-screen state after each
 * tap. Each test starts from ToLevel with a level number and a setup action, which edits saved
 * data before the hub opens and returns the GameRunningData instance later asserted on. Screens
 * are reached by path strings through Tap, Active and Text, and Engine.Run advances game time so
 * animations and scene loads can finish before the next assertion. Fresh.Restart followed by Play
 * reopens the game, which lets a test check what persists past a restart.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Fresh;

public class HubTests
{
	/// <summary>
	/// Six seconds is long enough for the battle scene load to finish. The level id is checked as
	/// well as the scene name, so a wrong street or special level fails here.
	/// </summary>
	static void InBattle(int levelId)
	{
		Engine.Run(6f);
		Assert.Equal("Battle", Application.loadedLevelName);
		Assert.Equal(levelId, GameRunningData.Instance.LevelId);
	}

	/// <summary>
	/// Prefix of the street pins on the map; each pin's child is named by its level id, such as "7"
	/// or "10002".
	/// </summary>
	const string Pins = "Panels/Map/StreetRoot/";

	[Fact]
	public void HubStartRollsTheDayAndShowsTopBarTabsAndDailyAward()
	{
		// Sets type 1's count to -3 before the hub opens. After the hub starts the day, type 1
		// must read 3 and the untouched type 2 must read 2.
		GameRunningData data = ToLevel(2, () => GameRunningData.SaveTJLTypeCountData(1, -3));
		Assert.Equal(3, Util.GetTJLTypeCount(1));
		Assert.Equal(2, Util.GetTJLTypeCount(2));
		// ShowDailyAwards is stamped with the current time when the daily award panel is shown.
		Assert.Equal(Util.GetCurrentTime(), data.ShowDailyAwards);
		Assert.True(Active("DailyAwards"));
		Assert.False(Active("Guide"));
		Assert.Equal("东城区", Text("m_Day"));
		Assert.Equal(FightingControler.GetAllFighting().ToString(), Text("m_Fighting"));
		Assert.Equal(data.GoldSize.ToString(), Text("m_Price/goldLabel"));
		Assert.Equal(Scene<ShopUIControler>().m_PanelWeapon.GetPromptCount().ToString(), Text("m_WeaponPrompt"));
		// At level 2 the Rank button is parked at x = -10000, off screen; at level 7 it sits at x
		// = -6 (see the last test).
		Assert.Equal(-10000, Child("Buttons/Rank").transform.localPosition.x);

		Tap("Buttons/Gift");
		Assert.True(Active("Panels/Gift"));
		Assert.False(Active("Panels/Map"));
		Assert.Equal(GlobalText.Gift, Text("m_Day"));
		// The slot is still locked at level 2, so tapping it must not open its panel.
		Assert.True(Active("Buttons/Slot/Lock"));
		Tap("Buttons/Slot");
		Assert.False(Active("Panels/Slot"));
		Tap("Buttons/Rank");
		// Rank is still closed at level 2, so tapping it brings up the unlock tip filled with
		// "2-2" and leaves the panel shut.
		Assert.Equal(string.Format(GlobalText.UnLockTips, "2-2"), Text("SimpleDialog/Items/Text/Label"));
		Assert.False(Active("Panels/Rank"));
		Tap("Back");
		Assert.True(Active("Panels/Map"));
		Assert.Equal("东城区", Text("m_Day"));
		// The first Back leaves the gift panel for the map. A second Back from the map loads the
		// main menu.
		Tap("Back");
		Engine.Run(6f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void NewWeaponDialogShowsOnceAndLeadsToTheShop()
	{
		// At level 6 the new-weapon dialog opens on its own, and its Ok button leads to the shop.
		ToLevel(6, Today);
		Assert.True(Active("DialogUIControl/Dialogs/weapon"));
		Assert.Equal("火箭炮", Text("DialogUIControl/Dialogs/weapon/WeaponName"));
		Tap("DialogUIControl/Dialogs/weapon/Ok");
		Assert.False(Active("DialogUIControl/Dialogs/weapon"));
		Assert.True(Active("Shop"));

		// After a restart the same dialog must stay closed, so having seen it is kept in the save.
		Fresh.Restart();
		Play();
		Assert.False(Active("DialogUIControl/Dialogs/weapon"));
	}

	[Fact]
	public void GuideOfTheLevelTalksUntilTapped()
	{
		ToLevel(9, Today);
		Assert.Equal("天降副本开放了。", Text("Guide/Mask/GirlSay/Right/GirlText"));
		Tap("Guide");
		Assert.False(Active("Guide/Mask"));
		// Tapping the guide once closes its mask and records guide zone 94 as finished.
		Assert.Contains(94, GameRunningData.Instance.FinishedGuideZoneID);
	}

	[Fact]
	public void GuideOfLevel1LeadsThroughItsCopiesToBuyTheSmg()
	{
		// The player gets exactly 3000 gold, so buying the SMG (weapon 4) through the guide leaves
		// 0.
		GameRunningData data = ToLevel(1, () => GameRunningData.Instance.GoldSize = 3000);
		Assert.Equal("商店开放了，去看看新武器吧。", Text("Guide/Mask/GirlSay/Left/GirlText"));
		Tap("Guide/CopyButton/Weapon");
		Assert.True(Active("Shop/Weapon"));
		Assert.Equal("冲锋枪", Text("Shop/Weapon/Info/m_nameText"));
		Tap("Guide/CopyButton/Buy");
		Assert.True(Util.IsHaveWeapon(4));
		Assert.Equal(0, data.GoldSize);
		Assert.Null(GuideUIControler.m_pIns.currGuide);
		Assert.Contains(3, data.FinishedGuideZoneID);
		Assert.False(Active("Guide/Sources/Weapon"));
	}

	[Fact]
	public void MapPagesZonesWithScoresNewMarksAndLocks()
	{
		ToLevel(6, () =>
		{
			Today();
			// The level scores feed the street badges: level 1 with score 3 shows the S mark, and
			// level 2 with score 0 shows the C mark.
			GameRunningData.Instance.LevelScore = new Dictionary<int, int> { { 1, 3 }, { 2, 0 } };
		});
		Assert.Equal("西城区", Text("m_Day"));
		// Level 6 opens on the second map page. Street 7 is the newest one, street 8 is locked,
		// and there is no page to the right.
		Assert.True(Active(Pins + "7/New"));
		Assert.True(Active(Pins + "8/Lock"));
		Assert.False(Active("Panels/Map/Right"));

		// Tapping a locked street only shows the main-line lock tip; no quest briefing opens.
		Tap(Pins + "8");
		Assert.Equal(GlobalText.MainLineLockTips, Text("SimpleDialog/Items/Text/Label"));
		Assert.False(Active("Quest"));

		Tap("Panels/Map/Left");
		Assert.Equal("东城区", Text("m_Day"));
		Assert.True(Active(Pins + "1/Score/S"));
		Assert.True(Active(Pins + "2/Score/C"));
		Assert.False(Active(Pins + "2/Score/S"));
		Assert.False(Active(Pins + "1/Lock"));
		Tap(Pins + "5");
		Assert.True(Active("Quest"));
		Assert.Equal("1-5 屠宰场", Text("Quest/Info/m_Title"));
		// One second gives the briefing time to spawn its boss preview, which for street 5 is
		// zombie id 5.
		Engine.Run(1f);
		Assert.Equal(5, Child("Quest/Info/m_BossParent").GetComponentInChildren<Zombie>().id);
	}

	[Fact]
	public void SpecialModesAreLockedBelowLevel9()
	{
		// Special modes open at level 9, so at level 4 their entry shows a lock and a tip instead
		// of the TJL map.
		ToLevel(4, Today);
		Assert.True(Active("Panels/Map/Main/Special/Lock"));
		Tap("Panels/Map/Main/Special");
		Assert.Equal(GlobalText.TJLTips, Text("SimpleDialog/Items/Text/Label"));
		Assert.False(Active("Panels/Map/TJL"));
	}

	[Fact]
	public void TicketsPerTypeAndTheResetOfferForAnEmptyType()
	{
		// 30 gems and a type 2 count driven to empty set up the reset offer. Type 1 keeps its full
		// count.
		GameRunningData data = ToLevel(9, () =>
		{
			Today();
			GameRunningData.Instance.GemSize = 30;
			GameRunningData.SaveTJLTypeCountData(2, -2);
		});
		// Level 9 opens with a guide, which has to be dismissed before the map takes taps.
		Tap("Guide");
		Assert.False(Active("Panels/Map/Main/Special/Lock"));
		Tap("Panels/Map/Main/Special");
		Tap("Panels/Map/Left");
		// A type with tickets shows its count, here 3 of 3. An empty type shows the reset label
		// instead.
		Assert.Equal(string.Format(GlobalText.TJLCountTips, 3, 3), Text(Pins + "10001/Type/1/Count"));
		Assert.Equal("重置副本", Text(Pins + "10002/Type/2/Count"));

		// On an empty type the Unlock button opens the gem-priced reset gift, not the briefing.
		Tap(Pins + "10002/Type/2/Unlock");
		Assert.True(Active("GiftUIControl/Gifts/FUBEN"));
		Assert.Equal("20", Text("GiftUIControl/Gifts/FUBEN/GemPrice"));
		Assert.False(Active("QuestTJL"));
		Tap("GiftUIControl/Gifts/FUBEN/Ok");
		// The reset costs 20 of the 30 gems, leaving 10. It refills type 2 to 2 tickets and
		// records one reset for the day.
		Assert.Equal(10, data.GemSize);
		Assert.Equal(2, Util.GetTJLTypeCount(2));
		Assert.Equal(1, GameRunningData.GetTJLResetData(2));
		Assert.Equal(string.Format(GlobalText.TJLCountTips, 2, 2), Text(Pins + "10002/Type/2/Count"));
	}

	[Fact]
	public void AResetOfferClosedUnboughtIsNotGrantedByTheNextGift()
	{
		GameRunningData data = ToLevel(9, () =>
		{
			Today();
			GameRunningData.Instance.GemSize = 50;
			// The same empty type 2, this time with 50 gems.
			GameRunningData.SaveTJLTypeCountData(2, -2);
		});
		Tap("Guide");
		Tap("Panels/Map/Main/Special");
		Tap("Panels/Map/Left");
		Tap(Pins + "10002/Type/2/Unlock");
		// Closing the reset offer without buying it must not leave it pending.
		Tap("GiftUIControl/Gifts/FUBEN/CloseButton");
		Tap("Buttons/Gift");
		// Buying the first gift afterwards brings gems to 0 and still grants no reset for type 2,
		// so the closed offer is not applied to this purchase.
		Tap("Panels/Gift/GiftRoot/1/Ok", 0);
		Assert.Equal(0, data.GemSize);
		Assert.Equal(0, GameRunningData.GetTJLResetData(2));
	}

	[Fact]
	public void SpecialBriefingTabsAndEntrySpendATicket()
	{
		ToLevel(9, () =>
		{
			Today();
			// A stored best of 500 gold on special level 1000101 appears as that briefing's
			// current reward.
			GameRunningData.Save("GoldLevel_Record", new Dictionary<int, int> { { 1000101, 500 } });
		});
		Tap("Guide");
		Tap("Panels/Map/Main/Special");
		Tap("Panels/Map/Left");
		Tap(Pins + "10001/Type/1/Unlock");
		Assert.Equal("500", Text("QuestTJL/Info/goldLevel_curReward"));
		Assert.Equal("1-1 金币副本1星", Text("QuestTJL/Info/m_Title"));
		Assert.Equal("1200", Text("QuestTJL/Info/goldLevel_maxReward"));
		// The Hard tab is still locked here, so it hides Accept. Going back to Easy clears the
		// lock.
		Tap("QuestTJL/Tabs/Hard");
		Assert.True(Active("QuestTJL/Info/Lock"));
		Assert.False(Active("QuestTJL/Accept"));
		Tap("QuestTJL/Tabs/Easy");
		Assert.False(Active("QuestTJL/Info/Lock"));
		Tap("QuestTJL/Accept");
		// Accepting spends one type 1 ticket (3 → 2) before the battle loads.
		Assert.Equal(2, Util.GetTJLTypeCount(1));
		InBattle(1000101);
	}

	[Fact]
	public void AcceptingAStreetLoadsItsBattle()
	{
		ToLevel(2, Today);
		Tap(Pins + "2");
		Assert.Equal("1-2 商业街", Text("Quest/Info/m_Title"));
		Tap("Quest/Accept");
		// Accepting a normal street runs it with the player's own hero.
		Assert.Equal(GameRunningData.Instance.HeroId, GameRunningData.Instance.LevelHeroId);
		InBattle(2);
	}

	[Fact]
	public void TrialHeroUsesAreCountedThenItIsOfferedForSale()
	{
		ToLevel(2, Today);
		// With 3 uses of trial hero 3 already stored, the trial dialog shows 0 left.
		GameRunningData.Save("LevelTiralRoleCount", new Dictionary<int, int> { { 3, 3 } });
		Tap(Pins + "3");
		Tap("Quest/Accept");
		Assert.Equal("试用次数：0", Text("DialogUIControl/Dialogs/TrialNewRole/Count"));
		Tap("DialogUIControl/Dialogs/TrialNewRole/Ok");
		Assert.True(Active("GiftUIControl/Gifts/BuyTrialRole"));
		Assert.Contains("熊头少女", Text("GiftUIControl/Gifts/BuyTrialRole/Tips"));
		// Closing the buy offer for the trial hero still starts the battle, with the player's own
		// hero.
		Tap("GiftUIControl/Gifts/BuyTrialRole/CloseButton");
		Assert.Equal(GameRunningData.Instance.HeroId, GameRunningData.Instance.LevelHeroId);
		InBattle(3);

		// After the restart the dialog shows 3 again. Taking the trial plays as hero 3 and leaves
		// 1 in the stored use count for hero 3.
		Fresh.Restart();
		Play();
		Tap(Pins + "3");
		Tap("Quest/Accept");
		Assert.Equal("试用次数：3", Text("DialogUIControl/Dialogs/TrialNewRole/Count"));
		Tap("DialogUIControl/Dialogs/TrialNewRole/Ok");
		Assert.Equal(3, GameRunningData.Instance.LevelHeroId);
		Assert.Equal(1, GameRunningData.Load<Dictionary<int, int>>("LevelTiralRoleCount", null)[3]);
		InBattle(3);
	}

	[Fact]
	public void PowerBelowTheRecommendationAsksFirst()
	{
		ToLevel(7, Today);
		Assert.Equal(-6, Child("Buttons/Rank").transform.localPosition.x);
		Tap(Pins + "8");
		// Street 8 recommends more fighting power than the player has, so the briefing shows the
		// not-enough hint and Accept asks first.
		Assert.True(DataManager.Levels.GetObject(8).RecommendedFighting > FightingControler.GetAllFighting());
		Assert.True(Active("Quest/Info/Tishi/NotEnough"));
		Tap("Quest/Accept");
		Assert.True(Active("DialogUIControl/Dialogs/Fighting"));
		// This choice closes the briefing and the dialog and opens the shop, staying in the Level
		// scene.
		Tap("DialogUIControl/Dialogs/Fighting/BianQiang");
		Assert.False(Active("Quest"));
		Assert.False(Active("DialogUIControl/Dialogs/Fighting"));
		Assert.True(Active("Shop"));
		Assert.Equal("Level", Application.loadedLevelName);

		// From the shop the player can come back, accept again and confirm with Ok, which loads
		// street 8 anyway.
		Tap("Shop/Back");
		Tap(Pins + "8");
		Tap("Quest/Accept");
		Tap("DialogUIControl/Dialogs/Fighting/Ok");
		InBattle(8);
	}
}
