/*
 * Each Update moves the bullet, runs a box test against every candidate target, calls Hit on each
 * one inside, and then dies once anything was hit or the travelled distance passes maxDistance.
 * Hit deals damage, scaled by the battle's comboDamageScale on the hero side and counted toward
 * the combo and the hit counter. It also restarts a hit effect under the target's hitEffectPos and
 * applies freeze and knockback. Init clears _dying and the travelled distance for each reuse from
 * a pool.
 */
using UnityEngine;

/// <summary>
/// 子弹: 按moveSpeed(随自身旋转)飞行, 碰到对方角色的碰撞盒(外扩damageRange)时伤害范围内所有对方角色,
/// 飞过maxDistance或命中后回到池子. 英雄/机甲武器(_weapon)打僵尸, 其余打英雄
/// </summary>
public class Bullet : SceneObject
{
    public Vector2 moveSpeed;
    public int attackType;
    public string hitSound;
    public float damage;
    public float maxDistance;
    public float FreezingTime;
    public float Knockback;
    public Vector2 damageRange;
    public string HitEffectPrefab;
    [HideInInspector]
    public Weapon _weapon;

    protected bool flipped;
    protected GameObjectPool pool;
    protected bool _dying;
    private float _distance;

    public virtual void Init(GameObjectPool _pool)
    {
        pool = _pool;
        _dying = false;
        _distance = 0f;
    }

    public virtual void SetFlipped(bool flipped)
    {
        this.flipped = flipped;
        Vector3 scale = transform.localScale;
        // The flip lives only in the sign of scale.x, so repeated calls never compound.
        scale.x = Mathf.Abs(scale.x) * (flipped ? -1 : 1);
        transform.localScale = scale;
    }

    private bool IsHeroBullet
    {
        get
        {
            return _weapon != null && (_weapon.hero is Hero || _weapon.hero is Mech);
        }
    }

    protected override void Update()
    {
        if (_dying)
        {
            return;
        }
        // moveSpeed is in the bullet's local frame: a rotation of 90° about z turns (10, 0) into
        // (0, 10) per second.
        Vector3 move = transform.rotation * (Vector3)moveSpeed * Time.deltaTime;
        transform.position += move;
        // With a maxDistance of 0 or less, the bullet only dies by hitting.
        _distance += move.magnitude;
        base.Update();

        Character[] targets = IsHeroBullet ? BattleScene.Instance.GetEnemies() : new Character[] { BattleScene.Instance.hero };
        bool hit = false;
        foreach (Character target in targets)
        {
            if (InRange(target))
            {
                Hit(target);
                hit = true;
            }
        }
        if (hit || (maxDistance > 0 && _distance >= maxDistance))
        {
            Die();
        }
    }

    private bool InRange(Character target)
    {
        if (target == null || target.Dying || !target.gameObject.activeInHierarchy || target.CompareTag("Fence"))
        {
            return false;
        }
        BoxCollider2D box = target.GetComponent<BoxCollider2D>();
        if (box == null || !box.enabled)
        {
            return false;
        }
        // The collider's offset and size are scaled by the target's absolute x scale on both axes:
        // size (1, 2) at scale 2 with damageRange (0.5, 0) accepts |dx| ≤ 1.5 and |dy| ≤ 2.
        float scale = Mathf.Abs(target.transform.localScale.x);
        Vector3 center = target.transform.position + (Vector3)(box.offset * scale);
        Vector3 delta = transform.position - center;
        return Mathf.Abs(delta.x) <= box.size.x * scale / 2 + damageRange.x
            && Mathf.Abs(delta.y) <= box.size.y * scale / 2 + damageRange.y;
    }

    protected virtual void Hit(Character target)
    {
        AudioManager.PlaySound(hitSound, 0.1f);
        if (IsHeroBullet)
        {
            target.TakeDamage(damage * BattleScene.Instance.comboDamageScale, attackType);
            BattleUIController.Instance.combo.AddCombo();
            BattleScene.Instance._hitCounter++;
        }
        else
        {
            target.TakeDamage(damage, attackType);
        }

        if (!string.IsNullOrEmpty(HitEffectPrefab) && target.hitEffectPos != null)
        {
            // An effect already parented under hitEffectPos by that name is reused; turning it off
            // and on enables it afresh instead of stacking copies.
            Transform hitEffect = target.hitEffectPos.FindChild(HitEffectPrefab);
            if (hitEffect == null)
            {
                hitEffect = PoolManager.Instance.BorrowResource("Prefab/Weapons/HitEffect/" + HitEffectPrefab).transform;
                hitEffect.name = HitEffectPrefab;
                target.hitEffectPos.AttachChild(hitEffect, false);
                hitEffect.localPosition = Vector3.zero;
            }
            hitEffect.gameObject.SetActive(false);
            hitEffect.gameObject.SetActive(true);
        }

        target.Freeze(FreezingTime);
        target.Knockback(Knockback);
    }

    public virtual void Die()
    {
        _dying = true;
        if (pool != null)
        {
            pool.Return(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
