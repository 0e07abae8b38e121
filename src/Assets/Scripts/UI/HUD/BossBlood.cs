/*
 * Divides a 0–1 life scale into lifeSplit stacked bars, showing the fill of the current bar and,
 * above one bar, how many remain.
 */
using UnityEngine;

/// <summary>
/// Boss血条: 血量分成lifeSplit管, 显示当前一管和剩余管数
/// </summary>
public class BossBlood : LifeBar
{
    public UILabel bossName;
    public UILabel lifeCount;
    private int _lifeSplit = 1;

    public void ShowBossBlood(int lifeSplit, string zombieName)
    {
        gameObject.SetActive(true);
        _lifeSplit = Mathf.Max(1, lifeSplit);
        bossName.text = zombieName;
        UpdateLifeBar(1f);
    }

    public override void UpdateLifeBar(float lifeScale)
    {
        float lifes = Mathf.Clamp(lifeScale, 0f, 1f) * _lifeSplit;
        int count = Mathf.CeilToInt(lifes);
        // Example: split 3 and scale 0.5 give 1.5 bars, count 2, fill 0.5 and label x2.
        base.UpdateLifeBar(count > 0 ? lifes - (count - 1) : 0f);
        lifeCount.text = count > 1 ? "x" + count : string.Empty;
    }
}
