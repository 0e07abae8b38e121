/*
 * Base dialog: Show activates it and replays its tween, and in the Battle scene saves
 * Time.timeScale and pauses; OnCloseClick and OnOkClick restore it before hiding.
 */
using UnityEngine;

public class DialogBean : MonoBehaviour {

	public float beforeTime = 0.0f;

	public UITweener uiTweener;

	public virtual Transform Show(){
		gameObject.SetActive(true);
		if(uiTweener == null){
			uiTweener = GetComponent<UITweener>();
		}
		if(uiTweener != null){
			// Rewinds so the open animation plays from its start each time.
			uiTweener.ResetToBeginning();
			uiTweener.enabled = true;
		}
		if(Application.loadedLevelName.Equals("Battle")){
			beforeTime = Time.timeScale;
			Time.timeScale = 0;						
		}
		return transform;
	}

	public virtual void OnCloseClick(){
		if(Application.loadedLevelName.Equals("Battle")){
			Time.timeScale = beforeTime;	
		}
		gameObject.SetActive(false);
	}

	public virtual void OnOkClick(){
		if(Application.loadedLevelName.Equals("Battle")){
			Time.timeScale = beforeTime;				
		}
		gameObject.SetActive(false);
	}

}
