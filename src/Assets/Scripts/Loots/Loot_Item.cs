/*
 * Item pickup that, only while a hero exists, grants value items of itemType (at least 1) and
 * refreshes the medical and grenade buy buttons.
 */
using UnityEngine;

public class Loot_Item : Loot {
	public Item_Type itemType;
	public int ExtraData;

	protected override void Start (){
		base.Start ();
	}

	protected override void PickUp (){
		if(value == 0) value = 1;

		Hero hero = BattleScene.Instance.GetHero ();
		if(hero == null) return;
		
		base.PickUp ();
		
		Util.GetItem(itemType, ExtraData,(int) value);

		BattleUIController.Instance.Medical_BuyItem.RefreshUI();
		BattleUIController.Instance.Grenades_BuyItem.RefreshUI();
	}
}
