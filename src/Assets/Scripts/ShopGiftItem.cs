/*
 * Fills one gift entry in the shop from its GiftData: the gift's buy entry is looked up, then the
 * direct children named Gift, Price and Detail are shown and wired. Price routes clicks to
 * GiftUIControl.GiftBuyEvent, Detail opens the character view, and both pass buyCallback on.
 */
using System;
using UnityEngine;

public class ShopGiftItem : MonoBehaviour
{
    public BuyData _buyData;

    public void InitData(GiftData giftData,Action buyCallback=null)
    {
        _buyData = DataManager.GetBuyDataByID(giftData.BuyID);
        for (int i = 0; i < this.transform.childCount; i++)
        {
            GameObject childobj = this.transform.GetChild(i).gameObject;
            if (childobj.name.Equals("Gift"))
            {
                childobj.SetActive(true);
                childobj.transform.SetChildActive(giftData.Gift2ExtraData.ToString());
            }
            if (childobj.name.Equals("Price"))
            {
                childobj.SetActive(true);
                childobj.GetComponent<UILabel>().text = string.Format(GlobalText.BuyPrice, _buyData.Price.ToString());
                var evTmp = childobj.GetComponent<UIButton>().onClick;
                // The click list is cleared before adding, so an item reused with a new gift keeps
                // one handler bound to the latest gift data.
                evTmp.Clear();
                EventDelegate.Add(evTmp, delegate() { GiftUIControl.Instance.GiftBuyEvent(giftData,buyCallback); });
            }
            if (childobj.name.Equals("Detail"))
            {
                childobj.SetActive(true);
                var evTmp = childobj.GetComponent<UIButton>().onClick;
                evTmp.Clear();
                EventDelegate.Add(evTmp, delegate()
                {
                    // Detail clicks do nothing for gift types other than 2.
                    if (giftData.Type == 2)
                    {
                        GiftUIControl.Instance.ShowJUESE(giftData,null,buyCallback);
                    }
                });
            }
        }
    }
}
