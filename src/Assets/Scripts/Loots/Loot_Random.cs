/*
 * Rolls a drop table into concrete loot units. Init stores the pool that Destroy returns to and
 * adds one unit per sure entry. It then makes randomCount weighted draws from randomLoot. Each
 * chosen entry becomes a count between minCount and maxCount, with a value in proportion to that
 * count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class LootUnit{
	public GameObject lootObj;
	public int lootValue;
	public int lootCount;
}

[Serializable]
public class RandomLoot{
	public float _Probability;
	public GameObject lootObj;
	public int maxValue;
	public int maxCount;
	public int minCount;
}

public class Loot_Random:MonoBehaviour{
	public List<RandomLoot> randomLoot;
	public List<RandomLoot> sureLoot;
	public int randomCount = 1;

	private List<LootUnit> _finalLoot;

	public List<LootUnit> finalLoot{get{return _finalLoot;}}

	private GameObjectPool pool;

	public void Init(GameObjectPool pool){
		this.pool = pool;
		_finalLoot = new List<LootUnit>();

		foreach(RandomLoot loot in sureLoot){
			LootUnit lootUnit  = RandomLootCount(loot);
			_finalLoot.Add(lootUnit);
		}

		for(int i = 0; i<randomCount;i++){
			LootUnit randomRootUnit = OnRandomLoot();
			if(randomRootUnit != null){
				_finalLoot.Add(randomRootUnit);
			}
		}
	}

	/// <summary>
	/// Picks one entry by cumulative weight. With weights 1 and 3 the total is 4: a draw below 1
	/// picks the first entry and any other draw picks the second. A draw landing exactly on the
	/// total matches nothing and yields null.
	/// </summary>
	LootUnit OnRandomLoot(){
		float randomProbabilityMax = 0;

		if(randomLoot == null || randomLoot.Count == 0) return null;

		foreach(RandomLoot loot in randomLoot){
			randomProbabilityMax += loot._Probability;
		}

		if(randomProbabilityMax == 0){
			Debug.LogError("Loot Random Probability Sum is 0!");
			return null;
		}

		float randomNum = UnityEngine.Random.value * randomProbabilityMax;
		float currentMax = 0f;
		LootUnit randomLootUnit = null;
		foreach(RandomLoot loot in randomLoot){
			 currentMax += loot._Probability;

			if( randomNum < (currentMax)){
				randomLootUnit = RandomLootCount(loot);
				break;
			}
		}
		return randomLootUnit;
	}


	public void Destroy(){
		if(pool != null){
			pool.Return(gameObject);	
		}else{
			GameObject.Destroy(gameObject);
		}
	}

	LootUnit RandomLootCount(RandomLoot _rLoot){
		if(_rLoot.lootObj == null){
			return null;
		}

		System.Random ran = new System.Random();
		// Next excludes its upper bound, hence the +1: minCount 1 and maxCount 3 give 1, 2 or 3. A
		// count of zero or less produces no unit.
		int hitnum = ran.Next(_rLoot.minCount,(_rLoot.maxCount+1));
		if(hitnum <= 0){
			return null;
		}
		// The division is done first in integers: maxValue 100, maxCount 3 and hitnum 2 give 33 *
		// 2 = 66.
		int lootValue = (_rLoot.maxValue / _rLoot.maxCount) * hitnum;
		LootUnit loot = new LootUnit(){lootObj = _rLoot.lootObj,lootCount = hitnum,lootValue = lootValue};
		return loot;
	}
}
