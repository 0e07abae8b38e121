/*
 * Fire button that forwards press and release to InputAxisButton and swaps its sprite. When a
 * RollButton is linked, presses during its cooldown are ignored entirely.
 */
using UnityEngine;

/// <summary>
/// Virtual joystick button for normall gun.
/// </summary>
public class FireButton : InputAxisButton {

    public Sprite PressSprite;
    public Sprite ReleaseSprite;
    
    public RollButton rollButton;       
    public override void Press()
    {
        if (rollButton != null)
        {
            if (!rollButton.IsCanRoll())
            {
                return;
            }
        }
        base.Press();
        GetComponent<UI2DSprite>().nextSprite = PressSprite;
    }
    
    public override void Release()
    {
        base.Release();
        GetComponent<UI2DSprite>().nextSprite = ReleaseSprite;
    }    
}
