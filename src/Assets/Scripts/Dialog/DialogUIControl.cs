/*
 * Opens named dialog panels found under OtherTransform, giving each a rising UIPanel depth and
 * sorting order so the newest sits on top, then calls its DialogBean.Show. The specific Show
 * methods call Show, then fill labels and rewire button onClick lists by matching child names.
 * ShowBuyGemsDialog routes a purchase request to the new-player gift, the shop, or a gold or gem
 * buy dialog. Awake must run before any Show call because it sets the instance and the starting
 * depth.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogUIControl : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; Instance returns null before then.
	/// </summary>
	private static DialogUIControl m_pIns;

	public Transform OtherTransform;

	private EventDelegate onOkClickEventDelegate;

	private EventDelegate onCloseClickEventDelegate;

	/// <summary>
	/// Shared depth counter. Dialogs opened one after another get 31, 32 and so on, until it resets
	/// at 30.
	/// </summary>
	public static int currMaxDepth;

	public static DialogUIControl Instance
	{
		get
		{
			return DialogUIControl.m_pIns;
		}
	}

	private void Awake()
	{
		DialogUIControl.m_pIns = this;
		base.gameObject.SetActive(true);
		base.transform.localPosition = Vector3.zero;
		this.OtherTransform.SetChildActive(string.Empty);
		DialogUIControl.currMaxDepth = 30;
	}

	public virtual Transform Show(string other)
	{
		// other must name a child of OtherTransform. Transform.Find returns null otherwise, and
		// the GetComponent calls below would then throw.
		Transform dialog = this.OtherTransform.Find(other);
		// Counted before the new dialog is shown, so the target itself counts only if it was
		// already open.
		int activeCount = 0;
		for (int i = 0; i < this.OtherTransform.childCount; i++)
		{
			GameObject child = this.OtherTransform.GetChild(i).gameObject;
			if (child.activeSelf)
			{
				activeCount++;
			}
		}
		// Resets the stack only when no dialog and no gift UI is visible. Otherwise the new dialog
		// goes one above the last: with one open at 31, the next gets 32.
		if (activeCount == 0 && (GiftUIControl.Instance == null || !GiftUIControl.Instance.gameObject.activeSelf))
		{
			DialogUIControl.currMaxDepth = 30;
		}
		DialogUIControl.currMaxDepth++;
		dialog.GetComponent<UIPanel>().depth = DialogUIControl.currMaxDepth;
		dialog.GetComponent<UIPanel>().sortingOrder = DialogUIControl.currMaxDepth;
		// The shop uses one extra depth step, which PaneBuyControler receives for its own layers.
		if (other.Equals("Shop"))
		{
			DialogUIControl.currMaxDepth++;
			dialog.GetComponent<PaneBuyControler>().UpdateDepth(DialogUIControl.currMaxDepth);
		}
		dialog.GetComponent<DialogBean>().Show();
		return dialog;
	}

	public Transform ShowTrialNewRole(LevelData _levelData, Action _enterBattleCallback = null, Action _onCloseClockCallBack = null)
	{
		Transform transform = this.Show("TrialNewRole");
		transform.GetComponent<DialogTrialNewRole>().RefreshUI(_levelData, _enterBattleCallback, _onCloseClockCallBack);
		return transform;
	}

	public Transform ShowGuide(string text)
	{
		Transform dialog = this.Show("ShowGuide");
		for (int i = 0; i < dialog.childCount; i++)
		{
			GameObject child = dialog.GetChild(i).gameObject;
			if (child.name.Equals("Text"))
			{
				child.GetComponent<UILabel>().text = text;
			}
		}
		return dialog;
	}

	public Transform ShowFighting(Action _enterBattleCallback, Action onCloseClickCallBack)
	{
		Transform dialog = this.Show("Fighting");
		for (int i = 0; i < dialog.childCount; i++)
		{
			GameObject child = dialog.GetChild(i).gameObject;
			if (child.name.Equals("Ok"))
			{
				// Clearing onClick before adding keeps repeated opens from piling up handlers.
				List<EventDelegate> onClick = child.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick, delegate
				{
					GameRunningData.Instance.LevelHeroId = GameRunningData.Instance.HeroId;
					int favoriteWeaponID = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
					// Slot 0 is overwritten with an ID derived from the selected hero's favorite
					// weapon before the battle callback runs.
					GameRunningData.Instance.Weapons[0].WeaponId = Util.GetCurrMaxID(true, favoriteWeaponID);
					_enterBattleCallback();
				});
			}
			else if (child.name.Equals("BianQiang"))
			{
				List<EventDelegate> onClick2 = child.GetComponent<UIButton>().onClick;
				onClick2.Clear();
				EventDelegate.Add(onClick2, delegate
				{
					// Closes this dialog before running the caller's callback and opening the
					// random panel.
					dialog.GetComponent<DialogBean>().OnCloseClick();
					onCloseClickCallBack();
					GameUIControler.m_pIns.InvokeOpenRandom();
				});
			}
		}
		return dialog;
	}

	public Transform ShowBuyFail(string titleText, string Tip1)
	{
		Transform dialog = this.Show("Buy_Fail");
		for (int i = 0; i < dialog.childCount; i++)
		{
			GameObject child = dialog.GetChild(i).gameObject;
			if (child.name.Equals("tip1"))
			{
				child.GetComponent<UILabel>().text = Tip1;
			}
			else if (child.name.Equals("Title"))
			{
				child.GetComponent<UILabel>().text = titleText;
			}
		}
		return dialog;
	}

	public Transform ShowGetFragment()
	{
		return this.Show("Get_Fragment");
	}

	public Transform ShowSignatureVerify()
	{
		Transform dialog = this.Show("SignatureVerify");
		for (int i = 0; i < dialog.childCount; i++)
		{
			GameObject child = dialog.GetChild(i).gameObject;
			if (child.name.Equals("Ok"))
			{
				List<EventDelegate> onClick = child.GetComponent<UIButton>().onClick;
				onClick.Clear();
				// Confirming this dialog quits the application.
				EventDelegate.Add(onClick, delegate
				{
					Application.Quit();
				});
			}
		}
		return dialog;
	}

	/// <summary>
	/// weaponflag decides whether weaponID is looked up as a weapon or a hero. The other data stays
	/// null, and each branch below checks weaponflag before using it.
	/// </summary>
	public Transform ShowWeaponDialog(string titleText, string Tip1, int weaponID, EventDelegate onOkClick = null, EventDelegate onCloseClick = null, bool weaponflag = true)
	{
		WeaponData weaponData = null;
		HeroData heroData = null;
		if (weaponflag)
		{
			weaponData = DataManager.Weapons.GetObject(weaponID);
		}
		else
		{
			heroData = DataManager.Heroes.GetObject(weaponID);
		}
		Transform dialog = DialogUIControl.Instance.Show("weapon");
		for (int i = 0; i < dialog.childCount; i++)
		{
			GameObject child = dialog.GetChild(i).gameObject;
			if (child.name.Equals("Text"))
			{
				child.GetComponent<UILabel>().text = Tip1;
			}
			else if (child.name.Equals("Title"))
			{
				child.GetComponent<UILabel>().text = titleText;
			}
			else if (child.name.Equals("WeaponName"))
			{
				if (weaponflag)
				{
					child.GetComponent<UILabel>().text = weaponData.Name;
				}
				else
				{
					child.GetComponent<UILabel>().text = heroData.Name;
				}
			}
			else if (child.name.Equals("Ok"))
			{
				List<EventDelegate> onClick = child.GetComponent<UIButton>().onClick;
				onClick.Clear();
				if (onOkClick != null)
				{
					// The caller's delegate is added first, so it sits ahead of the dialog's own
					// OnOkClick in the list.
					EventDelegate.Add(onClick, onOkClick);
				}
				EventDelegate.Add(onClick, new EventDelegate(dialog.GetComponent<DialogBean>(), "OnOkClick"));
			}
			else if (child.name.Equals("Close"))
			{
				List<EventDelegate> onClick2 = child.GetComponent<UIButton>().onClick;
				onClick2.Clear();
				if (onCloseClick != null)
				{
					EventDelegate.Add(onClick2, onCloseClick);
				}
				EventDelegate.Add(onClick2, new EventDelegate(dialog.GetComponent<DialogBean>(), "OnCloseClick"));
			}
			else if (child.name.Equals("Root"))
			{
				// The icon root is emptied on every open so reopening does not stack icons.
				child.transform.DestroyAllChild();
				if (weaponflag && weaponData.IconPrefab != null)
				{
					GameObject weaponIcon = UnityEngine.Object.Instantiate(weaponData.IconPrefab) as GameObject;
					child.transform.AttachChild(weaponIcon.transform, true);
					UI2DSprite[] sprites = weaponIcon.GetComponentsInChildren<UI2DSprite>();
					for (int j = 0; j < sprites.Length; j++)
					{
						// Raises each sprite's depth by 4 over its prefab value.
						sprites[j].depth += 4;
					}
				}
			}
			else if (child.name.Equals("RootHero"))
			{
				child.transform.DestroyAllChild();
				if (!weaponflag && !string.IsNullOrEmpty(heroData.PrefabHeadPath))
				{
					// Hero heads come from the pool, while weapon icons are instantiated directly.
					GameObject heroHead = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath);
					child.transform.AttachChild(heroHead.transform, true);
					UI2DSprite[] sprites = heroHead.GetComponentsInChildren<UI2DSprite>();
					for (int k = 0; k < sprites.Length; k++)
					{
						sprites[k].depth += 4;
					}
				}
			}
		}
		return dialog;
	}

	public void ShowBuyAmmo(WeaponData weaponData)
	{
		Transform dialog = this.Show("BuyBullets");
		dialog.GetComponent<DialogBuyAmmo>().ShowBuyAmmo(weaponData);
	}

	public Transform ShowMech()
	{
		return this.Show("Mech");
	}

	public Transform ShowGuiZe()
	{
		return this.Show("ShowGuiZe");
	}

	public Transform ShowBuyGemsDialogNoXINSHOU(bool showDialog, int gold, int gem, bool constFlag, bool show360, Action _buyCallback = null)
	{
		BuyData buyDataByGoldOrGem = Util.GetBuyDataByGoldOrGem(gold, gem, constFlag);
		Transform transform = null;
		// BuyData decides the dialog: a positive Gold opens BuyGold, anything else opens BuyGem.
		if (buyDataByGoldOrGem.Gold > 0)
		{
			transform = this.Show("BuyGold");
		}
		else
		{
			transform = this.Show("BuyGem");
		}
		transform.GetComponent<DialogUIBuyControl>().ShowBuyGemsDialogNoXINSHOU(show360, showDialog, buyDataByGoldOrGem, _buyCallback);
		return transform;
	}

	public Transform ShowBuyGemsDialog(bool showDialog, int gold, int gem, Action _buyCallback = null)
	{
		// Small requests (no gold and at most 20 gems, or at most 2000 gold and no gems) show the
		// new-player gift while it is unbought and return null. A request of 0 gold and 15 gems
		// takes this path, so callers must accept null.
		if ((gold <= 0 && gem <= 20) || (gold <= 2000 && gem <= 0))
		{
			if (!GameRunningData.Instance.LuckyGiftIsBuy)
			{
				GiftUIControl.Instance.ShowXINSHOU(_buyCallback);
				return null;
			}
		}
		// For mobile type 100, Level and Battle scenes open the shop instead and return null;
		// other scenes fall through to the buy dialog.
		if (PGIAPManager.sharedInstance.MobileType == 100)
		{
			if (Application.loadedLevelName.Equals("Level"))
			{
				if (GameUIControler.m_pIns != null)
				{
					GameUIControler.m_pIns.m_ShopUIControler.InvokeOpenShopBuy();
					GameUIControler.m_pIns.m_QuestUIControler.gameObject.SetActive(false);
					GameUIControler.m_pIns.m_QuestTJLUIControler.gameObject.SetActive(false);
				}
				return null;
			}
			if (Application.loadedLevelName.Equals("Battle"))
			{
				DialogUIControl.Instance.Show("Shop");
				return null;
			}
		}
		return this.ShowBuyGemsDialogNoXINSHOU(showDialog, gold, gem, false, false, _buyCallback);
	}

	public Transform ShowEditName(UILabel myname)
	{
		Transform dialog = DialogUIControl.Instance.Show("EditName");
		// Hands over the label so EditNameDialogBean can update it when the name is confirmed.
		dialog.GetComponent<EditNameDialogBean>().__rankname = myname;
		return dialog;
	}
}
