/*
 * Player character: it loads stats from hero data, keeps weapon slots and switches between the
 * melee Dao and guns, turns fire-axis input into shots or melee swings, and applies armor and
 * per-hero passive skills to incoming damage. Behaviour runs through a HeroState machine whose
 * states are registered in InitData. Rolling, appearing and knockback are handed to, or checked
 * against, the current state. UpdateWeapon is where a newly chosen weaponIndex takes effect: it
 * activates the model, resets cooldowns and refreshes the battle UI. OnFire changes ammo and saves
 * it to GameRunningData after each shot.
 */
using System;
using System.Collections;

using UnityEngine;

public class Hero : Character
{
    private HeroState _heroState;

    public BattleWeapon[] weapons;
    /// <summary>
    /// Index into weapons of the active slot. Code that changes it calls UpdateWeapon afterwards to
    /// apply it.
    /// </summary>
    public int weaponIndex;
    public int favoriteWeapon;
    public float weaponBuff;
    public float armor;
    public bool _shooting;
    private int _gunType;
    /// <summary>
    /// When set, shots of the level-9 loot weapon give their ammo back in OnFire.
    /// </summary>
    public bool NotReduceAmmoFlag;
    private float _tickTimer;
    /// <summary>
    /// True while leaving a mech. UpdateBehaviour does nothing until OnFinishOutMech clears it.
    /// </summary>
    public bool _outMechIng;
    public float rollDist;
    public TweenPosition[] rollTwps;
    public TweenPosition rollTwp;
    private float _rollDamage;
    public float rollCoolDown;
    public Vector2 OriginalColliderSize;
    public Vector2 OriginalColliderCneter;
    private float tickInterval = 1f;
    public float rollDistScale = 1f;
    public bool changeWeaponAmmo;
    /// <summary>
    /// Slot of the last gun used, restored when switching back from the Dao. Init sets it to 1.
    /// </summary>
    public int lastGun;
    public string[] SkillHitEffectPrefab;
    public float[] SkillHitDamage;
    /// <summary>
    /// _weaponCooldown counts down to the next allowed shot. weaponCooldown is the current weapon's
    /// full delay from data.
    /// </summary>
    public float _weaponCooldown;
    public float weaponCooldown;
    public Weapon currWeapon;
    /// <summary>
    /// Set to 0.1 on each weapon change. OnFire refuses to shoot while it is above zero.
    /// </summary>
    public float changeWeaponTime;

    public HeroState heroState
    {
        get
        {
            return _heroState;
        }
        set
        {
            _heroState = value;
        }
    }

    /// <summary>
    /// Roll damage varies by ±10% on each read.
    /// </summary>
    public float _realRollDamage
    {
        get
        {
            return _rollDamage * UnityEngine.Random.Range(0.9f, 1.1f);
        }
    }

    public override void Init(GameObjectPool pool)
    {
        InitData();
        base.Init(pool);
        NotReduceAmmoFlag = false;
        lastGun = 1;
    }

    public void AppearEffects(float deltaX, float time)
    {
        // The appear state is entered first, so its parameters are set on the live state object. A
        // negative deltaX sets Flipped.
        ChangeState(HeroState.Appearing);
        var state = currState as HeroAppearState;
        if (state != null)
        {
            Flipped = deltaX < 0;
            state.appearDeltaX = deltaX;
            state.appearTime = time;
        }
    }

    public virtual void InitData()
    {
        animator.SetBool("dying", false);
        HeroData data = DataManager.Heroes.GetObject(id);
        moveSpeed = data.MoveSpeed;
        // Life and armor both grow with the scene's FightingBuff: a buff of 0.2 turns 1000 life
        // into 1200.
        lifeMax = data.LifeMax*(1f + BattleScene.Instance.FightingBuff);
        favoriteWeapon = data.FavoriteWeaponID;
        weaponBuff = data.WeaponBuff;
        armor = data.Armor*(1f + BattleScene.Instance.FightingBuff);
        hitSound = data.HurtSoundPath;
        dieSound = data.DieSoundPath;
        rollCoolDown = data.RollCoolDown;
        rollDist = data.RollSpeedScaleCorrection;
        transform.localScale = defaultlocalScale*data.PrefabScale;

        SkillHitEffectPrefab = Util.GetStringArrayFromString(data.SkillHitEffectPrefab);
        SkillHitDamage = Util.GetFloatArrayFromString(data.SkillHitDamage);

        // Roll damage scales with level. The hero whose original id is 2 gets 100 per level and
        // all others get 800, so level 3 gives 300 or 2400.
        if(Util.GetOriginalID(id) == 2)
        {
            _rollDamage = Util.GetLevel(id) * 100;
        }
        else
        {
            _rollDamage = Util.GetLevel(id) * 800;
        }


        BoxCollider2D collider = GetComponent<BoxCollider2D>();
        OriginalColliderSize = collider.size;
        OriginalColliderCneter = collider.center;
     
        // Builds a comma list of state ids, with Other first and then every other HeroState. If
        // Other were 0 and the rest 1 and 2, the result would be "0,1,2". The trailing comma is
        // cut before the list goes to InitState.
        string states = (int)HeroState.Other + ",";
        foreach (HeroState state in Enum.GetValues(typeof(HeroState)))
        {
            if (state.Equals(HeroState.Other))
                continue;
            states = states + (int)state + ",";
        }
        states = states.Substring(0, states.Length - 1);
        InitState(states);
    }

    public WeaponData GetWeaponData(int index)
    {
        // Null means no weapon: an out-of-range index, an empty slot or a weapon id of 0.
        if (index < 0 || index >= weapons.Length || weapons[index] == null)
        {
            return null;
        }
        int weaponId = weapons[index].WeaponId;
        if (weaponId == 0)
        {
            return null;
        }
        WeaponData data = DataManager.Weapons.GetObject(weaponId);
        return data;
    }

    public void UpdateWeapon(WeaponData weaponData = null, bool sound = true)
    {
        if (weaponData == null)
        {
            weaponData = GetWeaponData(weaponIndex);
        }
        // Tries to show an existing child named after the weapon id. If there is none, the weapon
        // is attached and the lookup repeated.
        Transform weapon = weaponMount.SetChildActive(weaponData.Id.ToString());
        if(weapon == null)
		{
			AttachWeapon(weaponData);
			weapon = weaponMount.SetChildActive(weaponData.Id.ToString());
		}
        animator.SetInteger("weaponType", weaponData.AnimType);
        animator.ResetTrigger("shootTrigger");
        if(sound)
			AudioManager.PlaySound(weaponData.EquipSoundPath);
		
        // With ignoreUpdate set, only the model, animation and sound change. Roll settings,
        // cooldown and UI keep their old values.
        if(ignoreUpdate)
            return;
        
        // The Dao uses the first roll tween at full distance and turns the roll button into a
        // sprint button. Guns use the second tween at 0.8 distance and record this slot as
        // lastGun.
        if (weaponData.WeaponType == (int)WeaponType.Dao)
        {
            rollTwp = rollTwps[0];
            rollDistScale = 1f;
            BattleUIController.Instance.rollButton.ChangeToSprintButton(true);
        }
        else
        {
            rollTwp = rollTwps[1];
            rollDistScale = 0.8f;
            BattleUIController.Instance.rollButton.ChangeToSprintButton(false);
            lastGun = weaponIndex;
        }
        changeWeaponTime = 0.1f;
        currWeapon = weapon.GetComponent<Weapon>();
        weaponCooldown = weaponData.Cooldown;
        // The cooldown is cleared, so the new weapon is held back only by changeWeaponTime.
        _weaponCooldown = 0f;
        BattleUIController.Instance._switchButton.RefreshWeaponBar();
        BattleUIController.Instance.RefreshAmmotext();
    }
    public override void AttachWeapon(WeaponSimpleData weaponData)
    {
        base.AttachWeapon(weaponData);
        if(BattleUIController.Instance != null)
        {
            // Counts filled slots; the switch-weapon button shows only with three or more weapons.
            int sum = 0;
            foreach (var battleWeapon in weapons)
            {
                if (battleWeapon != null && battleWeapon.WeaponId != 0)
                {
                    sum ++;
                }
            }
            BattleUIController.Instance.ShowChangeWeaponButton(sum > 2);
        }
    }
    public void ChangeToDao(bool toDao)
    {
        WeaponData currwd = GetWeaponData(weaponIndex);
        // Switching to the Dao picks the first Dao slot and remembers the current slot as lastGun.
        // If no slot holds a Dao, weaponIndex stays the same and UpdateWeapon just reapplies it.
        if (toDao)
        {
            if (currwd.WeaponType != (int)WeaponType.Dao)
            {
                for (int i = 0; i < weapons.Length; i++)
                {
                    BattleWeapon wpn = weapons[i];
                    if (wpn == null || wpn.WeaponId == 0)
                    {
                        continue;
                    }
                    WeaponData wd = DataManager.Weapons.GetObject(wpn.WeaponId);
                    if (wd.WeaponType == (int)WeaponType.Dao)
                    {
                        lastGun = weaponIndex;
                        weaponIndex = i;
                        break;
                    }
                }
                UpdateWeapon();
            }
        }
        else
        {
            // Switching back goes to lastGun unless it is -1. In that case the first gun slot in
            // the list is used.
            if (currwd.WeaponType == (int)WeaponType.Dao)
            {
                if (lastGun != -1)
                {
                    weaponIndex = lastGun;
                }
                else
                {
                    for (int i = 0; i < weapons.Length; i++)
                    {
                        BattleWeapon wpn = weapons[i];
                        if (wpn == null || wpn.WeaponId == 0)
                        {
                            continue;
                        }
                        WeaponData wd = DataManager.Weapons.GetObject(wpn.WeaponId);
                        if (wd.WeaponType == (int)WeaponType.Gun)
                        {
                            weaponIndex = i;
                            break;
                        }
                    }
                }
                UpdateWeapon();
            }
        }
    }

    public override void HealByScale(float value, float min = 0f)
    {
        base.HealByScale(value, min);
        AddExtraPrefab(PoolManager.AddBloodFilePath, Vector3.zero, 0.0f, 0.5f,null,null);
        AudioManager.PlaySound(AudioManager.healFilePath);
    }

    protected override void UpdateBehaviour()
    {
        if (_outMechIng)
        {
            return;
        }
        // The Dao skill state keeps running even while the scene is breaking. It adds nothing to
        // PlayTime or the regen timer.
        if (!heroState.Equals(HeroState.DaoSkill))
        {
            if (BattleScene.Instance.isBreaking)
            {
                return;
            }
            BattleScene.Instance.PlayTime += Time.deltaTime;
            // The hero whose original id is 1 regenerates. Every tickInterval (1 s) it heals
            // lifeMax times SkillParameter, so 0.02 of 1000 life is 20 per second.
            if (Util.GetOriginalID(id) == 1)
            {
                _tickTimer += Time.deltaTime;
                if (_tickTimer >= tickInterval)
                {
                    _tickTimer = 0;
                    Heal(lifeMax * DataManager.Heroes.GetObject(id).SkillParameter);
                }
            }
        }
        base.UpdateBehaviour();
    }

    public void HandleFireButton(float fireAxis)
    {
        // fireAxis below zero is gun input and above zero is melee input, as the branches below
        // use them. Zero means no attack input.
        Vector3 moveVec = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
        bool isMoving = moveVec.sqrMagnitude > 0;
        WeaponData currwd = GetWeaponData(weaponIndex);
        if (currwd.WeaponType == (int)WeaponType.Gun)
        {
            // While breakCooldown is positive and gun input is held, the hero faces the nearest
            // Break-mode zombie. It picks a new one only when the current target is gone, dying or
            // no longer breaking.
            if (BattleUIController.Instance.breakCooldown > 0)
            {
                if (fireAxis < 0)
                {
                    if (BattleUIController.Instance.nbZombie == null || BattleUIController.Instance.nbZombie.Dying || !BattleUIController.Instance.nbZombie.attackMode.Equals(ZombieAttackMode.Break))
                    {
                        BattleUIController.Instance.nbZombie = BattleUIController.Instance.GetNearBreakZombie();
                    }
                }
                else
                {
                    BattleUIController.Instance.nbZombie = null;
                }
                if (BattleUIController.Instance.nbZombie != null)
                {
                    UpdateFlipping(BattleUIController.Instance.nbZombie.transform.position - transform.position);
                }
            }
            else
            {
                if (BattleUIController.Instance.nbZombie != null)
                {
                    BattleUIController.Instance.nbZombie = null;
                }
            }
            // Moving without attack input turns the hero toward the movement. Moving while
            // attacking keeps the facing and marks the hero as reversed when it moves against that
            // facing.
            if (isMoving)
            {
                if (fireAxis == 0f)
                {
                    UpdateFlipping(moveVec);
                    OnReversed(false);
                }
                else
                {
                    OnReversed(Flipped.Equals(moveVec.x > 0));
                }
            }
            // Melee input while holding a gun switches to the Dao and enters AutoAttack. The gun
            // cooldown only ticks when there is no melee input.
            if (fireAxis > 0f)
            {
                ChangeToDao(true);
                BattleUIController.Instance.daoButton.ResetDao();
                ChangeState(HeroState.AutoAttack);
            }
            else
            {
                _weaponCooldown -= Time.deltaTime;
                if (_weaponCooldown <= 0f)
                {
                    _shooting = false;
                    // Shots are blocked while changeWeaponAmmo is set. The cooldown restarts only
                    // if OnFire actually fired.
                    if (fireAxis < 0f && !changeWeaponAmmo)
                    {
                        if (OnFire())
                            _weaponCooldown = weaponCooldown;
                    }
                }
            }
        }
        else
        {
            if (isMoving && fireAxis == 0f && BattleUIController.Instance.daoButton.styles == 0)
            {
                UpdateFlipping(moveVec);
                OnReversed(false);
            }
            // Gun input while holding the Dao switches back to a gun.
            if (fireAxis < 0f)
            {
                ChangeToDao(false);
                BattleUIController.Instance.daoButton.ResetDao();
                ChangeState(HeroState.AutoAttack);
            }
            _weaponCooldown -= Time.deltaTime;
            if (_weaponCooldown <= 0f && fireAxis > 0f && BattleUIController.Instance.daoButton.styles == 0)
            {
                // Melee swings use a fixed 0.2 s cooldown instead of weapon data, and only while
                // the dao button's styles is 0.
                if(OnFire())
                    _weaponCooldown = 0.2f;
            }
            if (BattleUIController.Instance.daoButton.styles == 0)
            {
                _shooting = false;
            }
            else
            {
                _shooting = true;
            }
        }
    }

    public bool OnFire()
    {
        // Returning false means no shot was made, so HandleFireButton does not restart the
        // cooldown.
        if(changeWeaponTime > 0)
        {
            return false;
        }
        WeaponData data = GetWeaponData(weaponIndex);
        if (data.WeaponType == (int)WeaponType.Dao)
        {
            BattleUIController.Instance.daoButton.styles = 1;
        }
        // For weapons with a magazine, an empty magazine with at most one ammo box left blocks the
        // shot and prompts the player to buy ammo. Weapons with AmmoCapacity 0 skip this check.
        if (data.AmmoCapacity > 0 && weapons[weaponIndex].Ammo <= 0 && weapons[weaponIndex].AmmoBox <= 1)
        {
            BattleUIController.Instance.ShowBuyAmmo(true);
            SimInput.SetAxis("Buy Ammo", 2f);
            BattleUIController.Instance.BuyAmmoShake();
            AudioManager.PlaySound(data.OutOfAmmoSoundPath);
            return false;
        }

        animator.SetTrigger("shootTrigger");
        weapons[weaponIndex].Ammo--;

        // In level 9 with NotReduceAmmoFlag set, shots of the level's loot weapon refund their
        // round, so its ammo never drops.
        if(NotReduceAmmoFlag
           && BattleScene.Instance.LootWeaponID != -1
           && BattleScene.Instance.levelData.Id == 9
           && weapons[weaponIndex].WeaponId == BattleScene.Instance.LootWeaponID)
        {
            weapons[weaponIndex].Ammo++;
        }
        GameRunningData.SaveWeaponAmmo(weapons[weaponIndex]);

        _shooting = true;

        // Weapons without TriggerFireByAnimation fire right away. The others are left to the
        // animation.
        if(!data.TriggerFireByAnimation)
        {
            Fire();
        }

        BattleUIController.Instance.RefreshAmmotext();
        return true;
    }

    public void Fire()
    {
        if (currWeapon != null)
            currWeapon.Fire();
    }

    void showGuide()
    {
        GuideUIControler.m_pIns.StartGuideZoneByID(21);
    }

    public override bool TakeDamage(float damage, int attackType = 0, bool ignoreArmor = false)
    {
        // No damage is taken during the Dao skill or a break, and false tells the caller no hit
        // landed.
        if (heroState.Equals(HeroState.DaoSkill))
        {
            return false;
        }
        if (BattleScene.Instance.isBreaking)
        {
            return false;
        }
        if (BattleScene.Instance.levelData.Id > 0)
        {
            Invoke("showGuide", 1f);
        }
        float realArmor = armor;
        // The hero whose original id is 3 gains armor at low life. The threshold is 20% plus
        // level/200, so at level 10 it applies below 25% life, and armor is then multiplied by 1 +
        // SkillParameter.
        if (Util.GetOriginalID(id) == 3)
        {
            float percent = 0.2f + Util.GetLevel(id) / 200.0f;
            if (life / lifeMax < percent)
            {
                realArmor *= (1.0f + DataManager.Heroes.GetObject(id).SkillParameter);
            }
        }
        if (ignoreArmor == false)
        {
            // Armor reduction: with armor 10, 0.6/1.6 = 37.5% of the damage is removed, so 100
            // becomes 62.5. The removed share rises with armor but stays below 100%.
            damage -= ((damage * realArmor) * 0.06f) / (1.0f + (realArmor * 0.06f));
        }
        
        // Screen shake, damage overlay and ouch text appear only when the base class reports that
        // the hit landed.
        if (base.TakeDamage(damage, attackType, ignoreArmor))
        {
            BattleScene.Instance.ShakeScreen(0f, 0.02f, 0.08f, 1, false);
            BattleUIController.Instance.ShowDamageEffect();
            DamageOuch.ShowOuch(transform.position + new Vector3(0f, 1.2f, 0f));
            return true;
        }
            return false;
        
    }

    public override void Die()
    {
        base.Die();
        weaponMount.gameObject.SetActive(false);
    }

    public override void OnDead()
    {
        animator.speed = 0f;
        BattleUIController.Instance.daoButton.ResetDao();
        BattleScene.Instance.GameOver();
        AudioManager.PlaySound(AudioManager.ZhenZuoFilePath);
    }

    public void Resurrection()
    {
        AudioManager.PlaySound(AudioManager.ResurrectionFilePath);
        AudioManager.PlaySound(AudioManager.ChongHuoFilePath);
        foreach (BattleWeapon weapon in weapons)
        {
            if (weapon == null || weapon.WeaponId == 0)
            {
                continue;
            }
            WeaponData wd = DataManager.Weapons.GetObject(weapon.WeaponId);
            // Resurrection refills empty magazines, keeps partly filled ones, and restores every
            // ammo box to its maximum.
            weapon.Ammo = (weapon.Ammo <= 0) ? wd.AmmoCapacity : weapon.Ammo;
            weapon.AmmoBox = wd.AmmoBoxMax;
        }
        weaponMount.gameObject.SetActive(true);

        // Init reloads data and states before invincibility starts. The 5 s duration is shared by
        // the invincibility and its effect.
        Init(pool);
        float duration = 5;
        Invincible(duration);
        AddExtraPrefab(PoolManager.ResurrectionFilePath, Vector3.zero, 0.0f, duration,null,null);
        BattleUIController.Instance.RefreshAmmotext();

        // 复活清除毒气
        foreach (Trap_PoisonGas gas in BattleScene.Instance.scenePoisonGas)
        {
            gas.IntervalDisappear();
        }
    }

    public override void OnAttack()
    {
        Fire();
    }

    /// <summary>
    /// 磨刀Button碰撞处理战斗逻辑函数
    /// </summary>
    public void ColliderAttack(Character c, int which)
    {
        // Only a dagger weapon handles these hits; other weapons ignore them.
        if(currWeapon is Weapon_Dagger)
            (currWeapon as Weapon_Dagger).ColliderAttack(c, which);
    }
    public override bool Freeze(float duration)
    {
        if(base.Freeze(duration))
        {
            AddExtraPrefab(PoolManager.FrozenFilePath, Vector3.zero, 0.0f, duration,null,null);
            return true;
        }
        return false;
    }
    public override void Knockback(float dist)
    {
        // Knockback is ignored while dying, static or rolling, or for zero distance. The sign
        // follows facing, and running position tweens are stopped so they do not fight the push.
        if (Dying)
        {
            return;
        }
        if (IsStatic) {
            return;
        }
        if (heroState.Equals(HeroState.Rolling)) {
            return;
        }
        if (dist == 0) {
            return;
        }
        if (!Flipped) {
            dist = -dist;
        }
        foreach (var tp in transform.GetComponents<TweenPosition>()) {
            tp.enabled = false;
        }
        dist *= knockDistanceScale;
        animator.SetBool("shooting", false);
        ChangeState(HeroState.KnockBacking);
        StartCoroutine(Push(dist));
    }

    protected override IEnumerator Push(float dx)
    {
        // dx acts as a speed that slows by 12 units/s² until its sign would flip or the state
        // leaves KnockBacking. A dx of 3 stops after about 0.25 s, having moved about 0.375.
        float acceleration = -12 * Mathf.Sign(dx);
        while (((acceleration > 0 && dx < 0) || (acceleration < 0 && dx > 0)) && heroState.Equals(HeroState.KnockBacking)) {
            dx += acceleration * Time.deltaTime;
            float moveX = dx * Time.deltaTime;
            transform.Translate(moveX, 0, 0);
            yield return new WaitForFixedUpdate();
        }
        // Runs whichever way the loop ended, including when a collision already ended the
        // knockback.
        OnFinishKnockBack();
    }

    public void OnFinishKnockBack()
    {
        ChangeState(HeroState.Other);
    }

    public void OnOutMech()
    {
        // Leaving a mech makes the collider a trigger and grants 0.4 s of invincibility unless
        // damageScale is 0.
        collider2D.isTrigger = true;
        if (damageScale != 0)
        {
            Invincible(0.4f);
        }
        _outMechIng = true;
        animator.SetBool("outMech", _outMechIng);
    }

    public void OnFinishOutMech()
    {
        collider2D.isTrigger = false;
        _outMechIng = false;
        animator.SetBool("outMech", _outMechIng);
        BattleUIController.Instance.daoButton.ResetDao();
    }

    public void OnTriggerEnter2D(Collider2D collider)
    {
        // Trigger contacts are passed to the roll state only while rolling.
        if (heroState.Equals(HeroState.Rolling))
        {
            var state = currState as HeroRollState;
            if (state != null)
            {
                state.OnTriggerEnter2D(collider);
            }
        }
    }

    public void OnTriggerStay2D(Collider2D collider)
    {
        if (heroState.Equals(HeroState.Rolling))
        {
            var state = currState as HeroRollState;
            if (state != null)
            {
                state.OnTriggerStay2D(collider);
            }
        }
    }

    //碰撞
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A collision with a non-zombie character ends knockback and halts position tweens.
        // Zombies do neither.
        Character other = collision.gameObject.GetComponent<Character>();
        if (other == null)
        {
            return;
        }
        if (heroState.Equals(HeroState.KnockBacking) && !other.IsZombie())
        {
            ChangeState(HeroState.Other);
        }
        //停止当前位置更新
        if(!other.IsZombie())
            foreach (var tp in transform.GetComponents<TweenPosition>()) {
                tp.enabled = false;
            }
    }

    //碰撞
    private void OnCollisionStay2D(Collision2D collision)
    {
        // Same handling on every physics step the contact lasts.
        Character other = collision.gameObject.GetComponent<Character>();
        if (other == null)
        {
            return;
        }
        if (heroState.Equals(HeroState.KnockBacking) && !other.IsZombie())
        {
            ChangeState(HeroState.Other);
        }
        //停止当前位置更新
        if(!other.IsZombie())
            foreach (var tp in transform.GetComponents<TweenPosition>()) {
                tp.enabled = false;
            }
    }
}
