/*
 * Builds the lists shown in the achievement and daily panels from saved progress. Each list puts
 * finished entries first, marked with the RequestFinished value, followed by unfinished ones with
 * their count written to the data object's Progress. Daily tasks live in DailyTask as task id
 * mapped to a baseline or counter. RefreshDailyData resets that map, and
 * RefreshLevelCountDailyTask increments it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MedalControler{
	public static List<AchievementData> GetAllAchievementDataShouldShow(){

		List<AchievementData> _haveFinish = new List<AchievementData>();
		List<AchievementData> _unFinish = new List<AchievementData>();

		List<AchievementData> _achievementDatas = DataManager.Achievements.Objects;
		int temp = -1;
		bool judgeFlag = false;
		for(int i = 0; i <  _achievementDatas.Count; i++) {

			AchievementData _achData = _achievementDatas[i];

			//已经收过奖励了
			if(GameRunningData.Instance.ReceivedAchievement.Contains(_achData.Id)) {
				continue;
			}
			
			//同类型的判断是否已经之文阿威了一个，那么其余的就隐藏掉
			if(temp == _achData.Category) {
				if(judgeFlag) {
					continue;
				}
			} else {
				judgeFlag = false;
				temp = _achData.Category;
			}
			
			//已经达成的
			int progress = 0;
			
			// Categories outside this switch keep progress 0; play time is divided by 60 and
			// truncated, e.g. 150 gives 2.
			switch((AchievementType)_achData.Category) {
			case AchievementType.Kill:
				progress = GameRunningData.Instance.AchievementKill;
				break;
				
			case AchievementType.Boss:
				progress = GameRunningData.Instance.AchievementBoss;
				break;
				
			case AchievementType.PlayTime:
				progress = (int)(GameRunningData.Instance.AchievementPlayTime / 60);
				break;
				
			case AchievementType.Day:
				progress = GameRunningData.Instance.CurrLevel;
				break;

			case AchievementType.WeaponOwn:
				progress = GameRunningData.Instance.WeaponsBuyFlag.Count;
				break;

			case AchievementType.WeaponUpgrades:
				progress = GameRunningData.Instance.AchievementWeaponUpgrades;
				break;

			case AchievementType.HeroUpgrades:
				progress = GameRunningData.Instance.AchievementHeroUpgrades;
				break;
			}
			
			//没有达成的
			if(progress < _achData.Target) {
				_achData.Progress = progress;
				judgeFlag = true;
				_unFinish.Add(_achData);
			}
			else {
				_achData.Progress = (int)AchievementRefreshTag.RequestFinished;
				_haveFinish.Add(_achData);
			}
		}

		for(int i = 0; i < _unFinish.Count; i++) {
			_haveFinish.Add(_unFinish[i]);
		}
		
		return _haveFinish;
	}

	// 刷新每天的任务
	public static void RefreshDailyData() 
	{
		Dictionary<int, int> temp = new Dictionary<int, int>();

		// Task 17 is always present, and one more id is drawn from each range (Range's int max is
		// exclusive: 1–4, 5–7, 8–10, 11–13, 14–16). The ranges are disjoint, so Add never meets a
		// duplicate key. Kill and upgrade tasks store current totals as a baseline.
		temp.Add(17, 0);
		temp.Add(UnityEngine.Random.Range(1, 5 ), GameRunningData.Instance.AchievementKill);
		temp.Add(UnityEngine.Random.Range(5, 8 ), 0);
		temp.Add(UnityEngine.Random.Range(8, 11), 0);
		temp.Add(UnityEngine.Random.Range(11,14), GameRunningData.Instance.AchievementWeaponUpgrades);
		temp.Add(UnityEngine.Random.Range(14,17), GameRunningData.Instance.AchievementHeroUpgrades);

		GameRunningData.Instance.DailyTask = temp;
		GameRunningData.Instance.ReceivedDaily.Clear();
	}

	//先从每日任务的集合中获取存储的信息(只有ID和打开商店需要的值) 再拼接出具体的需要的相信信息
	public static List<DailyData> GetAllDailyDataShouldShow() 
	{
		List<DailyData> haveFinish = new List<DailyData>();
		List<DailyData> unFinish = new List<DailyData>();
		foreach(KeyValuePair<int, int> data in GameRunningData.Instance.DailyTask) {
			if(GameRunningData.Instance.ReceivedDaily.Contains(data.Key)) {
				continue;
			}
			
			DailyData realData = DataManager.DailyDatas.GetObject(data.Key);
			
			int currValue = 0;
			// Kill and upgrade tasks count growth since the baseline, e.g. baseline 100 kills with
			// 130 now gives 30. Categories 2 to 5 use the stored value, category 8 counts claimed
			// daily rewards, and others stay 0.
			if(realData.Category == 1) {
				currValue = GameRunningData.Instance.AchievementKill - data.Value;
			}
			else if(realData.Category == 2) {
				currValue = data.Value;
			}
			else if(realData.Category == 3 || realData.Category == 4 || realData.Category == 5) {
				currValue = data.Value;
			}
			else if(realData.Category == 6) {
				currValue = GameRunningData.Instance.AchievementWeaponUpgrades - data.Value;
			}
			else if(realData.Category == 7) {
				currValue = GameRunningData.Instance.AchievementHeroUpgrades - data.Value;
			}
			else if(realData.Category == 8) {
				currValue = GameRunningData.Instance.ReceivedDaily.Count;
			}
			
			if(currValue < realData.Target) {
				realData.Progress = currValue;
				unFinish.Add(realData);
			}
			else {
				realData.Progress = (int)AchievementRefreshTag.RequestFinished;
				haveFinish.Add(realData);
			}
		}

		for(int i = 0; i < unFinish.Count; i++) {
			haveFinish.Add(unFinish[i]);
		}
		return haveFinish;
	}
	
	public static void RefreshLevelCountDailyTask(int value = 1) 
	{
		DailyData target = null;
		// If several tasks have category 2, the last one enumerated is incremented; with none,
		// nothing changes.
		foreach(KeyValuePair<int, int> kv in GameRunningData.Instance.DailyTask) {
			DailyData realData = DataManager.DailyDatas.GetObject(kv.Key);
			if(realData.Category == 2) {
				target = realData;
			}
		}

		if(target != null) {
			// The update happens after the loop, so the dictionary is not modified during
			// enumeration.
			int temp = GameRunningData.Instance.DailyTask[target.Id] + value;
			GameRunningData.Instance.DailyTask[target.Id] = temp;
		}
	}
}
