/*
 * Drives the hero selection panel. It builds two parallel rows of pooled items from
 * GetAllHeroDataShouldShow: one icon per hero under ZhiwawaUIGrid and one scrollable item per hero
 * under CharactorUIGrid. m_CharacterData, characterList and jueseList share one index, and
 * CurrItemID and EquipID index into all three. Centering an item calls OnCenterCallback, which
 * selects that index and runs RefreshParameter to redraw stats, favourite weapon and the buy,
 * upgrade, equip and fragment controls from the hero's state. Buying, equipping, upgrading and
 * fragment exchange change GameRunningData first, then call RefreshParameter again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PanelHeroControler : MonoBehaviour
{
		/// <summary>
		/// Set in Awake. PanelHeroUpgradesControler uses it to reach this panel and call
		/// HeroUpgrade after an upgrade.
		/// </summary>
		public static PanelHeroControler m_pIns;

		/// <summary>
		/// Index into the displayed hero list that InitOver scrolls to once, then resets to -1. A
		/// negative value makes InitOver scroll to the equipped hero instead.
		/// </summary>
		public static int selCharacterId = -1;
		public PanelHeroUI m_PanelHeroUI;

		/// <summary>
		/// AddCharacterList registers this as the UICenterOnChild onCenter handler. The centered
		/// object must carry a HeroItemScript whose m_id is the shared list index passed to its
		/// InitData.
		/// </summary>
		public void OnCenterCallback (GameObject centeredObject)
		{
				ItemOnClick (centeredObject.GetComponent<HeroItemScript> ().m_id);
		}

		public UILabel m_DNACount;
		public UILabel m_DNAButton;
		public GameObject m_Button_Buy;
		public GameObject m_Button_Upgrade;
		public GameObject m_Button_UpgradeMax;
		public GameObject m_Button_Equip;
		public UILabel m_FavoriteWeaponText;
		public UILabel lockTip;
		public Transform m_FavoriteWeapon;
		public PriceIcon m_Price;

		/// <summary>
		/// Heroes in display order, each already swapped for its current upgrade level. HeroUpgrade
		/// replaces entries in place, so the index stays aligned with characterList and jueseList.
		/// </summary>
		private List<HeroData> m_CharacterData; 
		public Transform ZhiwawaUIGrid;
		public Transform CharactorUIGrid;

		private List<HeroIconScript> characterList;
		private List<HeroItemScript> jueseList;

		/// <summary>
		/// Index of the selected hero. It starts at 0, and ItemOnClick, RefreshParameter and the
		/// buy/equip/upgrade handlers all read it.
		/// </summary>
		private int CurrItemID;
		/// <summary>
		/// Set only after AddCharacterList has filled all three lists. Awake clears it so the first
		/// enable builds them, and ItemOnClick and ScrollByID do nothing while it is false.
		/// </summary>
		public bool InitCharacterFlag;

		void Awake ()
		{
				m_pIns = this;
				InitCharacterFlag = false;
		}

		void OnEnable ()
		{
				// When no guide is running, each enable has a 20% chance to offer the gift with ID
				// 15. The offer appears only if its Gift2ExtraData is not already in
				// CharactersBuyFlag.
				if (GuideUIControler.m_pIns.currGuide == null && UnityEngine.Random.value < 0.2f) {
						GiftData _giftResult = DataManager.GiftDatas.GetObject (15);
						
						if (!GameRunningData.Instance.CharactersBuyFlag.Contains (_giftResult.Gift2ExtraData)) {
								GiftUIControl.Instance.ShowJUESE (_giftResult, null, null, null);
						}
				}

				Init ();
		}

		private GameObject SelectCharacter;
		public GameObject qiDai;
		
		/// <summary>
		/// The first call builds the lists with a coroutine and runs InitOver when it finishes.
		/// Later calls reuse the existing lists and only delay InitOver by 0.1 s. Every call hides
		/// the upgrade panel and the DNA dialog.
		/// </summary>
		public void Init ()
		{
				if (!InitCharacterFlag) {
						StartCoroutine (AddCharacterList (delegate() {
								InitOver ();
						}));

				} else {
						// Invoke looks the method up by name, so renaming InitOver requires
						// changing this string as well.
						Invoke ("InitOver", 0.1f);
				}

				m_PanelHeroUpgradesControler.gameObject.SetActive (false);
				_dnaDialog.gameObject.SetActive (false);
		}

		/// <summary>
		/// Scrolls to the pending selCharacterId once, otherwise to the equipped hero at EquipID.
		/// It then refreshes the icons' prompt markers through GetPromptCount and ignores the
		/// returned count.
		/// </summary>
		private void InitOver ()
		{
				if (PanelHeroControler.selCharacterId >= 0) {
						
						this.jueseList [PanelHeroControler.selCharacterId].ScrollToThis ();
						selCharacterId = -1;
				} else {
						this.jueseList [EquipID].ScrollToThis ();
				}
				GetPromptCount ();
		}

		/// <summary>
		/// Each hero resolves its favourite weapon, borrows one icon and one item from the pool,
		/// chooses a state, initializes both, and waits 0.1 s. Five heroes therefore take about 0.5
		/// s before InitCharacterFlag is set and the callback runs.
		/// </summary>
		private IEnumerator AddCharacterList (Action callback)
		{
				m_CharacterData = new List<HeroData> ();
				jueseList = new List<HeroItemScript> ();
				characterList = new List<HeroIconScript> ();


				m_CharacterData = GetAllHeroDataShouldShow ();
	
				// Clears both grids before borrowing, so a rebuild does not leave earlier entries
				// next to the new ones.
				ZhiwawaUIGrid.DestroyAllChild ();				
				CharactorUIGrid.DestroyAllChild ();
		
				UICenterOnChild centerChild = CharactorUIGrid.GetComponent<UICenterOnChild> ();
				centerChild.onCenter = OnCenterCallback;
		
				for (int i = 0; i < m_CharacterData.Count; i++) {
						HeroData _heroData = m_CharacterData [i];			  

						// Stores the current highest weapon ID on the HeroData. RefreshParameter
						// compares against this value to detect a later weapon upgrade.
						_heroData.FavoriteWeaponID = Util.GetCurrMaxID (true, _heroData.FavoriteWeaponID);  //武器也要做超越
		
						
						Transform HeroIconScrollView = PoolManager.Instance.BorrowResource (PoolManager.HeroIconScrollViewFilePath).transform;
						ZhiwawaUIGrid.AttachChild (HeroIconScrollView, true);

						characterList.Add (HeroIconScrollView.GetComponent<HeroIconScript> ());
						

						// State precedence: the equipped hero comes first, then any owned hero,
						// then a locked hero. Anything else is UNLOCK.
						HeroIconScript.CHARACTER_STATE _characterFlag = HeroIconScript.CHARACTER_STATE.LOCK;
			
						// Compares original IDs, so any upgrade level of the equipped hero
						// matches. This index is also recorded as EquipID.
						if(Util.GetOriginalID(GameRunningData.Instance.HeroId) == Util.GetOriginalID(_heroData.Id))
						{
								EquipID = i;
								_characterFlag = HeroIconScript.CHARACTER_STATE.EQUIP;
						}
						else if(Util.IsHaveHeroOrMech(_heroData.Id))
						{
								_characterFlag = HeroIconScript.CHARACTER_STATE.NO_EQUIP;
						}
						else if(Util.GetHeroIsLock(_heroData))
						{
								_characterFlag = HeroIconScript.CHARACTER_STATE.LOCK;
						}
						else
						{
								_characterFlag = HeroIconScript.CHARACTER_STATE.UNLOCK;
						}
						
						// characterList[i] is the icon added just above, because both lists grow
						// once per loop pass.
						characterList[i].InitData (i, _heroData, _characterFlag);
						
						Transform HeroItemScrollView = PoolManager.Instance.BorrowResource (PoolManager.HeroItemScrollViewFilePath).transform;
						CharactorUIGrid.AttachChild (HeroItemScrollView, true);
						
						jueseList.Add (HeroItemScrollView.GetComponent<HeroItemScript> ());
						jueseList [i].InitData (i, _heroData, _characterFlag);			
						
						// Spreads the pool borrowing over time, one hero per 0.1 s.
						yield return new WaitForSeconds (0.1f);
				}
				
				InitCharacterFlag = true;

				if (callback != null) {
						callback ();
				}
		}
	
		// 获得本身要显示的角色数据
		public static List<HeroData> GetAllHeroDataShouldShow ()
		{
				// Heroes with DisplayIndex 0 are left out. The rest are sorted by ascending
				// DisplayIndex, and each is replaced by the HeroData of its current upgrade level.
				List<HeroData> _result = new List<HeroData> ();//存放成功之后的数据
				List<HeroData> _dataList = new List<HeroData> ();//存放本身要显示的数据
				foreach (HeroData item in DataManager.Heroes.Objects) {
						if (item.DisplayIndex != 0) {
								_dataList.Add (item);
						}
				}
				// Ascending order: DisplayIndex values 3, 1, 2 end up as 1, 2, 3.
				_dataList.Sort ((w1, w2) => {
						return w1.DisplayIndex - w2.DisplayIndex;
				});//排好序后的
				for (int i = 0; i < _dataList.Count; i++) {
						// GetCurrMaxID with false maps the base hero ID to the ID it has been
						// upgraded to, so upgraded heroes show their current data.
						_result.Add (DataManager.Heroes.GetObject (Util.GetCurrMaxID (false, _dataList [i].Id)));
				}
				return _result;
		}

		/// <summary>
		/// Counts heroes with an affordable action and returns 0 below level 3. An unowned hero
		/// counts when its price has no Money part and the gold/gem part is affordable. An owned
		/// hero below max level counts when its next upgrade is affordable. An owned hero at max
		/// level never counts.
		/// </summary>
		public int GetPromptCount ()
		{
				if(GameRunningData.Instance.CurrLevel < 3)
				{
						return 0;
				}
			
				int _count = 0;
				List<HeroData> tempList = GetAllHeroDataShouldShow ();
				for (int i = 0; i < tempList.Count; i++) {
						HeroData _heroData = tempList [i];
			  
						bool _isShow = false;
			  
						if (!Util.IsHaveHeroOrMech (_heroData.Id)) {
								// 解锁
								PriceItem _priceItem = Util.GetHeroPrice (_heroData);
								// A price with a positive Money part never counts, whatever gold
								// and gems the player has.
								if (_priceItem.Money <= 0 && Util.CanBuy (_priceItem.GoldSize, _priceItem.GemSize)) {
										_isShow = true;
								} else {
										_isShow = false;
								}
								
						} else if (_heroData.Id != Util.GetMaxID (false, _heroData.Id)) {
								// 升级
								HeroUpgrades heroUpgrades = DataManager.HeroUpgrades.GetObject (_heroData.Id);
								
								if (Util.CanBuy (heroUpgrades.Gold, heroUpgrades.Gems)) {
										_isShow = true;
								}
						}

						// Indexes characterList with the same i. This relies on
						// GetAllHeroDataShouldShow returning the order the list was built in.
						if (characterList != null && InitCharacterFlag) {
								characterList [i].SetPrompt (_isShow);
						}

						if (_isShow) {
								_count++;
						}
				}
				return _count;
		}

		/// <summary>
		/// Shows the new selection before hiding the old one. Centering the already selected item
		/// therefore keeps it shown, and plays the select sound only on a real change. The panel is
		/// refreshed in both cases.
		/// </summary>
		private void ItemOnClick (int id)
		{
				if(!InitCharacterFlag)
				{
						return;
				}

				SetItemShow (id, true);
		
				if (CurrItemID != id) {
						SetItemShow (CurrItemID, false);
						AudioManager.PlaySound (AudioManager.SelectFilePath, 0.1f);
			  
						CurrItemID = id;
				}

				RefreshParameter ();
		}

		public void ScrollByID(int id){
				if (InitCharacterFlag) {						
						jueseList [id].ScrollToThis ();
				}	
		}

		private void SetItemShow (int id, bool isShow)
		{
				// Keeps the icon's highlight and the scroll item's hero display in step for the
				// same index.
				characterList [id].ShowSelect (isShow);
				jueseList [id].SetHeroShow (isShow);
		}
		
		private GameObject temp;
		private HeroItemScript tempJueseItemScript;
		private HeroIconScript currScript;
		private int EquipID;
		/// <summary>
		/// Redraws the panel for CurrItemID: stats, favourite weapon icon, lock tip, then buttons
		/// and fragment count chosen by the icon's stored state.
		/// </summary>
		private void RefreshParameter ()
		{
				GameUIControler.m_pIns.RefreshFighting ();

				FightingControler.ShowChangeDialog ();

				HeroData _heroData = m_CharacterData [CurrItemID];
				
				//Refresh ui
				m_PanelHeroUI.UpdateHeroParameter (_heroData);
	  
				//Refresh Weapon
				int modeWeaponId = Util.GetCurrMaxID (true, _heroData.FavoriteWeaponID);
				// If the favourite weapon was upgraded after the list was built, the scroll item
				// swaps its weapon and the new ID is stored.
				if (_heroData.FavoriteWeaponID != modeWeaponId) {	//此处是判断该武器是否有升级
						jueseList [CurrItemID].ChangeWeapon (modeWeaponId);
						_heroData.FavoriteWeaponID = modeWeaponId;
				}

				WeaponData _weaponData = DataManager.Weapons.GetObject (_heroData.FavoriteWeaponID); 		
				// Removes the previous weapon icon before instantiating the one for this hero.
				m_FavoriteWeapon.DestroyAllChild ();
				if (_weaponData != null && _weaponData.IconPrefab != null) {
						m_FavoriteWeaponText.text = _weaponData.Name;
						// Quality + 1 indexes the colour tables, so quality 0 uses entry 1.
						m_FavoriteWeaponText.gradientTop = GlobalText.WeaponNameTopColor [_heroData.Quality + 1];
						m_FavoriteWeaponText.gradientBottom = GlobalText.WeaponNameBottomColor [_heroData.Quality + 1];

						GameObject go = UnityEngine.Object.Instantiate (_weaponData.IconPrefab) as GameObject;

						Transform weapon = go.transform;
						m_FavoriteWeapon.AttachChild (weapon, true);
						foreach (UI2DSprite item in weapon.GetComponentsInChildren<UI2DSprite>()) {
								// The new icon's sprites get depth +3 here. The loop in the else
								// branch adds 3 again, so for every hero other than original ID 3
								// the icon ends at +6.
								item.depth += 3;
						}
						
						weapon.localPosition = Vector3.zero;
						weapon.localRotation = Quaternion.identity;
						weapon.localScale = Vector3.one;
			  
						go.SetActive (true);
				}
		  
				int heroFragment = FragmentUtils.GetHeroFragment (_heroData.Id);
		  
				HeroIconScript.CHARACTER_STATE _characterFlag = characterList [CurrItemID].m_characterflag;

				// The lock tip is visible only for LOCK.
				lockTip.gameObject.SetActive(_characterFlag.Equals (HeroIconScript.CHARACTER_STATE.LOCK));

				// Heroes whose original ID is 3 get a separate layout: no buy, upgrade, equip or
				// fragment controls, qiDai shown, and the weapon name hidden.
				if (Util.GetOriginalID(_heroData.Id) == 3) {
						ShowBuyButton (false);
						ShowUpgradeButton (false);
						
						m_DNACount.transform.parent.gameObject.SetActive (false);
						m_Button_Equip.SetActive (false);
						
						qiDai.SetActive(true);
						m_FavoriteWeaponText.gameObject.SetActive(false);

						lockTip.text = string.Empty;
				} else {
						qiDai.SetActive(false);
						m_FavoriteWeaponText.gameObject.SetActive(true);
						foreach (UI2DSprite item in m_FavoriteWeapon.GetComponentsInChildren<UI2DSprite>()) {
								item.depth += 3;
						}
						// The equip button appears only for an owned, unequipped hero.
						m_Button_Equip.SetActive (_characterFlag.Equals (HeroIconScript.CHARACTER_STATE.NO_EQUIP));

						if (_characterFlag.Equals (HeroIconScript.CHARACTER_STATE.EQUIP)) {
								ShowBuyButton (false);
								ShowUpgradeButton (true);

								// Owned heroes show the fragment box only when fragments exist,
								// and use the button for exchange (DuiHuan).
								if (heroFragment > 0) {
										m_DNACount.transform.parent.gameObject.SetActive (true);
										m_DNACount.text = heroFragment.ToString ();
										m_DNAButton.text = GlobalText.DuiHuan;
								} else {
										m_DNACount.transform.parent.gameObject.SetActive (false);
								}
								
						} else if (_characterFlag.Equals (HeroIconScript.CHARACTER_STATE.NO_EQUIP)) {
								ShowBuyButton (false);
								ShowUpgradeButton (true);
								
								if (heroFragment > 0) {
										m_DNACount.transform.parent.gameObject.SetActive (true);
										m_DNACount.text = heroFragment.ToString ();
										m_DNAButton.text = GlobalText.DuiHuan;
								} else {
										m_DNACount.transform.parent.gameObject.SetActive (false);
								}
						} else if (_characterFlag.Equals (HeroIconScript.CHARACTER_STATE.LOCK)) {
								ShowBuyButton (true);
								ShowUpgradeButton (false);
				
								m_DNACount.transform.parent.gameObject.SetActive (true);
								// Locked and unlocked heroes show progress as held/total, for
								// example "4/20".
								m_DNACount.text = heroFragment + "/" + _heroData.FragmentTotal;
												
								string tip = string.Empty;

								LevelData _levelData = DataManager.Levels.GetObject(_heroData.UnlockLevel);

								// The tip names the unlock level's street and the gem price when
								// gems are set, otherwise the gold price. With neither set, the
								// tip stays empty and an error is logged.
								if (_heroData.UnlockGems > 0) {
										tip = string.Format(GlobalText.UnlockHeroTip, _levelData.FullStreetName, _heroData.UnlockGems, GlobalText.GemString);
								} else if (_heroData.UnlockGold > 0) {
										tip = string.Format(GlobalText.UnlockHeroTip, _levelData.FullStreetName, _heroData.UnlockGold, GlobalText.GoldString);
								} else {
										Debug.LogError (_heroData.Name + "Lock Price is null");
								}												

								lockTip.text = tip;
								m_DNAButton.text = GlobalText.Huode;
								
								
						} else if (_characterFlag.Equals (HeroIconScript.CHARACTER_STATE.UNLOCK)) {
								ShowBuyButton (true);
								ShowUpgradeButton (false);
								
								m_DNACount.transform.parent.gameObject.SetActive (true);
								m_DNACount.text = heroFragment + "/" + _heroData.FragmentTotal;
								m_DNAButton.text = GlobalText.Huode;
			  
						}
				}
		}
	
		/// <summary>
		/// When active, a hero at max level shows m_Button_UpgradeMax instead. Otherwise the
		/// upgrade button's Prompt child is lit when the next step is affordable.
		/// </summary>
		private void ShowUpgradeButton (bool active)
		{
				if (active) {
						if (m_CharacterData [CurrItemID].Id != Util.GetMaxID (false, m_CharacterData [CurrItemID].Id)) {
								HeroUpgrades heroUpgrades = DataManager.HeroUpgrades.GetObject (m_CharacterData [CurrItemID].Id);
								
								m_Button_Upgrade.SetActive (true);
								m_Button_UpgradeMax.SetActive (false);

								Transform prompt = m_Button_Upgrade.transform.FindChild ("Prompt");
								if (prompt != null) {
										prompt.gameObject.SetActive (Util.CanBuy (heroUpgrades.Gold, heroUpgrades.Gems));
								}

						} else {
								m_Button_Upgrade.SetActive (false);
								m_Button_UpgradeMax.SetActive (true);
						}
				} else {
						m_Button_Upgrade.SetActive (false);
						m_Button_UpgradeMax.SetActive (false);
				}
		}

		/// <summary>
		/// Fills the price. When the price is affordable it lights Prompt and clears the tip. When
		/// it is not, the tip shows what GetBuyDataByGoldOrGem returns, using the gold message if
		/// that purchase carries gold and the gem message otherwise.
		/// </summary>
		private void ShowBuyButton (bool active)
		{
				m_Button_Buy.SetActive (active);
				
				if (active) {
						HeroData _heroData = m_CharacterData [CurrItemID];
						PriceItem _priceItem = Util.GetHeroPrice (_heroData);
						
						m_Price.UpdatePrice (_priceItem);
			  
						Transform prompt = m_Button_Buy.transform.FindChild ("Prompt");
						UILabel tips = m_Button_Buy.transform.FindChild ("Tips").GetComponent<UILabel > ();
						UILabel Sprite = m_Button_Buy.transform.FindChild ("Sprite").GetComponent<UILabel > ();
						
						tips.color = GlobalText.UpgradeColor;
						
						if (Util.CanBuy (_priceItem.GoldSize, _priceItem.GemSize)) {
								tips.text = string.Empty;
								prompt.gameObject.SetActive (true);
								Sprite.text = GlobalText.LijiHuode;
						} else {
								prompt.gameObject.SetActive (false);
								
								BuyData _item = Util.GetBuyDataByGoldOrGem (_priceItem.GoldSize, _priceItem.GemSize, false);
								if (_item.Gold > 0) {	//缺钱
										tips.text = string.Format (GlobalText.Not_Enough_Golds, _item.Price, _item.Gold);
								} else {//缺钻
										tips.text = string.Format (GlobalText.Not_Enough_Gems, _item.Price, _item.Gem);
								}


								Sprite.text = GlobalText.Liji + GlobalText.GouMai;
						}
				}
		}
		
		/// <summary>
		/// When the price is not affordable, opens the buy-gems dialog, refreshes from its
		/// callback, and buys nothing. Otherwise it records unlock or buy by lock state, deducts
		/// gold and gems, grants the hero, marks it owned, and equips it at once.
		/// </summary>
		public void OnBuyClick ()
		{
				HeroData _heroData = m_CharacterData [CurrItemID];
				PriceItem _temp = Util.GetHeroPrice (_heroData);
				if (!Util.CanBuy (_temp.GoldSize, _temp.GemSize)) {
						DialogUIControl.Instance.ShowBuyGemsDialog (false, _temp.GoldSize, _temp.GemSize, delegate() {
								RefreshParameter ();
						});
						return;
				}
				
				if (Util.GetHeroIsLock (_heroData)) {
						CollectInfoManager.UnlockRoleSuccess (new string[]{ _heroData.Name });
				} else {
						CollectInfoManager.BuyRoleSuccess (new string[]{ _heroData.Name });
				}
		 
				GameRunningData.Instance.GemSize = GameRunningData.Instance.GemSize - _temp.GemSize;
				GameRunningData.Instance.GoldSize = GameRunningData.Instance.GoldSize - _temp.GoldSize;
		  
				Util.GetItem (Item_Type.Character, _heroData.Id, 1, false);
		
				// The hero is set to NO_EQUIP first so that OnEquipClick can promote it to EQUIP.
				characterList [CurrItemID].SetCharacterState (HeroIconScript.CHARACTER_STATE.NO_EQUIP);
				jueseList [CurrItemID].SetCharacterState (HeroIconScript.CHARACTER_STATE.NO_EQUIP);
		
				OnEquipClick (); 
		
				//刷新钻石和金币
				ShopUIControler.m_pIns.RefreshGoldAndGem ();
				RefreshParameter ();
		  
				AudioManager.PlaySound (AudioManager.EquipRoleFilePath, 0.1f);
		}

		/// <summary>
		/// Demotes the previously equipped icon, makes CurrItemID the equipped hero, and replaces
		/// weapon slot 0 with its favourite weapon at the current level, 100 ammo and 2 ammo boxes.
		/// Only characterList states change here, not jueseList.
		/// </summary>
		public void OnEquipClick ()
		{
				characterList [EquipID].SetCharacterState (HeroIconScript.CHARACTER_STATE.NO_EQUIP);
				EquipID = CurrItemID;
		 
				GameRunningData.Instance.HeroId = m_CharacterData [EquipID].Id;
		 
				// Reads the favourite weapon from DataManager for the newly equipped ID, not from
				// the entry in m_CharacterData.
				int FavoriteWeaponID = DataManager.Heroes.GetObject (GameRunningData.Instance.HeroId).FavoriteWeaponID;
		 
				GameRunningData.Instance.Weapons [0] = (new BattleWeapon {
						WeaponId = Util.GetCurrMaxID (true, FavoriteWeaponID),
						Ammo = 100,
						AmmoBox = 2
				});
		 
				// Clears the weapon panel's InitWeaponFlag.
				ShopUIControler.m_pIns.m_PanelWeapon.InitWeaponFlag = false; 
				characterList [EquipID].SetCharacterState (HeroIconScript.CHARACTER_STATE.EQUIP);
				FightingControler.GetAllFighting ().ToString ();
				RefreshParameter ();
		}
		
		public PanelHeroUpgradesControler m_PanelHeroUpgradesControler;
		public void OnUpgradeClick ()
		{
				m_PanelHeroUpgradesControler.InitData (m_CharacterData [CurrItemID].Id);
		}

		public void OnNextClick ()
		{
				// Next and previous stop at the ends of the list and do not wrap.
				if (CurrItemID + 1 < m_CharacterData.Count) {
						jueseList [CurrItemID + 1].ScrollToThis ();
				}
		}

		public void OnPreClick ()
		{
				if (CurrItemID - 1 >= 0) {
						jueseList [CurrItemID - 1].ScrollToThis ();
				}
		}

		// 完成角色升级
		public void HeroUpgrade (int ToHeroId)
		{
				// Swaps in the upgraded hero's data at the same index, keeps the icon's current
				// state, re-initializes both items, and scrolls to the item.
				m_CharacterData [CurrItemID] = DataManager.Heroes.GetObject (ToHeroId);
				HeroIconScript.CHARACTER_STATE characterState = this.characterList [CurrItemID].m_characterflag;
				characterList [CurrItemID].InitData (CurrItemID, m_CharacterData [CurrItemID], characterState);
				jueseList [CurrItemID].InitData (CurrItemID, m_CharacterData [CurrItemID], characterState);
				jueseList [CurrItemID].ScrollToThis ();
		}

		public void OnClickFavoriteWeapon ()
		{
				ShopUIControler.m_pIns.InvokeOpenShopToWeapon (m_CharacterData [CurrItemID].FavoriteWeaponID);
		}
		
		// 碎片兑换
		public DNADialog _dnaDialog;
		
		/// <summary>
		/// For an owned hero with fragments, opens an exchange popup that turns all fragments into
		/// gold. The rate is taken from the base-level hero's FragmentExchangePrice, so 5 fragments
		/// at 20 give 100 gold. An owned hero without fragments gets nothing. A hero that is not
		/// owned opens the DNA dialog instead.
		/// </summary>
		public void DNABuild ()
		{
				HeroData _characterData = m_CharacterData [CurrItemID];

				int dna = FragmentUtils.GetHeroFragment (_characterData.Id);
				
				HeroIconScript.CHARACTER_STATE _characterFlag = characterList [CurrItemID].m_characterflag;
				
				if (_characterFlag.Equals (HeroIconScript.CHARACTER_STATE.EQUIP) || _characterFlag.Equals (HeroIconScript.CHARACTER_STATE.NO_EQUIP)) {
						if (dna > 0) {
								int Gold = dna * DataManager.Heroes.GetObject (Util.GetOriginalID (_characterData.Id)).FragmentExchangePrice;
								
								Transform popupContent = DialogUIControl.Instance.Show ("DNADUIHUAN");
								
								// Finds the popup's text label and Ok button by child name.
								for (int i = 0; i < popupContent.childCount; i++) {
										GameObject go2 = popupContent.GetChild (i).gameObject;
										if (go2.name.Equals ("Text")) {
												go2.GetComponent<UILabel > ().text = 
						string.Format (GlobalText.DNADUIHUAN, Gold);
										} else if (go2.name.Equals ("Ok")) {
												
												List<EventDelegate> _eventList = go2.GetComponent<UIButton > ().onClick;

												// Clearing the list first means only the two
												// handlers added below run when Ok is pressed.
												_eventList.Clear ();
												
												EventDelegate.Add (_eventList, new EventDelegate (popupContent.GetComponent<DialogBean > (), "OnCloseClick"));

												EventDelegate.Add (_eventList, new EventDelegate.Callback (() => {
														// Removes the fragment count read when the popup
														// opened, then grants the gold and redraws.
														Util.GetItem (Item_Type.CharacterFragment, FragmentUtils.GetFragmentIDByHeroMechID (_characterData.Id), -dna, false);
														Util.GetItem (Item_Type.Gold, 0, Gold, true);

														RefreshParameter ();
														ShopUIControler.m_pIns.RefreshGoldAndGem ();
												}));


										}
								}
								
								
						}
				} else {
						_dnaDialog.DNABuildHero (_characterData);
				}

		}
		
		/// <summary>
		/// After fragments build a hero, marks it as owned but not equipped in both rows and
		/// refreshes the panel and the currency display.
		/// </summary>
		public void DNABuildSuccess ()
		{
				characterList [CurrItemID].SetCharacterState (HeroIconScript.CHARACTER_STATE.NO_EQUIP);
				jueseList [CurrItemID].SetCharacterState (HeroIconScript.CHARACTER_STATE.NO_EQUIP);
				FightingControler.GetAllFighting ().ToString ();
				RefreshParameter ();
				ShopUIControler.m_pIns.RefreshGoldAndGem ();
		}
}
