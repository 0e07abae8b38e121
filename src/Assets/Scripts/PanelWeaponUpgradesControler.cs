/*
 * Shows one weapon's upgrade panel. InitData loads the current weapon, the top weapon of its
 * upgrade chain and, unless the current weapon is already the top, the single next step;
 * RefreshButton and RefreshParameter then draw icons, prices and buttons from that shared state.
 * OnUpgradeClick pays gold and gems for one step, while OnOneKeyFullClick goes through an in-app
 * purchase whose success callback jumps straight to the top weapon. Both paths update the saved
 * upgrade map, achievements, tasks and the shop's currency display, then call InitData again with
 * the new id so the panel redraws for that weapon.
 */
using UnityEngine;

public class PanelWeaponUpgradesControler : MonoBehaviour
{
    public UILabel m_OverallText;
    public UILabel F_OverallText;

    public Transform daoShowOther;
    public Transform from;
    public WeaponLevel m_fromLevel;

    public Transform m_one;

    public PriceIcon m_Price;
    public UILabel m_OneKeyText;

    public GameObject m_Button_Upgrade;
    public GameObject f_Button_Upgrade;

    /// <summary>
    /// FromWeaponData is the weapon shown as current, FullWeaponData the top of its chain from
    /// Util.GetMaxID, and ToWeaponData the next step, which is null at the top.
    /// </summary>
    public WeaponData FromWeaponData;
    public WeaponData ToWeaponData;
    public WeaponData FullWeaponData;

    /// <summary>
    /// Null means there is no further step; RefreshButton, RefreshParameter and both purchase
    /// handlers read this to decide what to show and which chain to update.
    /// </summary>
    private WeaponUpgrades weaponUpgrades;

    public void InitData(int FromWeaponId)
    {
        gameObject.SetActive(true);
        FromWeaponData = DataManager.Weapons.GetObject(FromWeaponId);
        FullWeaponData = DataManager.Weapons.GetObject(Util.GetMaxID(true,FromWeaponId));
        // At the top of the chain there is no upgrade record, so both next-step fields are cleared
        // and RefreshButton hides both buttons.
        if (FromWeaponId != Util.GetMaxID(true,FromWeaponId))
        {
            weaponUpgrades = DataManager.WeaponUpgrades.GetObject(FromWeaponId);
            ToWeaponData = DataManager.Weapons.GetObject(weaponUpgrades.ToId);
        }
        else
        {
            weaponUpgrades = null;
            ToWeaponData = null;
        }
        RefreshButton();
        RefreshParameter();
        
        // Weapon type 2 activates the child named IsDao under daoShowOther; every other type
        // activates NoDao.
        if (FromWeaponData.WeaponType==2)
        {
            daoShowOther.SetChildActive("IsDao");
        }
        else
        {
            daoShowOther.SetChildActive("NoDao");
        }
    }

    void RefreshParameter()
    {
        m_OverallText.text = FromWeaponData.DisplayOverall.ToString();
        F_OverallText.text = FullWeaponData.DisplayOverall.ToString();
        // Old icons are destroyed first, so repeated InitData calls after each upgrade don't stack
        // icon copies under the same anchors.
        from.DestroyAllChild();
        m_one.DestroyAllChild();
        if (FromWeaponData.IconPrefab != null)
        {
            Transform trans = (Instantiate(FromWeaponData.IconPrefab) as GameObject).transform;
            from.AttachChild(trans);
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            UI2DSprite[] us = trans.GetComponentsInChildren<UI2DSprite>();
            for (int i = 0; i < us.Length; i++)
            {
                // Each sprite in the copied icon is moved 4 depth units higher, e.g. depth 2
                // becomes 6.
                us[i].depth = us[i].depth + 4;
            }
            m_fromLevel.UpdateLevel(FromWeaponData.Id, 30);
        }

        // The top weapon's icon gets the same placement and depth shift, but no level widget is
        // updated for it.
        if (FullWeaponData.IconPrefab != null)
        {
            Transform trans = (Instantiate(FullWeaponData.IconPrefab) as GameObject).transform;
            m_one.AttachChild(trans);
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            UI2DSprite[] us = trans.GetComponentsInChildren<UI2DSprite>();
            for (int i = 0; i < us.Length; i++)
            {
                us[i].depth = us[i].depth + 4;
            }
        }

        // Price, tips and one-key text are written only when a next step exists; at the top,
        // RefreshButton has already hidden the buttons and blanked the one-key label.
        if (weaponUpgrades!=null)
        {
            m_Price.UpdatePrice(new PriceItem(weaponUpgrades.Gold, weaponUpgrades.Gems, 0));
            UILabel timeTips = m_Button_Upgrade.transform.FindChild("Tips").GetComponent<UILabel>();
            UILabel text = m_Button_Upgrade.transform.FindChild("Sprite").GetComponent<UILabel>();
            timeTips.color = GlobalText.UpgradeColor;
            // If both costs are affordable the tip is blank and the button shows the upgrade text;
            // otherwise GetBuyDataByGoldOrGem gives an offer, and the tip names gold when that
            // offer's Gold is positive, else gems.
            if (Util.CanBuy(weaponUpgrades.Gold, weaponUpgrades.Gems))
            {
                timeTips.text = string.Empty;
                text.text = GlobalText.ShengJi;
            }
            else
            {
                BuyData bdp = Util.GetBuyDataByGoldOrGem(weaponUpgrades.Gold, weaponUpgrades.Gems, false);
                if (bdp.Gold > 0)
                {
                    timeTips.text = string.Format(GlobalText.Not_Enough_Golds, bdp.Price, bdp.Gold);
                }
                else
                {
                    timeTips.text = string.Format(GlobalText.Not_Enough_Gems, bdp.Price, bdp.Gem);
                }
                text.text = GlobalText.GouMaiShengji;
            }
            // Buy entry 10 supplies the one-key price; OnOneKeyFullClick and
            // CallbackBuyOneKeySuccess use the same entry.
            BuyData oneKeycostVo = DataManager.GetBuyDataByID(10);
            m_OneKeyText.color = GlobalText.UpgradeColor;
            m_OneKeyText.text = string.Format(GlobalText.OneKeyText, oneKeycostVo.Price.ToString());
            f_Button_Upgrade.GetComponent<IOSBuyButton>().Show(string.Format(GlobalText.BuyPrice, oneKeycostVo.Price.ToString()), GlobalText.OneKey);
            return;
        }
        // 已经是最大属性的武器
    }

    /// <summary>
    /// Both upgrade buttons are shown only while a next step exists; at the top the one-key label
    /// is emptied because RefreshParameter won't write it.
    /// </summary>
    void RefreshButton()
    {
        if (weaponUpgrades!=null)
        {
            m_Button_Upgrade.SetActive(true);
            f_Button_Upgrade.SetActive(true);
        }
        else
        {
            m_OneKeyText.text = string.Empty;
            m_Button_Upgrade.SetActive(false);
            f_Button_Upgrade.SetActive(false);
        }
    }

    public void OnUpgradeClick()
    {
        // When funds are short, the buy-gems dialog opens with RefreshParameter as its callback,
        // so tips and button text are recomputed after it closes; no upgrade happens on this path.
        if (!Util.CanBuy(weaponUpgrades.Gold, weaponUpgrades.Gems))
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(false, weaponUpgrades.Gold, weaponUpgrades.Gems, delegate(){RefreshParameter();});
            return;
        }
        CollectInfoManager.WeaponUpgradeSuccess(new[] { DataManager.Weapons.GetObject(weaponUpgrades.ToId).Name, weaponUpgrades.ToId.ToString() });
        GameRunningData.Instance.GemSize -= weaponUpgrades.Gems;
        GameRunningData.Instance.GoldSize -= weaponUpgrades.Gold;
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);
        // Progress is keyed by the chain's original id, so each chain keeps one entry that is
        // overwritten with its newest weapon id.
        GameRunningData.Instance.WeaponsUpgradesFlag[Util.GetOriginalID(weaponUpgrades.FromId)] = weaponUpgrades.ToId;
        GameRunningData.Instance.AchievementWeaponUpgrades++;
        TaskControler.TypeUpgrade(1, 1);
        ShopUIControler.m_pIns.RefreshGoldAndGem();
        FightingControler.GetAllFighting().ToString();//用于计算所有的战斗力，
        FightingControler.ShowChangeDialog();//显示所有英雄战斗力之和
        PanelWeaponControler.m_pIns.WeaponUpgrade(weaponUpgrades.ToId);
        // Reloading with ToId makes the new weapon current, so the panel shows the following step
        // or, at the top, the no-upgrade state.
        InitData(weaponUpgrades.ToId);
    }

    public void OnOneKeyFullClick()
    {
        // On success CallbackBuyOneKeySuccess runs; on failure CallbackBuyOneKeyFailed runs and
        // changes nothing.
        PGIAPManager.sharedInstance.BuyItemTrigger(10, CallbackBuyOneKeySuccess, CallbackBuyOneKeyFailed);
    }

    void CallbackBuyOneKeySuccess(BuyData _item)
    {
        BuyData oneKeycostVo = DataManager.GetBuyDataByID(10);
        // The purchase also grants the gold amount configured on buy entry 10.
        Util.GetItem(Item_Type.Gold, 0, oneKeycostVo.Gold);
        AudioManager.PlaySound(AudioManager.EvoultionSuccessFilePath, 0.1f);
        WeaponData toObj = DataManager.Weapons.GetObject(FullWeaponData.Id);
        // A negative AmmoCapacity on the top weapon plays ComboFilePath[5]; any other value plays
        // the WuXian sound.
        if (toObj.AmmoCapacity < 0)
        {
            AudioManager.PlaySound(AudioManager.ComboFilePath[5], 0.1f);
        }
        else
        {
            AudioManager.PlaySound(AudioManager.WuXianFilePath, 0.1f);
        }
        GameRunningData.Instance.WeaponsUpgradesFlag[Util.GetOriginalID(weaponUpgrades.FromId)] = this.FullWeaponData.Id;
        // Steps skipped are counted as the difference of hero-level ids, e.g. ids 2 and 5 give 3,
        // and achievements and task progress get that many at once instead of 1.
        int weaponLevel = (Util.GetWeaponHeroLevelID(FullWeaponData.Id) - Util.GetWeaponHeroLevelID(FromWeaponData.Id));
        GameRunningData.Instance.AchievementWeaponUpgrades += weaponLevel;
        TaskControler.TypeUpgrade(1, weaponLevel);
        ShopUIControler.m_pIns.RefreshGoldAndGem();
        FightingControler.GetAllFighting().ToString();//用于计算所有的战斗力，
        FightingControler.ShowChangeDialog();//显示所有英雄战斗力之和
        PanelWeaponControler.m_pIns.WeaponUpgrade(FullWeaponData.Id);
        InitData(FullWeaponData.Id);
    }

    void CallbackBuyOneKeyFailed(BuyData _item)
    {
    }

    /// <summary>
    /// Only hides the panel; InitData reactivates it on the next open.
    /// </summary>
    public void On_WeaponUpgrade_Close()
    {
        gameObject.SetActive(false);
    }
}
