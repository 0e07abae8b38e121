/*
 * Spawns level objects (zombies, roadblocks, loot, traps, arrows) near the hero from one
 * LevelSpawnerData record. Start resolves the prefab path and chooses either a private
 * GameObjectPool (Capacity > 0) or PoolManager's shared resources. Update runs a chain of gates:
 * stage, battle state, a position trigger, a start delay, a random interval and the capacity cap.
 * Only then does it call Spawn, which places and initialises the object. Once Count spawns have
 * succeeded, the component removes itself; checkData skips every gate.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using P31RestKit;

public class CharacterSpawner : MonoBehaviour {
	public Transform parent;
	public LevelSpawnerData data;
	
	/// <summary>
	/// Set once the hero first reaches the trigger point; it stays true after that.
	/// </summary>
	bool _activated;
	/// <summary>
	/// Successful spawns so far, compared against data.Count.
	/// </summary>
	int _counter;
	/// <summary>
	/// Seconds left before the next spawn; counted down by Time.deltaTime.
	/// </summary>
	float _interval;
	GameObjectPool _pool;
	/// <summary>
	/// BattleScene.PlayTime at activation, used as the origin for data.StartTime.
	/// </summary>
	float StartTime;
	/// <summary>
	/// When true, Update spawns every frame with no gating.
	/// </summary>
	public bool checkData;
	void Start() {
		// A nonzero ZombieId replaces any configured PrefabPath with the one from the zombie
		// table.
		if (data.ZombieId != 0) {
			data.PrefabPath = DataManager.Zombies.GetObject(data.ZombieId).PrefabPath;
		}
		
		// With a positive Capacity the spawner owns its pool, so the cap in Update can count its
		// borrowed objects; otherwise it only preloads shared resources.
		if (data.Capacity > 0) {
			if(string.IsNullOrEmpty(data.PrefabPath)) {
				Debug.LogError("LevelSpawners error at:" + data.ToString());
			}
			_pool = new GameObjectPool(data.PrefabPath);
		} else {
			if (!string.IsNullOrEmpty(data.PrefabPath)) {
				PoolManager.Instance.InitResource(data.PrefabPath);
			}
			if (!string.IsNullOrEmpty(data.LootPrefabPath)) {
				PoolManager.Instance.InitResource(data.LootPrefabPath);
			}
		}
		
		StartTime = 0;
	}
	
	void Update() {
		if (checkData) {
			var spawned = Spawn();
			if(spawned && data.Count > 0) {
				_counter ++;
				if(_counter >= data.Count) {
					// Destroy is deferred to the end of the frame, so disabling first stops Update
					// from running again before then.
					this.enabled = false;
					GameObject.Destroy(this);
				}
			}
			return;
		}
		
		if (data.StageLevel > BattleScene.Instance.currHeroStage) {
			return;
		}
		
		if(BattleScene.Instance.isComplete) {
			return;
		}
		if(BattleScene.Instance.isBreaking) {
			return;
		}
		// Until the stage spawn delay has timed out, only spawners seen at hero stage 0 may
		// proceed.
		if(!BattleScene.Instance.quest.objectives_stage.spawnDelayTimeOut) {
			if(BattleScene.Instance.currHeroStage > 0) {
				return;
			}
		}
		
		if (!_activated) {
			// With StartY zero the trigger is a vertical line: activation happens once the hero's
			// x reaches StartX.
			if (data.StartY == 0) {
				if (BattleScene.Instance.hero.transform.position.x < data.StartX) {
					return;
				}
			} else if (Mathf.Abs(BattleScene.Instance.hero.transform.position.y - data.StartY) > 0.3f ||
				Mathf.Abs(BattleScene.Instance.hero.transform.position.x - data.StartX) > 0.4f) {
				return;
			}
			StartTime = BattleScene.Instance.PlayTime;
			_activated = true;
		}
		
		// The start delay counts from activation, not from the start of the battle.
		if (BattleScene.Instance.PlayTime - StartTime < data.StartTime) {
			return;
		}
		
		// A spawn happens on the first frame after the countdown reaches zero or below.
		if (_interval > 0) {
			_interval -= Time.deltaTime;
			return;
		}
		
		// Capacity caps simultaneous live objects from the private pool; zero means no cap.
		if (data.Capacity > 0 && _pool.BorrowedCount >= data.Capacity) {
			return;
		}
		
		var spawned2 = Spawn();
		if (spawned2 && data.Count > 0) {
			_counter ++;
			if (_counter >= data.Count) {
				this.enabled = false;
				GameObject.Destroy(this);
			}
		}
		
		// A new random delay between MinInterval and MaxInterval is drawn after every spawn
		// attempt that passes the gates.
		_interval = UnityEngine.Random.Range(data.MinInterval, data.MaxInterval);
	}

	/// <summary>
	/// Returns true when an object was placed, including one with none of the known components;
	/// returns false for the loot-only path or a failed borrow.
	/// </summary>
	public bool Spawn() {
		var hero = BattleScene.Instance.hero;
		var pos = Vector2.zero;
		// A nonzero SpawnX is absolute; zero means an offset of DistanceX from the hero.
		if(data.SpawnX != 0) {
			pos.x = data.SpawnX;
		} else {
			pos.x = hero.transform.position.x + data.DistanceX;
		}
		
		if(data.SpawnY == 0) {
			if(data.DistanceY == 0) {
				pos.y = UnityEngine.Random.Range(hero.moveRange.yMin, hero.moveRange.yMax);
			} else {
				var y = hero.transform.position.y + data.DistanceY;
				// The result is clamped just inside the move range, e.g. yMin=-2, yMax=2, hero
				// y=1.5, DistanceY=1 gives 2.5 and then 1.99.
				pos.y = Mathf.Clamp(y, hero.moveRange.yMin + 0.01f, hero.moveRange.yMax - 0.01f);
			}
		} else {
			pos.y = Mathf.Clamp(data.SpawnY, hero.moveRange.yMin + 0.01f, hero.moveRange.yMax - 0.01f);
		}
		
		GameObject obj = null;
		// With no character prefab, the spawner drops one loot object and then removes itself.
		if (string.IsNullOrEmpty(data.PrefabPath)) {
			if (!string.IsNullOrEmpty(data.LootPrefabPath)) {
				obj = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
				var loot = obj.GetComponent<Loot>();
				loot.Init(PoolManager.Instance._resourcePool[data.LootPrefabPath]);
				loot.value = data.LootValue;
				loot.resourcePath = data.LootPrefabPath;
				obj.transform.position = pos;
				if (parent != null) {
					obj.transform.parent = parent;
				}
			} else {
				Debug.LogError("LevelSpawners error at:" + data.ToString());
			}
			
			this.enabled = false;
			GameObject.Destroy(this);
			return false;
		}
		
		if (data.Capacity > 0) {
			obj = _pool.Borrow();
		} else {
			obj = PoolManager.Instance.BorrowResource(data.PrefabPath);
		}
		
		if (obj == null) {
			Debug.LogError("Can't load prefab at:" + data.PrefabPath);
			return false;
		}
		if (parent != null) {
			obj.transform.parent = parent;
		}
		obj.transform.position = pos;
		
		var character = obj.GetComponent<Character>();
		if (character != null) {
			// ZombieId is applied to Zombie or Roadblock; an empty AttackMode keeps the prefab's
			// own mode.
			if (data.ZombieId != 0) {
				if (character is Zombie) {
					((Zombie)character).id = data.ZombieId;
					if (string.IsNullOrEmpty(data.AttackMode)) {
						
					} else if (data.AttackMode.Equals("Static")) {
						((Zombie)character).attackMode = ZombieAttackMode.Static;
					} else if (data.AttackMode.Equals("Attacking")) {
						((Zombie)character).attackMode = ZombieAttackMode.Attacking;
					} else if (data.AttackMode.Equals("Free")) {
						((Zombie)character).attackMode = ZombieAttackMode.Free;
					} else if (data.AttackMode.Equals("Passive")) {
						((Zombie)character).attackMode = ZombieAttackMode.Passive;
					} else if (data.AttackMode.Equals("Guard")) {
						((Zombie)character).attackMode = ZombieAttackMode.Guard;
					} else {
						Debug.LogError("Can't find ZombieAttackMode:" + data.AttackMode);
					}
					((Zombie)character).applyData = true;
				} else if (character is Roadblock) {
					((Roadblock)character).id = data.ZombieId;
					((Roadblock)character).applyData = true;
				}
			}
			if(data.LootCount > 0)
			{
				// A negative LootValue selects a random loot table; each entry is looked up under
				// Prefab/Loot by its object's name.
				if(data.LootValue < 0)
				{
					var container = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
					var loot_Random = container.GetComponent<Loot_Random>();
					loot_Random.Init(null);
					character.lootUnits = new List<LootUnit>();
					foreach(var item in loot_Random.finalLoot)
					{
						string path = "Prefab/Loot/" + item.lootObj.name;
						var _lootextract = PoolManager.Instance.BorrowResource(path);
						int lootValue = item.lootValue;
						int lootCount = item.lootCount;
						LootUnit lootUnit = new LootUnit(){lootObj= _lootextract, lootValue = lootValue, lootCount = lootCount};
						character.lootUnits.Add(lootUnit);
                        PoolManager.Instance.ReturnResource(path,_lootextract);

						var _Loot = _lootextract.GetComponent<Loot>();
						_Loot.resourcePath = path;
					}
					loot_Random.Destroy();
				}
				else
				{
					var _loot = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
					int lootValue = data.LootValue;
					int lootCount = data.LootCount;
					LootUnit lootUnit = new LootUnit(){lootObj = _loot, lootValue = lootValue, lootCount = lootCount}; 
					character.lootUnits = new List<LootUnit>();
					character.lootUnits.Add(lootUnit);
                    PoolManager.Instance.ReturnResource(data.LootPrefabPath, _loot);

					var lootComponent = _loot.GetComponent<Loot>();
					lootComponent.resourcePath = data.LootPrefabPath;
				}
			}
			else if(data.LootCount == 0 && (character is Zombie) && data.LootValue == 0)
			{
				// A zombie with zero count and zero value takes the default zombie loot path, and
				// the path is written back into data.
				data.LootPrefabPath = Zombie.lootPrefabPath;
				var _loot = PoolManager.Instance.BorrowResource(data.LootPrefabPath);
				int lootValue = data.LootValue;
				int lootCount = data.LootCount;
				LootUnit lootUnit = new LootUnit(){lootObj = _loot, lootValue = lootValue, lootCount = lootCount}; 
				character.lootUnits = new List<LootUnit>();
				character.lootUnits.Add(lootUnit);
                PoolManager.Instance.ReturnResource(data.LootPrefabPath, _loot);

				var lootComponent = _loot.GetComponent<Loot>();
				lootComponent.resourcePath = data.LootPrefabPath;
			}
			else
			{
				character.lootUnits = null;
			}
			
			// The character is initialised with the same pool it was borrowed from.
			if (data.Capacity > 0) {
				character.Init(_pool);
			} else {
				character.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}
			return true;
		}
		
		// The remaining component types are tried in order (Loot, Trap, DirectionArror), and the
		// first match wins.
		var loot2 = obj.GetComponent<Loot>();
		if (loot2 != null) {
			if (data.Capacity > 0) {
				loot2.Init(_pool);
			} else {
				loot2.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}
			return true;
		}
		
		var trap = obj.GetComponent<Trap>();
		if (trap != null) {
			// Traps and arrows receive ZombieId as their id.
			trap.id = data.ZombieId;
			if (data.Capacity > 0) {
				trap.Init(_pool);
			} else {
				trap.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}
			return true;
		}
		
		var arrow = obj.GetComponent<DirectionArror>();
		if (arrow != null) {
			arrow.id = data.ZombieId;
			if (data.Capacity > 0) {
				arrow.Init(_pool);
			} else {
				arrow.Init(PoolManager.Instance._resourcePool[data.PrefabPath]);
			}
			return true;
		}
		return true;
	}
	
	
}
