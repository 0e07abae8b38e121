/*
 * Binds one GiftData record to a gift panel by walking the panel's direct children and filling
 * each one matched by its object name with the matching field. It also sets the gem shortfall tip
 * and the buy button texts, then returns its own transform so subclasses such as ChaoZhiGift can
 * post-process the same children. Nested objects and children with other names are left untouched.
 */
using UnityEngine;

public class Gift : MonoBehaviour
{
    public GiftData _giftData;
    public virtual Transform Show(GiftData _giftData)
    {
        // Stored on the component so later code on this panel can reach the gift shown.
        this._giftData = _giftData;
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject go = transform.GetChild(i).gameObject;
            //礼包名
            if (go.name.Equals("Gift1Text"))
            {
                go.GetComponent<UILabel>().text = _giftData.Gift1Text;
            }
            else if (go.name.Equals("Gift2Text"))
            {
                go.GetComponent<UILabel>().text = _giftData.Gift2Text;
            }
            else if (go.name.Equals("Gift3Text"))
            {
                go.GetComponent<UILabel>().text = _giftData.Gift3Text;
            }
            else if (go.name.Equals("Gift4Text"))
            {
                go.GetComponent<UILabel>().text = _giftData.Gift4Text;
            }
            else if (go.name.Equals("Gift5Text"))
            {
                go.GetComponent<UILabel>().text = _giftData.Gift5Text;
            }
            else if (go.name.Equals("Text1"))
            {
                go.GetComponent<UILabel>().text = _giftData.Text1.ToString();
            }
            else if (go.name.Equals("Text2"))
            {
                go.GetComponent<UILabel>().text = _giftData.Text2.ToString();
            }
            else if (go.name.Equals("Text3"))
            {
                go.GetComponent<UILabel>().text = _giftData.Text3.ToString();
            }
            else if (go.name.Equals("Text4"))
            {
                go.GetComponent<UILabel>().text = _giftData.Text4.ToString();
            }
            else if (go.name.Equals("Text4Show"))
            {
                go.transform.SetChildActive(_giftData.Text4.ToString());
            }

            else if (go.name.Equals("GemPrice"))
            {
                go.GetComponent<UILabel>().text = _giftData.PriceGem.ToString();
            }

            else if (go.name.Equals("Tips"))
            {
                // The tip stays empty when the player has enough gems; otherwise it names the buy
                // package from GetBuyDataByGoldOrGem for the gem price, with its price and gem
                // amount, in TipColor.
                if (GameRunningData.Instance.GemSize >= _giftData.PriceGem)
                {
                    go.GetComponent<UILabel>().text = string.Empty;
                }
                else
                {
                    BuyData buyData = Util.GetBuyDataByGoldOrGem(0, _giftData.PriceGem);
                    go.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Gems, buyData.Price, buyData.Gem);
                    go.GetComponent<UILabel>().color = GlobalText.TipColor;
                }
            }
            else if (go.name.Equals("CloseButton"))
            {
                IOSBuyButton iOBtn = go.GetComponent<IOSBuyButton>();
                if (iOBtn != null)
                {
                    // The close button is given null-free empty texts rather than a price.
                    iOBtn.Show(string.Empty, string.Empty);
                }
            }
            else if (go.name.Equals("Ok"))
            {
                // With a BuyID above 0 the button shows the real-money price and the buy text.
                // Without one it shows no price, and the claim text only when GemSize covers
                // PriceGem; otherwise the buy text stays.
                string tips = GlobalText.LijiGouMai;
                string price = null;
                if (_giftData.BuyID > 0)
                {
                    BuyData buyData = DataManager.GetBuyDataByID(_giftData.BuyID);
                    price = string.Format(GlobalText.BuyPrice, buyData.Price);
                }
                else if (GameRunningData.Instance.GemSize >= _giftData.PriceGem)
                {
                    tips = GlobalText.LijiLingqu;
                }

                if (go.GetComponent<IOSBuyButton>() != null)
                {
                    go.GetComponent<IOSBuyButton>().Show(price, tips);
                }
            }

        }

        return this.transform;

    }

}
