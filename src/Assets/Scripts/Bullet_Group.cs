/*
 * A pooled bullet that acts as a spawner: when initialised it borrows one child bullet per
 * bulletGroup entry from the PoolManager and places it at its own position and scale. It copies
 * its combat settings and weapon into each child, rotates the child to the entry's angle and
 * initialises it with its pool. Only after that does it apply its flip. Finally it removes itself
 * with Die, so only the children stay in play.
 */
using UnityEngine;

[System.Serializable]
public struct AngleBulletGroup
{
    public float angle;
    public string bulletFilePath;
}


public class Bullet_Group : Bullet 
{
    public AngleBulletGroup[] bulletGroup;

    public override void Init(GameObjectPool _pool)
    {
        base.Init(_pool);
        // An empty array only logs; the loop then spawns nothing and the group still dies.
        if (bulletGroup.Length <= 0)
        {
            Debug.Log("No bullet was attached to the group!");
        }
        foreach (var angleBullet in bulletGroup)
        {
            var bullet = PoolManager.Instance.BorrowResource(angleBullet.bulletFilePath).transform;
            TransformExtension.AttachChild(BattleScene.Instance.enemiesRoot, bullet, false);
            bullet.position = this.transform.position;
            bullet.localEulerAngles = this.transform.localEulerAngles;
            bullet.localScale = this.transform.localScale;
            // Assigning rotation replaces the euler angles copied just above, so each child faces
            // exactly its entry's angle about Z. For example, angle 30 gives a child turned 30
            // degrees whatever this bullet's own rotation was.
            bullet.rotation = Quaternion.AngleAxis(angleBullet.angle, Vector3.forward);
            var bulletScript = bullet.GetComponent<Bullet>();
            bulletScript.moveSpeed = this.moveSpeed;
            bulletScript.attackType = this.attackType;
            bulletScript.hitSound = this.hitSound;
            bulletScript.damage = this.damage;
            bulletScript.maxDistance = this.maxDistance;
            bulletScript.FreezingTime = this.FreezingTime;
            bulletScript.Knockback = this.Knockback;
            bulletScript.damageRange = this.damageRange;
            bulletScript._weapon = this._weapon;            
            // The child is initialised with the pool stored under the same path it was borrowed
            // with.
            bulletScript.Init(PoolManager.Instance._resourcePool[angleBullet.bulletFilePath]);
            bulletScript.SetFlipped(this.flipped);
        }
        this.Die();
    }
}
