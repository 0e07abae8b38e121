/*
 * Counts zombie kills toward target, either of any id (zombieId 0) or of one id, skipping zombies
 * whose original id is 41; reaching target finishes with a slow-motion zoom on the last kill.
 */
using UnityEngine;

//Description: 
//击杀Zombie目标

public class QuestObjective_Kill : QuestObjective
{
	public int zombieId;	//0 means any type
	
	public override void Init (float _target, string statusTextFormat)
	{
		base.Init (_target, statusTextFormat);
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

				// Zombies with this original id never count, even when zombieId is 0.
				if(Util.GetOriginalID(z.id) == 41)
				{
					return;
				}

				if(zombieId == 0 || z.id == zombieId)
				{
					counter += 1;
						
					if(counter >= target)
					{
						BattleScene.Instance.SlowAndZoomIn(0.2f, z.transform.position, 1.5f, 2f, 0, false);
						isFinished = true;
						return;
					}
				}
			}
			break;
		}
	}
}
