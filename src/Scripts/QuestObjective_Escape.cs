/*
 * Escape goal: counter follows the hero's x position, floored at zero, and the goal finishes once
 * it reaches target. Each Update also tracks elapsed play time up to timeCount for the countdown.
 * It shows the Go prompt every 10 s, or at once when the hero moves back, and shows the plane
 * within 10 units of the goal. ChangeTimeUI reports each whole-second change near the end.
 */
using UnityEngine;

public class QuestObjective_Escape : QuestObjective 
{
	/// <summary>
	/// 10秒打开炸弹按钮倒计时
	/// </summary>
	float lastCounter;
	float coolDown;
	float coolDownTemp;
	public float timeCount; // in seconds
	public float timeCountTemp;
	int lastCountTime = 11;

	void Start()
	{
		coolDown = 10;
		coolDownTemp = 0;
		timeCountTemp = 0;
	}
	
	void Update()
	{
		// Elapsed time is tracked before the isFinished check, so the countdown keeps advancing
		// after the goal is met.
		if(timeCountTemp < timeCount)
		{
			timeCountTemp = BattleScene.Instance.PlayTime;
			if(timeCountTemp >= timeCount)
			{
 				timeCountTemp = timeCount;
			}
		}


		if(isFinished)
		{
			return;
		}
		
		// 10s计时器
		if(coolDownTemp > 0)
		{
			coolDownTemp -= Time.deltaTime;
		}
		else
		{
			BattleUIController.Instance.battleGo.ShowGo();
			coolDownTemp = coolDown;
		}

		// 计数器 并且显示炸弹按钮
		counter = BattleScene.Instance.hero.transform.position.x;		

		if(counter< 0)
		{
            counter = 0;
		}

		// Moving back resets the cooldown to zero, so Go shows on the next frame.
		if(counter < lastCounter)
		{
			coolDownTemp = 0;
		}

		// 可以点击按钮提示
		if(counter >= target - 10)
		{
			BattleScene.Instance.ShowPlane(target+1.2f, true);
		}

		isFinished = counter >= target;
		lastCounter = counter;
	}

	public override string GetStatusText()
	{
		return Mathf.Max(0, (int)(timeCount - timeCountTemp)).ToString();
	}

	/// <summary>
	/// Returns true once per whole-second change in remaining time, and only when fewer than 11
	/// seconds remain. Because lastCountTime starts at 11, the first true comes at 10.
	/// </summary>
	public bool ChangeTimeUI()
	{
		int t = (int)(timeCount - timeCountTemp);
		if(t >= 11)
		{
			return false;
		}

		if(lastCountTime == t)
		{
			return false;
		}

		lastCountTime = t;
		return true;
	}
}
