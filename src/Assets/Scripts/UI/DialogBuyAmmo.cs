/*
 * Battle-scene weapon dialog filled by ShowBuyAmmo. For an owned weapon it offers a gem-priced
 * ammo refill and a one-key upgrade to the last tier of the upgrade chain, bought as in-app item
 * 10; for an unowned one it shows the base weapon with its gold or gem price. Each purchase path
 * updates the hero's weapons, saves their ammo, refreshes battle labels and closes through the
 * DialogBean close, which restores the time scale.
 */
using UnityEngine;

public class DialogBuyAmmo : DialogBean {
	
	
	public UILabel ammoPrice;
	
	public Transform rightTransform;
	
	public UILabel m_nameText;
	
	public UILabel buyWeapon_Gold;
	
	public UILabel buyWeapon_Gem;
	
	public UILabel buyWeapon_Power;
	public Transform buyWeapon_one;
	
	public UILabel levelMax_OneKeyText;
	public UILabel levelMax_Power;
	public Transform levelMax_one;
	public GameObject levelMax_Button;
	
	/// <summary>
	/// Refill cost in gems: CanBuy takes it as the second amount and AddGoldAndGem subtracts it
	/// from gems.
	/// </summary>
	private int buyAmmoPrice = 20;
	private WeaponData _weaponData;	
	private WeaponData _fullWeaponData;
	
	public void ShowBuyAmmo(WeaponData weaponData){		
		ammoPrice.text = buyAmmoPrice.ToString();
		_weaponData = weaponData;
		// Ownership is keyed by the original id, so any upgraded tier of an owned weapon counts as
		// owned.
		bool BuyWeapon = GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(weaponData.Id));			
		
		// Walks the upgrade chain to its end; e.g. A to B to C visits A and B and stops when C has
		// no upgrade, leaving id = C, while a weapon with no upgrade keeps its own id. The table
		// must hold no cycle or the loop never ends.
		WeaponUpgrades upgrade = DataManager.WeaponUpgrades.GetObject(_weaponData.Id);
		int id = _weaponData.Id;
		while(upgrade != null){
			upgrade = DataManager.WeaponUpgrades.GetObject(id);
			if(upgrade != null){
				id = upgrade.ToId;
			}			
		}
		_fullWeaponData = DataManager.Weapons.GetObject(id);
		
		
		m_nameText.text = _weaponData.Name;
		
		if(BuyWeapon){
			ammoPrice.transform.localPosition = new Vector3(-74f,-18f,0f);
			rightTransform.SetChildActive("LevelMax");
			levelMax_one.DestroyAllChild();
			if(_fullWeaponData.IconPrefab != null){
				Transform tempWeapon_Tra = (Instantiate(_fullWeaponData.IconPrefab) as GameObject).transform;
				levelMax_one.AttachChild(tempWeapon_Tra);
				tempWeapon_Tra.localPosition = Vector3.zero;
				tempWeapon_Tra.localRotation = Quaternion.identity;
				tempWeapon_Tra.localScale = Vector3.one;									
				// Raises the icon's sprite depths by 4 so they draw above the panel widgets.
				foreach(UI2DSprite g in tempWeapon_Tra.GetComponentsInChildren<UI2DSprite>())
				{						
					g.depth += 4;						
				}				
			}
			
			levelMax_Power.text = string.Format(GlobalText.PowerTips ,_fullWeaponData.DisplayOverall.ToString());
			
			BuyData pricedata = DataManager.GetBuyDataByID(10);
			
			levelMax_OneKeyText.color = GlobalText.UpgradeColor;
			levelMax_OneKeyText.text = string.Format(GlobalText.OneKeyText,pricedata.Price.ToString(),pricedata.Gold.ToString());
			levelMax_Button.GetComponent<IOSBuyButton>().Show(string.Format(GlobalText.BuyPrice , pricedata.Price.ToString()),GlobalText.OneKey);
						
			// Already at the last tier, so there is nothing to upgrade and the one-key offer is
			// hidden.
			if(_weaponData.Id == _fullWeaponData.Id){
				levelMax_OneKeyText.text = string.Empty;
				levelMax_Button.SetActive(false);
			}
			else{
				levelMax_Button.SetActive(true);
			}
		}
		else{
			Transform buyWeapon_tra = rightTransform.SetChildActive("BuyWeapon");		
			buyWeapon_one.DestroyAllChild();
			// The buy panel always shows and prices the base weapon, whatever tier was passed in.
			WeaponData wp_data = DataManager.Weapons.GetObject(Util.GetOriginalID(_weaponData.Id));
			if(wp_data.IconPrefab != null){
				Transform tempWeapon_Tra = (Instantiate(wp_data.IconPrefab) as GameObject).transform;
				buyWeapon_one.AttachChild(tempWeapon_Tra);
				tempWeapon_Tra.localPosition = Vector3.zero;
				tempWeapon_Tra.localRotation = Quaternion.identity;
				tempWeapon_Tra.localScale = Vector3.one;									
				foreach(UI2DSprite g in tempWeapon_Tra.GetComponentsInChildren<UI2DSprite>())
				{						
					g.depth += 4;						
				}				
			}
						
			buyWeapon_Power.text = string.Format(GlobalText.PowerTips ,wp_data.DisplayOverall.ToString());
			
			PriceItem pricetag = Util.GetWeaponPrice(wp_data);
			// Gold price wins when both are set; with neither, both price labels are hidden.
			if(pricetag.GoldSize > 0){
				buyWeapon_Gold.text = pricetag.GoldSize.ToString();
				buyWeapon_Gold.gameObject.SetActive(true);
				buyWeapon_Gem.gameObject.SetActive(false);
			}
			else if(pricetag.GemSize > 0){
				buyWeapon_Gem.text = pricetag.GemSize.ToString();
				buyWeapon_Gold.gameObject.SetActive(false);
				buyWeapon_Gem.gameObject.SetActive(true);
			}
			else{
				buyWeapon_Gold.gameObject.SetActive(false);
				buyWeapon_Gem.gameObject.SetActive(false);
			}
			
			
			string goldAkName = "NoGoldAk";
			// Base id 7 gets its own layout and GoldAk child, chosen by SlotDeclaration.
			if(Util.GetOriginalID(weaponData.Id) == 7){
				if(PGIAPManager.sharedInstance.SlotDeclaration == 1){
					goldAkName = "IsGoldAk";
					ammoPrice.transform.localPosition = new Vector3(-74f,-18f,0f);						
					buyWeapon_Power.transform.localPosition = new Vector3(99.5f,-17f,0f);
				}
				else{
					ammoPrice.transform.localPosition = new Vector3(-74f,-28f,0f);						
					buyWeapon_Power.transform.localPosition = new Vector3(99.5f,-1f,0f);
				}
				
			}
			else{
				ammoPrice.transform.localPosition = new Vector3(-74f,-28f,0f);						
				buyWeapon_Power.transform.localPosition = new Vector3(99.5f,-1f,0f);
			}
			
			buyWeapon_tra.FindChild("GoldAk").SetChildActive(goldAkName);
		}	
	}
	
	public void OnBuyAmmo(){
		// Short on gems opens the gem purchase dialog with 0 gold and this price.
		if(Util.CanBuy(0,buyAmmoPrice)){
			BuyAmmoSuccess();
			OnCloseClick();
		}
		else{
			DialogUIControl.Instance.ShowBuyGemsDialog(true,0,buyAmmoPrice);			
		}
	}
	
	public void OnLevelMax(){
		PGIAPManager.sharedInstance.BuyItemTrigger(10,
			new EventResultWithPayItem(CallbackBuyOneKeySuccess),
			new EventResultWithPayItem(CallbackBuyOneKeyFailed));
	}
	
	/// <summary>
	/// Item 10 was bought: grants its gold, records the last tier as owned, equips it into the
	/// hero's current slot and keeps that tier's saved ammo box.
	/// </summary>
	private void  CallbackBuyOneKeySuccess(BuyData _item){
		Hero hero = BattleScene.Instance.hero as Hero;
			
		BuyData buydata = DataManager.GetBuyDataByID(10);
		
		Util.GetItem(Item_Type.Gold,0 ,buydata.Gold);		
		
		AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath,0.1f);
		
		WeaponData data = DataManager.Weapons.GetObject(_fullWeaponData.Id);
		
		// The sound is chosen by the sign of the upgraded weapon's ammo capacity.
		if(data.AmmoCapacity < 0){
			AudioManager.PlaySound(AudioManager.ComboFilePath[5], 0.1f);
		}
		else{
			AudioManager.PlaySound(AudioManager.WuXianFilePath,0.1f);
		}
		// The tier is stored under the base id, the same key used for ownership.
		GameRunningData.Instance.WeaponsUpgradesFlag[Util.GetOriginalID(_weaponData.Id)] = _fullWeaponData.Id;
		Util.EquipWeapon(_fullWeaponData.Id);
		
		int weaponIndex = hero.weaponIndex;
		BattleWeapon battleWeapon = GameRunningData.LoadWeaponAmmo(_fullWeaponData.Id);
		// A capacity of zero or less is kept as the ammo value; otherwise the saved magazine count
		// for the new id is used.
		hero.weapons[weaponIndex] = new BattleWeapon{
				WeaponId = _fullWeaponData.Id,
				Ammo = _fullWeaponData.AmmoCapacity <= 0 ? _fullWeaponData.AmmoCapacity : battleWeapon.Ammo,
				AmmoBox = battleWeapon.AmmoBox
			};
		
		hero.UpdateWeapon(_fullWeaponData);
		
		BattleUIController.Instance._switchButton.RefreshWeaponBar();
		BattleUIController.Instance.fighting.text = FightingControler.GetAllFighting().ToString();
		
		// Counts upgrade steps taken; e.g. level ids 2 and 5 give 3, added to the achievement
		// total and the upgrade task.
		int AchievementWoment = Util.GetWeaponHeroLevelID(_fullWeaponData.Id) 
							  - Util.GetWeaponHeroLevelID(_weaponData.Id);
		GameRunningData.Instance.AchievementWeaponUpgrades += AchievementWoment;
		TaskControler.TypeUpgrade(1,AchievementWoment);
		
		GameRunningData.Save();
		
		GameRunningData.SaveWeaponAmmo(hero.weapons[weaponIndex]);
		OnCloseClick();
	}
	
	private void CallbackBuyOneKeyFailed(BuyData _item){		
		DialogUIControl.Instance.ShowBuyFail(GlobalText.Purchase_Fail,GlobalText.Please_Try_Again);
	}
	
	
	
	
	
	
	
	public void OnBuyWeapon(){
		// An owned weapon cannot be bought again, so the click does nothing.
		if(GameRunningData.Instance.WeaponsBuyFlag.Contains(Util.GetOriginalID(_weaponData.Id))) return;
		
		WeaponData wp_data = DataManager.Weapons.GetObject(Util.GetOriginalID(_weaponData.Id));
		PriceItem pricetag = Util.GetWeaponPrice(wp_data);
		if(Util.CanBuy(pricetag.GoldSize , pricetag.GemSize))
		{
			
			// Currency is deducted here, before BuyWeaponSuccess grants the weapon.
			BattleScene.Instance.AddGoldAndGem(-pricetag.GoldSize,-pricetag.GemSize);
		}
		else
		{
			DialogUIControl.Instance.ShowBuyGemsDialog(true,pricetag.GoldSize,pricetag.GemSize);
			return;
		}
		
		BuyWeaponSuccess();
	}
	
	private void BuyWeaponSuccess(){
		Hero hero = BattleScene.Instance.hero as Hero;
		WeaponData wp_data = DataManager.Weapons.GetObject(Util.GetOriginalID(_weaponData.Id));			
		GameRunningData.Instance.BuyWeaponID = wp_data.Id;
		
		Util.GetItem(Item_Type.Weapon , Util.GetOriginalID(wp_data.Id),1,false);
		
		// The current slot takes the saved ammo of the base id but keeps the tier id that was
		// passed in.
		hero.weapons[hero.weaponIndex] = GameRunningData.LoadWeaponAmmo(wp_data.Id);
		hero.weapons[hero.weaponIndex].WeaponId = _weaponData.Id;
		
		//给武器补满子弹 
		foreach(BattleWeapon ww in hero.weapons)
		{
			if(ww == null || ww.WeaponId == 0) continue;
			WeaponData wd = DataManager.Weapons.GetObject(ww.WeaponId);
			// Every equipped weapon gains 2 boxes and an empty magazine refills to capacity; a
			// non-empty magazine is left as it is.
			ww.AmmoBox += 2;
			ww.Ammo = ww.Ammo <= 0 ? wd.AmmoCapacity : ww.Ammo;
			GameRunningData.SaveWeaponAmmo(ww);
		}
		
		BattleUIController.Instance.RefreshAmmotext();
		
		BattleUIController.Instance.fighting.text = FightingControler.GetAllFighting().ToString();
		
		GameRunningData.Save();
		
		OnCloseClick();
	}
	
	private void BuyAmmoSuccess(){
		Hero hero = BattleScene.Instance.hero as Hero;
		
		CollectInfoManager.BuyAmmoSuccess("-102");
		
		BattleUIController.Instance.BuyAmmoSuccess();
		BattleScene.Instance.AddGoldAndGem(0,-buyAmmoPrice);		
		
		//给武器补满子弹 		
		foreach(BattleWeapon ww in hero.weapons)
		{
			if(ww == null || ww.WeaponId == 0) continue;
			WeaponData wd = DataManager.Weapons.GetObject(ww.WeaponId);
			ww.Ammo = ww.Ammo <= 0 ? wd.AmmoCapacity : ww.Ammo;
			// Unlike the weapon purchase, the box count is set to the weapon's maximum rather than
			// increased.
			ww.AmmoBox = wd.AmmoBoxMax;
			GameRunningData.SaveWeaponAmmo(ww);
		}
		
		BattleUIController.Instance.RefreshAmmotext();
		
	}
	
	
}
