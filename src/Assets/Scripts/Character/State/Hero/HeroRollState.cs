/*
 * Hero's roll. Enter faces the hero along the input direction and tweens it rollDist *
 * rollDistScale along x in the facing direction. It also turns the collider into a trigger,
 * shortens the box collider, grants brief invincibility and starts the roll button cooldown. Exit
 * stops the tween and restores the collider. While rolling, non-zombie characters in front stop
 * the tween. With a Dao weapon, zombies in front take _realRollDamage on first contact.
 */
using UnityEngine;

public class HeroRollState : State {

	Hero h;

	public override void Enter() {
		base.Enter ();

		h = context as Hero;
		h.heroState = HeroState.Rolling;

		h.animator.SetBool("rolling", true);
		h.animator.SetBool("moving", false);
		Vector3 direction = new Vector3(SimInput.GetAxis("Horizontal"),SimInput.GetAxis("Vertical"));

		// A negative moveSpeed leaves the roll with only the animation flags set. There is no
		// tween, trigger, invincibility or collider change.
		if(h.moveSpeed < 0){
			return ;
		}
		
		h.collider2D.isTrigger = true;
		h.heroState = HeroState.Rolling;
		h.UpdateFlipping(direction);

		// play SE
		AudioManager.PlaySound(AudioManager.HeroRoll, 0.1f);

		// update movement
		Vector3 dist = new Vector3(h.rollDist * ((h.Flipped)? -1:1) * h.rollDistScale, 0f, 0f);
		// The distance is purely horizontal. With rollDist 2, rollDistScale 1.5 and the hero
		// flipped, the tween runs from the current position to 3 units left.
		h.rollTwp.from = h.transform.position;
		h.rollTwp.to = h.rollTwp.from + dist;
		h.rollTwp.enabled = true;
		h.rollTwp.ResetToBeginning ();

		// invincible
		if(h.damageScale != 0) {
			// Invincibility lasts 0.4 seconds and is skipped when damageScale is zero.
			h.Invincible(0.4f);
		}

		// update UI
		BattleUIController.Instance.rollButton.StartRoll (h.rollCoolDown);
		h._shooting = false;

		BoxCollider2D col =  h.GetComponent<BoxCollider2D>();
		// For the roll, the collider is shortened to 0.64 high with its center at 0.26. Exit
		// restores the stored original size and center.
		col.size = new Vector2(h.OriginalColliderSize.x, 0.64f);
		col.center = new Vector2(h.OriginalColliderCneter.x, 0.26f);


	}

	public override void Execute() {
		base.Execute ();

	}
	
	public override void Exit() {
		base.Exit ();

        h.animator.SetBool("rolling", false);
        h.rollTwp.enabled = false;
        h.collider2D.isTrigger = false;

		BoxCollider2D col =  h.GetComponent<BoxCollider2D>();
		col.size = h.OriginalColliderSize;
		col.center = h.OriginalColliderCneter;

	}

	public void OnTriggerEnter2D(Collider2D collider) {
		Character c = collider.gameObject.GetComponent<Character> ();
		if (c == null){
			return ;
		}
		
		// lr is the other character's x offset. A negative value while not flipped, or a positive
		// one while flipped, means the character is behind the hero, so it is ignored.
		float lr = c.transform.position.x - h.transform.position.x;
		if ((lr < 0 && !h.Flipped) || (lr > 0 && h.Flipped)) { // Only attack things that "in front" of hero.
			return;
		}
		
		if(!Util.IsZombie(c)){
			h.rollTwp.enabled = false;
		}
		else{ //For Dao Roll Attack
		Zombie zombie = c as Zombie;
			if(h.GetWeaponData(h.weaponIndex).WeaponType == (int)WeaponType.Dao && zombie != null)
			{
				zombie.TakeDamage(h._realRollDamage, 0);
			}
		}
	}
	
	/// <summary>
	/// Repeats the front check and tween stop on every overlapping frame but deals no damage.
	/// Zombie damage therefore lands only on contact entry.
	/// </summary>
	public void OnTriggerStay2D(Collider2D collider) {
		Character c = collider.gameObject.GetComponent<Character> ();
		if (c == null){
			return ;
		}
		
		float lr = c.transform.position.x - h.transform.position.x;
		if ((lr < 0 && !h.Flipped) || (lr > 0 && h.Flipped)) { // Only attack things that "in front" of hero.
			return;
		}
		
		if(!Util.IsZombie(c)){
			h.rollTwp.enabled = false;
		}
	}
}
