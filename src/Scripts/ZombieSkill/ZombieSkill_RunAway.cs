/*
 * A skill that may cast only when no other living zombie lies inside its range box, measured from
 * the zombie's target.
 */
using UnityEngine;

public class ZombieSkill_RunAway : ZombieSkill
{
  public override bool CanCast()
  {
    if (base.CanCast())
    {
      Character[] characters = BattleScene.Instance.GetEnemies();
      foreach (Character character in characters)
      {
        if (character.Dying)
        {
          continue;
        }
        if (!(character is Zombie))
        {
          continue;
        }
        if (character == zombie)
        {
          continue;
        }
        // Uses the two-argument IsInRange, measuring from the target to each other zombie.
        if (IsInRange(zombie.target, character))
        {
          return false;
        }
      }
      return true;
    }
    return false;
  }
}
