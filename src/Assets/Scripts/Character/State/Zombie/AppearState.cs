/*
 * Entry state for a zombie's appearance. Triggers without an InScreen condition are delayed by the
 * zombie's appeatTime. The first trigger that passes then switches state at once. If none passes,
 * the appear effect coroutine starts, unless the context ignores updates.
 */
using UnityEngine;

public class AppearState : State {

	public AppearState(){
	}

	public override void Enter(){
		base.Enter ();

		foreach (var trigger in triggerDatas) {
			if(trigger.InScreen == 0){
				trigger.DelayTime = (context as Zombie).appeatTime;
			}
		}

		foreach (var trigger in triggerDatas) {
			var checkTrigger = StateChangeTrigger.StateTrigger(trigger, context as Zombie, stateTime);
			if (checkTrigger){
				(context as Zombie).ChangeState(trigger.ToStateId);
				return ;
			}
		}

		(context as Zombie)._appearEffectActive = false;
		if (!context.ignoreUpdate){
			StartCoroutine(context.AppearEffect());
		}
	}
}
