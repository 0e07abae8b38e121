/*
 * Turns damage dealt to a boss target into a score and then gold. LootCorrection runs per hit: it
 * buckets the target's life fraction into stages and picks one of four loot prefabs prepared by
 * InitDmageLootObj. It then sets the target's damage scale and loot count and adds to the score
 * through CountScore. InitRuleScale sets the gold rate by difficulty, and GoldByScore converts the
 * capped score into gold; the inherited time limit still applies.
 */
using UnityEngine;

public class QuestObjective_Gold : QuestObjective_TJL   
{
    public float scoreCount;
    public float target_bossLifeMax;
    public int bossLifeStage = 1;
    private float damageToScoreScale = 0.05f;    //开始阶段(2/3血量之前)的计分比例
    private float damageToScoreScale_Final = 0.1f;   //boss掉血到1/3的时候的计分比例
    private float scoreToGoldScale = 0.1f;     //最终计分转化成金币的比例
    private GameObject[] lootDamage = new GameObject[4];    //掉落显示伤害的loot prefab的数组

    /// <summary>
    /// base.Start resets elapsed time before the score state is cleared.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        bossLifeStage = 1;
        scoreCount = 0;
    }
    //初始化boss被击打掉血时候的伤害获得比例
    public void InitRuleScale(int hardLevel)
    {
        // Only the score-to-gold rate differs across levels 1 to 3; any other level keeps the
        // current values.
        if(hardLevel==1)
        {
            damageToScoreScale = 0.05f;    
            damageToScoreScale_Final = 0.1f;    
            scoreToGoldScale = 0.1f;
        }
        else if(hardLevel==2)
        {
            damageToScoreScale = 0.05f;    
            damageToScoreScale_Final = 0.1f;    
            scoreToGoldScale = 0.083333f;
        }
        else if(hardLevel==3)
        {
            damageToScoreScale = 0.05f;    
            damageToScoreScale_Final = 0.1f;    
            scoreToGoldScale = 0.033333f;
        }

    }
    //    初始化四种prefab 不同颜色的字体用于区别boss血量阶段 由低伤害到高伤害
    //颜色为 白 绿 蓝 紫 
    public void InitDmageLootObj()
    {
        // Loads Gold1 to Gold4 into lootDamage slots 0 to 3 in order, so LootCorrection's color
        // index maps straight to a prefab. Each object is initialized and returned to the pool,
        // and only its reference is kept.
        int[] colorType = new int[]{1,2,3,4};
        for(int i=0;i<colorType.Length;i++)
        {
            string lootPath = "Prefab/Loot/Gold" + colorType[i];
            GameObject obj = PoolManager.Instance.BorrowResource(lootPath);
            lootDamage[i] = obj;

            Loot loot = obj.GetComponent<Loot>();
            loot.Init(PoolManager.Instance._resourcePool[lootPath]);
            loot.value = 0;
            loot.resourcePath = lootPath;
            //返回池子
            PoolManager.Instance.ReturnResource(lootPath, obj);

        }
    }
    //更改boss的掉落金币数量 根据伤害吸收 boss的生命比例来额外给出奖励
	public void LootCorrection(Soldier_Logistics questTarget, float damage = 0)
	{
        //以下只涉及不同血量阶段表现 
        float[] scale = new float[] { 1f*1.5f, 1f, 0.7f};
        LevelData levelData = BattleScene.Instance.levelData;
        //后期bosss拿金币扣血限制值 = 关卡数据获得金币统一扣血限制值 
        float damageLimit_PerLoot = levelData.ScoreLife;

        //根据boss不同的血量阶段来给出loot奖励获得 　
        float currBossLife = questTarget.life;
        // e.g. life 500 of 1200 gives about 0.417, which falls in stage 2.
        float bossLifeScale = currBossLife / questTarget.lifeMax;
        int colorIndex = 0;
		if(bossLifeScale > 0.66666666f)
		{
			bossLifeStage = 1;
            colorIndex = 0;
		}
		else if(bossLifeScale <= 0.66666666f && bossLifeScale > 0.33333334f)
		{
			bossLifeStage = 2;
            colorIndex = 1;
		}
		else
		{
			bossLifeStage = 3;
            colorIndex = 1;
		}
        //进入boss isLastStage阶段　不管当前boss血量是多少　都直接给出最高级的loot表现
		if(questTarget.goldLevel_FinalStage)
		{
			// The final-stage flag overrides the life bucket with stage 4 and color index 2.
			bossLifeStage = 4;
            colorIndex = 2;
		}
        //如果该次伤害造成的伤害大于限制 则显示最高级的伤害表现
		if(damage > damageLimit_PerLoot)
		{
            // A hit above the level's ScoreLife limit raises the color one step, so the highest
            // index reached is 3, the last lootDamage slot.
            colorIndex++;
		}
        //拥有不同血量阶段的掉落比
        questTarget.damageScale = scale[Mathf.Clamp(bossLifeStage - 1, 0, 2)];
        // The damageScale set just above indexes scale by stage minus one, clamped to 0..2: stage
        // 1 gets 1.5, stage 2 gets 1, and stages 3 and 4 get 0.7. The loot count below gives 1, 2,
        // 3 and 3 for stages 1 to 4.
        questTarget._damageLoot.lootObj = lootDamage[colorIndex];
        questTarget._damageLoot.lootCount = Mathf.Clamp(bossLifeStage, 1, 3); ;
        questTarget._damageLoot.lootValue = 0;
        //计算获得分数
        CountScore(damage);
	}
    //计算分数：计算当次伤害获得score描述，判断增长幅度
    public void CountScore(float damage)
    {
        //当前为第一阶段计分
        float damageToScoreScale_toUse = damageToScoreScale;
        //boss生命线低于1/3了
        if(scoreCount >= target_bossLifeMax*damageToScoreScale)
        {
            //使用进入最终阶段的计分比例
            damageToScoreScale_toUse = damageToScoreScale_Final;
        }
        // The rate is chosen before adding, once scoreCount has reached target_bossLifeMax times
        // the first rate. e.g. with life max 10000 and rate 0.05 the switch comes at score 500,
        // after which each point of damage scores 0.1.
        scoreCount += damage * damageToScoreScale_toUse;
        BattleUIController.Instance.scoreCount.ShowScore((int)scoreCount);
    }
    //用户 当做金币的数明和存储
    public int GoldByScore()
    {
        // Score is capped at life max times the first rate plus a quarter of life max times the
        // final rate; e.g. 10000 gives 500 + 250 = 750, which is 75 gold at level 1. Reaching the
        // cap sets bossLifeStage to 5.
        int goldCount = 0;
        //总阶段时间
        float finalTime =　target_bossLifeMax * damageToScoreScale + target_bossLifeMax*0.25f*damageToScoreScale_Final;
        //按照最大时间来分配金币
        float timeToUse = Mathf.Clamp(scoreCount,0,finalTime);
        //如果超出最大时间
        if(timeToUse == finalTime)
        {
            //进入最终阶段　头顶显示　暴击表现
            bossLifeStage = 5;
        }
        //如果没有达到最大阶段 则计算得分按照比例换算成金币 
        goldCount = (int)(timeToUse * scoreToGoldScale);
        return goldCount;
    }
}
