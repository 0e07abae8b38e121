/*
 * Checks the main objective every frame and runs onFinish once, latching isFinished; with no main
 * objective it does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

//Description:
//关卡任务: 主目标与阶段目标, 主目标完成时执行onFinish

public class Quest : MonoBehaviour
{
	public QuestObjective objectives;
	public QuestObjective_Stage objectives_stage;
	public bool isFinished;
	public List<EventDelegate> onFinish = new List<EventDelegate>();

	void Update()
	{
		if(isFinished || objectives == null)
		{
			return;
		}

		if(objectives.isFinished)
		{
			isFinished = true;
			EventDelegate.Execute(onFinish);
		}
	}
}
