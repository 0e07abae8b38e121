/*
 * Currency purchase dialog. ShowBuyGemsDialogNoXINSHOU fills it for a gold pack when the pack has
 * gold, or else for a gem pack, and binds OK to the in-app purchase; with showDialog false it
 * starts the purchase at once and parks the dialog off screen. The store id is the pack id plus 10
 * in 360 mode. CallbackBuySuccess subtracts that again, grants the pack's gems and gold plus the
 * 360 extras, closes, runs the caller's callback and refreshes whichever currency displays exist.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogUIBuyControl : DialogBean {
	
	
	private BuyData _buydata;
	private System.Action buyCallback;
	/// <summary>
	/// Set on each call and read when the purchase result returns, so it must not change between a
	/// purchase and its callback.
	/// </summary>
	private bool is360;
	
	public Transform ShowBuyGemsDialogNoXINSHOU(bool show360,bool showDialog,BuyData _buydata, System.Action _buyCallback = null){
		is360 = show360;
		buyCallback = _buyCallback;
		if(showDialog){
			// Brings the dialog back from where a close or OnCloseClick2 moved it.
			transform.localPosition = Vector3.zero;
			if(_buydata.Gold > 0){
				for(int i = 0 ; i < transform.childCount ; i ++){					
					GameObject child = transform.GetChild(i).gameObject;
					if(child.name.Equals("Label")){
						child.GetComponent<UILabel>().color = GlobalText.TipColor;
						child.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Golds,_buydata.Price,_buydata.Gold);
					}
					else if(child.name.Equals("Title")){
						child.GetComponent<UILabel>().text = GlobalText.DialogTitleTip;
					}
					else if(child.name.Equals("Count")){
						child.GetComponent<UILabel>().text = "x" +_buydata.Gold;
					}
					else if(child.name.Equals("Ok")){
						child.GetComponentInChildren<UILabel>().text = GlobalText.GouMaiQueding ;
						
						List<EventDelegate> eventDelegates = child.GetComponent<UIButton>().onClick;
						eventDelegates.Clear();
						EventDelegate.Add(eventDelegates,delegate() {
							
							// E.g. pack id 3 is bought as store item 13 in 360 mode, and as 3
							// otherwise.
							PGIAPManager.sharedInstance.BuyItemTrigger(_buydata.Id + (is360 ? 10 : 0),new EventResultWithPayItem(CallbackBuySuccess),new EventResultWithPayItem(CallbackBuyFailed));
							
						});
					}
				}
				return transform;
			}
			else{
				for(int i = 0 ; i < transform.childCount ; i ++){					
					GameObject child = transform.GetChild(i).gameObject;
					if(child.name.Equals("Label")){
						child.GetComponent<UILabel>().color = GlobalText.TipColor;
						child.GetComponent<UILabel>().text = string.Format(GlobalText.Not_Enough_Gems,_buydata.Price,_buydata.Gem);
					}
					else if(child.name.Equals("Title")){
						child.GetComponent<UILabel>().text = GlobalText.DialogTitleTip;
					}
					else if(child.name.Equals("Count")){
						child.GetComponent<UILabel>().text = "x" +_buydata.Gem;
					}
					else if(child.name.Equals("Ok")){
						child.GetComponentInChildren<UILabel>().text = GlobalText.GouMaiQueding ;
						
						List<EventDelegate> eventDelegates = child.GetComponent<UIButton>().onClick;
						eventDelegates.Clear();
						EventDelegate.Add(eventDelegates,delegate() {		
							
							PGIAPManager.sharedInstance.BuyItemTrigger(_buydata.Id + (is360 ? 10 : 0),new EventResultWithPayItem(CallbackBuySuccess),new EventResultWithPayItem(CallbackBuyFailed));
							
						});					
					}
					else if(child.name.Equals("Gem")){
						child.gameObject.SetActive(true);
					}					
				}
				return transform;
			}
		}
		else{
			PGIAPManager.sharedInstance.BuyItemTrigger(_buydata.Id + (is360 ? 10 : 0),new EventResultWithPayItem(CallbackBuySuccess),new EventResultWithPayItem(CallbackBuyFailed));
			// Only moves the dialog off screen; it stays active and the time scale is untouched.
			OnCloseClick2();
			return null;
		}
	}
	
	
	public override void OnCloseClick(){		
		// Moved off the origin before the base close hides it; ShowBuyGemsDialogNoXINSHOU puts it
		// back at zero.
		transform.localPosition = Vector3.one;
        base.OnCloseClick();
	}
	
	public override void OnOkClick(){	
		transform.localPosition = Vector3.one;	
        base.OnOkClick();
	}
	
	public void OnCloseClick2(){		
		transform.localPosition = new Vector3(1000000f,0f,0f);
	}
	
	private void CallbackBuySuccess(BuyData _item){
		// Maps the store item back to its pack; a null result grants nothing but still closes and
		// runs the callback.
		BuyData buydata = DataManager.GetBuyDataByID(_item.Id - (is360 ? 10 : 0));
		if(buydata != null){
			if(is360){
				Util.GetItem(Item_Type.Gem , 0 ,buydata.Gem + buydata.Gem360More);				
				Util.GetItem(Item_Type.Gold , 0 ,buydata.Gold + buydata.Gold360More);
			}
			else{
				Util.GetItem(Item_Type.Gem , 0 ,buydata.Gem);
				Util.GetItem(Item_Type.Gold , 0 ,buydata.Gold);
			}
		}
		
		Debug.Log("CallbackBuySuccess:" + _item.ToString());
		
		OnCloseClick();
		
		if(buyCallback != null){
			buyCallback.Invoke();	
		}
		if(ShopUIControler.m_pIns != null){
			ShopUIControler.m_pIns.RefreshGoldAndGem();	
		}
		if(GameUIControler.m_pIns != null){
			GameUIControler.m_pIns.RefreshGoldAndGem();	
		}
		if(BattleScene.Instance != null){
			// Zero amounts, since the grants already happened through Util.GetItem above.
			BattleScene.Instance.AddGoldAndGem(0,0);
		}
	}
	
	private void CallbackBuyFailed(BuyData _item){
		DialogUIControl.Instance.ShowBuyFail(GlobalText.Purchase_Fail,GlobalText.Please_Try_Again);
	}
}
