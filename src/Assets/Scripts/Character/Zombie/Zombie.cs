/*
 * Drives an enemy character. Init reloads its stats from DataManager.Zombies through InitData,
 * scaled by the battle level, attaches skills and states, may swap in the boss life bar, and takes
 * the hero as its target. Each frame UpdateBehaviour first lets a Break stun run, then holds
 * normal behaviour while a skill is casting (capped at five seconds), and otherwise re-acquires a
 * target and defers to Character. Damage goes through TakeDamage, which tints the body, drops the
 * armor, wakes sleepers and forces attacking mode. Dagger hits feed AddDaoBreakTime, which calls
 * Break once enough points pile up. BattleScene.currBreakZombie shares the Break state: Break adds
 * to it, and UpdateBreak or Die remove from it.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class Zombie : Character
{
    public ZombieAttackMode attackMode;
    [HideInInspector]
    public float viewRange;			//视野范围
    [HideInInspector]
    public float attackRangeX;		//攻击范围x
    [HideInInspector]
    public float attackRangeY;		//攻击范围y
    [HideInInspector]
    public float attackInterval;	//攻击间隔
    [HideInInspector]
    public float damage;				//伤害值
    [HideInInspector]
    public string bullet;			//子弹	
    /// <summary>
    /// Loaded in InitData; Attack applies the sign from Flipped on each shot.
    /// </summary>
    private float bulletSpeed;		//子弹速度
    private float bulletMaxDistance;		//子弹最远飞行距离
    public Transform bulletTransform;		//子弹从该点射出

    public string remainsPrefab;	//死亡之后产生血泊

    /// <summary>
    /// Colored by TintParts; TakeDamage fills it from the body's sprites on the first hit that
    /// lands while bodyRoot is set.
    /// </summary>
    public SpriteRenderer[] damageTintParts;

    [HideInInspector]
    public Character target;

    public ZombieSkill[] skills;
    public ZombieSkill castingSkill;
    /// <summary>
    /// Countdown that OnCastSkill resets to 5; UpdateBehaviour ends the cast with OnFinishCasting
    /// once it drops below zero.
    /// </summary>
    private float castingSkillTime = 5f;

    public string startChasingSound;	//开始追踪时的声音

    public string attackSound;		//攻击声

    public GameObject armorGameObject;

    [HideInInspector]
    public int lifeSplit;

    public float appeatTime;//破壳出场

    public Transform skillRoot;//技能挂载点

    /// <summary>
    /// Multiplies the direction passed to UpdateFlipping; InitData resets it to 1, which leaves the
    /// direction unchanged.
    /// </summary>
    protected int isFaceLeft;

    public bool applyData = true;
    public string hitEffect;

    public bool _appearEffectActive = true;

    public GameObject lightingCircle;

    public int zombieLevel;

    /// <summary>
    /// InitData resets it to 1 and, for level-controlled data in battle, sets it from the level's
    /// DamageScale; Weapon_Hero.DamageCorrection reads it when a Zombie holds the weapon.
    /// </summary>
    public float LevelDamageScale= 1;

    public string zombieName;

    /// <summary>
    /// Dagger break points gathered since the last Break, compared against breakHitTime in
    /// AddDaoBreakTime.
    /// </summary>
    private int breakLifeTemp=0;

    /// <summary>
    /// Loaded from data; zero or less means dagger hits never trigger Break.
    /// </summary>
    private int breakHitTime=0;

    public float bulletOffset=0;

    /// <summary>
    /// Gates the one-time lookup of tintable body parts in TakeDamage.
    /// </summary>
    private bool isBodyRed = true;


	//死亡掉落
	public static string lootPrefabPath=PoolManager.GoldFilePath;


    /// <summary>
    /// Remaining stun seconds. Break only ever raises it, and UpdateBreak counts it below zero
    /// before the recovery phase starts.
    /// </summary>
    public float breakTime;
    /// <summary>
    /// Length of the recovery phase, set to 0.7 seconds when the stun expires.
    /// </summary>
    public float breakDownTime;

    /// <summary>
    /// Cleared in Init; TakeDamage wakes a sleeping Passive or Guard zombie by removing the sleep
    /// effect.
    /// </summary>
    public bool sleepFlag;

    private List<SpriteRenderer> parts;
    /// <summary>
    /// Flipped on each hit so the animator's beidaflag alternates between hits; InitData resets it
    /// to true.
    /// </summary>
    private bool takedamageFlag;
	public override void Init(GameObjectPool pool = null)
	{       
        // Ends any skill left casting from an earlier use before the data is reloaded.
        if (castingSkill != null)
        {
            castingSkill.OnFinishCasting();
        }
        sleepFlag = false;
        // Reloads this zombie's stats before base.Init runs.
        InitData();

        base.Init(pool);

        if (lifeBar != null)
        {
            lifeBar.HideBlood();
        }
        if (lightingCircle != null)
        {
            lightingCircle.transform.parent.gameObject.SetActive(true);
        }

        // Only an armored zombie in a boss quest gets the boss bar. The quest's zombieId must be 0
        // or this id, and target minus counter must be under 1.5; e.g. target 10 with counter 9
        // gives 1, so the bar is shown.
        if (defenceType == (int)CharacterDefenceType.Armor && BattleScene.Instance != null)
        {
            if ((BattleScene.Instance.quest.objectives as QuestObjective_Boss) != null)
            {
                QuestObjective_Boss boss = (BattleScene.Instance.quest.objectives as QuestObjective_Boss);
                if (boss.zombieId == 0 || boss.zombieId == id)
                {
                    if (boss.target - boss.counter < 1.5f)
                    {
                        if(BattleScene.Instance.levelData.Type==1)
                            Warning.ShowWarning();

                        // The shared boss bar replaces this zombie's own lifeBar, which is why Die
                        // leaves a BossBlood bar unhidden.
                        lifeBar = BattleUIController.Instance._bossBlood;
                        (lifeBar as BossBlood).ShowBossBlood(lifeSplit,zombieName);
                        UpdateLifeBar();
                    }
                }
            }
        }
        if (lightingCircle != null)
        {
            // The circle shows for Armor defence and for defence type 8.
            lightingCircle.SetActive(defenceType == (int)CharacterDefenceType.Armor||defenceType==8);
        }
        if (target == null)
        {
            this.target = FindTarget();
        }
        if (target != null&&moveSpeed>0)
        {
            // Passes the vector from the target to this zombie, which UpdateFlipping multiplies by
            // isFaceLeft; zombies with no move speed keep their facing.
            UpdateFlipping(transform.position - target.transform.position);
        }
    }

    public virtual void InitData()
    {
        // With applyData false the stats stay as they are, and only the armor and the flags at the
        // end are reset.
        if (applyData)
        {
            Dying = false;
            ZombieData defaultData = DataManager.Zombies.GetObject(id);
            if (defaultData == null)
            {
                // A missing data row is a hard error, so every id in use must exist in
                // DataManager.Zombies.
                throw new UnityException("Can't find zombie data by id:" + id);
            }

            defenceType = defaultData.DefenceType;

            float LifeScale = 1;
            float SpeedScale = 1;

            LevelDamageScale = 1;

            // Level scaling applies only in battle and only to rows with LevelControl; e.g.
            // LifeMax 100 with LifeScale 1.5 gives a lifeMax of 150.
            if (BattleScene.Instance != null && defaultData.LevelControl)
            {
                LifeScale = BattleScene.Instance.levelData.LifeScale;

                LevelDamageScale = BattleScene.Instance.levelData.DamageScale;

                SpeedScale = BattleScene.Instance.levelData.SpeedScale;

            }

            lifeSplit = defaultData.LifeSplit;
            lifeMax = defaultData.LifeMax * LifeScale;
            damage = defaultData.Damage * LevelDamageScale;
            moveSpeed = defaultData.MoveSpeed * SpeedScale;
            freezeTimeScale = defaultData.FreezeTimeScale;
            knockDistanceScale = defaultData.KnockDistanceScale;
            attackRangeX = defaultData.AttackRangeX;
            attackRangeY = defaultData.AttackRangeY;
            viewRange = defaultData.ViewRange;
            attackInterval = defaultData.AttackInterval;
            transform.localScale = defaultlocalScale * defaultData.PrefabScale;
            this.hitSound = defaultData.HurtSoundPath;
            attackSound = defaultData.AttackSoundPath;
            dieSound = defaultData.DieSoundPath;

            remainsPrefab = defaultData.DieRemainsPrefab;
            startChasingSound = defaultData.StartChastSoundPath;
            hitEffect = defaultData.HitEffectPrefab;
            appeatTime = defaultData.AppearTime;
            bulletOffset = defaultData.BulletYOffset;
            // A single gold drop that has no value yet gets the data's Gold as one unit. After
            // that, lootValue is nonzero, so later Inits leave it alone.
            if (lootUnits!=null&&lootUnits.Count == 1 && lootUnits[0].lootValue == 0&&lootUnits[0].lootObj!=null&&lootUnits[0].lootObj.GetComponent<Loot_Gold>()!=null)
            {
                lootUnits[0].lootCount = 1;
                lootUnits[0].lootValue = defaultData.Gold;
            }
            // The armor object is looked up by path under this transform only while none is
            // cached.
            if (armorGameObject == null)
            {
                if (!string.IsNullOrEmpty(defaultData.ArmorPath))
                {
                    Transform armorTransform = transform.Find(defaultData.ArmorPath);
                    if (armorTransform != null)
                        armorGameObject = armorTransform.gameObject;
                }
            }

            bullet = defaultData.BulletPath;
            bulletSpeed = defaultData.BulletSpeed;
            bulletMaxDistance = defaultData.BulletMaxDistance;

            // Skills and states are built only when ignoreUpdate is false.
            if (!ignoreUpdate)
            {
                if (!string.IsNullOrEmpty(defaultData.zombieSkillId))
                {
                    int[] zombieSkillId = Util.GetIntArrayFromString(defaultData.zombieSkillId, ',');
                    AttachSkill(zombieSkillId);
                }

                InitState(defaultData.ZombieStateId, defaultData.StateTriggers);
            }
            zombieLevel = defaultData.ZombieLevel;

            zombieName = defaultData.Name;
            breakHitTime = defaultData.BreakHitTime;
            // Break hit progress restarts on each data load.
            breakLifeTemp = 0;
        }

        if (armorGameObject != null)
        {//护甲重置
            armorGameObject.SetActive(true);
        }
        isFaceLeft = 1;
        takedamageFlag = true;
    }

    public virtual void AttachSkill(int[] zombieSkillId)
    {
        // Each id attaches its skill and, recursively, its combo skills under skillRoot; skills is
        // then refilled with every ZombieSkill among the children, combos included.
        if (zombieSkillId.Length == 0)
            return;
        if (skillRoot == null)
        {
            Debug.Log("failed:skillRoot has no reference!");
            return;
        }
        foreach (int skillID in zombieSkillId)
        {
            ZombieSkillData skillData = DataManager.ZombieSkills.GetObject(skillID);
            ZombieSkill skill = AttachOneSkill(skillData);
            AttachComboSkill(skill);
        }
        this.skills = GetComponentsInChildren<ZombieSkill>();
    }

    private void AttachComboSkill(ZombieSkill _zombSkill)
    {
        // The combo list is recreated on each call, so a skill keeps only the combos attached in
        // this call.
        _zombSkill._ComboZombieSkill = new List<ComboZombieSkill>();
        ZombieSkillData skillData = DataManager.ZombieSkills.GetObject(_zombSkill.ZombieSkillID);
        if (string.IsNullOrEmpty(skillData.ComboSkillId))
        {
            return;
        }
        int[] comboZombieID = Util.GetIntArrayFromString(skillData.ComboSkillId, ',');
        int[] probability = Util.GetIntArrayFromString(skillData.ComboProbability, ',');
        if (comboZombieID.Length != probability.Length)
        {
            Debug.LogError("combieSkill id do not match with the probability: skillId =" + skillData.Id);
        }
        // Each combo id is paired with the probability at the same index.
        for (int count = 0; count < comboZombieID.Length; count++)
        {
            ZombieSkillData comboSkillData = DataManager.ZombieSkills.GetObject(comboZombieID[count]);
            
            ZombieSkill comboSkill = AttachOneSkill(comboSkillData);
            ComboZombieSkill combo = new ComboZombieSkill { _Probability = probability[count], _zombieSkill = comboSkill };
            _zombSkill._ComboZombieSkill.Add(combo);

            if (!string.IsNullOrEmpty(comboSkillData.ComboSkillId))
            {
                // Recursion follows chains of combos, and each link borrows a new skill object.
                AttachComboSkill(comboSkill);
            }    
        }

    }

    public virtual ZombieSkill AttachOneSkill(ZombieSkillData _zsData)
    {
        GameObject skillGo = PoolManager.Instance.BorrowResource(_zsData.PrefabPath);
        skillGo.name = _zsData.Id.ToString();
        skillRoot.AttachChild(skillGo.transform, true);
        ZombieSkill skill = skillGo.GetComponent<ZombieSkill>();
        if (skill == null)
        {
            Debug.LogError("The zombieSkill prefab has no ZombieSkill script on it");
        }
        else
        {
            skill.zombie = this; //reference
            // Initialises the skill with the resource pool for its prefab path. When the prefab
            // has no ZombieSkill, the error is logged and null is returned.
            skill.Init(PoolManager.Instance._resourcePool[_zsData.PrefabPath], _zsData.Id);
        }
        return skill;
    }

    public override IEnumerator AppearEffect()
    {
        _appearEffectActive = true;

        // The spawn effect lasts appeatTime, and the lambda passed last clears
        // _appearEffectActive.
        this.AddExtraPrefab(PoolManager.ZombieAppearFilePath, new Vector3(0.25F, 0.6F), 0, appeatTime, null, () => { _appearEffectActive = false;return;});

        yield return null;
    }

    protected virtual Character FindTarget()
    {
        // Only the battle's hero is ever chosen. Null comes back when there is no battle, the
        // battle is complete, or the hero is dying or inactive.
        if (BattleScene.Instance == null || BattleScene.Instance.isComplete)
        {
            return null;
        }
        Character hero = BattleScene.Instance.hero;
        if (hero == null || hero.Dying || !hero.gameObject.activeSelf)
            return null;
        return hero;
    }
    protected override void UpdateBehaviour()
    {
        // Break takes over the whole frame and ends any cast.
        if (UpdateBreak())
        {
            if(castingSkill!=null)
                castingSkill.OnFinishCasting();
            return;
        }
        // While casting, the moving and attacking animations are held off and base behaviour is
        // skipped; the cast ends after castingSkillTime runs out, e.g. five seconds after
        // OnCastSkill.
        if (castingSkill != null)
        {
            animator.SetBool("moving", false);
            animator.SetBool("attacking", false);
            castingSkillTime -= Time.deltaTime;
            if (castingSkillTime < 0)
            {
                castingSkill.OnFinishCasting();
            }
        }
        else
        {
            if (BattleScene.Instance == null || BattleScene.Instance.isComplete)
            {
                target = null;
            }
            if (target == null || target.Dying ||!target.gameObject.activeSelf)
            {
                if (castingSkill != null)
                {
                    castingSkill.OnFinishCasting();
                }
                // A missing, dying or inactive target is replaced before base behaviour runs.
                target = FindTarget();
            }
            base.UpdateBehaviour();
        }
    }
    public virtual bool UpdateBreak()
    {
        // Break runs in two phases. First breakTime counts down with the break animation on. When
        // it goes negative, the break effect is removed, fly3 jumps to 75% if it is not already
        // past that point, and breakDownTime counts down 0.7 s before the zombie returns to
        // Attacking. E.g. Break(3) stuns for about 3 s, then recovers for 0.7 s.
        if (attackMode == ZombieAttackMode.Break)
        {
            // Zombies for which IsZomibe1 is false leave Break at once, and the frame is still
            // used up.
            if (!IsZomibe1())
            {
                breakTime = 0;
                attackMode = ZombieAttackMode.Attacking;
                return true;
            }
            if (breakTime >= 0)
            {
                breakTime -= Time.deltaTime;
                if (breakTime < 0)
                {
                    DestroyExtraPrefab(PoolManager.ZombieBreak3FilePath);
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.75f)
                    {
                        animator.Play("fly3", 0, 0.75f);
                    }
                    breakDownTime = 0.7f;
                }
                else
                {
                    animator.SetBool("break", true);
                    animator.SetBool("freezed",false);
                }
            }
            else
            {
                if (breakDownTime >= 0)
                {
                    breakDownTime -= Time.deltaTime;
                }
                else
                {
                    attackMode = ZombieAttackMode.Attacking;
                    // Matches the Add made in Break.
                    BattleScene.Instance.currBreakZombie.Remove(this);
                    animator.SetBool("break", false);
                    animator.SetBool("freezed", false);
                }
            }
            return true;
        }
        return false;
    }

    public override void UpdateFlipping(Vector3 moveDir)
    {
        moveDir = moveDir * isFaceLeft;
        base.UpdateFlipping(moveDir);
    }

    public virtual void CheckAttackRange(Vector3 move) { }

    public virtual void UpdateAttackMove() { }

    public virtual void Attack(Character target)
    {
		if (Dying){
			return;
		}
        if (target == null)
        {
            return;
        }
        AudioManager.PlaySound(attackSound, 0.1f);
        // With no bullet path the damage is dealt directly; otherwise a pooled projectile is
        // spawned.
        if (string.IsNullOrEmpty(bullet))
        {
            target.TakeDamage(damage);
        }
        else
        {
            GameObject bul = PoolManager.Instance.BorrowResource(bullet);
            BattleScene.Instance.enemiesRoot.AttachChild(bul.transform);
            ZombieBullet zombieBullet = bul.GetComponent<ZombieBullet>();
            if (zombieBullet != null)
            {
                bul.transform.position = bulletTransform.position;

                // Random spread of up to plus or minus bulletOffset degrees; e.g. an offset of 10
                // with Random.value 0.75 gives 5 degrees.
                bul.transform.localEulerAngles = new Vector3(0, 0, (UnityEngine.Random.value - 0.5f) * 2 * bulletOffset);

                // Scales the bullet by this zombie's size relative to its default, so a zombie at
                // twice its default size fires a bullet twice its default size.
                bul.transform.localScale = zombieBullet.defaultlocalScale * transform.localScale.x / defaultlocalScale.x;

                zombieBullet.damage = this.damage;
                zombieBullet.maxDistance = attackRangeX;
                // The horizontal speed is positive when Flipped and negative otherwise.
                zombieBullet.moveSpeed = new Vector2(this.bulletSpeed * (Flipped ? 1 : -1), 0);
                zombieBullet.maxDistance = bulletMaxDistance;
                zombieBullet.target = target.transform;
                zombieBullet._weapon = null;
                zombieBullet.Init(PoolManager.Instance._resourcePool[bullet]);
                zombieBullet.SetFlipped(Flipped);
            }
            else
            {
                // A prefab without ZombieBullet may be a Trap, which gets a fixed id and the
                // opposite flip.
                Trap trap = bul.GetComponent<Trap>();
                if (trap != null)
                {
                    trap.id = 3110;//炸弹人投掷手榴弹  
                    trap.Init(PoolManager.Instance._resourcePool[bullet]);
                    trap.SetFlipped(!Flipped);
                }
            }
        }
    }
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (target != null && collision.gameObject == target.gameObject)
        {
            return;
        }
        // Touching a Character tagged Fence makes it the target; other contacts go to the current
        // AttackMoveState, if there is one.
        if (collision.gameObject.GetComponent<Character>() != null && collision.gameObject.GetComponent<Character>().CompareTag("Fence"))
        {
            target = collision.gameObject.GetComponent<Character>();
        }
        else if(currState is AttackMoveState)
        {
            (currState as AttackMoveState).OnCollisionEnter2D(collision);
        }
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (target != null && collision.gameObject == target.gameObject)
        {
            return;
        }
        // Staying in contact with a fence does not retarget; other ongoing contacts also reach the
        // AttackMoveState enter handler.
        if (collision.gameObject.GetComponent<Character>() != null && collision.gameObject.GetComponent<Character>().CompareTag("Fence"))
        {
        }else if (currState is AttackMoveState)
        {
            (currState as AttackMoveState).OnCollisionEnter2D(collision);
        }
    }


    //染色
    private IEnumerator TintParts(SpriteRenderer[] parts, Color c, float duration)
    {
        float t = 0;
        // Each fixed-update step lerps every part toward c by t/duration, then all parts snap back
        // to white; e.g. with a duration of 0.2 they turn red over about 0.2 seconds.
        while (t < duration)
        {
            t += Time.deltaTime;
            foreach (SpriteRenderer part in damageTintParts)
            {
                    part.color = Color.Lerp(part.color, c, t / duration);
            }
            yield return new WaitForFixedUpdate();
        }
        foreach (SpriteRenderer part in damageTintParts)
        {
                part.color = Color.white;
        }
    }

    /// <summary>
    /// return true based on real damage taken
    /// </summary>
    public override bool TakeDamage(float damage, int attackType = (int)WeaponAttackType.Melee, bool ignoreArmor = false)
    {
        // The beidaflag toggle happens on every hit attempt, before base.TakeDamage decides
        // whether damage landed.
        if (IsZomibe1_())
        {
            animator.SetBool("beidaflag", takedamageFlag);
            takedamageFlag = !takedamageFlag;
        }
        if (base.TakeDamage(damage, attackType, ignoreArmor))
        {
            if (bodyRoot == null || !isBodyRed)
            {
            }
            else if (parts == null)
            {
                parts = new List<SpriteRenderer>();
                foreach (var t in bodyRoot.transform.GetComponentsInChildren<SpriteRenderer>())
                {
                    if (t.gameObject.layer == 9)
                        parts.Add(t);
                }
                damageTintParts = parts.ToArray();
            }
            StartCoroutine(TintParts(damageTintParts, Color.red, 0.2f));
            // The armor hides below half life; e.g. 40 of 100 life gives 0.4.
            if (armorGameObject != null && life / lifeMax < 0.5f)//护甲
            {
                armorGameObject.SetActive(false);
            }

            // Any hit that lands outside Break forces Attacking and retargets, waking a sleeping
            // Passive or Guard zombie first.
            if (attackMode != ZombieAttackMode.Break)
            {
                if (sleepFlag)
                {
                    if (attackMode == ZombieAttackMode.Passive || attackMode == ZombieAttackMode.Guard)
                    {
                        DestroyExtraPrefab(PoolManager.ZombieSleepFilePath);
                        sleepFlag = false;
                    }
                }

                if (attackMode != ZombieAttackMode.Attacking)
                    attackMode = ZombieAttackMode.Attacking;

                target = FindTarget();
            }
            return true;
        }
        return false;
    }

    public bool AddDaoBreakTime(int t)
    {
        // Returns true when Break was triggered now or is already active, and false otherwise.
        if (!IsZomibe1()) return false;
        if (breakHitTime <= 0)
            return false;
        if (!attackMode.Equals(ZombieAttackMode.Break))
        {
            // With breakHitTime 9, the crack effects show when the total equals 3 and 6, and
            // reaching 9 triggers a 3 second Break. A total that jumps past a mark without
            // equalling it shows no effect for that mark.
            breakLifeTemp += t;
            if (breakLifeTemp >= breakHitTime)
            {
                breakLifeTemp = 0;
                Break(3);
                return true;
            }
            else
            {
                if (breakLifeTemp == breakHitTime / 3)
                {
                    AddExtraPrefab(PoolManager.ZombieBreak1FilePath, Vector3.zero, 0, 1, transform, null);
                }
                else if (breakLifeTemp == breakHitTime *2 / 3)
                {
                    AddExtraPrefab(PoolManager.ZombieBreak2FilePath, Vector3.zero, 0, 1, transform, null);
                }
                return false;
            }
        }
        else
        {
            return true;
        }
    }

    public void Break(float duration)
    {
        if (Dying)
        {
            return;
        }
        if (!IsZomibe1()) return;
        if (duration <= 0) return;
        // A shorter Break never cuts a running one short, and the UI breakCooldown likewise only
        // grows.
        if (breakTime < duration)
            breakTime = duration;
        if (BattleUIController.Instance.breakCooldown < duration)
        {
            BattleUIController.Instance.breakCooldown = duration;
        }
        attackMode = ZombieAttackMode.Break;
        AudioManager.PlaySound(AudioManager.BreakSound, 0.1f);
        AddExtraPrefab(PoolManager.Hit_fly_effectFilePath, new Vector3(0, 0.6f), 0, 1, null, null);
        AddExtraPrefab(PoolManager.ZombieBreak3FilePath, Vector3.zero, 0, 1, transform, null);
        BattleScene.Instance.currBreakZombie.Add(this);

    }

    public override void Knockback(float dist)
    {
        // Broken zombies ignore knockback, and Freeze returns false for them.
        if (attackMode == ZombieAttackMode.Break)
            return;
        base.Knockback(dist);
    }

    public override bool Freeze(float duration)
    {
        if(attackMode == ZombieAttackMode.Break)
            return false;
        return base.Freeze(duration);
    }

    public override void Freezing(bool state)
    {
        // Zombies for which IsZomibe1_ is true only set the freezed animator flag, skipping the
        // base freeze handling.
        if (IsZomibe1_())
        {
            if (state)
            {
                animator.SetBool("freezed", true);
            }
            else
            {
                animator.SetBool("freezed", false);
            }
        }
        else
        {
            base.Freezing(state);
        }
    }

    public bool IsZomibe1()
    {
        // Matches on the id from Util.GetOriginalID rather than the raw id; the listed ids return
        // false and all others return true.
        int id = Util.GetOriginalID(this.id);
        switch (id)
        {
            case 16://蛋类小怪
            case 21:
            case 36:
                return false;
            default: return true;
        }
    }

    public bool IsZomibe1_()
    {
        int id = Util.GetOriginalID(this.id);
        switch (id)
        {
            case 15://不闪的怪
            case 16://蛋类小怪
            case 19:
            case 20:
            case 21:
            case 4:
            case 36:
            case 45:
                return false;
            default: return true;
        }
    }

    public override void Die()
    {
        // Leaves currBreakZombie before base.Die, keeping the battle's list in step.
        if (attackMode.Equals(ZombieAttackMode.Break))
        {
            BattleScene.Instance.currBreakZombie.Remove(this);
        }
        base.Die();
        // A BossBlood bar is not hidden here.
        if (lifeBar != null&&!(lifeBar is BossBlood))
        {
            lifeBar.HideBlood();
        }
        RemainsPrefab();
        if (lightingCircle != null)
        {
            lightingCircle.transform.parent.gameObject.SetActive(false);
        }
    }

    public override void OnDead()
    {
        // Returns every attached skill object, so skills must be set before death.
        for (int i = 0; i < skills.Length; i++)
        {
            skills[i].Return();
        }
        if (hitEffectPos != null)
            hitEffectPos.DestroyAllChild();
        base.OnDead();

    }
    public virtual GameObject RemainsPrefab()
    {
        if (!string.IsNullOrEmpty(remainsPrefab))
        {
            
            GameObject remains = PoolManager.Instance.BorrowResource(remainsPrefab);
            if (remains == null) return null;
            remains.transform.position = transform.position;
            remains.transform.rotation = transform.rotation;
            remains.transform.parent = BattleScene.Instance.enemiesRoot;
            remains.transform.RandomOneChildActive();

            ZombieBlood zombieBlood = remains.GetComponent<ZombieBlood>();
            if (zombieBlood != null)
            {
                zombieBlood.Init(PoolManager.Instance._resourcePool[remainsPrefab]);
                // Remains scale with the zombie's size relative to its default; e.g. a zombie at
                // 1.5 times default leaves remains 1.5 times theirs. Without a ZombieBlood, the
                // ratio scales Vector3.one instead.
                zombieBlood.transform.localScale = zombieBlood.defaultlocalScale * transform.localScale.x / defaultlocalScale.x;
            }
            else
            {
                remains.transform.localScale = Vector3.one * transform.localScale.x / defaultlocalScale.x;
            }
            return remains;
        }
        return null;
    }

    public override void OnAttack()
    {        
        if (target == null)
        {
            return;
        }
        Vector3 dist = GetRealDistance(target);
        // A target in range is attacked; a zombie with a bullet path also fires when the target is
        // out of range.
        if (Mathf.Abs(dist.x) <= attackRangeX && Mathf.Abs(dist.y) <= attackRangeY)
        {
            Attack(target);
        }
        else if (!string.IsNullOrEmpty(bullet))
        {//远程
            Attack(target);
        }
    }

    public virtual void OnCastSkill(ZombieSkill skill)
    {
        // Starts the cast that UpdateBehaviour watches and resets its 5 second cap.
        castingSkill = skill;
        castingSkillTime = 5f;
    }

    public virtual void OnFinishSkill()
    {
        castingSkill = null;
    }

    public void HeadBoom()
    {
        AddExtraPrefab(PoolManager.HeadBoomFilePath, new Vector3(0, 1), 0, -1, null, null);
        // Death follows 0.1 seconds after the effect starts.
        StartCoroutine(HeadBoomDie(0.1f));
    }
    private IEnumerator HeadBoomDie(float duration)
    {
        yield return new WaitForSeconds(duration);
        this.Die();

    }

    public override void SetUnStatic()
    {
        base.SetUnStatic();
        // During Break, this ends the stun on the next UpdateBreak and starts the 0.7 s recovery.
        breakTime = 0;
    }

    public override void ShowDamage(float damage, int attackType)
    {
        // The listed attack types use the zombie's own damage text: Type.BaoTou when dying from
        // type 8, Type.BaoJi during Break, and plain otherwise. Other types use the base display.
        switch (attackType)
        {
            case 2://DaoAttack:
            case 3:
            case 5://BaoAttack = 5,
            case 6://ShengJianYiAttack = 6,
            case 7://ShengJianErAttack = 7,
            case 8://TouAttack:
                DamageText.Type t = DamageText.Type.None;
                if (Dying && (attackType == 8))
                {
                    t = DamageText.Type.BaoTou;
                }
                else if (attackMode == ZombieAttackMode.Break)
                {
                    t = DamageText.Type.BaoJi;
                }
                DamageText.Show((int)damage, transform.position + new Vector3(0, 1, 0),t);
                break;
            default:base.ShowDamage(damage,attackType);
                break;
        }
    }
}
