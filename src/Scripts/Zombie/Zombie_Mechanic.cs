/*
 * Zombie subclass with no overrides; it behaves exactly as the base Zombie.
 */
using UnityEngine;

public class Zombie_Mechanic : Zombie
{
}
