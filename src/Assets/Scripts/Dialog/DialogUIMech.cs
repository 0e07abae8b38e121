/*
 * Offers to call in the battle's current mech for gems. Start shows the mech's head and name. Show
 * prices the offer from how many mechs have been used. OnOkClick either charges and triggers the
 * mech control, or opens the gem purchase flow when gems are short.
 */
using System;
using UnityEngine;

public class DialogUIMech : DialogBean
{
	public Transform mechRoot;

	public UILabel costGem;

	public UILabel mechName;

	/// <summary>
	/// Gem price for each use, indexed by mechCount - 1 in Show.
	/// </summary>
	private int[] costGemPrice = new int[]
	{
		20,
		30,
		50
	};

	private int costGemNum = 10;

	private void Start()
	{
		this.mechRoot.DestroyAllChild();
		GameObject headPrefab = BattleUIController.Instance.mechControl.mechData.HeadPrefab;
		Transform transform = (UnityEngine.Object.Instantiate(headPrefab) as GameObject).transform;
		this.mechRoot.AttachChild(transform, true);
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		// Fixed depth of 7 for the head sprite.
		transform.GetComponent<UI2DSprite>().depth = 7;
		this.costGemNum = this.costGemPrice[0];
		this.costGem.text = this.costGemNum.ToString();
		this.mechName.text = BattleUIController.Instance.mechControl.mechData.Name;
	}

	public override Transform Show()
	{
		Transform result = base.Show();
		int num = BattleUIController.Instance.mechControl.mechCount - 1;
		// mechCount 1 costs 20, 2 costs 30, and 3 or more costs 50.
		num = ((num >= 3) ? 2 : num);
		this.costGemNum = this.costGemPrice[num];
		this.costGem.text = this.costGemNum.ToString();
		return result;
	}

	public override void OnOkClick()
	{
		if (Util.CanBuy(0, this.costGemNum))
		{
			this.MechSuccess();
			base.OnCloseClick();
		}
		else
		{
			DialogUIControl.Instance.ShowBuyGemsDialog(true, 0, this.costGemNum, null);
		}
	}

	private void MechSuccess()
	{
		// A negative gem amount deducts the price. mechTime is set to 1 before Click triggers the
		// mech.
		BattleScene.Instance.AddGoldAndGem(0, -this.costGemNum);
		BattleUIController.Instance.mechControl.mechTime = 1;
		BattleUIController.Instance.mechControl.Click();
		MechData mechData = BattleUIController.Instance.mechControl.mechData;
		CollectInfoManager.UseMech(new string[]
		{
			mechData.Name,
			mechData.Id.ToString()
		});
	}
}
