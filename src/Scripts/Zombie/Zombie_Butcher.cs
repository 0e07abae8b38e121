/*
 * A zombie whose remains object, when the base returns one, gets ZombieBloodDamage copied into its
 * ButcherBoom component and plays the explosion sound.
 */
using UnityEngine;

public class Zombie_Butcher : Zombie
{
  public float ZombieBloodDamage = 0.02f;

  public override GameObject RemainsPrefab()
  {
    GameObject remains =  base.RemainsPrefab();
    if (remains != null)
    {
      ButcherBoom butcherBoom=remains.GetComponent<ButcherBoom>();
      if (butcherBoom !=null)
      {
        butcherBoom.GreenDamageScale = ZombieBloodDamage;
      }
      AudioManager.PlaySound(AudioManager.ExplosionFilePath);
      return remains;
    }
    return null;
  }
}
