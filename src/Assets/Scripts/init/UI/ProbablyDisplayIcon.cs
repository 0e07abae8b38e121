/*
 * Controls a main-menu gift or feature icon chosen by giftID. Init decides whether the icon is
 * visible, Invoke_OnClick opens the matching gift window, and Update refreshes a countdown once
 * per second, hiding the icon when time runs out.
 */
using UnityEngine;

public class ProbablyDisplayIcon : MonoBehaviour
{
    public string giftID;
    public UILabel timeCount;
    private float timeTemp;

    /// <summary>
    /// Chooses visibility from giftID and applies it through Show. An empty or unrecognised giftID
    /// leaves the icon hidden. Callers also get the result as the return value.
    /// </summary>
    public bool Init()
    {
        bool show=false;
        if (string.IsNullOrEmpty(giftID))
        {
            show = false;
        }
        else if (giftID.Equals("Weekend"))
        {
            // Shown only when WeekendDeclaration is 1 and the value stored under "Weekend" still
            // equals the fallback passed to LoadData.
            show = (PGIAPManager.sharedInstance.WeekendDeclaration == 1 && GameRunningData.LoadData("Weekend", string.Empty).Equals(string.Empty));
        }
        else if (giftID.Equals("Beginner"))
        {
            show = (!GameRunningData.Instance.LuckyGiftIsBuy);
        }
        else if (giftID.Equals("DHJL"))
        {
            show = true;
        }
        else if(giftID.Equals("ExitButton"))
        {
            // Hidden only when MobileType is exactly 100.
            show = PGIAPManager.sharedInstance.MobileType != 100;
        }
        else if (giftID.Equals("Summer"))
        {
            show = GameRunningData.LoadData("Summer", string.Empty).Equals(string.Empty);
        }
        else if (giftID.Equals("Battle_Gift"))
        {
            show = true;
        }
        Show(show);
        return show;
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }

    #region 本脚本只用于首页按钮图标。
    public void Invoke_OnClick()
    {
        if (giftID.Equals("Weekend"))
        {
            GiftUIControl.Instance.ShowZHOUMO();
        }
        else if (giftID.Equals("Beginner"))
        {
            // Before opening the Beginner gift, the main menu's ExitFlag is cleared when that menu
            // exists.
            if (MainmenuUIControler.m_pIns != null)
            {
                MainmenuUIControler.m_pIns.ExitFlag = false;
            }
            GiftUIControl.Instance.ShowXINSHOU ();
        }
        else if (giftID.Equals("Summer"))
        {
            GiftUIControl.Instance.ShowSHUJIA();
        }
        else if (giftID.Equals("Battle_Gift"))
        {
            GiftUIControl.Instance.ShowDAOJV();
        }
    }
    #endregion

    /// <summary>
    /// Icons without a timeCount label skip all timer work.
    /// </summary>
    void Update()
    {
        if (timeCount == null) return;
        // timeTemp starts at 0, so the first frame refreshes the label immediately. Each matching
        // branch then resets it to 1, which limits refreshes to about once per second.
        timeTemp -= RealTime.deltaTime;
        if (timeTemp < 0)
        {
            if (giftID.Equals("Weekend"))
            {
                timeTemp = 1;
                int time = GiftTimeCount.GetWeekendTime();
                timeCount.text = Util.ToTimeMinutes(time);
                // At zero or below, the label still gets its last text, and then the whole icon is
                // hidden.
                if (time <= 0)
                {
                    Show(false);
                }
            }
            if (giftID.Equals("Beginner"))
            {
                timeTemp = 1;
                int time = GiftTimeCount.GetBeginnerTime();
                timeCount.text = Util.ToTimeMinutes(time);
                if (time <= 0)
                {
                    Show(false);
                }
            }
            if (giftID.Equals("Battle_Gift"))
            {
                timeTemp = 1;
                int time = GiftTimeCount.GetBattleGiftTime();
                timeCount.text = Util.ToTimeMinutes(time);
                if (time <= 0)
                {
                    Show(false);
                }
            }
        }

    }
}
