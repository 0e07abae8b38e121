/*
 * Runs one shop tile that spends gold or gems on a consumable, depending on its ID. A click is
 * priced by item ID and checked with Util.CanBuy. If the check fails, it opens the buy-gems
 * dialog. If it passes, it deducts from GameRunningData.Instance and grants the goods through
 * Util.GetItem. Every non-battle click ends by redrawing the tile and the gold and gem displays,
 * then saving.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuyItem : MonoBehaviour
{
	public int m_ItemID;

	private void OnEnable()
	{
		this.RefreshUI();
	}

	public void OnClick()
	{
		// Inside the "Battle" scene a click buys nothing; it only persists the current data and
		// skips the refresh at the end.
		if (Application.loadedLevelName.Equals("Battle"))
		{
			GameRunningData.Save();
			return;
		}
		int num = 0;
		int num2 = 0;
		// ID 1 costs 3000 gold for 5 medical items, ID 2 costs 4000 gold for 5 grenades, and ID 3
		// costs 10 gems to refill ammo; any other ID only refreshes and saves.
		switch (this.m_ItemID)
		{
		case 1:
			num = 3000;
			num2 = 0;
			if (!Util.CanBuy(num, num2))
			{
				DialogUIControl.Instance.ShowBuyGemsDialog(true, num, num2, null);
			}
			else
			{
				CollectInfoManager.OrdinaryEvent("BuyHealBoxSuccess", false);
                GameRunningData.Instance.GemSize -= num2;
                GameRunningData.Instance.GoldSize -= num;
				Util.GetItem(Item_Type.Medical, 0, 5, true);
			}
			break;
		case 2:
			num = 4000;
			num2 = 0;
			// While guide zone 92 is active, one grenade is granted with no price check and no
			// deduction.
			if (GuideUIControler.m_pIns.currGuide != null && GuideUIControler.m_pIns.currGuide.ZoneId == 92)
			{
				Util.GetItem(Item_Type.Grenade, 0, 1, true);
			}
			else if (!Util.CanBuy(num, num2))
			{
				DialogUIControl.Instance.ShowBuyGemsDialog(true, num, num2, null);
			}
			else
			{
				CollectInfoManager.OrdinaryEvent("BuyBombSuccess", false);
                GameRunningData.Instance.GemSize -= num2;
                GameRunningData.Instance.GoldSize -= num;
				Util.GetItem(Item_Type.Grenade, 0, 5, true);
			}
			break;
		case 3:
			num = 0;
			num2 = 10;
			if (!Util.CanBuy(num, num2))
			{
				DialogUIControl.Instance.ShowBuyGemsDialog(true, num, num2, null);
			}
			else
			{
				// flag stays true only if every weapon already had at least 8 ammo boxes, so gems
				// are charged only when at least one weapon was topped up to 8.
				bool flag = true;
				List<BattleWeapon> list = GameRunningData.LoadAllWeaponsAmmo();
				foreach (BattleWeapon battleWeapon in list)
				{
					if (battleWeapon.AmmoBox < 8)
					{
						flag = false;
						battleWeapon.AmmoBox = 8;
					}
				}
				GameRunningData.SaveAllWeaponsAmmo(list);
				if (!flag)
				{
                    GameRunningData.Instance.GemSize -= num2;
                    GameRunningData.Instance.GoldSize -= num;
					SimpleDialog.Instance.ShowTips("恭喜您，所有武器的弹夹已补满！");
					CollectInfoManager.BuyAmmoSuccess("-101");
				}
				else
				{
					SimpleDialog.Instance.ShowTips("弹夹已满，无法购买！");
				}
			}
			break;
		}
		this.RefreshUI();
		GameRunningData.Save();
	}

	/// <summary>
	/// Only IDs 1 and 2 have a count label; every ID still refreshes whichever gold and gem
	/// displays currently have an instance.
	/// </summary>
	public void RefreshUI()
	{
		switch (this.m_ItemID)
		{
		case 1:
			if (base.GetComponentInChildren<UILabel>() != null)
			{
				base.GetComponentInChildren<UILabel>().text = GameRunningData.Instance.MedicalCount.ToString();
			}
			break;
		case 2:
			if (base.GetComponentInChildren<UILabel>() != null)
			{
				base.GetComponentInChildren<UILabel>().text = GameRunningData.Instance.GrenadesCount.ToString();
			}
			break;
		}
		if (ShopUIControler.m_pIns != null)
		{
			ShopUIControler.m_pIns.RefreshGoldAndGem();
		}
		if (GameUIControler.m_pIns != null)
		{
			GameUIControler.m_pIns.RefreshGoldAndGem();
		}
	}
}
