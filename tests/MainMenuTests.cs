using UnityEngine;
using Xunit;

public class MainMenuTests
{
	static void SavedGame(int currLevel, int lastAward = 0)
	{
		Fresh.Start(() =>
		{
			GameRunningData.Instance.CurrLevel = currLevel;
			GameRunningData.Instance.Last_Award_Which = lastAward;
			GameRunningData.Save();
		});
	}

	static void Tap(string path)
	{
		GameObject button = Fresh.Child(path);
		Assert.True(button.activeInHierarchy, path + " is not on the screen");
		UICamera.Tap(button);
		Engine.Step();
	}

	static bool Shown(string path)
	{
		return Fresh.Child(path).activeInHierarchy;
	}

	static string Label(string path)
	{
		return Fresh.Child(path).GetComponent<UILabel>().text;
	}

	[Fact]
	public void NewGameStartsTheTutorialBattle()
	{
		Fresh.Start();
		Assert.Equal("MainMenu", Application.loadedLevelName);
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
		SavedGame(2);
		Assert.Equal(2, GameRunningData.Instance.CurrLevel);
		Assert.False(Shown("Loading"));

		Tap("StartButton");
		Loading loading = Loading.Instance;
		Assert.True(loading.gameObject.activeSelf);
		Assert.StartsWith("TIPS:", loading.loadingAnimLable.text);
		Engine.Run(1f);
		float part = loading._uislider.value;
		Assert.InRange(part, 0.05f, 0.95f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Engine.Run(1f);
		Assert.True(loading._uislider.value > part);

		Engine.Run(4f);
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.NotNull(GameUIControler.m_pIns);
	}

	[Fact]
	public void SettingsToggleMusicAndSoundAndShowAboutAndInstructions()
	{
		SavedGame(2);
		Assert.False(Shown("Setting"));
		Tap("SettingButton");
		Assert.True(Shown("Setting/Music/MON"));
		Assert.False(Shown("Setting/Music/MOFF"));
		Assert.False(Shown("Setting/AboutButton"));

		Tap("Setting/Music");
		Assert.Equal(0f, AudioManager.Instance.audio.volume);
		Assert.Equal(0f, PlayerPrefs.GetFloat("Music", 1f));
		Assert.True(Shown("Setting/Music/MOFF"));
		Tap("Setting/Sound");
		Assert.Equal(0f, NGUITools.soundVolume);
		Assert.Equal(0f, PlayerPrefs.GetFloat("Sound", 1f));
		Assert.True(Shown("Setting/Sound/SOFF"));

		Fresh.Restart();
		Assert.Equal(0f, AudioManager.Instance.audio.volume);
		PGIAPManager.sharedInstance.MobileType = 3;
		Tap("SettingButton");
		Assert.True(Shown("Setting/Music/MOFF"));
		Tap("Setting/Music");
		Tap("Setting/Sound");
		Assert.Equal(1f, AudioManager.Instance.audio.volume);
		Assert.Equal(1f, PlayerPrefs.GetFloat("Music", 0f));
		Assert.Equal(1f, NGUITools.soundVolume);
		Assert.True(Shown("Setting/Sound/SON"));

		Tap("Setting/AboutButton");
		Assert.True(Shown("Setting/About"));
		Tap("Setting/About/Back");
		Assert.False(Shown("Setting/About"));

		Tap("Setting/InstructionButton");
		Assert.True(Shown("Setting/Instruction/Pages/1"));
		Assert.False(Shown("Setting/Instruction/Left"));
		Tap("Setting/Instruction/Right");
		Tap("Setting/Instruction/Right");
		Assert.True(Shown("Setting/Instruction/Pages/3"));
		Assert.False(Shown("Setting/Instruction/Pages/1"));
		Assert.False(Shown("Setting/Instruction/Right"));
		Tap("Setting/Instruction/Left");
		Assert.Equal("2/3", Label("Setting/Instruction/Tips/2"));
		Assert.True(Shown("Setting/Instruction/Tips/2"));
		Tap("Setting/Instruction/Back");
		Tap("Setting/Back");
		Assert.False(Shown("Setting"));
	}

	[Fact]
	public void EscapeShowsTheExitDialogWithTomorrowsAward()
	{
		SavedGame(2, 2);
		Assert.False(Shown("Exit"));

		Input.SetKey(KeyCode.Escape, true);
		Engine.Run(1.2f);
		Input.SetKey(KeyCode.Escape, false);
		Engine.Step();

		Assert.True(Shown("Exit"));
		Assert.Equal(3, Fresh.Scene<DailyAwardsUI>().Day);
		DailyAwardsData day3 = DataManager.DailyAwardsDatas.GetObject(3);
		Assert.Equal(day3.Text, Label("Exit/DailyAwardsUI/Name"));
		Assert.Equal("x" + day3.Amount, Label("Exit/DailyAwardsUI/Count"));

		Tap("Exit/Back");
		Assert.False(Shown("Exit"));
		Assert.False(Engine.QuitRequested);

		Input.SetKey(KeyCode.Escape, true);
		Engine.Run(1.2f);
		Tap("Exit/Ok");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ExitButtonOffersTheBeginnerPackThenQuits()
	{
		SavedGame(2);
		Assert.Equal(1, PGIAPManager.sharedInstance.ShowOpenGift);
		Tap("ExitButton");
		Assert.False(Engine.QuitRequested);
		Assert.True(Shown("GiftUIControl/Gifts/XINSHOU"));
		Assert.Equal(DataManager.GiftDatas.GetObject(1).Gift1Text, Label("GiftUIControl/Gifts/XINSHOU/Gift1Text"));

		Tap("GiftUIControl/Close");
		Assert.True(Engine.QuitRequested);

		SavedGame(2);
		PGIAPManager.sharedInstance.ShowOpenGift = 0;
		Tap("ExitButton");
		Assert.True(Engine.QuitRequested);

		Fresh.Start();
		PGIAPManager.sharedInstance.ShowOpenGift = 1;
		Tap("ExitButton");
		Assert.True(Engine.QuitRequested);
		Fresh.Start();
		Input.SetKey(KeyCode.Escape, true);
		Engine.Run(1.2f);
		Assert.True(Engine.QuitRequested);
		Assert.False(Shown("Exit"));
	}

	[Fact]
	public void ComplaintPanelShowsItsFiveTexts()
	{
		Fresh.Start();
		Assert.False(Shown("Tousu"));

		Tap("TousuButton");
		Assert.True(Shown("Tousu"));
		Assert.Equal(GlobalText.TousuText1, Label("Tousu/Text1"));
		Assert.Equal(GlobalText.TousuText2, Label("Tousu/Text2"));
		Assert.Equal(GlobalText.TousuText3, Label("Tousu/Text3"));
		Assert.Equal(GlobalText.TousuText4, Label("Tousu/Text4"));
		Assert.Equal(GlobalText.TousuText5, Label("Tousu/Text5"));
		Tap("Tousu/Back");
		Assert.False(Shown("Tousu"));
	}
}
