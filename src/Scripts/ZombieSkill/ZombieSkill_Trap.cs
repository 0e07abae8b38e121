/*
 * A skill that shakes and zooms the camera on cast and, after its effects, drops count traps of
 * spawnZombieId. Spawn points are the SpawnPosition0..N-1 children of the chosen spawn root. One
 * is picked at random, never the same one twice in a row when more than one exists. With
 * showDandao, the matching Dandao child is shown for 0.65 s first. Traps come from a pool built on
 * first enable and are initialized with it.
 */
using System.Collections;
using UnityEngine;

public class ZombieSkill_Trap : ZombieSkill
{
  public int spawnZombieId;
  public int count = 1;
  public bool showDandao = false;
  public float shakeAmplitude = 0.1f;
  public float shakeDuration = 0.8f;
  public int shakeTimes = 8;
  public float zoom = 0.8f;
  public float zoomDuration = 0.25f;
  public float zoomStay = 1f;

  Transform spawnPosDefault;
  Transform dandaoDefault;

  private int lastSpawnPosIndex = -1;
  private int curSpawnPosIndex = -1;

  public Transform spawnPosition;
  /// <summary>
  /// A value of 1 selects Pivot/SpawnPosition1 as the spawn root; any other value selects
  /// Pivot/SpawnPosition.
  /// </summary>
  public int spawnPositionx;

  protected GameObjectPool _pool;
  int spawnPosIndex;

  public override void OnEnable()
  {
    base.OnEnable();

    if (_pool == null)
    {
      _pool = new GameObjectPool(DataManager.Zombies.GetObject(spawnZombieId).PrefabPath);
    }
  }

  public override void InitData(int _zombieSkillID = -1)
  {
    base.InitData(_zombieSkillID);
    if (spawnPositionx == 1)
    {
      spawnPosDefault = zombie.transform.Find("Pivot/SpawnPosition1");
    }
    else
    {
      spawnPosDefault = zombie.transform.Find("Pivot/SpawnPosition");
    }
    // Child count of the spawn root, or 0 when it is missing, which skips the random pick.
    spawnPosIndex = spawnPosDefault != null ? spawnPosDefault.childCount : 0;
    if (showDandao)
    {
      dandaoDefault = zombie.transform.Find("Pivot/Dandao");
      if (spawnPosDefault == null)
      {
        Debug.LogError("The spawnPosDefault is null!");
        showDandao = false;
      }
      // showDandao needs one Dandao child per spawn point, named by index; a mismatch turns it
      // off.
      if (dandaoDefault != null && dandaoDefault.childCount != spawnPosIndex)
      {
        Debug.LogError("ShowDandao is true,but the count of dandao is not equal to that of spawnPosition!");
        showDandao = false;
      }
    }
  }

  IEnumerator SpawnTrap()
  {
    if (spawnPosIndex > 0)
    {
      // Example with 3 points and last pick 1: Random.Range(0,3) is rerolled until it gives 0 or
      // 2. With one point, index 0 is accepted every time.
      while (curSpawnPosIndex < 0 || (lastSpawnPosIndex == curSpawnPosIndex && spawnPosIndex > 1))
      {
        curSpawnPosIndex = UnityEngine.Random.Range(0, spawnPosIndex);
      }
      lastSpawnPosIndex = curSpawnPosIndex;

      spawnPosition = spawnPosDefault.FindChild("SpawnPosition" + curSpawnPosIndex);

      if (showDandao)
      {
        dandaoDefault.SetChildActive("" + curSpawnPosIndex);
      }
    }

    // The marker stays visible for 0.65 s before the traps appear.
    yield return new WaitForSeconds((showDandao ? 0.65f : 0f));
    if (dandaoDefault != null)
    {
      // An empty name clears the shown marker.
      dandaoDefault.SetChildActive("");
    }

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
        go.transform.position = transform.position + new Vector3(Random.Range(rangeX.min, rangeX.max), Random.Range(rangeY.min, rangeY.max));
      }
      Trap trap = go.GetComponent<Trap>();
      trap.id = spawnZombieId;
      trap.Init(_pool);
    }

  }

  public override void TakeEffects()
  {
    base.TakeEffects();

    // Reset to the root first. SpawnTrap swaps in the picked child when spawn points exist;
    // otherwise traps use the root, or a random range offset if the root is missing.
    spawnPosition = spawnPosDefault;
    StartCoroutine(SpawnTrap());
  }
  public override void Cast()
  {
    base.Cast();

    // Shake and zoom come after base.Cast, so they run whether effects fire now or later.
    BattleScene.Instance.ShakeScreen(0, shakeAmplitude, shakeDuration, shakeTimes, true);
    BattleScene.Instance.SlowAndZoomIn(1, Camera.main.transform.position, zoom, zoomDuration, zoomStay, false);
  }

}
