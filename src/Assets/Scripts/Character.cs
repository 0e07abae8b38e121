/*
 * A base for fighting actors. Init resets a pooled instance. InitState builds State components
 * from data ids and enters the first one. Update ticks invincibility and freeze timers, runs the
 * current state and clamps position to moveRange. TakeDamage applies defence factors and shields,
 * and calls Die at zero life. Die fires the kill event, scatters loot, plays the dying animation
 * and removes extra prefabs. OnDead then removes the state objects and returns the object to its
 * pool, or destroys it if it has none.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Character : SceneObject
{
    public int id;
    public int defenceType;
    public Transform weaponMount;
    public Rect moveRange;

    public List<LootUnit> lootUnits;

    public LifeBar lifeBar;

    public string hitSound;
    public string dieSound;
    /// <summary>
    /// Set by Init; OnDead returns the object here when it is not null.
    /// </summary>
    protected GameObjectPool pool;
    Transform _pivot;
    public GameObject bodyRoot;

    private Animator _animator;
    /// <summary>
    /// Cached on first use: the first Animator on this object or its children.
    /// </summary>
    public Animator animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponentInChildren<Animator>();
            }
            return _animator;
        }
    }

    /// <summary>
    /// The child named "Pivot"; facing is shown by the sign of its X scale.
    /// </summary>
    public Transform Pivot
    {
        get
        {
            if (_pivot == null)
            {
                _pivot = transform.Find("Pivot");
            }
            return _pivot;
        }
    }

    bool _flipped = false;
    /// <summary>
    /// The setter goes through UpdateFlipping so the flag and the scale change together; true means
    /// facing left.
    /// </summary>
    public bool Flipped
    {
        get
        {
            return _flipped;
        }
        set
        {
            UpdateFlipping(value ? Vector3.left : Vector3.right);
        }
    }

    public bool Dying = false;

    public float life = 100;
    public float lifeMax = 100;

    public float damageScale = 1;
    /// <summary>
    /// Holds damageScale while invincibility forces it to 0.
    /// </summary>
    private float damageScaleTemp = 1;//用来记录之前的伤害类型用来无敌完成后加防御

    public float moveSpeed = 1f; // 移动速度(向左右方向的移动速度)

    public float moveSpeedScale = 1f;
    /// <summary>
    /// Never negative, even with a negative scale.
    /// </summary>
    public float ActualMoveSpeed
    {
        get
        {
            return Mathf.Max(moveSpeed * moveSpeedScale, 0f);
        }
    }
    // 是否固定不动
    public bool IsStatic
    {
        get
        {
            // Only the base moveSpeed is checked; a zero moveSpeedScale does not make the
            // character static.
            return moveSpeed == 0;
        }
    }
    public bool ignoreUpdate = false;
    
    /// <summary>
    /// Both timers are in seconds and count down in Update.
    /// </summary>
    float _invincibleingDuration;
    float _freezingDuration;

    public bool Freezed
    {
        get
        {
            return _freezingDuration > 0;
        }
    }

    public float freezeTimeScale = 1f;
    public float knockDistanceScale = 1f;
    
    public Vector2 colliderBorder;
    public bool isShield = false;

    public Transform hitEffectPos;

    public State[] allState;
    public Transform stateRoot;

    public State currState;

    /// <summary>
    /// Resets life, the dying flag, the collider and the animator speed so a pooled object can be
    /// reused. Vertical bounds come from the battle scene when there is one.
    /// </summary>
    public virtual void Init(GameObjectPool pool = null)
    {
        this.pool = pool;
        this.Dying = false;
        this.life = lifeMax;
        this.collider2D.enabled = true;
        if (lifeBar != null)
        {
            lifeBar.Init(defenceType);
        }
        lastspeed = 1;
        animator.speed = 1;
        if (BattleScene.Instance !=null)
        {
            moveRange.yMin = BattleScene.Instance.moveRangeYMin;
            moveRange.yMax = BattleScene.Instance.moveRangeYMax;
        }

        colliderBorder = ColliderSize();//边角碰撞信息
    }

    /// <summary>
    /// ZombieStateId is a comma-separated list of state ids, such as "3,5". Each id adds a State
    /// component of the class named in its data, and the first id, here 3, becomes the starting
    /// state. allState then holds every State on stateRoot.
    /// </summary>
    public void InitState(string ZombieStateId, string StateTriggers = null)
    {
        if (string.IsNullOrEmpty(ZombieStateId))
        {
            return;
        }

        // Reuses a child named "stateRoot" or creates one. OnDead destroys it, so reused objects
        // rebuild their states.
        if (stateRoot == null)
        {
            stateRoot = this.transform.FindChild("stateRoot");
            if (stateRoot == null)
            {
                stateRoot = new GameObject().transform;
                stateRoot.parent = this.transform;
                stateRoot.name = "stateRoot";
            }
        }

        int initState =  0;      

        int[] stateIDS = Util.GetIntArrayFromString(ZombieStateId, ',');
        if (stateIDS.Length > 0)
        {
            foreach (var id in stateIDS)
            {
                StateData data = DataManager.States.GetObject(id);
                State state = stateRoot.gameObject.AddComponent(data.ClassName) as State;
                state.Init(data, this);
            }

            allState = stateRoot.gameObject.GetComponents<State>();
        }
        initState = stateIDS[0];

        //设置初始状态转换
        if (!string.IsNullOrEmpty(StateTriggers))
        {
            // Each trigger is added to every state whose stateID matches its FormStateId; a
            // trigger that matches none is dropped.
            int[] TriggerDataIds = Util.GetIntArrayFromString(StateTriggers, ',');
            for (int i = 0; i < TriggerDataIds.Length; i++)
            {
                StateTriggerData TriggerData = DataManager.StatesTriggers.GetObject(TriggerDataIds[i]);
                foreach (var state in allState)
                {
                    if (state.stateID == TriggerData.FormStateId)
                    {
                        state.triggerDatas.Add(TriggerData);
                    }
                }
            }
        }
        ChangeState(initState);
    }

    public virtual IEnumerator AppearEffect()
    {
        yield return null;
    }

    /// <summary>
    /// The scale is negated only when the direction changes side. An X of 0 leaves the facing as it
    /// is.
    /// </summary>
    public virtual void UpdateFlipping(Vector3 moveDir)
    {
        Vector3 scale = Pivot.localScale;

        if (moveDir.x < 0 && _flipped == false)
        {
            _flipped = true;
            scale.x = - scale.x;
        }
        else if (moveDir.x > 0 && _flipped == true)
        {
            _flipped = false;
            scale.x = - scale.x;
        }

        Pivot.localScale = scale;
    }
    
    private float lastspeed;

    protected override void Update()
    {

        // Skipping here also pauses the invincibility and freeze timers.
        if (ignoreUpdate)
        {
            return;
        }

        if (Dying)
        {
            return;
        }
        base.Update();
        if (_invincibleingDuration > 0)
        {
            // damageScale is held at 0 every frame while invincible and restored once the timer
            // runs out. The resurrection effect is removed at that moment.
            damageScale = 0;
            _invincibleingDuration -= Time.deltaTime;
            if (_invincibleingDuration <= 0 )
            {
                damageScale = damageScaleTemp;
                DestroyExtraPrefab(PoolManager.ResurrectionFilePath);
            }
        }
        // While frozen the animator is stopped. Returning skips the state logic and the bounds
        // check, and the last frame unfreezes the animator.
        if (Freezed)
        {
            _freezingDuration -= Time.deltaTime;
            if (_freezingDuration > 0)            
            {
                Freezing(true);
            }
            else
            {
                Freezing(false);
            }
            return;
        }

        UpdateBehaviour();

        
        //边界判定
        Vector3 pos = transform.position;
        // A bound of exactly 0 counts as no bound. For example, xMin = 0 never stops movement to
        // the left.
        if (moveRange.xMin != 0 && pos.x < moveRange.xMin)
        {
            pos.x = moveRange.xMin;
        }
        else if (moveRange.xMax != 0 && pos.x > moveRange.xMax)
        {
            pos.x = moveRange.xMax;
        }

        if (moveRange.yMin != 0 && pos.y < moveRange.yMin)
        {
            pos.y = moveRange.yMin;
        }
        else if (moveRange.yMax != 0 && pos.y > moveRange.yMax)
        {
            pos.y = moveRange.yMax;
        }

        transform.position = pos;
    }

    protected virtual void UpdateBehaviour()
    {
        if(currState!=null)
        {
            currState.Execute();
        }        
    }

    public virtual void UpdateLifeBar()
    {
        if (lifeBar != null)
        {
            lifeBar.UpdateLifeBar(life / lifeMax);                
        }
    }

    public void OnReversed(bool reversed)
    {
        animator.SetBool("reversed", reversed);
    }

    public virtual void Heal(float value)
    {
        if (Dying)
        {
            return;
        }

        // Healing at full life does nothing, so the life bar is not refreshed.
        if (life == lifeMax)
        {
            return;
        }
        life += value;
        if (life > lifeMax)
        {
            life = lifeMax;            
        }
        UpdateLifeBar();
    }

    /// <summary>
    /// For example, lifeMax 200, value 0.1 and min 30 heal by max(20, 30) = 30.
    /// </summary>
    public virtual void HealByScale(float value,float min = 0)
    {
        Heal(Mathf.Max(lifeMax * value,min));
    }

    public void TakeDamageByScale(float damageByScale, int attackType = 0, bool ignoreArmor = false)
    {
        TakeDamage(lifeMax * damageByScale, attackType, ignoreArmor);
    }

    /// <summary>
    /// Damage is multiplied by the attack/defence factor, then by damageScale, then raised to at
    /// least 1. For example, 10 × 1.5 × 0.5 = 7.5, and 0.4 becomes 1. Returns true only when life
    /// was actually reduced.
    /// </summary>
    public virtual bool TakeDamage(float damage, int attackType = 0, bool ignoreArmor = false)
    {
        if (Dying)
        {
            return false;
        }

        if (damageScale == 0)
        {
            return false;
        }

        float attackDefenceFactor = DataManager.GetAttackDefenceFactor(attackType, defenceType);
        if (attackDefenceFactor <= 0)
        {
            return false;
        }
        else
        {
            damage *= attackDefenceFactor;
        }
        damage *= damageScale;

        if(damage <= 1)
        {
            damage = 1;
        }

        // A shield turns the damage into healing and reports no hit.
        if (isShield)
        {
            Heal(damage);
            return false;
        }
        else
        {
            life -= damage;
        }

        UpdateLifeBar();
        // Die runs before the hit sound and damage number, so a killing blow still shows its
        // number.
        if (life <= 0)
        {
            life = 0;
            Die();
        }
        AudioManager.PlaySound(hitSound, 0.1f);
        ShowDamage(damage, attackType);
        return true;
    }

    public virtual void ShowDamage(float damage, int attackType)
    {
        // The number is truncated to an int and shown 1 unit above the character.
        DamageText.Show((int)damage, transform.position + new Vector3(0, 1f, 0), DamageText.Type.None);
    }

    public virtual void AttachWeapon(WeaponSimpleData weaponData)
    {
        if (weaponData == null || weaponMount==null)
        {
            return;
        }

        GameObject weapon = null;

        // A weapon already mounted under its id name is reused. Otherwise one is borrowed from the
        // pool and named by its id so later calls find it.
        if (weaponMount.FindChild(weaponData.Id.ToString()) != null)
        {
            weapon = weaponMount.FindChild(weaponData.Id.ToString()).gameObject;
        }
        else
        {
            weapon = PoolManager.Instance.BorrowResource("Prefab/Weapons/Boy/"+weaponData.PrefabName);
            weapon.name = weaponData.Id.ToString();
        }

        TransformExtension.AttachChild(weaponMount, weapon.transform, true);
        Weapon weapon_script = weapon.GetComponent<Weapon>();
        if (weapon_script != null)
        {
            weapon_script.hero = this;
            weapon_script.updateUI(weaponData);
        }
    }

    public virtual void Die()
    {
        // Dying guards against running the death twice.
        if (Dying)
        {
            return;
        }
        SetUnStatic();
        Dying = true;

        // The kill event and loot happen only while the battle is still running.
        if (!BattleScene.Instance.isComplete)
        {
            if (BattleScene.Instance.EventBus.listeners != null)
            {
                BattleScene.Instance.EventBus.listeners(EventBus.EventType.Kill, this);
            }
            Vector3 pos = transform.position;
            if (lootUnits != null && lootUnits.Count > 0)
            {
                // The scatter radius grows with the number of loot units. For example, 3 units
                // scatter within 0.2, and a single unit drops at the death spot before clamping.
                float ran = (lootUnits.Count - 1) * 0.1f;
                foreach(var lootUnit in lootUnits)
                {
                    Vector3 randomPosition = UnityEngine.Random.insideUnitSphere * ran;
                    Vector3 lootPos = pos + randomPosition;
                    Character hero = BattleScene.Instance.hero;
                    float _ran = UnityEngine.Random.value * 0.1f;
                    // Loot is kept inside the hero's move range, pulled in by a random margin of
                    // up to 0.1.
                    lootPos.y = Mathf.Clamp(lootPos.y, hero.moveRange.yMin + _ran, hero.moveRange.yMax - _ran);
                    lootPos.x = Mathf.Clamp(lootPos.x, hero.moveRange.xMin + _ran, hero.moveRange.xMax - _ran);
                    StartCoroutine(LootObj(lootUnit, lootPos));
                }
            }
        
        }
        AudioManager.PlaySound(dieSound, 0.1f);
        this.collider2D.enabled = false;
        animator.speed = 1;
        animator.SetBool("dying", true);
        if (_ExtraPrefab != null)
        {
            // All extra prefabs are destroyed using a list of the keys, then the dictionary is
            // dropped.
            var allKeys = new List<string>(_ExtraPrefab.Keys);
            foreach (var key in allKeys)
            {
                DestroyExtraPrefab(key);
            }
            _ExtraPrefab = null;
        }
    }

    

    protected IEnumerator LootObj(LootUnit _lootUnit, Vector3 position)
    {
        if (_lootUnit != null)
        {
            // Spread grows with the count. For example, 5 pieces spread over 0.5 and 20 pieces
            // over 2. Every piece is spawned in the same frame, before the single yield.
            float lootRange = Mathf.Lerp(0f, 2, (_lootUnit.lootCount / 20f));
            for (int i = 0; i < _lootUnit.lootCount; i++)
            {
                Loot lootS = _lootUnit.lootObj.GetComponent<Loot>();
                GameObject loot = null;
                if (!string.IsNullOrEmpty(lootS.resourcePath))
                {
                    loot = PoolManager.Instance.BorrowResource(lootS.resourcePath);
                    loot.GetComponent<Loot>().Init(PoolManager.Instance._resourcePool[lootS.resourcePath]);
                }
                else
                {
                    // Loot without a resource path is instantiated rather than pooled.
                    loot = Instantiate(_lootUnit.lootObj) as GameObject;
                }

                loot.transform.parent = BattleScene.Instance.enemiesRoot;

                if (_lootUnit.lootCount == 1)
                {
                    loot.transform.position = position;
                }
                else
                {
                    Vector3 lootPos = position;
                    Character hero = BattleScene.Instance.hero;

                    lootPos.y += (UnityEngine.Random.value - 0.5f) * lootRange;
                    lootPos.x += (UnityEngine.Random.value - 0.5f) * lootRange;
                    float _ran = UnityEngine.Random.value * 0.1f;
                    lootPos.y = Mathf.Clamp(lootPos.y, hero.moveRange.yMin + _ran, hero.moveRange.yMax-_ran);
                    lootPos.x = Mathf.Clamp(lootPos.x, hero.moveRange.xMin + _ran, hero.moveRange.xMax-_ran);
                    loot.transform.position = lootPos;
                }
                // The unit's value is split evenly across its pieces.
                loot.GetComponent<Loot>().value = _lootUnit.lootValue / _lootUnit.lootCount;
                loot.SetActive(true);
                loot.GetComponent<Loot>().StartAppearAnim();
            }
        }
        yield return null;
    }

    public virtual bool Freeze(float duration)
    {
        if (Dying)
        {
            return false;
        }
        if (duration <= 0)
        {
            return false;
        }

        // The duration is scaled per character, and a shorter freeze never cuts a longer one
        // short. Returns true even when the current freeze was already longer.
        duration *= freezeTimeScale;

        if (_freezingDuration < duration)
        {
            _freezingDuration = duration;
        }

        return true;
    }
    
    public virtual void Freezing(bool state)
    {
        if (state == true)
        {
            animator.speed = 0;
        }
        else
        {
            animator.speed =1 ;
        }
    }

    public virtual void Invincible(float duration)
    {
        if (Dying)
        {
            return;
        }
        // A non-positive duration ends any current invincibility on the next Update, rather than
        // cancelling it at once.
        if (duration <= 0)
        {
            if (_invincibleingDuration > 0)
            {
                _invincibleingDuration = 0.01f;
            }
            return;
        }

        // damageScale is saved only when invincibility starts fresh, so overlapping calls do not
        // save the forced 0.
        if (_invincibleingDuration <= 0)
        {
            damageScaleTemp = damageScale;
        }

        if (_invincibleingDuration < duration)
        {
            _invincibleingDuration = duration;
        }
    }

    public virtual void Knockback(float dist)
    {
        if (Dying)
        {
            return;
        }

        if (IsStatic)
        {
            return;
        }

        if (dist <= 0)
        {
            return;
        }

        Character hero = BattleScene.Instance.hero;
        if (hero != null)
        {
            // The push goes away from the hero. dist is negated when the hero is to the right.
            if (hero.transform.position.x > this.transform.position.x)
            {
                dist = -dist;
            }
        }

        dist *= knockDistanceScale;

        StartCoroutine(Push(dist));
    }

    protected virtual IEnumerator Push(float dx)
    {
        // speedx always opposes dx, so dx shrinks by 12 per second toward zero. Each step moves
        // the character by dx × deltaTime, and the loop ends once dx reaches or crosses zero.
        float speedx = -12 * Mathf.Sign(dx);

        while ((speedx > 0 && dx < 0) || (speedx < 0 && dx > 0))
        {
            dx += speedx * Time.deltaTime;
            float moveX = (dx) * Time.deltaTime;
            transform.Translate(moveX, 0, 0);
            yield return new WaitForFixedUpdate();
        }
    }

    public virtual void OnAttack()
    {

    }

    /// <summary>
    /// Destroying stateRoot removes the state components before the object goes back to the pool.
    /// </summary>
    public virtual void OnDead()
    {
        if (stateRoot != null)
        {
            Destroy(stateRoot.gameObject);
        }

        if (pool != null)
        {
            pool.Return(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
    
    /// <summary>
    /// Ignored while dying, so no effects attach to a dying character.
    /// </summary>
    public virtual void AddExtraPrefab(string PrefabPath, Vector3 pos = default(Vector3), float delayTime = 0f, float lastTime = -1f, Transform parentRoot = null, Action callback = null)
    {
        if (Dying)
        {
            return;
        }

        StartCoroutine(Util.CoroutineDestroyExtraPrefab(this, PrefabPath, pos, delayTime, lastTime, parentRoot, callback));
    }

    public virtual void DestroyExtraPrefab(string PrefabPath)
    {
        Util.DestroyExtraPrefab(this, PrefabPath);
    }

    /// <summary>
    /// Half the box size times the X scale, used for both axes. For example, size (1, 2) at scale
    /// 1.5 gives (0.75, 1.5).
    /// </summary>
    public virtual Vector2 ColliderSize()
    {
        BoxCollider2D baseCollider = this.gameObject.GetComponent<BoxCollider2D>();
        Vector2 ColliderSize = baseCollider.size;
        float ColliderScaleX = this.transform.localScale.x;
        ColliderSize = ColliderSize * ColliderScaleX * 0.5f; //这样保证圆心为物体圆心，而不是包围盒中点
        return ColliderSize;
    }

    /// <summary>
    /// A null target gives (100, 0, 0), a distance far enough to count as out of range. Each axis
    /// gives the gap between the target's collider border and the centre distance, keeping the
    /// direction. For example, a target 3 to the right with border 0.5 gives 2.5. A zero offset
    /// counts as negative.
    /// </summary>
    public Vector3 GetRealDistance(Character _target)
    {
        if (_target == null)
        {
            return new Vector3(100, 0, 0);
        }
        //传入的应该是敌人的collider的击打顶点
        Vector3 vector = _target.transform.position - this.transform.position;
        vector.x = (vector.x > 0 ? 1 : -1) * Mathf.Abs(_target.colliderBorder.x - Mathf.Abs(vector.x));
        vector.y = (vector.y > 0 ? 1 : -1) * Mathf.Abs(_target.colliderBorder.y - Mathf.Abs(vector.y));
        vector.z = 0;
        return vector;
    }

    //动画的静态
    public virtual void SetStatic()
    {
        // Saves the animator speed and stops both animation and Update until SetUnStatic.
        lastspeed = animator.speed;
        animator.speed = 0;
        ignoreUpdate = true; 
    }

    public virtual void SetUnStatic()
    {
        // A saved speed of 0 restores to 1. The saved value is then cleared, so a second call also
        // gives 1.
        if (lastspeed != 0)
        { 
                animator.speed = lastspeed;
        }
        else
        {
                animator.speed = 1;
        }
        lastspeed = 0;
        ignoreUpdate = false;
    }

    /// <summary>
    /// Asking for the current state does nothing. An id not in allState, which InitState fills,
    /// leaves the current state running. Otherwise the old state exits before the new one enters.
    /// </summary>
    public void ChangeState(int StateID)
    {
        if (currState != null && currState.stateID == StateID)
        {
            return;
        }

        foreach (var state in allState)
        {
            if (state.stateID == StateID)
            {
                if (currState != null)
                {
                    currState.Exit();
                }

                currState = state;
                currState.Enter();
                return;
            }
        }
    }

    /// <summary>
    /// The HeroState value is used as the state id.
    /// </summary>
    public void ChangeState(HeroState StateID)
    {
        ChangeState((int)StateID);
    }
}
