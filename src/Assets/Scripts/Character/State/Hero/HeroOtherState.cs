/*
 * Hero's default movement state. Enter clears the shooting and movement animation flags and resets
 * the Dao button. Each Execute then moves the hero from the Horizontal and Vertical input axes and
 * mirrors movement, shooting and Dao style into the animator.
 */
using UnityEngine;

public class HeroOtherState : State {

	Hero h;
	
	public override void Enter() {
		base.Enter ();
		
		h = context as Hero;
		h._shooting = false;
		h.animator.SetBool ("moving", false);
		h.animator.SetBool ("shooting", false);
		h.animator.ResetTrigger ("shootTrigger");
		BattleUIController.Instance.daoButton.ResetDao ();
		
		h.heroState = HeroState.Other;
	}
	
	public override void Execute() {
		base.Execute ();
		
		
		// NewMovement
		bool isMoving = false;
		WeaponData weaponData = h.GetWeaponData(h.weaponIndex);
		// A Dao weapon that is shooting pins the hero in place, so no input is read that frame.
		if(weaponData.WeaponType == (int)WeaponType.Dao && h._shooting)
		{
			isMoving = false;
		}
		else
		{
			Vector3 direction = new Vector3(SimInput.GetAxis("Horizontal"), SimInput.GetAxis("Vertical"));
			isMoving = direction.sqrMagnitude > 0;
			direction.Normalize();
			// Gun fire cuts speed to 70%, and vertical movement is then scaled to 67%. A diagonal
			// input of (0.707, 0.707) while firing a gun becomes about (0.495, 0.332) before
			// ActualMoveSpeed and deltaTime are applied.
			if( SimInput.GetAxis("Fire") != 0 && weaponData.WeaponType == (int)WeaponType.Gun )
			{
				direction *= 0.7f;
			}
			direction = new Vector3(direction.x, direction.y * 0.67f, direction.z);
			Vector3 newPos = h.transform.position + Time.deltaTime * direction * h.ActualMoveSpeed;
			h.transform.position = newPos;
		}
		
		// updateanim
		h.animator.SetBool ("moving", isMoving);
		// The weapon-change countdown runs here too, so the shooting animation is held off while
		// it lasts.
		if(h.changeWeaponTime > 0f)
		{
			h.changeWeaponTime -= Time.deltaTime;
			h.animator.SetBool ("shooting", false); 
		}
		else
		{
	    	h.animator.SetBool ("shooting", h._shooting); 
		}
		h.animator.SetInteger ("Dao", BattleUIController.Instance.daoButton.styles);
		
		
	}
	
	public override void Exit() {
		base.Exit ();
	}
}
