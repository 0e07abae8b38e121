/*
 * Poison gas that stays 4 units left of the main camera and damages only the hero. Init runs the
 * base setup, registers the gas in scenePoisonGas and calls PoisonGasInfo. PoisonGasInfo stops
 * attacking, mutes the particles and shows an info prefab whose callback turns emission and
 * attacking back on. IntervalDisappear pauses the gas by setting _disappearTime to 0 and recording
 * PlayTime. While paused, Update measures elapsed play time and calls PoisonGasInfo after 20 s.
 * Otherwise it counts down and attacks like the base trap.
 */
using UnityEngine;

/// <summary>
/// 毒烟雾
/// </summary>
public class Trap_PoisonGas : Trap
{
	
	private float _disappearTime;//消失时间
	private float lastPlayTime;
	
	public ParticleSystem ParticleControl;

	private float disappearTime = 20f;
	
	public override void Init(GameObjectPool pool)
	{
		base.Init(pool);

		//为毒雾场景添加实例
		BattleScene.Instance.scenePoisonGas.Add(this);

		//设定出场位置
		Vector3 tempPos = Camera.main.transform.position - new Vector3(4f , 0 , 0);
		tempPos.z = 0;
		transform.position = tempPos;
		
		//提示毒雾框架添加
		PoisonGasInfo();
		
		//计时
		_disappearTime = disappearTime;
		
	}
	
	protected override void Update()
	{

		//锁定对应位置
		Vector3 tempPos = Camera.main.transform.position - new Vector3(4f , 0 , 0);
		tempPos.z = 0;
		transform.position = tempPos;

		// _disappearTime equals disappearTime while active and drops below it only after
		// IntervalDisappear. Example: a pause at PlayTime 100 ends at 120, when elapsed reaches
		// 20.
		if (_disappearTime < disappearTime) 
		{
			_disappearTime = BattleScene.Instance.PlayTime - lastPlayTime;
			if (_disappearTime >= disappearTime)
			{
                PoisonGasInfo();
            }
            return;
        }
	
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
        if (_damageInterval < 0)
        {
            OnAttack();
            _damageInterval = damageInterval;
        }

	}
	
	public override void OnAttack()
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

		//伤害消毒对象， 生命低于1的，伤害按百分比计算
		if(_damageToHero < 1)
		{	
			hero.TakeDamageByScale(_damageToHero, 0, true);
		}else{
			hero.TakeDamage(_damageToHero, 0, true);
		}
        
		if (attackSoundFilePath != null)
		{
			AudioManager.PlaySound(attackSoundFilePath, 0.1f);
		}
	}
	
	//毒雾消失
	public virtual void IntervalDisappear()
	{
		//设置不可伤害
		OnStopAttack();

		//爆炸消失
		_disappearTime = 0f;
		lastPlayTime = BattleScene.Instance.PlayTime;
		ParticleControl.enableEmission = false;

        if (BattleScene.Instance.quest.objectives is QuestObjective_Escape)
        {
            QuestObjective_Escape escapeObj = (QuestObjective_Escape)BattleScene.Instance.quest.objectives;
            // Sets the escape objective's timeCount to the PlayTime at which the gas is due back:
            // now + 20.
            escapeObj.timeCount = (disappearTime + BattleScene.Instance.PlayTime);
        }

	}
	
	public virtual void PoisonGasInfo()
	{
		OnStopAttack();
		
		_disappearTime = disappearTime;
		
		//爆炸效果消失
		ParticleControl.enableEmission = false;
		AddExtraPrefab( PoolManager.PoisonFasFilePath, new Vector3(0, 0, 2), 0, 2, BattleUIController.Instance.transform, () =>
            {
            	ParticleControl.enableEmission = true;
            	OnCanAttack();
            });
	}
	
	public virtual void AddExtraPrefab(string PrefabPath, Vector3 pos, float delayTime = 0, float lastTime = -1, Transform parentRoot = null, System.Action callback = null)
    {
       
        // The coroutine runs on this trap, so it stops if the trap's GameObject is deactivated or
        // destroyed.
        StartCoroutine(Util.CoroutineDestroyExtraPrefab(this, PrefabPath, pos, delayTime, lastTime, parentRoot, callback));
    }
}
