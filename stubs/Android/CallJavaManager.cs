// Stand-in for CallJavaManager, the game's bridge to its Android Java side.
using UnityEngine;

public class CallJavaManager
{
	public static readonly CallJavaManager Instance = new CallJavaManager();

	public void Exit()
	{
		Application.Quit();
	}

	public string GetTDAppChannel()
	{
		return "local";
	}

	public int isMusicOn()
	{
		return -1;
	}
}
