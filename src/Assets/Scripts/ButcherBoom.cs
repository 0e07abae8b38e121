/*
 * Adds a rectangular area hit to a ZombieBlood. OnAttack damages the hero by GreenDamageScale
 * times the hero's lifeMax when the hero is within attackRangeX and attackRangeY of this object on
 * both axes. It does nothing once the battle is complete or when there is no hero.
 */
using UnityEngine;

public class ButcherBoom : ZombieBlood
{
    public float GreenDamageScale;

    public float attackRangeX;
    public float attackRangeY;

    public void OnAttack()
    {
        if (BattleScene.Instance.isComplete)
        {
            return;
        }
        if (BattleScene.Instance.hero == null)
        {
            return;
        }
        var deltaDistance = BattleScene.Instance.hero.transform.position - this.transform.position;
        // For example, with ranges 1 and 0.5, a hero 0.8 right and 0.6 up is missed, because the
        // vertical gap is too large.
        if (Mathf.Abs(deltaDistance.x) <= attackRangeX && Mathf.Abs(deltaDistance.y) <= attackRangeY)
        {
            BattleScene.Instance.hero.TakeDamageByScale(GreenDamageScale);
        }
    }
}
