/*
 * Zombie melee attack timing. Execute faces the target and counts _attackTiming down. Each time
 * the timer drops below zero, it sets the attacking flag for that frame and resets to
 * attackInterval. Exit records the time, so the next Enter subtracts the time spent away.
 */
using UnityEngine;

public class AttackState : State {

	private float exitTime = 0f;

	/// <summary>
	/// On enter, a attack can be casted immediately.
	/// </summary>
	float _attackTiming = 0;

	public AttackState(){
	}

	public override void Enter(){
		base.Enter();
		
		// Time outside the state counts toward the cooldown. With 1.5 s left on exit and 2 s away,
		// the timer re-enters at -0.5 and attacks on the first frame.
		_attackTiming -= Time.time - exitTime;
	}

	public override void Execute(){
		base.Execute ();
		if ((context as Zombie).target == null)
		{
			return;
		}
		Vector3 realDist = (context as Zombie).GetRealDistance((context as Zombie).target);

		if (context.moveSpeed >= 0){
			context.UpdateFlipping(-realDist);
		}
		
		_attackTiming -= Time.deltaTime;
		if (_attackTiming < 0)
		{
			// DPS安装attackInterval计算
			_attackTiming = (context as Zombie).attackInterval;

			context.animator.SetBool("attacking", true);
			// Only zombies for which IsZomibe1 returns true also get the attack trigger.
			if((context as Zombie).IsZomibe1()){
				context.animator.SetTrigger("attack");
			}

			context.animator.SetBool("moving", false);

		}
		else
		{
			context.animator.SetBool("attacking", false);
		}
	}

	public override void Exit(){
		base.Exit ();
		context.animator.SetBool("attacking", false);
		exitTime = Time.time;
	}

}
