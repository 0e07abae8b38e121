/*
 * Firing state for Soldier contexts. Enter sets shooting on the soldier and carries the attack
 * timer across time spent outside the state. Execute calls OnFire every frame. Exit clears
 * shooting and the animator flag and records the exit time.
 */
using UnityEngine;

public class AttackState_Fire : State {
    
    private float exitTime = 0f;
    
    /// <summary>
    /// On enter, a attack can be casted immediately.
    /// </summary>
    float _attackTiming = 0;
    
    public AttackState_Fire() {
    }

    Soldier s;
	public override void Enter ()
	{
		base.Enter ();

		_attackTiming -= Time.time - exitTime;

		if (context is Soldier) {
			s = (Soldier)context;
			s.shooting = true;
		}
	}

    public override void Execute ()
    {
		s.OnFire();
		base.Execute ();
    }
    
    public override void Exit ()
    {
		base.Exit ();
		s.shooting = false;
		context.animator.SetBool("shooting", false);
		exitTime = Time.time;
    }
}
