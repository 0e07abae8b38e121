/*
 * Pooled explosion that, once shown, deals its damage after half a second and returns itself to
 * the pool after one second. The blast hits every living, non-fence enemy inside a box around
 * m_Center. Damage is scaled by the scene's combo multiplier, and each hit adds one combo.
 */
using System;

using UnityEngine;

public class Grenades : SceneObject
{
    private bool Flipped;
    public Transform m_Center;
    public float Damage = 100f;
    public Vector2 DamageRange = new Vector2(3f, 2f);

    private void Init(bool flipped, Vector3 pos, int damage, Vector2 damageRange)
    {
        this.Flipped = flipped;
        this.DamageRange = damageRange;
        this.Damage = damage;
        transform.position = pos;
        // A negative x scale mirrors the sprite when Flipped.
        transform.localScale = new Vector3(this.Flipped ? -1 : 1, 1f, 1f);
        Invoke("InvokeDie", 1f);
        Invoke("InvokePlaySound", 0.5f);
    }

    public void InvokeDie()
    {
        PoolManager.Instance.ReturnResource(PoolManager.BombAnimFilePath, gameObject);
    }

    public void InvokePlaySound()
    {
        AudioManager.PlaySound(AudioManager.boomFilePath);
        BattleScene.Instance.ShakeScreen(0f, 0.07f, 0.87f, 5, true);
        Character[] enemies = BattleScene.Instance.GetEnemies();
        foreach (Character enemy in enemies)
        {
            if (enemy.Dying)
            {
                continue;
            }
            if (enemy.CompareTag("Fence"))
            {
                continue;
            }
            Vector3 deltaPos = enemy.transform.position - m_Center.position;
            // The area is a rectangle, not a circle. With the default range (3, 2), an enemy 2.5
            // across and 1.5 up is hit, but one 3.5 across is not.
            if ((Mathf.Abs(deltaPos.x) <= DamageRange.x) && (Mathf.Abs(deltaPos.y) <= DamageRange.y))
            {
                // Damage is 48–52% of the target's max life plus the flat Damage. Armored zombies
                // take only 8% of the life part: 1000 max life gives about 500, cut to 40, plus
                // 100 makes 140 before combo scaling.
                float lifeDamage = enemy.lifeMax * UnityEngine.Random.Range(0.48f, 0.52f);
                if (enemy is Zombie && enemy.defenceType == (int)CharacterDefenceType.Armor)
                {
                    lifeDamage *= 0.08f;
                }
                enemy.TakeDamage((lifeDamage + Damage) * BattleScene.Instance.comboDamageScale);
                BattleUIController.Instance.combo.AddCombo();
            }
        }
    }

    public static GameObject Show(bool Flipped, Vector3 pos, int damage, Vector2 damageRange)
    {
        GameObject template = PoolManager.Instance.BorrowResource(PoolManager.BombAnimFilePath);
        // The borrowed object is parented under the enemies root before Init places it at pos.
        BattleScene.Instance.enemiesRoot.AttachChild(template.transform);
        Grenades grenades = template.GetComponent<Grenades>();
        grenades.Init(Flipped, pos, damage, damageRange);
        return template;
    }
}
