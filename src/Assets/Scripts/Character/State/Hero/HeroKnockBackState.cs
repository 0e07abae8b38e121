/*
 * Knock-back state for the hero that only records HeroState.KnockBacking on entry. Execute and
 * Exit add nothing to the base State.
 */
using UnityEngine;

public class HeroKnockBackState : State {

	public override void Enter() {
		base.Enter ();

		Hero h = context as Hero;
		h.heroState = HeroState.KnockBacking;
	}

	public override void Execute() {
		base.Execute ();
	}

	public override void Exit() {
		base.Exit ();
	}
}
