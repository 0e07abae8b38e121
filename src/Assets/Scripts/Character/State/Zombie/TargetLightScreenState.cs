/*
 * Moves an attacking zombie horizontally toward the scene's light screen. The offset's y and z are
 * zeroed, and the zombie faces along it. It steps at ActualMoveSpeed while that speed is positive,
 * and UpdateAttackMove runs each frame.
 */
using UnityEngine;

public class TargetLightScreenState : State {

	public TargetLightScreenState(){
	}

	public override void Enter(){
		base.Enter();
		
		(context as Zombie).attackMode = ZombieAttackMode.Attacking;
	}
	
	public override void Execute(){
		base.Execute();
		Vector3 realDist = BattleScene.Instance.lightScreen.transform.position - context.transform.position;

		realDist.z = 0;
		// With y zeroed, a zombie at the screen's exact x has a zero offset and stays still.
		realDist.y = 0;
		
		if (context.moveSpeed >= 0){
			context.UpdateFlipping(-realDist);
		}

		if(context.ActualMoveSpeed > 0){
			context.transform.position += realDist.normalized * context.ActualMoveSpeed * Time.deltaTime;
			context.animator.SetBool("moving", true);
		}
		else{
			context.animator.SetBool("moving", false);
		}

		//Dao Zombie
		(context as Zombie).UpdateAttackMove();
	}

	public override void Exit(){
		base.Exit();
		context.animator.SetBool("moving", false);
	}

}
