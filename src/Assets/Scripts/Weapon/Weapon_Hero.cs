/*
 * Sets up a hero weapon's visuals and damage by level. updateUI picks firePos and shows the level1
 * and level2 objects above levels 10 and 20. DamageCorrection scales the base damage by the zombie
 * level scale, the battle buff and the favorite-weapon bonus.
 */
using UnityEngine;

public class Weapon_Hero : Weapon
{
    public GameObject[] level1;
    public GameObject[] level2;
	
	public Transform[] firePoses;

    public override void updateUI(WeaponSimpleData weaponData)
    {
        int level = Util.GetLevel(weaponData.Id);
		if(firePoses!=null&&firePoses.Length>0){
			if(level<=10){
            	firePos = firePoses[0];
			}else if(level>10&&level<=20){
				// With only one fire point, levels 11 to 20 keep the current firePos.
				if(firePoses.Length>1){
					firePos = firePoses[1];
				}
			}else if(level>20){
				firePos = firePoses[firePoses.Length-1];
			}
		}
        foreach (GameObject s in level1)
            s.SetActive(level > 10);

        foreach (GameObject s in level2)
            s.SetActive(level > 20);

        base.updateUI(weaponData);
    }

    public override float DamageCorrection()
    {
        float w_buff = base.DamageCorrection();

        if (hero is Zombie)
        {
            Zombie h = (hero as Zombie);
            // A Zombie holder skips the battle buff and the bonus.
            return w_buff * h.LevelDamageScale;
        }

        w_buff *= (1 + BattleScene.Instance.FightingBuff);

        if (!string.IsNullOrEmpty(weaponData.BulletPrefab))
        {//远程
        }
        else if (Util.GetOriginalID(weaponData.Id) == (hero as Hero).favoriteWeapon)
        {
            // E.g. 100 with a weaponBuff of 0.2 becomes 120; ranged weapons get no bonus.
            w_buff += w_buff * (hero as Hero).weaponBuff;
        }
        return w_buff;
    }
}
