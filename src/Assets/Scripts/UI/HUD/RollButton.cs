/*
 * Cooldown display for a button. StartRoll sets a cooldown, Update counts it down while shrinking
 * the mask fill and showing the elapsed percent, and IsCanRoll reports true once the countdown
 * reaches 0.
 */
using UnityEngine;

public class RollButton : MonoBehaviour {

    public Sprite roll;
    public Sprite sprint;

    public UI2DSprite rollButtonMask;   
    public UILabel percent;
    
    private float CoolDown;
    public float CoolDownTemp;

    void Awake()
    {
        // Starts ready with no mask, so IsCanRoll is true until StartRoll is called.
        rollButtonMask.fillAmount = 0;
        CoolDownTemp = 0;
        SetPercent();
    }

    public void ChangeToSprintButton(bool isSprint)
    {
        if (isSprint)
        {
            GetComponent<UI2DSprite>().sprite2D = sprint;
        }
        else
        {
            GetComponent<UI2DSprite>().sprite2D = roll;
        }
    }
    
    public void StartRoll(float rollCD)
    {
        CoolDown = rollCD;
        CoolDownTemp = CoolDown;
        SetPercent();
    }

    public bool IsCanRoll()
    {
        return CoolDownTemp <= 0;
    }

    void Update()
    {
        if (CoolDownTemp > 0)
        {
            CoolDownTemp -= Time.deltaTime;
            if (CoolDownTemp <= 0)
            {
                CoolDownTemp = 0;
            }
            // Mask fill is the remaining share: with CoolDown 5 and 2 s left, fill is 0.4.
            rollButtonMask.fillAmount = CoolDownTemp / CoolDown;
            SetPercent();
        }
    }

    private void SetPercent()
    {
        if (percent == null)
        {
            return;
        }
        if (CoolDownTemp <= 0)
        {
            percent.gameObject.SetActive(false);
            return;
        }
        percent.gameObject.SetActive(true);
        // Percent shows the elapsed share instead: the same 2 s of 5 gives (1 - 0.4) * 100 = 60%.
        percent.text = (int)((1f - CoolDownTemp / CoolDown) * 100) + "%";
    }
}
