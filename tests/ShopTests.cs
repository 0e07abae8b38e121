/*
 * Plays the Level hub's shop by tapping UI paths through the Fresh helpers, then checks both the
 * widgets and the live save, reached through Data. Hub builds the saved game with set gold and
 * gems and runs Today and any extra setup before the hub starts. The tests cover buying, equipping
 * and upgrading heroes, weapons and mechs, building them from fragments, locked and unaffordable
 * items, paid packs through PGIAPManager with its answer switched, consumables, and the battle's
 * buy button. All the tests share the static save, PlayerPrefs and PGIAPManager's static state.
 * The assembly setting in Usings.cs keeps them from running in parallel.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Fresh;

public class ShopTests
{
	// a saved game at that level with that money, started into the Level hub
	static void Hub(int currLevel, int gold, int gems, Action more = null)
	{
		ToLevel(currLevel, () =>
		{
			GameRunningData.Instance.GoldSize = gold;
			GameRunningData.Instance.GemSize = gems;
			Today();
			if (more != null)
				more();
		});
	}

	static GameRunningData Data { get { return GameRunningData.Instance; } }

	/// <summary>
	/// Index counts from 0 in the grid's order. Grid entry 2 holds weapon 4, entry 3 weapon 5 and
	/// entry 7 weapon 9, as the purchases below show.
	/// </summary>
	static void SelectWeapon(int index)
	{
		Tap(Items<WeaponItemScript>("Shop/Weapon/List/Grid")[index].gameObject, 0);
	}

	[Fact]
	public void HeroesBuyEquipUpgradeFromTheShop()
	{
		Hub(6, 200000, 1000);
		Tap("ShopEntry/Hero");
		Assert.True(Active("Shop/Hero"));
		// Opening the hero shop hides Panels. The list opens on entry 1, whose health reads 60.
		Assert.False(Active("Panels"));
		Assert.Equal(4, Items<HeroItemScript>("Shop/Hero/Items/Grid").Length);
		Assert.Equal("巴雷特", Items<HeroItemScript>("Shop/Hero/Items/Grid")[1].hero_name.text);
		Assert.Equal("60", Text("Shop/Hero/Info/m_healthText"));

		// Pre goes back to hero 1, priced 10000 gold.
		Tap("Shop/Hero/Pre");
		Assert.Equal("自愈", Text("Shop/Hero/Info/m_TalentName"));
		Assert.Equal("10000", Text("Shop/Hero/Buy/Price/goldLabel"));
		// Buying hero 1 also makes it the current hero with weapon 25 in slot 0: 200000 - 10000 =
		// 190000, and the Buy button hides.
		Tap("Shop/Hero/Buy");
		Assert.Contains(1, Data.CharactersBuyFlag);
		Assert.Equal(1, Data.HeroId);
		Assert.Equal(25, Data.Weapons[0].WeaponId);
		Assert.Equal(190000, Data.GoldSize);
		Assert.False(Active("Shop/Hero/Buy"));

		Tap("Shop/Hero/Upgrade");
		Assert.Equal("50000", Text("Shop/Hero/UpgradePanel/Upgrade/Price/goldLabel"));
		// OneKey leaves HerosUpgradesFlag with no entry for hero 1. The plain Upgrade then spends
		// 50000 (190000 → 140000), stores 129 and shows level 30.
		Tap("Shop/Hero/UpgradePanel/OneKey");
		Assert.False(Data.HerosUpgradesFlag.ContainsKey(1));
		Tap("Shop/Hero/UpgradePanel/Upgrade");
		Assert.Equal(129, Data.HerosUpgradesFlag[1]);
		Assert.Equal(140000, Data.GoldSize);
		Assert.Equal("30", Text("Shop/Hero/Info/m_Level"));
		Tap("Shop/Hero/UpgradePanel/Close");

		// Next then Equip switches to hero 2, and slot 0 follows with weapon 26.
		Tap("Shop/Hero/Next");
		Tap("Shop/Hero/Equip");
		Assert.Equal(2, Data.HeroId);
		Assert.Equal(26, Data.Weapons[0].WeaponId);
	}

	// 100 is hero 1's id at its first level (0100), as Util's comments have it
	[Fact]
	public void HeroOneGrantedByItsUpgradedIdOneHundredIsOwned()
	{
		// Item 100 maps through GetWeaponHeroLevelID to hero 1, which becomes owned and current.
		Hub(6, 0, 0, () => Util.GetItem(Item_Type.Character, 100, 1, false));
		Assert.Contains(1, Data.CharactersBuyFlag);
		Assert.Equal(1, Data.HeroId);
		Assert.Equal(1, Util.GetWeaponHeroLevelID(100));
	}

	[Fact]
	public void HeroesTooDearOrNotYetOpen()
	{
		// At level 2 the hero shop stays closed, even when the open call is made directly.
		Hub(2, 0, 0);
		GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenToHero();
		Engine.Step();
		Assert.False(Active("Shop"));

		// At level 3, two Next taps from hero 2 reach hero 4 at 60000. With 5000 gold the buy
		// fails with a dialog and no gold is taken.
		Hub(3, 5000, 0);
		Tap("ShopEntry/Hero");
		Tap("Shop/Hero/Next");
		Tap("Shop/Hero/Next");
		Assert.Equal("背水", Text("Shop/Hero/Info/m_TalentName"));
		Assert.Equal("60000", Text("Shop/Hero/Buy/Price/goldLabel"));
		Tap("Shop/Hero/Buy");
		Assert.DoesNotContain(4, Data.CharactersBuyFlag);
		Assert.True(Active("DialogUIControl/Dialogs/Buy_Fail"));
		Assert.Equal(5000, Data.GoldSize);
	}

	[Fact]
	public void HeroFragmentsBuildBuyAndTrade()
	{
		// 15 fragments of id 101 count toward hero 1, shown as 15 of 30.
		Hub(6, 20000, 0, () => Util.GetItem(Item_Type.CharacterFragment, 101, 15, false));
		Tap("ShopEntry/Hero");
		Tap("Shop/Hero/Pre");
		Assert.Equal("15/30", Text("Shop/Hero/DNA/Count"));
		Tap("Shop/Hero/DNA/Button");
		Assert.True(Active("Shop/DNA"));
		Assert.Equal("5000", Text("Shop/DNA/Price/Gold"));
		// Building at 15 of 30 costs 5000 gold (20000 → 15000) and uses up the fragments.
		Tap("Shop/DNA/Build");
		Assert.Contains(1, Data.CharactersBuyFlag);
		Assert.Equal(15000, Data.GoldSize);
		Assert.Equal(0, FragmentUtils.GetHeroFragment(1));

		// Next then Pre re-shows hero 1 after 4 more fragments arrive. Since hero 1 is owned, the
		// DNA button opens the exchange dialog, and Ok trades the fragments for 800 gold, 200 each
		// (15000 → 15800).
		Util.GetItem(Item_Type.CharacterFragment, 101, 4, false);
		Tap("Shop/Hero/Next");
		Tap("Shop/Hero/Pre");
		Tap("Shop/Hero/DNA/Button");
		Assert.True(Active("DialogUIControl/Dialogs/DNADUIHUAN"));
		Tap("DialogUIControl/Dialogs/DNADUIHUAN/Ok");
		Assert.Equal(15800, Data.GoldSize);
		Assert.Equal(0, FragmentUtils.GetHeroFragment(1));

		// With all 30 fragments of hero 4 (id 401), three Next taps from hero 1 reach it and the
		// build takes no gold.
		Util.GetItem(Item_Type.CharacterFragment, 401, 30, false);
		Tap("Shop/Hero/Next");
		Tap("Shop/Hero/Next");
		Tap("Shop/Hero/Next");
		Tap("Shop/Hero/DNA/Button");
		Tap("Shop/DNA/Build");
		Assert.Contains(4, Data.CharactersBuyFlag);
		Assert.Equal(15800, Data.GoldSize);
	}

	[Fact]
	public void WeaponsBuyEquipRemoveAmmoUpgradeFromTheShop()
	{
		Hub(6, 100000, 100);
		Tap("ShopEntry/Weapon");
		Assert.Equal(9, Items<WeaponItemScript>("Shop/Weapon/List/Grid").Length);
		Assert.Equal("沙漠之鹰", Text("Shop/Weapon/Info/m_nameText"));
		Assert.Equal("斩马刀", Text("Shop/Weapon/Bar/0/weaponName"));

		SelectWeapon(2);
		Assert.Equal(WeaponItemScript.WEAPON_STATE.UNLOCK_BUY, Items<WeaponItemScript>("Shop/Weapon/List/Grid")[2].m_weaponflag);
		Assert.Equal("3000", Text("Shop/Weapon/Info/Buy/Price/goldLabel"));
		// Weapon 4 costs 3000 and weapon 5 then costs 8000, so 100000 falls to 89000. Both are
		// appended to WeaponsBuyFlag, and the first three slots read 26, 5, 4.
		Tap("Shop/Weapon/Info/Buy");
		SelectWeapon(3);
		Tap("Shop/Weapon/Info/Buy");
		Assert.Equal(new[] { 2, 25, 26, 4, 5 }, Data.WeaponsBuyFlag);
		Assert.Equal(89000, Data.GoldSize);
		Assert.Equal(new[] { 26, 5, 4 }, Data.Weapons.Take(3).Select(w => w.WeaponId));
		Assert.Equal("霰弹枪", Text("Shop/Weapon/Bar/1/weaponName"));

		// Remove leaves slot 1 null, and Equip puts weapon 5 back in it.
		Tap("Shop/Weapon/Info/Remove");
		Assert.Null(Data.Weapons[1]);
		Assert.True(Active("Shop/Weapon/Info/Equip"));
		Tap("Shop/Weapon/Info/Equip");
		Assert.Equal(5, Data.Weapons[1].WeaponId);

		// Three Ammo taps bring weapon 5 to 5 boxes for 1500 gold, 500 each (89000 → 87500). After
		// that the button hides.
		for (int i = 2; i < 5; i++)
			Tap("Shop/Weapon/Ammo");
		Assert.Equal(5, GameRunningData.LoadWeaponAmmo(5).AmmoBox);
		Assert.Equal(87500, Data.GoldSize);
		Assert.False(Active("Shop/Weapon/Ammo"));

		SelectWeapon(2);
		Tap("Shop/Weapon/Info/Upgrade");
		// Upgrade stores 401 for weapon 4 at 2000 gold (87500 → 85500). OneKey afterwards changes
		// nothing.
		Tap("Shop/Weapon/UpgradePanel/Upgrade");
		Assert.Equal(401, Data.WeaponsUpgradesFlag[4]);
		Tap("Shop/Weapon/UpgradePanel/OneKey");
		Assert.Equal(401, Data.WeaponsUpgradesFlag[4]);
		Assert.Equal(85500, Data.GoldSize);

		Tap("Shop/Back");
		Assert.True(Active("Panels"));
		// After Back, slot 2 holds the upgraded id 401 instead of 4.
		Assert.Equal(new[] { 26, 5, 401 }, Data.Weapons.Take(3).Select(w => w.WeaponId));
	}

	[Fact]
	public void WeaponFragmentsBoughtOneByOneBuildTheWeapon()
	{
		Hub(6, 10000, 0);
		Tap("ShopEntry/Weapon");
		SelectWeapon(3);
		// Each of weapon 5's four fragment slots costs 2000, so 10000 - 4 × 2000 leaves 2000.
		for (int i = 0; i < 4; i++)
		{
			Tap("Shop/Weapon/Info/Fragments/" + i);
			Assert.Equal("2000", Text("Shop/DNA/Price/Gold"));
			Tap("Shop/DNA/Build");
			// the fourth part builds the weapon and uses its parts up
			Assert.Equal(i < 3 ? 1 : 0, FragmentUtils.GetWeaponFragment(5)[i]);
		}
		Assert.Contains(5, Data.WeaponsBuyFlag);
		Assert.Equal(2000, Data.GoldSize);
		Assert.Equal(WeaponItemScript.WEAPON_STATE.NO_EQUIP, Items<WeaponItemScript>("Shop/Weapon/List/Grid")[3].m_weaponflag);
	}

	[Fact]
	public void WeaponsLockedOrTooDear()
	{
		// With no gold and 100 gems, weapon 9 is locked at 200 gems. The buy fails with a dialog
		// and the gems stay.
		Hub(6, 0, 100);
		Tap("ShopEntry/Weapon");
		SelectWeapon(7);
		Assert.Equal(WeaponItemScript.WEAPON_STATE.LOCK_BUY, Items<WeaponItemScript>("Shop/Weapon/List/Grid")[7].m_weaponflag);
		Assert.True(Active("Shop/Weapon/Info/Lock"));
		Assert.Equal("200", Text("Shop/Weapon/Info/Buy/Price/gemLabel"));
		Tap("Shop/Weapon/Info/Buy");
		Assert.DoesNotContain(9, Data.WeaponsBuyFlag);
		Assert.True(Active("DialogUIControl/Dialogs/Buy_Fail"));
		Assert.Equal(100, Data.GemSize);
	}

	[Fact]
	public void MechsBuyEquipUpgradeFromTheShop()
	{
		Hub(6, 100000, 600);
		Tap("ShopEntry/Mech");
		Assert.True(Active("Shop/Mech"));
		// While the mech page is open, the Mech tab sits at local x -10000.
		Assert.Equal(-10000f, Child("Shop/Tabs/Mech").transform.localPosition.x);
		Assert.Equal(MechIconScript.CHARACTER_STATE.EQUIP, Items<MechIconScript>("Shop/Mech/Icons/Grid")[0].m_characterflag);
		Assert.Equal("铁甲战神", Items<MechItemScript>("Shop/Mech/Items/Grid")[0].mech_name.text);

		Tap("Shop/Mech/Next");
		Assert.Equal("500", Text("Shop/Mech/Buy/Price/gemLabel"));
		// Mech 52 costs 500 gems (600 → 100), and buying it also stores it as MechId. Pre and
		// Equip then set 51 back.
		Tap("Shop/Mech/Buy");
		Assert.Contains(52, Data.CharactersBuyFlag);
		Assert.Equal(52, GameRunningData.LoadData("MechId", 51));
		Assert.Equal(100, Data.GemSize);

		Tap("Shop/Mech/Pre");
		Tap("Shop/Mech/Equip");
		Assert.Equal(51, GameRunningData.LoadData("MechId", 0));
		Tap("Shop/Mech/Upgrade");
		// At 0 of 30 fragments, Upgrade only opens the fragment dialog, and neither button adds an
		// entry for 51.
		Assert.Equal("0/30", Text("Shop/Mech/UpgradePanel/m_DNA"));
		Tap("Shop/Mech/UpgradePanel/Upgrade");
		Assert.True(Active("DialogUIControl/Dialogs/Get_Fragment"));
		Assert.False(Data.HerosUpgradesFlag.ContainsKey(51));
		Tap("Shop/Mech/UpgradePanel/OneKey");
		Assert.False(Data.HerosUpgradesFlag.ContainsKey(51));

		// With 30 fragments of 5101, the upgrade stores 5114, costs 60000 gold (100000 → 40000),
		// uses up the fragments and shows level 15.
		Util.GetItem(Item_Type.MechFragment, 5101, 30, false);
		Tap("Shop/Mech/UpgradePanel/Upgrade");
		Assert.Equal(5114, Data.HerosUpgradesFlag[51]);
		Assert.Equal(40000, Data.GoldSize);
		Assert.Equal(0, FragmentUtils.GetMechFragment(51));
		Assert.Equal("15", Text("Shop/Mech/m_Level"));
	}

	static ShopBuyItem Pack(int id)
	{
		// First throws if no item on the scene has this Id.
		return UnityEngine.Object.FindObjectsOfType<ShopBuyItem>().First(p => p._buyData.Id == id);
	}

	/// <summary>
	/// Set by SeeSpinner when billing starts, recording whether the loading mask was showing at
	/// that moment.
	/// </summary>
	static bool spinner;

	static void SeeSpinner(BuyData item)
	{
		spinner = Scene<LoadingMaskPanel>().maskObject.activeSelf;
	}

	[Fact]
	public void PacksGoThroughBillingUnpaidThenPaid()
	{
		Hub(6, 0, 0);
		Tap("ShopEntry/Weapon");
		Tap("Shop/Tabs/Gem");
		Assert.True(Active("DialogUIControl/Dialogs/Shop"));
		Assert.Equal(4, Items<ShopBuyItem>("DialogUIControl/Dialogs/Shop/Gold/Grid").Length);
		Assert.Equal("6000", Pack(2).transform.Find("Gold").GetComponent<UILabel>().text);
		Tap("DialogUIControl/Dialogs/Shop/Tabs/Gem");
		Assert.Equal(4, Items<ShopBuyItem>("DialogUIControl/Dialogs/Shop/Gem/Grid").Length);

		PGIAPManager.OnBillingStart += SeeSpinner;
		// The handler is removed in finally, so the static event does not keep it for later tests
		// even when an assert fails.
		try
		{
			Tap(Pack(3).gameObject, 0);
			Assert.True(spinner);
		}
		finally
		{
			PGIAPManager.OnBillingStart -= SeeSpinner;
		}
		// Unpaid: the mask is down again, a failure dialog shows, and no gems are added.
		Assert.False(Scene<LoadingMaskPanel>().maskObject.activeSelf);
		Assert.True(Active("DialogUIControl/Dialogs/Buy_Fail"));
		Assert.Equal(0, Data.GemSize);
		Tap("DialogUIControl/Dialogs/Buy_Fail/Close");

		// Paid: pack 1 gives 120 gems and marks a paying user, pack 3 adds 300 (420), and gold
		// pack 2 gives 6000.
		PGIAPManager.PayAnswer = true;
		Tap(Pack(1).gameObject, 0);
		Assert.Equal(120, Data.GemSize);
		Assert.True(Data.UniquePayingUser);
		Tap(Pack(3).gameObject, 0);
		Assert.Equal(420, Data.GemSize);
		Tap("DialogUIControl/Dialogs/Shop/Tabs/Gold");
		Tap(Pack(2).gameObject, 0);
		Assert.Equal(6000, Data.GoldSize);
	}

	[Fact]
	public void ConsumablesMedkitsGrenadesAndAmmoRefill()
	{
		Hub(6, 9000, 20);
		Tap("ShopEntry/Weapon");
		// Medkits and grenades each reach 5, costing 7000 together (9000 → 2000).
		Tap("Shop/Consumables/Medical");
		Assert.Equal(5, Data.MedicalCount);
		Assert.Equal("5", Text("Shop/Consumables/Medical/Count"));
		Tap("Shop/Consumables/Grenade");
		Assert.Equal(5, Data.GrenadesCount);
		Assert.Equal(2000, Data.GoldSize);

		// Another medkit buy, short on gold, opens a 6000-gold offer. Its Ok then fails and gold
		// stays at 2000.
		Tap("Shop/Consumables/Medical");
		Assert.Equal(5, Data.MedicalCount);
		Assert.True(Active("DialogUIControl/Dialogs/BuyGold"));
		Assert.Equal("x6000", Text("DialogUIControl/Dialogs/BuyGold/Count"));
		Tap("DialogUIControl/Dialogs/BuyGold/Ok");
		Assert.True(Active("DialogUIControl/Dialogs/Buy_Fail"));
		Assert.Equal(2000, Data.GoldSize);

		// The ammo refill sets every weapon's boxes to 8 for 10 gems. A second try with full clips
		// costs nothing and shows a message.
		Tap("Shop/Consumables/Ammo");
		Assert.All(GameRunningData.LoadAllWeaponsAmmo(), w => Assert.Equal(8, w.AmmoBox));
		Assert.Equal(10, Data.GemSize);
		Tap("Shop/Consumables/Ammo");
		Assert.Equal(10, Data.GemSize);
		Assert.Equal("弹夹已满，无法购买！", Text("SimpleDialog/Items/Text/Label"));
	}

	[Fact]
	public void ConsumablesAreNotSoldInBattle()
	{
		Fresh.Start();
		Play("Battle");
		Data.GoldSize = 10000;
		int medkits = Data.MedicalCount;
		// Clicked during battle, BuyItem changes neither medkits nor gold.
		Scene<BuyItem>().OnClick();
		Assert.Equal(medkits, Data.MedicalCount);
		Assert.Equal(10000, Data.GoldSize);
	}
}
