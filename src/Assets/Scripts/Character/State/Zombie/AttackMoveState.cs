/*
 * Moves an attacking zombie toward its target. Each frame it faces the target and steps along the
 * normalized offset, dropping the x component once within attackRangeX so only the vertical gap
 * closes. A collision on the facing side starts a short cooldown in which the zombie moves purely
 * along y to pass the blocking object.
 */
using System;
using UnityEngine;

public class AttackMoveState : State {

	public float hengCooldown = 0.1f;
	float _hengCooldownTemp = 0f;
	private float y = 1f;

	public AttackMoveState(){
	}

	public override void Enter(){
		base.Enter();
		
		(context as Zombie).attackMode = ZombieAttackMode.Attacking;
	}

	public override void Execute(){
		base.Execute();
		Vector3 realDist = (context as Zombie).GetRealDistance((context as Zombie).target);

		if (context.moveSpeed >= 0){
			context.UpdateFlipping(-realDist);
		}
		
		if (Math.Abs(realDist.x) <= (context as Zombie).attackRangeX)
		{
			// For example, attackRangeX 1 and an offset of (0.8, 2) become (0, 2), so movement is
			// purely vertical.
			realDist.x = 0;
		}
		if(context.ActualMoveSpeed > 0){
			//跨过卡住的点
			if(_hengCooldownTemp > 0){
				_hengCooldownTemp -= Time.deltaTime;
				// y holds the blocking object's y offset. Because x is zeroed and the vector is
				// normalized, only the sign of -y sets the direction.
				realDist.x = 0f;
				realDist.y = -y;
			}
			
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

	public void OnCollisionEnter2D(Collision2D collision)
	{
		if(_hengCooldownTemp > 0){
			return ;
		}
		
		Vector3 dist = collision.transform.position - context.transform.position;
		// With Flipped true, an object at a positive x offset starts the sidestep; with Flipped
		// false, an object at zero or negative x offset does.
		if((dist.x > 0 == context.Flipped)){
			_hengCooldownTemp = hengCooldown;
			y = dist.y;
		}
	}
}
