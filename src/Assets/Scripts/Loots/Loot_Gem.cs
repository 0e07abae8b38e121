/*
 * Gem drop: picking it up adds value as gems, with 0 counting as 1. GemInScreen sends gems within
 * 4.2 units of the camera's x to a given point.
 */
using UnityEngine;

public class Loot_Gem : Loot {

	protected override void Start (){
		base.Start ();
		pickUpSound = AudioManager.SpendGoldFilePath;
	}

	protected override void PickUp (){
		if(value == 0) value = 1;
		base.PickUp ();
		BattleScene.Instance.AddGoldAndGem(0, (int)value);
	}

	public void GemInScreen(Vector3 pos, float _attachDistance){
		if(Mathf.Abs(transform.position.x - Camera.main.transform.position.x) <= 4.2f){
			HeroIsTarget = false;
			targetPos = pos;
			attachDistance = _attachDistance;
		}
	}
}
