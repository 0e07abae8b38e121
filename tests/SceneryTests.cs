/*
 * Drives battles with Fresh.Battle, the Engine stepping calls, Input axes and HUD presses to check
 * level scenery and timed battle effects. The scenery covered is roadblocks, the direction arrow
 * and the explosive barrel. The effects are the escape's poison gas, slow motion after a burst of
 * kills, the boss warning that freezes time, and the sniper's shot line. Scenery looks components
 * up under the battle's enemiesRoot. Away keeps zombies out of reach, so only the effect under
 * test touches the hero.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Fresh;

public class SceneryTests
{
	/// <summary>
	/// GetComponentsInChildren leaves out inactive children by default, so only active scenery is
	/// returned.
	/// </summary>
	static T[] Scenery<T>() where T : Character
	{
		return BattleScene.Instance.enemiesRoot.GetComponentsInChildren<T>();
	}

	[Fact]
	public void RoadblocksAndTheArrowTakeTheirRowsAndTheBarrelBlastsWhatIsAround()
	{
		Hero hero = Battle(10);
		Roadblock block = Scenery<Roadblock>().Single(r => r.id == 63);
		// Assert.IsType both checks and casts: id 64 must be the car-spawning subclass.
		Roadblock car = Assert.IsType<Roadblock_CarSpawn>(Scenery<Roadblock>().Single(r => r.id == 64));
		Explosive barrel = Scenery<Explosive>().Single();
		Assert.Equal(new Vector2(6f, -1.2f), (Vector2)block.transform.position);
		Assert.Equal(200f, block.life);
		Assert.Equal(400f, car.lifeMax);
		Assert.Equal(new Vector2(3f, 1.5f), barrel.range);
		DirectionArror arrow = BattleScene.Instance.enemiesRoot.GetComponentInChildren<DirectionArror>();
		Assert.Equal(new Vector2(3f, -0.5f), (Vector2)arrow.transform.position);
		Assert.Equal(1.5f, arrow.transform.localScale.x);

		// walking right into the roadblock (its box begins at 5.5, the hero is 0.35 wide; the zombies on the way killed), then rolling into it: it stops the hero
		for (int i = 0; i < 40; i++)
		{
			foreach (Zombie zombie in Zombies())
				zombie.Die();
			Walk(1f, 0.1f);
		}
		// The box begins at 5.5 and the hero is 0.35 wide, which gives a stop near 5.15, inside
		// the asserted 5 to 5.33 band.
		Assert.InRange(hero.transform.position.x, 5f, 5.33f);
		Assert.Equal(hero.lifeMax, hero.life);
		// The axis is set before the Roll press, so the roll heads right into the block.
		Input.SetAxis("Horizontal", 1f);
		UICamera.Press(Fresh.Child("HUD/Roll"), true);
		Engine.Step();
		Assert.Equal(HeroState.Rolling, hero.heroState);
		UICamera.Press(Fresh.Child("HUD/Roll"), false);
		// After 0.6 s more the roll is over and the hero is still short of the block and unhurt.
		Walk(1f, 0.6f);
		Assert.Equal(HeroState.Other, hero.heroState);
		Assert.InRange(hero.transform.position.x, 5f, 5.33f);
		Assert.Equal(hero.lifeMax, hero.life);

		// 250 damage exceeds the block's 200 life, so it starts dying and is gone from active
		// scenery within a second.
		block.TakeDamage(250f);
		Assert.True(block.Dying);
		Engine.Run(1f);
		Assert.DoesNotContain(block, Scenery<Roadblock>().Where(r => r.gameObject.activeInHierarchy));

		Zombie z = null;
		// Waits up to 40 half-second runs, 20 s of game time, for any zombie to appear.
		for (int i = 0; i < 40 && (z = Zombies().FirstOrDefault()) == null; i++)
			Engine.Run(0.5f);
		Assert.NotNull(z);
		// The zombie is 0.5 right of the barrel and the hero 1 left, both inside its 3 by 1.5
		// range. The hero, farther off, must lose less life than the zombie, and the car must lose
		// none.
		z.transform.position = barrel.transform.position + new Vector3(0.5f, 0f, 0f);
		hero.transform.position = barrel.transform.position + new Vector3(-1f, 0f, 0f);
		float life = hero.life, zombieLife = z.life, carLife = car.life;
		barrel.TakeDamage(100f);
		Assert.True(z.Dying || z.life < zombieLife);
		Assert.True(hero.life < life && life - hero.life < zombieLife - z.life);
		Assert.Equal(carLife, car.life);
	}

	/// <summary>
	/// Each half second it moves every zombie 30 units right of the hero before running. Seconds is
	/// counted in whole half-seconds: 1.5 gives three runs and 50 gives a hundred.
	/// </summary>
	static void Away(Hero hero, float seconds)
	{
		for (float t = 0; t < seconds; t += 0.5f)
		{
			foreach (Zombie z in BattleScene.Instance.GetEnemies().OfType<Zombie>())
				z.transform.position = hero.transform.position + new Vector3(30f, 0f, 0f);
			Engine.Run(0.5f);
		}
	}

	[Fact]
	public void PoisonGasFollowsTheCameraHurtsTheHeroAndARevivalClearsItForAWhile()
	{
		Hero hero = Battle(8);
		// the gas comes when the escape's countdown (毒气爆发) runs out
		Away(hero, 50f);
		Assert.Empty(BattleScene.Instance.scenePoisonGas);
		Away(hero, 12f);
		Trap_PoisonGas gas = BattleScene.Instance.enemiesRoot.GetComponentInChildren<Trap_PoisonGas>();
		Assert.Same(gas, BattleScene.Instance.scenePoisonGas.Single());
		// The gas sits 4 units left of the camera's x, compared to 2 decimal places.
		Assert.Equal(Camera.main.transform.position.x - 4f, gas.transform.position.x, 2);
		Assert.True(gas.ParticleControl.enableEmission);
		hero.life = hero.lifeMax;
		Away(hero, 1.5f);
		// Starting from full, 1.5 s in the gas costs between 4% and 15% of max life.
		Assert.InRange(hero.life, hero.lifeMax * 0.85f, hero.lifeMax * 0.96f);

		// Resurrection stops the emission and moves the escape countdown to 20 s past now, so the
		// next 10 s cost no life.
		hero.Resurrection();
		Assert.False(gas.ParticleControl.enableEmission);
		Assert.Equal(BattleScene.Instance.PlayTime + 20f, ((QuestObjective_Escape)BattleScene.Instance.quest.objectives).timeCount, 1);
		Away(hero, 10f);
		Assert.Equal(hero.lifeMax, hero.life);
	}

	[Fact]
	public void FiveKillsInAMomentSlowTimeAndZoomInUntilTheyWearOff()
	{
		Battle(10);
		Camera cam = Camera.main;
		float size = cam.orthographicSize;
		Character[] enemies = BattleScene.Instance.GetEnemies().Where(c => !c.Dying).ToArray();
		// Four kills stay below the threshold: time scale and camera size are unchanged.
		foreach (Character c in enemies.Take(4))
			c.Die();
		Engine.Run(0.3f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(size, cam.orthographicSize);

		// The condition re-reads the living enemies each pass and waits up to 10 s for five of
		// them.
		for (int i = 0; i < 20 && (enemies = BattleScene.Instance.GetEnemies().Where(c => !c.Dying).ToArray()).Length < 5; i++)
			Engine.Run(0.5f);
		foreach (Character c in enemies.Take(5))
			c.Die();
		// Five deaths at once set timeScale to 0.2 at once. After 1 s the zoom is playing and the
		// camera is closer, and after 1.2 s more both are back.
		Assert.Equal(0.2f, Time.timeScale);
		Engine.Run(1f);
		Assert.True(cam.GetComponent<CameraShakeZoom>().IsPlaying);
		Assert.True(cam.orthographicSize < size);
		Engine.Run(1.2f);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(size, cam.orthographicSize);
	}

	[Fact]
	public void TheBossArrivalWarningStopsTimeUntilItsAnimationEnds()
	{
		Battle(10);
		Warning warning = null;
		Input.SetAxis("Vertical", -1f);
		// Up to 40 s of walking right with Vertical held down. Each pass kills every living zombie
		// except id 5, until a Warning appears.
		for (int i = 0; i < 80 && warning == null; i++)
		{
			foreach (Zombie z in BattleScene.Instance.GetEnemies().OfType<Zombie>().Where(z => !z.Dying && z.id != 5))
				z.Die();
			Input.SetAxis("Horizontal", 1f);
			Engine.Run(0.5f);
			warning = (Warning)Object.FindObjectOfType(typeof(Warning));
		}
		Input.SetAxis("Horizontal", 0f);
		Input.SetAxis("Vertical", 0f);
		Assert.NotNull(warning);
		// While the warning shows, time is stopped, the warning shares the UI camera's parent, and
		// exactly one zombie has id 5.
		Assert.Equal(0f, Time.timeScale);
		Assert.Same(BattleUIController.Instance.uiCamera.transform.parent, warning.transform.parent);
		Assert.Single(BattleScene.Instance.GetEnemies().OfType<Zombie>(), z => z.id == 5);
		// Once 1.6 s have been run, time resumes and the warning is hidden.
		Engine.Run(1.6f);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(warning.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TheSniperShotDrawsItsLineToTheReachOfTheShotThenItGoes()
	{
		Hero hero = Battle(1);
		// Weapon 6, with 10 rounds and 2 boxes, replaces the current slot. UpdateWeapon applies
		// the change.
		hero.weapons[hero.weaponIndex] = new BattleWeapon { WeaponId = 6, Ammo = 10, AmmoBox = 2 };
		hero.UpdateWeapon();
		Zombie z = BattleScene.Instance.GetEnemies().OfType<Zombie>().First(o => !o.Dying);
		z.transform.position = hero.transform.position + new Vector3(3f, 0f, 0f);
		UICamera.Press(Fresh.Child("HUD/Fire"), true);
		Engine.Run(0.2f);
		UICamera.Press(Fresh.Child("HUD/Fire"), false);
		// Holding Fire for 0.2 s fires exactly once: 10 rounds become 9.
		Assert.Equal(9, hero.weapons[hero.weaponIndex].Ammo);
		SnipeLine line = (SnipeLine)Object.FindObjectOfType(typeof(SnipeLine));
		Assert.NotNull(line);
		// A positive x scale shows the line was stretched out. Half a second later it is
		// deactivated.
		Assert.True(line.transform.localScale.x > 0f);
		Assert.True(z.Dying || z.life < z.lifeMax);
		Engine.Run(0.5f);
		Assert.False(line.gameObject.activeInHierarchy);
	}
}
