/*
 * A skill that, after its effects, borrows count zombies of spawnZombieId from a pool. Each is
 * placed at the Pivot/SpawnPosition child or at a random point in the range box. Each spawned
 * zombie is set to attacking mode and given one loot unit with value 0. It is then initialized
 * with the same pool, so it returns there.
 */
using UnityEngine;

public class ZombieSkill_Spawn : ZombieSkill
{
  public int spawnZombieId;
  public Transform spawnPosition;

  private GameObjectPool _pool;
  public int count = 1;

  public override void OnEnable()
  {
    base.OnEnable();

    // The pool is created once, on first enable, from the spawned zombie's prefab path, so
    // spawnZombieId must be set before enabling.
    if (_pool == null)
    {
      _pool = new GameObjectPool(DataManager.Zombies.GetObject(spawnZombieId).PrefabPath);
    }
  }

  public override void InitData(int _zombieSkillID = -1)
  {
    base.InitData(_zombieSkillID);
    spawnPosition = zombie.transform.Find("Pivot/SpawnPosition");
  }

  public override void TakeEffects()
  {
    base.TakeEffects();
    for (int i = 0; i < count; i++)
    {
      GameObject go = _pool.Borrow();
      go.transform.parent = BattleScene.Instance.enemiesRoot;
      if (spawnPosition != null)
      {
        go.transform.position = spawnPosition.position;
      }
      else
      {
        // Fallback offset: rangeX -1..1 and rangeY 0..0.5 give a point up to 1 unit to either side
        // and up to 0.5 up from this skill.
        go.transform.position = transform.position + new Vector3(UnityEngine.Random.Range(rangeX.min, rangeX.max), UnityEngine.Random.Range(rangeY.min, rangeY.max));
      }
      Character zombie = go.GetComponent<Character>();
      ((Zombie)zombie).id = spawnZombieId;
      ((Zombie)zombie).applyData = true;
      //加载掉落
      ((Zombie)zombie).attackMode = ZombieAttackMode.Attacking;
      GameObject lootPrefab = PoolManager.Instance.BorrowResource(Zombie.lootPrefabPath);
      int lootCount = 1;
      int value = 0;
      LootUnit lootUnit = new LootUnit { lootObj = lootPrefab, lootValue = value, lootCount = lootCount };

      // Replaces any loot list the reused object already had.
      zombie.lootUnits = new System.Collections.Generic.List<LootUnit>();
      zombie.lootUnits.Add(lootUnit);
      PoolManager.Instance.ReturnResource(Zombie.lootPrefabPath, lootPrefab);

      Loot loot = ((Zombie)zombie).lootUnits[0].lootObj.GetComponent<Loot>();
      loot.resourcePath = Zombie.lootPrefabPath;
      if (zombie != null)
      {
        zombie.Init(_pool);
      }
    }
  }
}
