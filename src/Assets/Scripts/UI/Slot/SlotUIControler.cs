/*
 * Controls the slot panel and is shared as the static m_pIns by slots and buttons. Awake registers
 * the instance and hides the panel. OnEnable collects the child Slot reels. Update refreshes the
 * free-spin countdowns once per second and marks a reel free again when its cooldown ends. The
 * other methods charge currency, play the reward effect and grant the item, and switch music or
 * open the shop. Each of those is guarded by whether any reel is still spinning.
 */
using UnityEngine;

public class SlotUIControler : MonoBehaviour
{
    public static SlotUIControler m_pIns = null;
    public ShopUIControler m_ShopUIControler;

    private Slot[] _slots;
    public ParticleSystem GoldParticleSystem;
    public ParticleSystem GemParticleSystem;
    
    public UILabel akPower;

    public UILabel[] FreeTimeLeft;
    
    /// <summary>
    /// These are cooldown seconds per reel: 1800, 7200 and 43200, indexed by SlotID.
    /// </summary>
    public static int[] freeTime = new int[3]{1800,7200,43200};

    void Awake()
    {
        // The instance is registered before the panel hides itself, so other code can reach it
        // while it is inactive.
        m_pIns = this;
        gameObject.SetActive(false);
    }

    void OnEnable()
    {
        GoldParticleSystem.gameObject.SetActive(false);
        GemParticleSystem.gameObject.SetActive(false);
        // _slots is filled only here, so GetSlotScrollFlag and Update depend on the panel having
        // been enabled at least once.
        _slots = GetComponentsInChildren<Slot>();

        akPower.text = DataManager.Weapons.GetObject(729).DisplayOverall.ToString();

        foreach (UILabel ul in FreeTimeLeft)
        {
            ul.gameObject.SetActive(ServerTime.Instance.syncTimeFlag);
        }
        // Zero makes the first Update pass below 0 at once, refreshing the countdowns immediately.
        timeTemp = 0;
    }

    void OnDisable()
    {
        if (_slots != null)
        {
            // Closing the panel mid-spin stops each spinning reel, and StopScroll still grants its
            // result.
            foreach (Slot s in _slots)
            {
                if (s.scrollFlag)
                {
                    s.StopScroll();
                }
            }
        }
    }

    void Update()
    {
        timeTemp -= Time.deltaTime;
        if (timeTemp < 0)
        {
            timeTemp = 1f;
            // The index i addresses SlotTime, FreeTimeLeft and _slots together. Both arrays need
            // at least three entries, and the i-th child reel should have SlotID i.
            for (int i = 0; i < 3; i++)
            {                
                if (GameRunningData.Instance.SlotTime[i] == 0)
                {
                    FreeTimeLeft[i].text = "00:00";
                }
                else{
                    // Remaining time is stamp + cooldown - now. Example: stamp 1000000 on reel 1
                    // with now 1003600 gives 1000000 + 7200 - 1003600 = 3600 seconds.
                    int sec = GameRunningData.Instance.SlotTime[i]
                        + freeTime[i]
                        - (int)(DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime()) / 1000);
                    if (sec <= 0)
                    {
                        GameRunningData.Instance.SlotTime[i] = 0;
                        _slots[i]._slotButton.RefreshButton(true);
                        FreeTimeLeft[i].text = "00:00";
                    }
                    else{
                        FreeTimeLeft[i].text = Util.ToTimeMinutes(sec);
                    }
                }
            }
        }
    }

    private float timeTemp;

    /// <summary>
    /// 扣除金币钻石
    /// </summary>
    /// <returns><c>true</c>, if gold and gem was subed, <c>false</c> otherwise.</returns>
    /// <param name="Gold">Gold.</param>
    /// <param name="Gem">Gem.</param>
    public bool SubGoldAndGem(int Gold, int Gem)
    {
        // On success both balances drop and the header refreshes. Otherwise the buy-gems dialog
        // opens with the requested amounts and nothing is deducted.
        if (Util.CanBuy(Gold,Gem))
        {
            GameRunningData.Instance.GoldSize -= Gold;
            GameRunningData.Instance.GemSize -= Gem;
            GameUIControler.m_pIns.RefreshGoldAndGem();
            return true;
        }
        else
        {
            DialogUIControl.Instance.ShowBuyGemsDialog(true, Gold, Gem);
        }

        return false;
    }

    public void SlotResult(Item itemInfo)
    {
        if (itemInfo.Type.Equals(Item_Type.Gold))
        {
            GoldParticleSystem.gameObject.SetActive(true);
            GoldParticleSystem.Play();
        }
        else if (itemInfo.Type.Equals(Item_Type.Gem))
        {
            GemParticleSystem.gameObject.SetActive(true);
            GemParticleSystem.Play();
        }
        else if(itemInfo.Type.Equals(Item_Type.Weapon)
            ||itemInfo.Type.Equals(Item_Type.WeaponFragment))
        {
            // The shop's panel flags are touched only when a shop instance exists.
            if (ShopUIControler.m_pIns != null)
            {
                ShopUIControler.m_pIns.m_PanelWeapon.InitWeaponFlag = false;
            }
        }
        else if(itemInfo.Type.Equals(Item_Type.Character)
            ||itemInfo.Type.Equals(Item_Type.CharacterFragment))
        {
            if (ShopUIControler.m_pIns != null)
            {
                ShopUIControler.m_pIns.m_PanelHero.InitCharacterFlag = false;
            }
        }
        else if (itemInfo.Type.Equals(Item_Type.Mech)
                 || itemInfo.Type.Equals(Item_Type.MechFragment))
        {
            if (ShopUIControler.m_pIns != null)
            {
                ShopUIControler.m_pIns.m_PanelMech.InitMechFlag = false;
            }
        }

        // The reward is granted here for every type, after any effect above has started.
        Util.GetItem(itemInfo.Type,
                     itemInfo.ExtraData,
                     itemInfo.Num,
                     true);
        GameUIControler.m_pIns.RefreshGoldAndGem();
    }

    public void Invoke_LevelBack()
    {
        if(GetSlotScrollFlag())
        {
            return;
        }
    }

    public void OpenShopBuy()
    {
        if (GetSlotScrollFlag())
        {
            return;
        }

        m_ShopUIControler.InvokeOpenShopBuy();
    }

    public void PlaySlotSound()
    {
        // Music changes only while no reel is spinning.
        if (!GetSlotScrollFlag())
        {
            AudioManager.Instance.PlayMusic(AudioManager.SlotBgMusicFilePath);
        }
    }

    public void StopSlotSound()
    {
        if(!GetSlotScrollFlag())
        {
            AudioManager.Instance.PlayMusic(AudioManager.MenuBgMusicFilePath);
        }
    }

    public bool GetSlotScrollFlag()
    {
        // This returns true as soon as any reel on the panel is spinning.
        foreach(Slot s in _slots)
        {
            if(s.scrollFlag)
            {
                return true;
            }
        }

        return false;
    }
}
