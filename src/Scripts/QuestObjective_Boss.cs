/*
 * Counts kills of armored zombies toward the boss target, optionally only kills of one zombie id.
 * When the target is a single specific boss, the status shows that boss's name. When exactly one
 * kill remains, it moves the first matching live enemy's life bar onto the shared boss bar.
 * Finishing triggers a slow-motion zoom on the last kill.
 */
using UnityEngine;

//Description:击杀Boss目标

public class QuestObjective_Boss:QuestObjective_Kill  
{
	public override string GetStatusText()
	{
		// A single named boss shows its data name instead of a count; every other case falls back
		// to the remaining count.
		if(target == 1 && zombieId > 0)
		{
			ZombieData data = DataManager.Zombies.GetObject(zombieId);
			return data.Name;
		}
		else
		{
			return base.GetStatusText();
		}
	}

	public override void OnEvent (EventBus.EventType type, object param)
	{
		if(isFinished)
		{
			return;
		}

		switch(type)
		{
		case EventBus.EventType.Kill:

			if(param is Zombie)
			{
				Zombie z = param as Zombie;

				// zombieId 0 accepts any zombie; unlike QuestObjective_Kill, no original id is
				// excluded here.
				if(zombieId == 0 || z.id == zombieId)
				{
					// Only kills whose defence type is Armor advance the counter.
					if(z.defenceType == (int)CharacterDefenceType.Armor)
					{
						counter += 1;

						if(counter >= target)
						{
							BattleScene.Instance.SlowAndZoomIn(0.2f, z.transform.position, 1.5f, 2f, 0, false);
							isFinished = true;
						}
                        //寒冰铠甲boss特效，boss皮厚1格，未改血量数目
                        if(target - counter < 1.5f && target - counter > 0.5f)
                        {
                            // Reached only when the remaining target - counter lies between 0.5
                            // and 1.5, so with whole-number targets exactly one counting kill is
                            // left; e.g. target 3 after the second kill.
                            Character[] enemys = BattleScene.Instance.GetEnemies();
                            foreach(Character c in enemys)
                            {
                                if(c.Dying)
                                {
                                    continue;
                                }
                                if(!(c is Zombie))
                                {
                                    continue;
                                }
                                // Skips dying enemies, non-zombies and, when zombieId is set,
                                // zombies of other ids.
                                if(zombieId != 0 && ((Zombie)c).id != zombieId)
                                {
                                    continue;
                                }
                                //替换boss血条
                                c.lifeBar.HideBlood();
                                // The old bar is hidden before the reference is swapped to the
                                // shared boss bar; the break below limits the swap to the first
                                // match.
                                c.lifeBar = BattleUIController.Instance._bossBlood;
                                ((BossBlood)c.lifeBar).ShowBossBlood(((Zombie)c).lifeSplit, ((Zombie)c).zombieName);
                                //boss护甲表现
                                c.UpdateLifeBar();

                                break;
                            }
                        }
					}
				}
			}
			break;
		}
	}
}
