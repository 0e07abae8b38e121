/*
 * Mech variant of Soldier. Its LoadWeaponData only looks up MechWeaponData and does not call
 * AttachWeapon, and it sets isFaceLeft to 1. While _shooting is set, OnAttack fires the main
 * battery from the weapon mount's position instead of a Weapon component.
 */
using UnityEngine;

/// <summary>
/// 机甲
/// </summary>
public class Soldier_Mech : Soldier
{
    private MechWeaponData mechWeaponData;

    protected override void LoadWeaponData()
    {
        if (applyData)
        {
            ZombieData data = DataManager.Zombies.GetObject(id);
            if (data == null)
            {
                throw new UnityException("Can't find zombie data by id:" + id);
            }
            int weaponID = data.WeaponId;
            if(weaponID != 0)
            {
                mechWeaponData = DataManager.MechWeapons.GetObject(weaponID);
            }
        }
        isFaceLeft = 1;
    }

    public void MainBatteryFire()
    {
        // mechWeaponData stays null when the zombie record has weapon id 0 or applyData is off.
        MainBattery_Zombie.Show(Flipped, weaponMount.transform.position, mechWeaponData);
    }

    public override void OnAttack()
    {
        if (target == null)
        {
            return;
        }
        if (_shooting)
        {
            MainBatteryFire();
        }
        else
        {
            base.OnAttack();
        }
    }
}
