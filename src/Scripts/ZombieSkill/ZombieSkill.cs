/*
 * A zombie skill component that checks every frame whether its zombie may cast, then runs the
 * cast: cooldown, sound, animation flag, an optional range-warning prefab, and the effects.
 * InitData fills fields from the ZombieSkills table when given an id. If useAttackRange is set, it
 * replaces the cast box with the zombie's attack range, so zombie must already be assigned.
 * Effects run at once in Cast, or later through an outside TakeEffects call when
 * triggerEffectsByAnimation is set. TakeEffects may then pick a combo follow-up by weighted
 * random. OnFinishCasting clears the animation flag, ends the zombie's skill and casts that
 * follow-up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieSkill : MonoBehaviour
{
  public int ZombieSkillID;
  public string id;
  public bool passive;
  public float cooldown;
  /// <summary>
  /// Chance from 0 to 1, compared against UnityEngine.Random.value on each frame that every earlier
  /// CanCast check passes.
  /// </summary>
  public float probability;
  /// <summary>
  /// Values in 0..1 are fractions of lifeMax; any other value is absolute life (see minLifeTemp).
  /// </summary>
  public float minLife;
  public float maxLife;
  public string animationParameter;
  public bool triggerEffectsByAnimation;
  /// <summary>
  /// Box relative to the zombie, in its facing frame, used for casting and for effect targets; see
  /// IsInRange.
  /// </summary>
  public Range rangeX;
  public Range rangeY;
  public bool castInRange;
  public bool useAttackRange;
  public SkillEffectInstance[] effects;
  /// <summary>
  /// Follow-up chosen in TakeEffects and cast by OnFinishCasting.
  /// </summary>
  public ZombieSkill _NextZombieSkill;
  public List<ComboZombieSkill> _ComboZombieSkill;

  public string castSound;
  public string makeTakeEffectSound;
  public string takeEffectSound;
  public Zombie zombie;

  /// <summary>
  /// Seconds left before the skill may cast again; it counts down only in Update.
  /// </summary>
  private float _cooldownRemaining;
  private GameObjectPool pool;

  private GameObjectPool rangeWarnPool;
  private GameObject rangeWarnPrefabGo;
  private string rangeWarnFilePath;
  private bool appearHeroPos;
  private float rangeWarnTime;
  private float rangeWarnScale;
  public bool destroyOnCast;

  /// <summary>
  /// Example: minLife 0.3 with lifeMax 200 gives 60, while minLife 50 stays 50. Exactly 1 means the
  /// whole lifeMax.
  /// </summary>
  public float minLifeTemp
  {
    get
    {
      if (minLife >= 0 && minLife <= 1)
      {
        return zombie.lifeMax * minLife;
      }
      else
      {
        return minLife;
      }
    }
  }
  public float maxLifeTemp
  {
    get
    {
      if (maxLife >= 0 && maxLife <= 1)
      {
        return zombie.lifeMax * maxLife;
      } else
      {
        return maxLife;
      }
    }
  }

  public virtual void OnEnable()
  {
  }

  public virtual void Init(GameObjectPool pool, int _zombieSkillID = -1)
  {
    this.pool = pool;
    InitData(_zombieSkillID);
  }

  /// <summary>
  /// Goes back to the pool given to Init, or is destroyed when there is none, and any shown range
  /// warning is returned as well.
  /// </summary>
  public virtual void Return()
  {
    if (pool != null)
    {
      pool.Return(gameObject);
    }
    else
    {
      Destroy(gameObject);
    }

    OnFinishRangeWarn();
  }

  public virtual void InitData(int _zombieSkillID = -1)
  {
    ZombieSkillID = _zombieSkillID;
    // -1 keeps the inspector values. Any other id must exist in the table, or an exception is
    // thrown.
    if (ZombieSkillID != -1)
    {
      ZombieSkillData zombieSkillData = DataManager.ZombieSkills.GetObject(ZombieSkillID);
      if (zombieSkillData == null)
      {
        throw new UnityException("Can't find zombie data by id:" + id);
      }
      id = zombieSkillData.SkillId;
      passive = zombieSkillData.Passive;
      cooldown = zombieSkillData.Cooldown;
      probability = zombieSkillData.Probability;
      minLife = zombieSkillData.MinLife;
      maxLife = zombieSkillData.MaxLife;
      animationParameter = zombieSkillData.AnimationParameter;
      triggerEffectsByAnimation = zombieSkillData.TriggerEffectsByAnimation;
      useAttackRange = zombieSkillData.UseAttackRange;
      // Range fields come from data only when the attack range is not used, because the block
      // below would overwrite them.
      if (!useAttackRange)
      {
        castInRange = zombieSkillData.CastInRange;
        rangeX.min = zombieSkillData.MinRangeX;
        rangeX.max = zombieSkillData.MaxRangeX;
        rangeY.min = zombieSkillData.MinRangeY;
        rangeY.max = zombieSkillData.MaxRangeY;
      }
      rangeWarnFilePath = zombieSkillData.RangeWarnPrefab;
      appearHeroPos = zombieSkillData.RangeWarnAppearHeroPos;
      rangeWarnTime = zombieSkillData.RangeWarnTime;
      rangeWarnScale = zombieSkillData.RangeWarnScale;
      // The warning pool is created once per component and reused across InitData calls.
      if (rangeWarnFilePath != null && !rangeWarnFilePath.Equals(string.Empty)
        && rangeWarnPool == null)
      {
        rangeWarnPool = new GameObjectPool(rangeWarnFilePath);
      }
      
      castSound = zombieSkillData.CastSound;
      makeTakeEffectSound = zombieSkillData.MakeTakeEffectSound;
      takeEffectSound = zombieSkillData.TakeEffectSound;
      destroyOnCast = zombieSkillData.DestroyOnCast;
    }
    // Example: attackRangeX 1.5 gives rangeX -1.5..1.5, and castInRange is forced on.
    if (useAttackRange)
    {
      castInRange = true;
      rangeX.min = -zombie.attackRangeX;
      rangeX.max = zombie.attackRangeX;
      rangeY.min = -zombie.attackRangeY;
      rangeY.max = zombie.attackRangeY;
    }

    // A freshly initialized skill can cast on its next eligible frame.
    _cooldownRemaining = 0;
  }

  public virtual void Update()
  {
    if (passive)
    {
      return;
    }

    // In Break mode the cooldown is frozen as well, since this return comes before the countdown.
    if (zombie.attackMode == ZombieAttackMode.Break)
    {
      return;
    }
    
    if (_cooldownRemaining > 0)
    {
      _cooldownRemaining -= Time.deltaTime;
    }
    if (CanCast())
    {
      Cast();
    }
  }

  /// <summary>
  /// State, cooldown and life checks come first. The random roll happens only after they pass, and
  /// the range test comes last.
  /// </summary>
  public virtual bool CanCast()
  {
    if (zombie._appearEffectActive)
    {
      return false;
    }
    if (zombie.ignoreUpdate)
    {
      return false;
    }
    if (zombie.Dying)
    {
      return false;
    }
    if (zombie.attackMode != ZombieAttackMode.Attacking)
    {
      return false;
    }
    if (zombie.castingSkill != null)
    {
      return false;
    }
    if (_cooldownRemaining > 0)
    {
      return false;
    }
    // Life must lie within minLifeTemp..maxLifeTemp, inclusive at both ends.
    if (zombie.life < minLifeTemp || zombie.life > maxLifeTemp)
    {
      return false;
    }
    if (UnityEngine.Random.value > probability)
    {
      return false;
    }
    if (castInRange && !IsInRange(zombie.target))
    {
      return false;
    }
    return true;
  }

  public virtual void Cast()
  {
    // ActivateEffect and OnFinishCasting act only while zombie.castingSkill is this skill, so it
    // must be set by the time effects run.
    zombie.OnCastSkill(this);
    _cooldownRemaining = cooldown;
    AudioManager.PlaySound(castSound);
    if (!string.IsNullOrEmpty(animationParameter))
    {
      zombie.animator.SetBool(animationParameter, true);
    }
    OnRangeWarn();
    // Otherwise the effects wait for an outside call to TakeEffects.
    if (!triggerEffectsByAnimation)
    {
      TakeEffects();
      
    }
  }

  /// <summary>
  /// Takes zombie minus target, mirrors x when the zombie is flipped, shrinks each axis by the
  /// target's colliderBorder, then restores the sign. Example: dx -2 with border 0.5 gives -1.5,
  /// which must lie in rangeX.
  /// </summary>
  protected virtual bool IsInRange(Character target)
  {
    if (!castInRange)
    {
      return true;
    }
    if (target == null)
    {
      return false;
    }
    Vector3 diff = zombie.transform.position - target.transform.position;
    if (zombie.Flipped)
    {
      diff.x = -diff.x;
    }
    var absX = Mathf.Abs(diff.x);
    var absY = Mathf.Abs(diff.y);
    absX -= target.colliderBorder.x;
    absY -= target.colliderBorder.y;
    absX = Mathf.Sign(diff.x) * absX;
    absY = Mathf.Sign(diff.y) * absY;
    return rangeX.Contains(absX) && rangeY.Contains(absY);
  }

  /// <summary>
  /// Same test measured from a given source, with an extra 0.01 removed on each axis; the flip
  /// still follows this skill's zombie.
  /// </summary>
  protected virtual bool IsInRange(Character source, Character target)
  {
    if (target == null)
    {
      return false;
    }
    Vector3 diff = source.transform.position - target.transform.position;
    if (zombie.Flipped)
    {
      diff.x = -diff.x;
    }
    var absX = Mathf.Abs(diff.x);
    var absY = Mathf.Abs(diff.y);
    absX = absX - target.colliderBorder.x - 0.01f;
    absY = absY - target.colliderBorder.y - 0.01f;
    absX = Mathf.Sign(diff.x) * absX;
    absY = Mathf.Sign(diff.y) * absY;
    return rangeX.Contains(absX) && rangeY.Contains(absY);
  }

  public virtual void TakeEffects()
  {
    AudioManager.PlaySound(makeTakeEffectSound);
    // Rolling or DaoSkill heroes are skipped for Hero effects and for the target half of Both
    // effects. Mech targets never get Hero effects.
    foreach (SkillEffectInstance effect in effects)
    {
      if (effect.targetType == SkillEffectInstance.TargetType.Hero)
      {
        if (!(zombie.target is Mech) && IsInRange(zombie.target))
        {
          Hero hero = zombie.target as Hero;
          if (hero != null && (hero.heroState.Equals(HeroState.Rolling)
            || hero.heroState.Equals(HeroState.DaoSkill)))
          {
            continue; 
          }
          ActivateEffect(effect, zombie, zombie.target);
        }
      }
      else if (effect.targetType == SkillEffectInstance.TargetType.Self)
      {
        ActivateEffect(effect, zombie, zombie);
      }
      else if (effect.targetType == SkillEffectInstance.TargetType.Both)
      {
        if (IsInRange(zombie.target))
        {
          Hero hero = zombie.target as Hero;
          if (hero == null || !(hero.heroState.Equals(HeroState.Rolling)
            || hero.heroState.Equals(HeroState.DaoSkill)))
          {
            ActivateEffect(effect, zombie, zombie.target);
          }
        }
        ActivateEffect(effect, zombie, zombie);
      }
      else if (effect.targetType == SkillEffectInstance.TargetType.Zombie)
      {
        
      }
      else if (effect.targetType == SkillEffectInstance.TargetType.Area)
      {
        // Every enemy that is a Zombie and inside the box is hit; when castInRange is false, every
        // zombie qualifies.
        foreach (var character in BattleScene.Instance.GetEnemies())
        {
          if (character is Zombie && IsInRange(character))
          {
            ActivateEffect(effect, zombie, character);
          }
        }
      }
    }
    // With one combo entry, it is taken as is; with several, a weighted roll picks one. Example
    // weights 1 and 3: val falls in [0,4), and below 1 picks the first, otherwise the second.
    _NextZombieSkill = null;
    float totalProbability = 0;
    if (_ComboZombieSkill != null && _ComboZombieSkill.Count == 1)
    {
      _NextZombieSkill = _ComboZombieSkill[0]._zombieSkill;
    }
    else if (_ComboZombieSkill != null && _ComboZombieSkill.Count > 1)
    {
      foreach (ComboZombieSkill comboZombieSkill in _ComboZombieSkill)
      {
        totalProbability += comboZombieSkill._Probability;
      }
      // On a zero sum, val is 0 and no entry is picked, since 0 < 0 fails.
      if (totalProbability == 0)
      {
        Debug.LogError("Probability Sum is 0!");
      }
        
      float val = UnityEngine.Random.value * totalProbability;
      float accumulated = 0;
      foreach (ComboZombieSkill comboZombieSkill in _ComboZombieSkill)
      {
        accumulated += comboZombieSkill._Probability;
        if (val < accumulated)
        {
          _NextZombieSkill = comboZombieSkill._zombieSkill;
          break;
        }
      }
    }
    // destroyOnCast ends the cast right after the effects, which also casts any chosen follow-up.
    if (destroyOnCast)
    {
      OnFinishCasting();
    }
  }

  private void ActivateEffect(SkillEffectInstance effect, Character source, Character target)
  {
    if (target == null || source == null)
    {
      OnFinishCasting();
      Debug.LogError("target or source is null！");
      return;
    }
    // Effects apply only while this skill is the zombie's casting skill; a null target or source
    // ends the cast instead.
    if (zombie.castingSkill != null && zombie.castingSkill.ZombieSkillID != ZombieSkillID)
    {
      Debug.LogError("zombie.castingSkill is not this!");
      return;
    }
    if (zombie.castingSkill == null)
    {
      Debug.LogError("zombie.castingSkill is null");
      return;
    }

    #region new Cache
    // Each activation uses a fresh copy parented to the target, so the entry in effects keeps its
    // own instance.
    effect = Instantiate(effect) as SkillEffectInstance;

    effect.transform.parent = target.transform;

    #endregion
    effect.Activate(source, target);
    AudioManager.PlaySound(takeEffectSound);
  }

  public virtual void OnFinishCasting()
  {
    if (!string.IsNullOrEmpty(animationParameter))
    {
      zombie.animator.SetBool(animationParameter, false);
    }
    // The ID check stops a late call from ending another skill's cast, and the follow-up is cast
    // only in that case.
    if (zombie.castingSkill != null && zombie.castingSkill.ZombieSkillID == ZombieSkillID)
    {
      zombie.OnFinishSkill();
      if (_NextZombieSkill != null)
      {
        _NextZombieSkill.Cast();
      }
    }
  }
  public virtual void OnRangeWarn()
  {
    // Skipped when there is no prefab path or while a previous warning is still shown, so at most
    // one warning is out at a time.
    if (rangeWarnFilePath == null || rangeWarnFilePath.Equals(string.Empty))
    {
      return;
    }
    if (rangeWarnPrefabGo != null && rangeWarnPrefabGo.activeSelf)
    {
      return;
    }
    rangeWarnPrefabGo = rangeWarnPool.Borrow();
    if (appearHeroPos)
    {
      // Placed at the hero's position under enemiesRoot, or else under the zombie's Pivot with
      // zero local offset; scale is rangeWarnScale either way.
      rangeWarnPrefabGo.transform.parent = BattleScene.Instance.enemiesRoot;
      rangeWarnPrefabGo.transform.position = BattleScene.Instance.hero.transform.position;
      rangeWarnPrefabGo.transform.localScale = Vector3.one*rangeWarnScale;
      BattleScene.Instance.enemiesRoot.AttachChild(rangeWarnPrefabGo.transform, true);
    }
    else
    {
      rangeWarnPrefabGo.transform.parent = zombie.Pivot.transform;
      rangeWarnPrefabGo.transform.localPosition = Vector3.zero;
      rangeWarnPrefabGo.transform.localScale = Vector3.one * rangeWarnScale;

      zombie.Pivot.transform.AttachChild(rangeWarnPrefabGo.transform, true);
    }
    
    StartCoroutine(OnFinishRangeWarnCor());
    
  }

  /// <summary>
  /// Hides the warning after rangeWarnTime seconds.
  /// </summary>
  IEnumerator OnFinishRangeWarnCor()
  {
    if (rangeWarnFilePath == null || rangeWarnFilePath.Equals(string.Empty))
    {
      yield return null;
    }
    else
    {
      yield return new WaitForSeconds(rangeWarnTime);
      OnFinishRangeWarn();
    }
  }

  private void OnFinishRangeWarn()
  {
    // Only an active warning is returned. The reference is cleared so OnRangeWarn can borrow
    // again.
    if (rangeWarnPrefabGo!=null && rangeWarnPrefabGo.activeSelf)
    {
      rangeWarnPool.Return(rangeWarnPrefabGo);
      rangeWarnPrefabGo = null;
    }
  }
}
