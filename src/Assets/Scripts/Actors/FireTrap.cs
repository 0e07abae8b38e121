/*
 * A trap that, once allowed to attack, hits at its normal damage from center every damageInterval
 * seconds, and can also strike from one of three fire-circle points with damage multiplied by
 * fireCircleScaleToFire. Each attack path first sets the shared _currDamageCenter, _damageToHero
 * and _damageToZombie fields and then calls the base OnAttack, which reads them.
 */
using UnityEngine;

public class FireTrap : Trap
{
    public Transform fireCirecle1;
    public Transform fireCirecle2;
    public Transform fireCirecle3;
    public float fireCircleScaleToFire = 3f;
    protected override void InitData()
    {
        // The trap's stats come from the zombie table by id. DefenceType 1 starts the "Fire"
        // animation and 0 starts "Fire1". Any other value sets no trigger.
        ZombieData zData = DataManager.Zombies.GetObject(id);
        if(zData.DefenceType == 1)
        {
            animator.SetTrigger("Fire");
        }
        else if(zData.DefenceType == 0)
        {
            animator.SetTrigger("Fire1");
        }
        base.InitData();
    }

    protected override void Update()
    {
        if (_canAttack)
        {
            // _damageInterval counts down only while _canAttack is set. When it reaches zero, the
            // trap attacks at normal damage and the countdown restarts from damageInterval.
            _damageInterval -= Time.deltaTime;
            if (_damageInterval <= 0)
            {
                OnAttack();
                _damageInterval = damageInterval;
            }
        }
    }

    public void OnFireAttack(int isFireCircle)
    {
        switch (isFireCircle)
        {
            case 1:
                _currDamageCenter = fireCirecle1;
                break;
            case 2:
                _currDamageCenter = fireCirecle2;
                break;
            case 3:
                _currDamageCenter = fireCirecle3;
                break;
            default:
                _currDamageCenter = center;
                _damageToHero = damageToHero;
                _damageToZombie = damageToZombie;
                break;
        }

        // Values 1 to 3 reset damage from the base values before scaling, so repeated circle hits
        // do not compound. With the default 3f, a damageToHero of 10 becomes 30.
        if(isFireCircle == 1 || isFireCircle == 2 || isFireCircle == 3)
        {
            _damageToHero = damageToHero;
            _damageToZombie = damageToZombie;
            _damageToHero *= fireCircleScaleToFire;
            _damageToZombie *= fireCircleScaleToFire;
        }
            

        base.OnAttack();
    }

    public override void OnAttack()
    {
        _damageToHero = damageToHero;
        _damageToZombie = damageToZombie;
        _currDamageCenter = center;
        base.OnAttack();
    }

    public override void OnCanAttack()
    {
        _canAttack = true;
        // Attacks once at once, so the first hit does not wait a full interval.
        OnAttack();

        AudioManager.PlaySound(AudioManager.FireFilePath);
    }

    public override void OnStopAttack()
    {
        base.OnStopAttack();
    }

    public override void OnDead()
    {
        base.OnDead();
    }
}
