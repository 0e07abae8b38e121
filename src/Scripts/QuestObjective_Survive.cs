/*
 * Mirrors the stage objective: counter is the current stage index, and the goal finishes when the
 * stage objective does. Failure is permanent once targetParamCount exceeds targetParam, and it is
 * checked before finishing.
 */
using UnityEngine;

//Description: 目标基于防守能量塔能量

public class QuestObjective_Survive : QuestObjective 
{
	public int targetParamCount;
	public int targetParam = 5;
	
	void Update()
	{
		if(isFailed)
		{
			return;
		}

		if(targetParamCount > targetParam)
		{
			isFailed = true;

			return;
		}

		if(isFinished)
		{
			return;
		}
	
		counter = BattleScene.Instance.quest.objectives_stage.curStageIndex;

		if(BattleScene.Instance.quest.objectives_stage.isFinished)
		{
			isFinished = true;
			counter = target;
		}
	}

	public override string GetStatusText()
	{
		// Status is the stage index reached, not a remaining amount.
		return Mathf.Max(0, (int)counter).ToString();
	}
}
