/*
 * Medkit pickup that, while a hero exists, calls HealByScale with value / 100, uses 20 when value
 * is unset and plays no pickup sound.
 */
using UnityEngine;

public class Loot_MedKit : Loot {

	protected override void Start (){
		base.Start ();
		pickUpSound = string.Empty;
	}

	protected override void PickUp (){
		if(value == 0) value = 20;

		Character character = BattleScene.Instance.hero;
		if(character == null) return;
		
		base.PickUp ();

		character.HealByScale(value / 100);
	}
}
