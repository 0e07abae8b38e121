/*
 * Computes the player's power score from a saved base value plus a share of each listed weapon's,
 * hero's and mech's DisplayOverall. It keeps the result in a static field and logs it as one
 * bucketed analytics event. ShowChangeDialog compares that stored value with the last value shown,
 * so GetAllFighting must run first for a change to appear. AddBaseFighting and its gold and gem
 * wrappers raise the saved base and then recompute.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightingControler
{
	/// <summary>
	/// Last total computed by GetAllFighting, read by ShowChangeDialog.
	/// </summary>
	private static int newFighting;

	/// <summary>
	/// Last total shown to the player; it starts at 0 until ShowChangeDialog first records a value.
	/// </summary>
	private static int showFighting;

	public static int GetAllFighting()
	{
		// The saved base defaults to 200 when nothing has been stored yet.
		int fighting = GameRunningData.LoadData("Fighting", 200);
		List<WeaponData> allWeaponDataShouldShow = PanelWeaponControler.GetAllWeaponDataShouldShow();
		foreach (WeaponData weaponData in allWeaponDataShouldShow)
		{
			// An unowned weapon adds 5% only if unlocked. An owned one adds 10%, plus 90% more if
			// equipped, so an equipped weapon counts in full: DisplayOverall 1000 gives 100 + 900
			// = 1000. Integer division truncates each share separately.
			if (!Util.IsHaveWeapon(weaponData.Id))
			{
				if (!Util.GetWeaponIsLock(weaponData))
				{
					fighting += weaponData.DisplayOverall * 5 / 100;
				}
			}
			else
			{
				fighting += weaponData.DisplayOverall * 10 / 100;
				// Checks the three weapon slots by original ID, so variants of the same weapon
				// match. The break keeps a weapon held in two slots from adding 90% twice.
				for (int i = 0; i < 3; i++)
				{
					if (GameRunningData.Instance.Weapons[i] != null && GameRunningData.Instance.Weapons[i].WeaponId != 0 && Util.GetOriginalID(GameRunningData.Instance.Weapons[i].WeaponId) == Util.GetOriginalID(weaponData.Id))
					{
						fighting += weaponData.DisplayOverall * 90 / 100;
						break;
					}
				}
			}
		}
		List<HeroData> allHeroDataShouldShow = PanelHeroControler.GetAllHeroDataShouldShow();
		foreach (HeroData heroData in allHeroDataShouldShow)
		{
			if (!Util.IsHaveHeroOrMech(heroData.Id))
			{
				if (!Util.GetHeroIsLock(heroData))
				{
					fighting += heroData.DisplayOverall * 5 / 100;
				}
			}
			else
			{
				fighting += heroData.DisplayOverall * 10 / 100;
				// Only the currently selected hero gets the extra 90%.
				if (Util.GetOriginalID(GameRunningData.Instance.HeroId) == Util.GetOriginalID(heroData.Id))
				{
					fighting += heroData.DisplayOverall * 90 / 100;
				}
			}
		}
		List<MechData> allMechDataShouldShow = PanelMechControler.GetAllMechDataShouldShow();
		foreach (MechData mechData in allMechDataShouldShow)
		{
			// Unlike weapons and heroes, an unowned mech adds nothing, not even 5%. The selected
			// mech ID defaults to 51.
			if (Util.IsHaveHeroOrMech(mechData.Id))
			{
				fighting += mechData.DisplayOverall * 10 / 100;
				if (Util.GetOriginalID(GameRunningData.LoadData("MechId", 51)) == Util.GetOriginalID(mechData.Id))
				{
					fighting += mechData.DisplayOverall * 90 / 100;
				}
			}
		}
		FightingControler.newFighting = fighting;
		// Sends exactly one event per call for totals above 0. Checking highest-first makes each
		// bucket's lower bound exclusive, so 70000 lands in "50001-70000". A total of 0 or less
		// sends no event.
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
		return fighting;
	}

	public static void ShowChangeDialog()
	{
		// Since showFighting starts at 0, the first computed value is only recorded, with no
		// dialog. After that, only increases show the dialog; decreases are recorded silently.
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
		int fighting = GameRunningData.LoadData("Fighting", 200);
		GameRunningData.SaveData("Fighting", fighting + value);
		// Recomputes so newFighting includes the new base; the returned total is ignored here.
		FightingControler.GetAllFighting();
	}

	public static void AddBaseFightingByGold(int goldValue)
	{
		// One point per 500 gold, truncated: 1499 gold adds 2.
		FightingControler.AddBaseFighting(goldValue / 500);
	}

	public static void AddBaseFightingByGem(int gemValue)
	{
		// Each gem adds 5 points.
		FightingControler.AddBaseFighting(gemValue * 5);
	}
}
