/*
 * Shows one shared popup for buying gift bundles, and applies what a purchase grants. Each Show*
 * method picks a GiftData, either passed in or looked up by a fixed ID, and opens the popup
 * through Show, which pauses the Battle scene and raises the panel's depth. It then walks the
 * direct children of the returned transform to fill labels and rewire the "Ok" button. A click
 * pays in gems through OnCanBuyGift, buys gems first and finishes the gift from buyCallback, or
 * starts a store purchase answered by CallbackBuyGiftSuccess or CallbackBuyFailed. Success paths
 * close the popup, grant items in GetGiftSuccess and refresh whichever UI controllers exist in
 * RefreshUI.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



public class GiftUIControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Instance is null until this component has awoken, and a later instance's
    /// Awake replaces it.
    /// </summary>
    private static GiftUIControl m_pIns = null;
    public static GiftUIControl Instance
    {
        get { return m_pIns; }
    }
    /// <summary>
    /// Parent of the popup variants; Show activates one of its children by name, and the Show*
    /// methods fill in that child.
    /// </summary>
    public Transform OtherTransform;
    /// <summary>
    /// Set by the gem-paid click handlers when the player lacks gems. CallbackBuyGoldGemSuccess
    /// runs it after the gem pack arrives, so the gift purchase is retried through OnCanBuyGift.
    /// </summary>
    Action buyCallback;
    /// <summary>
    /// Run at most once by OnCloseClick. CallbackBuyGiftSuccess clears it before closing, so a
    /// store-bought gift runs only the success callback.
    /// </summary>
    Action closeCallback;
    /// <summary>
    /// OnCloseClick clears this field, so every success path copies it to a local before closing
    /// and invokes the copy afterwards.
    /// </summary>
    Action sucessCallback;
    /// <summary>
    /// The timeScale in effect when the popup opened in the Battle scene; OnCloseClick puts it
    /// back.
    /// </summary>
    float beforeTime;
    void Awake()
    {
        m_pIns = this;
        // Takes the scale the object has in the scene as the tween's end value, so the opening
        // tween always finishes at the designed size.
        this.GetComponent<TweenScale>().to = this.transform.localScale;
        // Hidden until a Show* call; Awake still runs on this active object first, which sets the
        // instance above.
        this.gameObject.SetActive(false);
    }

    public Transform Show(string other)
    {
        // Pauses the battle while the popup is open. For example, a timeScale of 1 is saved, set
        // to 0 here and restored to 1 by OnCloseClick.
        if (Application.loadedLevelName.Equals("Battle"))
        {
            beforeTime = Time.timeScale;
            Time.timeScale = 0f;
        }
        this.gameObject.SetActive(true);
        this.transform.localPosition = Vector3.zero;
        // Each opening takes the next depth above DialogUIControl's current maximum, so the popup
        // draws over any dialog already shown. The counter is only ever raised here.
        if (DialogUIControl.Instance != null)
        {
            DialogUIControl.currMaxDepth++;
            this.GetComponent<UIPanel>().depth = DialogUIControl.currMaxDepth;
            this.GetComponent<UIPanel>().sortingOrder = DialogUIControl.currMaxDepth;
        }
        // Restarts the opening tween from its first frame on every Show, even if the popup was
        // already visible.
        this.GetComponent<UITweener>().ResetToBeginning();
        this.GetComponent<UITweener>().enabled = true;
        // Callers fill in the transform that SetChildActive returns for the given name.
        return OtherTransform.SetChildActive(other);
    }

    public void OnCloseClick()
    {
        // The activeSelf check means closing a popup that is already hidden leaves timeScale
        // alone. ShowWUQI can call this before any Show, so an old saved value cannot unpause the
        // game.
        if (Application.loadedLevelName.Equals("Battle") && this.gameObject.activeSelf)
        {
            Time.timeScale = beforeTime;
        }
        this.gameObject.SetActive(false);
        // A pending success callback is dropped on any close. The gift-granting paths keep a copy
        // and call it themselves.
        sucessCallback = null;
        if (closeCallback != null)
        {
            // The callback is copied and the field cleared before the call. This way it runs only
            // once, and it can reopen the popup and store a new closeCallback without that one
            // being wiped.
            Action tempCloseCallback = closeCallback;
            closeCallback = null;
            tempCloseCallback();
        }
        // A main-menu exit that waited for this popup goes ahead once the popup is closed.
        if (MainmenuUIControler.m_pIns != null && MainmenuUIControler.m_pIns.ExitFlag)
        {
            MainmenuUIControler.m_pIns.Invoke_Exit();
        }
    }

    #region  福利
    public Transform ShowFUB(GiftData _fubenData, int TJLType = 0, Action _sucessCallback = null)
    {
        this.sucessCallback = _sucessCallback;
        // The type value is written into the passed GiftData object itself, before Gift.Show reads
        // it.
        _fubenData.Gift1ExtraData = TJLType;
        Transform Temp = Show("FUBEN");
        Temp.GetComponent<Gift>().Show(_fubenData);
        // Only direct children are searched, so the "Ok" button must sit immediately under the
        // variant's root.
        for (int i = 0; i < Temp.childCount; i++)
        {
            GameObject Object = Temp.GetChild(i).gameObject;
            if (Object.name.Equals("Ok"))
            {
                List<EventDelegate> ClickCallback = Object.GetComponent<UIButton>().onClick;
                // The handler list is cleared before adding a new one, so showing the popup again
                // does not stack several purchase handlers on one button.
                ClickCallback.Clear();
                EventDelegate.Add(ClickCallback, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_fubenData.TalkingDataID);
                    // If the player can afford the gift, it is paid in gems at once. Otherwise,
                    // when MobileType is 100, the shop dialog opens; on any other type, a gem pack
                    // purchase starts and the gift is completed from buyCallback.
                    if (Util.CanBuy(0, _fubenData.PriceGem))
                    {
                        OnCanBuyGift(_fubenData);
                    }
                    else
                    {
                        if (PGIAPManager.sharedInstance.MobileType == 100)
                        {
                            DialogUIControl.Instance.Show("Shop");
                        }
                        else
                        {
                            // Replaces any earlier pending retry. Only the last gift clicked is
                            // completed when gems arrive.
                            buyCallback = () =>
                            {
                                OnCanBuyGift(_fubenData);
                            };
                            // Util picks a gem pack sized for PriceGem; its Id is sent to the
                            // store, and CallbackBuyGoldGemSuccess credits the pack's contents.
                            BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _fubenData.PriceGem, false);
                            PGIAPManager.sharedInstance.BuyItemTrigger(buyData.Id, CallbackBuyGoldGemSuccess, CallbackBuyFailed);
                        }
                    }
                });
            }
        }
        return Temp;
    }
    #endregion

    #region  导介员
    public Transform ShowDAOJV(Transform DAOJV = null)
    {
        // Fixed gift entry 3. The same code serves a standalone popup and an existing transform
        // embedded elsewhere.
        GiftData _daojvData = DataManager.GiftDatas.GetObject(3);
        bool isDialog = false;
        // With no transform passed in, the popup opens (pausing and raising depth) and isDialog
        // becomes true. A passed transform is only filled in.
        if (DAOJV == null)
        {
            DAOJV = Show("DAOJV");
            isDialog = true;
        }
        DAOJV.GetComponent<Gift>().Show(_daojvData);
        for (int i = 0; i < DAOJV.childCount; i++)
        {
            GameObject Object = DAOJV.GetChild(i).gameObject;
            if (Object.name.Equals("Ok"))
            {
                if (!isDialog && Object.GetComponentInChildren<UILabel>() != null)
                {
                    // Only in the embedded layout does the button text follow the gem balance. For
                    // example, 120 gems against a price of 100 shows Lingqu, while 80 gems shows
                    // GouMai.
                    if (GameRunningData.Instance.GemSize >= (_daojvData.PriceGem))
                    {
                        Object.GetComponentInChildren<UILabel>().text = GlobalText.Lingqu;
                    }
                    else
                    {
                        Object.GetComponentInChildren<UILabel>().text = GlobalText.GouMai;
                    }
                }
                List<EventDelegate> ClickCallback = Object.GetComponent<UIButton>().onClick;
                ClickCallback.Clear();
                EventDelegate.Add(ClickCallback, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_daojvData.TalkingDataID);

                    if (Util.CanBuy(0, _daojvData.PriceGem))
                    {
                        OnCanBuyGift(_daojvData);
                    }
                    else
                    {
                        if (PGIAPManager.sharedInstance.MobileType == 100)
                        {
                            DialogUIControl.Instance.Show("Shop");
                        }
                        else
                        {
                            buyCallback = () =>
                            {
                                OnCanBuyGift(_daojvData);
                            };
                            BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _daojvData.PriceGem, false);
                            PGIAPManager.sharedInstance.BuyItemTrigger(buyData.Id, CallbackBuyGoldGemSuccess, CallbackBuyFailed);
                        }
                    }
                });
            }
        }
        return DAOJV;
    }
    #endregion

    #region 新手礼包

    public Transform ShowXINSHOU(Action _sucessCallback = null)
    {
        this.sucessCallback = _sucessCallback;
        // Stays 1 when the IAP manager instance does not exist, which selects gift entry 1 below.
        int MobileType = 1;
        if (PGIAPManager.sharedInstance != null)
        {
            MobileType = PGIAPManager.sharedInstance.MobileType;
        }


        GiftData _xinshouData = null;
        // The same MobileType split is repeated for BuyData Id 9 in CallbackBuyGiftSuccess, and
        // the two must pick the same gift.
        if (MobileType == 100)
        {
            _xinshouData = DataManager.GiftDatas.GetObject(20);
        }
        else
        {
            _xinshouData = DataManager.GiftDatas.GetObject(1);
        }
        // Looked up once, outside the click handler, so the price label and the purchase use the
        // same BuyData.
        BuyData _xinshoubuyData = DataManager.GetBuyDataByID(_xinshouData.BuyID);
        Transform Temp = Show("XINSHOU");
        Temp.GetComponent<Gift>().Show(_xinshouData);
        for (int i = 0; i < Temp.childCount; i++)
        {
            GameObject Object = Temp.GetChild(i).gameObject;
            if (Object.name.Equals("Ok"))
            {
                List<EventDelegate> ClickCallback = Object.GetComponent<UIButton>().onClick;
                ClickCallback.Clear();
                EventDelegate.Add(ClickCallback, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_xinshouData.TalkingDataID);
                    // This gift is sold only through the store; there is no gem-payment path.
                    PGIAPManager.sharedInstance.BuyItemTrigger(_xinshoubuyData.Id, CallbackBuyGiftSuccess, CallbackBuyFailed);
                });
            }
            else if (Object.name.Equals("Text5"))
            {
                // The store price is formatted into the shared ZhouMoText template.
                Object.GetComponent<UILabel>().text = string.Format(GlobalText.ZhouMoText, _xinshoubuyData.Price.ToString());
            }
        }
        return Temp;
    }
    #endregion

    #region 新人礼包

    public Transform ShowXINREN()
    {
        // Fixed gift entry 8; the click goes straight to OnCanBuyGift, which pays in gems only if
        // Util.CanBuy passes. If it fails, nothing happens and the popup stays open.
        GiftData _xinrenData = DataManager.GiftDatas.GetObject(8);
        Transform Temp = Show("XINREN");
        Temp.GetComponent<Gift>().Show(_xinrenData);
        for (int i = 0; i < Temp.childCount; i++)
        {
            GameObject Object = Temp.GetChild(i).gameObject;
            if (Object.name.Equals("Ok"))
            {
                List<EventDelegate> ClickCallback = Object.GetComponent<UIButton>().onClick;
                ClickCallback.Clear();
                EventDelegate.Add(ClickCallback, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_xinrenData.TalkingDataID);
                    OnCanBuyGift(_xinrenData);
                });
            }
        }
        return Temp;
    }
    #endregion

    #region  周末礼包

    public Transform ShowZHOUMO(Transform ZHOUMO = null)
    {
        GiftData _zhoumoData = DataManager.GiftDatas.GetObject(19);
        BuyData __zhoumoDatabuyData = DataManager.GetBuyDataByID(_zhoumoData.BuyID);
        // A caller's transform is filled in place; otherwise the popup opens on the "ZHOUMO"
        // child.
        if (ZHOUMO == null)
        {
            ZHOUMO = Show("ZHOUMO");
        }
        ZHOUMO.GetComponent<Gift>().Show(_zhoumoData);
        for (int i = 0; i < ZHOUMO.childCount; i++)
        {
            GameObject Object = ZHOUMO.GetChild(i).gameObject;
            if (Object.name.Equals("Ok"))
            {
                List<EventDelegate> ClickCallback = Object.GetComponent<UIButton>().onClick;
                ClickCallback.Clear();
                EventDelegate.Add(ClickCallback, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_zhoumoData.TalkingDataID);
                    PGIAPManager.sharedInstance.BuyItemTrigger(__zhoumoDatabuyData.Id, CallbackBuyGiftSuccess, CallbackBuyFailed);
                });
            }
            else if (Object.name.Equals("Text5"))
            {
                Object.GetComponent<UILabel>().text = string.Format(GlobalText.ZhouMoText, __zhoumoDatabuyData.Price.ToString());
            }
        }
        return ZHOUMO;
    }
    #endregion

    #region 暑假大礼包

    public Transform ShowSHUJIA(Transform SHUJIA = null)
    {
        GiftData _shujiaData = DataManager.GiftDatas.GetObject(18);
        BuyData _shujiaBuyData = DataManager.GetBuyDataByID(_shujiaData.BuyID);
        // Passing a transform marks the embedded layout (isDialog false), which changes the button
        // text and the Text5 colour below.
        bool isDialog = false;
        if (SHUJIA == null)
        {
            SHUJIA = Show("SHUJIA");
            isDialog = true;
        }
        SHUJIA.GetComponent<Gift>().Show(_shujiaData);
        for (int i = 0; i < SHUJIA.childCount; i++)
        {
            GameObject Object = SHUJIA.GetChild(i).gameObject;
            if (Object.name.Equals("Ok"))
            {
                if (!isDialog && Object.GetComponentInChildren<UILabel>() != null)
                {
                    Object.GetComponentInChildren<UILabel>().text = GlobalText.GouMai;
                }
                List<EventDelegate> ClickCallback = Object.GetComponent<UIButton>().onClick;
                ClickCallback.Clear();
                EventDelegate.Add(ClickCallback, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_shujiaData.TalkingDataID);
                    PGIAPManager.sharedInstance.BuyItemTrigger(_shujiaBuyData.Id, CallbackBuyGiftSuccess, CallbackBuyFailed);
                });
            }
            else if (Object.name.Equals("Text5")) 
            {
                Object.GetComponent<UILabel>().text = string.Format(GlobalText.ZhouMoText, _shujiaBuyData.Price.ToString());
                // The tip colour is applied only in the embedded layout; the dialog keeps the
                // label's own colour.
                if (!isDialog)
                {
                    Object.GetComponent<UILabel>().color = GlobalText.TipColor;
                }
            }
        }
        return SHUJIA;
    }
    #endregion

    #region 复活
    public Transform ShowFUHUO(Action _closeCallback)
    {
        // Only closeCallback is set here, so whatever sucessCallback an earlier Show* stored is
        // left in place.
        this.closeCallback = _closeCallback;
        GiftData _fuhuoData = DataManager.GiftDatas.GetObject(7);
        // Gift 21 is offered while the weapon it grants is not owned, and gift 7 once it is.
        // CallbackBuyGiftSuccess repeats this test for BuyData Id 23, so the two must stay in
        // step.
        if (!Util.IsHaveWeapon(DataManager.GiftDatas.GetObject(21).Gift1ExtraData)) 
        {
            _fuhuoData = DataManager.GiftDatas.GetObject(21);
        }

        BuyData __fuhuoDatabuyData = DataManager.GetBuyDataByID(_fuhuoData.BuyID);
        Transform Temp = Show("FUHUO");
        Temp.GetComponent<Gift>().Show(_fuhuoData);
        for (int i = 0; i < Temp.childCount; i++)
        {
            GameObject Object = Temp.GetChild(i).gameObject;

            if (Object.name.Equals("Weapon"))
            {
                // A Gift1Type of 7 shows the weapon block and hides the text line for gift 1; any
                // other type does the opposite.
                if (_fuhuoData.Gift1Type == 7 )
                {
                    Object.SetActive(true);
                    WeaponData weaponData = DataManager.Weapons.GetObject(_fuhuoData.Gift1ExtraData);
                    Transform Root = Object.transform.FindChild("Root");
                    // Old icons are destroyed first, so reopening the popup does not pile up
                    // instantiated weapon icons.
                    Root.DestroyAllChild();
                    Transform weaponTransform = ((GameObject)GameObject.Instantiate(weaponData.IconPrefab)).transform;
                    Root.AttachChild(weaponTransform, true);
                    foreach (var sprite in weaponTransform.GetComponentsInChildren<UI2DSprite>())
                    {
                        // Raises every sprite of the icon by 3 so it draws above the panel's own
                        // sprites at the same depth.
                        sprite.depth += 3;
                    }
                    Transform boxNameBack = Object.transform.FindChild("WeaponName");
                    boxNameBack.GetComponent<UILabel>().text = "赠送UMP";
                }
                else
                {
                    Object.SetActive(false);
                }

            }
            else if (Object.name.Equals("Gift1Text"))
            {
                if (_fuhuoData.Gift1Type == 7)
                {
                    Object.SetActive(false);
                }
                else
                {
                    Object.SetActive(true);
                }
            }
            else if (Object.name.Equals("Ok"))
            {
                // The button may carry an IOSBuyButton; if so, it gets the formatted price and the
                // action text. Without it, the button keeps its own labels.
                if (Object.GetComponent<IOSBuyButton>() != null)
                {
                    Object.GetComponent<IOSBuyButton>().Show(string.Format(GlobalText.BuyPrice,__fuhuoDatabuyData.Price), GlobalText.LijiFuHuo);
                }
                List<EventDelegate> ClickCallback = Object.GetComponent<UIButton>().onClick;
                ClickCallback.Clear();
                EventDelegate.Add(ClickCallback, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_fuhuoData.TalkingDataID);
                    PGIAPManager.sharedInstance.BuyItemTrigger(__fuhuoDatabuyData.Id, CallbackBuyGiftSuccess, CallbackBuyFailed);
                });
               
            }
            else if (Object.name.Equals("Text5"))
            {
                Object.GetComponent<UILabel>().text = string.Format(GlobalText.ZhouMoText, __fuhuoDatabuyData.Price.ToString());
            }
        }
        return Temp;
    }

   
    #endregion

    #region 武器礼包
    public Transform ShowWUQI(GiftData _wuqiData, Action _sucessCallback = null, Action _closeCallback = null)
    {
        // Both callbacks are replaced, with null when not given, even on the path below that
        // returns null.
        this.sucessCallback = _sucessCallback;
        this.closeCallback = _closeCallback;
        WeaponData weaponData = DataManager.Weapons.GetObject(_wuqiData.Gift1ExtraData);


        Transform Temp = null;

        // Weapons whose original ID is 7, with SlotDeclaration set to 1, get a variant that sends
        // the player to the slot screen instead of selling.
        if (Util.GetOriginalID(weaponData.Id) == 7 && PGIAPManager.sharedInstance.SlotDeclaration == 1)
        {
            if (Application.loadedLevelName.Equals("Battle"))
            {
                // In the Battle scene that variant is not shown. The popup closes, which runs the
                // closeCallback just stored, and null is returned, so callers must check the
                // result.
                OnCloseClick();
                return null;
            }
            Temp = ShowWUQIGoSlot(_wuqiData);
        }
        else
        {
            Temp = ShowWUQINormal(_wuqiData);
        }

        // The loop runs for both variants and sets the title and weapon icon on whichever one was
        // shown.
        for (int i = 0; i < Temp.childCount; i++)
        {
            GameObject Object = Temp.GetChild(i).gameObject;
            if (Object.name.Equals("Title"))
            {
                Object.transform.SetChildActive(Util.GetOriginalID(weaponData.Id) == 7 ? "IsGoldAk" : "NoGoldAk");
            }
            else if (Object.name.Equals("Weapon"))
            {
                // As in ShowFUHUO, old icons are cleared before a new one is instantiated, and its
                // sprites are raised by 3 to sit above the panel.
                Transform Root = Object.transform.FindChild("Root");
                Root.DestroyAllChild();
                Transform weaponTransform =     ((GameObject)GameObject.Instantiate(weaponData.IconPrefab)).transform;
                Root.AttachChild(weaponTransform, true);
                foreach (var sprite in weaponTransform.GetComponentsInChildren<UI2DSprite>())
                {
                    sprite.depth += 3;
                }
                Transform boxNameBack = Object.transform.FindChild("WeaponName");
                boxNameBack.GetComponent<UILabel>().text = weaponData.Name;
            }
        }
        return Temp;
    }

    public Transform ShowWUQINormal(GiftData _wuqiData)
    {
        WeaponData weaponData = DataManager.Weapons.GetObject(_wuqiData.Gift1ExtraData);
        // The weapon name becomes the gift-1 text before Gift.Show reads it; the change is made on
        // the passed GiftData object.
        _wuqiData.Gift1Text = weaponData.Name;
        Transform Temp = Show("WUQI");
        Temp.GetComponent<Gift>().Show(_wuqiData);
        for (int i = 0; i < Temp.childCount; i++)
        {
            GameObject Object = Temp.GetChild(i).gameObject;
            if (Object.name.Equals("Title"))
            {
                Object.transform.SetChildActive(Util.GetOriginalID(weaponData.Id) == 7 ? "IsGoldAk" : "NoGoldAk");
            }
            else if (Object.name.Equals("Ok"))
            {
                List<EventDelegate> ClickCallback = Object.GetComponent<UIButton>().onClick;
                ClickCallback.Clear();
                EventDelegate.Add(ClickCallback, () =>
                {
                    CollectInfoManager.Click_GiftIAP(_wuqiData.TalkingDataID);
                    if (Util.CanBuy(0, _wuqiData.PriceGem))
                    {
                        OnCanBuyGift(_wuqiData);
                    }
                    else
                    {
                        if (PGIAPManager.sharedInstance.MobileType == 100)
                        {
                            DialogUIControl.Instance.Show("Shop");
                        }
                        else
                        {
                            // The same fallback as in ShowFUB: the gift is retried through
                            // OnCanBuyGift once the gem pack purchase succeeds.
                            buyCallback = () =>
                            {
                                OnCanBuyGift(_wuqiData);
                            };
                            BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _wuqiData.PriceGem, false);
                            PGIAPManager.sharedInstance.BuyItemTrigger(buyData.Id, CallbackBuyGoldGemSuccess, CallbackBuyFailed);
                        }
                    }

                });
               
            }
        }
        return Temp;
    }

    public Transform ShowWUQIGoSlot(GiftData _wuqiData)
    {
        Transform Temp = Show("WUQIGoSlot");
        Temp.GetComponent<Gift>().Show(_wuqiData);
        for (int i = 0; i < Temp.childCount; i++)
        {
            GameObject Object = Temp.GetChild(i).gameObject;
            if (Object.name.Equals("Ok"))
            {
                if (Object.GetComponent<IOSBuyButton>() != null)
                {
                    // Empty price text, since this button buys nothing.
                    Object.GetComponent<IOSBuyButton>().Show(string.Empty, "前往抽奖");
                }
                List<EventDelegate> ClickCallback = Object.GetComponent<UIButton>().onClick;
                ClickCallback.Clear();
                EventDelegate.Add(ClickCallback, () =>
                {
                    // Only in the Level scene does it switch from the shop panel to the main view
                    // and press the slot button. In every scene the popup then closes, which runs
                    // any closeCallback.
                    if (Application.loadedLevelName.Equals("Level"))
                    {
                        ShopUIControler.m_pIns.gameObject.SetActive(false);
                        ShopUIControler.m_pIns.m_Main.SetActive(true);
                        ShopUIControler.m_pIns.slotButton.OnClick();
                    }
                    OnCloseClick();
                });
            }
        }
        return Temp;
    }
    #endregion

    #region 购买角色
    public Transform ShowBuyTrialRole(GiftData giftData,Action _sucessCallback = null, Action _closeCallback = null)
    {
        this.sucessCallback = _sucessCallback;
        this.closeCallback = _closeCallback;
        BuyData buyData = DataManager.GetBuyDataByID(giftData.BuyID);
        HeroData HeroData = DataManager.Heroes.GetObject(giftData.Gift2ExtraData);
        Transform Temp = Show("BuyTrialRole");
        Temp.GetComponent<Gift>().Show(giftData);
        for (int i = 0; i < Temp.childCount; i++)
        {
            GameObject Object = Temp.GetChild(i).gameObject;
            if (Object.name.Equals("Tips")) 
            {
                // The prompt is built from the store price and the hero's name.
                Object.GetComponent<UILabel>().text = "试用次数不足，花费" + buyData.Price + "元购买" + HeroData.Name + "出战吗？";
            }
            else if (Object.name.Equals("Ok"))
            {
                List<EventDelegate> ClickCallback = Object.GetComponent<UIButton>().onClick;
                ClickCallback.Clear();
                EventDelegate.Add(ClickCallback, () =>
                {
                    CollectInfoManager.Click_GiftIAP(giftData.TalkingDataID);
                    // The GiftData's BuyID goes to the store, and CallbackBuyGiftSuccess later
                    // finds this gift again by matching the returned Id against BuyID.
                    PGIAPManager.sharedInstance.BuyItemTrigger(giftData.BuyID, CallbackBuyGiftSuccess, CallbackBuyFailed);
                });
            }
        }
        return Temp;    
    }
    #endregion

    #region 角色武器超值礼包
    public Transform ShowJUESE(GiftData giftData, Transform CHAOZHI = null, Action _sucessCallback = null, Action _closeCallback = null)
    {
        this.sucessCallback = _sucessCallback;
        this.closeCallback = _closeCallback;
        bool isDialog = false;

        WeaponData WeaponData = DataManager.Weapons.GetObject(giftData.Gift1ExtraData);

        HeroData HeroData = DataManager.Heroes.GetObject(giftData.Gift2ExtraData);

        // Weapon and hero names are written into the passed GiftData, so ChaoZhiGift.Show below
        // displays them.
        giftData.Gift1Text = WeaponData.Name;
        giftData.Gift2Text = HeroData.Name;

        if (CHAOZHI == null)
        {
            CHAOZHI = Show("CHAOZHI");
            isDialog = true;
        }
        ChaoZhiGift chaoZhiGift = CHAOZHI.GetComponent<ChaoZhiGift>();
        // isDialog must be set before Show, since ChaoZhiGift reads it while building the view.
        chaoZhiGift.isDialog = isDialog;
        chaoZhiGift.Show(giftData);
        for (int i = 0; i < CHAOZHI.childCount; i++)
        {
            GameObject Object = CHAOZHI.GetChild(i).gameObject;
            if (Object.name.Equals("Ok"))
            {
                if (!isDialog && Object.GetComponentInChildren<UILabel>() != null)
                {
                    Object.GetComponentInChildren<UILabel>().text = GlobalText.GouMai;
                }
                List<EventDelegate> ClickCallback = Object.GetComponent<UIButton>().onClick;
                ClickCallback.Clear();
                EventDelegate.Add(ClickCallback, () =>
                {
                    CollectInfoManager.Click_GiftIAP(giftData.TalkingDataID);
                    PGIAPManager.sharedInstance.BuyItemTrigger(giftData.BuyID, CallbackBuyGiftSuccess, CallbackBuyFailed);
                });
            }
            else if (Object.name.Equals("Text5"))
            {
                if (!isDialog)
                {
                    Object.GetComponent<UILabel>().color = GlobalText.TipColor;
                }
            }
        }
        return CHAOZHI;
    }
    #endregion

    public void GiftBuyEvent(GiftData giftData, Action _sucessCallback = null, Action _closeCallback = null)
    {
        this.sucessCallback = _sucessCallback;
        this.closeCallback = _closeCallback;

        // Only Type 2 gifts start a store purchase here. For any other type, the callbacks are
        // stored and nothing else happens.
        if (giftData.Type == 2)
        {
            CollectInfoManager.Click_GiftIAP(giftData.TalkingDataID);
            PGIAPManager.sharedInstance.BuyItemTrigger(giftData.BuyID, CallbackBuyGiftSuccess, CallbackBuyFailed);
        }
    }

    void RefreshUI(GiftData _giftData = null)
    {
        // With null, as after a plain gem pack purchase, only the currency and button refreshes at
        // the end run.
        if (_giftData != null)
        {
            switch (_giftData.Type)
            {
                // Type 1 records the purchase, runs a pending main-menu exit and hides the
                // beginner entries in both menus.
                case 1:
                    GameRunningData.Instance.LuckyGiftIsBuy = true;
                    if (MainmenuUIControler.m_pIns != null)
                    {
                        if (MainmenuUIControler.m_pIns.ExitFlag)
                        {
                            MainmenuUIControler.m_pIns.Invoke_Exit();
                        }
                        MainmenuUIControler.m_pIns.m_Beginner.Show(false);
                    }

                    if (GameUIControler.m_pIns != null)
                    {
                        GameUIControler.m_pIns.m_Beginner.Show(false);
                        GameUIControler.m_pIns.m_BattleIcon.Init();
                    }
                    break;
                case 2:
                    if (GiftUIControler.m_pIns != null)
                    {
                        // Invoke finds the method by name two seconds later, so renaming Refresh
                        // on GiftUIControler breaks this silently.
                        GiftUIControler.m_pIns.Invoke("Refresh", 2f);
                    }
                    if (ShopUIControler.m_pIns != null)
                    {
                        ShopUIControler.m_pIns.m_PanelWeapon.InitWeaponFlag = false;
                        if (ShopUIControler.m_pIns.m_PanelHero.gameObject.activeSelf)
                        {
                            // If the hero panel is visible and its InitCharacterFlag is set, it is
                            // rebuilt now; otherwise the rebuild is delayed by two seconds. A
                            // hidden panel only gets its flag cleared, so it rebuilds the next
                            // time it initialises.
                            if (ShopUIControler.m_pIns.m_PanelHero.InitCharacterFlag)
                            {
                                RefreshShopUIDelay();
                            }
                            else
                            {
                                Invoke("RefreshShopUIDelay", 2f);
                            }
                        }
                        else 
                        {
                            ShopUIControler.m_pIns.m_PanelHero.InitCharacterFlag = false;
                        }
                    }
                    break;
                case 3:
                    if (GiftUIControler.m_pIns != null)
                    {
                        GiftUIControler.m_pIns.Invoke("Refresh", 2f);
                    }
                    break;
                //商店页面 --- 商品礼包 武器
                case 4:
                    if(ShopUIControler.m_pIns!=null)
                    {
                        ShopUIControler.m_pIns.m_PanelWeapon.InitWeaponFlag = false;
                        if (ShopUIControler.m_pIns.m_PanelWeapon.gameObject.activeSelf)
                        {
                            ShopUIControler.m_pIns.m_PanelWeapon.Init();
                        }
                    }
                    break;
                case 5:
                    if (MapUIControler.m_pIns != null)
                    {
                        MapUIControler.m_pIns.RefreshTJLSize();
                    }
                    break;
                // Type 6, and any type not listed, changes nothing specific; the common refreshes
                // below still run.
                case 6:
                    break;
                case 7:
                    // Type 7 only acts inside a battle: it resurrects the player and, when gift 1
                    // is a weapon (type 7), equips it.
                    if (BattleScene.Instance != null)
                    {
                        BattleScene.Instance.CallbackBuyRseurrectionSuccess(null);
                        //如果复活礼包中包含武器，则自动装备
                        if (_giftData.Gift1Type==7)
                        {
                            Util.EquipWeaponInBattle(_giftData.Gift1ExtraData);
                        }
                    }
                    break;
                case 9:
                    // Types 9 and 10 save a "Receive" marker under their own key.
                    GameRunningData.SaveData("Summer", "Receive");
                    if (GiftUIControler.m_pIns != null)
                    {
                        GiftUIControler.m_pIns.Invoke("Refresh", 2f);
                    }
                    break;
                case 10:
                    GameRunningData.SaveData("Weekend", "Receive");
                  
                    break;
            }
        }
        // These refreshes run for every call, whichever controllers exist in the current scene;
        // the battle block also uses BattleUIController.Instance.
        if (BattleScene.Instance != null)
        {
            BattleScene.Instance.AddGoldAndGem(0, 0);
            BattleUIController.Instance.Medical_BuyItem.RefreshUI();
            BattleUIController.Instance.Grenades_BuyItem.RefreshUI();
        }
        if (GameUIControler.m_pIns != null)
        {
            GameUIControler.m_pIns.RefreshGoldAndGem();
            GameUIControler.m_pIns.RefreshGiftButton();
            Broadcast.BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_DAOJU.ToString());
        }

        if (ShopUIControler.m_pIns != null)
        {
            ShopUIControler.m_pIns.RefreshGoldAndGem();
        }
        if (MainmenuUIControler.m_pIns != null) 
        {
            MainmenuUIControler.m_pIns.RefreshGiftButton();
        }
    }

    /// <summary>
    /// Called directly and also through Invoke by its name string, so its name must stay as it is.
    /// It clears the flag and rebuilds the hero panel.
    /// </summary>
    void RefreshShopUIDelay()
    {
        //当购买武器时，如果经过了两秒钟还没有收到回调，我们就在面板上刷新角色界面
        ShopUIControler.m_pIns.m_PanelHero.InitCharacterFlag = false;
        ShopUIControler.m_pIns.m_PanelHero.Init();
    }

    void OnCanBuyGift(GiftData _giftData)
    {
        // The affordability check is repeated because this method also runs from buyCallback after
        // a gem purchase. If the check fails, nothing changes.
        if (Util.CanBuy(0, _giftData.PriceGem))
        {
            // Gems are deducted before granting; for example, 500 gems and a price of 300 leave
            // 200.
            GameRunningData.Instance.GemSize -= _giftData.PriceGem;
            // Copied before OnCloseClick clears the field. Unlike the store path, closeCallback is
            // left set here, so both the close and the success callbacks run.
            Action tempSucessCallback = sucessCallback;
            OnCloseClick();
            GetGiftSuccess(_giftData);
            if (tempSucessCallback != null)
            {
                tempSucessCallback();
            }
        }
    }

    void GetGiftSuccess(GiftData _giftData)
    {
        // The finish is reported before any items are granted.
        CollectInfoManager.Finish_GiftIAP(_giftData.TalkingDataID);
        Util.GetItem((Item_Type)_giftData.Gift1Type, _giftData.Gift1ExtraData, _giftData.Gift1Amount, true);
        Util.GetItem((Item_Type)_giftData.Gift2Type, _giftData.Gift2ExtraData, _giftData.Gift2Amount, true);
        // Gifts 3 to 5 always pass 0 as extra data; only gifts 1 and 2 use their ExtraData values.
        Util.GetItem((Item_Type)_giftData.Gift3Type, 0, _giftData.Gift3Amount, true);
        Util.GetItem((Item_Type)_giftData.Gift4Type, 0, _giftData.Gift4Amount, true);
        Util.GetItem((Item_Type)_giftData.Gift5Type, 0, _giftData.Gift5Amount, true);
       
        RefreshUI(_giftData);
    }

    void CallbackBuyGiftSuccess(BuyData _item)
    {
        //特殊处理 不然只能通过ID来拿一个礼包 仿写了DataManager 的 GetBuyDataByID
        GiftData temp = null;
        // Ids 9 and 23 are resolved with the same choices as ShowXINSHOU and ShowFUHUO, because
        // BuyID matching alone would return just one gift.
        if (_item.Id == 9) 
        {
            if(_item.MobileType == 100)
            {
                temp = DataManager.GiftDatas.GetObject(20);
            }
            else
            {
                temp = DataManager.GiftDatas.GetObject(1);
            }
        }
        else if (_item.Id == 23) 
        {
            if (!Util.IsHaveWeapon(DataManager.GiftDatas.GetObject(21).Gift1ExtraData))
            {
                temp = DataManager.GiftDatas.GetObject(21);
            }
            else
            {
                temp = DataManager.GiftDatas.GetObject(7);
            }
        }
        else
        {
            // For all other Ids, the first gift whose BuyID matches wins.
            foreach (var item in DataManager.GiftDatas.Objects)
            {
                if (_item.Id == item.BuyID)
                {
                    temp = item;
                    break;
                }
            }
        }
        
        // With no matching gift, the popup stays open and the callbacks are kept.
        if (temp == null)
        {
            return;
        }
        
        // closeCallback is cleared so OnCloseClick does not run it; only the success callback
        // fires after a store purchase.
        closeCallback = null;
        Action tempSucessCallback = sucessCallback;
        OnCloseClick();
        GetGiftSuccess(temp);
        if (tempSucessCallback != null)
        {
            tempSucessCallback();
        }
    }

    void CallbackBuyGoldGemSuccess(BuyData _buyData)
    {
        if (_buyData != null) 
        {
            // The gems and gold in the pack are credited before the pending gift retry, so
            // OnCanBuyGift sees the new balance.
            Util.GetItem(Item_Type.Gem, 0, _buyData.Gem, true);
            Util.GetItem(Item_Type.Gold, 0, _buyData.Gold, true);
        }
        // With a pending gift, the retry runs and the field is then cleared; without one, only the
        // currency displays are refreshed.
        if (buyCallback != null)
        {
            buyCallback();
            buyCallback = null;
        }
        else
        {
            RefreshUI(null);
        }
        Debug.Log("CallbackBuyGoldGemSuccess:" + _buyData);
    }

    void CallbackBuyFailed(BuyData _item)
    {
        Debug.Log("CallbackBuyFailed:" + _item.ToString());
        // A failure dialog is shown while the popup stays open, and a pending main-menu exit is
        // then carried out.
        DialogUIControl.Instance.ShowBuyFail(GlobalText.Purchase_Fail,GlobalText.Please_Try_Again);
        if (MainmenuUIControler.m_pIns != null && MainmenuUIControler.m_pIns.ExitFlag)
        {
            MainmenuUIControler.m_pIns.Invoke_Exit();
        }
    }
}
