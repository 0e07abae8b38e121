/*
 * Pooled blood effect. Init remembers the pool and fires the play trigger. OnMyDestroy returns the
 * object to that pool, or destroys it if Init received no pool.
 */
using UnityEngine;

public class ZombieBlood : SceneObject {
    
    GameObjectPool pool = null;

    public virtual void Init(GameObjectPool _pool) {
        this.pool = _pool;
        GetComponent<Animator>().SetTrigger("play");
    }

    public virtual void OnMyDestroy() {
        if (pool != null) {
            pool.Return(gameObject);
        } else {
            Object.Destroy(gameObject);
        }
    }
}
