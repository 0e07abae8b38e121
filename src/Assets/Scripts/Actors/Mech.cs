/*
 * Drives a mech character: Init loads its stats and both weapons from DataManager by id,
 * UpdateBehaviour moves it from the SimInput axes, and HandleFireButton spends a shared cooldown
 * and ammo. Its lifetime is held in BattleUIController's MechControl; once _existTime reaches
 * zero, the next UpdateBehaviour calls Die. Die runs once per spawn, since isExploded guards it
 * until Init clears it again, hands control back to the hero through MechControl and returns the
 * object to PoolManager under its prefab path.
 */
using UnityEngine;

/// <summary>
/// 机甲: 英雄召唤后由摇杆移动, 开火键用机枪(weapons[1]), 刀键发主炮(weapons[0]);
/// 存在时间用完或被打爆时爆炸, 变回英雄
/// </summary>
public class Mech : Character
{
    public Transform appearCenter;
    public bool isExploded;
    public BattleWeapon[] weapons;
    public float armor;
    [HideInInspector]
    public Weapon currWeapon;

    private MechData _mechData;
    private float _weaponCooldown;

    public override void Init(GameObjectPool pool)
    {
        _mechData = DataManager.Mechs.GetObject(id);
        // Max life is scaled by the battle's FightingBuff, e.g. 1000 with a buff of 0.2 gives
        // 1200.
        lifeMax = _mechData.LifeMax * (1f + BattleScene.Instance.FightingBuff);
        moveSpeed = _mechData.MoveSpeed;
        defenceType = _mechData.DefenceType;
        armor = _mechData.Armor;
        hitSound = _mechData.HurtSoundPath;
        dieSound = _mechData.DieSoundPath;

        MechWeaponData mainBattery = DataManager.MechWeapons.GetObject(_mechData.MainBatteryId);
        MechWeaponData fireGun = DataManager.MechWeapons.GetObject(_mechData.FireGunId);
        // Index 0 is the main battery and 1 the gun, the order HandleFireButton relies on; both
        // start full.
        weapons = new BattleWeapon[]
        {
            new BattleWeapon() { WeaponId = mainBattery.Id, Ammo = mainBattery.AmmoCapacity },
            new BattleWeapon() { WeaponId = fireGun.Id, Ammo = fireGun.AmmoCapacity }
        };
        AttachWeapon(fireGun);
        currWeapon = weaponMount.FindChild(fireGun.Id.ToString()).GetComponent<Weapon>();

        isExploded = false;
        _weaponCooldown = 0f;
        base.Init(pool);
    }

    protected override void UpdateBehaviour()
    {
        if (BattleUIController.Instance.mechControl._existTime <= 0)
        {
            Die();
            return;
        }
        _weaponCooldown -= Time.deltaTime;

        Vector3 direction = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
        bool isMoving = direction.sqrMagnitude > 0;
        // isMoving is taken before normalizing, and facing only follows the stick while Fire reads
        // 0.
        direction.Normalize();
        if (isMoving && SimInput.GetAxis("Fire") == 0)
        {
            UpdateFlipping(direction);
        }
        // Vertical speed is cut to 0.67 of horizontal, so a straight-up push moves 0.67 ×
        // ActualMoveSpeed per second.
        direction.y *= 0.67f;
        transform.position += Time.deltaTime * direction * ActualMoveSpeed;
        animator.SetBool("moving", isMoving);
    }

    /// <summary>
    /// fireAxis小于0机枪, 大于0主炮
    /// </summary>
    public void HandleFireButton(float fireAxis)
    {
        // The cooldown restarts before the ammo check, so a click on an empty weapon still blocks
        // both weapons for that weapon's Cooldown.
        if (fireAxis == 0f || _weaponCooldown > 0f || isExploded)
        {
            return;
        }
        BattleWeapon weapon = weapons[fireAxis < 0 ? 1 : 0];
        MechWeaponData data = DataManager.MechWeapons.GetObject(weapon.WeaponId);
        _weaponCooldown = data.Cooldown;
        if (data.AmmoCapacity > 0)
        {
            if (weapon.Ammo <= 0)
            {
                AudioManager.PlaySound(data.OutOfAmmoSoundPath);
                return;
            }
            weapon.Ammo--;
        }
        animator.SetTrigger("shootTrigger");
        if (fireAxis < 0)
        {
            currWeapon.Fire();
        }
        else
        {
            MainBattery.Shows(Flipped, weaponMount.position, data);
        }
        // The label always shows the main battery's ammo, whichever weapon fired.
        BattleUIController.Instance.mainBatteryCount.text = weapons[0].Ammo.ToString();
    }

    public override bool TakeDamage(float damage, int attackType = 0, bool ignoreArmor = false)
    {
        if (!ignoreArmor)
        {
            // Armour divides damage by 1 + 0.06 × armor: with armor 10, 100 damage loses 60 / 1.6
            // = 37.5 and becomes 62.5.
            damage -= ((damage * armor) * 0.06f) / (1.0f + (armor * 0.06f));
        }
        return base.TakeDamage(damage, attackType, ignoreArmor);
    }

    /// <summary>
    /// 报警: 存在时间快到了
    /// </summary>
    public void OnAlarm()
    {
        AudioManager.PlaySound(_mechData.AlarmSoundPath, 0.1f);
    }

    /// <summary>
    /// 爆炸并变回英雄
    /// </summary>
    public override void Die()
    {
        if (isExploded)
        {
            return;
        }
        isExploded = true;
        Dying = true;
        AudioManager.PlaySound(_mechData.DieSprintSoundPath, 0.1f);

        MechControl mechControl = BattleUIController.Instance.mechControl;
        mechControl._existTime = 0;
        mechControl.MechExplosion(transform);
        mechControl.ChangeToHero();
        mechControl.ChangeMechButton(false);
        PoolManager.Instance.ReturnResource(_mechData.PrefabPath, gameObject);
    }
}
