using System.Collections.Generic;
using UnityEngine;

public class FightingControler
{
	private static int newFighting;

	private static int showFighting;

	public static int GetAllFighting()
	{
		int num = GameRunningData.LoadData("Fighting", 200);
		List<WeaponData> allWeaponDataShouldShow = PanelWeaponControler.GetAllWeaponDataShouldShow();
		foreach (WeaponData current in allWeaponDataShouldShow)
		{
			if (!Util.IsHaveWeapon(current.Id))
			{
				if (!Util.GetWeaponIsLock(current))
				{
					num += current.DisplayOverall * 5 / 100;
				}
			}
			else
			{
				num += current.DisplayOverall * 10 / 100;
				for (int i = 0; i < 3; i++)
				{
					if (GameRunningData.Instance.Weapons[i] != null && GameRunningData.Instance.Weapons[i].WeaponId != 0 && Util.GetOriginalID(GameRunningData.Instance.Weapons[i].WeaponId) == Util.GetOriginalID(current.Id))
					{
						num += current.DisplayOverall * 90 / 100;
						break;
					}
				}
			}
		}
		List<HeroData> allHeroDataShouldShow = PanelHeroControler.GetAllHeroDataShouldShow();
		foreach (HeroData current2 in allHeroDataShouldShow)
		{
			if (!Util.IsHaveHeroOrMech(current2.Id))
			{
				if (!Util.GetHeroIsLock(current2))
				{
					num += current2.DisplayOverall * 5 / 100;
				}
			}
			else
			{
				num += current2.DisplayOverall * 10 / 100;
				if (Util.GetOriginalID(GameRunningData.Instance.HeroId) == Util.GetOriginalID(current2.Id))
				{
					num += current2.DisplayOverall * 90 / 100;
				}
			}
		}
		List<MechData> allMechDataShouldShow = PanelMechControler.GetAllMechDataShouldShow();
		foreach (MechData current3 in allMechDataShouldShow)
		{
			if (Util.IsHaveHeroOrMech(current3.Id))
			{
				num += current3.DisplayOverall * 10 / 100;
				if (Util.GetOriginalID(GameRunningData.LoadData("MechId", 51)) == Util.GetOriginalID(current3.Id))
				{
					num += current3.DisplayOverall * 90 / 100;
				}
			}
		}
		FightingControler.newFighting = num;
		if (FightingControler.newFighting > 100000)
		{
			CollectInfoManager.OrdinaryEvent("Fighting_100000+", true);
		}
		else if (FightingControler.newFighting > 70000)
		{
			CollectInfoManager.OrdinaryEvent("Fighting_70001-100000", true);
		}
		else if (FightingControler.newFighting > 50000)
		{
			CollectInfoManager.OrdinaryEvent("Fighting_50001-70000", true);
		}
		else if (FightingControler.newFighting > 30000)
		{
			CollectInfoManager.OrdinaryEvent("Fighting_30001-50000", true);
		}
		else if (FightingControler.newFighting > 20000)
		{
			CollectInfoManager.OrdinaryEvent("Fighting_20001-30000", true);
		}
		else if (FightingControler.newFighting > 10000)
		{
			CollectInfoManager.OrdinaryEvent("Fighting_10001-20000", true);
		}
		else if (FightingControler.newFighting > 6000)
		{
			CollectInfoManager.OrdinaryEvent("Fighting_6001-10000", true);
		}
		else if (FightingControler.newFighting > 3000)
		{
			CollectInfoManager.OrdinaryEvent("Fighting_3001-6000", true);
		}
		else if (FightingControler.newFighting > 1000)
		{
			CollectInfoManager.OrdinaryEvent("Fighting_1001-3000", true);
		}
		else if (FightingControler.newFighting > 0)
		{
			CollectInfoManager.OrdinaryEvent("Fighting_0-1000", true);
		}
		return num;
	}

	public static void ShowChangeDialog()
	{
		if (FightingControler.showFighting == FightingControler.newFighting)
		{
			return;
		}
		if (FightingControler.showFighting != 0 && FightingControler.showFighting < FightingControler.newFighting)
		{
			SimpleDialog.Instance.ShowItem(Item_Type.Fighting, FightingControler.showFighting, FightingControler.newFighting);
		}
		FightingControler.showFighting = FightingControler.newFighting;
	}

	public static void AddBaseFighting(int value)
	{
		int num = GameRunningData.LoadData("Fighting", 200);
		GameRunningData.SaveData("Fighting", num + value);
		FightingControler.GetAllFighting();
	}

	public static void AddBaseFightingByGold(int goldValue)
	{
		FightingControler.AddBaseFighting(goldValue / 500);
	}

	public static void AddBaseFightingByGem(int gemValue)
	{
		FightingControler.AddBaseFighting(gemValue * 5);
	}
}
