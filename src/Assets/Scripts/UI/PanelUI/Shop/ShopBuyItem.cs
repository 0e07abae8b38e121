/*
 * Displays one shop purchase entry and handles its purchase. InitData fills and toggles the
 * entry's children from a BuyData record, and Click opens a purchase dialog using that stored
 * record and 360 setting, so InitData must run first. When the dialog completes, BuyCallback does
 * first-purchase handling and then runs the caller's optional callback. The
 * GameRunningData.Instance.UniquePayingUser flag decides which markers appear and whether the
 * extra gems and gold are granted.
 */
using UnityEngine;


public class ShopBuyItem : MonoBehaviour {

	public BuyData _buyData;

	private bool is360;

	private System.Action buyCallback;

	public void InitData(BuyData buyData, bool show360, System.Action _buyCallback = null) {
        buyCallback = _buyCallback;
		_buyData = buyData;
		is360 = show360;

		int goldValue = _buyData.Gold;
		int gemValue = _buyData.Gem;

		for (int i = 0; i < transform.childCount; i++)
        {
			GameObject child = transform.GetChild(i).gameObject;
			if(child.name.Equals("Gold")) {
				// A zero or negative amount hides the whole Gold block, so an entry with Gold 0
				// and Gem 50 shows only Gem.
				if(goldValue <= 0) {
					child.SetActive(false);
				} else {
					child.SetActive(true);
					Transform selectChild = child.transform.SetChildActive(_buyData.Name1);
					child.GetComponent<UILabel>().text = goldValue.ToString();

					selectChild.SetChildActive(GameRunningData.Instance.UniquePayingUser ? "flag" : string.Empty);
				}
			} else if(child.name.Equals("Gem")) {
				if(gemValue <= 0) {
					child.SetActive(false);
				} else {					
					child.SetActive(true);
					Transform selectChild = child.transform.SetChildActive(_buyData.Name1);
					child.GetComponent<UILabel>().text = gemValue.ToString();

					selectChild.SetChildActive(GameRunningData.Instance.UniquePayingUser ? "flag" : string.Empty);
				}
			} else if(child.name.Equals("Price")) {
                child.SetActive(true);
				child.GetComponent<UILabel>().text = string.Format(GlobalText.BuyPrice, _buyData.Price.ToString());
			} else if(child.name.Equals("AdFree")) {
				child.SetActive(false);
			} else if (child.name.Equals("Tip")) {
				child.SetActive(true);
				child.GetComponent<UILabel>().text = _buyData.ShowTip.ToString();
			}
             else if (child.name.Equals("360FlagGem")) {
                // Needs both the 360 mode and a positive bonus; with Gem360More 0 the label stays
                // hidden even when show360 is true.
                if (show360 && _buyData.Gem360More > 0)
                {
                    child.SetActive(true);
                    child.GetComponent<UILabel>().text = _buyData.Gem360More.ToString();
                }
                else
                {
                    child.SetActive(false);
                }
            }
            else if (child.name.Equals("360FlagGold"))
            {
                if (show360 && _buyData.Gold360More > 0)
                {
                    child.SetActive(true);
                    child.GetComponent<UILabel>().text = _buyData.Gold360More.ToString();
                }
                else
                {
                    child.SetActive(false);
                }
            }
            else if (child.name.Equals("DoubleFlag"))
            {
                // Visible only while the user has never paid.
                child.SetActive(!GameRunningData.Instance.UniquePayingUser);
			}
		}
	}

	public void Click() {
		DialogUIControl.Instance.ShowBuyGemsDialogNoXINSHOU(false, _buyData.Gold, _buyData.Gem, true, is360, () => {
			BuyCallback();
		});
	}

	private void BuyCallback() {
		// Only the first purchase sets and saves the flag; on later purchases this whole block is
		// skipped.
		if(!GameRunningData.Instance.UniquePayingUser) {
			GameRunningData.Instance.UniquePayingUser = true;
			GameRunningData.Save();

			// Outside 360 mode, the first purchase grants the entry's Gem and Gold amounts through
			// Util.GetItem after the flag is saved.
			if(!is360) {
				Util.GetItem( Item_Type.Gem, 0, _buyData.Gem, true);
				Util.GetItem( Item_Type.Gold, 0, _buyData.Gold, true);
			}
			
		}

		// Runs after every completed purchase, whether or not it was the first.
		if(buyCallback != null) {
			buyCallback();
		}
	}
}
