/*
 * Gives a Zombie a weapon and drives its shooting animation. InitData runs the base setup and then
 * LoadWeaponData. When applyData is set and the zombie record for id names a nonzero weapon id,
 * LoadWeaponData loads that weapon's data and passes it to AttachWeapon. AttachWeapon activates
 * the matching child under weaponMount and caches its Weapon component. OnFire raises the shooting
 * flag, which UpdateBehaviour copies to the animator each frame. While the flag is set, OnAttack
 * fires the weapon; otherwise it uses the base attack.
 */
using UnityEngine;

/// <summary>
/// 小兵类，拥有武器
/// </summary>
public class Soldier : Zombie
{
    public Weapon weapon;
    private WeaponData weaponData;

    protected bool _shooting = false;
    public bool shooting
    {
        get { return _shooting; }
        set { _shooting = value; }
    }

    public override void InitData()
    {
        base.InitData();
        LoadWeaponData();
    }

    /// <summary>
    /// 加载武器数据
    /// </summary>
    protected virtual void LoadWeaponData()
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
                weaponData = DataManager.Weapons.GetObject(weaponID);
                AttachWeapon(weaponData);
            }
        }
        // Runs whether or not applyData is set, so every Soldier gets isFaceLeft -1 after loading.
        isFaceLeft = -1;
    }

    protected override void UpdateBehaviour()
    {
        base.UpdateBehaviour();
        //攻击动画
        animator.SetBool("shooting", _shooting);
    }

    /// <summary>
    /// 装备武器
    /// </summary>
    /// <param name="weaponData"></param>
    public override void AttachWeapon(WeaponSimpleData weaponData)
    {
        base.AttachWeapon(weaponData);
        // The `as` cast gives null when only a WeaponSimpleData is passed, so weaponData can be
        // null even with a weapon attached; OnFire allows for this.
        this.weaponData = weaponData as WeaponData;
        //装备武器
        Transform weaponMount = TransformExtension.SetChildActive(this.weaponMount, weaponData.Id.ToString());
        animator.SetInteger("weaponType", weaponData.AnimType);
        weapon = weaponMount.GetComponent<Weapon>();
    }

    /// <summary>
    /// 开火
    /// </summary>
    public void OnFire()
    {
        animator.SetTrigger("shootTrigger");
        _shooting = true;

        // Fires at once unless the weapon data sets TriggerFireByAnimation. In that case this call
        // only starts the animation and sets _shooting, and the shot comes from OnAttack while
        // _shooting is set.
        if (weapon != null && (weaponData == null || !weaponData.TriggerFireByAnimation))
        {
            weapon.Fire();
        }
    }

    public override void OnAttack()
    {
        if (target == null)
        {
            return;
        }
        if (_shooting)
        {
            weapon.Fire();
        }
        else
        {
            base.OnAttack();
        }
    }
}
