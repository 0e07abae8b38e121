/*
 * Plays levels with special zombies and checks their shots, shields, skills, death effects and
 * drops. Enemy waits in half-second runs for a living enemy of a type. Alone moves every other
 * zombie 40 units behind the hero and puts one at a set distance ahead of him. The tests call
 * Alone again before each run, so the hero faces a single enemy. Slay holds Fire against one
 * zombie until it dies, then steps toward its loot and waits for it.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Fresh;

public class SpecialZombiesTests
{
	/// <summary>
	/// Returns null if none turns up within seconds. The default 20 allows up to 40 runs.
	/// </summary>
	static T Enemy<T>(float seconds = 20f) where T : Zombie
	{
		for (float t = 0; t < seconds; t += 0.5f)
		{
			T z = BattleScene.Instance.GetEnemies().OfType<T>().FirstOrDefault(e => !e.Dying);
			if (z != null)
				return z;
			Engine.Run(0.5f);
		}
		return null;
	}

	static void Alone(Hero hero, Zombie z, float dx)
	{
		foreach (Zombie o in BattleScene.Instance.GetEnemies().OfType<Zombie>().Where(o => o != z))
			o.transform.position = new Vector3(hero.transform.position.x - 40f, o.transform.position.y, 0f);
		z.transform.position = hero.transform.position + new Vector3(dx, 0f, 0f);
	}

	[Fact]
	public void ZombieSoldierFiresOncePerShotClip()
	{
		Hero hero = Battle(7);
		Soldier s = Enemy<Soldier>();
		Assert.Equal("2101", s.weapon.name);
		float life = hero.life;
		// Eight half-second runs make 4 s, or five 0.8 s clips at 8 damage each: about 40, inside
		// the 20 to 60 band.
		for (int i = 0; i < 8; i++)
		{
			Alone(hero, s, 3f);
			Engine.Run(0.5f);
		}
		// one 8-damage shot per 0.8 s clip, not one a frame
		Assert.InRange(life - hero.life, 20f, 60f);
	}

	[Fact]
	public void GatlinShieldsItselfAtHalfLifeAndTheMechSoldierShellsTheHero()
	{
		Hero hero = Battle(9);
		Soldier_Gatlin g = Enemy<Soldier_Gatlin>();
		// 60% damage takes the Gatlin below half life, and one step raises the shield, under which
		// 50 damage takes nothing. After 3.5 s the shield is down and damage counts again.
		g.TakeDamage(g.lifeMax * 0.6f);
		Engine.Step();
		Assert.True(g.isShield);
		Assert.True(g._ExtraPrefab.ContainsKey(PoolManager.shieldFilePath));
		float life = g.life;
		g.TakeDamage(50f);
		Assert.True(g.life >= life);
		Engine.Run(3.5f);
		Assert.False(g.isShield);
		life = g.life;
		g.TakeDamage(50f);
		Assert.True(g.life < life);

		Soldier_Mech m = Enemy<Soldier_Mech>();
		float heroLife = hero.life;
		bool shell = false;
		// Sixteen quarter-second runs, 4 s in all, with the mech soldier 4 ahead. A shell seen in
		// any run is enough.
		for (int i = 0; i < 16; i++)
		{
			Alone(hero, m, 4f);
			Engine.Run(0.25f);
			shell |= BattleScene.Instance.enemiesRoot.GetComponentInChildren<MainBattery_Zombie>() != null;
		}
		Assert.True(shell);
		Assert.True(hero.life < heroLife);
	}

	[Fact]
	public void ButcherRemainsPoisonTheHeroAndTheMechanicsRobotsBlowUpUncounted()
	{
		Hero hero = Battle(7);
		Zombie_Butcher b = Enemy<Zombie_Butcher>();
		Alone(hero, b, 0.5f);
		float life = hero.life;
		// Killed 0.5 from the hero, the butcher leaves a ButcherBoom that within 2 s takes at
		// least 1 life but no more than 2% of max.
		b.Die();
		Engine.Run(2f);
		Assert.NotNull(BattleScene.Instance.enemiesRoot.GetComponentInChildren<ButcherBoom>());
		Assert.InRange(life - hero.life, 1f, hero.lifeMax * 0.02f);

		Zombie_Mechanic mech = Enemy<Zombie_Mechanic>();
		SmallRobots r = null;
		// Waits up to 10 s for the mechanic's single skill, Spawn, to produce a living robot.
		for (int i = 0; i < 40 && r == null; i++)
		{
			Alone(hero, mech, 3f);
			Engine.Run(0.25f);
			r = BattleScene.Instance.GetEnemies().OfType<SmallRobots>().FirstOrDefault(e => !e.Dying);
		}
		Assert.Equal("Spawn", mech.skills.Single().id);
		Assert.NotNull(r);
		float kills = BattleScene.Instance.quest.objectives.counter;
		life = hero.life;
		// The robot is held 0.6 ahead until it blows up. The hero is hurt, but the quest counter
		// is unchanged.
		for (int i = 0; i < 20 && !r.Dying; i++)
		{
			Alone(hero, r, 0.6f);
			Engine.Run(0.25f);
		}
		Assert.True(r.Dying);
		Assert.True(hero.life < life);
		Assert.Equal(kills, BattleScene.Instance.quest.objectives.counter);
	}

	// the hero's blade on one zombie kept alone before him, then time for its loot to come to him
	static void Slay(Hero hero, Zombie z)
	{
		Input.SetAxis("Fire", 1f);
		for (int i = 0; i < 80 && !z.Dying; i++)
		{
			Alone(hero, z, 0.5f);
			Engine.Run(0.25f);
		}
		Input.SetAxis("Fire", 0f);
		Walk(1f, 0.2f); // a step towards its loot
		Engine.Run(2f);
	}

	[Fact]
	public void TheHospitalsMechanicsDropAGemAndItsSoldiersAGrenadeThatTheHeroPicksUp()
	{
		Hero hero = Battle(7);
		// The mechanic drops 5 gems and the soldier one grenade. Both reach the save and the HUD.
		int gems = GameRunningData.Instance.GemSize, grenades = GameRunningData.Instance.GrenadesCount;
		Slay(hero, Enemy<Zombie_Mechanic>());
		Assert.Equal(gems + 5, GameRunningData.Instance.GemSize);
		Assert.Equal((gems + 5).ToString(), Fresh.Text("HUD/Price/Gem"));
		Slay(hero, Enemy<Soldier>());
		Assert.Equal(grenades + 1, GameRunningData.Instance.GrenadesCount);
		Assert.Equal((grenades + 1).ToString(), Fresh.Text("HUD/Grenade/Count"));
	}

	[Fact]
	public void TheGiantsNestsHugeZombieDiesIntoTheGuideToTheNewArea()
	{
		// a player past the tutorial, with the hero and the blade upgraded
		Hero hero = Fresh.ToBattle(10, 9, () =>
		{
			GameRunningData.Instance.FinishedGuideZoneID.AddRange(new[] { 21, 28 });
			GameRunningData.Instance.HerosUpgradesFlag[2] = 229;
			GameRunningData.Instance.WeaponsUpgradesFlag[26] = 2629;
		}).GetHero();
		// isGuide is set on the running battle before the kill, and the kill then opens guide zone
		// 91.
		GameRunningData.Instance.isGuide = true;
		Slay(hero, Enemy<Zombie_Huge>());
		// it came and died on the first of two stages: the hero's range stays that stage's
		Assert.Equal(23.6f, hero.moveRange.xMax, 2);
		Assert.Equal(91, GuideUIControler.m_pIns.ZoneID);
		Assert.Equal("新的区域，注意四周。", Fresh.Text("HUD/Guide/Mask/GirlSay/Right/GirlText"));
	}

	[Fact]
	public void NurseBossRunsFromTheHeroWhenNoZombieIsNearHim()
	{
		Hero hero = Battle(9);
		ZombieNurseBoss n = Enemy<ZombieNurseBoss>();
		// a second nurse of the same prefab by the hero keeps her there
		CharacterSpawner spawner = BattleScene.Instance.gameObject.AddComponent<CharacterSpawner>();
		spawner.parent = BattleScene.Instance.enemiesRoot;
		// Zombie 8 shares the nurse's prefab name. With capacity, count and probability 1, one
		// step spawns a single nurse at start x -10.
		spawner.data = new LevelSpawnerData { ZombieId = 8, StartX = -10, Capacity = 1, Count = 1, Probability = 1 };
		Engine.Step();
		ZombieNurseBoss other = BattleScene.Instance.GetEnemies().OfType<ZombieNurseBoss>().Single(e => e != n);
		Assert.Equal(n.name, other.name);
		// For 30 steps a second nurse stays 1 behind the hero, and no skill is cast.
		for (int i = 0; i < 30; i++)
		{
			Alone(hero, n, 1.5f);
			other.transform.position = hero.transform.position - new Vector3(1f, 0f, 0f);
			Engine.Step();
		}
		Assert.Null(n.castingSkill);
		// Without the second nurse, within 30 steps she casts runAway and moves more than 0.5
		// right in a second, away from the hero 1.5 to her left.
		for (int i = 0; i < 30 && n.castingSkill == null; i++)
		{
			Alone(hero, n, 1.5f);
			Engine.Step();
		}
		Assert.Equal("runAway", n.castingSkill.id);
		float x = n.transform.position.x;
		Engine.Run(1f);
		Assert.True(n.transform.position.x > x + 0.5f);
	}
}
