/*
 * Timed boss objective: elapsed play time is copied into timeCountTemp until it reaches timeCount,
 * and then the goal finishes. Inherited boss kill counting still applies, and the status shows
 * whole seconds left.
 */
using UnityEngine;

public class QuestObjective_TJL : QuestObjective_Boss 
{
	public float timeCountTemp;
    public float timeCount = 40; // in seconds

	protected virtual void Start()
	{
		timeCountTemp = 0;
	}
	
	protected virtual void Update()
	{
		if(timeCountTemp < timeCount)
		{
			timeCountTemp = BattleScene.Instance.PlayTime;
			if(timeCountTemp >= timeCount)
			{
				timeCountTemp = timeCount;
				isFinished = true;
			}
		}
	}
	
	public override string GetStatusText()
	{
        return Mathf.Max(0, (int)(timeCount - timeCountTemp)).ToString();
	}
}
