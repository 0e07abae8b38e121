using System.Linq;
using UnityEngine;
using Xunit;
using static Fresh;

public class BattleTests
{
	// a saved game (tutorial done, a submachine gun in slot 3) enters a level from the map's briefing
	static Hero Battle(int levelId, int gems = 0, bool smg = true)
	{
		System.Action setup = () =>
		{
			Fresh.Today();
			GameRunningData.Instance.isGuide = false;
			GameRunningData.Instance.GemSize = gems;
			if (smg)
				GameRunningData.Instance.Weapons[2] = new BattleWeapon { WeaponId = 4, Ammo = 60, AmmoBox = 2 };
		};
		// Levels of zero or less skip the map and the briefing and enter through ToBattle with the
		// same setup; only positive ids are tapped as streets on the map.
		if (levelId <= 0)
			return ToBattle(2, levelId, setup).GetHero();
		Fresh.ToLevel(2, setup);
		Fresh.Tap("Panels/Map/StreetRoot/" + levelId);
		Fresh.Tap("Quest/Accept", 6f);
		Assert.Equal("Battle", Application.loadedLevelName);
		return (Hero)BattleScene.Instance.hero;
	}

	/// <summary>
	/// Disables every spawner, so only the zombies already in the street remain for a test to place
	/// by hand.
	/// </summary>
	static void StopSpawners()
	{
		foreach (CharacterSpawner spawner in BattleScene.Instance.GetComponents<CharacterSpawner>())
			spawner.enabled = false;
	}

	static void Kill(int count)
	{
		// Kills at most one zombie per 0.5 s round, for at most 100 rounds, so spawners can refill
		// between kills; it gives up rather than hang when none come.
		for (int i = 0; i < 100 && count > 0; i++)
		{
			if (Zombies().Length > 0)
			{
				Zombies()[0].Die();
				count--;
			}
			Engine.Run(0.5f);
		}
	}

	[Fact]
	public void LevelSetsUpQuestHeroSpawnersCameraAndHud()
	{
		Hero hero = Battle(1);
		BattleScene battle = BattleScene.Instance;
		Assert.Equal(1, battle.levelData.Id);
		QuestObjective_Kill kill = Assert.IsType<QuestObjective_Kill>(battle.quest.objectives);
		Assert.Equal(8f, kill.target);
		Assert.Equal(3, battle.GetComponents<CharacterSpawner>().Length);
		Assert.Equal(2, hero.id);
		Assert.Equal(new[] { 26, 2, 4 }, hero.weapons.Where(w => w != null).Select(w => Util.GetOriginalID(w.WeaponId)));
		Assert.InRange(battle.FightingBuff, -0.1f, 0.5f);
		Assert.Same(hero.transform, Camera.main.GetComponent<CameraFollower>().target);
		Assert.NotNull(CameraBG.sharedInstance);
		// The first stage's camera range; after the hero moves on to the next stage it becomes
		// (20, 40).
		Assert.Equal(new Vector2(0, 20), Camera.main.GetComponent<CameraFollower>().rangeX);
		Assert.Same(BattleUIController.Instance.lifeBar, hero.lifeBar);
		Assert.Contains("8", Text("HUD/QuestInfo/Labels/other"));
	}

	[Fact]
	public void TutorialLevelUsesHeroOneAndTheFixedWeapons()
	{
		Hero hero = ToBattle(0, 0).GetHero();
		Assert.Equal(1, Util.GetOriginalID(hero.id));
		Assert.Equal(new[] { 25, 4 }, hero.weapons.Where(w => w != null).Select(w => Util.GetOriginalID(w.WeaponId)));
		Assert.Equal(999999f, hero.life);
	}

	[Fact]
	public void HeroMovesAtItsSpeedFlipsAndStaysInItsMoveRange()
	{
		Hero hero = Battle(1);
		float x = hero.transform.position.x;
		Walk(1f, 1f);
		// One second at full input should cover about moveSpeed, within 10 percent either way.
		Assert.InRange(hero.transform.position.x - x, hero.moveSpeed * 0.9f, hero.moveSpeed * 1.1f);
		Assert.False(hero.Flipped);
		Walk(-1f, 0.5f);
		Assert.True(hero.Flipped);
		// Holding down and left for 10 s pins the hero at both lower bounds of its move range.
		Input.SetAxis("Vertical", -1f);
		Walk(-1f, 10f);
		Input.SetAxis("Vertical", 0f);
		Assert.Equal(hero.moveRange.xMin, hero.transform.position.x, 2);
		Assert.Equal(BattleScene.Instance.moveRangeYMin, hero.transform.position.y, 2);
		RollOn(1f, 20f);
		// The right end of the first stage's move range. After the stage advance, xMax is 43.6,
		// twenty further on, as the camera range is.
		Assert.Equal(23.6f, hero.transform.position.x, 2);
	}

	[Fact]
	public void GunsSpendAmmoAndHitZombiesInRangeAndTheBladeHitsByItsComboStep()
	{
		Hero hero = Battle(1);
		StopSpawners();
		// One zombie 3 units ahead and one 2 units behind, held still, with the rest dead, so each
		// hit can be told apart.
		Zombie z = Zombies()[0], behind = Zombies()[1];
		foreach (Zombie other in Zombies().Skip(2))
			other.Die();
		z.transform.position = hero.transform.position + new Vector3(3f, 0f, 0f);
		behind.transform.position = hero.transform.position - new Vector3(2f, 0f, 0f);
		behind.moveSpeed = 0f;
		Hold("HUD/Fire", 0.5f);
		Assert.Equal(1, hero.weaponIndex);
		Assert.True(hero.weapons[1].Ammo < 30);
		Assert.True(z.life < z.lifeMax);
		Assert.True(BattleUIController.Instance.combo._comboCounter > 0);
		Hold("HUD/Fire", 3f);
		Assert.True(z.Dying);
		// Shots go only ahead: the zombie behind keeps its full life.
		Assert.Equal(behind.lifeMax, behind.life);

		// The zombie that stayed unhurt is moved 1 unit ahead to test the blade.
		Zombie near = behind;
		near.transform.position = hero.transform.position + new Vector3(1f, 0f, 0f);
		UICamera.Press(Fresh.Child("HUD/Dao"), true);
		Engine.Run(0.2f);
		// Pressing the blade button switches to slot 0, which holds weapon type 2.
		Assert.Equal(0, hero.weaponIndex);
		Assert.Equal(2, hero.GetWeaponData(hero.weaponIndex).WeaponType);
		Assert.Equal(HeroState.AutoAttack, hero.heroState);
		Assert.True(BattleUIController.Instance.daoButton.styles > 0);
		Assert.True(near.life < near.lifeMax);
		UICamera.Press(Fresh.Child("HUD/Dao"), false);
		Engine.Run(3f);
		Assert.Equal(HeroState.Other, hero.heroState);
	}

	[Fact]
	public void RollDashesInvincibleWithASmallerColliderAndCoolsDown()
	{
		Hero hero = Battle(1);
		Hold("HUD/Fire", 0.1f);
		Engine.Run(1f);
		float x = hero.transform.position.x;
		BoxCollider2D body = hero.GetComponent<BoxCollider2D>();
		UICamera.Press(Fresh.Child("HUD/Roll"), true);
		Engine.Step();
		Assert.Equal(HeroState.Rolling, hero.heroState);
		Assert.Equal(0f, hero.damageScale);
		Assert.Equal(0.64f, body.size.y);
		UICamera.Press(Fresh.Child("HUD/Roll"), false);
		Engine.Run(0.6f);
		Assert.Equal(HeroState.Other, hero.heroState);
		// The roll carries the hero 0.8 of rollDist, not the whole of it.
		Assert.Equal(x + hero.rollDist * 0.8f, hero.transform.position.x, 2);
		Assert.Equal(hero.OriginalColliderSize, body.size);
		Assert.False(BattleUIController.Instance.rollButton.IsCanRoll());
		Assert.EndsWith("%", Text("HUD/Roll/Percent"));

		// Until rollCoolDown has passed, Fire spends no ammo; afterwards it shoots again.
		int ammo = hero.weapons[hero.weaponIndex].Ammo;
		Hold("HUD/Fire", 0.5f);
		Assert.Equal(ammo, hero.weapons[hero.weaponIndex].Ammo);
		Engine.Run(hero.rollCoolDown);
		Assert.True(BattleUIController.Instance.rollButton.IsCanRoll());
		Assert.False(Fresh.Child("HUD/Roll/Percent").activeSelf);
		Hold("HUD/Fire", 0.5f);
		Assert.True(hero.weapons[hero.weaponIndex].Ammo < ammo);
	}

	[Fact]
	public void InvincibilityGivenAgainWhileItRunsStillWearsOff()
	{
		Hero hero = Battle(1);
		// The first call would end at 1 s and the second at 1.5 s; at 2 s the scale must be back
		// to 1.
		hero.Invincible(1f);
		Engine.Run(0.5f);
		Assert.Equal(0f, hero.damageScale);
		hero.Invincible(1f);
		Engine.Run(1.5f);
		Assert.Equal(1f, hero.damageScale);
	}

	[Fact]
	public void SlotsSwitchTheGunAndAWeaponLyingInTheStreetIsPickedUp()
	{
		Hero hero = Battle(1);
		Assert.True(Fresh.Child("HUD/Switch/Slots").activeSelf);
		Hold("HUD/Switch/Slots/2", 0.1f);
		Assert.Equal(2, hero.weaponIndex);
		Assert.Equal("冲锋枪", Text("HUD/Switch/Name"));
		Assert.Equal("60/60", Text("HUD/Ammo"));
		Hold("HUD/Fire", 1f);
		Assert.True(hero.weapons[2].Ammo < 60);
		// Switching to the submachine gun leaves the pistol's ammo untouched at 30.
		Assert.Equal(30, hero.weapons[1].Ammo);

		// Without a third weapon the slot buttons stay hidden; picking one up shows them.
		hero = Battle(-1, 0, false);
		Assert.False(Fresh.Child("HUD/Switch/Slots").activeSelf);
		Loot_Weapon loot = (Loot_Weapon)Object.FindObjectOfType(typeof(Loot_Weapon));
		Assert.Equal(401, loot.weaponId);
		float dy = loot.transform.position.y - hero.transform.position.y;
		// Moves vertically onto the loot's row. The time assumes vertical walking at 0.67 of
		// moveSpeed: for a dy of 2 and a moveSpeed of 3, that is 2 / 2.01, about 1 s.
		Input.SetAxis("Vertical", Mathf.Sign(dy));
		Engine.Run(Mathf.Abs(dy) / (hero.moveSpeed * 0.67f));
		Input.SetAxis("Vertical", 0f);
		WalkKilling(1f, 4f);
		Assert.Equal(401, hero.weapons[2].WeaponId);
		Assert.Equal(2, hero.weaponIndex);
		Assert.Equal("冲锋枪", Text("HUD/Switch/Name"));
		Assert.True(Fresh.Child("HUD/Switch/Slots").activeSelf);
		Assert.Null(Object.FindObjectOfType(typeof(Loot_Weapon)));
	}

	[Fact]
	public void ARocketFliesFromTheMuzzleAndHitsTheZombieAhead()
	{
		Hero hero = Battle(1);
		hero.weapons[3] = new BattleWeapon { WeaponId = 8, Ammo = 8, AmmoBox = 2 };
		// One step lets the HUD take in the new slot before its button is tapped.
		Engine.Step();
		Hold("HUD/Switch/Slots/3", 0.1f);
		Assert.Equal("火箭炮", Text("HUD/Switch/Name"));
		Zombie z = Zombies()[0];
		z.transform.position = hero.transform.position + new Vector3(1.2f, 0f, 0f);
		UICamera.Press(Fresh.Child("HUD/Fire"), true);
		Engine.Step();
		RocketEffects rocket = (RocketEffects)Object.FindObjectOfType(typeof(RocketEffects));
		Assert.Equal(8f, rocket.moveSpeed.x);
		UICamera.Press(Fresh.Child("HUD/Fire"), false);
		// At 8 units a second the rocket covers 2.4 units in 0.3 s, past the zombie 1.2 units
		// ahead.
		Engine.Run(0.3f);
		Assert.False(rocket.gameObject.activeInHierarchy);
		Assert.True(z.life < z.lifeMax || z.Dying);
		Assert.Equal(7, hero.weapons[3].Ammo);
	}

	[Fact]
	public void FiringWithNoAmmoLeftShowsTheBuyAmmoPromptAndGemsRefillIt()
	{
		// Starts with 50 gems. The refill below costs 20 of them, which leaves 30; the full
		// upgrade is refused with this amount.
		Hero hero = Battle(1, 50);
		hero.weapons[1].Ammo = 1;
		hero.weapons[1].AmmoBox = 1;
		Hold("HUD/Fire", 1f);
		Engine.Run(2f);
		Assert.Equal(0, hero.weapons[1].Ammo);
		Assert.True(Fresh.Child("HUD/BuyAmmo").activeSelf);
		Assert.Equal("0/0", Text("HUD/Ammo"));

		UICamera.Tap(Fresh.Child("HUD/BuyAmmo"));
		Engine.Step();
		GameObject dialog = Fresh.Child("DialogUIControl/Dialogs/BuyBullets");
		Assert.True(dialog.activeSelf);
		// The buy dialog pauses the game.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("沙漠之鹰", Text("DialogUIControl/Dialogs/BuyBullets/Name"));
		UICamera.Tap(Fresh.Child("DialogUIControl/Dialogs/BuyBullets/Right/LevelMax/Button"));
		Engine.Step();
		Assert.True(Fresh.Child("DialogUIControl/Dialogs/Buy_Fail").activeSelf);
		Assert.Equal(2, hero.weapons[1].WeaponId);

		UICamera.Tap(Fresh.Child("DialogUIControl/Dialogs/BuyBullets/BuyAmmo"));
		Engine.Step();
		Assert.False(dialog.activeSelf);
		Assert.Equal(30, GameRunningData.Instance.GemSize);
		Assert.Equal("30", Text("HUD/Price/Gem"));
		Assert.Equal(30, hero.weapons[1].Ammo);
		Assert.False(Fresh.Child("HUD/BuyAmmo").activeSelf);
	}

	[Fact]
	public void TwoKindsOfZombieCloseInAttackSleepWakeAndDie()
	{
		Hero hero = Battle(1);
		StopSpawners();
		Zombie walker = Zombies(1)[0];
		Assert.Equal(110f, walker.lifeMax);
		// The walker starts 3 units ahead. After 6 s it must stand within 1 unit of the hero and
		// have hurt it.
		walker.transform.position = hero.transform.position + new Vector3(3f, 0f, 0f);
		Engine.Run(6f);
		Assert.InRange(walker.transform.position.x - hero.transform.position.x, 0f, 1f);
		Assert.True(hero.life < hero.lifeMax);

		Zombie fat = Zombies(2)[0];
		Assert.Equal(ZombieAttackMode.Guard, fat.attackMode);
		Assert.IsType<IdleState>(fat.currState);
		Assert.True(fat.sleepFlag);
		// The walker dies here too; only the sleeping fat zombie is left to be woken by the shot.
		foreach (Zombie other in Zombies().Where(o => o != fat))
			other.Die();
		fat.transform.position = hero.transform.position + new Vector3(5f, 0f, 0f);
		Hold("HUD/Fire", 0.1f);
		Engine.Run(0.5f);
		Assert.False(fat.sleepFlag);
		Assert.Equal(ZombieAttackMode.Attacking, fat.attackMode);
		Assert.IsType<AttackMoveState>(fat.currState);
		Assert.True(walker.Dying);
		Assert.True(Object.FindObjectsOfType<ZombieBlood>().Length > 0);
		Engine.Run(1f);
		Assert.False(walker.gameObject.activeInHierarchy);

		Engine.Run(2f);
		// Frozen for 1 s: it has not moved at 0.5 s, and it has moved again by 1.5 s.
		fat.Freeze(1f);
		Vector2 at = fat.transform.position;
		Engine.Run(0.5f);
		Assert.Equal(at, (Vector2)fat.transform.position);
		Engine.Run(1f);
		Assert.NotEqual(at, (Vector2)fat.transform.position);
		// Five blade hits break the zombie; within 5 s it returns to attacking.
		for (int i = 0; i < 5; i++)
			fat.AddDaoBreakTime(1);
		Assert.Equal(ZombieAttackMode.Break, fat.attackMode);
		Assert.Contains(fat, BattleScene.Instance.currBreakZombie);
		Engine.Run(5f);
		Assert.Equal(ZombieAttackMode.Attacking, fat.attackMode);
	}

	[Fact]
	public void SpawnersGoByStageHeroPositionIntervalCapacityAndCount()
	{
		Hero hero = Battle(1);
		Engine.Run(10f);
		Assert.InRange(Zombies(1).Length, 1, 3);
		Assert.All(Zombies(1), z => Assert.Equal(ZombieAttackMode.Attacking, z.attackMode));
		Assert.All(Zombies(1), z => Assert.IsType<Loot_Gold>(z.lootUnits.Single().lootObj.GetComponent<Loot>()));
		Assert.All(Zombies(1), z => Assert.Equal(10, z.lootUnits[0].lootValue));
		Assert.All(Zombies(2), z => Assert.IsType<Loot_MedKit>(z.lootUnits.Single().lootObj.GetComponent<Loot>()));

		CharacterSpawner spawner = BattleScene.Instance.gameObject.AddComponent<CharacterSpawner>();
		spawner.parent = BattleScene.Instance.enemiesRoot;
		// One zombie alive at a time (Capacity 1), two in all (Count 2), one second apart.
		spawner.data = new LevelSpawnerData { ZombieId = 1201, AttackMode = "Passive", StartX = 5, MinInterval = 1, MaxInterval = 1, DistanceX = 4, Capacity = 1, Count = 2, Probability = 1 };
		// Two seconds pass, more than the interval, while the hero moves only vertically; nothing
		// may spawn before it walks right.
		Input.SetAxis("Vertical", -1f);
		Engine.Run(2f);
		Input.SetAxis("Vertical", 0f);
		Assert.Empty(Zombies(1201));
		for (int i = 0; i < 30 && Zombies(1201).Length == 0; i++)
			Walk(1f, 0.1f);
		Zombie spawned = Zombies(1201).Single();
		Assert.Equal(ZombieAttackMode.Passive, spawned.attackMode);
		Engine.Run(2f);
		// Capacity 1 holds back the second zombie while the first lives.
		Assert.Single(Zombies(1201));
		spawned.Die();
		Engine.Run(3f);
		// The second zombie replaces the dead one. With its count used up, the spawner removes
		// itself.
		Assert.Single(Zombies(1201));
		Assert.Null(BattleScene.Instance.gameObject.GetComponents<CharacterSpawner>().FirstOrDefault(c => c == spawner));
	}

	// street 1 shot through from the Fire axis once its spawners are full: a body goes back to its pool and is given out at once,
	// more kills than zombie objects (some were killed again after reuse), and no body stays in the street
	[Fact]
	public void ZombiesShotDeadGoBackToTheirPoolAndDieAgainWhenTakenFromItAgain()
	{
		Battle(1);
		Engine.Run(10f);
		Input.SetAxis("Fire", -1f);
		Engine.Run(25f);
		Input.SetAxis("Fire", 0f);
		// Time after the shooting stops for the last bodies to leave the street.
		Engine.Run(1.5f);
		Zombie[] all = BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Zombie>(true);
		Assert.True(BattleScene.Instance.quest.objectives.counter > all.Length);
		Assert.DoesNotContain(all, z => z.Dying && z.gameObject.activeSelf);
	}

	[Fact]
	public void LootOfGoldAndAMedKitIsPickedUpWhenTheHeroComesNear()
	{
		Hero hero = Battle(1);
		Zombie z = Zombies(1)[0];
		z.transform.position = hero.transform.position + new Vector3(3f, 0f, 0f);
		z.Die();
		Engine.Step();
		Loot_Gold gold = (Loot_Gold)Object.FindObjectOfType(typeof(Loot_Gold));
		Assert.Equal(10f, gold.value);
		// Gold lying 3 units off is not collected by waiting; only standing on it collects it.
		Engine.Run(2f);
		Assert.Equal(0, GameRunningData.Instance.GoldSize);
		hero.transform.position = gold.transform.position;
		Engine.Run(0.5f);
		Assert.Equal(10, GameRunningData.Instance.GoldSize);
		Assert.Equal("10", Text("HUD/Price/Gold"));

		hero.life = hero.lifeMax / 2;
		Zombie fat = Zombies(2)[0];
		fat.transform.position = hero.transform.position + new Vector3(3f, 0f, 0f);
		fat.Die();
		Engine.Run(2f);
		hero.transform.position = ((Loot_MedKit)Object.FindObjectOfType(typeof(Loot_MedKit))).transform.position;
		Engine.Run(0.5f);
		// The med kit heals the hero from half life to above 90 percent.
		Assert.True(hero.life > hero.lifeMax * 0.9f);
	}

	[Fact]
	public void KillsCountTowardsTheStagesAndTheTargetFinishesTheLevel()
	{
		Hero hero = Battle(1);
		QuestObjective_Stage stage = BattleScene.Instance.quest.objectives_stage;
		Kill(4);
		// Four kills complete the first stage and show the GO sign.
		Assert.Equal(1, stage.curStageIndex);
		Assert.Equal(4f, BattleScene.Instance.quest.objectives.counter);
		Engine.Run(0.5f);
		Assert.Contains("4", Text("HUD/QuestInfo/Labels/other"));
		Assert.True(Fresh.Child("HUD/Go/GO").activeSelf);

		// Rolling right along the lower edge takes the hero into the next stage, which moves the
		// camera and move range 20 units on.
		Input.SetAxis("Vertical", -1f);
		RollOn(1f, 20f);
		Input.SetAxis("Vertical", 0f);
		Assert.Equal(1, BattleScene.Instance.currHeroStage);
		Assert.Equal(new Vector2(20, 40), Camera.main.GetComponent<CameraFollower>().rangeX);
		Assert.Equal(43.6f, hero.moveRange.xMax, 2);
		Assert.False(BattleScene.Instance.missionComplete.activeSelf);
		Kill(7 - (int)BattleScene.Instance.quest.objectives.counter); // the roll may have killed some
		Assert.False(BattleScene.Instance.quest.isFinished);
		// The eighth kill meets the target of 8 and finishes the quest.
		Kill(1);
		Assert.True(BattleScene.Instance.quest.isFinished);
		Assert.Equal(8f, BattleScene.Instance.quest.objectives.counter);
		Engine.Run(1f);
		Assert.True(BattleScene.Instance.missionComplete.activeSelf);
	}

	[Fact]
	public void AKillTargetOfOneZombieIdCountsOnlyThatZombie()
	{
		Battle(2);
		QuestObjective_Kill kill = (QuestObjective_Kill)BattleScene.Instance.quest.objectives;
		// Only kills of zombie id 2 count towards the target, while the stage counter counts every
		// kill.
		Assert.Equal(2, kill.zombieId);
		Zombies(1)[0].Die();
		Zombies(2)[0].Die();
		Engine.Step();
		Assert.Equal(1f, kill.counter);
		Assert.Equal(2, BattleScene.Instance.quest.objectives_stage.stageCounter);
		Engine.Run(3f);
		Zombie z = Zombies()[0];
		// An event for a zombie with id 41 changes neither counter.
		z.id = 41;
		kill.OnEvent(EventBus.EventType.Kill, z);
		BattleScene.Instance.quest.objectives_stage.OnEvent(EventBus.EventType.Kill, z);
		Assert.Equal(1f, kill.counter);
		Assert.Equal(2, BattleScene.Instance.quest.objectives_stage.stageCounter);
	}
}
