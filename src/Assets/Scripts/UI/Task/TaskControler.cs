/*
 * Keeps the player's single current task in GameRunningData under the keys taskId, progress and
 * taskStatus, and moves it forward on gameplay events. Every reader goes through LoadTask, which
 * creates task 1 on first use. TypeLevel, TypeUpgrade and TypeKill each reload the task and look
 * up its TaskData row. Each returns early unless the task is UnFinish and of its own type;
 * otherwise it updates progress and saves. UpGradeWeapon and UpGradeHero open the shop on
 * something to upgrade or unlock. IsTaskCanAchieve tells whether an upgrade task can still be
 * completed from the current upgrade levels.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DataConfig;
using UnityEngine;

public class TaskControler {
    public static void SaveTask(Task value) {
        GameRunningData.SaveData("taskId", value.taskId);
        GameRunningData.SaveData("progress", value.progress);
        GameRunningData.SaveData("taskStatus", (int) value.taskStatus);
    }

    public static Task LoadTask() {
        var task = new Task();
        // A stored taskId of -1 means nothing has been saved yet. The task is seeded as id 1,
        // UnFinish with zero progress, and written back at once so that later loads take the else
        // branch.
        var taskId = GameRunningData.LoadData("taskId", -1);
        if(taskId == -1) {
            task.taskId = 1;
            task.progress = 0;
            task.taskStatus = Task.TaskStatus.UnFinish;
            SaveTask(task);
        } else {
            task.taskId = taskId;
            task.progress = GameRunningData.LoadData("progress", 0);
            // SaveTask stores the status as its int value, so the default of 0 is cast back to the
            // first enum value.
            task.taskStatus = (Task.TaskStatus) GameRunningData.LoadData("taskStatus", 0);
        }
        return task;
    }

    public static void TypeLevel(int _levelId) {
        var task = LoadTask();
        var taskData = DataManager.TaskData.GetObject(task.taskId);
        // Only UnFinish tasks advance; a task already UnSubmit keeps its progress until it is
        // submitted.
        if(task.taskStatus != Task.TaskStatus.UnFinish) {
            return;
        }
        if(!taskData.Type.Equals("Level")) {
            return;
        }
        // Level tasks are all or nothing: reaching ToLevel sets progress to 1 and marks the task
        // UnSubmit. Any other level leaves it as it was, though it is still saved.
        if(_levelId == taskData.ToLevel) {
            task.taskStatus = Task.TaskStatus.UnSubmit;
            task.progress = 1;
        }
        SaveTask(task);
    }

    public static void TypeUpgrade(int upgradeParam, int levelCount) {
        var task = LoadTask();
        var taskData = DataManager.TaskData.GetObject(task.taskId);
        if(task.taskStatus != Task.TaskStatus.UnFinish) {
            return;
        }
        if(!taskData.Type.Equals("UpGrade")) {
            return;
        }
        // TargetParam is compared as text with the upgrade kind. IsTaskCanAchieve treats "1" as
        // weapons and any other value as heroes.
        if(!taskData.TargetParam.Equals(upgradeParam.ToString())) {
            return;
        }

        // Levels gained add up, and progress is clamped once the target is reached. For example,
        // with TargerCount 5, progress 3 and levelCount 4, the total is 7, so the task becomes
        // UnSubmit with progress 5.
        task.progress += levelCount;
        if(task.progress >= taskData.TargerCount) {
            task.taskStatus = Task.TaskStatus.UnSubmit;
            task.progress = taskData.TargerCount;
        }
        SaveTask(task);
    }

    public static void TypeKill(int zombieId) {
        var task = LoadTask();
        var taskData = DataManager.TaskData.GetObject(task.taskId);
        if(task.taskStatus != Task.TaskStatus.UnFinish) {
            return;
        }
        if(!taskData.Type.Equals("Kill") && !taskData.Type.Equals("Eradicate")) {
            return;
        }
        var targetParam = taskData.TargetParam;
        // TargetParam is a semicolon-separated list of original zombie ids, and a first entry of
        // "0" counts every kill. For example, "12;15" counts only zombies whose original id is 12
        // or 15.
        var param = targetParam.Split(';');
        if(param[0].Equals("0") || param.Contains(Util.GetOriginalID(zombieId).ToString())) {
            task.progress++;
            if(task.progress >= taskData.TargerCount) {
                task.taskStatus = Task.TaskStatus.UnSubmit;
                task.progress = taskData.TargerCount;
            }
        }
        SaveTask(task);
    }

    /// <summary>
    /// Walks the bought weapons from the newest entry backwards and skips original ids already
    /// tried. The first weapon with an upgrade row opens the shop on it and ends the call. If the
    /// count of tried ids equals the size of WeaponsUpgradesFlag, the shop opens on the weapon that
    /// comes next in display order instead.
    /// </summary>
    public static void UpGradeWeapon() {
        var needUpGradeWeaponID = 0;
        var ignoreCurrent = new List<int>();
        for(var i = GameRunningData.Instance.WeaponsBuyFlag.Count - 1; i >= 0; i--) {
            var weaponID = GameRunningData.Instance.WeaponsBuyFlag[i];
            if(ignoreCurrent.Contains(Util.GetOriginalID(weaponID))) {
                continue;
            }
            var upgradeData = DataManager.WeaponUpgrades.GetObject(weaponID);
            if(upgradeData != null) {
                needUpGradeWeaponID = Util.GetOriginalID(weaponID);
                GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopToWeapon(needUpGradeWeaponID);
                return;
            }
            ignoreCurrent.Add(Util.GetOriginalID(weaponID));
        }
        if(ignoreCurrent.Count == GameRunningData.Instance.WeaponsUpgradesFlag.Count) {
            // dis becomes the highest DisplayIndex among upgraded weapons, and never less than 1.
            // For example, with upgraded weapons at DisplayIndex 2 and 4, dis is 4 and the weapon
            // with DisplayIndex 5 is opened.
            var dis = 1;
            foreach (var iter in GameRunningData.Instance.WeaponsUpgradesFlag.Keys) {
                var weaponData = DataManager.Weapons.GetObject(iter);
                if(dis <= weaponData.DisplayIndex) {
                    dis = weaponData.DisplayIndex;
                }
            }
            WeaponData newWeapon = null;
            foreach(var iter in DataManager.Weapons.Objects) {
                if(iter.DisplayIndex == dis + 1) {
                    newWeapon = iter;
                    break;
                }
            }
            var unLockWeaponID = newWeapon.Id;
            GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopToWeapon(unLockWeaponID);
        }
    }

    public static void UpGradeHero() {
        var needUpGradeHeroID = 0;
        var ignoreCurrent = new List<int>();
        for(var i = GameRunningData.Instance.CharactersBuyFlag.Count - 1; i >= 0; i--) {
            var heroID = GameRunningData.Instance.CharactersBuyFlag[i];
            if(ignoreCurrent.Contains(Util.GetOriginalID(heroID))) {
                continue;
            }
            var upgradeData = DataManager.HeroUpgrades.GetObject(heroID);
            if(upgradeData != null) {
                needUpGradeHeroID = Util.GetOriginalID(heroID);
                var heroData = DataManager.Heroes.GetObject(needUpGradeHeroID);
                var index = heroData.DisplayIndex;
                // The hero panel's selection is set to one less than the hero's DisplayIndex
                // before the shop opens on heroes, so a hero at DisplayIndex 3 gives
                // selCharacterId 2.
                PanelHeroControler.selCharacterId = index - 1;
                GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenToHero();
                return;
            }
            ignoreCurrent.Add(Util.GetOriginalID(heroID));
        }
        if(ignoreCurrent.Count == GameRunningData.Instance.HerosUpgradesFlag.Count) {
            var dis = 1;
            foreach (var iter in GameRunningData.Instance.HerosUpgradesFlag.Keys) {
                var heroData = DataManager.Heroes.GetObject(iter);
                if(dis <= heroData.DisplayIndex) {
                    dis = heroData.DisplayIndex;
                }
            }
            HeroData newHero = null;
            foreach(var iter in DataManager.Heroes.Objects) {
                if(iter.DisplayIndex == dis + 1) {
                    newHero = iter;
                    break;
                }
            }
            var unLockHeroID = newHero.Id;
            var index = newHero.DisplayIndex;
            PanelHeroControler.selCharacterId = index - 1;
            GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenToHero();
        }
    }

    /// <summary>
    /// Only UpGrade tasks can be ruled out; every other type is reported achievable. TargetParam
    /// "1" checks weapons and any other value checks heroes.
    /// </summary>
    public static bool IsTaskCanAchieve(int id) {
        var taskData = DataManager.TaskData.GetObject(id);
        if(taskData.Type.Equals("UpGrade")) {
            var targetCount = taskData.TargerCount;
            if(taskData.TargetParam.Equals("1")) {
                return IsWeaponTaskAchieve(targetCount);
            }
            return IsHeroTaskAchieve(targetCount);
        }
        return true;
    }

    /// <summary>
    /// Builds the list of weapons that could be upgraded. It holds every weapon with a non-zero
    /// DisplayIndex, plus the favorite weapon of each bought character whose id is below 50.
    /// </summary>
    private static bool IsWeaponTaskAchieve(int targetCount) {
        IList<WeaponData> weapons = new List<WeaponData>();
        foreach (var data in DataManager.Weapons.Objects) {
            if(data.DisplayIndex == 0) {
                continue;
            }
            weapons.Add(data);
        }
        foreach (var id in GameRunningData.Instance.CharactersBuyFlag) {
            if(id >= 50) {
                continue;
            }
            var hero = DataManager.Heroes.GetObject(id);
            var weapon = DataManager.Weapons.GetObject(hero.FavoriteWeaponID);
            weapons.Add(weapon);
        }
        // When SlotDeclaration is 1 and the player lacks weapon 7, the first entry for weapon 7 is
        // removed from the list.
        if(PGIAPManager.sharedInstance.SlotDeclaration == 1 && !Util.IsHaveWeapon(7)) {
            WeaponData goldAkData = null;
            foreach(var iter in DataManager.Weapons.Objects) {
                if(iter.Id == 7) {
                    goldAkData = iter;
                    break;
                }
            }
            weapons.Remove(goldAkData);
        }

        // If fewer weapons have upgrade entries than the list holds, some weapon is still
        // unupgraded, so the task counts as achievable.
        if(GameRunningData.Instance.WeaponsUpgradesFlag.Count < weapons.Count) {
            return true;
        }
        var totalLevel = 0;
        // Otherwise it sums the remaining headroom (max level minus current level id) of the
        // weapons below max. It returns true as soon as the sum reaches targetCount. For example,
        // with targetCount 5 and headrooms 2 then 4, the sum reaches 6 and returns true.
        foreach (var data in GameRunningData.Instance.WeaponsUpgradesFlag) {
            if(Util.GetLevel(data.Value) < Util.GetMaxLevel(true, data.Value)) {
                totalLevel += Util.GetMaxLevel(true, data.Value) - Util.GetWeaponHeroLevelID(data.Value);
                if(totalLevel >= targetCount) {
                    return true;
                }
            }
        }
        return false;
    }

    private static bool IsHeroTaskAchieve(int targetCount) {
        var list  = DataManager.Heroes.Objects;
        IList<HeroData> heros = new List<HeroData>();
        for(var i = 0; i < list.Count; i++) {
            var hero = list[i];
            if(hero.DisplayIndex == 0) {
                continue;
            }
            // Hero id 3 is left out, along with heroes whose DisplayIndex is 0, when counting
            // heroes that could be upgraded.
            if(hero.Id == 3) {
                continue;
            }
            heros.Add(hero);
        }
        if(GameRunningData.Instance.HerosUpgradesFlag.Count < heros.Count) {
            return true;
        }
        var totalLevel = 0;
        foreach (var data in GameRunningData.Instance.HerosUpgradesFlag) {
            if(Util.GetLevel(data.Value) < Util.GetMaxLevel(false, data.Value)) {
                totalLevel += Util.GetMaxLevel(false, data.Value) - Util.GetWeaponHeroLevelID(data.Value);
                if(totalLevel >= targetCount) {
                    return true;
                }
            }
        }
        return false;
    }
}
