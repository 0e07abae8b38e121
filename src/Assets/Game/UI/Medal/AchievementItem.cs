/*
 * One row in the medal panel. InitData stores an achievement and its panel type, then RefreshUI
 * fills the text, shows either a receive button or a progress counter, sizes the collider to match
 * and sets the reward price. OnReceive records the claim in the saved list for its panel type,
 * grants the reward and raises MedalUIControler's refresh flag.
 */
using UnityEngine;
using System;

public class AchievementItem : MonoBehaviour {
	public AchievementData _achievementData;
	public GameObject _ReceiveButton;
	public GameObject _ProgressGameObject;
	public PriceIcon _Price;
	public UILabel _Explain;
	public UILabel _Title;

	public MedalPanel _type;
	
	public Transform _Bg;

	public void InitData(AchievementData _achData, MedalPanel type){
		_type = type;
		_achievementData = _achData;
		RefreshUI();
	}

	void RefreshUI(){

		// Progress holds either the current count or the RequestFinished marker set by
		// MedalControler.
		int value = _achievementData.Progress;

		// Explain text containing {0} gets the Target value, e.g. "Kill {0}" with target 50 reads
		// "Kill 50".
		if (_achievementData.Explain.Contains("{0}"))
		{
			_Explain.text = string.Format(_achievementData.Explain,_achievementData.Target) ;
		}
		else {
			_Explain.text = _achievementData.Explain;
		}
		_Title.text = _achievementData.Name;
		
		//初始化的时候需要判断是否已经达成
		_ReceiveButton.SetActive(value==(int)AchievementRefreshTag.RequestFinished);
		_ProgressGameObject.SetActive(!(value==(int)AchievementRefreshTag.RequestFinished));
		// Claimable rows use a narrower collider (620 wide, centred at -15) than rows still in
		// progress (770 wide, centred at 75).
		if(value == (int)AchievementRefreshTag.RequestFinished){
			GetComponent<BoxCollider2D>().size = new Vector2(620,110);
			GetComponent<BoxCollider2D>().center = new Vector2(-15,0);
		}
		else {
			GetComponent<BoxCollider2D>().size = new Vector2(770,110);
			GetComponent<BoxCollider2D>().center = new Vector2(75,0);
		}

		if(value!=(int)AchievementRefreshTag.RequestFinished){
			//初始化进度条的值
			for(int i = 0; i < _ProgressGameObject.transform.childCount; i++) {
				Transform childT = _ProgressGameObject.transform.GetChild(i);
				if(childT.name.Equals("Target")) {
					//初始化达成的目标值
					childT.GetComponent<UILabel>().text = "/" + _achievementData.Target;
				} else if(childT.name.Equals("Text")) {
					//初始化当前的进度
					childT.GetComponent<UILabel>().text = value.ToString();
				}
			}
		}


		// Daily entries of category 8 show background child "2"; every other entry shows "1".
		if(_type.Equals(MedalPanel.DAILY) && _achievementData.Category==8){
			_Bg.SetChildActive("2");
		} else {
			_Bg.SetChildActive("1");
		}


		//初始化图标的价格等
		_Price.UpdatePrice(new PriceItem(_achievementData.RewardGold, _achievementData.RewardGems, 0));
	}

	public void OnReceive() {
		switch(_type) {
		case MedalPanel.ACHIEVEMENT:
			GameRunningData.Instance.ReceivedAchievement.Add(_achievementData.Id);
			CollectInfoManager.AchievementSuccess(_achievementData.Id.ToString());
			break;

		case MedalPanel.DAILY:
			GameRunningData.Instance.ReceivedDaily.Add(_achievementData.Id);
			CollectInfoManager.DailySuccess(_achievementData.Id.ToString());
			break;
		}
		
		// Only one currency is granted: gold when RewardGold is above zero, otherwise the gem
		// reward.
		if(_achievementData.RewardGold > 0) {
			AudioManager.PlaySound(AudioManager.GainGoldFilePath, 0.1f);
			Util.GetItem(Item_Type.Gold, 0, _achievementData.RewardGold, true);
			FightingControler.AddBaseFightingByGold(_achievementData.RewardGold);
			FightingControler.ShowChangeDialog();
		}
		else {
			AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
			Util.GetItem(Item_Type.Gem, 0, _achievementData.RewardGems, true);
			FightingControler.AddBaseFightingByGem(_achievementData.RewardGems);
			FightingControler.ShowChangeDialog();
		}
		
		MedalUIControler.m_pIns.RefreshGoldAndGem();
		
		MedalUIControler.RefreshFlag = true;
	}
}
