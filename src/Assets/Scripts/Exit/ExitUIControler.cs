/*
 * Opening the exit panel activates it and initializes its DailyAwardsUI child; Exit hands quitting
 * to CallJavaManager.
 */
using UnityEngine;

public class ExitUIControler : MonoBehaviour
{
	public void Open_Exit()
	{
		base.gameObject.SetActive(true);
		base.GetComponentInChildren<DailyAwardsUI>().Init();
	}

	public void Invoke_Exit_Back()
	{
		base.gameObject.SetActive(false);
	}

	public void Exit()
	{
		CallJavaManager.Instance.Exit();
	}
}
