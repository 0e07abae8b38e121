/*
 * Gold pickup that adds its value to the battle's gold when collected. In gold quests each coin,
 * on enable, gets attach distance 100 and a random 0.5–1.5 s wait before it can be collected; the
 * wait is skipped once objectives are finished. Survive quests set the same distance in Start
 * unless surviveNoAutioGet is set.
 */
using UnityEngine;
using System;

public class Loot_Gold : Loot {
	public bool surviveNoAutioGet;
	private float delayTimePickUp;

	protected override void Start (){
		base.Start ();

		if(!(BattleScene.Instance.quest.objectives is QuestObjective_Gold))
			delayTimePickUp = 0;

		if(BattleScene.Instance.quest.objectives is QuestObjective_Survive && !surviveNoAutioGet)
			attachDistance = 100;

		pickUpSound = AudioManager.SpendGoldFilePath;
	}

	void OnEnable(){
		if(BattleScene.Instance.quest.objectives is QuestObjective_Gold){
			attachDistance = 100;
			delayTimePickUp = UnityEngine.Random.Range(0.5f, 1.5f);
		}
	}
	
	protected override void Update() {
		if(_dying) return;

		if(delayTimePickUp > 0 && ! BattleScene.Instance.quest.objectives.isFinished){
			delayTimePickUp -= Time.deltaTime;
			return;
		}
		base.Update ();
	}

	protected override void PickUp (){
		base.PickUp ();
		BattleScene.Instance.AddGoldAndGem((int)value, 0);
	}

	public void GoldInScreen(Vector3 pos, float _attachDistance){
		// Only coins within 4.2 units horizontally of the camera are sent toward pos instead of
		// the hero.
		if(Mathf.Abs(transform.position.x - Camera.main.transform.position.x) <= 4.2f){
			HeroIsTarget = false;   
			targetPos = pos;
			attachDistance = _attachDistance;
		}
	}

	public override void StartAppearAnim (){
		StartCoroutine(AppearAnim(3, 0.5f, 1.0f, 8.0f, 0.1f, 12.0f));
	}
}
