/*
 * Drives the mech selection screen. On the first enable it fills two parallel grids from the
 * displayable mech list: a strip of icons and a centered scroll view of items. Each mech is marked
 * equipped, owned or locked from the saved "MechId" and from ownership. Centering an item calls
 * ItemOnClick, which records the current index and redraws the stats, talent labels and buy, equip
 * or upgrade buttons. m_CharacterData, MechIconList and MechItemList share one index per mech, and
 * CurrItemID and EquipID index into all three. Buying, equipping and upgrading, whether from here
 * or from PanelMechUpgradesControler, update the slot states and saved data and then refresh the
 * view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DigitalRubyShared;
using System;
using PGProtocol;
public class PanelMechControler : MonoBehaviour {
	/// <summary>
	/// Set in Awake to the instance that awoke last; PanelMechUpgradesControler calls back through
	/// it after an upgrade.
	/// </summary>
	public static PanelMechControler m_pIns;
	public UILabel m_attackText;
	public UILabel m_firerateText;
	public UILabel m_speedText;
	public UILabel m_timeText;
	public UILabel m_OverallText;
	public UILabel m_Level;
	public GameObject m_Button_Buy;
	public GameObject m_Button_Upgrade;
	public GameObject m_Button_UpgradeMax;
	public GameObject m_Button_Equip;
	public Transform m_Talent;
	public PriceIcon m_Price;
	public Transform m_Quality;
	public Transform ZhiwawaUIGrid;
	public Transform CharactorUIGrid;
	public PanelMechUpgradesControler m_PanelMechUpgradesControler;
	

	

	/// <summary>
	/// Mech rows in display order; entry i matches entry i of MechIconList and MechItemList.
	/// MechUpgrade replaces entries in place with the upgraded row.
	/// </summary>
	private List<MechData> m_CharacterData;
	private List<MechIconScript> MechIconList;
	private List<MechItemScript> MechItemList;
	/// <summary>
	/// Index of the selected item; starts at 0 and is changed only by ItemOnClick.
	/// </summary>
	private int CurrItemID;
	/// <summary>
	/// Makes OnEnable build the grids only once; later enables only recompute the prompt markers.
	/// </summary>
	public bool InitMechFlag = false;
	GameObject SelectCharacter;
	/// <summary>
	/// Index of the equipped mech, set while the list is built and moved by OnEquipClick.
	/// </summary>
	int EquipID;
	private GameObject temp;
	private MechItemScript tempJiJiaItemScript;
	private MechIconScript currScript;
	private void Awake()
	{
		m_pIns = this;
		InitMechFlag = false;
	}
	/// <summary>
	/// The centered object's MechItemScript id is its list index, so the selection follows
	/// scrolling.
	/// </summary>
	public void OnCenterCallback(GameObject centeredObject)
	{
		ItemOnClick(centeredObject.GetComponent<MechItemScript>().m_id);
	}
	/// <summary>
	/// Scrolls the item at whichID into the center after 0.1 seconds; started after the lists are
	/// built and after MechUpgrade re-initializes a slot.
	/// </summary>
	IEnumerator SelectEquipMech(int whichID)
	{
		yield return new WaitForSeconds(0.1f);
		MechItemList[whichID].ScrollToThis();
	}
	public void OnEnable()
	{
		if(!InitMechFlag)
		{
			AddCharacterList();
			StartCoroutine(SelectEquipMech(EquipID));
			InitMechFlag=true;			
		}
		
		// The returned count is discarded here; the call is made for its side effect of toggling
		// each icon's prompt marker.
		GetPromptCount();
		m_PanelMechUpgradesControler.gameObject.SetActive(false);
	}
	
	private void AddCharacterList()
	{
		m_CharacterData = new List<MechData>();
		MechItemList = new List<MechItemScript>();
		MechIconList = new List<MechIconScript>();
				m_CharacterData = PanelMechControler.GetAllMechDataShouldShow();
				 // Clears both grids before refilling them, so that a child's position in each
				 // grid equals its list index.
				 TransformExtension.DestroyAllChild(ZhiwawaUIGrid);
				
				TransformExtension.DestroyAllChild(CharactorUIGrid);
				UICenterOnChild uiCenterOnChild = CharactorUIGrid.GetComponent<UICenterOnChild>();
		uiCenterOnChild.onCenter = OnCenterCallback;
				// The saved equipped mech ID, or 51 when nothing has been saved.
				int equipid = GameRunningData.LoadData("MechId", 51);
				for (int i = 0; i < m_CharacterData.Count; i++)
				{
					MechData data = m_CharacterData[i];
					Transform m_go = PoolManager.Instance.BorrowResource(PoolManager.MechIconScrollViewFilePath).transform;
					ZhiwawaUIGrid.AttachChild(m_go,true);	
					MechIconList.Add(m_go.GetComponent<MechIconScript>());
					// UNLOCK stays only for mechs that are neither equipped nor owned;
					// RefreshParameter shows the buy button for that state.
					MechIconScript.CHARACTER_STATE characterState = MechIconScript.CHARACTER_STATE.UNLOCK;
					// Matches on original IDs on both sides. The equipped mech is granted if it is
					// not owned yet, gets the EQUIP state, and its index becomes EquipID.
					if (Util.GetOriginalID(equipid)==Util.GetOriginalID(data.Id))
					{
						if(!Util.IsHaveHeroOrMech(data.Id))
							Util.GetItem(Item_Type.Mech,Util.GetOriginalID( data.Id), 1,false);
						EquipID = i;
						characterState = MechIconScript.CHARACTER_STATE.EQUIP;
					}
					else if (Util.IsHaveHeroOrMech(data.Id))
					{
						characterState = MechIconScript.CHARACTER_STATE.NO_EQUIP;
					}
					MechIconList[i].InitData(i, data, characterState);
					
					// The scroll-view item gets the same index, data and state as the icon above,
					// which keeps the two lists aligned.
					Transform m_go2 = PoolManager.Instance.BorrowResource(PoolManager.MechItemScrollViewFilePath).transform;
					CharactorUIGrid.AttachChild(m_go2,true);	
					MechItemScript tempItemScript =m_go2.GetComponent<MechItemScript>();
					MechItemList.Add(tempItemScript);
					tempItemScript.InitData(i, data, characterState);
		}
	}
	/// <summary>
	/// Keeps the mechs whose DisplayIndex is nonzero, sorts them ascending and swaps each for the
	/// row at Util.GetCurrMaxID of its ID. For example, DisplayIndex values 3, 0 and 1 give the
	/// mech with 1, then the one with 3; the 0 row is dropped.
	/// </summary>
	public static List<MechData> GetAllMechDataShouldShow()
	{
		List<MechData> list = new List<MechData>();
		List<MechData> templist = new List<MechData>();
		foreach (MechData data in DataManager.Mechs.Objects)
		{
			if (data.DisplayIndex!=0)
			{
				templist.Add(data);
			}
		}
		templist.Sort(delegate(MechData w1, MechData w2) {
            return (w1.DisplayIndex - w2.DisplayIndex);
        });
		for (int i = 0; i < templist.Count; i++)
		{
			
			list.Add(DataManager.Mechs.GetObject(Util.GetCurrMaxID(false, templist[i].Id)));
		}
		return list;
	}
	/// <summary>
	/// Returns 0 below level 4 without touching the icons. Otherwise a mech counts in two cases: it
	/// is unowned, its price has Money of zero or less, and it is affordable; or it is owned, not
	/// at its max ID, affordable, and has at least the fragments its MechUpgrades row needs.
	/// </summary>
	public int GetPromptCount()
	{
		if (GameRunningData.Instance.CurrLevel < 4)
		{
			return 0;
		}
		int count = 0;
		List<MechData> list = GetAllMechDataShouldShow();
		for (int i = 0; i < list.Count; i++)
		{
			MechData data = list[i];
			bool flag = false;
			if (!Util.IsHaveHeroOrMech(data.Id))
			{
				PriceItem price = Util.GetMechPrice(data);
				if ((price.Money <= 0f) && (Util.CanBuy(price.GoldSize, price.GemSize) && (GameRunningData.Instance.CurrLevel >= 4)))
				{
					flag = true;
				}
				else
				{
					flag = false;
				}
			}
			else if (data.Id != Util.GetMaxID(false, data.Id))
			{
				MechUpgrades upgrades = DataManager.MechUpgrades.GetObject(data.Id);
				int mechFragment = FragmentUtils.GetMechFragment(upgrades.FromId);
				if (Util.CanBuy(upgrades.Gold, upgrades.Gems) && (mechFragment >= upgrades.Fragment))
				{
					flag = true;
				}
			}
			// MechIconList is null until AddCharacterList runs, and then only the count is
			// computed. Otherwise index i relies on this list having the same order the grids were
			// built from.
			if (MechIconList!=null)
				MechIconList[i].SetPrompt(flag);
			if (flag)
			{
				count++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// Always highlights id. It unhighlights the previous item and plays the select sound only when
	/// the selection changed, then always redraws the details.
	/// </summary>
	private void ItemOnClick(int id)
	{
		SetItemShow(id, true);
		if (CurrItemID != id)
		{
			SetItemShow(CurrItemID, false);
			AudioManager.PlaySound(AudioManager.SelectFilePath);
			
			CurrItemID = id;
		}
		RefreshParameter();
	}
	public void ScrollByID(int id)
	{
		MechItemList[id].ScrollToThis();
	}
	private void SetItemShow(int id, bool isShow)
	{
		
		MechIconList[id].ShowSelect(isShow);
		MechItemList[id].SetMechShow(isShow);
	}
	
	/// <summary>
	/// Redraws the details for CurrItemID. The buttons follow the icon's state: EQUIP and NO_EQUIP
	/// show upgrade controls, UNLOCK shows buy, and Equip appears only for NO_EQUIP.
	/// </summary>
	private void RefreshParameter()
	{
		GameUIControler.m_pIns.RefreshFighting();
		FightingControler.ShowChangeDialog();
		MechData data = m_CharacterData[CurrItemID];
		m_attackText.text = data.DisplayAttack.ToString();
		m_firerateText.text =  data.DisplayFireRate.ToString();
		m_speedText.text =  data.DisplaySpeed.ToString();
		m_timeText.text =  data.DisplayTime.ToString();
		m_Quality.SetChildActive(data.Quality.ToString());
		m_OverallText.text = data.DisplayOverall.ToString();
		m_Level.text = Util.GetLevel(data.Id).ToString();
		for (int j = 0; j < m_Talent.childCount; j++)
		{
			Transform m_goChild = m_Talent.GetChild(j);
			// Talent labels are found by child name; other children are left alone.
			if (m_goChild.name.Equals("TalentName"))
			{
				m_goChild.GetComponent<UILabel>().text = data.TalentName;
				// The name gradient tables are indexed by Quality + 1.
				m_goChild.GetComponent<UILabel>().gradientTop = GlobalText.WeaponNameTopColor[(data.Quality + 1)];
					m_goChild.GetComponent<UILabel>().gradientBottom = GlobalText.WeaponNameBottomColor[(data.Quality + 1)];
			}
			else if(m_goChild.name.Equals("TalentName2"))
			{
				m_goChild.GetComponent<UILabel>().text = data.TalentName2;
				m_goChild.GetComponent<UILabel>().gradientTop = GlobalText.WeaponNameTopColor[(data.Quality + 1)];
					m_goChild.GetComponent<UILabel>().gradientBottom = GlobalText.WeaponNameBottomColor[(data.Quality + 1)];
			}
			else if(m_goChild.name.Equals("TalentText"))
			{
				m_goChild.GetComponent<UILabel>().text = data.TalentText;
			}
		}
		MechIconScript.CHARACTER_STATE state = MechIconList[CurrItemID].m_characterflag;
		m_Button_Equip.SetActive(state.Equals(MechIconScript.CHARACTER_STATE.NO_EQUIP));
		if (state.Equals(MechIconScript.CHARACTER_STATE.EQUIP))
		{
			ShowBuyButton(false);
			ShowUpgradeButton(true);
		}
		else if (state.Equals(MechIconScript.CHARACTER_STATE.NO_EQUIP))
		{
			ShowBuyButton(false);
			ShowUpgradeButton(true);
		}
		else if(state.Equals(MechIconScript.CHARACTER_STATE.UNLOCK))
		{
			ShowBuyButton(true);
			ShowUpgradeButton(false);
		}
	}
	
	/// <summary>
	/// Below the max ID it shows Upgrade, whose Prompt child is lit when the cost is affordable and
	/// the owned fragments reach the required count. At the max ID it shows UpgradeMax instead.
	/// With false it hides both.
	/// </summary>
	private void ShowUpgradeButton(bool active)
	{
		if (active)
		{
			if (m_CharacterData[CurrItemID].Id != Util.GetMaxID(false, m_CharacterData[CurrItemID].Id))
			{
				MechUpgrades upgradeData = DataManager.MechUpgrades.GetObject(m_CharacterData[CurrItemID].Id);
				int fragment = FragmentUtils.GetMechFragment(upgradeData.FromId);
				m_Button_Upgrade.SetActive(true);
				m_Button_UpgradeMax.SetActive(false);
				Transform prompt = m_Button_Upgrade.transform.FindChild("Prompt");
				if (prompt != null)
					prompt.gameObject.SetActive((Util.CanBuy(upgradeData.Gold, upgradeData.Gems) && (!(fragment < upgradeData.Fragment))));
			}
			else
			{
				m_Button_Upgrade.SetActive(false);
				m_Button_UpgradeMax.SetActive(true);
			}
		}
		else
		{
			m_Button_Upgrade.SetActive(false);
			m_Button_UpgradeMax.SetActive(false);
		}
	}
	
	/// <summary>
	/// When the price is affordable, Prompt is shown and the tips are cleared. Otherwise tips shows
	/// the shortfall from GetBuyDataByGoldOrGem, using the gold message when its Gold is positive
	/// and the gems message otherwise.
	/// </summary>
	private void ShowBuyButton(bool active)
	{
		m_Button_Buy.SetActive(active);
		if (active)
		{
			MechData data = m_CharacterData[CurrItemID];
			PriceItem item = Util.GetMechPrice(data);
			m_Price.UpdatePrice(item);
			Transform prompt = m_Button_Buy.transform.FindChild("Prompt");
			UILabel tips = m_Button_Buy.transform.FindChild("Tips").GetComponent<UILabel>();
			UILabel spriteBuy = m_Button_Buy.transform.FindChild("Sprite").GetComponent<UILabel>();
			tips.color = GlobalText.UpgradeColor;
			if (Util.CanBuy(item.GoldSize, item.GemSize))
			{
				tips.text = string.Empty;
				prompt.gameObject.SetActive(true);
				spriteBuy.text = GlobalText.LijiHuode;
			}
			else
			{
				prompt.gameObject.SetActive(false);
				BuyData _buyData = Util.GetBuyDataByGoldOrGem(item.GoldSize, item.GemSize);
				if (_buyData.Gold > 0)
				{
					tips.text = string.Format (GlobalText.Not_Enough_Golds, _buyData.Price, _buyData.Gold);
				}
				else
				{
					tips.text = string.Format (GlobalText.Not_Enough_Gems, _buyData.Price, _buyData.Gem);
				}
				spriteBuy.text = GlobalText.Liji + GlobalText.GouMai;
			}
		}
	}
	
	/// <summary>
	/// If the price is not affordable, it opens the buy-gems dialog, whose callback refreshes this
	/// view. Otherwise it deducts gems and gold, grants the mech, marks both slots NO_EQUIP and
	/// equips the mech at once through OnEquipClick.
	/// </summary>
	public void OnBuyClick()
	{

		MechData characterData = m_CharacterData[CurrItemID];
		PriceItem item = Util.GetMechPrice(characterData);
		if (!Util.CanBuy(item.GoldSize, item.GemSize))
		{
			DialogUIControl.Instance.ShowBuyGemsDialog(false, item.GoldSize, item.GemSize, delegate {
				this.RefreshParameter();
			});
		}
		else
		{
			CollectInfoManager.BuyMechSuccess(characterData.Name);
			GameRunningData.Instance.GemSize -= item.GemSize;
			GameRunningData.Instance.GoldSize -= item.GoldSize;
			Util.GetItem(Item_Type.Mech, characterData.Id, 1,false);
			MechIconList[CurrItemID].SetCharacterState(MechIconScript.CHARACTER_STATE.NO_EQUIP);
			MechItemList[CurrItemID].SetCharacterState(MechIconScript.CHARACTER_STATE.NO_EQUIP);
			OnEquipClick();
			ShopUIControler.m_pIns.RefreshGoldAndGem();
			RefreshParameter();
			AudioManager.PlaySound(AudioManager.EquipRoleFilePath);
		}
	}
	
	/// <summary>
	/// Demotes the previous EquipID icon to NO_EQUIP, then moves EquipID to the current item, saves
	/// its ID under "MechId" (the key AddCharacterList reads) and marks it EQUIP.
	/// </summary>
	public void OnEquipClick()
	{
		MechIconList[EquipID].SetCharacterState(MechIconScript.CHARACTER_STATE.NO_EQUIP);
		EquipID = CurrItemID;
		
		GameRunningData.SaveData("MechId", m_CharacterData[EquipID].Id);
		
		MechIconList[EquipID].SetCharacterState(MechIconScript.CHARACTER_STATE.EQUIP);
		
		
		
		FightingControler.GetAllFighting().ToString();
		RefreshParameter();
	}
	
	public void OnUpgradeClick()
	{
		m_PanelMechUpgradesControler.InitData(m_CharacterData[CurrItemID].Id);
	}
	
	/// <summary>
	/// Moves one step forward only while the next index is within the list; at the end nothing
	/// happens.
	/// </summary>
	public void OnNextClick()
	{
		if (CurrItemID + 1 < m_CharacterData.Count)
		{
			MechItemList[CurrItemID+1].ScrollToThis();
		}
	}
	
	/// <summary>
	/// Moves one step back only while the index stays at 0 or above.
	/// </summary>
	public void OnPreClick()
	{
		if (CurrItemID - 1 >= 0)
		{
			MechItemList[CurrItemID-1].ScrollToThis();
		}
	}
	
	/// <summary>
	/// Called by PanelMechUpgradesControler after an upgrade. It swaps the row at CurrItemID for
	/// ToMechId, re-initializes both slots with their current state and scrolls back to that slot.
	/// </summary>
	public void MechUpgrade(int ToMechId)
	{
		m_CharacterData[CurrItemID] = DataManager.Mechs.GetObject(ToMechId);
		MechIconScript.CHARACTER_STATE characterState = MechIconList[CurrItemID].m_characterflag;
		MechIconList[CurrItemID].InitData(CurrItemID, m_CharacterData[CurrItemID], characterState);
		MechItemList[CurrItemID].InitData(CurrItemID, m_CharacterData[CurrItemID], characterState);
		StartCoroutine(SelectEquipMech(CurrItemID));
	}
	public void DNABuild()
	{
		
	}
	
	/// <summary>
	/// Marks the current slot as owned but not equipped, then refreshes the details and the
	/// currency display.
	/// </summary>
	public void DNABuildSuccess()
	{
		MechIconList[CurrItemID].SetCharacterState(MechIconScript.CHARACTER_STATE.NO_EQUIP);
		MechItemList[CurrItemID].SetCharacterState(MechIconScript.CHARACTER_STATE.NO_EQUIP);
		FightingControler.GetAllFighting().ToString();
		RefreshParameter();
		ShopUIControler.m_pIns.RefreshGoldAndGem();
	}
	
}
