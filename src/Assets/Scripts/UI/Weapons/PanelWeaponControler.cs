/*
 * Drives the weapon panel: it builds a scrollable list of weapon rows, tracks which row is
 * selected and which rows fill the three equip slots, and turns each row's state into button,
 * price and ammo visibility on PanelWeaponUI. Init builds the list once per lifetime (guarded by
 * InitWeaponFlag, reset in Awake), and each enable reselects a row through the TweenSelectWeapon
 * coroutine. equip_Flag and CurrWeaponListItem are row indices into both weaponDatas and
 * weaponList, which must stay the same length and order. Click handlers change game data through
 * Util or GameRunningData and then call RefreshButton. OnDisable writes equip_Flag back into
 * GameRunningData.Instance.Weapons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 武器界面，包含左[简介]，中[主显信息]，右[武器条]，上[关闭按钮]，下[进入关卡]，和武器条比较近
/// </summary>
public class PanelWeaponControler : MonoBehaviour
{
    /// <summary>
    /// Last enabled instance, set in Awake; other panels reach this controller through it.
    /// </summary>
    public static PanelWeaponControler m_pIns = null;
    void Awake()
    {
        m_pIns = this;
        InitWeaponFlag = false;
    }

    public PanelWeaponUI m_PanelWeaponUI;

    //武器列表
    public Transform UIGridparent;  //用于生成武器展示位
    public PanelWeaponUpgradesControler m_PanelWeaponUpgradesControler;//武器强化界面
    /// <summary>
    /// Set by ScrollToWeapon or by other panels before opening; TweenSelectWeapon matches it by
    /// original ID, so any upgrade level of a weapon selects the same row, then resets it to 0.
    /// </summary>
    public static int SelectWeapon = 0;//需要选择的武器，供其他界面跳转而来选中武器使用，武器界面关闭后，array[返回值]
    
    //装备区
    public WeaponBarItem[] m_Weapon_Equip;

    //记录每个装备栏装备的武器索引，为-1表示未装备
    private int[] equip_Flag = new int[] { -1, -1, -1 };

    List<WeaponItemScript> weaponList = null;
    int CurrWeaponListItem = 0;
    List<WeaponData> weaponDatas = null;//保存未武器强化前的数据列表

    public bool InitWeaponFlag;

    public GameObject m_Ammo;
    public GameObject m_OneKey;

    public UILabel m_ZhuanShu;
    /// <summary>
    /// Waits 0.1 seconds so the freshly built rows exist, then either scrolls to the first row
    /// whose original ID matches SelectWeapon (row 0 if none match) or re-clicks the current row.
    /// The callback runs only on the SelectWeapon branch.
    /// </summary>
    IEnumerator TweenSelectWeapon(Action callback = null)
    {
        yield return new WaitForSeconds(0.1f);
        if (SelectWeapon != 0)
        {
            int Temp = 0;
            for (int i = 0; i < weaponDatas.Count; i++)
            {
                WeaponData _weaponData = weaponDatas[i];
                if (Util.GetOriginalID(_weaponData.Id) == Util.GetOriginalID(SelectWeapon))
                {
                    Temp = i;
                    break;
                }
            }
            weaponList[Temp].ScrollToThis();
            SelectWeapon = 0;
            if (callback != null) callback();
        }
        else
        {
            ItemOnClick(CurrWeaponListItem);
        }
    }
    /// <summary>
    /// Only when no guide step is running, there is a 20% chance (Random.value below 0.2) of
    /// offering a random type-4 gift whose weapon the player does not own yet. Random.Range with
    /// ints excludes the upper bound, so every index is valid.
    /// </summary>
    void OnEnable()
    {
        if (GuideUIControler.m_pIns.currGuide == null)
        {
            if (UnityEngine.Random.value < 0.2f)
            { 
                var datas = new List<GiftData>();
                foreach (var item in DataManager.GiftDatas.Objects)
                { 
                    if (item.Type == 4 && !Util.IsHaveWeapon(item.Gift1ExtraData))
                    {
                        datas.Add(item);
                    }
                }
                if (datas.Count > 0)
                {
                    GiftUIControl.Instance.ShowWUQI(datas[UnityEngine.Random.Range(0, datas.Count)]);
                }
            }
        }
        // Init runs after the gift offer on every enable, not only the first.
        Init();
    }

    /// <summary>
    /// The list is built only once, while InitWeaponFlag is false. Later calls just reselect a row,
    /// reset the one-key labels, hide the upgrade panel and DNA dialog, and refresh the per-row
    /// prompt markers.
    /// </summary>
    public void Init()
    {
        if (!InitWeaponFlag)
        {
            weaponDatas = new List<WeaponData>();
            weaponList = new List<WeaponItemScript>();
            CurrWeaponListItem = 0;
            AddWeaponList();
            InitWeaponFlag = true;
        }

        StartCoroutine(TweenSelectWeapon());
        m_OneKey.transform.FindChild("Text").GetComponent<UILabel>().text = GlobalText.OneKey;
        var tip = m_OneKey.transform.FindChild("Tips").GetComponent<UILabel>();
        tip.color = GlobalText.UpgradeColor;
        this.m_PanelWeaponUpgradesControler.gameObject.SetActive(false);
        this._dnaDialog.gameObject.SetActive(false);
        GetPromptCount();

    }
    /// <summary>
    /// 外部跳转进来的方法
    /// </summary>
    /// <param name="weaponId"></param>
    public void ScrollToWeapon(int weaponId, Action callback = null)
    {
        SelectWeapon = weaponId;
        StartCoroutine(TweenSelectWeapon(callback));
    }

    #region 武器列表
    /// <summary>
    /// Creates one pooled row per weapon, stacked 88 units apart (row 3 sits at y = -264). At the
    /// same time it rebuilds equip_Flag from the three equipped weapons in GameRunningData. A slot
    /// is matched by exact weapon ID, so the equipped level must be the one listed.
    /// </summary>
    void AddWeaponList()
    {
        weaponDatas = GetAllWeaponDataShouldShow();
        UIGridparent.DestroyAllChild();
        for (int i = 0; i < weaponDatas.Count; i++)
        {
            WeaponData _weaponData = weaponDatas[i];
            Transform child = PoolManager.Instance.BorrowResource(PoolManager.WeaponScrollViewFilePath).transform;
            UIGridparent.AttachChild(child);
            child.localPosition = new Vector3(0, -88 * (i), 0);
            WeaponItemScript Ws = child.GetComponent<WeaponItemScript>();
            weaponList.Add(Ws);
            bool isequip = false;
            // An empty slot is set to -1 on every pass. A filled slot keeps its earlier value
            // until the row carrying its weapon ID is reached; break stops at the first matching
            // slot.
            for (int j = 0; j < 3; j++)
            {
                if (GameRunningData.Instance.Weapons[j] == null || GameRunningData.Instance.Weapons[j].WeaponId == 0)
                {
                    equip_Flag[j] = -1;
                }
                else
                {
                    if (GameRunningData.Instance.Weapons[j].WeaponId == _weaponData.Id)
                    {
                        //记录已装备的武器索引
                        equip_Flag[j] = i;
                        //此武器已经装备了
                        isequip = true; break;
                    }
                }
            }
            // States are chosen in priority order: equipped, owned, locked, buildable from
            // fragments (shown as owned), otherwise purchasable. CurrWeaponListItem ends on the
            // last equipped row, which TweenSelectWeapon later clicks.
            if (isequip)
            {
                CurrWeaponListItem = i;
                Ws.InitData(i, _weaponData, WeaponItemScript.WEAPON_STATE.EQUIP);
                Util.GetItem(Item_Type.Weapon, _weaponData.Id, 1, false);
            }
            else if (Util.IsHaveWeapon(_weaponData.Id))
            {
                Ws.InitData(i, _weaponData, WeaponItemScript.WEAPON_STATE.NO_EQUIP);
            }
            else if (Util.GetWeaponIsLock(_weaponData))
            {
                Ws.InitData(i, _weaponData, WeaponItemScript.WEAPON_STATE.LOCK_BUY);
            }
            else if (FragmentUtils.BuildByFragment(Fragment_Type.Weapon, _weaponData.Id))
            {
                Ws.InitData(i, _weaponData, WeaponItemScript.WEAPON_STATE.NO_EQUIP);
            }
            else
            {
                Ws.InitData(i, _weaponData, WeaponItemScript.WEAPON_STATE.UNLOCK_BUY);
            }
        }
    }
    /// <summary>
    /// Row 0 is always the current hero's favourite weapon. It is followed by every weapon with a
    /// non-zero DisplayIndex, sorted ascending. Each entry is swapped for its current highest-level
    /// ID through Util.GetCurrMaxID, so rows show the level the player has reached.
    /// </summary>
    public static List<WeaponData> GetAllWeaponDataShouldShow()
    {
        List<WeaponData> data = new List<WeaponData>();
        int favoriteWeaponID = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
        data.Add(DataManager.Weapons.GetObject(Util.GetCurrMaxID(true, favoriteWeaponID)));
        List<WeaponData> temp = new List<WeaponData>();
        foreach (var itemdata in DataManager.Weapons.Objects)
        {
            if (itemdata.DisplayIndex != 0)
            {
                temp.Add(itemdata);
            }
        }
        // Subtracting the two indexes gives the ascending order: DisplayIndex 2 vs 5 returns -3,
        // so 2 comes first.
        temp.Sort((WeaponData w1, WeaponData w2) =>
        {
            return w1.DisplayIndex - w2.DisplayIndex;
        });
        foreach (var item in temp)
        {
            data.Add(DataManager.Weapons.GetObject(Util.GetCurrMaxID(true, item.Id)));
        }
        return data;
    }
    #endregion

    #region 提示信息
    /// <summary>
    /// 获取显示提示的数量
    /// </summary>
    /// <returns></returns>
    public int GetPromptCount()
    {
        // Counts the prompts the panel should badge and sets each row's marker. Before level 1 it
        // returns 0 without touching any marker.
        if (GameRunningData.Instance.CurrLevel < 1) return 0;
        int count = 0;
        List<int> IsHaveBuyDatas = Util.GetWeaponBuyPrompt();
        // A local list shadows the weaponDatas field. Its order matches the rows only because it
        // is built by the same method that built them.
        List<WeaponData> weaponDatas = GetAllWeaponDataShouldShow();
        int MinID = -1;
        for (int i = 0; i < weaponDatas.Count; i++)
        {
            WeaponData itemdata = weaponDatas[i];
            bool ShowPrompt = false;
            if (!Util.IsHaveWeapon(itemdata.Id))
            {
                //如果没有购买此武器，当价格为0，并且没有提示过玩家购买
                PriceItem _priceItem = Util.GetWeaponPrice(itemdata);
                // An unowned weapon is prompted only when it needs no real-money price, is
                // affordable with gold and gems, has not been prompted before, and has no unlock
                // day.
                if (_priceItem.Money <= 0 && Util.CanBuy(_priceItem.GoldSize, _priceItem.GemSize) && !IsHaveBuyDatas.Contains(itemdata.Id))
                {
                    ShowPrompt = (itemdata.UnlockDay == 0);
                }
                else
                {
                    ShowPrompt = false;
                }
            }
            else
            {
                // Owned weapons count only if they are below their maximum level.
                if (itemdata.Id != Util.GetMaxID(true, itemdata.Id))
                {
                    HeroData heroData = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId);
                    // Type-2 weapons prompt on their own row when they are the hero's favourite
                    // and the next upgrade is affordable.
                    if (itemdata.WeaponType == 2)
                    {
                        if (Util.GetOriginalID(itemdata.Id) == heroData.FavoriteWeaponID)
                        {
                            WeaponUpgrades _upgradeData = DataManager.WeaponUpgrades.GetObject(itemdata.Id);
                            if (Util.CanBuy(_upgradeData.Gold, _upgradeData.Gems))
                            {
                                ShowPrompt = true;
                            }
                        }
                    }
                    else
                    {
                        // For other owned weapons no row is marked. Instead MinID tracks the one
                        // with the highest DisplayOverall; `<=` makes a later row win a tie. That
                        // single weapon adds one to the count after the loop.
                        if (MinID < 0)
                        {
                            MinID = itemdata.Id;
                        }
                        else
                        {
                            WeaponData temp = DataManager.Weapons.GetObject(MinID);
                            if (temp.DisplayOverall <= itemdata.DisplayOverall)
                            {
                                MinID = itemdata.Id;
                            }
                        }
                    }
                }
            }
            WeaponItemScript mItemScript = null;
            if (weaponList != null)
            {
                mItemScript = weaponList[i];
                if (mItemScript != null)
                {
                    mItemScript.SetPrompt(ShowPrompt);
                }
            }
            if (ShowPrompt)
            {
                count++;
            }
        }
        // MinID stays -1 when no candidate was found; the null check keeps that case from adding
        // to the count.
        WeaponUpgrades upgradeData = DataManager.WeaponUpgrades.GetObject(MinID);
        if (upgradeData != null && Util.CanBuy(upgradeData.Gold, upgradeData.Gems))
        {
            count++;
        }
        return count;
    }
    #endregion

    #region 购买界面
    /// <summary>
    /// Switches the highlight from the old row to row id, then redraws every button for the new
    /// selection. Passing the already-selected id just re-highlights and refreshes it.
    /// </summary>
    public void ItemOnClick(int id)
    {
        if (CurrWeaponListItem != -1 && CurrWeaponListItem != id)
        {
            weaponList[CurrWeaponListItem].ShowSelect(false);
        }
        CurrWeaponListItem = id;
        weaponList[CurrWeaponListItem].ShowSelect(true);
        RefreshButton();
    }

    /// <summary>
    /// Redraws all controls for the selected row. LOCK_BUY and UNLOCK_BUY show the buy controls and
    /// hide the ammo and one-key widgets. For an owned weapon, equip_Flag decides between EQUIP and
    /// NO_EQUIP; only EQUIP is written back to the row.
    /// </summary>
    private void RefreshButton()
    {
        bool m_Button_Equip_Show = false;
        bool m_Button_Remove_Show = false;
        bool show_GoToBuy = false;
        WeaponData _currWeaponData = weaponDatas[CurrWeaponListItem];
        var weaponFlag = weaponList[CurrWeaponListItem].m_weaponflag;
        if (weaponFlag.Equals(WeaponItemScript.WEAPON_STATE.LOCK_BUY))
        {
            m_PanelWeaponUI.UpdateCenterWeapon(_currWeaponData, true);
            ShowBuyButton(true, _currWeaponData);
            this.m_Ammo.SetActive(false);
            this.m_OneKey.SetActive(false);
        }
        else if (weaponFlag.Equals(WeaponItemScript.WEAPON_STATE.UNLOCK_BUY))
        {
            m_PanelWeaponUI.UpdateCenterWeapon(_currWeaponData, false);
            ShowBuyButton(true, _currWeaponData);
            this.m_Ammo.SetActive(false);
            this.m_OneKey.SetActive(false);
        }
        else
        {
            // The stored row flag is not trusted here. Ownership is re-derived from equip_Flag, so
            // a row becomes EQUIP only if some slot points at it.
            weaponFlag = WeaponItemScript.WEAPON_STATE.NO_EQUIP;
            for (int i = 0; i < 3; i++)
            {
                if (equip_Flag[i] == CurrWeaponListItem)
                {
                    weaponFlag = WeaponItemScript.WEAPON_STATE.EQUIP;
                    weaponList[CurrWeaponListItem].m_weaponflag = weaponFlag;
                    break;
                }
            }
            if (weaponFlag.Equals(WeaponItemScript.WEAPON_STATE.NO_EQUIP))
            {
                show_GoToBuy = true;
                m_PanelWeaponUI.UpdateCenterWeapon(_currWeaponData, false);
                ShowBuyButton(false, _currWeaponData);
                m_Button_Equip_Show = true;
            }
            else if (weaponFlag.Equals(WeaponItemScript.WEAPON_STATE.EQUIP))
            {
                show_GoToBuy = true;
                m_PanelWeaponUI.UpdateCenterWeapon(_currWeaponData, false);
                ShowBuyButton(false, _currWeaponData);
                m_Button_Remove_Show = true;
            }
            UpdateAmmoBox(_currWeaponData);
        }
        // Type-2 weapons are hero-exclusive. They can never be equipped or removed by hand, and
        // the label shows the hero's name followed by "专属武器".
        if (_currWeaponData.WeaponType == 2)
        {
            m_Button_Equip_Show = false;
            m_Button_Remove_Show = false;
            string heroName = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).Name;
            m_ZhuanShu.text = heroName + "专属武器";
            this.m_OneKey.SetActive(false);
        }
        else
        {
            m_ZhuanShu.text = string.Empty;
        }
        // The upgrade button appears only for owned rows whose ID is below the weapon's maximum
        // ID. Its prompt appears only when the upgrade cost is affordable.
        if (show_GoToBuy && _currWeaponData.Id < Util.GetMaxID(true, _currWeaponData.Id))
        {
            WeaponUpgrades _upgradeData = DataManager.WeaponUpgrades.GetObject(_currWeaponData.Id);
            m_PanelWeaponUI.ShowUpgradeButton(true, Util.CanBuy(_upgradeData.Gold, _upgradeData.Gems));
        }
        else
        {
            m_PanelWeaponUI.ShowUpgradeButton(false, false);
        }
        m_PanelWeaponUI.ShowEquipRemoveButton(m_Button_Equip_Show, m_Button_Remove_Show);
        RefreshWeapon_EquipUI(true);
        GameUIControler.m_pIns.RefreshFighting();
        FightingControler.ShowChangeDialog();
        m_PanelWeaponUI.UpdateWeaponParameter(_currWeaponData);
    }
    /// <summary>
    /// Applies the same rule as the upgrade block in RefreshButton, with the caller deciding
    /// through active whether the weapon is owned and unlocked.
    /// </summary>
    private void ShowUpgradeButton(bool active, WeaponData _weaponData)
    {
        if (active && _weaponData.Id < Util.GetMaxID(true, _weaponData.Id))//此武器没有满级，并且是已经拥有的，并且不是锁住的
        {
            WeaponUpgrades _upgradeData = DataManager.WeaponUpgrades.GetObject(_weaponData.Id);
            m_PanelWeaponUI.ShowUpgradeButton(true, Util.CanBuy(_upgradeData.Gold, _upgradeData.Gems));
        }
        else
        {
            m_PanelWeaponUI.ShowUpgradeButton(false, false);
        }
    }

    /// <summary>
    /// With active false, every flag stays false and a zero price is passed, which hides the buy,
    /// slot and fragment widgets. Original ID 7 with SlotDeclaration set to 1 shows the
    /// slot-machine button instead of a price. A price that is zero in gems, gold and money hides
    /// both the price and the fragments.
    /// </summary>
    private void ShowBuyButton(bool active, WeaponData _weapon)
    {
        bool showGoSlotButton = false;//是否显示进入老虎机按钮
        bool showFragmentRoot = false;//是否显示碎片
        bool showPrice = false;
        bool showPrompt = false;//是否提示
        string _tips = string.Empty;
        string _buyText = string.Empty;
        PriceItem _price = new PriceItem(0, 0, 0);
        if (active)
        {
            if (PGIAPManager.sharedInstance.SlotDeclaration == 1 && Util.GetOriginalID(_weapon.Id) == 7)
            {
                showGoSlotButton = true;
            }
            else
            {
                showFragmentRoot = true;
                _price = Util.GetWeaponPrice(_weapon);
                if (_price.GemSize <= 0 && _price.GoldSize <= 0 && _price.Money <= 0)
                {
                    showGoSlotButton = false;
                    showFragmentRoot = false;
                }
                else
                {
                    showPrice = true;
                    if (Util.CanBuy(_price.GoldSize, _price.GemSize))
                    {
                        showPrompt = true;
                        _tips = string.Empty;
                        _buyText = GlobalText.Huode;
                    }
                    else
                    {
                        showPrompt = false;
                        // When the player cannot afford it, the tip states the shortfall in gold
                        // if any gold is needed, otherwise in gems.
                        var _buyData = Util.GetBuyDataByGoldOrGem(_price.GoldSize, _price.GemSize, false);
                        if (_buyData.Gold > 0)
                        {
                            _tips = string.Format(GlobalText.Not_Enough_Golds, _buyData.Price, _buyData.Gold);
                        }
                        else
                        {
                            _tips = string.Format(GlobalText.Not_Enough_Gems, _buyData.Price, _buyData.Gem);
                        }
                        _buyText = GlobalText.GouMai;
                    }
                }
            }
        }
        m_PanelWeaponUI.ShowBuyButton(_weapon, showPrice, showGoSlotButton, showFragmentRoot, _price, showPrompt, _tips, _buyText);
    }

    /// <summary>
    /// Mirrors equip_Flag onto the equip bar: slot i shows the weapon of row equip_Flag[i], or is
    /// cleared at -1.
    /// </summary>
    private void RefreshWeapon_EquipUI(bool clear)
    {
        for (int i = 0; i < m_Weapon_Equip.Length; i++)
        {
            var index = equip_Flag[i];
            WeaponBarItem temp = m_Weapon_Equip[i];
            if (index != -1)
            {
                temp.AttachWeapon(weaponDatas[index].Id);
            }
            else
            {
                temp.Clear();
            }
        }
    }
    #endregion

    #region 武器功能
    /// <summary>
    /// After Util.EquipWeapon changes GameRunningData, every slot is rebuilt from it. Each slot
    /// stores the base weapon's DisplayIndex, which is later used as a row index. It lines up with
    /// a row only while DisplayIndex equals that weapon's position in the list from
    /// GetAllWeaponDataShouldShow.
    /// </summary>
    public void OnEquipClick()
    {
        AudioManager.PlaySound(AudioManager.WeaponSwitchFilePath, 0.1f);
        Util.EquipWeapon(weaponDatas[CurrWeaponListItem].Id);
        for (int i = 0; i < 3; i++)
        {
            if (GameRunningData.Instance.Weapons[i] == null
                || GameRunningData.Instance.Weapons[i].WeaponId == 0)
            {
                equip_Flag[i] = -1;
            }
            else
            {
                int originID = Util.GetOriginalID(GameRunningData.Instance.Weapons[i].WeaponId);
                equip_Flag[i] = DataManager.Weapons.GetObject(originID).DisplayIndex;
            }
        }
        weaponList[CurrWeaponListItem].SetWeaponState(WeaponItemScript.WEAPON_STATE.EQUIP);
        FightingControler.GetAllFighting().ToString();
        RefreshButton();
    }

    public void OnUpgradeClick()
    {
        m_PanelWeaponUpgradesControler.InitData(weaponDatas[CurrWeaponListItem].Id);
    }

    /// <summary>
    /// Opens the upgrade controller for the selected weapon, upgrades it as far as possible, and
    /// closes it again in one step.
    /// </summary>
    public void OnOneKeyFullClick()
    {
        m_PanelWeaponUpgradesControler.InitData(weaponDatas[CurrWeaponListItem].Id);
        m_PanelWeaponUpgradesControler.OnOneKeyFullClick();
        m_PanelWeaponUpgradesControler.On_WeaponUpgrade_Close();
    }

    /// <summary>
    /// Already-owned weapons are ignored. Gold and gems are deducted directly when affordable.
    /// Otherwise the buy-gems dialog opens, and its callback only refreshes the buttons; the
    /// purchase is not retried.
    /// </summary>
    public void OnBuyClick()
    {
        WeaponData itemData = weaponDatas[CurrWeaponListItem];
        if (Util.IsHaveWeapon(itemData.Id)) return;
        PriceItem price = Util.GetWeaponPrice(itemData);
        if (Util.CanBuy(price.GoldSize, price.GemSize))
        {
            GameRunningData.Instance.GoldSize -= price.GoldSize;
            GameRunningData.Instance.GemSize -= price.GemSize;
        }
        else
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(false, price.GoldSize, price.GemSize, () =>
            {
                RefreshButton();
            });
            return;
        }
        Buy_Success(itemData);
    }

    /// <summary>
    /// Refuses once AmmoBox reaches AmmoBoxMax. It then charges like OnBuyClick, adds one box,
    /// saves it, and redraws the ammo widget and buttons.
    /// </summary>
    public void OnBuyAmmoBox()
    {
        WeaponData itemData = weaponDatas[CurrWeaponListItem];
        BattleWeapon item = GameRunningData.LoadWeaponAmmo(itemData.Id);
        if (item.AmmoBox >= itemData.AmmoBoxMax)
        {
            SimpleDialog.Instance.ShowTips("弹匣数量已经达到上限");
            return;
        }
        PriceItem price = Util.GetAmmoBoxPrice(itemData);
        if (Util.CanBuy(price.GoldSize, price.GemSize))
        {
            GameRunningData.Instance.GoldSize -= price.GoldSize;
            GameRunningData.Instance.GemSize -= price.GemSize;
        }
        else
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(false, price.GoldSize, price.GemSize, () =>
            {
                RefreshButton();
            });
            return;
        }
        SimpleDialog.Instance.ShowTips("弹夹购买成功");
        CollectInfoManager.BuyAmmoSuccess(Util.GetOriginalID(itemData.Id).ToString());
        item.AmmoBox++;
        GameRunningData.SaveWeaponAmmo(item);
        UpdateAmmoBox(itemData);
        RefreshButton();
    }
    /// <summary>
    /// Chooses between the ammo-purchase widget and the one-key upgrade button. At level 30 both
    /// are hidden. Weapons with no ammo capacity, or with full ammo boxes, offer one-key only.
    /// Otherwise the ammo box price is shown.
    /// </summary>
    private void UpdateAmmoBox(WeaponData _weapon)
    {
        PriceItem price = Util.GetAmmoBoxPrice(_weapon);
        int level = Util.GetLevel(_weapon.Id);
        if (level == 30)
        {
            this.m_Ammo.SetActive(false);
            this.m_OneKey.SetActive(false);
        }
        else
        {
            if (_weapon.AmmoCapacity <= 0)
            {
                this.m_Ammo.SetActive(false);
                this.m_OneKey.SetActive(true);
            }
            else
            {
                BattleWeapon ammo = GameRunningData.LoadWeaponAmmo(_weapon.Id);
                if (ammo.AmmoBox >= _weapon.AmmoBoxMax)
                {
                    this.m_Ammo.SetActive(false);
                    this.m_OneKey.SetActive(true);
                }
                else
                {
                    this.m_Ammo.SetActive(true);
                    this.m_Ammo.GetComponentInChildren<PriceIcon>().UpdatePrice(price);
                    this.m_OneKey.SetActive(false);
                }
            }
        }
        ShopUIControler.m_pIns.RefreshGoldAndGem();
    }

    /// <summary>
    /// Equips the bought weapon at once, then grants it and refreshes currency. Unlocked and bought
    /// weapons report different events. The final RefreshButton redraws after ownership has been
    /// granted.
    /// </summary>
    private void Buy_Success(WeaponData _weapon)
    {
        if (_weapon.Id == 4)
        {
            this.OnEquipClick();
        }
        else
        {
            this.OnEquipClick();
        }
        Util.GetItem(Item_Type.Weapon, _weapon.Id, 1, true);
        ShopUIControler.m_pIns.RefreshGoldAndGem();
        FightingControler.GetAllFighting().ToString();
        AudioManager.PlaySound(AudioManager.BuyWeaponFilePath, 0.1f);
        if (Util.GetWeaponIsLock(_weapon))
        {
            CollectInfoManager.UnlockWeaponSuccess(_weapon.Name);
        }
        else
        {
            CollectInfoManager.BuyWeaponSuccess(_weapon.Name);
        }
        RefreshButton();
    }

    /// <summary>
    /// Slot 0 cannot be emptied: removing the weapon in it returns before any change. Otherwise the
    /// matching slot 1 or 2 is cleared before Util.RemoveWeapon.
    /// </summary>
    public void OnRemoveClick()
    {
        if (equip_Flag[0] == CurrWeaponListItem) return;
        AudioManager.PlaySound(AudioManager.WeaponSwitchFilePath, 0.1f);
        if (equip_Flag[1] == CurrWeaponListItem)
        {
            equip_Flag[1] = -1;
        }
        else if (equip_Flag[2] == CurrWeaponListItem)
        {
            equip_Flag[2] = -1;
        }
        Util.RemoveWeapon(weaponDatas[CurrWeaponListItem].Id);
        weaponList[CurrWeaponListItem].SetWeaponState(WeaponItemScript.WEAPON_STATE.NO_EQUIP);

        FightingControler.GetAllFighting().ToString();
        RefreshButton();
    }
    #endregion

    void OnDisable()
    {
        this.Sync_Weapon_To_GameRunningData();
    }
    /// <summary>
    /// Runs on disable. Slot 0 is forced to row 0, the hero's favourite, and each slot is copied
    /// into GameRunningData with its saved ammo. A slot at -1 becomes null.
    /// </summary>
    void Sync_Weapon_To_GameRunningData()
    {
        equip_Flag[0] = 0;
        for (int i = 0; i < 3; i++)
        {
            var index = equip_Flag[i];
            if (index != -1)
            {
                int weaponId = weaponDatas[index].Id;
                GameRunningData.Instance.Weapons[i] = GameRunningData.LoadWeaponAmmo(weaponId);
                GameRunningData.Instance.Weapons[i].WeaponId = weaponId;
            }
            else
            {
                GameRunningData.Instance.Weapons[i] = null;
            }
        }
        // If both slots 1 and 2 are empty, slot 1 is filled from row 2. This needs at least three
        // rows.
        if (equip_Flag[1] == -1 && equip_Flag[2] == -1)//只有两把喷子
        {
            int wId = weaponDatas[2].Id;
            GameRunningData.Instance.Weapons[1] = GameRunningData.LoadWeaponAmmo(wId);
            GameRunningData.Instance.Weapons[1].WeaponId = wId;
        }
    }

    /// <summary>
    /// 武器强化界面调用的方法
    /// </summary>
    /// <param name="ToWeaponId"></param>
    public void WeaponUpgrade(int ToWeaponId)
    {
        WeaponData _weaponData = DataManager.Weapons.GetObject(ToWeaponId);
        weaponDatas[CurrWeaponListItem] = _weaponData;
        WeaponItemScript.WEAPON_STATE flag = weaponList[CurrWeaponListItem].m_weaponflag;
        weaponList[CurrWeaponListItem].InitData(CurrWeaponListItem, weaponDatas[CurrWeaponListItem], flag);

        for (int i = 0; i < 3; i++)
        {
            if (equip_Flag[i] == CurrWeaponListItem)
            {
                m_Weapon_Equip[i].Clear();
            }
        }

        RefreshWeapon_EquipUI(true);
        ItemOnClick(CurrWeaponListItem);
    }


    #region 碎片
    public DNADialog _dnaDialog;
    /// <summary>
    /// obj.name must parse as an integer fragment index starting at 0; the dialog receives it plus
    /// one. For example, name "2" checks frags[2] and passes 3. Fragments the player already holds
    /// do nothing.
    /// </summary>
    public void DNABuild(GameObject obj)
    {
        int index = int.Parse(obj.name) + 1;
        WeaponData data = weaponDatas[CurrWeaponListItem];
        var frags = FragmentUtils.GetWeaponFragment(data.Id);
        if (frags[index - 1] > 0)
        {
            return;
        }
        _dnaDialog.DNABuildWeapon(index, weaponDatas[CurrWeaponListItem]);
    }
    /// <summary>
    /// If the fragments now complete the weapon, the row is marked owned before the redraw.
    /// </summary>
    public void DNABuildSuccess()
    {
        if (FragmentUtils.BuildByFragment(Fragment_Type.Weapon, weaponDatas[CurrWeaponListItem].Id))
        {
            weaponList[CurrWeaponListItem].SetWeaponState(WeaponItemScript.WEAPON_STATE.NO_EQUIP);
        }
        RefreshButton();
        ShopUIControler.m_pIns.RefreshGoldAndGem();
    }
    #endregion

    /// <summary>
    /// Leaves the shop panel for the main screen and triggers the slot-machine button from there.
    /// </summary>
    public void GoSlot()
    {
        ShopUIControler.m_pIns.gameObject.SetActive(false);
        ShopUIControler.m_pIns.m_Main.SetActive(true);
        ShopUIControler.m_pIns.slotButton.OnClick();
    }
}
