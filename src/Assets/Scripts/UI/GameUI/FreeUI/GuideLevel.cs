/*
 * Runs a scripted tutorial ending as a coroutine that Init starts. It clears the traps, loads a
 * second hero left of the camera and walks it in beside the current hero. It then plays guide
 * zones 88 and 89, waiting on GuideUIControler between them, spawns a pooled wave of zombies
 * behind the original hero, and finally completes the battle. Each step waits a fixed number of
 * seconds so the effects, camera zoom and guide dialogs play out in order.
 */
using UnityEngine;
using System.Collections;

public class GuideLevel : MonoBehaviour {
    /// <summary>
    /// Created on the first call to SpawnFinalZombies from the prefab of spawnZombieId, then reused
    /// on later calls.
    /// </summary>
    private GameObjectPool _pool;
    public void Init()
    {
        StartCoroutine(OnFirstGuideQuestFinish());
    }
    void Update()
    {

    
    }

    /// <summary>
    /// Data id of the zombie type spawned by SpawnFinalZombies; count is how many are spawned in
    /// one wave.
    /// </summary>
    int spawnZombieId = 1201;
    int count = 8;    

    public IEnumerator OnFirstGuideQuestFinish()
    {
        // Simulated inputs are cleared before the scripted sequence takes control of the heroes.
        BattleUIController.Instance.ResetAllSimInput();
        // Every Trap under enemiesRoot is killed, so the scripted scene starts with no active
        // traps.
        Trap[] enemies = BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Trap>();
        foreach (Trap t in enemies)
        {
            t.GetComponent<Trap>().OnDead();
        }
        // cloud keeps a reference to the current hero; after LoadHero, BattleScene.Instance.hero
        // is read as the new hero, and the code measures distances between the two.
        Character cloud = BattleScene.Instance.hero;
        Rect moveRange = cloud.moveRange;
        Vector3 leiDianPos = Vector3.zero;
        float leiDianPosY = 0f;
        // The new hero's y is moved 0.3 units toward y = 0: for example, hero y 1.0 gives 0.7 and
        // hero y -1.0 gives -0.7.
        if (cloud.transform.position.y > 0)
            leiDianPosY = cloud.transform.position.y - 0.3f;
        else
            leiDianPosY = cloud.transform.position.y + 0.3f;
        // Spawn x is 4 units left of the camera centre, so the new hero starts at the left side of
        // the view.
        leiDianPos = new Vector3(Camera.main.transform.position.x - 4f, leiDianPosY, 0f);
        // The weapon array has four slots; the last two are passed as null.
        BattleScene.Instance.LoadHero(1, leiDianPos, new BattleWeapon[]
                {
            new BattleWeapon()
                    {
                        WeaponId = 25,
                        Ammo = 100,
                        AmmoBox = 2
                    },
            new BattleWeapon()
                    {
                        WeaponId = 401,
                        Ammo = 100,
                        AmmoBox = 2
                    },
                    null,
                    null
                });
        // The new hero takes the original hero's movement range, widened 7 units to the right.
        BattleScene.Instance.hero.moveRange = moveRange;
        BattleScene.Instance.hero.moveRange.xMax += 7f;
        BattleScene.Instance.hero.collider2D.isTrigger = true;
        // Horizontal gap from the new hero to the original one, plus 1.5, passed to AppearEffects
        // together with 2f, which matches the 2 second wait below.
        float moveDist = cloud.transform.position.x - BattleScene.Instance.hero.transform.position.x + 1.5f;
        (BattleScene.Instance.hero as Hero).AppearEffects(moveDist, 2f);
        yield return new WaitForSeconds(2f);

        Vector3 move = cloud.transform.position -
                       BattleScene.Instance.hero.transform.position;
        // Turns the new hero to face the original one.
        BattleScene.Instance.hero.UpdateFlipping(move);
        yield return new WaitForSeconds(0.1f);
        // Zone 88 only starts if it was never finished; the loop below exits right away once the
        // zone changes or no guide step remains.
        if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(88))
            GuideUIControler.m_pIns.StartGuideZoneByID(88);
        while (GuideUIControler.m_pIns.ZoneID == 88 && GuideUIControler.m_pIns.currGuide != null)
        {
            yield return new WaitForFixedUpdate();
        }
        // Zoom target is 6 units left of the original hero at the camera's height, which is where
        // the zombies appear.
        Vector3 center = new Vector3(cloud.transform.position.x - 6f,
             Camera.main.transform.position.y, 0f);
        BattleScene.Instance.SlowAndZoomIn(1f, center, 1f, 1.4f, 0.4f, true);
        yield return new WaitForSeconds(1f);

        SpawnFinalZombies(cloud);
        yield return new WaitForSeconds(1.1f);

        // The original hero is flipped to face the zombies spawned to its left.
        cloud.Flipped = true;
        yield return new WaitForSeconds(0.5f);
        if (!GameRunningData.Instance.FinishedGuideZoneID.Contains(89))
            GuideUIControler.m_pIns.StartGuideZoneByID(89);
        while (GuideUIControler.m_pIns.ZoneID == 89 && GuideUIControler.m_pIns.currGuide != null)
        {
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForSeconds(0.5f);
        // The new hero is turned back and AppearEffects is called again with 7f and 2f before the
        // battle completes.
        BattleScene.Instance.hero.Flipped = false;
        (BattleScene.Instance.hero as Hero).AppearEffects(7f, 2f);
        yield return new WaitForSeconds(1f);

        BattleScene.Instance.Complete();


    }

    /// <summary>
    /// Spawns one wave of count zombies from the pool, 5 to 6 units left of the given character, at
    /// a random y within that character's moveRange.
    /// </summary>
    private void SpawnFinalZombies(Character cloud)
    {
        if (_pool == null)
        {
            _pool = new GameObjectPool(
                DataManager.Zombies.GetObject(spawnZombieId).PrefabPath);
        }
        for (int i = 0; i < count; ++i)
        {
            GameObject o = _pool.Borrow();
            // Pooled objects are parented under enemiesRoot, the same root searched at the start
            // of the sequence.
            o.transform.parent = BattleScene.Instance.enemiesRoot;

            o.transform.position =
                new Vector3(cloud.transform.position.x + Random.Range(-6f, -5f),
                            Random.Range(cloud.moveRange.yMin, cloud.moveRange.yMax),
                            0f);

            Zombie zombie = o.GetComponent<Zombie>();
            zombie.id = spawnZombieId;
            zombie.applyData = true;
            // Static attack mode, with applyData set, is assigned before Init hands the pool to
            // the zombie.
            zombie.attackMode = ZombieAttackMode.Static;
            if(zombie != null)
                zombie.Init(_pool);

        }
    }
}
