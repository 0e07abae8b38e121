/*
 * Covers the hub's medal, rank and slot panels: claiming achievements and dailies, rank placement
 * and rewards, renaming, and slot spins. Hub opens each test at level 7 with 5000 gold and 100
 * gems before any extra setup, and its result is the live data object whose balances are compared
 * before and after taps. Local Tap overloads assert that a target is active in the hierarchy
 * before tapping and wait afterwards. Items, Medal and Me locate list rows by their data rather
 * than their position. Stock and Granted reduce a slot spin to the single table row it must have
 * paid out.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Fresh;

public class MedalsTests
{
	// a saved game at level 7 (rank and slot open), taken from the main menu to the level hub
	static GameRunningData Hub(Action setup = null)
	{
		return ToLevel(7, () =>
		{
			GameRunningData.Instance.GoldSize = 5000;
			GameRunningData.Instance.GemSize = 100;
			if (setup != null)
				setup();
		});
	}

	/// <summary>
	/// activeInHierarchy also requires every parent to be active, so a button inside a closed panel
	/// fails here. The failure message is the object's name.
	/// </summary>
	static void Tap(GameObject go, float wait = 0.5f)
	{
		Assert.True(go.activeInHierarchy, go.name);
		Fresh.Tap(go, wait);
	}

	/// <summary>
	/// Path taps wait 1 second by default, twice the object overload's default, which gives panels
	/// time to open.
	/// </summary>
	static void Tap(string path, float wait = 1f)
	{
		Tap(Child(path), wait);
	}

	/// <summary>
	/// Single throws if the grid holds no row with that id, or more than one, so a claimed or
	/// duplicated medal fails loudly.
	/// </summary>
	static AchievementItem Medal(string grid, int id)
	{
		return Items<AchievementItem>(grid).Single(i => i._achievementData.Id == id);
	}

	[Fact]
	public void AchievementsReachedAreClaimedOnceAndUnreachedShowProgress()
	{
		GameRunningData data = Hub(() =>
		{
			// 60 kills and 1 boss kill reach three achievements. The tab's point badge counts
			// those claimable ones.
			GameRunningData.Instance.AchievementKill = 60;
			GameRunningData.Instance.AchievementBoss = 1;
		});
		Tap("Buttons/Medal");
		const string grid = "Panels/Medal/Achievement/Grid";
		Assert.Equal("3", Text("Panels/Medal/Tabs/Achievement/Point"));

		// Achievement 5 is unreached: no receive button, progress 0 of 10. Achievement 6 is not
		// listed at all yet.
		AchievementItem play = Medal(grid, 5);
		Assert.False(play._ReceiveButton.activeSelf);
		Assert.Equal("0", play._ProgressGameObject.transform.Find("Text").GetComponent<UILabel>().text);
		Assert.Equal("/10", play._ProgressGameObject.transform.Find("Target").GetComponent<UILabel>().text);
		Assert.DoesNotContain(Items<AchievementItem>(grid), i => i._achievementData.Id == 6);

		int gold = data.GoldSize, gems = data.GemSize;
		// Claiming 1 and 3 pays 2000 gold in total and no gems. Both ids are kept in claim order.
		Tap(Medal(grid, 1)._ReceiveButton);
		Tap(Medal(grid, 3)._ReceiveButton);
		Assert.Equal(gold + 2000, data.GoldSize);
		Assert.Equal(gems, data.GemSize);
		Assert.Equal(new[] { 1, 3 }, data.ReceivedAchievement);
		// A claimed achievement leaves the list. Achievement 2 then shows its target of 500, and
		// the badge drops from 3 to 1.
		Assert.Equal("500", Medal(grid, 2)._ProgressGameObject.transform.Find("Target").GetComponent<UILabel>().text.TrimStart('/'));
		Assert.DoesNotContain(Items<AchievementItem>(grid), i => i._achievementData.Id == 1);
		Assert.Equal("1", Text("Panels/Medal/Tabs/Achievement/Point"));
	}

	[Fact]
	public void DailiesReachedSinceTheDayBeganAreClaimed()
	{
		GameRunningData data = Hub();
		// The deltas are added after the hub opens, so they count as progress made since the day
		// began.
		data.AchievementKill += 50;
		data.AchievementWeaponUpgrades += 3;
		Tap("Buttons/Medal");
		Tap("Panels/Medal/Tabs/Daily");
		const string grid = "Panels/Medal/Daily/Grid";
		Assert.Equal(6, Items<AchievementItem>(grid).Length);

		// Of the six dailies, exactly two are reached: one of category 1 and one of category 6.
		int[] reached = Items<AchievementItem>(grid).Where(i => i._ReceiveButton.activeSelf).Select(i => i._achievementData.Id).ToArray();
		Assert.Equal(2, reached.Length);
		Assert.Equal(1, DataManager.DailyDatas.GetObject(reached[0]).Category);
		Assert.Equal(6, DataManager.DailyDatas.GetObject(reached[1]).Category);
		int gold = data.GoldSize, gems = data.GemSize, wantGold = gold, wantGems = gems;
		foreach (int id in reached)
		{
			DailyData d = DataManager.DailyDatas.GetObject(id);
			// Each daily pays either gold or gems. The expected totals add RewardGold when it is
			// above 0 and RewardGems otherwise.
			if (d.RewardGold > 0) wantGold += d.RewardGold; else wantGems += d.RewardGems;
			Tap(Medal(grid, id)._ReceiveButton);
		}
		Assert.Equal(wantGold, data.GoldSize);
		Assert.Equal(wantGems, data.GemSize);
		Assert.Equal(reached, data.ReceivedDaily);
		// Both claimed rows leave the list, leaving 4. Daily 17 still shows progress 2.
		Assert.Equal(4, Items<AchievementItem>(grid).Length);
		Assert.Equal("2", Medal(grid, 17)._ProgressGameObject.transform.Find("Text").GetComponent<UILabel>().text);
	}

	/// <summary>
	/// The player's own row is the single one whose mine marker is active.
	/// </summary>
	static RankItem Me()
	{
		return Items<RankItem>("Panels/Rank/List/Grid").Single(i => i.mine.activeSelf);
	}

	[Fact]
	public void RankListPlacesThePlayerAmongRivalsWhoGrowEachDay()
	{
		// A stored fighting of 70000 places the player between ranks 11 and 19, and every shown
		// row is drawn from ShowRankList.
		Hub(() => GameRunningData.SaveData("Fighting", 70000));
		Tap("Buttons/Rank", 3f);
		RankItem[] rows = Items<RankItem>("Panels/Rank/List/Grid");
		Assert.Equal(RankUIControler.m_pIns.ShowRankList.Count, rows.Length);
		Assert.InRange(RankUIControler.myRank, 11, 19);
		Assert.Equal(RankUIControler.myRank.ToString(), Me()._Id.text);
		Assert.Equal("我", Me()._Name.text);
		Assert.Equal(RankUIControler.myRank.ToString(), Text("Panels/Rank/MyRank"));
		// The top five names all come from the PlayerNames rows of type 2. The shown war zone
		// matches the saved one, which ends in the district suffix.
		string[] rivals = DataManager.PlayerNames.Objects.Where(n => n.Type == 2).Select(n => n.Name).ToArray();
		Assert.All(rows.Take(5), r => Assert.Contains(r._Name.text, rivals));
		Assert.Equal(GameRunningData.LoadData("WarZone", ""), Text("Panels/Rank/WarZone"));
		Assert.EndsWith("区", GameRunningData.LoadData("WarZone", ""));

		// ShowDailyAwards is zeroed and saved so that after the restart it no longer holds today's
		// stamp. The stored 20 rivals are then expected to have grown.
		int[] before = GameRunningData.Load<System.Collections.Generic.List<RankBean>>("RankList20", null).Select(b => b._fighting).ToArray();
		GameRunningData.Instance.ShowDailyAwards = 0;
		GameRunningData.Save();
		Fresh.Restart();
		Play("Level");
		Tap("Buttons/Rank", 3f);
		int[] after = GameRunningData.Load<System.Collections.Generic.List<RankBean>>("RankList20", null).Select(b => b._fighting).ToArray();
		Assert.Equal(20, after.Length);
		// Zip pairs each rival's old and new fighting. Every gain must lie between 100 and 8000.
		Assert.All(before.Zip(after, (b, a) => a - b), grow => Assert.InRange(grow, 100, 8000));
	}

	[Fact]
	public void RankRewardsReachedAreTakenOnceAndTheDailyGloryOnceADay()
	{
		GameRunningData data = Hub(() => GameRunningData.SaveData("Fighting", 70000));
		Tap("Buttons/Rank", 3f);
		Tap("Panels/Rank/Toggle");
		GloryItem[] items = Items<GloryItem>("Panels/Rank/Reward/Glory/Grid");
		// The glory rewards are ids 101 to 104. At rank 11–19 the third is still locked and the
		// fourth has no receive button.
		Assert.Equal(new[] { 101, 102, 103, 104 }, items.Select(i => i._achievementData.Id));
		Assert.True(items[2]._Right.Find("Lock").gameObject.activeSelf);
		Assert.False(items[3]._Right.Find("Receive").gameObject.activeSelf);

		int gold = data.GoldSize, gems = data.GemSize;
		// Claiming 101 and 102 pays 7000 gold and no gems. Each claimed row switches from Receive
		// to Get.
		Tap(items[0]._Right.Find("Receive").gameObject);
		Tap(items[1]._Right.Find("Receive").gameObject);
		Assert.Equal(gold + 7000, data.GoldSize);
		Assert.Equal(gems, data.GemSize);
		Assert.Equal(new[] { 101, 102 }, data.ReceivedAchievement);
		Assert.True(items[1]._Right.Find("Get").gameObject.activeSelf);
		Assert.False(items[1]._Right.Find("Receive").gameObject.activeSelf);

		Tap("Panels/Rank/Reward/Tabs/Daily");
		// The daily glory shows 1000 gold. Taking it also gives 10 gems and one medical item, then
		// swaps Get for ISGet.
		Assert.Equal("x1000", Text("Panels/Rank/Reward/Daily/Glory/3"));
		gold = data.GoldSize;
		Tap("Panels/Rank/Reward/Daily/Glory/Get");
		Assert.Equal(gold + 1000, data.GoldSize);
		Assert.Equal(gems + 10, data.GemSize);
		Assert.Equal(1, data.MedicalCount);
		Assert.False(Child("Panels/Rank/Reward/Daily/Glory/Get").activeSelf);
		Assert.True(Child("Panels/Rank/Reward/Daily/Glory/ISGet").activeSelf);

		// Reopening the rank panel must keep both claims. Exactly one child of each reward's right
		// side is active, and for the first two that child is Get.
		Tap("Buttons/Map");
		Tap("Buttons/Rank", 3f);
		Tap("Panels/Rank/Toggle");
		// The gold balance is unchanged from just after the daily glory, so it was not paid a
		// second time.
		Assert.Equal(new[] { "Get", "Get" }, Items<GloryItem>("Panels/Rank/Reward/Glory/Grid").Take(2)
			.Select(i => i._Right.Cast<Transform>().Single(c => c.gameObject.activeSelf).name));
		Tap("Panels/Rank/Reward/Tabs/Daily");
		Assert.True(Child("Panels/Rank/Reward/Daily/Glory/ISGet").activeSelf);
		Assert.Equal(gold + 1000, data.GoldSize);
	}

	[Fact]
	public void APlayerTrailingAllTwentyRivalsRanksAfterThemWhateverTheFighting()
	{
		Hub(() =>
		{
			GameRunningData.SaveData("Fighting", 95000);
			// Twenty stored rivals have fighting from 299999 down to 299980. Every one of them
			// beats 95000, so the player comes 21st.
			GameRunningData.Save("RankList20", Enumerable.Range(1, 20).Select(i => new RankBean("对手" + i, 300000 - i)).ToList());
		});
		Tap("Buttons/Rank", 3f);
		Assert.Equal("21", Me()._Id.text);
		Assert.Equal("21", Text("Panels/Rank/MyRank"));
		// Rows with an empty rank label are skipped. Zip then pairs each remaining row with the
		// next one.
		RankItem[] rows = Items<RankItem>("Panels/Rank/List/Grid").Where(r => r._Id.text != "").ToArray();
		// Moving down the list, the rank must strictly rise and the fighting must not rise.
		Assert.All(rows.Zip(rows.Skip(1), (a, b) => new[] { int.Parse(b._Id.text) - int.Parse(a._Id.text), int.Parse(a._Fighting.text) - int.Parse(b._Fighting.text) }),
			step => Assert.True(step[0] > 0 && step[1] >= 0));
	}

	[Fact]
	public void RankRewardsLeftAndReopenedMidListAreListedOnce()
	{
		// The tabs are switched with no wait, partway through filling the list. The glory tab must
		// still list 101 to 104 once each.
		Hub(() => GameRunningData.SaveData("Fighting", 70000));
		Tap("Buttons/Rank", 3f);
		Tap("Panels/Rank/Toggle", 0f);
		Tap("Panels/Rank/Reward/Tabs/Daily", 0f);
		Tap("Panels/Rank/Reward/Tabs/Glory");
		// OrderBy makes the check independent of row order. A duplicated or missing id still
		// fails.
		Assert.Equal(new[] { 101, 102, 103, 104 }, Items<GloryItem>("Panels/Rank/Reward/Glory/Grid").Select(i => i._achievementData.Id).OrderBy(id => id));
	}

	[Fact]
	public void AFarRankHasNoDailyGlory()
	{
		// Without the 70000 fighting, the player ranks beyond 3000, which locks every glory reward
		// and replaces the daily glory with a tip.
		Hub();
		Tap("Buttons/Rank", 3f);
		Assert.True(RankUIControler.myRank > 3000);
		Tap("Panels/Rank/Toggle");
		Assert.All(Items<GloryItem>("Panels/Rank/Reward/Glory/Grid"), i => Assert.True(i._Right.Find("Lock").gameObject.activeSelf));
		Tap("Panels/Rank/Reward/Tabs/Daily");
		Assert.False(Child("Panels/Rank/Reward/Daily/Glory").activeSelf);
		Assert.Equal(GlobalText.GloryTipText, Text("Panels/Rank/Reward/Daily/Tip"));
	}

	[Fact]
	public void EditNameSavesACleanNameAndRefusesASensitiveOrEmptyOne()
	{
		// Tapping the player's own row opens the name editor, prefilled with the current name.
		Hub(() => GameRunningData.SaveData("Fighting", 70000));
		Tap("Buttons/Rank", 3f);
		Tap(Me().mine);
		UIInput input = Child("DialogUIControl/Dialogs/EditName/Input").GetComponent<UIInput>();
		Assert.Equal("我", input.value);

		// The surrounding spaces are trimmed before the name is saved and shown in the player's
		// row.
		input.value = " 老王 ";
		Tap("DialogUIControl/Dialogs/EditName/Ok");
		Assert.False(Child("DialogUIControl/Dialogs/EditName").activeSelf);
		Assert.Equal("老王", GameRunningData.LoadData("RankName", ""));
		Assert.Equal("老王", Me()._Name.text);

		// Each refused value leaves the saved name unchanged, and the editor reopens with the last
		// accepted name.
		foreach (string bad in new[] { "Fuck王", "   " })
		{
			Tap(Me().mine);
			Assert.Equal("老王", input.value);
			input.value = bad;
			Tap("DialogUIControl/Dialogs/EditName/Ok");
			Assert.Equal("老王", GameRunningData.LoadData("RankName", ""));
		}
		// The accepted name must still show after a restart.
		Fresh.Restart();
		Play("Level");
		Tap("Buttons/Rank", 3f);
		Assert.Equal("老王", Me()._Name.text);
	}

	/// <summary>
	/// Order matters: gold, gems, medical, grenades, matching the positions Granted compares.
	/// </summary>
	static int[] Stock(GameRunningData d)
	{
		return new[] { d.GoldSize, d.GemSize, d.MedicalCount, d.GrenadesCount };
	}

	// what one spin of that slot granted: exactly one of its SlotData rows
	static void Granted(int slot, int[] before, int[] after, int cost)
	{
		// The cost is added back to the gold delta. For example, if a 1000-gold spin pays a
		// 200-gold row and gold goes from 5000 to 4200, then diff[0] = 4200 - 5000 + 1000 = 200.
		// Row types 0, 1, 4 and 5 map to those four positions.
		int[] diff = { after[0] - before[0] + cost, after[1] - before[1], after[2] - before[2], after[3] - before[3] };
		Assert.Contains(DataManager.SlotDatas.Objects.Where(s => s.Id == slot), s =>
			diff.SequenceEqual(new[] { s.Type == 0 ? s.Amount : 0, s.Type == 1 ? s.Amount : 0, s.Type == 4 ? s.Amount : 0, s.Type == 5 ? s.Amount : 0 }));
	}

	[Fact]
	public void SlotSpinsFreeThenForGoldAndGrantsARowOfItsTable()
	{
		GameRunningData data = Hub();
		Tap("Buttons/Slot");
		Assert.True(Child("Panels/Slot/Slots/0/Button/Free").activeSelf);
		// The first slot's free spin is available and its reel has 6 children.
		Assert.Equal(6, Child("Panels/Slot/Slots/0/Reel").transform.childCount);

		int[] before = Stock(data);
		// A 0.1 s wait catches the reel still spinning. Five seconds later it has stopped and paid
		// out.
		Tap("Panels/Slot/Slots/0/Button", 0.1f);
		Assert.True(Child("Panels/Slot/Slots/0").GetComponent<Slot>().scrollFlag);
		Engine.Run(5f);
		Assert.False(Child("Panels/Slot/Slots/0").GetComponent<Slot>().scrollFlag);
		Granted(0, before, Stock(data), 0);
		// The free spin stores a time in SlotTime[0] and switches the button to cash. The
		// countdown reads 30:00 or, if a few seconds have passed, 29:5x.
		Assert.NotEqual(0, data.SlotTime[0]);
		Assert.True(Child("Panels/Slot/Slots/0/Button/Cash").activeSelf);
		Assert.Matches("^(30:00|29:5[0-9])$", Text("Panels/Slot/Slots/0/Time"));

		before = Stock(data);
		// A second spin costs 1000 gold, which Granted adds back before matching rows.
		Tap("Panels/Slot/Slots/0/Button", 5f);
		Granted(0, before, Stock(data), 1000);

		// Moving the stored time back 1800 seconds (30 minutes) expires the cooldown. The next
		// tick clears it to 0 and restores the free spin.
		data.SlotTime[0] -= 1800;
		Engine.Run(1.1f);
		Assert.Equal(0, data.SlotTime[0]);
		Assert.True(Child("Panels/Slot/Slots/0/Button/Free").activeSelf);
	}

	[Fact]
	public void AGemSlotCostsTenGemsOnceItsFreeSpinIsUsed()
	{
		GameRunningData data = Hub();
		Tap("Buttons/Slot");
		Slot slot = Child("Panels/Slot/Slots/1").GetComponent<Slot>();
		// The free spin of slot 1 is used first. The next spin then costs 10 gems.
		Tap("Panels/Slot/Slots/1/Button", 5f);
		Assert.NotEqual(0, data.SlotTime[1]);
		int gems = data.GemSize;
		Tap("Panels/Slot/Slots/1/Button", 0.1f);
		Assert.Equal(gems - 10, data.GemSize);
		Assert.True(slot.scrollFlag);
		Engine.Run(5f);
		Assert.False(slot.scrollFlag);
	}

	[Fact]
	public void APaidSpinWithoutEnoughGoldDoesNotSpin()
	{
		// SlotTime[0] is set to the current server time in seconds, so slot 0's free spin is on
		// cooldown from the start.
		GameRunningData data = Hub(() => GameRunningData.Instance.SlotTime[0] = (int)(DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000));
		data.GoldSize = 500;
		Tap("Buttons/Slot");
		Assert.True(Child("Panels/Slot/Slots/0/Button/Cash").activeSelf);
		// With 500 gold, below the 1000 a paid spin costs, the reel stays still, gold stays at
		// 500, and the gift screen opens instead.
		Tap("Panels/Slot/Slots/0/Button", 0.1f);
		Assert.False(Child("Panels/Slot/Slots/0").GetComponent<Slot>().scrollFlag);
		Assert.Equal(500, data.GoldSize);
		Assert.True(GiftUIControl.Instance.gameObject.activeSelf);
	}
}
