/*
 * Deals one round of box-shaped area damage around a centre point, then returns the object to a
 * pool. OnAttack picks targets from BattleScene and calls the overridable OnDamage for each.
 * OnMyDestroy pools the object only if Init supplied a pool.
 */
using UnityEngine;

public class DamageBody : SceneObject
{
    public int attackType = 0;
    public float damage = 0; //伤害
    public Vector2 damageRange;
    public string hitSound;
    public float FreezingTime = 0;
    public float Knockback = 0;

    public Transform _damageCenter;


    private GameObjectPool pool;

    public virtual void Init(GameObjectPool _pool)
    {
        pool = _pool;
    }

    //是否仍在攻击状态，刚体判定引擎调用此方法，实现每帧伤害判定逻辑
    public virtual void OnAttack()
    {
        // Falls back to this object's own transform once and keeps it cached for later calls.
        if (_damageCenter == null)
        {
            _damageCenter = this.transform;
        }

        AudioManager.PlaySound(hitSound, 0.1f);

        // The hit test is a box, not a circle: range (2, 1) hits an enemy at offset (1.5, -0.8)
        // but misses one at (2.5, 0). A zero range deals no damage, though the sound has already
        // played.
        if (damageRange.x > 0 && damageRange.y > 0)
        {
            Character[] enemies = BattleScene.Instance.GetEnemies();
            foreach (Character enemy in enemies)
            {
                if (enemy.Dying)
                    continue;
                if (enemy.CompareTag("Fence"))
                    continue;
                //检查是否在伤害范围内
                Vector3 offset = enemy.transform.position - _damageCenter.position;
                if (Mathf.Abs(offset.x) <= damageRange.x && Mathf.Abs(offset.y) <= damageRange.y)
                {
                    OnDamage(enemy);
                }
            }
        }
    }

    /// <summary>
    /// 伤害
    /// </summary>
    public virtual void OnDamage(Character target, float comboDamageScale = 1)
    {
        if (target == null)
            return;

        target.TakeDamage(damage * comboDamageScale, attackType, false);

        target.Freeze(FreezingTime);
        target.Knockback(Knockback);
    }

    public void OnMyDestroy()
    {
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
