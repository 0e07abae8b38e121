/*
 * AddCombo restarts the keepTime countdown and recolours the label. Update counts down only after
 * a hit, and at zero it clears the count and hides the label.
 */
using UnityEngine;

/// <summary>
/// 连击计数: 每次命中加一, keepTime秒内没有新的命中则清零
/// </summary>
public class Combo : MonoBehaviour
{
    public UILabel comboLabel;
    public float keepTime = 2f;
    public int _comboCounter;
    private float _keepTimeTemp;

    void Start()
    {
        comboLabel.gameObject.SetActive(false);
    }

    public void AddCombo()
    {
        _comboCounter++;
        _keepTimeTemp = keepTime;

        comboLabel.gameObject.SetActive(true);
        comboLabel.text = _comboCounter.ToString();
        // The colour steps every 50 hits and stops at the last entry: 0–49 use index 0, 50–99 use
        // index 1, and so on. Both gradient arrays are read at the same index.
        int colorIndex = Mathf.Min(_comboCounter / 50, GlobalText.ComboTopColor.Length - 1);
        comboLabel.gradientTop = GlobalText.ComboTopColor[colorIndex];
        comboLabel.gradientBottom = GlobalText.ComboBottomColor[colorIndex];
    }

    void Update()
    {
        if (_keepTimeTemp <= 0)
        {
            return;
        }
        _keepTimeTemp -= Time.deltaTime;
        if (_keepTimeTemp <= 0)
        {
            _comboCounter = 0;
            comboLabel.gameObject.SetActive(false);
        }
    }
}
