/*
 * A popup that shows the ways to obtain a weapon part or a hero or mech's fragments, and lets the
 * player buy them. Each of the three entry methods stores its data in one field and nulls the
 * other two. It then computes `_price`, activates the dialog, and walks `Root`'s children to show
 * and stack the routes that match. After that it fills the dialog's own title, icon, texts and
 * price. `Build` later checks which data field is set and runs the matching purchase, which reuses
 * `_price`, `dna` and `FragmentID`. An entry method must therefore be called before `Build`.
 */
using UnityEngine;
using System.Collections.Generic;

public class DNADialog : MonoBehaviour {
			
	/// <summary>
	/// Parent of the route rows named Slot, Map, EndSlot and TJL. Each row is shown or hidden,
	/// labelled and wired to a button here.
	/// </summary>
	public Transform Root ;
	/// <summary>
	/// Each entry method sets one of `weaponData`, `heroData` and `mechData` and nulls the other
	/// two, so after any entry call exactly one is non-null.
	/// </summary>
	public WeaponData weaponData;
	/// <summary>
	/// Set by the entry method and charged by the build method. It stays null until an entry method
	/// has run.
	/// </summary>
	private PriceItem _price = null;
	/// <summary>
	/// Weapon id times 100 plus the part number. For example, weapon 12, part 3 gives 1203. It is
	/// matched against slot, end-slot and level-reward data and granted on purchase.
	/// </summary>
	private int FragmentID;
	public HeroData heroData;
	/// <summary>
	/// Fragments of the current hero or mech already owned. It scales the price, and the build
	/// method removes this many fragments.
	/// </summary>
	private int dna;
	public MechData mechData;

	/// <summary>
	/// `which` is a 1-based part number, since it indexes the fragment list at `which-1`.
	/// </summary>
	public void DNABuildWeapon(int which, WeaponData _weaponData) {
		weaponData = _weaponData;
		heroData = null;
		mechData = null;
		gameObject.SetActive(true);
		int index = 0;
		// Weapon parts cost a quarter of the weapon price. The integer division truncates, so 250
		// gold becomes 62.
		_price = Util.GetWeaponPrice(_weaponData);

		_price.GoldSize = _price.GoldSize/4;
		_price.GemSize = _price.GemSize/4;

		// For example, `Id` 12 with `which` 3 gives 1203.
		FragmentID = _weaponData.Id*100 + which;
		int[] list = FragmentUtils.GetWeaponFragment(_weaponData.Id);
		// The dialog was already activated above, so it is hidden again here. It returns before
		// any child is touched, and `FragmentID` keeps the new value.
		if(list[which-1]==1){
			gameObject.SetActive(false);
			return;  //已经合成过该部件
		}
		// `index` counts the routes shown so far. Each visible row is placed at y = 45 - index*70:
		// 45 for the first, -25 for the second, -95 for the third, in child order.
		for(int i=0;i<Root.childCount;i++){
			Transform t = Root.GetChild (i);
			if(t.name.Equals("Slot")){
				List<SlotData> dataList = new List<SlotData>();
				foreach(SlotData data in DataManager.SlotDatas.Objects){
					if(data.Type == 3 && data.ExtraData == FragmentID){
						dataList.Add(data);
					}
				}
				// The slot route appears only when `SlotDeclaration` is 1 and at least one type-3
				// slot entry has `ExtraData` equal to `FragmentID`.
				if(PGIAPManager.sharedInstance.SlotDeclaration == 1 && dataList!=null && dataList.Count > 0){
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					t.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
					// The click list is cleared before adding, so handlers from an earlier opening
					// of the dialog do not also fire.
					List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
					list1.Clear();
					// Closes this dialog, hides the shop controller's object, shows its `m_Main`,
					// and triggers its slot button.
					EventDelegate.Add(list1, delegate() {
						gameObject.SetActive(false);
						ShopUIControler.m_pIns.gameObject.SetActive(false);
						ShopUIControler.m_pIns.m_Main.SetActive(true);
						ShopUIControler.m_pIns.slotButton.OnClick();
					});
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
			else if(t.name.Equals("Map")){
				List<LevelRewardData> dataList = new List<LevelRewardData>();
				foreach(LevelRewardData data in DataManager.LevelRewads.Objects){
					// Map takes reward levels below 51 and TJL takes levels above 50, so each
					// matching reward falls into exactly one of the two rows. Only the first
					// match, `dataList[0]`, is displayed.
					if(data.LevelId < 51 && data.LootWeaponFragment == FragmentID){
						dataList.Add(data);
					}
				}
				if(dataList!=null && dataList.Count > 0){
					LevelData _leve;
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					_leve = DataManager.Levels.GetObject(dataList[0].LevelId);
					t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildMapText,_leve.FullStreetName);
					// A level counts as reachable up to one past the current level. With
					// `CurrLevel` 7, level 8 gets the To button and level 9 shows NOTOPEN. Only
					// the reachable case wires the button.
					if(dataList[0].LevelId > GameRunningData.Instance.CurrLevel+1){
						t.FindChild("NOTOPEN").gameObject.SetActive(true);
						t.FindChild("To").gameObject.SetActive(false);
					}
					else{
						t.FindChild("NOTOPEN").gameObject.SetActive(false);
						t.FindChild("To").gameObject.SetActive(true);
						List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
						list1.Clear();
						// The delegate captures `_leve`, so the click opens the quest view for the
						// level looked up at setup time.
						EventDelegate.Add(list1, delegate() {
							gameObject.SetActive(false);
							GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
						});
					}
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
			else if(t.name.Equals("EndSlot")){
				EndSlotData eDat = null;
				// Only the first type-3 end-slot entry matching `FragmentID` is used. Its `Id` is
				// then looked up as a level id.
				foreach(EndSlotData data in DataManager.EndSlotDatas.Objects){
					if(data.Type == 3 && data.ExtraData == FragmentID){
						eDat = data;
						break;
					}
				}
				if(eDat!=null) {
					LevelData _leve;
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					_leve = DataManager.Levels.GetObject(eDat.Id);
					t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildEndSlotText,_leve.FullStreetName);
					if(_leve.Id > GameRunningData.Instance.CurrLevel+1){
						t.FindChild("NOTOPEN").gameObject.SetActive(true);
						t.FindChild("To").gameObject.SetActive(false);
					}
					else{
						t.FindChild("NOTOPEN").gameObject.SetActive(false);
						t.FindChild("To").gameObject.SetActive(true);
						List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
						list1.Clear();
						EventDelegate.Add(list1, delegate() {
							gameObject.SetActive(false);
							GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
						});
					}
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
			else if(t.name.Equals("TJL")){
				List<LevelRewardData> dataList = new List<LevelRewardData>();
				foreach(LevelRewardData data in DataManager.LevelRewads.Objects){
					if(data.LevelId > 50 && data.LootWeaponFragment == FragmentID){
						dataList.Add(data);
					}
				}
				if(dataList!=null && dataList.Count > 0){
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					LevelData _leve;
					
					bool isOK =true;
					_leve = DataManager.Levels.GetObject(dataList[0].LevelId);
					// Unlike Map and EndSlot, the TJL row is unlocked by the level's `OpenLevel`
					// being at or below `CurrLevel`, not by the level id.
					if(_leve.OpenLevel <= GameRunningData.Instance.CurrLevel)
					{
						isOK = true;
					}
					else
					{
						isOK = false;
					}
					t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildTJLText,_leve.StreetName, _leve.StreetIndex);
					if(!isOK){
						t.FindChild("NOTOPEN").gameObject.SetActive(true);
						t.FindChild("To").gameObject.SetActive(false);
					}
					else{
						t.FindChild("NOTOPEN").gameObject.SetActive(false);
						t.FindChild("To").gameObject.SetActive(true);
						List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
						list1.Clear();
						EventDelegate.Add(list1, delegate() {
							gameObject.SetActive(false);
							// `star` is the last two digits of the level id, so level 5203 passes
							// 3.
							int star = _leve.Id%100;
							GameUIControler.m_pIns.m_QuestTJLUIControler.InitData(_leve.Id,star);
						});
					}
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
		}

		// The second pass fills the dialog's own children, found by name.
		for(int i=0;i<transform.childCount;i++){
			Transform t = transform.GetChild(i);
			if(t.name.Equals("Title")){
				t.GetComponent<UILabel>().text = _weaponData.Name;
			}
			else if(t.name.Equals("HeadRoot")){
				// A new icon is instantiated each time, and the old children of `HeadRoot` are
				// destroyed first. The icon is then shrunk to 30%, and every sprite's depth is
				// raised by 3 so it draws above the frame.
				GameObject go = GameObject.Instantiate(_weaponData.IconPrefab) as GameObject;
				t.DestroyAllChild();
				t.AttachChild(go.transform);
				go.transform.localScale = go.transform.localScale * 0.3f;
				foreach(UI2DSprite usp in go.GetComponentsInChildren<UI2DSprite>()){
					usp.depth += 3;
				}
			}
			else if(t.name.Equals("Text2")){
				t.GetComponent<UILabel>().text = GlobalText.WeaponBuildText;
			}
			else if(t.name.Equals("Text1")){
				t.GetComponent<UILabel>().text = GlobalText.WeaponFragmentName + which.ToString();
			}
			else if(t.name.Equals("Build")){
				t.GetComponentInChildren<UILabel>().text = GlobalText.LijiHuode;
			}
			else if(t.name.Equals("Price")){
				// Gold wins when it is positive. Otherwise the gem label is shown, even if the gem
				// price is zero.
				if(_price.GoldSize > 0)
				{
					t.SetChildActive("Gold").GetComponent<UILabel>().text = _price.GoldSize.ToString();
				}
				else
				{
					t.SetChildActive("Gem").GetComponent<UILabel>().text = _price.GemSize.ToString();
				}
			}
			else if(t.name.Equals("CloseButton")){
				List<EventDelegate> list2 = t.GetComponentInChildren<UIButton>().onClick ;
				list2.Clear();
				EventDelegate.Add(list2, delegate() {
					gameObject.SetActive(false);
				});
			}
		}
	}

	/// <summary>
	/// If the player can pay, both currencies are deducted before anything is granted. If not, the
	/// buy-gems dialog opens and this returns with the popup still open and nothing changed.
	/// </summary>
	void WeaponBuild(){
		
		if(Util.CanBuy(_price.GoldSize, _price.GemSize)){
			GameRunningData.Instance.GemSize -= _price.GemSize;
			GameRunningData.Instance.GoldSize -=_price.GoldSize;
			
		}
		else{
			DialogUIControl.Instance.ShowBuyGemsDialog(true, _price.GoldSize, _price.GemSize);
			return;
		}
		// Grants one fragment under the `FragmentID` from the last `DNABuildWeapon` call.
		Util.GetItem(Item_Type.WeaponFragment,FragmentID,1,true);
		
		CollectInfoManager.BuyWeaponPart(new string[]{weaponData.Name,FragmentID.ToString()});
		gameObject.SetActive(false);
		PanelWeaponControler.m_pIns.DNABuildSuccess();
	}

	/// <summary>
	/// This builds a whole hero from fragments, so there is no part number, and the early return
	/// for an already-built part does not apply.
	/// </summary>
	public void DNABuildHero(HeroData _heroData) {
		heroData = _heroData;
		weaponData = null;
		mechData = null;
		int index = 0;
		dna = FragmentUtils.GetHeroFragment(_heroData.Id);
		_price = Util.GetHeroPrice(_heroData);
		// The price is scaled by the missing share of fragments, multiplying before dividing to
		// keep integer precision. For example, 900 gold with a total of 30 and `dna` of 10 gives
		// 900*20/30 = 600.
		_price.GoldSize = _price.GoldSize* (_heroData.FragmentTotal-dna)/_heroData.FragmentTotal;
		_price.GemSize = _price.GemSize* (_heroData.FragmentTotal-dna)/_heroData.FragmentTotal;
		// With `dna` at or above the total, the scaled price would be zero or negative (`dna` 35
		// of 30 gives -150), so both prices are forced to 0.
		if(dna >= _heroData.FragmentTotal){
			_price.GoldSize = 0;
			_price.GemSize = 0;
		}
		gameObject.SetActive(true);

		for(int i=0;i<Root.childCount;i++){
			Transform t = Root.GetChild (i);
			if(t.name.Equals("Slot")){
				List<SlotData> dataList = new List<SlotData>();
				foreach(SlotData data in DataManager.SlotDatas.Objects){
					// Hero routes are type 2. They match when the base id of the entry's fragment
					// equals the hero's original id, rather than an exact fragment id as in the
					// weapon path.
					if(data.Type == 2 && FragmentUtils.GetFragmentBaseID(data.ExtraData)== Util.GetOriginalID(_heroData.Id)){
						dataList.Add(data);
					}
				}
				if(PGIAPManager.sharedInstance.SlotDeclaration == 1 && dataList!=null && dataList.Count > 0){
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					t.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
					List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
					list1.Clear();
					// Same shop jump as the weapon path, but here the popup is hidden after the
					// shop calls instead of before.
					EventDelegate.Add(list1, delegate() {
						ShopUIControler.m_pIns.gameObject.SetActive(false);
						ShopUIControler.m_pIns.m_Main.SetActive(true);
						ShopUIControler.m_pIns.slotButton.OnClick();
						gameObject.SetActive(false);
					});
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
			else if(t.name.Equals("EndSlot")){
				EndSlotData eDat = null;
				foreach(EndSlotData data in DataManager.EndSlotDatas.Objects){
					if(data.Type == 2 && FragmentUtils.GetFragmentBaseID(data.ExtraData)== Util.GetOriginalID(_heroData.Id)){
						eDat = data;
						break;
					}
				}
				if(eDat!=null) {
					LevelData _leve;
					
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					_leve = DataManager.Levels.GetObject(eDat.Id);
					t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildEndSlotText,_leve.FullStreetName);
					if(_leve.Id > GameRunningData.Instance.CurrLevel+1){
						t.FindChild("NOTOPEN").gameObject.SetActive(true);
						t.FindChild("To").gameObject.SetActive(false);
					}
					else{
						t.FindChild("NOTOPEN").gameObject.SetActive(false);
						t.FindChild("To").gameObject.SetActive(true);
						List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
						list1.Clear();
						EventDelegate.Add(list1, delegate() {
							gameObject.SetActive(false);
							GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
						});
					}
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
			else if(t.name.Equals("Map")){
				List<LevelRewardData> dataList = new List<LevelRewardData>();
				foreach(LevelRewardData data in DataManager.LevelRewads.Objects){
					if(data.LevelId < 51 &&  FragmentUtils.GetFragmentBaseID(data.LootHeroFragment)  == Util.GetOriginalID(_heroData.Id)){
						dataList.Add(data);
					}
				}
				if(dataList!=null && dataList.Count > 0){
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					LevelData _leve = DataManager.Levels.GetObject(dataList[0].LevelId);
					t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildMapText,_leve.FullStreetName);
					if(dataList[0].LevelId > GameRunningData.Instance.CurrLevel+1){
						t.FindChild("NOTOPEN").gameObject.SetActive(true);
						t.FindChild("To").gameObject.SetActive(false);
					}
					else{
						t.FindChild("NOTOPEN").gameObject.SetActive(false);
						t.FindChild("To").gameObject.SetActive(true);
						List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
						list1.Clear();
						EventDelegate.Add(list1, delegate() {
							gameObject.SetActive(false);
							GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
						});
					}
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
			else if(t.name.Equals("TJL")){
				List<LevelRewardData> dataList = new List<LevelRewardData>();
				foreach(LevelRewardData data in DataManager.LevelRewads.Objects){
					if(data.LevelId > 50 &&  FragmentUtils.GetFragmentBaseID(data.LootHeroFragment)  == Util.GetOriginalID(_heroData.Id)){
						dataList.Add(data);
					}
				}
				if(dataList!=null && dataList.Count > 0){
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					LevelData _leve;
					
					bool isOK =true;
					_leve = DataManager.Levels.GetObject(dataList[0].LevelId);
					if(_leve.OpenLevel <= GameRunningData.Instance.CurrLevel)
					{
						isOK = true;
					}
					else
					{
						isOK = false;
					}
					t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildTJLText,_leve.StreetName, _leve.StreetIndex);
					if(!isOK){
						t.FindChild("NOTOPEN").gameObject.SetActive(true);
						t.FindChild("To").gameObject.SetActive(false);
					}
					else{
						t.FindChild("NOTOPEN").gameObject.SetActive(false);
						t.FindChild("To").gameObject.SetActive(true);
						List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
						list1.Clear();
						EventDelegate.Add(list1, delegate() {
							gameObject.SetActive(false);
							int star = _leve.Id%100;
							GameUIControler.m_pIns.m_QuestTJLUIControler.InitData(_leve.Id,star);
						});
					}
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
		}

		for(int i=0;i<transform.childCount;i++){
			Transform t = transform.GetChild(i);
			if(t.name.Equals("Title")){
				t.GetComponent<UILabel>().text = _heroData.Name;
			}
			else if(t.name.Equals("HeadRoot")){
				// The hero head comes from the pool by path, while weapons and mechs instantiate a
				// prefab.
				GameObject go = PoolManager.Instance.BorrowResource(_heroData.PrefabHeadPath);
				t.DestroyAllChild();
				t.AttachChild(go.transform);
				go.transform.localScale = go.transform.localScale * 0.3f;
				foreach(UI2DSprite usp in go.GetComponentsInChildren<UI2DSprite>()){
					usp.depth += 3;
				}
			}
			else if(t.name.Equals("Text1")){
				t.GetComponent<UILabel>().text = GlobalText.HeroFragmentName ;
			}
			else if(t.name.Equals("Text2")){
				// Shows how many fragments are still missing, for example 30 - 10 = 20. Otherwise
				// it shows the full text.
				if(_heroData.FragmentTotal - dna >0){
					t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildText,_heroData.FragmentTotal - dna);
				}
				else{
					t.GetComponent<UILabel>().text = GlobalText.DNABuildFullText;
				}
			}
			else if(t.name.Equals("Build")){
				t.GetComponentInChildren<UILabel>().text = GlobalText.LijiGouJian;
			}
			else if(t.name.Equals("Price")){
				// With both prices zero, as after the clamp above, `SetChildActive` gets an empty
				// name instead of Gold or Gem.
				if(_price.GoldSize > 0)
				{
					t.SetChildActive("Gold").GetComponent<UILabel>().text = _price.GoldSize.ToString();
				}
				else if(_price.GemSize > 0)
				{
					t.SetChildActive("Gem").GetComponent<UILabel>().text = _price.GemSize.ToString();
				}
				else
				{
					t.SetChildActive(string.Empty);
				}
			}
			else if(t.name.Equals("CloseButton")){
				List<EventDelegate> list = t.GetComponentInChildren<UIButton>().onClick ;
				list.Clear();
				EventDelegate.Add(list, delegate() {
					gameObject.SetActive(false);
				});
			}
		}
	}
			
	/// <summary>
	/// `BuildByFragment` is tried first. When it returns true, no currency is charged and nothing
	/// is granted here; the popup just closes and notifies the hero panel.
	/// </summary>
	void HeroBuild(){
		
		if(!FragmentUtils.BuildByFragment(Fragment_Type.Hero, heroData.Id)){
			// If the player cannot pay, the buy-gems dialog opens and this returns before any item
			// changes, leaving the popup open.
			if(Util.CanBuy(_price.GoldSize, _price.GemSize)){
				GameRunningData.Instance.GemSize -= _price.GemSize;
				GameRunningData.Instance.GoldSize -= _price.GoldSize;
			
			}
			else{
				DialogUIControl.Instance.ShowBuyGemsDialog(true, _price.GoldSize, _price.GemSize);
				return;
			}
			// A count of `-dna` removes the fragments that were owned when the dialog opened, and
			// the next line grants the hero itself.
			Util.GetItem(Item_Type.CharacterFragment, FragmentUtils.GetFragmentIDByHeroMechID(heroData.Id), -dna, false);
			Util.GetItem(Item_Type.Character,heroData.Id ,1, false);

			CollectInfoManager.CollectUnlockRole(new string[]{heroData.Id.ToString()});
			// Logs the number of fragments paid for, total minus owned, next to the hero name and
			// fragment id.
			CollectInfoManager.BuyRoleDNA(new string[]{heroData.Name, FragmentUtils.GetFragmentIDByHeroMechID(heroData.Id).ToString(), (heroData.FragmentTotal-dna).ToString()});
		}
		gameObject.SetActive(false);
		PanelHeroControler.m_pIns.DNABuildSuccess();
	}

	/// <summary>
	/// Follows the same steps as `DNABuildHero`, but with the mech's fragment count and price, and
	/// with its head prefab instantiated instead of pooled.
	/// </summary>
	public void DNABuildMech(MechData _mechData) {
		mechData = _mechData;
		heroData = null;
		weaponData = null;
		int index = 0;
		dna = FragmentUtils.GetMechFragment(_mechData.Id);
		_price = Util.GetMechPrice(_mechData);
		// The same integer scaling as for heroes: price times missing fragments, divided by the
		// total.
		_price.GoldSize = _price.GoldSize* (_mechData.FragmentTotal-dna)/_mechData.FragmentTotal;
		_price.GemSize = _price.GemSize* (_mechData.FragmentTotal-dna)/_mechData.FragmentTotal;
		if(dna >= _mechData.FragmentTotal){
			_price.GoldSize = 0;
			_price.GemSize = 0;
		}
		gameObject.SetActive(true);
		
		for(int i=0;i<Root.childCount;i++){
			Transform t = Root.GetChild (i);
			if(t.name.Equals("Slot")){
				List<SlotData> dataList = new List<SlotData>();
				foreach(SlotData data in DataManager.SlotDatas.Objects){
					if(data.Type == 2 && FragmentUtils.GetFragmentBaseID(data.ExtraData)== Util.GetOriginalID(_mechData.Id)){
						dataList.Add(data);
					}
				}
				if(PGIAPManager.sharedInstance.SlotDeclaration == 1 && dataList!=null && dataList.Count > 0){
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					t.GetComponent<UILabel>().text = GlobalText.DNABuildSlotText;
					List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
					list1.Clear();
					EventDelegate.Add(list1, delegate() {
						ShopUIControler.m_pIns.gameObject.SetActive(false);
						ShopUIControler.m_pIns.m_Main.SetActive(true);
						ShopUIControler.m_pIns.slotButton.OnClick();
						gameObject.SetActive(false);
					});
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
			else if(t.name.Equals("EndSlot")){
				EndSlotData eDat = null;
				foreach(EndSlotData data in DataManager.EndSlotDatas.Objects){
					if(data.Type == 2 && FragmentUtils.GetFragmentBaseID(data.ExtraData)== Util.GetOriginalID(_mechData.Id)){
						eDat = data;
						break;
					}
				}
				if(eDat!=null) {
					LevelData _leve;
					
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					_leve = DataManager.Levels.GetObject(eDat.Id);
					t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildEndSlotText,_leve.FullStreetName);
					if(_leve.Id > GameRunningData.Instance.CurrLevel+1){
						t.FindChild("NOTOPEN").gameObject.SetActive(true);
						t.FindChild("To").gameObject.SetActive(false);
					}
					else{
						t.FindChild("NOTOPEN").gameObject.SetActive(false);
						t.FindChild("To").gameObject.SetActive(true);
						List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
						list1.Clear();
						EventDelegate.Add(list1, delegate() {
							gameObject.SetActive(false);
							GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
						});
					}
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
			else if(t.name.Equals("Map")){
				List<LevelRewardData> dataList = new List<LevelRewardData>();
				foreach(LevelRewardData data in DataManager.LevelRewads.Objects){
					// Mech level rewards are matched through `LootHeroFragment`, the same field
					// used for heroes.
					if(data.LevelId < 51 &&  FragmentUtils.GetFragmentBaseID(data.LootHeroFragment)  == Util.GetOriginalID(_mechData.Id)){
						dataList.Add(data);
					}
				}
				if(dataList!=null && dataList.Count > 0){
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					LevelData _leve = DataManager.Levels.GetObject(dataList[0].LevelId);
					t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildMapText,_leve.FullStreetName);
					if(dataList[0].LevelId > GameRunningData.Instance.CurrLevel+1){
						t.FindChild("NOTOPEN").gameObject.SetActive(true);
						t.FindChild("To").gameObject.SetActive(false);
					}
					else{
						t.FindChild("NOTOPEN").gameObject.SetActive(false);
						t.FindChild("To").gameObject.SetActive(true);
						List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
						list1.Clear();
						EventDelegate.Add(list1, delegate() {
							gameObject.SetActive(false);
							GameUIControler.m_pIns.m_QuestUIControler.InitData(_leve);
						});
					}
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
			else if(t.name.Equals("TJL")){
				List<LevelRewardData> dataList = new List<LevelRewardData>();
				foreach(LevelRewardData data in DataManager.LevelRewads.Objects){
					if(data.LevelId > 50 &&  FragmentUtils.GetFragmentBaseID(data.LootHeroFragment)  == Util.GetOriginalID(_mechData.Id)){
						dataList.Add(data);
					}
				}
				if(dataList!=null && dataList.Count > 0){
					t.gameObject.SetActive(true);
					t.localPosition = new Vector3(-78f,45-index*70);
					index ++;
					LevelData _leve;
					
					bool isOK =true;
					_leve = DataManager.Levels.GetObject(dataList[0].LevelId);
					if(_leve.OpenLevel <= GameRunningData.Instance.CurrLevel)
					{
						isOK = true;
					}
					else
					{
						isOK = false;
					}
					t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildTJLText,_leve.StreetName, _leve.StreetIndex);
					if(!isOK){
						t.FindChild("NOTOPEN").gameObject.SetActive(true);
						t.FindChild("To").gameObject.SetActive(false);
					}
					else{
						t.FindChild("NOTOPEN").gameObject.SetActive(false);
						t.FindChild("To").gameObject.SetActive(true);
						List<EventDelegate> list1 = t.GetComponentInChildren<UIButton>().onClick ;
						list1.Clear();
						EventDelegate.Add(list1, delegate() {
							gameObject.SetActive(false);
							int star = _leve.Id%100;
							GameUIControler.m_pIns.m_QuestTJLUIControler.InitData(_leve.Id,star);
						});
					}
				}
				else{
					t.gameObject.SetActive(false);
				}
			}
		}
		
		for(int i=0;i<transform.childCount;i++){
			Transform t = transform.GetChild(i);
			if(t.name.Equals("Title")){
				t.GetComponent<UILabel>().text = _mechData.Name;
			}
			else if(t.name.Equals("HeadRoot")){
				GameObject go = GameObject.Instantiate(_mechData.HeadPrefab) as GameObject;
				t.DestroyAllChild();
				t.AttachChild(go.transform);
				go.transform.localScale = go.transform.localScale * 0.3f;
				foreach(UI2DSprite usp in go.GetComponentsInChildren<UI2DSprite>()){
					usp.depth += 3;
				}
			}
			else if(t.name.Equals("Text1")){
				// The mech dialog reuses the hero fragment label.
				t.GetComponent<UILabel>().text = GlobalText.HeroFragmentName;
			}
			else if(t.name.Equals("Text2")){
				if(_mechData.FragmentTotal - dna >0){
					t.GetComponent<UILabel>().text = string.Format(GlobalText.DNABuildText,_mechData.FragmentTotal - dna);
				}
				else{
					t.GetComponent<UILabel>().text = GlobalText.DNABuildFullText;
				}
			}
			else if(t.name.Equals("Build")){
				t.GetComponentInChildren<UILabel>().text = GlobalText.LijiGouJian;
			}
			else if(t.name.Equals("Price")){
				if(_price.GoldSize > 0)
				{
					t.SetChildActive("Gold").GetComponent<UILabel>().text = _price.GoldSize.ToString();
				}
				else if(_price.GemSize > 0)
				{
					t.SetChildActive("Gem").GetComponent<UILabel>().text = _price.GemSize.ToString();
				}
				else
				{
					t.SetChildActive(string.Empty);
				}
			}
			else if(t.name.Equals("CloseButton")){
				List<EventDelegate> list = t.GetComponentInChildren<UIButton>().onClick ;
				list.Clear();
				EventDelegate.Add(list, delegate() {
					gameObject.SetActive(false);
				});
			}
		}
	}
		
	/// <summary>
	/// Follows the same steps as `HeroBuild`: try `BuildByFragment` with the mech type, otherwise
	/// charge the price, remove `dna` fragments and grant the mech, then close and notify the mech
	/// panel.
	/// </summary>
	public void MechBuild(){
		if(!FragmentUtils.BuildByFragment(Fragment_Type.Mech, mechData.Id)){
			
			if(Util.CanBuy(_price.GoldSize, _price.GemSize)){
				GameRunningData.Instance.GemSize -= _price.GemSize;
				GameRunningData.Instance.GoldSize -= _price.GoldSize;
				
			}
			else{
				DialogUIControl.Instance.ShowBuyGemsDialog(true, _price.GoldSize, _price.GemSize);
				return;
			}
			// Mech fragments are removed and the mech is granted under the same character item
			// types as heroes.
			Util.GetItem(Item_Type.CharacterFragment, FragmentUtils.GetFragmentIDByHeroMechID(mechData.Id), -dna, false);
			Util.GetItem(Item_Type.Character,mechData.Id ,1, false);

			CollectInfoManager.CollectUnlockRole(new string[]{mechData.Id.ToString()});
			CollectInfoManager.BuyRoleDNA(new string[]{mechData.Name, FragmentUtils.GetFragmentIDByHeroMechID(mechData.Id).ToString(), (mechData.FragmentTotal-dna).ToString()});
		}
		gameObject.SetActive(false);
		PanelMechControler.m_pIns.DNABuildSuccess();
		
	}
	
	/// <summary>
	/// Checks weapon, then hero, then mech. Because each entry method nulls the other two, the
	/// purchase that runs matches the last dialog opened. If no entry method ran, nothing happens.
	/// </summary>
	public void Build(){
		if(weaponData != null){
			WeaponBuild();
		}
		else if(heroData!=null){
			HeroBuild();
		}
		else if(mechData!=null){
			MechBuild();
		}
	}
}
