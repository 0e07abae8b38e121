/*
 * Shows the upgrade subpanel for one mech. InitData loads the current row and the max-level row
 * from Util.GetMaxID. Unless the mech is already at max, it also loads the MechUpgrades row and
 * its target. RefreshButton and RefreshParameter then draw the head icons, overall values, price,
 * fragment count and both upgrade buttons. A single-step upgrade spends currency and fragments,
 * while an in-app purchase jumps straight to the max row. Both paths call
 * PanelMechControler.m_pIns.MechUpgrade and re-run InitData with the new ID.
 */
using UnityEngine;

public class PanelMechUpgradesControler : MonoBehaviour
{
	public UILabel m_OverallText;
	public UILabel F_OverallText;
	public Transform from;
	public Transform m_one;
	public WeaponLevel _level;
	public UILabel m_OneKeyText;
	public PriceIcon m_Price;
	public UILabel m_DNA;
	public GameObject m_Button_Upgrade;
	public GameObject f_Button_Upgrade;//一键满级
	
	public MechData FromMechData;
	public MechData ToMechData;
	public MechData FullMechData;
	/// <summary>
	/// Null when FromMechData is already the max row; RefreshButton then hides both upgrade buttons
	/// and RefreshParameter skips the price section.
	/// </summary>
	private MechUpgrades mechUpgrades;

	public void InitData(int FromMechId)
	{
		gameObject.SetActive(true);
		FromMechData = DataManager.Mechs.GetObject(FromMechId);
		FullMechData = DataManager.Mechs.GetObject(Util.GetMaxID(false, FromMechId));
		
		
		if (FromMechId != Util.GetMaxID(false, FromMechId))
		{
			mechUpgrades = DataManager.MechUpgrades.GetObject(FromMechId);
			ToMechData = DataManager.Mechs.GetObject(mechUpgrades.ToId);
		}
		else 
		{
			mechUpgrades = null;
			ToMechData = null;
		}
		RefreshButton();
		RefreshParameter();
	}
	
	private void RefreshParameter()
	{
		m_OverallText.text = FromMechData.DisplayOverall.ToString();
		F_OverallText.text = FullMechData.DisplayOverall.ToString();
		
		// Old icons are removed first, because RefreshParameter runs again after each InitData and
		// after the buy-gems dialog.
		from.DestroyAllChild();
		m_one.DestroyAllChild();
		if (FromMechData.HeadPrefab!=null)
		{
			 Transform icon =((GameObject)Instantiate(FromMechData.HeadPrefab)).transform;
			from.AttachChild(icon, true);
			icon.localPosition = Vector3.zero;
			icon.localRotation = Quaternion.identity;
			icon.localScale = Vector3.one;
			foreach (UI2DSprite s in icon.GetComponentsInChildren<UI2DSprite>()){
				s.depth+=3;
			}
			_level.UpdateLevel(FromMechData.Id,15);
		}
		if (FullMechData.HeadPrefab!=null)
		{
			Transform icon =((GameObject)Instantiate(FullMechData.HeadPrefab)).transform;
			m_one.AttachChild(icon, true);
			icon.localPosition = Vector3.zero;
			icon.localRotation = Quaternion.identity;
			icon.localScale = Vector3.one;
			foreach (UI2DSprite s in icon.GetComponentsInChildren<UI2DSprite>())
			{
				s.depth+=3;
			}
		}
		
		if (mechUpgrades != null)
		{
			m_Price.UpdatePrice(new PriceItem(mechUpgrades.Gold, mechUpgrades.Gems,0f));
			// Shown as owned/required, for example 12/30 with 12 fragments held and 30 needed.
			m_DNA.text = FragmentUtils.GetMechFragment(mechUpgrades.FromId) + "/" + mechUpgrades.Fragment;
			UILabel tips = m_Button_Upgrade.transform.FindChild("Tips").GetComponent<UILabel>();
			UILabel spriteBuy = m_Button_Upgrade.transform.FindChild("Sprite").GetComponent<UILabel>();
			tips.color = GlobalText.UpgradeColor;
			
			if (Util.CanBuy(mechUpgrades.Gold, mechUpgrades.Gems))
			{
				tips.text = string.Empty;
				spriteBuy.text = GlobalText.ShengJi;
			}
			else
			{
				BuyData _buyData = Util.GetBuyDataByGoldOrGem(mechUpgrades.Gold, mechUpgrades.Gems);
				if (_buyData.Gold > 0)
				{
					tips.text = string.Format (GlobalText.Not_Enough_Golds, _buyData.Price, _buyData.Gold);
				}
				else
				{
					tips.text = string.Format (GlobalText.Not_Enough_Gems, _buyData.Price, _buyData.Gem);
				}
				spriteBuy.text = GlobalText.GouMaiShengji;
			}
			#region buy
			// Purchase entry 10, the same ID that OnOneKeyFullClick passes to the purchase manager
			// and the success callback reads.
			BuyData oneKey = DataManager.GetBuyDataByID(10);
			
			m_OneKeyText.color = GlobalText.UpgradeColor;
			m_OneKeyText.text = string.Format(GlobalText.OneKeyText,oneKey.Price.ToString(),oneKey.Gold.ToString());
			f_Button_Upgrade.GetComponent<IOSBuyButton>().Show(string.Format(GlobalText.BuyPrice,oneKey.Price.ToString()),GlobalText.OneKey);
			#endregion	
		}
	}
	
	private void RefreshButton()
	{
		if (mechUpgrades == null)
		{
			m_OneKeyText.text = string.Empty;
			m_Button_Upgrade.SetActive(false);
			f_Button_Upgrade.SetActive(false);
		}
		else
		{
			m_Button_Upgrade.SetActive(true);
			f_Button_Upgrade.SetActive(true);
		}
	}
	
	/// <summary>
	/// Checks currency before fragments. Only when both suffice does it remove the fragments
	/// (through a negative GetItem amount) and deduct gems and gold. It then records the target ID
	/// in HerosUpgradesFlag under the original ID and adds 1 to the achievement and task counters.
	/// </summary>
	public void OnUpgradeClick()
	{
		if (!Util.CanBuy(mechUpgrades.Gold, mechUpgrades.Gems))
		{
			DialogUIControl.Instance.ShowBuyGemsDialog(false, mechUpgrades.Gold, mechUpgrades.Gems, delegate {
				this.RefreshParameter();
			});
		}
		else
		{
			int mechFragment = FragmentUtils.GetMechFragment(mechUpgrades.FromId);
			if (mechFragment < mechUpgrades.Fragment)
			{
				DialogUIControl.Instance.ShowGetFragment();
			}
			else
			{
				Util.GetItem(Item_Type.MechFragment, FragmentUtils.GetFragmentIDByHeroMechID(mechUpgrades.FromId), -mechUpgrades.Fragment,false);
				GameRunningData.Instance.GemSize -= mechUpgrades.Gems;
				GameRunningData.Instance.GoldSize -= mechUpgrades.Gold;
				CollectInfoManager.MechUpgradeSuccess(new string[]{DataManager.Mechs.GetObject(mechUpgrades.ToId).Name,mechUpgrades.ToId.ToString()});
				AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath);
				AudioManager.PlaySound(AudioManager.GongXiFilePath);
				GameRunningData.Instance.HerosUpgradesFlag[Util.GetOriginalID(mechUpgrades.FromId)] = mechUpgrades.ToId;
				GameRunningData.Instance.AchievementHeroUpgrades += 1;
				TaskControler.TypeUpgrade(2,1);
				ShopUIControler.m_pIns.RefreshGoldAndGem ();
				FightingControler.GetAllFighting().ToString ();
				FightingControler.ShowChangeDialog ();
				PanelMechControler.m_pIns.MechUpgrade(mechUpgrades.ToId);
				// mechUpgrades.ToId is evaluated before InitData replaces mechUpgrades, so the
				// panel reloads for the next upgrade step.
				InitData(mechUpgrades.ToId);
			}
		}
	}
	
	public void OnOneKeyFullClick()
	{
		PGIAPManager.sharedInstance.BuyItemTrigger(10, new EventResultWithPayItem (CallbackBuyOneKeySuccess), new EventResultWithPayItem (CallbackBuyOneKeyFailed));
	}
	/// <summary>
	/// Grants the entry's Gold and sets the flag straight to FullMechData.Id. The level gap is
	/// credited as several upgrades: for example, level IDs 3 and 7 give i = 4, added to the
	/// achievements and the task.
	/// </summary>
	private void CallbackBuyOneKeySuccess(BuyData _item){
		BuyData item = DataManager.GetBuyDataByID(10);
		Util.GetItem( Item_Type.Gold, 0, item.Gold, true);
		AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath);
		GameRunningData.Instance.HerosUpgradesFlag[Util.GetOriginalID(mechUpgrades.FromId)] = FullMechData.Id;
		int i = Util.GetWeaponHeroLevelID(FullMechData.Id) - Util.GetWeaponHeroLevelID(FromMechData.Id);
		GameRunningData.Instance.AchievementHeroUpgrades += i;
		TaskControler.TypeUpgrade(2,i);
		ShopUIControler.m_pIns.RefreshGoldAndGem ();
		FightingControler.GetAllFighting().ToString ();
		FightingControler.ShowChangeDialog ();
		PanelMechControler.m_pIns.MechUpgrade(FullMechData.Id);
		InitData(FullMechData.Id);
	}
	private void CallbackBuyOneKeyFailed(BuyData _item){
	}
	
	/// <summary>
	/// Only hides the subpanel; PanelMechControler.OnEnable also hides it each time the main panel
	/// opens.
	/// </summary>
	public void On_HeroUpgrade_Close()
	{
		gameObject.SetActive(false);
	}
}
