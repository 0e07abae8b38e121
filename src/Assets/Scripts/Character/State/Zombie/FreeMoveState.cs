/*
 * Random wandering. Each frame without a target, there is a wanderingProbability chance to pick a
 * point within wanderRangeScale; the point is dropped if it lies outside the hero's moveRange. The
 * character walks to the point and clears it on arrival. RandomWanderRange is the virtual hook
 * subclasses reshape.
 */
using UnityEngine;

public class FreeMoveState :  State {
	
	protected Vector3? _wanderTarget;
	
	public float wanderingProbability = 0.05f;
	public float wanderRangeScale = 3f;
	
	public FreeMoveState(){
	}
	
	public override void Enter(){
		base.Enter();
		_wanderTarget = null;
	}

	public override void Execute ()
	{
		base.Execute ();
		
		if (!RandomWanderRange()) {
			return;
		}
		
		Vector3 dist = _wanderTarget.Value - context.transform.position;
		dist.z = 0;
		// Arrival means within about 0.32 units (squared distance below 0.1). A new target may
		// then be rolled on the next frame.
		if (dist.sqrMagnitude < 0.1f) {
			_wanderTarget = null;
			context.animator.SetBool ("moving", false);
			return;
		}
		
		context.transform.position += dist.normalized * context.ActualMoveSpeed * Time.deltaTime;
		context.animator.SetBool ("moving", true);
	}

	protected virtual bool RandomWanderRange(){
		if (!_wanderTarget.HasValue){
			if (Random.value < wanderingProbability) {
				// insideUnitSphere with z dropped gives a point within radius wanderRangeScale, at
				// most 3 units by default.
				Vector3 wanderVector = Random.insideUnitSphere * wanderRangeScale;
				wanderVector.z = 0;
				_wanderTarget = context.transform.position + wanderVector;
				
				// 不能超出那啥。。。
				if(BattleScene.Instance.GetHero() != null && !BattleScene.Instance.GetHero().moveRange.Contains(_wanderTarget.Value)){
					_wanderTarget = null;
					return false;
				}

				context.UpdateFlipping(-wanderVector);
			}
			else{
				return false;
			}
		}
		return true;
	}



	public override void Exit ()
	{
		base.Exit ();
	}
}
