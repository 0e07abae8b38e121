/*
 * Checks the main menu: starting a new or saved game, the loading screen, settings, the exit paths
 * and the complaint panel. Fresh.Start opens a new game and Saved opens one at a given level. Each
 * tap goes through a local Tap that first asserts its target is on screen, so a hidden button
 * fails with its path rather than as a tap that did nothing. Escape is simulated by holding the
 * key while Engine.Run advances time, and Engine.QuitRequested shows whether the game asked to
 * quit.
 */
using UnityEngine;
using Xunit;
using static Fresh;

public class MainMenuTests
{
	/// <summary>
	/// Declaring Tap in this class hides the Fresh.Tap brought in by "using static". Inside the
	/// class, plain Tap calls resolve here, which is why the next call must name Fresh explicitly
	/// to avoid calling itself.
	/// </summary>
	static void Tap(string path)
	{
		Assert.True(Active(path), path + " is not on the screen");
		Fresh.Tap(path, 0);
	}

	[Fact]
	public void NewGameStartsTheTutorialBattle()
	{
		Fresh.Start();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// A new game reports CurrLevel -2. Starting it goes to the tutorial battle, level -1, with
		// 3 grenades.
		Assert.Equal(-2, GameRunningData.Instance.CurrLevel);

		Tap("StartButton");
		Engine.Run(6f);

		Assert.Equal("Battle", Application.loadedLevelName);
		Assert.Equal(-1, GameRunningData.Instance.LevelId);
		Assert.Equal(3, GameRunningData.Instance.GrenadesCount);
		Assert.Equal(-1, BattleScene.Instance.levelData.Id);
	}

	[Fact]
	public void SavedGameStartsTheLevelHubThroughTheLoadingScreen()
	{
		Saved(2);
		Assert.Equal(2, GameRunningData.Instance.CurrLevel);
		// A saved game at level 2 starts with no loading screen showing; it appears only after
		// Start is tapped.
		Assert.False(Active("Loading"));

		Tap("StartButton");
		Loading loading = Loading.Instance;
		Assert.True(loading.gameObject.activeSelf);
		// The loading label shows a tip prefixed with "TIPS:".
		Assert.StartsWith("TIPS:", loading.loadingAnimLable.text);
		Engine.Run(1f);
		// One second in, the bar must be partly filled, between 0.05 and 0.95, while the menu
		// scene is still loaded. One more second must move it further.
		float part = loading._uislider.value;
		Assert.InRange(part, 0.05f, 0.95f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Engine.Run(1f);
		Assert.True(loading._uislider.value > part);

		// Four more seconds, six in all, let the Level scene finish loading and its UI controller
		// appear.
		Engine.Run(4f);
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.NotNull(GameUIControler.m_pIns);
	}

	[Fact]
	public void SettingsToggleMusicAndSoundAndShowAboutAndInstructions()
	{
		Saved(2);
		Assert.False(Active("Setting"));
		Tap("SettingButton");
		Assert.True(Active("Setting/Music/MON"));
		Assert.False(Active("Setting/Music/MOFF"));
		Assert.False(Active("Setting/AboutButton"));

		// Tapping Music mutes the audio source and saves 0 under "Music"; Sound does the same for
		// NGUI sound volume under "Sound". The fallback values passed to GetFloat differ from what
		// is expected, so a missing key fails the check.
		Tap("Setting/Music");
		Assert.Equal(0f, AudioManager.Instance.audio.volume);
		Assert.Equal(0f, PlayerPrefs.GetFloat("Music", 1f));
		Assert.True(Active("Setting/Music/MOFF"));
		Tap("Setting/Sound");
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.Equal(0f, PlayerPrefs.GetFloat("Sound", 1f));
		Assert.True(Active("Setting/Sound/SOFF"));

		// The muted music must survive a restart. Setting MobileType to 3 here is what lets the
		// About button show further down, which was hidden on the first visit.
		Fresh.Restart();
		Assert.Equal(0f, AudioManager.Instance.audio.volume);
		PGIAPManager.sharedInstance.MobileType = 3;
		Tap("SettingButton");
		Assert.True(Active("Setting/Music/MOFF"));
		Tap("Setting/Music");
		Tap("Setting/Sound");
		// Tapping each toggle again restores volume 1.
		Assert.Equal(1f, AudioManager.Instance.audio.volume);
		Assert.Equal(1f, PlayerPrefs.GetFloat("Music", 0f));
		Assert.Equal(1f, NGUITools.soundVolume);
		Assert.True(Active("Setting/Sound/SON"));

		Tap("Setting/AboutButton");
		Assert.True(Active("Setting/About"));
		Tap("Setting/About/Back");
		Assert.False(Active("Setting/About"));

		Tap("Setting/InstructionButton");
		// The instructions have three pages: Left is hidden on page 1 and Right on page 3.
		// Stepping back from 3 lands on 2, whose tip reads "2/3".
		Assert.True(Active("Setting/Instruction/Pages/1"));
		Assert.False(Active("Setting/Instruction/Left"));
		Tap("Setting/Instruction/Right");
		Tap("Setting/Instruction/Right");
		Assert.True(Active("Setting/Instruction/Pages/3"));
		Assert.False(Active("Setting/Instruction/Pages/1"));
		Assert.False(Active("Setting/Instruction/Right"));
		Tap("Setting/Instruction/Left");
		Assert.Equal("2/3", Text("Setting/Instruction/Tips/2"));
		Assert.True(Active("Setting/Instruction/Tips/2"));
		Tap("Setting/Instruction/Back");
		Tap("Setting/Back");
		Assert.False(Active("Setting"));
	}

	[Fact]
	public void EscapeShowsTheExitDialogWithTomorrowsAward()
	{
		// With award 2 as the last one taken, the exit dialog previews the next day's award, day
		// 3.
		Saved(2, () => GameRunningData.Instance.Last_Award_Which = 2);
		Assert.False(Active("Exit"));

		// Escape is held for 1.2 seconds, then released, and one more frame lets the menu react.
		Input.SetKey(KeyCode.Escape, true);
		Engine.Run(1.2f);
		Input.SetKey(KeyCode.Escape, false);
		Engine.Step();

		Assert.True(Active("Exit"));
		Assert.Equal(3, Fresh.Scene<DailyAwardsUI>().Day);
		DailyAwardsData day3 = DataManager.DailyAwardsDatas.GetObject(3);
		Assert.Equal(day3.Text, Text("Exit/DailyAwardsUI/Name"));
		Assert.Equal("x" + day3.Amount, Text("Exit/DailyAwardsUI/Count"));

		// Back closes the exit dialog without quitting. Pressing Escape again and choosing Ok does
		// quit.
		Tap("Exit/Back");
		Assert.False(Active("Exit"));
		Assert.False(Engine.QuitRequested);

		Input.SetKey(KeyCode.Escape, true);
		Engine.Run(1.2f);
		Tap("Exit/Ok");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ExitButtonOffersTheBeginnerPackThenQuits()
	{
		Saved(2);
		// In a saved game ShowOpenGift is 1, so the exit button first offers the beginner pack.
		// Closing that pack then quits.
		Assert.Equal(1, PGIAPManager.sharedInstance.ShowOpenGift);
		Tap("ExitButton");
		Assert.False(Engine.QuitRequested);
		Assert.True(Active("GiftUIControl/Gifts/XINSHOU"));
		Assert.Equal(DataManager.GiftDatas.GetObject(1).Gift1Text, Text("GiftUIControl/Gifts/XINSHOU/Gift1Text"));

		Tap("GiftUIControl/Close");
		Assert.True(Engine.QuitRequested);

		// With ShowOpenGift at 0 the exit button quits straight away.
		Saved(2);
		PGIAPManager.sharedInstance.ShowOpenGift = 0;
		Tap("ExitButton");
		Assert.True(Engine.QuitRequested);

		// In a new game the exit button quits at once even with ShowOpenGift at 1.
		Fresh.Start();
		PGIAPManager.sharedInstance.ShowOpenGift = 1;
		Tap("ExitButton");
		Assert.True(Engine.QuitRequested);
		// In a new game Escape also quits directly, without showing the exit dialog.
		Fresh.Start();
		Input.SetKey(KeyCode.Escape, true);
		Engine.Run(1.2f);
		Assert.True(Engine.QuitRequested);
		Assert.False(Active("Exit"));
	}

	[Fact]
	public void ComplaintPanelShowsItsFiveTexts()
	{
		Fresh.Start();
		Assert.False(Active("Tousu"));

		// The panel's five labels must match the five GlobalText complaint texts in order.
		Tap("TousuButton");
		Assert.True(Active("Tousu"));
		Assert.Equal(GlobalText.TousuText1, Text("Tousu/Text1"));
		Assert.Equal(GlobalText.TousuText2, Text("Tousu/Text2"));
		Assert.Equal(GlobalText.TousuText3, Text("Tousu/Text3"));
		Assert.Equal(GlobalText.TousuText4, Text("Tousu/Text4"));
		Assert.Equal(GlobalText.TousuText5, Text("Tousu/Text5"));
		Tap("Tousu/Back");
		Assert.False(Active("Tousu"));
	}
}
