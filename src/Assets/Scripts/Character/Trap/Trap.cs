/*
 * Trap configured from the zombie data table by id. InitData runs from both Start and Init. It
 * reads attack box half-sizes, interval, hero damage (Damage), zombie damage (BulletSpeed) and
 * sounds. If MoveSpeed is 1, the trap moves onto the hero; the y position is then clamped and the
 * scale set. Update only counts down after OnCanAttack enables attacking, calling OnAttack once
 * per interval. OnAttack hits the hero and every non-dying enemy inside the box around
 * _currDamageCenter. OnDead returns the object to the pool given to Init, or destroys it.
 */
using UnityEngine;

/// <summary>
/// 陷阱类
/// </summary>
public class Trap : SceneObject
{
	public int id;
	public float attackRangeX;
	public float attackRangeY;
	public float damageToHero;//陷阱对英雄的伤害
    public float damageToZombie;//陷阱对僵尸的伤害    
    protected float _damageToHero;
    protected float _damageToZombie;
	public Animator animator;
	public int AttackType;

	public Transform center;//中心点
	protected Transform _currDamageCenter;//陷阱产生伤害的位置
	
	public float damageInterval;//伤害间隔
	
	protected float _damageInterval;
	
	protected string appearSoundFilePath;//陷阱出现的音效
	protected string attackSoundFilePath;//陷阱攻击的音效
	
	protected bool _canAttack = false;
	
	protected GameObjectPool pool;//陷阱池

	//这两个对象是为了迎合美术画面的修改而定义为共有的
	public bool flipped;
	public Transform[] _pivot = new Transform[1];
    public float maxPosY;
	public float minPosY = -1.9f;
    

	void Start()
	{
		InitData();
	}
	
	public virtual void Init(GameObjectPool pool)
	{
		this.pool = pool;
		InitData();
	}
	
	protected virtual void InitData()
	{
		ZombieData data = DataManager.Zombies.GetObject(id);
		if (data == null)
		{
			throw new UnityException("Can't find trap data");
		}
		
		attackRangeX = data.AttackRangeX;
		attackRangeY = data.AttackRangeY;
		damageInterval = data.AttackInterval;
		
		damageToHero = data.Damage;
        // The BulletSpeed column is read as the damage dealt to zombies.
        damageToZombie = data.BulletSpeed;
		
		appearSoundFilePath = data.StartChastSoundPath;
		attackSoundFilePath = data.AttackSoundPath;
		
		
		// MoveSpeed is read as a flag: only exactly 1 places the trap at the hero's position.
		bool changePos = data.MoveSpeed == 1;
		Vector3 pos = transform.position;
		//陷阱出现在英雄的坐标上
		if (changePos)
		{
			pos.x = BattleScene.Instance.hero.transform.position.x;
			pos.y = BattleScene.Instance.hero.transform.position.y;
		}
        // The clamp applies even when the trap was not moved. Example: a hero at y -3 gives a trap
        // at minPosY -1.9.
        pos.y = Mathf.Clamp(pos.y, minPosY, maxPosY);
        transform.position = pos;
		transform.localScale = defaultlocalScale * data.PrefabScale;
		
		// Working copies: subclasses and OnAttack read the underscored values, while the public
		// ones keep the data-table values.
		_damageInterval = damageInterval;
		
		_damageToHero = damageToHero;
        _damageToZombie = damageToZombie;
		
		_currDamageCenter = center;

	}
	
	protected override void Update()
	{
		if (!_canAttack)
		{
			return;
		}
		
		//攻击间隔设为<=0时不产生伤害
		if (damageInterval <= 0)
		{
			return;
		}
		
		_damageInterval -= Time.deltaTime;
		// Example: interval 1.5 fires about 1.5 s after enabling and again every 1.5 s. Any
		// overshoot below zero is dropped when the counter resets.
		if (_damageInterval < 0)
		{
			OnAttack();
			_damageInterval = damageInterval;
		}
	}
	
	public virtual void OnAttack()
	{
		if (BattleScene.Instance.isComplete)
		{
			return;
		}
		
		Character hero = BattleScene.Instance.hero;
		
		if (hero == null)
		{
			return;
		}
		
		Vector3 dvalue = hero.transform.position - _currDamageCenter.position;
		
		// Axis-aligned box test. With X 2 and Y 1, a hero at offset (1.5, -0.8) is hit, but one at
		// (2.1, 0) is not.
		if (Mathf.Abs(dvalue.x) <= attackRangeX && Mathf.Abs(dvalue.y) <= attackRangeY)
		{
			hero.TakeDamage(_damageToHero);
		}

		Character[] enemies = BattleScene.Instance.GetEnemies ();
		//遍历每一个僵尸。发动攻击
		foreach(Character zombie in enemies)
        {
			//跳过正在死亡的僵尸
			if(zombie.Dying)
				continue;
			//僵尸在陷阱攻击范围内
			Vector3 dvalue_ = zombie.transform.position - _currDamageCenter.position;
			if (Mathf.Abs(dvalue_.x) <= attackRangeX && Mathf.Abs(dvalue_.y) <= attackRangeY)
			{
				// Zombies take scaled damage with the trap's AttackType, while the hero takes flat
				// damage.
				zombie.TakeDamageByScale(_damageToZombie , this.AttackType);
			}
        }
		if (attackSoundFilePath != null)
		{
			AudioManager.PlaySound(attackSoundFilePath, 0.1f);
		}
			
	}
	
	public virtual void OnDead()
	{
		if (pool != null)
		{
			pool.Return(gameObject);
		}
		else
		{
            Destroy(gameObject);
		}
	}
	
	public virtual void OnStopAttack()
	{
		_canAttack = false;
	}
	
	public virtual void OnCanAttack()
	{
		_canAttack = true;
		// Attacks immediately when enabled. The countdown then continues from whatever
		// _damageInterval holds.
		OnAttack();
	}

	public void OnFirstSound()
	{
		AudioManager.PlaySound(appearSoundFilePath, 0.1f);
	}

	public void SetFlipped(bool flipped)
	{
		this.flipped = flipped;
		foreach (Transform pivot in _pivot)
		{
			Vector3 localScalse = pivot.localScale;
			// true gives a positive x scale and false a negative one, whatever the pivot's
			// previous sign.
			localScalse.x = Mathf.Abs(localScalse.x) * (flipped? 1: -1);
			pivot.localScale = localScalse;
		}
	}
}
