/*
 * A zombie that walks toward its target and attacks on a timer, and can also sprint into
 * characters. While Sprinting is set, collisions deal damage scaled by sprintDamageScale and play
 * a hit sound. The hero is hit at most once while isHitHero stays true. Each update also stops
 * physics motion outside the hero's move range.
 */
using UnityEngine;

public class ZombieUncle : Zombie
{
  public AudioClip hitCharacterSound;
  public float sprintDamageScale;
  public bool Sprinting;
  public bool isHitHero;

  float _attackTiming;

  protected override void UpdateBehaviour()
  {
    base.UpdateBehaviour();
    // Any physics motion is cancelled once the zombie is outside the hero's moveRange rectangle,
    // so a sprint cannot carry it beyond that area.
    if (rigidbody2D.velocity.sqrMagnitude > 0 && !BattleScene.Instance.hero.moveRange.Contains(transform.position))
    {
      rigidbody2D.velocity = Vector2.zero;
    }
  }

  void OnCollisionEnter2D(Collision2D c)
  {
    if (!Sprinting)
    {
      return;
    }
    // A collider without a rigidbody halts the sprint.
    if (c.rigidbody == null)
    {
      rigidbody2D.velocity = Vector2.zero;
    }
    Character character = c.gameObject.GetComponent<Character>();
    if (character == null)
    {
      return;
    }
    // The hero takes sprint damage only once while isHitHero stays true. Other characters are
    // damaged on every collision.
    if (character.Equals(BattleScene.Instance.hero))
    {
      if (isHitHero)
      {
        return;
      }
      else
      {
        isHitHero = true;
      }
    }
    character.TakeDamage(sprintDamageScale * damage, 0, false);
    AudioManager.PlaySound(hitCharacterSound);
  }

  public override void CheckAttackRange(Vector3 move)
  {
    if (Sprinting)
    {
      return;
    }
    if (moveSpeed >= 0)
    {
      UpdateFlipping(-move);
    }
    _attackTiming -= Time.deltaTime;
    // Range checks resume 1.2 s after an attack. With attackInterval 3, _attackTiming is reset to
    // 3 and checks wait until it falls below 1.8.
    if (_attackTiming >= attackInterval-1.2f)
    {
      return ;
    }
    var realDistance = GetRealDistance(target);
    if (Mathf.Abs(realDistance.x) <= attackRangeX && Mathf.Abs(realDistance.y) <= attackRangeY)
    {
      // In range but still cooling down, so it stands still instead of walking.
      if (_attackTiming < 0)
      {
        _attackTiming = attackInterval;
        animator.SetTrigger("attack");
        animator.SetBool("moving", false);
      }
      else
      {
        animator.SetBool("moving", false);
      }
    }
    else
    {
      if (ActualMoveSpeed > 0)
      {
        transform.position += move.normalized * ActualMoveSpeed * Time.deltaTime;
        animator.SetBool("moving", true);
      }
      else
      {
        animator.SetBool("moving", false);
      }
    }
  }
}
