/*
 * Shows the upgrade dialog for one hero. InitData loads the current, next and max-level data;
 * RefreshButton hides the purchase buttons at max level; RefreshParameter draws heads, overall
 * ratings and prices. OnUpgradeClick pays gold and gems for one step, and a successful purchase of
 * buy item 10 jumps straight to max level. Both paths then update counters, tell
 * PanelHeroControler through HeroUpgrade, and rerun InitData with the new ID, so the dialog moves
 * on to the next step.
 */
using UnityEngine;

// 角色升级界面
public class PanelHeroUpgradesControler : MonoBehaviour
{
	public UILabel m_OverallText;
	public UILabel F_OverallText;
	public Transform from;
	public Transform m_one;
		public WeaponLevel _level;
	public UILabel m_OneKeyText;
	public PriceIcon m_Price;
		
 	public GameObject m_Button_Upgrade;
	public GameObject f_Button_Upgrade;
	
	public HeroData FromHeroData;
	public HeroData ToHeroData;
	public HeroData FullHeroData;
	
	/// <summary>
	/// Null at max level. RefreshButton and RefreshParameter both test this value.
	/// </summary>
	private HeroUpgrades heroUpgrades;

	public void InitData (int FromHeroId)
	{
		this.gameObject.SetActive (true);

		FromHeroData = DataManager.Heroes.GetObject (FromHeroId);

		FullHeroData = DataManager.Heroes.GetObject (Util.GetMaxID (false, FromHeroId));

		// The next step is looked up only below max level. At max level heroUpgrades and
		// ToHeroData are cleared, so nothing from a previous hero remains.
		if (FromHeroId != Util.GetMaxID (false, FromHeroId)) {
			heroUpgrades = DataManager.HeroUpgrades.GetObject (FromHeroId);
			ToHeroData = DataManager.Heroes.GetObject (heroUpgrades.ToId);
		} else {
			heroUpgrades = null;
			ToHeroData = null;
		}
		
			RefreshButton ();
			
			RefreshParameter();
	}

	private void RefreshParameter()
	{
			m_OverallText.text = FromHeroData.DisplayOverall.ToString ();
			F_OverallText.text = FullHeroData.DisplayOverall.ToString ();
			
			// Removes the previous heads before new ones are borrowed.
			from.transform.DestroyAllChild();
			m_one.transform.DestroyAllChild();
		
		// The current head and level display are drawn only when its head path is non-empty. The
		// max-level head below needs only a non-null path.
		if (!string.IsNullOrEmpty (FromHeroData.PrefabHeadPath)) {
			Transform _from = PoolManager.Instance.BorrowResource (FromHeroData.PrefabHeadPath).transform;
			
			from.AttachChild (_from, true);					
			
			_from.localPosition = Vector3.zero;
			_from.localRotation = Quaternion.identity;
			_from.localScale = Vector3.one;
			
			foreach (UI2DSprite item in _from.GetComponentsInChildren<UI2DSprite> ()) {
				item.depth += 4;
			}
			
				_level.UpdateLevel(FromHeroData.Id, 30);
		}
		
		if (FullHeroData.PrefabHeadPath != null) {
			Transform _one = PoolManager.Instance.BorrowResource (FullHeroData.PrefabHeadPath).transform;
			
			m_one.AttachChild (_one, true);					
			
			_one.localPosition = Vector3.zero;
			_one.localRotation = Quaternion.identity;
			_one.localScale = Vector3.one;
			
			foreach (UI2DSprite item in _one.GetComponentsInChildren<UI2DSprite> ()) {
				item.depth += 4;
			}
		}
		
		// Prices and the one-key offer are shown only while another step exists.
		if (heroUpgrades != null) {
				m_Price.UpdatePrice (new PriceItem (heroUpgrades.Gold, heroUpgrades.Gems, 0));
				
				UILabel tips = m_Button_Upgrade.transform.FindChild ("Tips").GetComponent<UILabel > ();
				UILabel Sprite = m_Button_Upgrade.transform.FindChild ("Sprite").GetComponent<UILabel > ();
				tips.color = GlobalText.UpgradeColor;
				if (Util.CanBuy (heroUpgrades.Gold, heroUpgrades.Gems)) {
						tips.text = string.Empty;
						Sprite.text = GlobalText.ShengJi;
				} else {
						BuyData _item = Util.GetBuyDataByGoldOrGem (heroUpgrades.Gold, heroUpgrades.Gems, false);
						if (_item.Gold > 0) {	//缺钱
								tips.text = string.Format (GlobalText.Not_Enough_Golds, _item.Price, _item.Gold);
						} else {//缺钻
								tips.text = string.Format (GlobalText.Not_Enough_Gems, _item.Price, _item.Gem);
						}
						Sprite.text = GlobalText.GouMaiShengji;
				}
				
			// The one-key text and button come from buy data 10's price and gold amount.
			BuyData oneKey = DataManager.GetBuyDataByID (10);
			m_OneKeyText.color = GlobalText.UpgradeColor;
			m_OneKeyText.text = string.Format (GlobalText.OneKeyText, oneKey.Price.ToString (), oneKey.Gold.ToString ());
			
				f_Button_Upgrade.GetComponent<IOSBuyButton>().Show(string.Format (GlobalText.BuyPrice, oneKey.Price.ToString ()), GlobalText.OneKey);
		}
	}

	private void RefreshButton ()
	{
			if(heroUpgrades == null)
			{
					m_OneKeyText.text = string.Empty;
					
					m_Button_Upgrade.SetActive(false);
					f_Button_Upgrade.SetActive(false);
			}else
			{
					m_Button_Upgrade.SetActive(true);
					f_Button_Upgrade.SetActive(true);
			}
	}

	public void OnUpgradeClick ()
	{
		// When the step is not affordable, opens the buy-gems dialog and only redraws from its
		// callback.
		if (!Util.CanBuy (heroUpgrades.Gold, heroUpgrades.Gems)) {
				DialogUIControl.Instance.ShowBuyGemsDialog (false, heroUpgrades.Gold, heroUpgrades.Gems, delegate() {
						RefreshParameter ();
				});
			
			return;
		}
			GameRunningData.Instance.GemSize = GameRunningData.Instance.GemSize - heroUpgrades.Gems;
			GameRunningData.Instance.GoldSize = GameRunningData.Instance.GoldSize - heroUpgrades.Gold;
			
			CollectInfoManager.RoleUpgradeSuccess (new string[] {DataManager.Heroes.GetObject(heroUpgrades.ToId).Name, heroUpgrades.ToId.ToString()});
			
			AudioManager.PlaySound (AudioManager.EvoultionSuccessFilePath, 0.1f);
			// Keyed by the base hero ID, this records the level the hero has reached.
			GameRunningData.Instance.HerosUpgradesFlag [Util.GetOriginalID (heroUpgrades.FromId)] = heroUpgrades.ToId;

			GameRunningData.Instance.AchievementHeroUpgrades ++; //总英雄升级次数加1
		 		
		TaskControler.TypeUpgrade (2, 1);
			ShopUIControler.m_pIns.RefreshGoldAndGem ();
			FightingControler.GetAllFighting ().ToString ();
			FightingControler.ShowChangeDialog ();
			// The hero panel is updated before this dialog reloads with the new ID.
			PanelHeroControler.m_pIns.HeroUpgrade (heroUpgrades.ToId);
			InitData (heroUpgrades.ToId);
	}

	public void OnOneKeyFullClick ()
	{
		PGIAPManager.sharedInstance.BuyItemTrigger (10, CallbackBuyOneKeySuccess, CallbackBuyOneKeyFailed);	
	}
	
	/// <summary>
	/// Grants buy item 10's gold and moves the hero straight to max level. The counters rise by the
	/// levels skipped: a GetWeaponHeroLevelID difference from 2 to 5 adds 3.
	/// </summary>
	private void CallbackBuyOneKeySuccess (BuyData _item)
	{
		BuyData buyObject = DataManager.GetBuyDataByID (10);
		Util.GetItem (Item_Type.Gold, 0, buyObject.Gold, true);
		
		AudioManager.PlaySound (AudioManager.EvoultionSuccessFilePath, 0.1f);
		GameRunningData.Instance.HerosUpgradesFlag [Util.GetOriginalID (heroUpgrades.FromId)] = FullHeroData.Id;
 		int addHeroLevelNumber = Util.GetWeaponHeroLevelID (FullHeroData.Id) - Util.GetWeaponHeroLevelID (FromHeroData.Id);//获取升了几级
		
		GameRunningData.Instance.AchievementHeroUpgrades += addHeroLevelNumber; //总英雄升级次数加多少级
		TaskControler.TypeUpgrade (2, addHeroLevelNumber);
		
		ShopUIControler.m_pIns.RefreshGoldAndGem ();
		FightingControler.GetAllFighting ().ToString ();
		FightingControler.ShowChangeDialog ();
		PanelHeroControler.m_pIns.HeroUpgrade (FullHeroData.Id);
		InitData (FullHeroData.Id);
	}
	
	private void CallbackBuyOneKeyFailed (BuyData _item)
	{
	}
	
		/// <summary>
		/// Hides the dialog. PanelHeroControler.Init also hides it whenever the hero panel opens.
		/// </summary>
		public void On_HeroUpgrade_Close ()
		{
				this.gameObject.SetActive (false);
		}
}
