/*
 * Boss zombie that, while casting the skill with id runAway, moves straight away from its target
 * each frame at ActualMoveSpeed. Its position is then clamped to the hero's moveRange.
 */
using System;
using UnityEngine;

public class ZombieNurseBoss : Zombie {

	public ZombieNurseBoss(){
	}

	protected override void UpdateBehaviour ()
	{
		base.UpdateBehaviour ();
		if(target != null && castingSkill != null && castingSkill.id.Equals("runAway")){
			Vector3 distncae = transform.position - target.transform.position;
			distncae.z = 0;
			UpdateFlipping(-distncae);
			transform.position += distncae.normalized * ActualMoveSpeed * Time.deltaTime;
			// correct position with range.
			Vector3 position = transform.position;
			Rect range = BattleScene.Instance.hero.moveRange;
			// A bound of exactly 0 is treated as unset and not applied. With xMin 0, for example,
			// the boss is not stopped on the left.
			if(range.xMin != 0 && position.x < range.xMin){
				position.x = range.xMin;
			}
			else if(range.xMax != 0 && position.x > range.xMax){
				position.x = range.xMax;
			}
			if(range.yMin != 0 && position.y < range.yMin){
				position.y = range.yMin;
			}
			else if(range.yMax != 0 && position.y > range.yMax){
				position.y = range.yMax;
			}
			transform.position = position;
		}
	}
}
