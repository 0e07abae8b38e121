/*
 * Drives the quest progress panel. On start it reads the battle's quest objective, picks a label
 * layout and format string by the objective's concrete type, and fills the labels once. Each frame
 * afterwards it re-reads that objective, refreshes the text and eases the slider toward a 0–1
 * progress value through the AddTextNum coroutine. Escape objectives refresh every frame and flash
 * the countdown red; the other types refresh only after TempTime exceeds DelayTime.
 * SpawnDelayTimeUI is public and is fed a remaining spawn delay from outside.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestInfo : MonoBehaviour
{
	private Quest _quest;

	public Transform labelTrans;
	private UILabel _labels;
	public UISlider _uislider;
	public UILabel spawnDelayTime;
	private UILabel _labels_survive;

	/// <summary>
	/// Format string chosen in Start for the objective type and reused by Update; it starts as
	/// "{0}", which shows the bare status text.
	/// </summary>
	string StatusText; 

	/// <summary>
	/// Seconds accumulated since the last throttled refresh, compared against DelayTime, so
	/// non-escape labels refresh roughly every 0.7 s.
	/// </summary>
	float TempTime;
	float DelayTime = 0.7f;

	// Use this for initialization
	void Start()
	{
        // A delay of zero deactivates the spawn countdown label.
        SpawnDelayTimeUI(0f);
		StatusText = "{0}";

		_quest = BattleScene.Instance.quest;
		QuestObjective obj = _quest.objectives;

		// The order of these type checks matters: QuestObjective_TJL derives from
		// QuestObjective_Boss, which derives from QuestObjective_Kill. Testing Kill before Boss or
		// TJL would send those objectives down the plain kill branch.
		if(obj is QuestObjective_Escape)
		{
			Transform trans = labelTrans.SetChildActive("escape");
			trans.FindChild("Text").GetComponent<UILabel>().text = GlobalText.TargetEscapeText;
			_labels = trans.FindChild("Count").GetComponent<UILabel>();

			StatusText = GlobalText.TargetEscape;
            _labels.text = string.Format(StatusText, obj.GetStatusText());
        }
		else if(obj is QuestObjective_Survive)
		{
			QuestObjective_Survive _obj = (QuestObjective_Survive)obj;
			
			Transform trans = labelTrans.SetChildActive("survive");
			_labels_survive = trans.FindChild("Text").GetComponent<UILabel>();

			// Remaining allowance is targetParam minus targetParamCount, clamped to
			// 0..targetParam; e.g. targetParam 5 and count 7 gives -2, shown as 0 of 5.
			int cnt =  _obj.targetParam - _obj.targetParamCount;
			cnt = Mathf.Clamp(cnt, 0, _obj.targetParam);
			_labels_survive.text = string.Format(GlobalText.TargetSurviveText, cnt, _obj.targetParam);

			
			_labels = trans.FindChild("Count").GetComponent<UILabel>();
			
			StatusText = GlobalText.TargetSurvive;
            // The survive format takes two arguments: the status text, which is the current stage
            // index, and the objective target.
            _labels.text = string.Format(StatusText, obj.GetStatusText(), _quest.objectives.target);
		}
		else if(obj is QuestObjective_TJL)
		{
			_labels = labelTrans.SetChildActive("other").GetComponent<UILabel>();

			StatusText = GlobalText.TargetTJL;
            _labels.text = string.Format(StatusText, obj.GetStatusText());
        }
		else if(obj is QuestObjective_Boss)
		{
			_labels = labelTrans.SetChildActive("other").GetComponent<UILabel>();

			// A single-target objective with a specific zombie id uses the one-boss format,
			// matching QuestObjective_Boss.GetStatusText, which returns the zombie's name in that
			// same case.
			if(((QuestObjective_Boss)obj).target == 1 && ((QuestObjective_Boss)obj).zombieId > 0)
			{
				StatusText = GlobalText.TargetBossOne;
			}
			else
			{
				StatusText = GlobalText.TargetBoss;
			}
            _labels.text = string.Format(StatusText, obj.GetStatusText());
        }
		else if(obj is QuestObjective_Kill)
		{
			_labels = labelTrans.SetChildActive("other").GetComponent<UILabel>();
			
			StatusText = GlobalText.TargetKill;

            _labels.text = string.Format(StatusText, obj.GetStatusText());
        }

		_uislider.value = 0;
	}

	// Update is called once per frame
	void Update()
	{
		// Escape objectives refresh on every frame, with no DelayTime throttle.
		if(_quest.objectives is QuestObjective_Escape)
		{
			_labels.text = string.Format(StatusText, _quest.objectives.GetStatusText());
            // counter is the hero's x and target is the escape distance, so x 30 of target 120
            // gives 0.25. A new AddTextNum coroutine is started on each frame here.
            StartCoroutine(AddTextNum(_uislider, Mathf.Clamp(_quest.objectives.counter / _quest.objectives.target, 0f, 1f), 0.6f));

            // While more than 11 seconds remain the label stays white. Inside that window
            // ChangeTimeUI returns true once per whole-second change, so the red scale flash
            // restarts each second rather than each frame.
            if ((_quest.objectives as QuestObjective_Escape).timeCount - (_quest.objectives as QuestObjective_Escape).timeCountTemp > 11f)
			{
				_labels.color = Color.white;
			}
			else if((_quest.objectives as QuestObjective_Escape).ChangeTimeUI())
			{
				_labels.color = Color.red;
				// flash
				_labels.GetComponent<TweenScale>().enabled = true;
				_labels.GetComponent<TweenScale>().ResetToBeginning();
			}
		}
		else if(_quest.objectives is QuestObjective_Survive)
		{
			// TempTime resets to 0 after a refresh, so the next one happens on the first frame
			// after more than DelayTime has built up.
			if(TempTime > DelayTime)
			{
				QuestObjective_Survive _obj = (QuestObjective_Survive)_quest.objectives;
				
				_labels.text = string.Format(StatusText, _quest.objectives.GetStatusText(), _quest.objectives.target);
				int cnt =  _obj.targetParam - _obj.targetParamCount;
				cnt = Mathf.Clamp(cnt, 0, _obj.targetParam);
				_labels_survive.text = string.Format(GlobalText.TargetSurviveText, cnt, _obj.targetParam);

				// Survive progress is the stage objective's kill count over the current stage's
				// target; e.g. 3 kills of a stage target of 12 gives 0.25.
				float currStageTarget = _quest.objectives_stage.questStageTargets[_quest.objectives_stage.curStageIndex];
                StartCoroutine(AddTextNum(_uislider, Mathf.Clamp(_quest.objectives_stage.stageCounter / currStageTarget, 0f, 1f), 0.6f));
				TempTime = 0;
			}
			else
			{
				TempTime += Time.deltaTime;
			}
		}
		else if(_quest.objectives is QuestObjective_TJL)
		{
			if(TempTime > DelayTime)
			{
				QuestObjective_TJL _obj = (QuestObjective_TJL)_quest.objectives;
                _labels.text = string.Format(StatusText, _quest.objectives.GetStatusText());
                // TJL progress is elapsed time over the time limit, e.g. 10 of 40 s gives 0.25, so
                // the bar fills as time runs out.
                StartCoroutine(AddTextNum(_uislider, Mathf.Clamp(_obj.timeCountTemp / _obj.timeCount, 0f, 1f), 0.6f));

				TempTime = 0;
			}
			else
			{
				TempTime += Time.deltaTime;
			}
		}
		else
		{
			if(TempTime > DelayTime)
			{
				_labels.text = string.Format(StatusText, _quest.objectives.GetStatusText());
                // Kill and Boss objectives show kills over target, clamped to 0..1.
                StartCoroutine(AddTextNum(_uislider, Mathf.Clamp(_quest.objectives.counter / _quest.objectives.target, 0f, 1f), 0.6f));
                TempTime = 0;
			}
			else
			{
				TempTime += Time.deltaTime;
			}
		}
	}

    /// <summary>
    /// Moves the slider linearly from its current value to value over duration, advancing t by
    /// Time.deltaTime after each fixed-update wait, then snaps to value exactly.
    /// </summary>
    IEnumerator AddTextNum(UISlider slider, float value, float duration = 0.2f)
	{
        float curScore = slider.value;
		float t = 0;
		
		while(t < duration)
		{
            // e.g. going from 0.2 to 0.6 over 0.6 s, at t = 0.3 the slider is 0.2 + 0.4 * 0.5 =
            // 0.4.
            slider.value = curScore + (value - curScore) * t / duration;
			yield return new WaitForFixedUpdate();
			t += Time.deltaTime;
		}
        slider.value = value;
	}

    /// <summary>
    /// Shows the remaining delay truncated to whole seconds, e.g. 2.9 shows 2; zero or less hides
    /// the label.
    /// </summary>
    public void SpawnDelayTimeUI(float _delayTime)
    {
        if (_delayTime <= 0f)
        {
            spawnDelayTime.gameObject.SetActive(false);
        }
        else
        {
            spawnDelayTime.gameObject.SetActive(true);
            spawnDelayTime.text = string.Format(GlobalText.TargetSpawnDelayTime, (int)_delayTime);
        }
    }
}
