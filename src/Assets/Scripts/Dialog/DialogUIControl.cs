using System;
using System.Collections.Generic;
using UnityEngine;

public class DialogUIControl : MonoBehaviour
{
	private static DialogUIControl m_pIns;

	public Transform OtherTransform;

	private EventDelegate onOkClickEventDelegate;

	private EventDelegate onCloseClickEventDelegate;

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
		Transform transform = this.OtherTransform.Find(other);
		int activeCount = 0;
		for (int i = 0; i < this.OtherTransform.childCount; i++)
		{
			GameObject gameObject = this.OtherTransform.GetChild(i).gameObject;
			if (gameObject.activeSelf)
			{
				activeCount++;
			}
		}
		if (activeCount == 0 && (GiftUIControl.Instance == null || !GiftUIControl.Instance.gameObject.activeSelf))
		{
			DialogUIControl.currMaxDepth = 30;
		}
		DialogUIControl.currMaxDepth++;
		transform.GetComponent<UIPanel>().depth = DialogUIControl.currMaxDepth;
		transform.GetComponent<UIPanel>().sortingOrder = DialogUIControl.currMaxDepth;
		if (other.Equals("Shop"))
		{
			DialogUIControl.currMaxDepth++;
			transform.GetComponent<PaneBuyControler>().UpdateDepth(DialogUIControl.currMaxDepth);
		}
		transform.GetComponent<DialogBean>().Show();
		return transform;
	}

	public Transform ShowTrialNewRole(LevelData _levelData, Action _enterBattleCallback = null, Action _onCloseClockCallBack = null)
	{
		Transform transform = this.Show("TrialNewRole");
		transform.GetComponent<DialogTrialNewRole>().RefreshUI(_levelData, _enterBattleCallback, _onCloseClockCallBack);
		return transform;
	}

	public Transform ShowGuide(string text)
	{
		Transform transform = this.Show("ShowGuide");
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject gameObject = transform.GetChild(i).gameObject;
			if (gameObject.name.Equals("Text"))
			{
				gameObject.GetComponent<UILabel>().text = text;
			}
		}
		return transform;
	}

	public Transform ShowFighting(Action _enterBattleCallback, Action onCloseClickCallBack)
	{
		Transform transform = this.Show("Fighting");
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject gameObject = transform.GetChild(i).gameObject;
			if (gameObject.name.Equals("Ok"))
			{
				List<EventDelegate> onClick = gameObject.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick, delegate
				{
					GameRunningData.Instance.LevelHeroId = GameRunningData.Instance.HeroId;
					int favoriteWeaponID = DataManager.Heroes.GetObject(GameRunningData.Instance.HeroId).FavoriteWeaponID;
					GameRunningData.Instance.Weapons[0].WeaponId = Util.GetCurrMaxID(true, favoriteWeaponID);
					_enterBattleCallback();
				});
			}
			else if (gameObject.name.Equals("BianQiang"))
			{
				List<EventDelegate> onClick2 = gameObject.GetComponent<UIButton>().onClick;
				onClick2.Clear();
				EventDelegate.Add(onClick2, delegate
				{
					transform.GetComponent<DialogBean>().OnCloseClick();
					onCloseClickCallBack();
					GameUIControler.m_pIns.InvokeOpenRandom();
				});
			}
		}
		return transform;
	}

	public Transform ShowBuyFail(string titleText, string Tip1)
	{
		Transform transform = this.Show("Buy_Fail");
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject gameObject = transform.GetChild(i).gameObject;
			if (gameObject.name.Equals("tip1"))
			{
				gameObject.GetComponent<UILabel>().text = Tip1;
			}
			else if (gameObject.name.Equals("Title"))
			{
				gameObject.GetComponent<UILabel>().text = titleText;
			}
		}
		return transform;
	}

	public Transform ShowGetFragment()
	{
		return this.Show("Get_Fragment");
	}

	public Transform ShowSignatureVerify()
	{
		Transform transform = this.Show("SignatureVerify");
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject gameObject = transform.GetChild(i).gameObject;
			if (gameObject.name.Equals("Ok"))
			{
				List<EventDelegate> onClick = gameObject.GetComponent<UIButton>().onClick;
				onClick.Clear();
				EventDelegate.Add(onClick, delegate
				{
					Application.Quit();
				});
			}
		}
		return transform;
	}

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
		Transform transform = DialogUIControl.Instance.Show("weapon");
		for (int i = 0; i < transform.childCount; i++)
		{
			GameObject gameObject = transform.GetChild(i).gameObject;
			if (gameObject.name.Equals("Text"))
			{
				gameObject.GetComponent<UILabel>().text = Tip1;
			}
			else if (gameObject.name.Equals("Title"))
			{
				gameObject.GetComponent<UILabel>().text = titleText;
			}
			else if (gameObject.name.Equals("WeaponName"))
			{
				if (weaponflag)
				{
					gameObject.GetComponent<UILabel>().text = weaponData.Name;
				}
				else
				{
					gameObject.GetComponent<UILabel>().text = heroData.Name;
				}
			}
			else if (gameObject.name.Equals("Ok"))
			{
				List<EventDelegate> onClick = gameObject.GetComponent<UIButton>().onClick;
				onClick.Clear();
				if (onOkClick != null)
				{
					EventDelegate.Add(onClick, onOkClick);
				}
				EventDelegate.Add(onClick, new EventDelegate(transform.GetComponent<DialogBean>(), "OnOkClick"));
			}
			else if (gameObject.name.Equals("Close"))
			{
				List<EventDelegate> onClick2 = gameObject.GetComponent<UIButton>().onClick;
				onClick2.Clear();
				if (onCloseClick != null)
				{
					EventDelegate.Add(onClick2, onCloseClick);
				}
				EventDelegate.Add(onClick2, new EventDelegate(transform.GetComponent<DialogBean>(), "OnCloseClick"));
			}
			else if (gameObject.name.Equals("Root"))
			{
				gameObject.transform.DestroyAllChild();
				if (weaponflag && weaponData.IconPrefab != null)
				{
					GameObject weaponIcon = UnityEngine.Object.Instantiate(weaponData.IconPrefab) as GameObject;
					gameObject.transform.AttachChild(weaponIcon.transform, true);
					UI2DSprite[] sprites = weaponIcon.GetComponentsInChildren<UI2DSprite>();
					for (int j = 0; j < sprites.Length; j++)
					{
						sprites[j].depth += 4;
					}
				}
			}
			else if (gameObject.name.Equals("RootHero"))
			{
				gameObject.transform.DestroyAllChild();
				if (!weaponflag && !string.IsNullOrEmpty(heroData.PrefabHeadPath))
				{
					GameObject heroHead = PoolManager.Instance.BorrowResource(heroData.PrefabHeadPath);
					gameObject.transform.AttachChild(heroHead.transform, true);
					UI2DSprite[] sprites = heroHead.GetComponentsInChildren<UI2DSprite>();
					for (int k = 0; k < sprites.Length; k++)
					{
						sprites[k].depth += 4;
					}
				}
			}
		}
		return transform;
	}

	public void ShowBuyAmmo(WeaponData weaponData)
	{
		Transform transform = this.Show("BuyBullets");
		transform.GetComponent<DialogBuyAmmo>().ShowBuyAmmo(weaponData);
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
		if ((gold <= 0 && gem <= 20) || (gold <= 2000 && gem <= 0))
		{
			if (!GameRunningData.Instance.LuckyGiftIsBuy)
			{
				GiftUIControl.Instance.ShowXINSHOU(_buyCallback);
				return null;
			}
		}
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
		Transform transform = DialogUIControl.Instance.Show("EditName");
		transform.GetComponent<EditNameDialogBean>().__rankname = myname;
		return transform;
	}
}
