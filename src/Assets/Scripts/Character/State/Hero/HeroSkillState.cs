/*
 * Runs the hero's Dao skill. Enter switches to the Dao, sets the skill animation and snapshots
 * every living, non-Fence enemy within DamageRange (2 on x, 1 on y by default). OnSkillDamage
 * later hits that snapshot with each hit's damage and effect when the current weapon is a
 * Weapon_Dagger. Exit clears the skill flag and zeroes the Fire axis.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSkillState : State {

	public Vector2 DamageRange = new Vector2(2, 1);
	Hero h;
	public List<Character> enemies = new  List<Character>();

	Zombie[] breakZombie;

	public override void Enter ()
	{
		base.Enter ();

		h = context as Hero;
		h.ChangeToDao (true);
		h.heroState = HeroState.DaoSkill;
		h.animator.SetBool ("skill1", true); 
		h.animator.SetBool ("moving", false); 

		
		enemies.Clear ();
		// Enemies are chosen once on entry, so enemies that come into range during the skill are
		// not hit.
		foreach (Character c in BattleScene.Instance.GetEnemies()) {
			if (c.Dying){
				continue;
			}
			if (c.CompareTag("Fence")){
				continue;
			}
			
			Vector3 dist = h.GetRealDistance (c);
			if (Mathf.Abs (dist.x) <= DamageRange.x && Mathf.Abs (dist.y) <= DamageRange.y) {
				enemies.Add (c);
			}
		}
	}
	
	public override void Execute ()
	{
		base.Execute ();
	}
	
	public override void Exit ()
	{
		base.Exit ();
		
		h.animator.SetBool ("skill1", false);
		SimInput.SetAxis("Fire", 0);
	}

	/*for DAO*/
	public void OnSkillDamage (int which)
	{
		// which is 1-based: hit 1 reads SkillHitDamage[0] and SkillHitEffectPrefab[0].
		float damage = h.SkillHitDamage [which - 1];
		string effect = h.SkillHitEffectPrefab[which - 1];

		foreach (Character c in enemies) {
			// Dying is checked again because an enemy may die between entry and this hit.
			if (c.Dying){
				continue;
			}
			if (c.CompareTag("Fence")){
				continue;
			}
			if (h.currWeapon is Weapon_Dagger)
			{
				((Weapon_Dagger) h.currWeapon).ColliderAttack(c, damage, 0, 1, effect);
			}
		}

	}
}
