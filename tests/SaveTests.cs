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
		Fresh.Play("Battle");
		Assert.Equal(-1, GameRunningData.Instance.LevelId);
	}
}
