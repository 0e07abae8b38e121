/*
 * Shows currency amounts on a set of labels: either the player's current gold and gems, or a
 * PriceItem where zero amounts hide their label.
 */
using UnityEngine;


[System.Serializable]
public class PriceItem
{
    public int GoldSize;
    public int GemSize;
    public float Money;
    public PriceItem(int goldSize, int gemSize, float moneySize)
    {
        this.GoldSize = goldSize;
        this.GemSize = gemSize;
        this.Money = moneySize;
    }
}

public class PriceIcon : MonoBehaviour
{

    public UILabel goldLabel;
    public UILabel gemLabel;
    public UILabel moneyLabel;

    public void UpdatePrice()
    {
        goldLabel.text = GameRunningData.Instance.GoldSize.ToString();
        gemLabel.text = GameRunningData.Instance.GemSize.ToString();
    }



    /// <summary>
    /// Each label is visible only when its amount is above zero. moneyLabel is optional and is
    /// skipped when it is not assigned.
    /// </summary>
    public void UpdatePrice(PriceItem _price)
    {
        goldLabel.gameObject.SetActive(_price.GoldSize > 0);
        gemLabel.gameObject.SetActive(_price.GemSize > 0);
        goldLabel.text = _price.GoldSize.ToString();
        gemLabel.text = _price.GemSize.ToString();
        if (moneyLabel != null)
        {
            moneyLabel.gameObject.SetActive(_price.Money > 0);
            moneyLabel.text = _price.Money.ToString ();
        }
    }

    public void Hide()
    {
        transform.SetChildActive(string.Empty);
    }
}
