/*
 * Tests of the level hub and main menu economy: the gift tab, cash gifts, the shop's role gift,
 * timed icons, the daily award, tasks and exchange codes. Each test starts from a saved game
 * through the Fresh helpers, taps UI objects by path and asserts on GameRunningData.Instance or on
 * labels. Fresh resets PGIAPManager.PayAnswer to false at every new process, and that value
 * decides whether a cash purchase succeeds. Several tests therefore first see the purchase-failed
 * dialog, then set PayAnswer to true and buy again.
 */
using System;
using UnityEngine;
using Xunit;
using static Fresh;

public class GiftsTests
{
	// a saved game at level 2, started and taken to the level hub
	static GameRunningData Hub(int gems = 0, Action setup = null)
	{
		return ToLevel(2, () =>
		{
			GameRunningData.Instance.GemSize = gems;
			if (setup != null)
				setup();
		});
	}

	static void BuyFailShown()
	{
		Assert.True(Active("DialogUIControl/Dialogs/Buy_Fail"));
		Assert.Equal(GlobalText.Purchase_Fail, Text("DialogUIControl/Dialogs/Buy_Fail/Title"));
	}

	[Fact]
	public void GemGiftOfTheGiftTabIsGrantedAndShortGemsOfferTheTopUp()
	{
		// Sixty gems are enough for the gift priced at 50, so its button first shows Lingqu.
		GameRunningData data = Hub(60);
		int medical = data.MedicalCount, grenades = data.GrenadesCount;
		Tap("Buttons/Gift", 0);
		Engine.Run(1f);
		Assert.Equal("50", Text("Panels/Gift/GiftRoot/1/GemPrice"));
		Assert.Equal(GlobalText.Lingqu, Text("Panels/Gift/GiftRoot/1/Ok/Label"));

		// The first claim is paid in gems, 60 − 50 = 10, and adds five medkits and five grenades.
		// After 2.5 s the button switches to GouMai.
		Tap("Panels/Gift/GiftRoot/1/Ok", 0);
		Assert.Equal(10, data.GemSize);
		Assert.Equal(medical + 5, data.MedicalCount);
		Assert.Equal(grenades + 5, data.GrenadesCount);
		Engine.Run(2.5f);
		Assert.Equal(GlobalText.GouMai, Text("Panels/Gift/GiftRoot/1/Ok/Label"));

		// A paid second purchase adds 60 gems and spends 50 again, so gems go 10 → 20. It gives
		// five more medkits.
		PGIAPManager.PayAnswer = true;
		Tap("Panels/Gift/GiftRoot/1/Ok", 0);
		Assert.Equal(10 + 60 - 50, data.GemSize);
		Assert.Equal(medical + 10, data.MedicalCount);
	}

	[Fact]
	public void GiftTabShowsTheRoleGiftAndTheSummerGift()
	{
		Hub();
		Tap("Buttons/Gift", 0);
		Engine.Run(1f);
		// The tab opens on its first page with no Left arrow. Two Right taps reach page 3, where
		// Right hides.
		Assert.False(Active("Panels/Gift/Left"));
		Tap("Panels/Gift/Right", 0);
		Assert.Equal("火箭炮", Text("Panels/Gift/GiftRoot/2/Gift1Text"));
		Assert.Equal("熊头少女", Text("Panels/Gift/GiftRoot/2/Gift2Text"));

		Tap("Panels/Gift/Right", 0);
		Assert.False(Active("Panels/Gift/Right"));
		Assert.Equal("金币x30000", Text("Panels/Gift/GiftRoot/3/Gift1Text"));
		PGIAPManager.PayAnswer = true;
		// The paid page-3 gift gives 30000 gold and saves "Receive" under the "Summer" key.
		Tap("Panels/Gift/GiftRoot/3/Ok", 0);
		Assert.Equal(30000, GameRunningData.Instance.GoldSize);
		Assert.Equal("Receive", GameRunningData.LoadData("Summer", string.Empty));
	}

	[Fact]
	public void CashGiftsFailUnpaidAndAPaidAnswerGrantsThem()
	{
		GameRunningData data = Hub();
		Tap("Icons/Beginner", 0);
		Assert.True(Active("GiftUIControl/Gifts/XINSHOU"));
		Engine.Run(1.1f);
		// One second after opening, the countdown label matches 0, then 2 or 3, a colon and two
		// digits.
		Assert.Matches("^0[23]:[0-5][0-9]$", Text("GiftUIControl/Gifts/XINSHOU/FreeTimeLeft"));
		// Unpaid: the failure dialog shows, and neither the flag nor the gold changes.
		Tap("GiftUIControl/Gifts/XINSHOU/Ok", 0);
		BuyFailShown();
		Assert.False(data.LuckyGiftIsBuy);
		Assert.Equal(0, data.GoldSize);

		PGIAPManager.PayAnswer = true;
		// Paid: 20000 gold and 200 gems are granted, and the gift dialog and its icon close.
		Tap("GiftUIControl/Gifts/XINSHOU/Ok", 0);
		Assert.True(data.LuckyGiftIsBuy);
		Assert.Equal(20000, data.GoldSize);
		Assert.Equal(200, data.GemSize);
		Assert.False(Active("GiftUIControl"));
		Assert.False(Active("Icons/Beginner"));

		// PayAnswer is still true, so the weekend gift buys at once and gold goes from 20000 to
		// 50000.
		Tap("Icons/Weekend", 0);
		Assert.Equal("仅需12元。", Text("GiftUIControl/Gifts/ZHOUMO/Text5"));
		Tap("GiftUIControl/Gifts/ZHOUMO/Ok", 0);
		Assert.Equal(50000, data.GoldSize);
		Assert.Equal("Receive", GameRunningData.LoadData("Weekend", string.Empty));
		Assert.False(Active("Icons/Weekend"));
	}

	[Fact]
	public void RoleGiftOfTheShopDialogBuysThroughTheGiftEvent()
	{
		GameRunningData data = Hub();
		// Opening the shop's buy dialog directly, its first gift item holds buy data 11.
		GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopBuy();
		Engine.Step();
		ShopGiftItem item = Child("DialogUIControl/Dialogs/Shop/Gold/Grid").GetComponentInChildren<ShopGiftItem>();
		Assert.Equal(11, item._buyData.Id);
		Tap(item.transform.Find("Price").gameObject, 0);
		BuyFailShown();
		Assert.DoesNotContain(3, data.CharactersBuyFlag);

		PGIAPManager.PayAnswer = true;
		// Once paid, the item grants character 3, weapon 8 and 100 gems.
		Tap(item.transform.Find("Price").gameObject, 0);
		Assert.Contains(3, data.CharactersBuyFlag);
		Assert.Contains(8, data.WeaponsBuyFlag);
		Assert.Equal(100, data.GemSize);
	}

	[Fact]
	public void TimedGiftIconsCountDownOnServerTime()
	{
		Hub();
		// The weekend countdown lies between one second and 59 minutes. A second later the icon
		// shows the remaining time formatted by Util.ToTimeMinutes.
		int left = GiftTimeCount.GetWeekendTime();
		Assert.InRange(left, 1, 59 * 60);
		Engine.Run(1f);
		Assert.Equal(Util.ToTimeMinutes(GiftTimeCount.GetWeekendTime()), Text("Icons/Weekend/timeCount"));
	}

	[Fact]
	public void DailyAwardIsClaimedOnceADayAndTheNextDayOffersTheNext()
	{
		// The first day's award is 1000 gold and sets Last_Award_Which to 1.
		GameRunningData data = Hub();
		Assert.True(Active("DailyAwards"));
		Assert.Equal("x1000", Text("DailyAwards/Days/1/Count"));
		Assert.True(Active("DailyAwards/Days/1/CurrDay"));
		Tap("DailyAwards/Receive", 0);
		Assert.Equal(1000, data.GoldSize);
		Assert.Equal(1, data.Last_Award_Which);
		Assert.True(data.DailyAwardsHasReceived);
		Assert.False(Active("DailyAwards"));

		// Reopened on the same day, the dialog shows the next day's reward, and Receive grants
		// nothing more.
		Tap("Buttons/DailyAwards", 0);
		Assert.Equal("明日奖励", Text("DailyAwards/Title"));
		Tap("DailyAwards/Receive", 0);
		Assert.Equal(1000, data.GoldSize);
		Assert.Equal(1, data.Last_Award_Which);

		// ShowDailyAwards is set to yesterday as a yyyyMMdd integer and saved. A restart on the
		// same prefs then offers day 2, which gives two grenades.
		data.ShowDailyAwards = int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
		GameRunningData.Save();
		Fresh.Restart();
		data = Play();
		Assert.True(Active("DailyAwards/Days/1/Get"));
		Assert.True(Active("DailyAwards/Days/2/CurrDay"));
		int grenades = data.GrenadesCount;
		Tap("DailyAwards/Receive", 0);
		Assert.Equal(grenades + 2, data.GrenadesCount);
		Assert.Equal(2, data.Last_Award_Which);
	}

	[Fact]
	public void With360TheDailyClaimGoesThroughTheLogin()
	{
		GameRunningData data = Hub();
		// Is360 is reset in finally. With it on, Receive closes the dialog without marking the
		// award taken or granting gold.
		PGIAPManager.sharedInstance.Is360 = 1;
		try
		{
			Tap("DailyAwards/Receive", 0);
		}
		finally
		{
			PGIAPManager.sharedInstance.Is360 = 0;
		}
		Assert.False(Active("DailyAwards"));
		Assert.False(data.DailyAwardsHasReceived);
		Assert.Equal(0, data.GoldSize);
	}

	[Fact]
	public void TasksProgressFromLevelsAndKillsAndSubmittingGrantsAndMovesOn()
	{
		// The setup runs before the save, so one kill and one cleared level are stored. Task 1 is
		// then ready to submit for 500 gold.
		GameRunningData data = Hub(0, () =>
		{
			TaskControler.TypeKill(1);
			TaskControler.TypeLevel(1);
		});
		Assert.Contains("通关", Text("Panels/Map/taskButton/taskText"));
		Assert.Contains("领取奖励", Text("Panels/Map/taskButton/taskText"));
		Assert.True(Active("Task/Button/SubmitButton"));
		Tap("Task/Button/SubmitButton", 0);
		Assert.Equal(500, data.GoldSize);
		Task task = TaskControler.LoadTask();
		Assert.Equal(2, task.taskId);
		Assert.Equal(Task.TaskStatus.UnFinish, task.taskStatus);
		Assert.Equal(2, GameRunningData.LoadData("taskId", 0));

		// Task 2 needs ten kills and pays 800, bringing gold to 1300.
		for (int i = 0; i < 10; i++)
			TaskControler.TypeKill(1);
		Tap("Panels/Map/taskButton", 0);
		Assert.Equal("10/10", Text("Task/progressText"));
		Assert.True(Active("Task/Type/Kill"));
		Tap("Task/Button/SubmitButton", 0);
		Assert.Equal(1300, data.GoldSize);
		Assert.Equal(3, TaskControler.LoadTask().taskId);
		Assert.True(Active("Task/Type/UpGrade"));
		Assert.Equal("0/1", Text("Task/progressText"));

		// Task 3 is an upgrade task: an upgrade with first argument 2 adds no progress, and one
		// with 1 completes it.
		TaskControler.TypeUpgrade(2, 1);
		Assert.Equal(0, TaskControler.LoadTask().progress);
		TaskControler.TypeUpgrade(1, 1);
		Assert.Equal(Task.TaskStatus.UnSubmit, TaskControler.LoadTask().taskStatus);
	}

	[Fact]
	public void GoJumpsToTheTaskLevelOrTheUpgradeShopOrRefusesALockedLevel()
	{
		Hub(0, () =>
		{
			TaskControler.SaveTask(new Task { taskId = 8 });
		});
		Tap("Panels/Map/taskButton", 0);
		// Task 8's level is still locked, so GO shows the refusal and opens no Quest.
		Tap("Task/Button/GOButton", 0);
		Assert.Equal("该关卡未解锁", Text("SimpleDialog/Items/Text/Label"));
		Assert.False(Active("Quest"));

		TaskControler.SaveTask(new Task { taskId = 4 });
		Tap("Panels/Map/taskButton", 0);
		// Task 4 opens the Quest panel, and task 3's GO leads to the Shop within a second.
		Tap("Task/Button/GOButton", 0);
		Assert.True(Active("Quest"));

		TaskControler.SaveTask(new Task { taskId = 3 });
		Tap("Panels/Map/taskButton", 0);
		Tap("Task/Button/GOButton", 0);
		Engine.Run(1f);
		Assert.True(Active("Shop"));
	}

	// a new install with a saved game, that code typed into the exchange of the main menu's settings
	static GameRunningData Exchange(string code)
	{
		// Saved leaves the game at the main menu, where the settings hold the exchange.
		Saved(2);
		Tap("SettingButton", 0);
		Tap("Setting/Exchange", 0);
		Child("ExchangeUI/Exchange/Input").GetComponent<UIInput>().value = code;
		Tap("ExchangeUI/Exchange/Ok", 0);
		return GameRunningData.Instance;
	}

	[Fact]
	public void ExchangeCodeGrantsOnePickOncePerInstallAndWrongCodesAreRefused()
	{
		Exchange("abc");
		// A wrong code shows the error and keeps the exchange panel open.
		Assert.Equal(GlobalText.DuiHuanError, Text("SimpleDialog/Items/Text/Label"));
		Assert.True(Active("ExchangeUI/Exchange"));

		// the weapon is one pick in ten: the code's other prizes at probability 0 while the right code is typed
		SlotData[] others = DataManager.SlotDatas.Objects.FindAll(s => s.Id == 100 && s.Type != 7).ToArray();
		float[] odds = Array.ConvertAll(others, s => s.Probability);
		Array.ForEach(others, s => s.Probability = 0);
		GameRunningData data = Exchange("hjlsjsfx");
		for (int i = 0; i < others.Length; i++)
			others[i].Probability = odds[i];
		// The draw gives weapon 9 and shows the success panel.
		Assert.True(Util.IsHaveWeapon(9));
		Assert.True(Active("ExchangeUI/Success"));
		Assert.False(Active("ExchangeUI/Exchange"));
		Assert.Equal("激光枪", Text("SimpleDialog/Items/Weapon/Text"));
		int gold = data.GoldSize, gems = data.GemSize, weapons = data.WeaponsBuyFlag.Count;

		Tap("ExchangeUI/Close", 0);
		// A restart on the same prefs opens the exchange at its success panel. Ok then leaves
		// gold, gems and the weapon count unchanged.
		Fresh.Restart();
		data = GameRunningData.Instance;
		Tap("SettingButton", 0);
		Tap("Setting/Exchange", 0);
		Assert.True(Active("ExchangeUI/Success"));
		Tap("ExchangeUI/Exchange/Ok", 0);
		Assert.Equal(new[] { gold, gems, weapons }, new[] { data.GoldSize, data.GemSize, data.WeaponsBuyFlag.Count });
	}
}
