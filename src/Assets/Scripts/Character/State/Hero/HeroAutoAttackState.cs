/*
 * Drives the hero's timed auto-attack. Enter picks a duration from the current weapon: Dao weapons
 * use the hero's original ID, and other weapons use 2 seconds. Execute fires every frame unless a
 * weapon change is still counting down. Once the accumulated time passes that duration, the hero
 * switches to HeroState.Other.
 */
using UnityEngine;

public class HeroAutoAttackState : State {
	Hero h;

	public float _DurationTemp;
	public float Duration;

	public WeaponData currWeapon;

	public override void Enter() {
		base.Enter ();

		h = context as Hero;
		h.heroState = HeroState.AutoAttack;
		currWeapon = h.GetWeaponData(h.weaponIndex);
		if(currWeapon.WeaponType == (int)WeaponType.Dao){
			// Original ID 1 gives a 2 second Dao attack, and any other ID gives 3 seconds.
			switch(Util.GetOriginalID(h.id)){
			case 1:
				Duration = 2f;
				break;
			case 2:
				Duration = 3f;
				break;
			default:
				Duration = 3f;
				break;
			}
		}
		else{
			Duration = 2f;
		}
		_DurationTemp = 0;
		h.animator.SetBool("moving", false);

	}

	public override void Execute() {
		base.Execute ();

		h._shooting = true;

		// While changeWeaponTime is positive, it counts down here and the shooting animation stays
		// off. Firing resumes on the first frame it reaches zero or below.
		if(h.changeWeaponTime > 0f)
		{
			h.changeWeaponTime -= Time.deltaTime;
			h.animator.SetBool ("shooting", false); 
		}
		else
		{
			if(currWeapon.WeaponType == (int)WeaponType.Dao)
			{
				h.GetComponentInChildren<DaoAnimation>().OnDaoButtonPress();
				h.HandleFireButton(1);
			}
			else
			{
		        h.HandleFireButton(-1);
			}
			
	        h.animator.SetBool ("shooting", h._shooting); 
		    h.animator.SetInteger ("Dao", BattleUIController.Instance.daoButton.styles);
		
		}


		_DurationTemp += Time.deltaTime;
		// The check is strictly greater than. With Duration 2 and 0.5 s frames, the state ends on
		// the fifth frame (2.5 > 2), not the fourth.
		if(_DurationTemp > Duration)
		{
			h.ChangeState(HeroState.Other);
		}
	}

	public override void Exit() {
		base.Exit ();
	}
}
