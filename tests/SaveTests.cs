/*
 * Checks that the game's save survives a round trip through the Fresh helper. Each test changes
 * GameRunningData.Instance or PlayerPrefs inside the action given to Fresh.Saved or Fresh.Start,
 * then asserts on what is read back. The cases are a changed game restored intact, a CurrLevel
 * below zero wiping progress and keyed entries, a damaged save string being dropped, and an entry
 * of a foreign type loading as the default.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
	[Fact]
	public void SaveThenLoadRestoresAChangedGame()
	{
		Fresh.Saved(3, () =>
		{
			GameRunningData.Instance.GoldSize = 4321;
			GameRunningData.Instance.WeaponsBuyFlag.Add(4);
		});

		Assert.Equal(4321, GameRunningData.Instance.GoldSize);
		Assert.Equal(3, GameRunningData.Instance.CurrLevel);
		// Equal compares sequences in order, so the added 4 must follow the starting entries 2, 25
		// and 26.
		Assert.Equal(new[] { 2, 25, 26, 4 }, GameRunningData.Instance.WeaponsBuyFlag);
	}

	[Fact]
	public void LoadWipesProgressWhileCurrLevelIsBelowZero()
	{
		Fresh.Saved(-1, () =>
		{
			GameRunningData.Instance.GoldSize = 500;
			GameRunningData.SaveData("Fighting", 900);
		});

		// With -1 the level reads back as -2 and gold as 0. The wipe also reaches keyed data:
		// Fighting falls back to the default 200 instead of 900, and the GameRunningData string is
		// gone.
		Assert.Equal(-2, GameRunningData.Instance.CurrLevel);
		Assert.Equal(0, GameRunningData.Instance.GoldSize);
		Assert.Equal(200, GameRunningData.LoadData("Fighting", 200));
		Assert.Equal(string.Empty, PlayerPrefs.GetString("GameRunningData", string.Empty));
	}

	[Fact]
	public void ADamagedSaveIsDroppedAndTheMenuStartsANewGame()
	{
		Fresh.Start(() => PlayerPrefs.SetString("GameRunningData", "not a save!"));

		Assert.Equal(string.Empty, PlayerPrefs.GetString("GameRunningData", string.Empty));
		// With the save dropped, playing Battle directly gives LevelId -1.
		Fresh.Play("Battle");
		Assert.Equal(-1, GameRunningData.Instance.LevelId);
	}

	// a save holds the game's own classes and their lists and dictionaries; any other type stored in an entry is refused
	[Fact]
	public void ASaveLoadsTheGamesOwnTypesAndRefusesAnyOther()
	{
		Fresh.Saved(3, () =>
		{
			Util.GetItem(Item_Type.WeaponFragment, 401, 1, false);
			GameRunningData.Save<object>("RankList20", new System.Version(1, 2));
		});

		// One fragment 401 counts once, in the first of WeaponFragments[4]'s four slots.
		Assert.Equal(new[] { 1, 0, 0, 0 }, GameRunningData.Instance.WeaponFragments[4].WeaponFragmentNum);
		Assert.Null(GameRunningData.Load<object>("RankList20", null));
	}
}
