/*
 * Supply soldier that scatters loot each time it takes damage and survives. InitData reads the
 * zombie record: AttackRangeX picks the gold prefab, AttackRangeY the loot count and Gold the loot
 * value. It then configures one pooled loot object, which _damageLoot references. In gold-quest
 * levels, TakeDamage works with QuestObjective_Gold: a hit that would take life to 1 or less
 * instead pins life at 1 and enters goldLevel_FinalStage. During that stage, hits only correct
 * loot and drop items until the extra time runs out. After that, UpdateBehaviour deals 1 damage
 * per frame through the normal path.
 */
using UnityEngine;

/// <summary>
/// 补给士兵
/// </summary>
public class Soldier_Logistics : Zombie
{
	public float wanderingProbability = 0.01f;	//进入漂泊模式的概率
    public LootUnit _damageLoot = new LootUnit();  //接受伤害所产生的物品
    private string damageLootPrefabPath;

	protected Vector3? _wanderTarget = null;
	private float fixedDamage = 0f;
    private float lastLife = 0f;              //上一次的生命值
    public bool goldLevel_FinalStage;            //进入金币地图最终阶段

	public override void InitData ()
	{
		base.InitData();


		if(applyData)
		{
			ZombieData data = DataManager.Zombies.GetObject(id);
			if (data == null)
			{
				throw new UnityException("Can't find zombie data by id:" + id);
			}

            //读取受伤害后获取的物品数据并初始化explosionLoot
            damageLootPrefabPath = "Prefab/Loot/Gold" + (int)data.AttackRangeX;
            GameObject lootObj = PoolManager.Instance.BorrowResource(damageLootPrefabPath);
            _damageLoot.lootObj = lootObj;
            _damageLoot.lootCount = (int)data.AttackRangeY;
            _damageLoot.lootValue = data.Gold;
            Loot loot = lootObj.GetComponent<Loot>();
            // The loot is given the pool registered under the same path, plus its value and path.
            // It is then handed back to the pool, while _damageLoot keeps the reference.
            loot.Init(PoolManager.Instance._resourcePool[damageLootPrefabPath]);
            loot.value = _damageLoot.lootValue;
            loot.resourcePath = damageLootPrefabPath;
            PoolManager.Instance.ReturnResource(damageLootPrefabPath, lootObj);
			// TakeDamage reads this value as follows: 0 uses the incoming damage, a value above 1
			// is a flat damage per hit, and a value in (0,1] is a fraction of lifeMax.
			fixedDamage = this.damage; //是否采用设定战斗力，需要在关卡Tool处设定ZombiesData
    	}
        isFaceLeft = -1;

        //金币关卡的修正
        if (BattleScene.Instance.quest.objectives is QuestObjective_Gold)
        {
            QuestObjective_Gold goldObjectives = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
            goldObjectives.target_bossLifeMax = this.lifeMax;
            goldObjectives.InitDmageLootObj();
            goldObjectives.LootCorrection(this, 0f);
            goldLevel_FinalStage = false;
        }
	}
	
	protected override void UpdateBehaviour ()
	{
		base.UpdateBehaviour();
        if (attackMode == ZombieAttackMode.Break)
        {
            return;
        }
        //金币关卡的时间
        if (goldLevel_FinalStage )
        {
            if (BattleUIController.Instance.goldLevel_ExtraTime.extraReward_TimeOut)
            {
                // Applied every Update once extra time has run out. Because the timeout is set by
                // then, TakeDamage skips the final-stage branch and reduces life normally.
                this.TakeDamage(1f);
            }
        }

	}
	
	public override bool TakeDamage (float damage, int attackType = 0, bool ignoreArmor = false)
	{
        // A factor of zero or less means this attack type cannot hurt this defence type: no damage
        // and no loot.
        float rate = DataManager.GetAttackDefenceFactor(attackType, this.defenceType);
        if (rate <= 0f)
        {
            //防御力为0时无法得到抚恤物品
            return false;
        }

        attackType = 0;//使其在职业倍率时为1倍后不再计算职业倍率

        //金币关卡的修正
        if (BattleScene.Instance.quest.objectives is QuestObjective_Gold)
        {
            QuestObjective_Gold goldObjectives = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
            // Damage as the boss would really feel it, used only for the gold-quest checks.
            // Example: 40 × rate 1.5 × damageScale 0.5 = 30.
            float bossDamage = damage;
            bossDamage *= rate;
            bossDamage *= damageScale;
            if (goldLevel_FinalStage)
            {
                //完毕后对boss的最后一准金币修正
               if( !BattleUIController.Instance.goldLevel_ExtraTime.extraReward_TimeOut)
               {
                   
                   // In the final stage before timeout, a hit only updates the gold correction,
                   // shows the number and drops loot. Life stays at 1 and false is returned.
                   goldObjectives.LootCorrection(this, bossDamage);
                   ShowDamage(bossDamage, attackType);
                   Vector3 pos = transform.position;
                   StartCoroutine(LootObj(_damageLoot, pos));
                   return false;
               }
            }
            else
            {
                //读完条前的最后一准
                if (life - 1 <= bossDamage && !BattleScene.Instance.quest.isFinished)
                {
                    goldLevel_FinalStage = true;
                    ShowDamage(life - 1f, attackType);
                    life = 1f;
                    UpdateLifeBar();
                    //最后一准的补充奖励信息
                    AddExtraPrefab(PoolManager.ExtralRewardInfoFilePath, new Vector3(0, 0, 2), 0f, 2f, BattleUIController.Instance.transform, () =>
                    {
                        // The extra-time countdown starts only when the 2-second reward-info
                        // prefab ends, and it is tied to this soldier's life bar.
                        BattleUIController.Instance.goldLevel_ExtraTime.StartTimeCount(lifeBar);
                    });
                    // Also extends the gold objective's timeCount by 20.
                    goldObjectives.timeCount += 20f;
                    return false;
                }
            }
        }
        
        if (fixedDamage > 0f)
        {
            //使用固定战斗力,将百分比替换为真实战斗力
            float f_Damage = fixedDamage > 1f ? fixedDamage : lifeMax * fixedDamage ;
            if (base.TakeDamage(f_Damage, attackType, ignoreArmor))
            {
                if (!Dying)
                {
                    Vector3 pos = transform.position;
                    StartCoroutine(LootObj(_damageLoot, pos));
                }
				return true;
            }
        }
        else
        {
            // Saving life first lets the gold correction below use the life actually lost after
            // base processing, not the raw damage.
            lastLife = life;
            
            if (base.TakeDamage(damage, attackType, ignoreArmor))
            {
                if (!Dying)
                {
                    //金币关卡的修正
                    if (BattleScene.Instance.quest.objectives is QuestObjective_Gold)
                    {
                        QuestObjective_Gold goldObjectives = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
                        goldObjectives.LootCorrection(this, lastLife - life);
                    }
                    Vector3 pos = transform.position;
                    StartCoroutine(LootObj(_damageLoot, pos));
                }

                return true;
            }
        }
        return false;
	}
}
