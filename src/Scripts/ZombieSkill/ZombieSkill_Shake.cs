/*
 * A skill that shakes the screen with its set amplitude and duration before running its effects.
 */
using UnityEngine;

public class ZombieSkill_Shake : ZombieSkill
{
  public float shakeAmplitude = 0.1f;
  public float shakeDuration = 1.0f;

  public override void TakeEffects()
  {
    BattleScene.Instance.ShakeScreen(0, shakeAmplitude, shakeDuration, 7, true);
    base.TakeEffects();
  }
}
