/*
 * Wandering that rolls a target every frame (probability 1) at a radius chosen on entry, 3 to 5 by
 * default. Any point on the same x side as the zombie's target is discarded, so movement heads
 * away from the target.
 */
using UnityEngine;

public class FreeMoveState_AwayTarget : FreeMoveState {

	public float wanderRangeScaleMin = 3f;
	public float wanderRangeScaleMax = 5f;
	
	public FreeMoveState_AwayTarget(){
	}
	
	public override void Enter(){
		base.Enter();
		
		wanderRangeScale = Random.Range(wanderRangeScaleMin, wanderRangeScaleMax);
		wanderingProbability = 1f;
	}
	
	protected override bool RandomWanderRange(){
		if(base.RandomWanderRange()){
			// Mathf.Sign returns 1 for zero, so an x offset of exactly 0 counts as the positive
			// side.
			if(Mathf.Sign(_wanderTarget.Value.x - context.transform.position.x)
			    == Mathf.Sign((context as Zombie).target.transform.position.x - context.transform.position.x)){
				_wanderTarget = null;
				return false;
			}
			return true;
		}
		return false;
	}
}
