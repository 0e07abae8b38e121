/*
 * Scales base weapon damage by the battle's FightingBuff, and by a further 0.7 when a Mech fights
 * in a gold quest.
 */
using UnityEngine;

public class Weapon_Mech : Weapon
{

    public override float DamageCorrection()
    {
        float bulletCorection = base.DamageCorrection();
        bulletCorection *= (1 + BattleScene.Instance.FightingBuff);
        if ((hero is Mech) && ((BattleScene.Instance.quest.objectives as QuestObjective_Gold) != null))
        {
            bulletCorection *= 0.7f;
        }
        return bulletCorection;
    }

}
