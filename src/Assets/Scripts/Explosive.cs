/*
 * Explosive roadblock. InitData reads its blast range, damage and timings from the zombie record
 * for id. Die waits DieDelay seconds, and then, unless dieDamageByAnim is set, the blast damages
 * and freezes every other non-Fence Character inside an elliptical range.
 */
using UnityEngine;

/// <summary>
/// 爆炸类路障（圆圈范围内造成伤害）
/// </summary>
public class Explosive : Roadblock
{

	public float damage;
	public Vector2 range;
	public float FreezeTime;
    public float _DieDealyTime;

	public float heroDamageScale;

    public bool dieDamageByAnim;

	Character _hero;

    public override void InitData()
    {
        if(applyData)
        {
            ZombieData data = DataManager.Zombies.GetObject(id);
            if (data == null)
            {
                throw new UnityException("Can't find zombie data by id:" + id);
            }


            range = new Vector2(data.AttackRangeX, data.AttackRangeY);
			// The AttackInterval column is reused as the hero's damage multiplier; a value of 0
			// exempts the hero.
			heroDamageScale = data.AttackInterval;
            _DieDealyTime = data.DieDelay;

            //关卡难度调整
            float levelDamageScale = 1;
            // The level's DamageScale applies only when a battle scene exists and the record sets
            // LevelControl.
            if (BattleScene.Instance != null && data.LevelControl)
            {
                levelDamageScale = BattleScene.Instance.levelData.DamageScale;
            }
            damage = data.Damage * levelDamageScale;
            FreezeTime = data.FreezeTimeScale;
        }
        base.InitData();
    }

    public override void Die()
    {
        if (_DieDealyTime <= 0)
        {
            DieDelay();
        }
        else
        {
            // Invoke finds the method by name, so renaming DieDelay silently breaks the delayed
            // path.
            Invoke("DieDelay",_DieDealyTime);
        }
    }

    public void DieDelay()
    {
        base.Die();
        if (!dieDamageByAnim)
        {
            OnAttack();
        }
    }

	public override void OnAttack ()
	{
		_hero = BattleScene.Instance.hero;

		foreach (var item in GameObject.FindObjectsOfType<Character>()) {
			if (item == this) {
				continue;
			}
			
			if (item.CompareTag ("Fence")) {
				continue;
			}

			float x =  Mathf.Abs(item.transform.position.x - this.transform.position.x) / range.x;
			float y =  Mathf.Abs(item.transform.position.y - this.transform.position.y) / range.y;
			// Normalized elliptical distance: with range (2,1), a target 1 to the side and 0.5 up
			// gives x=0.5, y=0.5 and scale≈0.71, so it is inside.
			float scale = Mathf.Sqrt(x * x + y * y);

			if (scale < 1f) {
				float hitDamage = 0;
				// A damage of 1 or less is a fraction of the target's max life, and above 1 it is
				// a flat value. Both fall off linearly to zero at the edge: damage 100 at scale
				// 0.71 deals about 29.
				if (damage <= 1) {
					hitDamage = item.lifeMax * damage *(1f - scale);
				} else {
					hitDamage = damage * (1f - scale);
				}

				if (item == _hero) {
					if (heroDamageScale == 0) {
						continue;
					}
					hitDamage *= heroDamageScale;
				}
				item.TakeDamage (hitDamage, 0, false);
                item.Freeze(FreezeTime);
			}
		}

	}
}
