/*
 * ZombieSkill subclass with no overrides; it casts exactly like the base skill.
 */
using UnityEngine;

public class ZombieSkill_Fury : ZombieSkill
{
}
