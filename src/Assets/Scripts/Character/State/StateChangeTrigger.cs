/*
 * Decides whether a zombie may leave its current state. StateTrigger checks a StateTriggerData's
 * conditions in a fixed order: screen position, view range, attack range, damage taken, target
 * presence, attack mode and custom range. It returns true only when every set condition passes.
 * The first five conditions use 1 to require the test, -1 to require its opposite, and 0 to ignore
 * it.
 */
using UnityEngine;

public class StateChangeTrigger {



	private static bool Trigger_AttackDist(Zombie source){
		// Attack range is a box, so both axis offsets must lie within attackRangeX and
		// attackRangeY.
		Vector3 dist = source.GetRealDistance (source.target);
		if (Mathf.Abs(dist.x) <= source.attackRangeX && Mathf.Abs(dist.y) <= source.attackRangeY)
		{
			return true;
		}
		return false;
	}

	private static bool Trigger_ViewDist(Zombie source){
		Vector3 dist = source.GetRealDistance (source.target);
		float distNumber = dist.magnitude;
		// Static zombies use a fixed view radius of 4 units instead of viewRange.
		if (source.attackMode == ZombieAttackMode.Static) {
			if (distNumber < 4f) {
				return true;
			}
		}else if(distNumber < source.viewRange) {
			return true;
		}
		return false;
	}

	private static bool Trigger_CustomRange(Zombie source, float customRange){
		Vector3 dist = source.GetRealDistance (source.target);
		float distNumber = dist.magnitude;
		if (distNumber < customRange)
		{
			return true;
		}
		return false;
	}


	private static bool Trigger_TakeDamage(Zombie source){
		// Any life below lifeMax counts as having taken damage.
		if (source.life < source.lifeMax)
		{
			return true;
		}
		return false;
	}

	private static bool Trigger_InScreen(Zombie source)
	{
		// Only the x distance to the main camera is compared, against a fixed 5-unit half-width;
		// height is ignored.
		if ((Mathf.Abs(Camera.main.transform.position.x - source.transform.position.x) <= 5f))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only True can change state
	/// </summary>
	/// <returns><c>true</c>, if trigger was statesed, <c>false</c> otherwise.</returns>
	/// <param name="stateTriggerData">State trigger data.</param>
	/// <param name="source">Source.</param>
	/// <param name="delayTimeTemp">Delay time temp.</param>
	public static bool StateTrigger (StateTriggerData stateTriggerData, Zombie source, float delayTimeTemp)
	{
		// The state must have run longer than DelayTime first. With DelayTime 1, a stateTime of
		// exactly 1 still returns false.
		if (delayTimeTemp <= stateTriggerData.DelayTime) {
			return false;
		}
		
		// A value other than 0, 1 or -1 passes the block without any check.
		if (stateTriggerData.InScreen != 0f) {
			if (stateTriggerData.InScreen == 1f && !Trigger_InScreen (source)) {
				return false;
			} else if (stateTriggerData.InScreen == -1f && Trigger_InScreen (source)) {
				return false;
			}
		}

		if (stateTriggerData.InViewRange != 0f) {
			if (stateTriggerData.InViewRange == 1f && !Trigger_ViewDist (source)) {
				return false;
			} else if (stateTriggerData.InViewRange == -1f && Trigger_ViewDist (source)) {
				return false;
			}
		}
		
		if (stateTriggerData.InAttackRange != 0f) {
			if (stateTriggerData.InAttackRange == 1f && !Trigger_AttackDist (source)) {
				return false;
			} else if (stateTriggerData.InAttackRange == -1f && Trigger_AttackDist (source)) {
				return false;
			}
		}

		if (stateTriggerData.IsTakeDamage != 0f) {
			if (stateTriggerData.IsTakeDamage == 1f && !Trigger_TakeDamage (source)) {
				return false;
			} else if (stateTriggerData.IsTakeDamage == -1f && Trigger_TakeDamage (source)) {
				return false;
			}
		}

		if (stateTriggerData.HaveTarget != 0f) {
			if (stateTriggerData.HaveTarget == 1 && source.target == null) {
				return false;
			} else if (stateTriggerData.HaveTarget == -1 && source.target != null) {
				return false;
			}
		}

		// AttackMode 0 accepts any mode; otherwise the zombie's mode must match by integer value.
		if(stateTriggerData.AttackMode != 0){
			if ((int)source.attackMode != (int)stateTriggerData.AttackMode){
				return false;
			}
		}

		// CustomRange 0 turns this check off. Otherwise the target must be strictly closer than
		// that distance.
		if(stateTriggerData.CustomRange != 0 && !Trigger_CustomRange(source, stateTriggerData.CustomRange)){
			return false;
		}
		return true;
	}
}
