/*
 * Runs one battle level as the scene's singleton controller. Awake publishes the instance, and
 * Start loads the level data and quest objectives, spawns the hero with its weapons and adds enemy
 * spawners. Game events go through a per-scene EventBus that the quest objectives and the kill
 * handler all listen to. When the quest finishes, either the stats panel is shown after a delay or
 * the mission-complete marker appears. Complete, Back and the failed-resurrection path then end
 * the level through Clear. Gold and gem totals live in GameRunningData, and each change is
 * announced through the static UpdatePrice event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleScene : MonoBehaviour
{
	/// <summary>
	/// Upper and lower bounds for FightingBuff, applied by the clamp in LoadLevel.
	/// </summary>
	private float FightingBuffMax = 0.5f;
	private float FightingBuffMin = -0.1f;
	public Quest quest;

	public Transform enemiesRoot;

	public float PlayTime;
	/// <summary>
	/// Shot and hit counters that HitRate divides.
	/// </summary>
	public int _fireCounter;
	public int _hitCounter;

	public GameObject missionComplete;

  public Character hero;
  public LevelData levelData;
  /// <summary>
  /// Set by Clear; while it is true, OnKillZombie ignores every event.
  /// </summary>
  public bool isComplete = false;
  public bool isBreaking = false;

	/// <summary>
	/// Set by KillAllenemies and reset in Start; once set, kill events stop triggering slow motion
	/// or counting achievements for the rest of the battle.
	/// </summary>
	private bool KillAllenemiesFlag;

  EventBus _eventBus = new EventBus();

  /// <summary>
  /// Relative gap between the player's fighting value and the level's recommended value. For
  /// example, 1200 against 1000 gives 0.2, 2000 gives 1.0 which is clamped to 0.5, and 500 gives
  /// -0.5 which is clamped to -0.1.
  /// </summary>
  public float FightingBuff;

  public List<Zombie> currBreakZombie = new List<Zombie>();

  public List<Trap_PoisonGas> scenePoisonGas = new List<Trap_PoisonGas>();

	public static event System.Action UpdatePrice;

	public BattleStatsPanelController statsPanel;
	

	public int LootWeaponID;

	/// <summary>
	/// Adds 0.2% damage per combo step, so a combo of 50 gives 1.1.
	/// </summary>
	public float comboDamageScale
	{
		get
		{
			return 1.0f + 0.002f * BattleUIController.Instance.combo._comboCounter;
		}
	}
	/// <summary>
	/// Returns 1 before any shot is fired, which avoids dividing by zero; 8 hits from 10 shots
	/// gives 0.8.
	/// </summary>
	public float HitRate
	{
		get
		{
			return (_fireCounter == 0) ? 1.0f : (float)_hitCounter / (float)_fireCounter;
		}
	}

	public EventBus EventBus
	{
		get
		{
			return _eventBus;
		}
	}

  /// <summary>
  /// Assigned in Awake, so other components can already read Instance in their own Start.
  /// </summary>
  private static BattleScene _instance = null;
  public static BattleScene Instance
  {
    get
    {
      return _instance;
    }
  }

  CameraShakeZoom _cameraShakeZoom;
  QuestObjective_Stage questObjective_stage;
  public int currHeroStage = 0;

  void Awake()
  {
    _instance = this;
  }

	// Use this for initialization
	void Start()
	{

    isComplete = false;

    isBreaking = false;

    currHeroStage = 0;

		missionComplete.SetActive(false);

		KillAllenemiesFlag = false;

		// LoadLevel must run first, because it sets levelData, isMechLevel and quest, which the
		// rest of Start reads.
		LoadLevel ();

    int heroID = GameRunningData.Instance.LevelHeroId;
    BattleWeapon[] Weapons = GameRunningData.Instance.Weapons;
    float heroPosY = -0.5f;

    // Level 0 ignores the chosen hero and loadout: it uses hero 1 with two fixed weapons and two
    // empty slots.
    if (levelData.Id == 0)
    {
      //教学动取消选择角色 默认解释员
      heroID = 1;
      Weapons = new BattleWeapon[]{new BattleWeapon(){WeaponId = 2503,Ammo = 100,AmmoBox = 2},new BattleWeapon(){WeaponId = 4,Ammo = 100,AmmoBox = 2}, null, null};
    }

    // Levels with id 0 or below place the hero lower, at y -1.
    if(levelData.Id <= 0)
    {
      heroPosY = -1.0f;
    }

    LoadHero(heroID, new Vector3(levelData.StartX, heroPosY, 0.0f),Weapons);

    //测试代码
    if(levelData.Id <= 0)
    {
      // Levels with id 0 or below make the hero practically unkillable.
      hero.lifeMax = 999999;
      hero.life = hero.lifeMax;
    }


    List<LevelSpawnerData> list = DataManager.GetLevelSpawners(levelData.Id).Objects;

    foreach (LevelSpawnerData item in list)
    {
      // Keeps each spawner entry with chance Probability. With 0.3, a draw above 0.3 skips the
      // entry, which happens about 70% of the time.
      if(Random.value > item.Probability)
      { continue; }


      // Each kept entry gets its own CharacterSpawner component on this object, and spawned
      // enemies go under enemiesRoot.
      CharacterSpawner spanwer = gameObject.AddComponent<CharacterSpawner>();
      spanwer.parent = enemiesRoot;
      spanwer.data = item;
    }

    quest.objectives_stage.OnKillStageComplete(0);
    // Adds nothing; the call only fires UpdatePrice so the displayed totals refresh.
    AddGoldAndGem(0, 0);

    // Subscribed after LoadLevel hooked up the objectives, so the objectives receive each event
    // before this handler does.
    EventBus.listeners += OnKillZombie;
    AudioManager.PlaySound(AudioManager.MissionStartFilePath, 0.1f);

    // Invoke looks the method up by name, so renaming StartGuide silently breaks the call.
    Invoke("StartGuide", 1f);

    if (isMechLevel)
    {
      BattleUIController.Instance.mechControl.ChangeToMech();
    }
		
	}

  void StartGuide()
  {
    bool haveGuide = false;

    // A positive level whose hero fails the check starts no guide. Otherwise, zone 2 runs first;
    // once it is finished, the first GuideData whose LevelStart matches this level is used.
    if (levelData.Id > 0 && !Util.IsHaveHeroOrMech(hero.id))
    {
    }
    else
    {
      if(GameRunningData.Instance.FinishedGuideZoneID.Contains(2))
      {
        foreach (GuideData item in DataManager.GuideDatas.Objects)
        {
          if(levelData.Id == item.LevelStart)
          {
            haveGuide = GuideUIControler.m_pIns.StartGuideZoneByID(item.ZoneId);
            break;
          }
        }
      }
      else
      {
        haveGuide = GuideUIControler.m_pIns.StartGuideZoneByID(2);
      }
    }

    
    // The guide panel stays visible only if a guide zone actually started.
    if (!haveGuide)
    {
      BattleUIController.Instance.m_PanelGuide.SetActive(false);
    }
  }

  void LoadLevel()
  {
    levelData = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);
    isMechLevel = levelData.IsMechLevel;
    moveRangeYMin = levelData.MoveRangeYMin;
    moveRangeYMax = levelData.MoveRangeYMax;

    // Multiplying by 1.0f before dividing keeps the division in floating point.
    FightingBuff = (FightingControler.GetAllFighting() - levelData.RecommendedFighting) * 1.0f / (levelData.RecommendedFighting);

    FightingBuff = Mathf.Clamp(FightingBuff, FightingBuffMin, FightingBuffMax);

    //背景音乐
    string MusicFilePath = AudioManager.BattleBgMusicFilePath[Random.Range(0, AudioManager.BattleBgMusicFilePath.Length)];
    int orgiStreetID = Util.GetOriginalID(levelData.StreetId);
    if(orgiStreetID < AudioManager.BattleBgMusicFilePath.Length)
    {
      MusicFilePath = AudioManager.BattleBgMusicFilePath[orgiStreetID];
    }

    if(levelData.Type == 2)
    {
      MusicFilePath = AudioManager.BossFilePath;
    }
    AudioManager.Instance.PlayMusic(MusicFilePath, 0.5f);

    quest = gameObject.AddComponent<Quest>();
    // The component is chosen by building the class name from QuestObjectiveType, so the data
    // value must match an existing QuestObjective_ class.
    QuestObjective questObjective = gameObject.AddComponent("QuestObjective_" + levelData.QuestObjectiveType) as QuestObjective;

    
    // The shared parameter string is parsed by objective type: Kill reads a zombie id and Escape
    // reads a time, and int.Parse or float.Parse throws on text that is not a number.
    questObjective.Init(levelData.QuestObjectiveTarget, levelData.QuestStatusTextFormat);

    if(questObjective is QuestObjective_Kill)
    {
      (questObjective as QuestObjective_Kill).zombieId = int.Parse(levelData.QuestObjectiveParam);
    }
    if (questObjective is QuestObjective_Escape)
    {
      (questObjective as QuestObjective_Escape).timeCount = float.Parse(levelData.QuestObjectiveParam);
      
    }
    if (questObjective is QuestObjective_Gold)
    {
      (questObjective as QuestObjective_Gold).InitRuleScale(levelData.Id % 1000 % 100);
    }

    quest.objectives = questObjective;



    questObjective_stage = gameObject.AddComponent("QuestObjective_Stage") as QuestObjective_Stage;
    int[] stageTarget = Util.GetIntArrayFromString(levelData.StageQuestObjectiveTarget, ',');
    int[] CameraRangeXs = Util.GetIntArrayFromString(levelData.CameraRangeX, ',');
    // Survive objectives pass 3 as the stage time parameter; all others pass 0.
    float stageTimeParam = questObjective is QuestObjective_Survive ? 3 : 0f;
    
    questObjective_stage.Init(stageTarget, CameraRangeXs, stageTimeParam);
    quest.objectives_stage = questObjective_stage;


    // Level 0 never registers OnQuestFinish.
    if(levelData.Id != 0)
    {
		quest.onFinish.Add (new EventDelegate (OnQuestFinish));
    }
    
		_eventBus.listeners += quest.objectives.OnEvent;
		_eventBus.listeners += quest.objectives_stage.OnEvent;
  }

  /// <summary>
  /// Builds the hero from the highest available upgrade of HeroId, arms it, gives it physics, shows
  /// its head in the avatar slot and points the camera at it.
  /// </summary>
  public void LoadHero(int HeroId, Vector3 HeroPos, BattleWeapon[] Weapons)
  {
    //优先使用最高级的
    int maxCurrId = Util.GetCurrMaxID(false, HeroId);
    HeroData item = DataManager.Heroes.GetObject(maxCurrId);
    GameObject character = PoolManager.Instance.BorrowResource(item.PrefabPath);
    hero = character.GetComponent<Character>();
    hero.lifeBar = BattleUIController.Instance.lifeBar;
    hero.id = maxCurrId;
    hero.Init();


    int weaponID = item.FavoriteWeaponID;

    //优先使用最高级的
    Weapons[0] = new BattleWeapon()
    {
      WeaponId = Util.GetCurrMaxID(true, weaponID),
      Ammo = 100,
      AmmoBox = 2
    };


    if (hero is Hero)
    {
      Hero _hero = hero as Hero;
      _hero.weaponMount.DestroyAllChild();
      _hero.weaponIndex = -1;
      _hero.weapons = new BattleWeapon[4];

      int _weaponindex = 0;
      // Packs the non-empty weapons into consecutive slots, and weaponIndex becomes the first
      // filled slot. For example, {A, null, B} gives weapons[0]=A, weapons[1]=B and weaponIndex 0.
      for (int i = 0; i < Weapons.Length; i++)
      {
        BattleWeapon battleWeapon = Weapons[i];
        
        if(battleWeapon != null && battleWeapon.WeaponId != 0)
        {
          _hero.weapons[_weaponindex] = GameRunningData.LoadWeaponAmmo(battleWeapon.WeaponId);
          _hero.weapons[_weaponindex].WeaponId=battleWeapon.WeaponId;
          if (_hero.weaponIndex < 0)
          {
            _hero.weaponIndex = _weaponindex;
          }
          _weaponindex++;
        }
      }

      _hero.UpdateWeapon();
    }
    hero.transform.position = HeroPos;

    Rigidbody2D body = NGUITools.AddMissingComponent<Rigidbody2D>(character);

    // High mass and drag with zero gravity keep the body from drifting or falling, and fixedAngle
    // stops it rotating.
    body.mass = 100;
    body.drag = 100;
    body.fixedAngle = true;
    body.gravityScale = 0f;


    //head
    Transform head = PoolManager.Instance.BorrowResource(item.PrefabHeadPath).transform;
    BattleUIController.Instance.avatar.DestroyAllChild();
    BattleUIController.Instance.avatar.AttachChild(head);

    BattleUIController.Instance.fighting.text = FightingControler.GetAllFighting().ToString();

    foreach (UI2DSprite sprite in head.GetComponentsInChildren<UI2DSprite>())
    {
      // Raises every head sprite three depth steps above its prefab value.
      sprite.depth += 3;
    }

		LootWeaponID = -1;

    // The second argument is true only when PlayTime is below 2.
    Camera.main.GetComponent<CameraFollower>().Init(character.transform, PlayTime < 2);
    _cameraShakeZoom = Camera.main.GetComponent<CameraShakeZoom>();

  }

  public Character[] GetEnemies()
  {
    return enemiesRoot.GetComponentsInChildren<Character>();
  }

	public void GetGoldInScreen()
	{
		Loot_Gold[] lists = enemiesRoot.GetComponentsInChildren<Loot_Gold>();
		if (lists == null) return;
		// Converts the coin icon's UI position to screen space, then to world space at depth 1, so
		// each gold loot can fly toward the icon.
		GameObject icon = BattleUIController.Instance.priceIcon.transform.FindChild("IconCoin").gameObject;
		Camera cam = NGUITools.FindCameraForLayer(icon.layer);
		Vector3 screenpos = cam.WorldToScreenPoint(icon.transform.position);
		screenpos.z = 1;
		screenpos = Camera.main.ScreenToWorldPoint(screenpos);
		foreach (Loot_Gold gold in lists)
		{
			gold.GoldInScreen(screenpos, 100);
		}
	}

	public void GetGemInScreen()
	{
		Loot_Gem[] lists = enemiesRoot.GetComponentsInChildren<Loot_Gem>();
		if (lists == null) return;
		// Same conversion as GetGoldInScreen, using the gem icon.
		GameObject icon = BattleUIController.Instance.priceIcon.transform.FindChild("IconGem").gameObject;
		Camera cam = NGUITools.FindCameraForLayer(icon.layer);
		Vector3 screenpos = cam.WorldToScreenPoint(icon.transform.position);
		screenpos.z = 1;
		screenpos = Camera.main.ScreenToWorldPoint(screenpos);
		foreach (Loot_Gem gem in lists)
		{
			gem.GemInScreen(screenpos, 100);
		}
	}

  void OnKillZombie(EventBus.EventType type, object param)
  {
		if (isComplete || KillAllenemiesFlag || this.hero.Dying) return;

    if (type == EventBus.EventType.Kill)
    {
      // Five kills inside one 0.2-second window of Update trigger a short slow motion and zoom at
      // the last victim, and the counter then restarts.
      _slowEffectCounter++;
      if (_slowEffectCounter >= 5)
      {
        _slowEffectTimer = 0;
        _slowEffectCounter = 0;
        SlowAndZoomIn(0.2f, (param as Character).transform.position, 1.5f, 2, 0, false);
      }


			if (param is Zombie)
			{
				GameRunningData.Instance.AchievementKill++;
				// Armored zombies also count toward the boss achievement.
				if ((param as Zombie).defenceType == (int)CharacterDefenceType.Armor)
				{
					GameRunningData.Instance.AchievementBoss++;
				}

				TaskControler.TypeKill((param as Zombie).id);
			}
    }
  }
  
  public void ShakeScreen(float amplitudeX, float amplitudeY, float duration, int times, bool damp = true)
  {
    _cameraShakeZoom.ShakeScreen(amplitudeX, amplitudeY, duration, times, damp);
  }

  public void SlowAndZoomIn(float timeScale, Vector3 center, float zoom, float duration, float stay=0, bool ignoreCamRange = false)
  {
    _cameraShakeZoom.SlowAndZoomIn(timeScale, center, zoom, duration, stay, ignoreCamRange);
  }

  float _slowEffectTimer;
  int _slowEffectCounter;
  void Update()
  {
    // Resets the kill counter in fixed 0.2-second buckets, not in a sliding window, so kills that
    // straddle a reset do not add up.
    _slowEffectTimer += Time.deltaTime;
    if (_slowEffectTimer > 0.2f)
    {
      _slowEffectTimer = 0;
      _slowEffectCounter = 0;
    }
  }

  /// <summary>
  /// Shared shutdown for every ending. Setting isComplete is what stops OnKillZombie from reacting
  /// afterwards.
  /// </summary>
  void Clear()
  {
    AudioManager.Instance.StopMusic();
    StopAllCoroutines();
    isComplete = true;
  }
  
  public void OnQuestFinish()
  {

    // TJL type 1 and mech levels reset input and show stats after 3 seconds. Other levels play the
    // complete sound, clear the zombies in boss fights and show the mission-complete marker unless
    // level -1's guide zone 12 starts.
    if (Util.GetTJLType(GameRunningData.Instance.LevelId) == 1 || Instance.isMechLevel)
    {
      BattleUIController.Instance.ResetAllSimInput();
      AudioManager.Instance.StopMusic();
      StopAllCoroutines();
      statsPanel.Invoke("Show", 3f);
    }
    else
    {
      AudioManager.PlaySound(AudioManager.MissionCompleteFilePath, 0.1f);
      if (quest.objectives is QuestObjective_Boss)
      {
        KillAllenemies(true);
      }

      bool haveGuide = false;
      if (levelData.Id == -1)
      {
        haveGuide = GuideUIControler.m_pIns.StartGuideZoneByID(12);
      }

      if (!haveGuide)
      {
        ShowPlane(hero.transform.position.x, false);
      }
    }
    
  }

  public void ShowPlane(float posx, bool isYZero)
  {

    // An already visible marker is not moved again.
    if (missionComplete.activeSelf)
    {
      return;
    }

    float posY = 0f;
    if (!isYZero)
    {
      float distTop = hero.moveRange.yMax - hero.transform.position.y;
      float distLower = hero.transform.position.y - hero.moveRange.yMin;
      // The marker goes to the edge farther from the hero. With a range of -3 to 1 and the hero at
      // -2, distTop is 3 and distLower is 1, so it goes to y 1. Otherwise it goes to yMin plus
      // 0.8.
      posY = distTop > distLower ? hero.moveRange.yMax : hero.moveRange.yMin + 0.8f;
    }


    missionComplete.transform.SetX(posx);
    missionComplete.transform.SetY(posY);

    missionComplete.SetActive(true);
  }

  public void Back()
  {
    Clear();
    if (GameRunningData.Instance.LevelId <= 0)
    {
      Loading.Instance.ApplicationLoadLevel("MainMenu", 1);
    }
    else
    {
      Loading.Instance.ApplicationLoadLevel("Level", 1);
    }

    // Restores the lobby hero and the upgraded favorite weapon in slot 0, undoing the overrides
    // that Start and LoadHero made.
    GameRunningData.Instance.LevelHeroId = GameRunningData.Instance.HeroId;
    int weaponID = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
    GameRunningData.Instance.Weapons[0].WeaponId = Util.GetCurrMaxID(true, weaponID);
  }

  public void Complete()
  {
    Clear();

    // Level -1 saves its progress and reloads the Battle scene with level id 0 instead of showing
    // stats.
    if (levelData.Id == -1)
    {
      GameRunningData.Instance.CurrLevel = levelData.Id;
      GameRunningData.Instance.LevelId = GameRunningData.Instance.CurrLevel + 1;
      GameRunningData.Save();

      Loading.Instance.ApplicationLoadLevel("Battle", 1);
    }
    else
    {
      statsPanel.Show();
    }
  }

  public void GameOver()
  {
    // A failed objective skips the resurrection offer. Otherwise, the fail callback runs only when
    // the offer ends without a purchase.
    if (quest.objectives.isFailed)
    {
      CallbackBuyRseurrectionFailed(null);
      return;
    }

    GiftUIControl.Instance.ShowFUHUO(() => { CallbackBuyRseurrectionFailed(null); return; });
  }

  public void CallbackBuyRseurrectionFailed(BuyData _item)
  {
    // Hides the hero and any completion marker before showing the stats panel.
    hero.gameObject.SetActive(false);
    if (missionComplete.activeSelf)
    {
      missionComplete.SetActive(false);
    }
    Clear();
    statsPanel.Show();
  }

  public void CallbackBuyRseurrectionSuccess(BuyData _item)
  {
    // On a successful purchase, a pooled fighter is attached under enemiesRoot and runs its
    // bombing with the level's bomb count, timing and damage.
    Transform singleRes = PoolManager.Instance.BorrowResource(PoolManager.ResurrectionFighterFilePath).transform;
    enemiesRoot.AttachChild(singleRes, false);
    singleRes.GetComponent<ResurrectionFighter>().Init(PoolManager.Instance._resourcePool[PoolManager.ResurrectionFighterFilePath]);
    singleRes.GetComponent<ResurrectionFighter>().Show(levelData.FighterBombCount, levelData.FighterStartBombTime, levelData.FighterBombCooldownTime, levelData.FighterBombDamage);
  }

  public void Rseurrection()
  {
    (hero as Hero).Resurrection();
    ShakeScreen(0, 0.07f, 0.87f, 5, true);
    SlowAndZoomIn(0.9f, hero.transform.position, 1.3f, 0.6f);

    // Clears space around the revived hero, skipping dying and non-zombie enemies. Armored zombies
    // within 4 by 3 are knocked back and take 10% damage; others die within 1.5 by 1, or within 3
    // by 2 are knocked back and take 20%. For example, a normal zombie at dx 2, dy 0.5 takes 20%.
    Character[] list = GetEnemies();
    foreach (Character item in list)
    {
			if (item.Dying) continue;
			if (!(item is Zombie)) continue;
      Vector3 delta = item.transform.position - hero.transform.position;
      if (item.defenceType == (int)CharacterDefenceType.Armor)
      {
        if (Mathf.Abs(delta.x) <= 4f && Mathf.Abs(delta.y) <= 3f)
        {
          item.Knockback(2f);
          item.TakeDamageByScale(0.1f);
        }
      }
      else if (Mathf.Abs(delta.x) <= 1.5f && Mathf.Abs(delta.y) <= 1f)
      {
        item.Die();
      }
      else if (Mathf.Abs(delta.x) <= 3f && Mathf.Abs(delta.y) <= 2f)
      {
        item.Knockback(2f);
        item.TakeDamageByScale(0.2f);
      }
    }
  }

  public void AddGoldAndGem(int gold, int gem)
  {
    GameRunningData.Instance.GoldSize += gold;
    GameRunningData.Instance.GemSize += gem;

	// Raised only when something has subscribed.
	if (UpdatePrice != null)
	{
		UpdatePrice();
	}
  }

  IEnumerator AddTextNum(UILabel label, int value, float duration = 0.2f)
  {
    // Counts the label up from its current number to the number plus value over duration. With
    // value 50 and duration 0.2, it shows +25 at t 0.1 and ends on exactly +50. The label must
    // hold an integer, or int.Parse throws.
    int numFrom = int.Parse(label.text);
    float t = 0;
    while (t < duration)
    {
      label.text = (numFrom + (int)(value * t / duration)).ToString();
      yield return new WaitForFixedUpdate();
      t += Time.deltaTime;
    }
    label.text = (numFrom + value).ToString();
  }

  public void KillAllenemies(bool onlyZombie)
  {
    // Set before the loop, so OnKillZombie ignores all kill events from this point on.
    KillAllenemiesFlag = true;
    Character[] list = GetEnemies();
    foreach (Character item in list)
    {
			if (item.Dying) continue;
			if (onlyZombie && !(item is Zombie)) continue;
			
      item.Die();
    }
  }

  /// <summary>
  /// Falls back to the mech control's hero when the hero is not a Hero.
  /// </summary>
  public Hero GetHero()
  {
    Hero hero = this.hero as Hero;
    if (hero == null)
    {
      hero = BattleUIController.Instance.mechControl.hero as Hero;
    }

    return hero;
  }

  public void Breaked()
  {
    // Reuses an existing BreakManager if there is one, but Init runs on every call.
    BreakManager breakManager = NGUITools.AddMissingComponent<BreakManager>(gameObject);
    breakManager.Init();

  }

  public bool heroControl = true;
  public Vector2 heroMoveRangeCorrrect = new Vector2(0, 0);
  /// <summary>
  /// Copied from the level data in LoadLevel.
  /// </summary>
  public float moveRangeYMin = 0;
  public float moveRangeYMax = 0;

  public Trap_LightScreen lightScreen;

  /// <summary>
  /// Set in LoadLevel and read later in Start and OnQuestFinish.
  /// </summary>
  public bool isMechLevel = false;

  }
