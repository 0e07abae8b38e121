/*
 * Init sets BattleScene.isBreaking and starts a countdown of duration seconds. Update clears the
 * flag when the countdown reaches zero, then idles until Init runs again.
 */
using UnityEngine;

//Description:
//强袭时刻: 持续duration秒, 期间BattleScene.isBreaking(停止刷怪, 英雄不计时不受伤)

public class BreakManager : MonoBehaviour
{
	public float duration = 1f;
	private float _durationTemp;

	public void Init()
	{
		_durationTemp = duration;
		BattleScene.Instance.isBreaking = true;
	}

	void Update()
	{
		if(_durationTemp <= 0)
		{
			return;
		}
		_durationTemp -= Time.deltaTime;
		if(_durationTemp <= 0)
		{
			BattleScene.Instance.isBreaking = false;
		}
	}
}
