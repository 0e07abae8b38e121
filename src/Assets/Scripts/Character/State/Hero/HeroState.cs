/*
 * Hero states numbered from 1000; zombie skills skip Rolling and DaoSkill heroes.
 */
using UnityEngine;

public enum HeroState
{
  Other = 1000,
  KnockBacking = 1001,
  Appearing = 1002,
  Rolling = 1003,
  DaoSkill = 1004,
  AutoAttack = 1005,

}
