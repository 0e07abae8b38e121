/*
 * Turns a dagger hit on a character into damage, combo, break points, a hit effect, freeze and
 * knockback. The first ColliderAttack maps a hit number from 1 upward to per-hit multipliers in
 * DaoDamage, breakTime and Knockback, and picks the matching entry from a comma-separated hit
 * effect. The second ColliderAttack applies them to the target. updateUI reloads Knockback from
 * the weapon data.
 */
using UnityEngine;
using System;

public class Weapon_Dagger : Weapon_Hero
{

    /// <summary>
    /// Indexed by the same hit number as DaoDamage; updateUI replaces it, so its length comes from
    /// the data.
    /// </summary>
    public float[] Knockback = new float[6];
    public float[] DaoDamage = new float[] { 1f, 1f, 1f, 1f, 0.5f, 2 };
    public int[] breakTime = new int[] { 1, 1, 1, 1, 1, 4 };

    public override void updateUI(WeaponSimpleData weaponData)
    {
        base.updateUI(weaponData);
        Knockback = Util.GetFloatArrayFromString(weaponData.Knockback, ',');
    }

    public void ColliderAttack(Character c, int which)
    {
        if (c != null)
        {
            if (c.Dying) return;
            if (c.CompareTag("Fence")) return;
            float _DaoDamage = 0;
            int _breakTime = 0;
            float _Knockback = 0;
            // Hit numbers run from 1 to DaoDamage's length; e.g. which 5 gives half damage and 1
            // break point.
            if (which < 1 || which > DaoDamage.Length)
            {
                return;
            }
            _DaoDamage = DaoDamage[which - 1];
            _breakTime = breakTime[which - 1];
            _Knockback = Knockback[which - 1];

            string hit = string.Empty;
            if (c is Zombie)
            {
               hit = (c as Zombie).hitEffect;
               if (string.IsNullOrEmpty(hit))
               {
                   hit = weaponData.HitEffectPrefab;
               }
            }
            // A comma list holds one effect per hit number; e.g. "a,b" with which 2 uses b, and
            // which 3 falls back to a.
            if (!string.IsNullOrEmpty(hit) && hit.Contains(","))
            {
                string[] hits = Util.GetStringArrayFromString(hit, ',');

                try
                {
                    hit = Util.GetStringArrayFromString(hit, ',')[which - 1];
                }
                catch (Exception)
                {
                    hit = hits[0];
                }
            }
            ColliderAttack(c, _DaoDamage, _breakTime, _Knockback, hit);
        }
    }

    public void ColliderAttack(Character c,float _DaoDamage,int _breakTime,float _Knockback,string hit)
    {
        // Corrected weapon damage times the hit multiplier and the battle combo scale; e.g. 100
        // corrected, a multiplier of 2 and a combo scale of 1.2 give 240.
        float damage = DamageCorrection() * _DaoDamage;
        c.TakeDamage(damage * BattleScene.Instance.comboDamageScale, weaponData.AttackType);//第一个：傷害 第二个：武器攻击类型 
        BattleUIController.Instance.combo.AddCombo();
        if (c is Zombie)
            (c as Zombie).AddDaoBreakTime(_breakTime);

        AudioManager.PlaySound(weaponData.HitSoundPath, 0.1f);

        if (!string.IsNullOrEmpty(hit)&&c.hitEffectPos != null)
        {
            // Each effect is borrowed once per target, kept under hitEffectPos by name, and reused
            // on later hits.
            Transform trans = c.hitEffectPos.FindChild(hit);//取得c特效節點下的這個特效
            if (trans == null)//如果沒找到
            {
                trans = PoolManager.Instance.BorrowResource(@"Prefab/Weapons/HitEffect/" + hit).transform;
				trans.name=hit;
                c.hitEffectPos.AttachChild(trans);//放入特效節點
                trans.localPosition = Vector3.zero;
                trans.localRotation = Quaternion.identity;//歸零
            }
            // Mirrors the effect depending on which side of the hero the target stands and which
            // way it faces.
            if (((c.transform.position - hero.transform.position).x > 0).Equals(c.Flipped))//和hero面對面
            {
                trans.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                trans.localScale = Vector3.one;
            }
            // Switching it off and on restarts the effect on every hit.
            trans.gameObject.SetActive(false);
            trans.gameObject.SetActive(true);
        }
        c.Freeze(weaponData.FreezingTime);

        c.Knockback(_Knockback);

    }
}
