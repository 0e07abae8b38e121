/*
 * Owns the weapon panel's widgets and fills them from WeaponData and from flags computed by the
 * controller; it makes no purchase or equip decisions itself. UpdateCenterWeapon swaps the central
 * model, and currWeaponID caches the shown ID so the model is rebuilt only when the weapon
 * changes.
 */
using UnityEngine;

public class PanelWeaponUI : MonoBehaviour
{
    #region 武器信息
    public UILabel m_attackText;
    public UILabel m_rangeText;
    public UILabel m_rateText;
    public UILabel m_features, m_OverallText;
    public Transform m_Quality;
    public UILabel m_WeaponDescribe;
    public UILabel m_nameText;
    #endregion

    #region 中央图片
    public GameObject m_OtherBG;
    public GameObject m_AKBG;
    #endregion

    #region 右按钮
    //升级按钮
    public GameObject m_Button_Upgrade;
    public GameObject m_Button_UpgradePrompt;
    public GameObject m_Button_Equip;
    public GameObject m_Button_Remove;

    public Transform[] Fragment;
    //购买按钮
    public GameObject m_Button_Buy;
    public GameObject m_Button_Buy_Prompt;
    public UILabel m_Button_Buy_Tip;
    public UILabel m_Button_Buy_Text;
    public GameObject m_Button_GoSlot;
    public GameObject m_ShowFragmentRoot;

    #endregion

    public PriceIcon m_Price;
    #region lock信息
    public GameObject UnLock;                      //显示武器信息的UI
    public GameObject Lock;                        //显示未解锁信息的UI
    public Transform weaponRoot;    //武器建模的节点
    public WeaponLevel _level;
    public GameObject ammoLim;
    public UILabel lockTip;//还未拥有的武器，解锁需要达到第几关
    public PriceIcon lockTip_Price;//还没解锁得了武器的价格
    public UILabel lockTipday; //还未拥有的武器，解锁需要达到第几天
    public UILabel lockTipday2;
    /// <summary>
    /// Set to -1 in Start, so the first UpdateCenterWeapon call always builds a model.
    /// </summary>
    private int currWeaponID;
    #endregion
    void Start()
    {
        currWeaponID = -1;
    }
    public void UpdateWeaponParameter(WeaponData _weaponData)
    {
        m_attackText.text = _weaponData.DisplayAttack.ToString();
        BattleWeapon weapon = GameRunningData.LoadWeaponAmmo(_weaponData.Id);
        // The magazine being used is not counted in the reserve. With Ammo 20, AmmoCapacity 30 and
        // AmmoBox 3, the text is "20/60". A capacity of 0 or less shows "无限".
        int ammoBox = weapon.AmmoBox - 1;
        int ammo = weapon.Ammo;
        int cap = _weaponData.AmmoCapacity;
        m_rangeText.text = cap <= 0 ? "无限" : ammo + "/" + (cap * ammoBox);
        m_rateText.text = _weaponData.DisplayRate.ToString();
        m_features.text = _weaponData.DisplayFeature;
        m_OverallText.text = _weaponData.DisplayOverall.ToString();
        // Quality picks a child named by its number and indexes the color tables with Quality - 1,
        // so Quality starts at 1.
        m_Quality.SetChildActive(_weaponData.Quality + string.Empty);
        m_WeaponDescribe.text = _weaponData.WeaponDescribe;
        m_nameText.text = _weaponData.Name;
        m_nameText.gradientTop = GlobalText.WeaponNameTopColor[_weaponData.Quality - 1];
        m_nameText.gradientBottom = GlobalText.WeaponNameBottomColor[_weaponData.Quality - 1];

        // Original ID 7 uses its own background instead of the shared one.
        if (Util.GetOriginalID(_weaponData.Id) == 7)
        {
            m_OtherBG.SetActive(false);
            m_AKBG.SetActive(true);
        }
        else
        {
            m_OtherBG.SetActive(true);
            m_AKBG.SetActive(false);
        }
    }
    public void ShowUpgradeButton(bool showButton, bool showPrompt)
    {
        m_Button_Upgrade.SetActive(showButton);
        m_Button_UpgradePrompt.gameObject.SetActive(showPrompt);
    }
    public void ShowEquipRemoveButton(bool m_Button_Equip_Show, bool m_Button_Remove_Show)
    {
        m_Button_Equip.SetActive(m_Button_Equip_Show);
        m_Button_Remove.SetActive(m_Button_Remove_Show);
    }
    /// <summary>
    /// The price, prompt, tip and text are updated only when the buy button is shown. Each fragment
    /// slot shows "light" for a non-zero count and "dark" otherwise. Fragment must not have more
    /// entries than the weapon's fragment array.
    /// </summary>
    public void ShowBuyButton(WeaponData _weaponData, bool showBuyButton, bool showGoSlotButton, bool showFragmentRoot, PriceItem _price, bool showPrompt, string _tips, string _buyText)
    {
        m_Button_GoSlot.SetActive(showGoSlotButton);
        m_Button_Buy.SetActive(showBuyButton);
        if (showBuyButton)
        {
            m_Price.UpdatePrice(_price);
            m_Button_Buy_Prompt.gameObject.SetActive(showPrompt);
            m_Button_Buy_Tip.text = _tips;
            m_Button_Buy_Text.text = _buyText;
        }
        m_ShowFragmentRoot.SetActive(showFragmentRoot);
        if (showFragmentRoot)
        {
            var frags = FragmentUtils.GetWeaponFragment(_weaponData.Id);
            for (int i = 0; i < Fragment.Length; i++)
            {
                Fragment[i].SetChildActive(frags[i] != 0 ? "light" : "dark");
            }
        }
    }
    /// <summary>
    /// 武器界面，中央武器模型
    /// </summary>
    /// <param name="weapon"></param>
    /// <param name="m_lock"></param>
    public void UpdateCenterWeapon(WeaponData weapon, bool m_lock)
    {
        // Level and day are two separate unlock routes. The level route is checked first, so a
        // weapon with both shows only the level tip and its gold and gem price.
        UnLock.SetActive(!m_lock);
        Lock.SetActive(m_lock);
        if (m_lock)
        {
            //解锁涉及到解锁的关卡数，还有解锁所需要的花费两种方案
            if (weapon.UnlockLevel > 0)
            {
                LevelData _levelData = DataManager.Levels.GetObject(weapon.UnlockLevel);
                this.lockTip.transform.parent.gameObject.SetActive(true);
                this.lockTipday.transform.parent.gameObject.SetActive(false);
                this.lockTip.text = string.Format(GlobalText.UnlockWeaponTip, _levelData.FullStreetName);
                this.lockTip_Price.UpdatePrice(new PriceItem(weapon.PriceGold, weapon.PriceGems, 0));
            }
            else if (weapon.UnlockDay > 0)
            {
                this.lockTip.transform.parent.gameObject.SetActive(false);
                this.lockTipday.transform.parent.gameObject.SetActive(true);
                this.lockTipday.text = weapon.UnlockDay + "";
                this.lockTipday2.text = weapon.UnlockDay + "";
            }
        }
        else
        {
            // Unlocked weapons show their level out of 30, plus the unlimited-ammo marker when
            // AmmoCapacity is 0.
            this._level.UpdateLevel(weapon.Id, 30);
            ammoLim.SetActive(weapon.AmmoCapacity == 0);
        }


        // Replaces the model only on an ID change, so upgrading to a new level ID also rebuilds
        // it.
        if (currWeaponID != weapon.Id)
        {
            weaponRoot.DestroyAllChild();
            GameObject obj = Instantiate(weapon.IconPrefab) as GameObject;
            Transform child = obj.transform;
            weaponRoot.AttachChild(child);
            child.localPosition = Vector3.zero;
            child.localScale = Vector3.one;
            obj.SetActive(true);
            currWeaponID = weapon.Id;
        }
    }
}
