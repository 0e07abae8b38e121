/*
 * Abstract base for battle quest goals: subclasses move counter toward target, set isFinished or
 * isFailed, and receive game events through OnEvent, which the base ignores.
 */
using UnityEngine;

//Description:
//任务目标基类

abstract public class QuestObjective : MonoBehaviour 
{
	public float target;
	public float counter;
	public bool isFinished;
	public string statusTextFormat; // format = string.Format(statusTextFormat, GetStatusText())

    public bool isFailed;

	public virtual void Init(float _target, string _statusTextFormat)
	{
		target = _target;
		statusTextFormat = _statusTextFormat;
	}

	public virtual string GetStatusText()
	{
		// Remaining amount, truncated and floored at zero; e.g. target 10 with counter 12 gives 0.
		return Mathf.Max(0, (int)(target - counter)).ToString();
	}

	public virtual void OnEvent(EventBus.EventType type, object param)
	{

	}
}
