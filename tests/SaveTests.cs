using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	// A start of the game as MainmenuUIControler.Awake does it: the save in the prefs file, read anew.
	static string NewStart(string prefsFile = null)
	{
		if (prefsFile == null)
			prefsFile = Path.Combine(Path.GetTempPath(), "save-" + Path.GetRandomFileName() + ".prefs");
		Engine.Reset(prefsFile);
		GameRunningData.Instance = null;
		GameRunningData.Load();
		return prefsFile;
	}

	[Fact]
	public void SaveThenLoadRestoresAChangedGame()
	{
		string prefsFile = NewStart();
		GameRunningData.Instance.GoldSize = 4321;
		GameRunningData.Instance.CurrLevel = 3;
		GameRunningData.Instance.WeaponsBuyFlag.Add(4);
		GameRunningData.SaveData("RankRefresh", false);
		GameRunningData.Save();

		NewStart(prefsFile);

		Assert.Equal(4321, GameRunningData.Instance.GoldSize);
		Assert.Equal(3, GameRunningData.Instance.CurrLevel);
		Assert.Equal(new[] { 2, 25, 26, 4 }, GameRunningData.Instance.WeaponsBuyFlag);
		Assert.False(GameRunningData.LoadData<bool>("RankRefresh", true));
	}

	[Fact]
	public void ANewGameHasTheDefaults()
	{
		NewStart();

		GameRunningData data = GameRunningData.Instance;
		Assert.Equal(-2, data.CurrLevel);
		Assert.Equal(0, data.GoldSize);
		Assert.Equal(0, data.GemSize);
		Assert.Equal(new[] { 2, 25, 26 }, data.WeaponsBuyFlag);
		Assert.Equal(new[] { 2 }, data.CharactersBuyFlag);
		Assert.Equal(2, data.HeroId);
		Assert.Equal(26, data.Weapons[0].WeaponId);
		Assert.Equal(2, data.Weapons[1].WeaponId);
	}

	[Fact]
	public void LoadWipesProgressWhileCurrLevelIsBelowZero()
	{
		string prefsFile = NewStart();
		GameRunningData.Instance.GoldSize = 500;
		GameRunningData.Instance.CurrLevel = -1;
		GameRunningData.SaveData("Fighting", 900);
		GameRunningData.Save();

		NewStart(prefsFile);

		Assert.Equal(-2, GameRunningData.Instance.CurrLevel);
		Assert.Equal(0, GameRunningData.Instance.GoldSize);
		Assert.Equal(200, GameRunningData.LoadData("Fighting", 200));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("GameRunningData", string.Empty));
	}
}
