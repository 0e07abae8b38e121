using System;
using System.Collections.Generic;
using System.Linq;
using DataConfig;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void EveryTableLoadsWithTheRowsTheJobsNeed()
	{
		// new game: heroes 2 and 1, their favourite blades, the fixed tutorial weapons, the slot machine's gold AK
		foreach (int id in new[] { 2, 25, 26, 4, 401, 2503, 729 })
			Assert.NotNull(DataManager.Weapons.GetObject(id));
		foreach (int id in new[] { 1, 2 })
			Assert.NotNull(DataManager.Weapons.GetObject(DataManager.Heroes.GetObject(id).FavoriteWeaponID));
		Assert.Equal(2, DataManager.Weapons.GetObject(25).WeaponType);
		Assert.NotNull(DataManager.Weapons.GetObject(2).IconPrefab);
		// every weapon kind the game handles: blade 1, pistol 2, machine gun 3, shotgun 4, sniper 6, rocket 7, laser 8
		var animTypes = DataManager.Weapons.Objects.Select(w => w.AnimType).Distinct().ToList();
		foreach (int t in new[] { 1, 2, 3, 4, 6, 7, 8 })
			Assert.Contains(t, animTypes);
		// the shop: each shown weapon, hero and mech has its full-level row and an upgrade row
		foreach (WeaponData w in DataManager.Weapons.Objects.Where(w => w.Id < 100))
		{
			Assert.NotNull(DataManager.Weapons.GetObject(w.Id * 100 + 29));
			Assert.NotNull(DataManager.WeaponUpgrades.GetObject(w.Id));
		}
		foreach (HeroData h in DataManager.Heroes.Objects.Where(h => h.Id < 100))
		{
			Assert.NotNull(DataManager.Heroes.GetObject(h.Id * 100 + 29));
			Assert.NotNull(DataManager.HeroUpgrades.GetObject(h.Id));
			Assert.NotNull(DataManager.Weapons.GetObject(h.FavoriteWeaponID));
		}
		Assert.NotNull(DataManager.Heroes.GetObject((int)DataManager.HeroName.BearheadGirl));
		Assert.NotNull(DataManager.Heroes.GetObject((int)DataManager.HeroName.PurifiedGirl));
		Assert.NotNull(DataManager.Mechs.GetObject(51).HeadPrefab);
		Assert.NotNull(DataManager.Mechs.GetObject(5214));
		Assert.Equal(5114, DataManager.MechUpgrades.GetObject(51).ToId);
		Assert.NotNull(DataManager.MechWeapons.GetObject(DataManager.Mechs.GetObject(51).FireGunId));

		// levels: tutorial, zones of streets, the hub's TJL levels, spawners, rewards and card draws
		foreach (int id in new[] { -1, 0, 1, 1000101, 1000102, 1000103, 1000202, 1000203, 1000301, 1000302, 1000303 })
			Assert.NotNull(DataManager.Levels.GetObject(id));
		Assert.True(DataManager.Levels.Objects.Where(l => l.Type == 1).Select(l => l.ZoneId).Distinct().Count(z => z > 0) >= 2);
		Assert.Contains(DataManager.Levels.Objects, l => l.QuestObjectiveType == "Gold");
		Assert.Contains(DataManager.Levels.Objects, l => l.IsMechLevel);
		foreach (LevelData l in DataManager.Levels.Objects)
		{
			Assert.Equal(l.StageQuestObjectiveTarget.Split(',').Length, l.CameraRangeX.Split(',').Length);
			List<LevelSpawnerData> spawners = DataManager.GetLevelSpawners(l.Id).Objects;
			Assert.NotEmpty(spawners);
			foreach (LevelSpawnerData s in spawners.Where(s => s.ZombieId != 0))
			{
				ZombieData z = DataManager.Zombies.GetObject(s.ZombieId);
				foreach (string state in z.ZombieStateId.Split(','))
					Assert.NotNull(DataManager.States.GetObject(int.Parse(state)));
				foreach (string trigger in z.StateTriggers.Split(','))
					Assert.NotNull(DataManager.StatesTriggers.GetObject(int.Parse(trigger)));
				if (!string.IsNullOrEmpty(z.zombieSkillId))
					Assert.NotNull(DataManager.ZombieSkills.GetObject(int.Parse(z.zombieSkillId)));
			}
			if (l.Id < 0)
				continue;
			Assert.Contains(DataManager.LevelRewads.Objects, r => r.LevelId == l.Id);
			Assert.True(DataManager.EndSlotDatas.Objects.Count(e => e.Id == l.Id && e.IsGeneral) >= 3);
			Assert.True(DataManager.EndSlotDatas.Objects.Count(e => e.Id == l.Id && !e.IsGeneral) >= 3);
		}
		Assert.NotNull(DataManager.Zombies.GetObject(1201));
		foreach (int id in new[] { 1000, 1001, 1002, 1003, 1004, 1005 })
			Assert.NotNull(DataManager.States.GetObject(id));
		Assert.Equal(1f, DataManager.GetAttackDefenceFactor(1, 0));

		// billing, gifts, daily awards, tasks, exchange code, slot machine
		foreach (int id in new[] { 1, 2, 3, 4, 5, 6, 7, 8, 10 })
			Assert.Equal(1, DataManager.GetBuyDataByID(id).MobileType);
		foreach (int id in new[] { 1, 3, 5, 7, 8, 15, 18, 19, 20, 21, 22, 23 })
			Assert.NotNull(DataManager.GiftDatas.GetObject(id));
		foreach (GiftData g in DataManager.GiftDatas.Objects.Where(g => g.BuyID > 0))
			Assert.NotNull(DataManager.GetBuyDataByID(g.BuyID));
		Assert.Contains(DataManager.GiftDatas.Objects, g => g.Type == 4);
		for (int id = 1; id <= 14; id++)
			Assert.NotNull(DataManager.DailyAwardsDatas.GetObject(id));
		for (int id = 1; id <= DataManager.TaskData.Length; id++)
			Assert.NotNull(DataManager.Levels.GetObject(DataManager.TaskData.GetObject(id).ToLevel));
		Assert.Equal(new[] { "Eradicate", "Kill", "Level", "UpGrade" }, DataManager.TaskData.Objects.Select(t => t.Type).Distinct().OrderBy(t => t, StringComparer.Ordinal));
		foreach (int id in new[] { 0, 1, 2, 100 })
			Assert.Contains(DataManager.SlotDatas.Objects, s => s.Id == id);

		// medals, rank and glory, guide
		Assert.Equal(7, DataManager.Achievements.Objects.Select(a => a.Category).Distinct().Count());
		for (int id = 1; id <= 17; id++)
			Assert.NotNull(DataManager.DailyDatas.GetObject(id));
		Assert.Contains(DataManager.Glorys.Objects, g => g.Category == 1);
		Assert.Contains(DataManager.Glorys.Objects, g => g.Category == 2);
		foreach (int type in new[] { 1, 2 })
			Assert.True(DataManager.PlayerNames.Objects.Count(p => p.Type == type) > 20);
		Assert.Contains(DataManager.PlayerNames.Objects, p => p.Type == 3);
		foreach (int zone in new[] { 1, 2, 4, 11, 81, 92 })
			Assert.Contains(DataManager.GuideDatas.Objects, g => g.ZoneId == zone);
		Assert.Equal(2, DataManager.GuideDatas.GetObject(4).ZoneId);
		Assert.Contains(DataManager.StreetDatas.Objects, s => s.StreetId == 1);
		Assert.All(DataManager.StaticStreetData.Objects, s => Assert.NotNull(DataManager.StreetDatas.GetObject(s.StreetObjId)));
	}

	[Fact]
	public void CsvDataReadsCellsByHeader()
	{
		var data = new CsvData<SlotData>("Id,Type,Probability,Unknown\n7,1,0.5,x\n\n8,\"2\",1", "Id");
		Assert.Equal(2, data.Length);
		Assert.Equal(0.5f, data.GetObject(7).Probability);
		Assert.Equal(2, data.GetObject(8).Type);
		Assert.Null(data.GetObject(9));

		var guide = new CsvData<GuideData>("Id,SimInput,Text\n1,\"Horizontal,Vertical\",");
		Assert.Equal("Horizontal,Vertical", guide[0].SimInput);
		Assert.Null(guide[0].Text);

		Assert.Throws<UnityException>(() => new CsvData<SlotData>("Id,Type,Amount\n2,,3"));
		Assert.Throws<FormatException>(() => new CsvData<EndSlotData>("Id,IsGeneral\n1,yes"));
		Assert.Throws<FormatException>(() => new CsvData<SlotData>("Id,Amount\n1,many"));
	}
}
