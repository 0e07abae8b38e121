/*
 * Battle tests that drive the game from a saved game entering a level. Each test calls Battle,
 * positions the hero and zombies by setting their transforms, and presses HUD buttons by path with
 * Tap or Hold. Engine.Run and Engine.Step then advance simulated time before the test asserts on
 * game state and labels. State is read through the shared singletons BattleScene.Instance,
 * GameRunningData.Instance and BattleUIController.Instance. Each Battle call starts a new install,
 * so one test can enter two levels one after the other.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Fresh;

public class ExtrasTests
{
	[Fact]
	public void GrenadeHurtsZombiesAheadAndMedkitHeals()
	{
		// The saved game holds one grenade and one medkit, and the HUD count shows that single
		// grenade.
		Hero hero = Battle(2, grenades: 1, medkits: 1);
		Assert.Equal("1", Text("HUD/Grenade/Count"));
		Zombie near = Zombies().First(), behind = Zombies().First(z => z != near);
		// The zombie one unit toward +x must be hurt by the grenade. The one at -x must keep its
		// life.
		near.transform.position = hero.transform.position + new Vector3(1f, 0f, 0f);
		behind.transform.position = hero.transform.position + new Vector3(-1f, 0f, 0f);
		float nearLife = near.life, behindLife = behind.life;
		// The grenade is used up as soon as the button is held: the count and its label are 0
		// before any damage. The 0.6 s run lets the throw land.
		Hold("HUD/Grenade");
		Assert.Equal(0, GameRunningData.Instance.GrenadesCount);
		Assert.Equal("0", Text("HUD/Grenade/Count"));
		Engine.Run(0.6f);
		// The zombie ahead either dies or loses at least 48% of its lifeMax.
		Assert.True(near.Dying || near.life <= nearLife - near.lifeMax * 0.48f);
		Assert.Equal(behindLife, behind.life);

		// Starting from 20% of lifeMax, the medkit must bring life to at least 69%. The heal is
		// therefore at least 49% of lifeMax, and life never goes past lifeMax.
		hero.life = hero.lifeMax * 0.2f;
		Hold("HUD/Medical");
		Assert.Equal(0, GameRunningData.Instance.MedicalCount);
		Assert.InRange(hero.life, hero.lifeMax * 0.69f, hero.lifeMax);
		Assert.Equal("0", Text("HUD/Medical/Count"));
	}

	[Fact]
	public void NoGrenadeLeftThrowsNothing()
	{
		// Battle's default leaves zero grenades, so holding the button must spawn no Grenades
		// object and do no damage.
		Hero hero = Battle(2);
		Zombie near = Zombies().First();
		near.transform.position = hero.transform.position + new Vector3(1f, 0f, 0f);
		float life = near.life;
		Hold("HUD/Grenade");
		Engine.Run(0.6f);
		Assert.Equal(0, GameRunningData.Instance.GrenadesCount);
		Assert.Equal(life, near.life);
		Assert.Empty(BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Grenades>());
	}

	[Fact]
	public void MechTakesOverForItsTimeThenAnotherUseCostsGems()
	{
		// With 100 gems in the saved game, the first mech use leaves GemSize unchanged. Only the
		// second use, priced at 20, brings it down to 80.
		Hero hero = Battle(2, gems: 100);
		Vector3 scale = hero.transform.localScale;
		Tap("HUD/MechControl");
		Mech mech = Assert.IsType<Mech>(BattleScene.Instance.hero);
		Assert.Equal(51, mech.id);
		// While the mech is BattleScene.Instance.hero, the hero is hidden by a zero scale.
		Assert.Equal(Vector3.zero, hero.transform.localScale);
		Assert.True(Fresh.Child("HUD/MechUI").activeSelf);
		// The battery starts at 10, and one short Dao hold takes it to 9.
		Assert.Equal("10", Text("HUD/MechUI/Battery"));
		Zombie z = Zombies().First();
		z.transform.position = mech.transform.position + new Vector3(2f, 0f, 0f);
		// Holding fire for one second must hurt the zombie two units ahead.
		Hold("HUD/Fire", 1f);
		Assert.True(z.Dying || z.life < z.lifeMax);
		Zombie ahead = Zombies().First(o => o != z);
		ahead.transform.position = mech.transform.position + new Vector3(5f, 0f, 0f);
		Engine.Run(0.2f);
		Hold("HUD/Dao", 0.1f);
		Assert.Equal("9", Text("HUD/MechUI/Battery"));
		Engine.Run(0.6f);
		// The Dao strike reaches the zombie five units ahead and leaves it at no more than 52% of
		// lifeMax, unless it dies.
		Assert.True(ahead.Dying || ahead.life <= ahead.lifeMax * 0.52f);
		Zombie beside = Zombies().First();
		// A zombie kept one unit from the mech for three seconds must hurt it.
		beside.transform.position = mech.transform.position + new Vector3(1f, 0f, 0f);
		Engine.Run(3f);
		Assert.True(mech.life < mech.lifeMax);

		// The time summed since the tap is about 0.5+1+0.2+0.1+0.6+3+17 ≈ 22 s. By then the mech
		// has ended and the hero has its scale and collider back. The walk left checks that the
		// hero takes input again.
		Engine.Run(17f);
		Assert.Same(hero, BattleScene.Instance.hero);
		Assert.Equal(scale, hero.transform.localScale);
		Assert.False(Fresh.Child("HUD/MechUI").activeSelf);
		Assert.False(hero.collider2D.isTrigger);
		float x = hero.transform.position.x;
		Walk(-1f, 0.5f);
		Assert.True(hero.transform.position.x < x);
		// After 20 more seconds a second tap no longer summons the mech. It opens the dialog
		// priced at 20 gems instead, and Ok spends them: 100 − 20 = 80.
		Engine.Run(20f);
		Tap("HUD/MechControl");
		Assert.Same(hero, BattleScene.Instance.hero);
		Assert.True(Fresh.Child("DialogUIControl/Dialogs/Mech").activeSelf);
		Assert.Equal("20", Text("DialogUIControl/Dialogs/Mech/Gem"));
		Tap("DialogUIControl/Dialogs/Mech/Ok");
		Assert.IsType<Mech>(BattleScene.Instance.hero);
		Assert.Equal(80, GameRunningData.Instance.GemSize);
	}

	[Fact]
	public void AnotherMechUseWithoutGemsOffersGems()
	{
		// With no gems, the 41 s wait outlasts the first mech. Confirming the paid second use then
		// leaves the hero in place and opens the XINSHOU gift.
		Battle(2);
		Tap("HUD/MechControl");
		Engine.Run(41f);
		Tap("HUD/MechControl");
		Tap("DialogUIControl/Dialogs/Mech/Ok");
		Assert.IsType<Hero>(BattleScene.Instance.hero);
		Assert.True(Fresh.Child("GiftUIControl/Gifts/XINSHOU").activeSelf);
	}

	[Fact]
	public void MechLevelStartsInTheMech()
	{
		Battle(6);
		Assert.IsType<Mech>(BattleScene.Instance.hero);
		// On level 6 the hero starts in the mech and is still in it after 25 s, longer than the
		// tapped mech in the other test lasted.
		Engine.Run(25f);
		Assert.IsType<Mech>(BattleScene.Instance.hero);
	}

	/// <summary>
	/// Each second, every living zombie is killed until the quest's current stage index moves past
	/// the given stage.
	/// </summary>
	static void KillStage(int stage)
	{
		while (BattleScene.Instance.quest.objectives_stage.curStageIndex == stage)
		{
			foreach (Zombie z in Zombies())
				z.Die();
			Engine.Run(1f);
		}
	}

	[Fact]
	public void BossComesWithItsLifeBarCastsFuryThenShakeAndItsDeathFinishes()
	{
		Hero hero = Battle(5);
		KillStage(0);
		// Walking right for ten seconds, killing the zombies in the way, before polling for the
		// boss.
		WalkKilling(1f, 10f);
		Zombie boss = null;
		// Polls every 0.5 s, for at most 40 × 0.5 = 20 s, until a living zombie with id 5 appears.
		for (int i = 0; i < 40 && boss == null; i++)
		{
			Engine.Run(0.5f);
			boss = Zombies(5).FirstOrDefault();
		}
		Assert.NotNull(boss);
		Assert.Same(BattleUIController.Instance._bossBlood, boss.lifeBar);
		Assert.True(Fresh.Child("HUD/BossBlood").activeSelf);
		Assert.Equal("屠夫", Text("HUD/BossBlood/Name"));
		Assert.Equal(new[] { "Fury", "Shake" }, boss.skills.Select(k => k.id));

		// The boss is put at half life and 1.5 units from the hero, then the game is stepped one
		// frame at a time.
		boss.TakeDamage(boss.lifeMax * 0.5f);
		boss.transform.position = hero.transform.position + new Vector3(1.5f, 0f, 0f);
		string casts = "", last = null;
		bool fury = false, shake = false;
		// For at most 600 frames, each change to a new casting skill id appends that id.
		// "Fury,Shake" therefore means Shake was cast straight after Fury. The fury and shake
		// flags record that the animator bools and the camera shake were seen during those casts.
		for (int i = 0; i < 600 && !casts.Contains("Fury,Shake"); i++)
		{
			Engine.Step();
			string id = boss.castingSkill == null ? null : boss.castingSkill.id;
			fury |= id == "Fury" && boss.animator.GetBool("skill") && boss.animator.GetBool("fury");
			shake |= id == "Shake" && Camera.main.GetComponent<CameraShakeZoom>().IsPlaying;
			if (id != null && id != last)
				casts += id + ",";
			last = id;
		}
		Assert.Contains("Fury,Shake", casts);
		Assert.True(fury && shake);

		// The boss's death alone finishes the quest and shows missionComplete.
		boss.Die();
		Engine.Run(1f);
		Assert.True(BattleScene.Instance.quest.isFinished);
		Assert.True(BattleScene.Instance.missionComplete.activeSelf);
	}

	[Fact]
	// the plane lands at the evacuation point when the hero is 10 short; reaching it before the plane's end wins
	public void EscapeCountsItsTimeAndThePlaneAtTheDistanceTakesTheHeroWhoReachesIt()
	{
		Hero hero = Battle(3);
		// The escape count starts at 57 and reads 53 after four seconds of walking. After 5.5 s in
		// all, the hero is between x 10 and 20 and the plane is placed at x 21.2.
		Assert.Equal("57", BattleScene.Instance.quest.objectives.GetStatusText());
		Assert.Contains("57", Text("HUD/QuestInfo/Labels/escape/Count"));
		WalkKilling(1f, 4f);
		Assert.Contains("53", Text("HUD/QuestInfo/Labels/escape/Count"));
		Assert.False(BattleScene.Instance.missionComplete.activeSelf);
		WalkKilling(1f, 1.5f);
		Assert.InRange(hero.transform.position.x, 10f, 20f);
		Assert.True(BattleScene.Instance.missionComplete.activeSelf);
		Assert.Equal(21.2f, BattleScene.Instance.missionComplete.transform.position.x, 2);
		Assert.False(BattleScene.Instance.quest.isFinished);
		// Walking 4.5 s more reaches the plane and finishes the quest. The Win stats follow within
		// 11 s.
		WalkKilling(1f, 4.5f);
		Engine.Run(0.1f);
		Assert.True(BattleScene.Instance.quest.isFinished);
		Engine.Run(11f);
		Assert.True(Fresh.Child("Stats/Win").activeInHierarchy);
	}

	[Fact]
	public void SpikeAndFireTrapsHurtWhoeverStandsInThem()
	{
		Hero hero = Battle(3);
		// The spike trap is the one whose exact type is Trap, which leaves out subclasses such as
		// FireTrap.
		Trap spikes = BattleScene.Instance.enemiesRoot.GetComponentsInChildren<Trap>().Single(t => t.GetType() == typeof(Trap));
		FireTrap fire = BattleScene.Instance.enemiesRoot.GetComponentInChildren<FireTrap>();
		Assert.Equal(new Vector3(4f, -1.2f, 0f), spikes.transform.position);
		Assert.Equal(new Vector3(8f, -1.2f, 0f), fire.transform.position);
		Zombie z = Zombies().First();
		// The other zombies are moved out to x 30, so only the chosen zombie and the hero stand in
		// traps.
		foreach (Zombie other in Zombies().Where(o => o != z))
			other.transform.position = new Vector3(30f, -1f, 0f);
		float life = hero.life, zombieLife = z.life;
		hero.transform.position = spikes.transform.position;
		// Over 33 frames the zombie is put back on the fire trap each frame, so its own movement
		// cannot carry it out.
		for (int i = 0; i < 33; i++)
		{
			z.transform.position = fire.transform.position;
			Engine.Step();
		}
		Assert.True(hero.life < life);
		Assert.True(z.life < zombieLife);
	}

	[Fact]
	public void SurviveFailsWhenZombiesDrainTheTower()
	{
		Hero hero = Battle(4);
		Trap_LightScreen tower = BattleScene.Instance.lightScreen;
		Assert.Equal(2f, tower.transform.position.x);
		QuestObjective_Survive survive = (QuestObjective_Survive)BattleScene.Instance.quest.objectives;
		// Every zombie is pinned 0.1 units past the tower, at x 2, every half second for up to 30
		// s, until the survive objective fails.
		for (int i = 0; i < 60 && !survive.isFailed; i++)
		{
			foreach (Zombie z in Zombies())
				z.transform.position = tower.transform.position + new Vector3(0.1f, 0f, 0f);
			Engine.Run(0.5f);
		}
		Assert.True(survive.isFailed);
		// After the failure the hero dies within three seconds, and the Lose stats show three
		// seconds later.
		Engine.Run(3f);
		Assert.True(hero.Dying);
		Engine.Run(3f);
		Assert.True(Fresh.Child("Stats/Lose").activeInHierarchy);
	}

	[Fact]
	public void WeaponFragmentLevelFinishesWhenItsTimeIsUp()
	{
		Battle(1000301);
		// The "other" label shows the objective's status text wrapped in colour markup.
		Assert.Contains("[ffd200]" + BattleScene.Instance.quest.objectives.GetStatusText() + "[-]", Text("HUD/QuestInfo/Labels/other"));
		// Killing every zombie each second for up to 45 s, until the quest finishes. When it does,
		// the status reads "0".
		for (int i = 0; i < 45 && !BattleScene.Instance.quest.isFinished; i++)
		{
			foreach (Zombie z in Zombies())
				z.Die();
			Engine.Run(1f);
		}
		Assert.Equal("0", BattleScene.Instance.quest.objectives.GetStatusText());
		Assert.True(BattleScene.Instance.quest.isFinished);
		Engine.Run(1f);
		Assert.True(BattleScene.Instance.missionComplete.activeSelf);
	}

	[Fact]
	public void GoldLevelScoresHitsOnTheLogisticsSoldierThenGivesExtraTime()
	{
		Hero hero = Battle(1000101);
		QuestObjective_Gold gold = (QuestObjective_Gold)BattleScene.Instance.quest.objectives;
		Soldier_Logistics soldier = BattleScene.Instance.GetEnemies().OfType<Soldier_Logistics>().Single();
		Assert.Same(BattleUIController.Instance._bossBlood, soldier.lifeBar);
		soldier.transform.position = hero.transform.position + new Vector3(2f, 0f, 0f);
		// Hitting the soldier with 0.3 s of fire scores points. The score label shows scoreCount
		// cut to an int.
		Hold("HUD/Fire", 0.3f);
		Assert.True(gold.scoreCount > 0);
		Assert.Equal(((int)gold.scoreCount).ToString(), Text("HUD/Score/Number"));
		// Damage equal to its whole life does not kill the soldier. It keeps 1 life and enters its
		// final stage.
		soldier.TakeDamage(soldier.life);
		Assert.True(soldier.goldLevel_FinalStage);
		Assert.Equal(1f, soldier.life);
		// Three seconds later the extra-time panel shows with timeCount at 60. Twelve seconds
		// later the extra reward has timed out, and 50 s after that the quest is finished.
		Engine.Run(3f);
		Assert.True(Fresh.Child("HUD/ExtraTime").activeSelf);
		Assert.Equal(60f, gold.timeCount);
		Engine.Run(12f);
		Assert.True(BattleUIController.Instance.goldLevel_ExtraTime.extraReward_TimeOut);
		Engine.Run(50f);
		Assert.True(BattleScene.Instance.quest.isFinished);
	}

	[Fact]
	public void StreetsAreBuiltFromTheStaticOrTheRandomStreetRows()
	{
		// In level 2, street rows are placed at fixed x positions.
		Battle(2);
		Transform street = Fresh.Child("Street").transform;
		Assert.Equal(new[] { 0f, 20f }, Enumerable.Range(0, 2).Select(i => street.Find("street1").GetChild(i).position.x));
		Assert.Equal(new[] { 5f, 15f, 30f }, Enumerable.Range(0, 3).Select(i => street.Find("street2").GetChild(i).position.x));

		// In level 3, street3 is random: at least six pieces at y −1, each 4 to 6.01 units after
		// the one before.
		Battle(3);
		street = Fresh.Child("Street").transform;
		Transform ground = street.Find("street3");
		Assert.Equal(3, street.childCount);
		Assert.True(ground.childCount >= 6);
		for (int i = 1; i < ground.childCount; i++)
			Assert.InRange(ground.GetChild(i).position.x - ground.GetChild(i - 1).position.x, 4f, 6.01f);
		Assert.Equal(-1f, ground.GetChild(0).position.y);
	}
}
