/*
 * An exploding zombie that hides its life bar when a skill starts and, if not dying once the skill
 * ends, raises a Kill event for itself.
 */
using UnityEngine;

public class Zombie_Nurse_Explosion : Zombie
{
  public override void OnCastSkill(ZombieSkill skill)
  {
    base.OnCastSkill(skill);
    if (lifeBar != null)
    {
      lifeBar.HideBlood();
    }
  }

  public override void OnFinishSkill()
  {
    base.OnFinishSkill();
    if (!Dying)
    {
      BattleScene.Instance.EventBus.listeners.Invoke(EventBus.EventType.Kill, this);
    }
  }
}
