/*
 * Serializable pair of a follow-up ZombieSkill and its probability field.
 */
using System;

//连招技能: 当前技能生效后按概率接的下一个技能
[Serializable]
public class ComboZombieSkill
{
  public float _Probability;
  public ZombieSkill _zombieSkill;
}
