/*
 * Radio-style tab button: activating one deactivates every other MainButton under the same parent
 * and swaps the active and inactive sprites' alpha. It then reports its Group and ButtonID through
 * the static OnGroupButtonClick event.
 */
using UnityEngine;

public class MainButton : MonoBehaviour {
	public int ButtonID;
	public UIWidget activeSprite;
	public UIWidget UNactiveSprite;

	public bool startsActive = false;
	public bool mIsActive = false;

	public int Group = 0;
	
    public delegate void EventGroupButton(int Group, int ID);

	public static event EventGroupButton OnGroupButtonClick;
	
	// Use this for initialization
	public virtual void Start () {
		// Starting from the opposite state makes Set see a change, so the sprite alphas are
		// applied at start.
		mIsActive = !startsActive;
		Set(startsActive);
		if (mIsActive && OnGroupButtonClick != null){
			OnGroupButtonClick(Group, ButtonID);
		}
	}
	
	public virtual void OnClick(){
		Set(true);
		OnGroupButtonClick(Group, ButtonID);
	}
	
	void Set(bool state){
		if(mIsActive != state){
			if(state){
	        	// Collects buttons anywhere under the parent; Group plays no part in which ones
	        	// are turned off.
	        	foreach (MainButton main in transform.parent.GetComponentsInChildren<MainButton>())
            	{
					if(main != this){
						main.Set(false);
					}
	            }
			}
			mIsActive = state;
			if(activeSprite != null){activeSprite.alpha = mIsActive ? 1f : 0f;}
			if(UNactiveSprite != null){UNactiveSprite.alpha = mIsActive ? 0f : 1f;}
		}
	}
}
