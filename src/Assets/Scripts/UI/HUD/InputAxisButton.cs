/*
 * On-screen button that writes into SimInput. In buttonMode it sets a named button true or false;
 * otherwise it sets an axis to value while held and to 0 on release. NGUI's OnPress drives Press
 * and Release.
 */
using UnityEngine;

public class InputAxisButton : MonoBehaviour {
    public string axisName;

    public bool buttonMode;
    private bool _isButtonDown = false;
    private Touch? touch;

    public float value = 1f;
    
    public void SetTouch(Touch touch) {
        this.touch = touch;
    }

    void OnEnable()
    {
        // Releases a button that was still down when the object was disabled, so the simulated
        // input is not stuck on.
        if (_isButtonDown)
        {
            Release();
        }
    }

    void Update() {
        // Each frame a button that is not held writes false again, keeping SimInput from holding a
        // stale true.
        if (buttonMode && !_isButtonDown) {
            Release();
        }

        if (touch != null) {
            if (touch.Value.phase == TouchPhase.Ended) {
                touch = null;
                Release();
            }
        }
    }

    public virtual void Press()
    {
        _isButtonDown = true;

        if (buttonMode)
        {
            SimInput.SetButton(axisName, true);
        }
        else
        {
            SimInput.SetAxis(axisName, value);
        }
    }

    public virtual void Release()
    {
        _isButtonDown = false;

        if (buttonMode)
        {
            SimInput.SetButton(axisName, false);
        }
        else
        {
            SimInput.SetAxis(axisName, 0f);
        }
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            Press();    
        }
        else
        {
            Release();
        }
    }
}
