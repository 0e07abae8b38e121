/*
 * A skill for the Dr. Beauty boss hierarchy that, after its effects, shows a beaker colour
 * matching the chosen follow-up: green for spawn, red for burning, blue for frozen.
 */
using UnityEngine;
using System;

public class ZombieSkill_Mixed : ZombieSkill
{
  public Transform beakerBase;

  public override void InitData(int _zombieSkillID = -1)
  {
    base.InitData(_zombieSkillID);
    // The path is tied to that prefab's bone hierarchy.
    beakerBase = zombie.transform.Find("Pivot/Zombie_Dr-Beauty-BossAnim/RightArm/Forearm/RightHand/Beaker/beak");
  }

  public override void TakeEffects()
  {
    base.TakeEffects();
    // base.TakeEffects has already picked _NextZombieSkill. Any other id leaves the beaker
    // unchanged.
    if (_NextZombieSkill == null)
    {
      return;
    }
    if (_NextZombieSkill.id.Equals("spawn"))
    {
      beakerBase.SetChildActive("Zombie_Dr.Beauty_beaker_Green");
    } 
    else if (_NextZombieSkill.id.Equals("burning"))
    {
      beakerBase.SetChildActive("Zombie_Dr.Beauty_beaker_Red");
    }
    else if (_NextZombieSkill.id.Equals("frozen"))
    {
      beakerBase.SetChildActive("Zombie_Dr.Beauty_beaker_Blue");
    }
  }
}
