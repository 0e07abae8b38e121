/*
 * On-screen joystick. While pressed, Update turns the touch or held screen position into a
 * direction from the joystick's centre and applies per-axis locks and dead zones. It limits that
 * direction to length 1, moves and rotates the knob to match, and writes x and y to SimInput.
 * Release zeroes the direction, the knob and both axes.
 */
using UnityEngine;

public class VirtualJoystick : MonoBehaviour {

    public GameObject cameraObject;
    public GameObject knob;
    public bool alwaysShowKnob;
    public Sprite PressSprite;
    public Sprite ReleaseSprite;
    public float knobMoveScale = 1f;

    private bool _isPressing;    
    private Vector3 _holdPosition;
    private Vector3 _dir;

    public string axisX = "Horizontal";
    public string axisY = "Vertical";
    
    public bool lockX;
    public bool lockY;

    public float deadX;
    public float deadY;

    private float _knobInitAngle;

    private UICamera.MouseOrTouch _touch;

    public bool IsPressing {
        get {return _isPressing; }
    }

    public Vector3 Dir {
        get {return _dir; }
    }

    void Start() {
        _knobInitAngle = knob.transform.localRotation.eulerAngles.z;
        Release();
    }

    void Update () {
        if (!_isPressing) {
            return;
        }

        // The tracked NGUI touch supplies the position each frame; without one, the value set by
        // SetHoldPosition is used.
        if (_touch != null) {
            _holdPosition = _touch.pos;
        }

        Vector3 position = cameraObject.camera.ScreenToWorldPoint(_holdPosition);
        // The world offset is multiplied by 4, so a quarter unit from the centre already reaches
        // full deflection.
        _dir = (position - this.transform.position) * 4f;
        _dir.z = 0f;

        // Dead zones are compared against the scaled value, before the length limit.
        if (lockX || Mathf.Abs(_dir.x) < deadX) {
            _dir.x = 0f;
        }
        if (lockY || Mathf.Abs(_dir.y) < deadY) {
            _dir.y = 0f;
        }

        // Example: an offset of (0.1, 0.3) becomes (0.4, 1.2), length about 1.26, normalized to
        // about (0.32, 0.95).
        if (_dir.magnitude > 1f) {
            _dir.Normalize();
        }

        knob.transform.localPosition = _dir * knobMoveScale;
        
        // The knob points along the direction, offset by its starting angle; a zero direction
        // gives Atan2 of 0, leaving the starting angle.
        float angle = Mathf.Atan2(_dir.y, _dir.x) * Mathf.Rad2Deg + _knobInitAngle;
        knob.transform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
        
        SimInput.SetAxis(axisX, _dir.x);
        SimInput.SetAxis(axisY, _dir.y);
    }

    public void SetHoldPosition(Vector3 value) {
        _holdPosition = value;
    }

    public void Hold() {
        _isPressing = true;
        GetComponent<UI2DSprite>().nextSprite = PressSprite;
        if (!alwaysShowKnob) {
            knob.SetActive(true);
        }
    }

    public void Release() {
        _isPressing = false;
        GetComponent<UI2DSprite>().nextSprite = ReleaseSprite;
        if (!alwaysShowKnob) { 
            knob.SetActive(false);
        }
        else
        {
            knob.transform.localPosition = Vector3.zero;
        }
        _dir = Vector3.zero;

        SimInput.SetAxis(axisX, 0f);
        SimInput.SetAxis(axisY, 0f);
    }

    void OnPress(bool isDown) {
        if (isDown) {
            this.Hold();
            this._touch = UICamera.currentTouch;
        } else {
            this.Release();
            this._touch = null;
        }
    }
}
