/*
 * Idle state for zombies. Enter stops the movement and attack animations. For Guard or Passive
 * zombies not yet flagged, it attaches the sleep prefab 0.6 units up and sets sleepFlag. Exit
 * removes the prefab and clears the flag only if the mode is still Guard or Passive.
 */
using UnityEngine;

public class IdleState : State {
	
	public IdleState(){
	}
	
	public override void Enter(){
		base.Enter();
		context.animator.SetBool ("moving", false);
		context.animator.SetBool ("attacking", false);

		if((context as Zombie).attackMode == ZombieAttackMode.Guard
		   || (context as Zombie).attackMode == ZombieAttackMode.Passive){
			if(!(context as Zombie).sleepFlag){
					(context as Zombie).AddExtraPrefab(PoolManager.ZombieSleepFilePath, new Vector3(0, 0.6f));
					(context as Zombie).sleepFlag = true;
			}

		}
	}
	
	public override void Execute(){
		base.Execute();

	}
	
	public override void Exit(){
		base.Exit();
		// sleepFlag keeps the prefab from being added twice. If attackMode changed while idle, the
		// prefab and flag are left in place.
		if((context as Zombie).sleepFlag){
			if((context as Zombie).attackMode == ZombieAttackMode.Passive 
			   || (context as Zombie).attackMode == ZombieAttackMode.Guard){
				(context as Zombie).DestroyExtraPrefab(PoolManager.ZombieSleepFilePath);
				(context as Zombie).sleepFlag = false;
			}
		}
	}
}
