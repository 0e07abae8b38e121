/*
 * Full-screen bomb. Init registers it as BattleScene.lightScreen. InitData replaces the base
 * version completely: it reads no data table and only computes damage from the hero. Colliding
 * zombies take scale-1 damage, shake the screen, raise the survive objective's count and set the
 * first explosion position. Once the survive objective has failed, Update spawns explosion effects
 * 0.4 s apart around that position. After four, it marks itself Dying and calls OnAttack once to
 * damage the hero.
 */
using UnityEngine;

/// <summary>
/// 全屏炸弹类
/// </summary>
public class Trap_LightScreen : Trap {
	
	public float damage;
    /// <summary>
    /// Once true, Update does nothing more; it is set right after the fourth explosion.
    /// </summary>
    bool Dying = false;
    //炸弹第一次爆炸的位置
    Vector3 bombFirstPos;

    //炸弹的第一次爆炸和后续三次爆炸的间隔时间
    float BombCooldownTime;
    float BombCooldown = 0.4f;
    int BombCount = 4;

    Vector3 randomDeltaPos = Vector3.zero;

    public override void Init(GameObjectPool pool)
    {
        this.pool = pool;
        InitData();
        BattleScene.Instance.lightScreen = this;
        Dying = false;
    }

    protected override void InitData()
    {
        if (BattleScene.Instance.hero is Hero)
        {
            Hero hero = (Hero)BattleScene.Instance.hero;

            // 10% of hero lifeMax, scaled by level DamageScale and reduced by armor. Example:
            // lifeMax 1000, scale 1, armor 10 gives 0.6/1.6 = 0.375, so damage is 100 × 0.625 =
            // 62.5. Skipped when the hero is not a Hero.
            damage = (hero.lifeMax * 0.1f) * BattleScene.Instance.levelData.DamageScale * (1 - (hero.armor * 0.06f / (1 + hero.armor * 0.06f)));
        }
    }


    protected override void Update()
    {

        //Trap_LightScreen爆炸渎职，并输出伤害
        if (Dying)
            return;

        // BombCount starts at 4, so this runs once after the fourth spawn.
        if (BombCount <= 0)
        {
            Dying = true;
            OnAttack();
            return;
        }

        if (BattleScene.Instance.quest.objectives is QuestObjective_Survive &&
            (BattleScene.Instance.quest.objectives as QuestObjective_Survive).isFailed)
        {

			// BombCooldownTime starts at 0, so the first spawn happens on the frame after failure
			// is seen. Later spawns are BombCooldown (0.4 s) apart.
			if (BombCooldownTime >= 0) 
			{
				BombCooldownTime -= Time.deltaTime;
				return;
			} 

				

            GameObject bombObj = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionBaozhaFilePath);

            DamageBody db = bombObj.GetComponent<DamageBody>();

            // The effect's DamageBody is switched off, so the explosions are only visual here.
            if (db != null)
                db.enabled = false;

            AudioManager.PlaySound(AudioManager.Big_BoomFilePath, 0.1f);

            BattleScene.Instance.enemiesRoot.AttachChild(bombObj.transform, false);
            bombObj.transform.localScale = Vector3.one;
            bombObj.transform.localRotation = Quaternion.identity;
            // The offset is drawn after placing, so the first bomb sits exactly at bombFirstPos.
            // Each later bomb uses the previous draw. For example, offset x -0.5 gives (-1.5,
            // -0.5, 0).
            bombObj.transform.position = bombFirstPos + randomDeltaPos;

            float tempOffsetX = Random.Range(-1.7f, 0.3f);
            randomDeltaPos = new Vector3(tempOffsetX - 1, tempOffsetX, 0f);

            BombCount--;
            BombCooldownTime = BombCooldown;

            if (BombCount == 1)
            {
                // When one bomb is left, the trap's own Pivot visual is hidden.
                transform.FindChild("Pivot").gameObject.SetActive(false);
            }

        }
    }
	
	public override void OnAttack()
	{
		BattleScene.Instance.hero.TakeDamageByScale(10);
	}
	
	void OnCollisionEnter2D(Collision2D collision)
	{
		Character c = collision.gameObject.GetComponent<Character>();
		if (c == null)
		{
			return;
		}
		if (Util.IsZombie(c))
		{
            c.TakeDamageByScale(1f);
			BattleScene.Instance.ShakeScreen(0f, 0.07f, 0.87f, 5);

            if (BattleScene.Instance.quest.objectives is QuestObjective_Survive)
            {
               (BattleScene.Instance.quest.objectives as QuestObjective_Survive).targetParamCount++;
            }
			
            bombFirstPos = c.transform.position;
		}

    }
}
