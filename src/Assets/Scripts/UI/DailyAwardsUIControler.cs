/*
 * Runs the daily sign-in panel: each enable sets its labels from whether today's reward was taken,
 * loads the saved claim map and re-initialises every child DailyAwardsUI, one of which stores
 * today's record in currSlotData. A claim goes through LoginCallBack, either directly or after the
 * PGIAPManager login when Is360 is 1, which grants that record, advances the claim count and saves
 * the id.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyAwardsUIControler : MonoBehaviour {

	public static DailyAwardsUIControler m_pIns = null;
	
	public Sprite currDay;
	
	public SlotData currSlotData;
	
	public UILabel Title;
	
	public UILabel ReceiveButton;
	
	public GameObject CloseButton;
	
	public DailyAwardsUI[] DailyAwardsUIs;
	
	public Dictionary<int,int> savedDailyAward;
	
	void Awake(){
		m_pIns = this;
		DailyAwardsUIs = GetComponentsInChildren<DailyAwardsUI>();
	}
	
	/// <summary>
	/// Runs after Awake, so m_pIns and DailyAwardsUIs exist before the slots read them;
	/// savedDailyAward must load before the Init calls below.
	/// </summary>
	void OnEnable(){
		Title.text = GameRunningData.Instance.DailyAwardsHasReceived ? "明日奖励" : "每日登录";
		ReceiveButton.text = GameRunningData.Instance.DailyAwardsHasReceived ? "明日领取" : "签到领取";
		CloseButton.SetActive(GameRunningData.Instance.DailyAwardsHasReceived );
		PGIAPManager.loginCallBack += LoginCallBack;
		savedDailyAward = GameRunningData.Load<Dictionary<int,int>>("DailyAward",null);
		
		foreach(DailyAwardsUI dailyAwardsUI in DailyAwardsUIs){
			dailyAwardsUI.Init();
		}
	}
	
	void OnDisable(){
		PGIAPManager.loginCallBack -= LoginCallBack;
	}
	
	public void OnDailyReceiveClick(){
		if(!GameRunningData.Instance.DailyAwardsHasReceived){
			if(PGIAPManager.sharedInstance.Is360 == 1){
				PGIAPManager.sharedInstance.Login();
				// The panel stays open; LoginCallBack, subscribed in OnEnable, finishes the claim.
				return;
			}
			else{
				LoginCallBack(true);			
			}
		}
		gameObject.SetActive(false);
	}
	
	public void LoginCallBack(bool result){
		if(result && !GameRunningData.Instance.DailyAwardsHasReceived){
			GameRunningData.Instance.DailyAwardsHasReceived = true ;
			GameRunningData.Instance.Last_Award_Which ++;
			// Key is the new count mod 7; e.g. a count going from 2 to 3 stores key 3, the day
			// just claimed.
			int which = GameRunningData.Instance.Last_Award_Which % 7;
			Dictionary<int,int> dailyAwards = GameRunningData.Load<Dictionary<int,int>>("DailyAward",null);
			if(dailyAwards == null){
				dailyAwards = new Dictionary<int, int>();
			}
			dailyAwards[which] = currSlotData.Id;
			GameRunningData.Save<Dictionary<int,int>>("DailyAward",dailyAwards);
			
			Item item = new Item(currSlotData);			
			Util.GetItem(item.Type,item.ExtraData,item.Num,true);
			
			GameUIControler.m_pIns.RefreshGoldAndGem();
			AudioManager.PlaySound(AudioManager.GainGemsFilePath,0.1f);
		}
		gameObject.SetActive(false);
	}
	
	
}
