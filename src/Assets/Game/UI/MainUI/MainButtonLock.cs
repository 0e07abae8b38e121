/*
 * A MainButton that stays locked until CurrLevel reaches openLevel; while locked, a click only
 * shows a tip naming the unlocking level's zone.
 */
using UnityEngine;

public class MainButtonLock : MainButton {
	public GameObject Lock;
	public int openLevel;
	
	// Use this for initialization
	public override void Start () {
		Lock.gameObject.SetActive(GameRunningData.Instance.CurrLevel < openLevel);
		base.Start();
	}
	
	public override void OnClick () {
		if(GameRunningData.Instance.CurrLevel < openLevel) {
			SimpleDialog.Instance.ShowTips(string.Format(GlobalText.UnLockTips, DataManager.Levels.GetObject(openLevel).ZoneId_Index));
			return;
		}
		base.OnClick();
	}
}
