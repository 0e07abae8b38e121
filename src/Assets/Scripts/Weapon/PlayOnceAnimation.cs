/*
 * OnEnable restarts the timer, so a pooled instance plays its full duration again. When the time
 * passes, the object goes back to its pool, or is destroyed if it has none.
 */
using UnityEngine;

/// <summary>
/// 播放一次的特效(弹道线等), 播完后回到自己的池子
/// </summary>
public class PlayOnceAnimation : MonoBehaviour {
    public GameObjectPool pool;
    public float duration = 0.3f;
    private float _time;

    void OnEnable() {
        _time = 0f;
    }

    void Update() {
        _time += Time.deltaTime;
        if(_time < duration) {
            return;
        }
        if(pool != null) {
            pool.Return(gameObject);
        } else {
            Destroy(gameObject);
        }
    }
}
