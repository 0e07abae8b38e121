/*
 * Shows either the iOS or the Android version of a buy button and returns the one made active. The
 * iOS version is used only when MobileType is 100 and iosText is not empty; otherwise androidText
 * is written to every label under the Android object.
 */
using UnityEngine;

public class IOSBuyButton : MonoBehaviour {

    public GameObject ios;
    public GameObject android;

    public GameObject Show(string iosText,string androidText)
    {
        if (PGIAPManager.sharedInstance.MobileType != 100 || string.IsNullOrEmpty(iosText))
        {
            ios.SetActive(false);
            android.SetActive(true);
            UILabel[] uilabels = android.GetComponentsInChildren<UILabel>();
            if (uilabels != null)
            {
                foreach (UILabel u in uilabels)
                {
                    u.text = androidText;
                }
            }
            return android;
        }
        else
        {
            ios.SetActive(true);
            android.SetActive(false);
            if (ios.GetComponentInChildren<UILabel>() != null)
            {
                // Only the first UILabel under the iOS object gets the text.
                ios.GetComponentInChildren<UILabel>().text = iosText;
            }
            return ios;
            
        }
    }
}
