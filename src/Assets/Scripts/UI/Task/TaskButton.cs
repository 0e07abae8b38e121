/*
 * Shows the current task as a label. Show moves the label out of view in TJL mode and loads the
 * saved task and its TaskData. It fills the explanation format by task type, then wraps it in
 * either the finished template or the progress template. OnEnable calls Show only once the map
 * controller exists.
 */
using UnityEngine;

public class TaskButton : MonoBehaviour {
    public UILabel taskText;
    void OnEnable()
    {
        if (MapUIControler.m_pIns != null)
        {
            Show();
        }
    }
    Task _task;
    public void Show()
    {
        if (MapUIControler.m_pIns.isTJLFlag)
        {
            // An x of 10000 moves the label outside the visible area instead of hiding it.
            transform.localPosition = new Vector3(10000, 120);
        }
        else
        {
            transform.localPosition = new Vector3(-120, 145);
        }
        _task = TaskControler.LoadTask();
        TaskData taskData = DataManager.TaskData.GetObject(_task.taskId);
        string text = taskData.Explain;
        string finalText = string.Empty;
        if (taskData.Type.Equals("Level"))
        {
            string name = DataManager.Levels.GetObject(taskData.ToLevel).FullStreetName;
            // When the street name has a space, only its second word is kept. Example: "Street
            // Alpha" becomes "Alpha".
            string[] nameParts = name.Split(new char[]{' '});
            if (nameParts.Length > 1)
            {
                name = nameParts[1];
            }
            finalText = string.Format(text, name);
        }
        else if (taskData.Type.Equals("UpGrade"))
        {
            finalText = string.Format(text, taskData.TargerCount);
        }
        else if (taskData.Type.Equals("Kill"))
        {
            // Kill tasks insert the target count only when TargetParam is "0"; otherwise the
            // explanation is used as written.
            if (taskData.TargetParam.Equals("0"))
            {
                finalText = string.Format(text, taskData.TargerCount);
            }
            else
            {
                finalText = text;
            }
        }
        else if (taskData.Type.Equals("Eradicate"))
        {
            finalText = string.Format(text, taskData.TargerCount);
        }



        // Task types not matched above leave the text empty. A task awaiting submission shows the
        // finished template; any other task shows progress against the target count.
        if( _task.taskStatus == Task.TaskStatus.UnSubmit)
        {
            taskText.text = string.Format(GlobalText.TaskButtonFinishedContent, finalText);
        }
        else
        {
            taskText.text = string.Format(GlobalText.TaskButtonContent, finalText, _task.progress.ToString(), taskData.TargerCount.ToString());
        }
    }
}
