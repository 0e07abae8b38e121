/*
 * Dialog offering a limited trial of a level's trial hero. RefreshUI fills named children: a
 * pooled hero model posed with its favorite weapon on the dialog sorting layer, the weapon icon
 * and name, an OK button bound to OnOkClick, and the remaining trial count from the saved
 * per-level map. OnOkClick spends one use, saves the map, sets the level hero and first weapon and
 * runs the enter-battle callback. With no uses left it opens the trial purchase gift instead, and
 * either outcome of that closes the dialog.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogTrialNewRole : DialogBean {
	
	private System.Action enterBattleCallback;
	
	private System.Action onCloseClockCallBack;
	
	private LevelData levelData;
	
	/// <summary>
	/// Trials already used on this level, set from the saved map by the Count child; it is 0 when
	/// the level has no entry.
	/// </summary>
	private int count;
	
	private Dictionary<int,int> levelTiralRoleCount;
	
	public void RefreshUI(LevelData _levelData,System.Action _enterBattleCallback = null , System.Action _onCloseClockCallBack = null){
		enterBattleCallback = _enterBattleCallback;
		onCloseClockCallBack = _onCloseClockCallBack;
		levelData = _levelData;
		
		HeroData hero = DataManager.Heroes.GetObject(_levelData.TrialRoleId);
		WeaponData weapon = DataManager.Weapons.GetObject(hero.FavoriteWeaponID);
		for(int i = 0 ; i < transform.childCount ; i++){
			GameObject go = transform.GetChild(i).gameObject;
			if(go.name.Equals("Hero")){
				Transform slotTrans = go.transform.FindChild("Root");
            	slotTrans.DestroyAllChild();
				
				
            	Transform roleTrans = PoolManager.Instance.BorrowResource(hero.PrefabPath).transform;                
            	slotTrans.AttachChild(roleTrans);

            	Hero _hero = roleTrans.GetComponent<Hero>();
            	_hero.ignoreUpdate = true;
            	// Only the first of four weapon slots is filled, and weaponIndex 0 points at it.
            	_hero.weapons = new BattleWeapon[]{
					new BattleWeapon{
						WeaponId = hero.FavoriteWeaponID,
						Ammo = 100,
						AmmoBox = 2
					},
					null,
					null,
					null
				};
				_hero.weaponIndex = 0;
            	_hero.UpdateWeapon(null,false);
            
            	if(DialogUIControl.Instance != null){
            		// Bumps the shared dialog depth so this model sorts above earlier dialogs;
            		// without DialogUIControl it sorts one above this panel.
            		DialogUIControl.currMaxDepth ++;
            	}
            	foreach(SpriteRenderer spriteRender in roleTrans.GetComponentsInChildren<SpriteRenderer>()){
            		spriteRender.sortingLayerName = "DialogUI";
            		if(DialogUIControl.Instance != null){
						    spriteRender.sortingOrder = DialogUIControl.currMaxDepth;
            		}
					else{
						spriteRender.sortingOrder = GetComponent<UIPanel>().sortingOrder + 1;
					}
					
					if(spriteRender.gameObject.name.Equals("Shadow")){
						spriteRender.gameObject.SetActive(false);
					}	
            	}
            
				Animator animator = roleTrans.GetComponentInChildren<Animator>();
				
				animator.speed = 1.0f;
				
            	animator.SetInteger("weaponType",DataManager.Weapons.GetObject(hero.FavoriteWeaponID).AnimType);
            
				BoxCollider2D boxcoll = roleTrans.GetComponent<BoxCollider2D>();
				
				
				if(boxcoll != null){
					boxcoll.enabled = false;
				}
            
				
			}
			else if(go.name.Equals("Weapon")){
				Transform slotTrans = go.transform.FindChild("Root");
            	slotTrans.DestroyAllChild();
				
				Transform tempWeapon_Tra = (Instantiate(weapon.IconPrefab) as GameObject).transform;
				slotTrans.AttachChild(tempWeapon_Tra);
				
				foreach(UI2DSprite g in tempWeapon_Tra.GetComponentsInChildren<UI2DSprite>())
				{						
					g.depth += 4;						
				}									
			}
			else if(go.name.Equals("WeaponName")){
				go.GetComponent<UILabel>().text = weapon.Name;
			}
			else if(go.name.Equals("Ok")){				
				string okName = "试用";
				string money = null;
				if(go.GetComponent<IOSBuyButton>() != null){
					go.GetComponent<IOSBuyButton>().Show(money,okName);	
				}
				
				List<EventDelegate> eventDelegates = go.GetComponent<UIButton>().onClick;
				// Clears earlier handlers so repeated RefreshUI calls do not stack OnOkClick.
				eventDelegates.Clear();
				EventDelegate.Add(eventDelegates,delegate() {
					OnOkClick();
				});
			}
			else if(go.name.Equals("Count")){
				levelTiralRoleCount = GameRunningData.Load<Dictionary<int,int>>("LevelTiralRoleCount",null) as Dictionary<int, int>;
				if(levelTiralRoleCount == null){
					levelTiralRoleCount = new Dictionary<int, int>();
				}
				levelTiralRoleCount.TryGetValue(levelData.Id,out count);
				// Remaining uses; e.g. TrialRoleCount 3 with 1 used shows 2.
				go.GetComponent<UILabel>().text = "试用次数：" + (levelData.TrialRoleCount - count).ToString();
			}
		}
	}
	
	public override void OnCloseClick(){
		// The base close restores the time scale and hides the dialog before the callback runs.
		base.OnCloseClick();
		if(onCloseClockCallBack != null){
			onCloseClockCallBack.Invoke();
		}
	}
	
	public override void OnOkClick(){
		// Needs RefreshUI to have run with a Count child, which sets count and the map written
		// below.
		if(count < levelData.TrialRoleCount){
			base.OnOkClick();
			count ++;
			levelTiralRoleCount[levelData.Id] = count;
			GameRunningData.Save<Dictionary<int,int>>("LevelTiralRoleCount",levelTiralRoleCount);
			HeroData hero = DataManager.Heroes.GetObject(levelData.TrialRoleId);
			GameRunningData.Instance.LevelHeroId = hero.Id;
			// The trial hero's favorite weapon goes into slot 0, passed through Util.GetCurrMaxID.
			GameRunningData.Instance.Weapons[0].WeaponId = Util.GetCurrMaxID(true,hero.FavoriteWeaponID);
			if(enterBattleCallback != null){
				enterBattleCallback.Invoke();
			}
		}
		else{
			// Out of uses: shows gift 15, and either outcome closes this dialog and runs its close
			// callback.
			GiftUIControl.Instance.ShowBuyTrialRole(DataManager.GiftDatas.GetObject(15),delegate() {
				OnCloseClick();
			},delegate() {
				OnCloseClick();
			});
		}
		
	}
}
