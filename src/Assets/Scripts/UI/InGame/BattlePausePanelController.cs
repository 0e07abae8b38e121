/*
 * On Start, fills the pause panel's quest display from the current battle's level data.
 */
using UnityEngine;

/// <summary>
/// 游戏暂停面板
/// </summary>
public class BattlePausePanelController : MonoBehaviour 
{
	public QuestUI _questUI;

	void Start () 
	{
		_questUI.InitData(BattleScene.Instance.levelData);
	}
}
