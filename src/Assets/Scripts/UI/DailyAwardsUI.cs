/*
 * Fills one slot of the seven-day sign-in strip by turning the claim count into the current day,
 * picking a reward record for the slot's Day and writing it into the slot's named child widgets. A
 * day already passed reuses the record id saved when it was claimed. Otherwise the slot uses the
 * base record, or the record seven ids later once seven claims exist or the base reward's hero,
 * mech or weapon is already owned. The slot for the current day hands its record to
 * DailyAwardsUIControler, which grants it on claim.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyAwardsUI : MonoBehaviour {

	public int Day;
	
	private DailyAwardsData _slotData;
	
	public void Init (){
		
		int last_Award_Which = GameRunningData.Instance.Last_Award_Which;
		
		// Claim count becomes a 1-based day of the week; e.g. 9 claims gives 9 % 7 + 1 = 3.
		int currDay = last_Award_Which % 7 + 1;
		
		if(Application.loadedLevelName.Equals("MainMenu")){
			Day = currDay;
		}
		
		int id = Day;
		Dictionary<int,int> dailyAwardsList;
		if(DailyAwardsUIControler.m_pIns == null){
			dailyAwardsList = GameRunningData.Load<Dictionary<int,int>>("DailyAward",null);
		}
		else{
			dailyAwardsList = DailyAwardsUIControler.m_pIns.savedDailyAward;
		}
		
		// Only days before today consult the saved map, whose key is the claimed day and whose
		// value is the record id granted then.
		if(dailyAwardsList != null && Day < currDay && dailyAwardsList.TryGetValue(Day,out id)){
			_slotData = DataManager.DailyAwardsDatas.GetObject(id);
		}
		else if(last_Award_Which >= 7){
			_slotData =  DataManager.DailyAwardsDatas.GetObject(Day+7);
		}
		else{
			_slotData =  DataManager.DailyAwardsDatas.GetObject(Day);	
			// An owned hero, mech or weapon, or the base of an owned fragment, swaps in the Day+7
			// record instead.
			if(_slotData.Type == (int)Item_Type.Character){
				if(Util.IsHaveHeroOrMech(_slotData.ExtraData)){
					_slotData =  DataManager.DailyAwardsDatas.GetObject(Day+7);	
				}				
			}
			else if(_slotData.Type == (int)Item_Type.Weapon){
				if(Util.IsHaveWeapon(_slotData.ExtraData)){
					_slotData =  DataManager.DailyAwardsDatas.GetObject(Day+7);
				}				
			}
			else if(_slotData.Type == (int)Item_Type.WeaponFragment){						
				if(Util.IsHaveWeapon( FragmentUtils.GetFragmentBaseID(_slotData.ExtraData)) ) {
					_slotData =  DataManager.DailyAwardsDatas.GetObject(Day+7);
				}
			}
			else if(_slotData.Type == (int)Item_Type.CharacterFragment){
				int frbaseID = FragmentUtils.GetFragmentBaseID(_slotData.ExtraData);
				if(Util.IsHaveHeroOrMech(frbaseID) ) {
					_slotData =  DataManager.DailyAwardsDatas.GetObject(Day+7);
				}
			}
		}
		
		if(_slotData == null)return;
		
		for(int i = 0;i<transform.childCount;i++){
			GameObject go = transform.GetChild(i).gameObject;
			if(go.name.Equals("Get")){
				// The tick shows only inside the controller panel and only for days already
				// claimed this week.
				go.SetActive(!(DailyAwardsUIControler.m_pIns == null) && currDay > Day );
			}
			else if(go.name.Equals("CurrDay")){
				if(DailyAwardsUIControler.m_pIns != null && currDay == Day){
					go.SetActive(true);					
					DailyAwardsUIControler.m_pIns.currSlotData = _slotData;
				}
				else{
					go.SetActive(false);
				}
			}
			else if(go.name.Equals("Count")){
				go.GetComponent<UILabel>().text = "x"+_slotData.Amount;
			}
			else if(go.name.Equals("Text")){
				if(Application.loadedLevelName.Equals("MainMenu")){
					go.GetComponent<UILabel>().text = string.Empty;
				}
				else{
					go.GetComponent<UILabel>().text = string.Format(GlobalText.DailyAwardsTitle,Util.NumToString(Day));
				}
			}
			else if(go.name.Equals("DayItem")){
				DailyAwardsItem dayitem = new DailyAwardsItem(_slotData);
				dayitem.InitUI(go.transform,transform,0);
			}
			else if(go.name.Equals("Name")){
				if(Application.loadedLevelName.Equals("MainMenu")){
					go.GetComponent<UILabel>().text = _slotData.Text;
				}
				else{
					go.GetComponent<UILabel>().text = string.Empty;
				}
				
			}
		}
	}
}
