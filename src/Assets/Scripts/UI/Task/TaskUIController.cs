/*
 * Shows the current task in a panel, with its text, progress bar, reward labels and a Go or Submit
 * button. The panel is hidden by moving it to x 100000 and shown by moving it back to the origin.
 * Submitting resets and saves the task, grants the rewards, then saves the next achievable task
 * id. The static m_pIns is set in Awake, so other code reaches the panel through it.
 */
using System;
using DataConfig;
using UnityEngine;

public class TaskUIController : MonoBehaviour {
    public static TaskUIController m_pIns;
    private void Awake() {
        m_pIns = this;
    }

    public UILabel rewardGold;
	public UILabel rewardGem;
    public Transform taskType;
    public TaskButton taskButton;
    public UILabel girlSay;
    public UILabel taskText;
    public UISlider _uislider;
    public UILabel progressText;
    public Transform button;
    private DataConfig.TaskData _taskData;
    private Task _task;

    private void Start() {
        _task = TaskControler.LoadTask();
        // The panel starts off-screen and inactive. Invoke_OpenTask_GoNext activates it again and
        // moves it to the origin.
        transform.localPosition = new Vector3(100000, 0, 0);
        gameObject.SetActive(false);
        rewardGold.gameObject.SetActive(false);
        rewardGem.gameObject.SetActive(false);
    }


    public void InitTask() {
        _task = TaskControler.LoadTask();
        _taskData = DataConfig.DataManager.TaskData.GetObject(_task.taskId);
        // Passes the task type name to SetChildActive on taskType, the same way the button
        // children are picked by name below.
        TransformExtension.SetChildActive(taskType, _taskData.Type);

        {
            // Explain is used as a format string. Level tasks fill it with the street name, and
            // UpGrade, Eradicate and generic Kill tasks (TargetParam "0") fill it with
            // TargerCount. Kill tasks with specific targets show it unformatted.
            var taskContent = "任务内容：" + _taskData.Explain + "！";
            if(_taskData.Type.Equals("Level")) {
                var level = DataConfig.DataManager.Levels.GetObject(_taskData.ToLevel).FullStreetName;
                taskText.text = string.Format(taskContent, level);
            } else if(_taskData.Type.Equals("UpGrade")) {
                taskText.text = string.Format(taskContent, _taskData.TargerCount);
            } else if(_taskData.Type.Equals("Kill")) {
                if(_taskData.TargetParam.Equals("0")) {
                    taskText.text = string.Format(taskContent, _taskData.TargerCount);
                } else {
                    taskText.text = taskContent;
                }
            } else if(_taskData.Type.Equals("Eradicate")) {
                taskText.text = string.Format(taskContent, _taskData.TargerCount);
            }
        }

        progressText.text = _task.progress.ToString() + "/" + _taskData.TargerCount.ToString();
        // The cast to float avoids integer division: progress 2 of 5 gives 0.4 rather than 0.
        _uislider.value = (float) _task.progress / _taskData.TargerCount;
        rewardGold.text = _taskData.RewardGold.ToString();
        rewardGem.text = _taskData.RewardGems.ToString();
        rewardGold.gameObject.SetActive(_taskData.RewardGold > 0);
        // The gem label shows only when there is no positive gold reward, so exactly one reward
        // label is visible.
        rewardGem.gameObject.SetActive(_taskData.RewardGold <= 0);
        // Only UnFinish and UnSubmit are handled; any other status leaves the button and girlSay
        // as they were.
        switch(_task.taskStatus) {
        case Task.TaskStatus.UnFinish:
            TransformExtension.SetChildActive(button, "GOButton");
            taskButton.Show();
            if(string.IsNullOrEmpty(_taskData.TaskBefore)) {
                girlSay.gameObject.SetActive(false);
            } else {
                girlSay.gameObject.SetActive(true);
                girlSay.text = _taskData.TaskBefore;
            }
            break;
        case Task.TaskStatus.UnSubmit:
            TransformExtension.SetChildActive(button, "SubmitButton");
            taskButton.Show();
            if(string.IsNullOrEmpty(_taskData.TaskAfter)) {
                girlSay.gameObject.SetActive(false);
            } else {
                girlSay.gameObject.SetActive(true);
                girlSay.text = _taskData.TaskAfter;
            }
            break;
        }
    }

    public void Invoke_submitTask() {
        // The task is reset to UnFinish with zero progress and saved before the rewards are
        // granted. If no later task passes IsTaskCanAchieve, the saved task keeps its old id in
        // that reset state.
        _task.progress = 0;
        _task.taskStatus = Task.TaskStatus.UnFinish;
        CollectInfoManager.TaskSuccess(_taskData.Id.ToString());
        TaskControler.SaveTask(_task);
        Util.GetItem(Item_Type.Gold, 0, _taskData.RewardGold);	
        Util.GetItem(Item_Type.Gem, 0, _taskData.RewardGems);
        FightingControler.AddBaseFightingByGem(_taskData.RewardGems);
        FightingControler.AddBaseFightingByGold(_taskData.RewardGold);
        FightingControler.ShowChangeDialog();
        GameUIControler.m_pIns.RefreshGoldAndGem();
        // Scans task ids after the current one, up to the number of task rows, and moves to the
        // first achievable one.
        for (var i = _task.taskId + 1; i <= DataManager.TaskData.Objects.Count; i++) {
            if(TaskControler.IsTaskCanAchieve(i)) {
                _task.taskId = i;
                TaskControler.SaveTask(_task);
                var thisTaskData = DataManager.TaskData.GetObject(i);
                // TaskLevel defaults to CurrLevel and only ever grows. For example, with TaskLevel
                // 4 and a next task at ToLevel 6, it saves 6 and rebuilds the map; a lower ToLevel
                // changes nothing.
                var taskLevel = GameRunningData.LoadData("TaskLevel", GameRunningData.Instance.CurrLevel);
                if(taskLevel < thisTaskData.ToLevel) {
                    taskLevel = thisTaskData.ToLevel;
                    GameRunningData.SaveData("TaskLevel", taskLevel);
                    MapUIControler.m_pIns.Init();
                }
                break;
            }
        }
        // _showNextGo decides whether the panel refreshes to show the new task, or closes and
        // refreshes the task button.
        if(_showNextGo) {
            InitTask();
        } else {
            OnCloseClick();
            taskButton.Show();
        }
    }

    public void Invoke_GoTask() {
        if(!_taskData.Type.Equals("UpGrade")) {
            // Only levels up to one past CurrLevel are open. With CurrLevel 5, ToLevel 6 opens the
            // quest and ToLevel 7 shows the locked tip.
            if(_taskData.ToLevel > GameRunningData.Instance.CurrLevel + 1) {
				SimpleDialog.Instance.ShowTips("该关卡未解锁");
            } else {
                var levelData = DataManager.Levels.GetObject(_taskData.ToLevel);
                GameUIControler.m_pIns.m_QuestUIControler.InitData(levelData);
            }
        } else {
            if(_taskData.TargetParam.Equals("1")) {
                TaskControler.UpGradeWeapon();
            } else {
                TaskControler.UpGradeHero();
            }
        }
        OnCloseClick();
    }

    /// <summary>
    /// Set by whoever opens the panel; Invoke_OpenTask passes the default of true.
    /// </summary>
    private bool _showNextGo;
    public void Invoke_OpenTask_GoNext(bool showNextGo = true) {
        _showNextGo = showNextGo;
        gameObject.SetActive(true);
        transform.localPosition = new Vector3(0, 0, 0);
        InitTask();
    }

    public void Invoke_OpenTask() {
        Invoke_OpenTask_GoNext();
    }

    public void OnCloseClick() {
        transform.localPosition = new Vector3(100000, 0, 0);
    }
}
