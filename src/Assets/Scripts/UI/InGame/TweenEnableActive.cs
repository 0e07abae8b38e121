/*
 * Whenever this object is enabled, enables every listed tweener and restarts it from its
 * beginning.
 */
using System.Collections.Generic;
using UnityEngine;

public class TweenEnableActive : MonoBehaviour {
    public List<UITweener> tweens = new List<UITweener>();
    
    private void OnEnable() {
        foreach(var tween in tweens) {
            tween.enabled = true;
            tween.ResetToBeginning();
        }
    }
}
