/*
 * Holds the serializable state of one task: its id, its progress count, and whether it is
 * unfinished or awaiting submission.
 */
using System;

[Serializable]
public class Task
{
	public Task ()
	{
	}
	
	public int taskId
	{
		get;
		set;
	}
	
	public int progress
	{
		get;
		set;
	}
	
	public TaskStatus taskStatus
	{
		get;
		set;
	}
	
	public enum TaskStatus
	{
		UnFinish = 0,
		UnSubmit = 1
	}		
}
