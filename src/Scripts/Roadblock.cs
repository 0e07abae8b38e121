/*
 * Obstacle character: when applyData is set, it reads zombie data by id for defence type, life,
 * sounds and scale. It plays a hit animation when damage is accepted and keeps its life bar hidden
 * at init and death. InitData runs in Awake and again in Init before base.Init.
 */
using UnityEngine;

public class Roadblock : Character
{

	public bool applyData;
	
	public override void Init(GameObjectPool pool)
	{
		InitData();
		
		base.Init(pool);
		
		if(lifeBar != null)
		{
			lifeBar.HideBlood();
		}
	}

	public virtual void InitData()
	{
		if(applyData)
		{
			ZombieData data = DataManager.Zombies.GetObject(id);
			if(data == null)
			{
				// Missing data for the id stops initialization with an exception.
				throw new UnityException("Can't find zombie data by id:" + id);
			}
			
			defenceType = data.DefenceType;
			
			// Life
			float lifeScale = 1;

			// Life scales by the level's LifeScale only inside a battle scene and only for
			// LevelControl data; e.g. 200 * 1.5 = 300.
			if(BattleScene.Instance != null && data.LevelControl)
			{
				lifeScale = BattleScene.Instance.levelData.LifeScale;
			}
			lifeMax = data.LifeMax * lifeScale;
			
			// Sound
			hitSound = data.HurtSoundPath;
			dieSound = data.DieSoundPath;
			
			// Scale
			transform.localScale = defaultlocalScale * data.PrefabScale;
		}
	}

	protected override void Awake ()
	{
		base.Awake();

		// base.Awake records defaultlocalScale first, and InitData multiplies it by the prefab
		// scale.
		InitData();
	}
	
	public override bool TakeDamage(float damage, int attackType = 0, bool ignoreArmor = false)
	{
		if(base.TakeDamage(damage, attackType, ignoreArmor))
		{
			// The hit trigger fires only when the base accepted the damage.
			animator.SetTrigger("hit");
			
			return true;
		}
		
		return false;
	}
	
	public override void Die()
	{
		base.Die();
		
		if(lifeBar != null)
		{
			lifeBar.HideBlood();
		}
	}
}
