/*
 * Shows the GO prompt with a sound for 2 s. It then blocks repeat calls to ShowGo through a 6 s
 * cooldown that counts only after the prompt hides, so the next show comes at least about 8 s
 * later.
 */
using UnityEngine;

/// <summary>
/// 战斗开始为GO提示
/// </summary>
public class BattleGo : MonoBehaviour
{
	public GameObject goObj;
	private float coolDownTime;
	private float coolDownTimeTemp;
	private float stayTime;
	private float stayTimeTemp;
	void Start()
	{
		goObj.SetActive (false);
	}
	public void ShowGo()
	{
		if (goObj.activeSelf) {
			return;
		}
        if (coolDownTimeTemp > 0f)
        {
            return;
        }
		goObj.SetActive (true);
		AudioManager.PlaySound (AudioManager.GoFilePath, 0.1f);
		stayTime=2;
		stayTimeTemp=stayTime;		
		coolDownTime=6;
		coolDownTimeTemp = coolDownTime;
	}
	public void HideGo()
	{
	    // Clears only the cooldown. The prompt still hides when its 2 s stay ends, after which
	    // ShowGo works again at once.
	    coolDownTimeTemp = 0f;
	}
	
	void Update () {
		if(stayTimeTemp>0f)
		{
			stayTimeTemp-=Time.deltaTime;
		}
		else
		{
			goObj.SetActive(false);
			if(coolDownTimeTemp>0f)
			{
				coolDownTimeTemp-=Time.deltaTime;
			}
	    }
    }
}
