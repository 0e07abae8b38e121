/*
 * One-time code redemption panel. An empty saved "ExchangeUI" value means no code has been
 * redeemed yet, and any other value shows the success view. A correct code draws one weighted
 * random reward from the slot rows with Id 100, then saves the redeemed state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExchangeUIControler : MonoBehaviour
{
	public static ExchangeUIControler m_pIns;

	public UILabel key;

	public GameObject Exchange;

	public GameObject Success;

	private int SlotID = 100;

	private void Awake()
	{
		ExchangeUIControler.m_pIns = this;
	}

	public void OpenExchangeUI()
	{
		this.Show(true);
	}

	public void Show(bool show)
	{
		base.gameObject.SetActive(show);
		if (show)
		{
			if (GameRunningData.LoadData("ExchangeUI", string.Empty).Equals(string.Empty))
			{
				this.Exchange.SetActive(true);
				this.Success.SetActive(false);
				this.key.text = string.Empty;
				base.GetComponentInChildren<UIInput>().value = string.Empty;
			}
			else
			{
				this.ShowSuccess();
			}
		}
	}

	public void OnReceiveClick()
	{
		if (GameRunningData.LoadData("ExchangeUI", string.Empty).Equals(string.Empty))
		{
			// The label text is upper-cased, so the fixed code matches case-insensitively.
			if (!string.IsNullOrEmpty(this.key.text) && this.key.text.ToUpper().Equals("HJLSJSFX"))
			{
				List<SlotData> list = new List<SlotData>();
				foreach (SlotData current in DataManager.SlotDatas.Objects)
				{
					if (current.Id == this.SlotID)
					{
						list.Add(current);
					}
				}
				// Weighted roll: for probabilities 1 and 3 (sum 4), a roll of 2.5 passes
				// cumulative 1, stops at 4, and picks the second row.
				float num = 0f;
				foreach (SlotData current2 in list)
				{
					num += current2.Probability;
				}
				// Returns before saving, so the code can be entered again.
				if (num <= 0f)
				{
					Debug.LogError("Probability Sum is 0!");
					return;
				}
				float num2 = UnityEngine.Random.value * num;
				float num3 = 0f;
				SlotData slotData = null;
				foreach (SlotData current3 in list)
				{
					num3 += current3.Probability;
					if (num2 < num3)
					{
						slotData = current3;
						break;
					}
				}
				if (slotData != null)
				{
					Util.GetItem((Item_Type)slotData.Type, slotData.ExtraData, slotData.Amount, true);
					if (GameUIControler.m_pIns != null)
					{
						GameUIControler.m_pIns.RefreshGoldAndGem();
					}
					AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f);
				}
				CollectInfoManager.OrdinaryEvent("ExchangeCode", true);
				// Saved even when no reward was drawn, so later attempts only show success.
				GameRunningData.SaveData("ExchangeUI", "Receive");
				this.ShowSuccess();
			}
			else
			{
				SimpleDialog.Instance.ShowTips(GlobalText.DuiHuanError);
			}
		}
		else
		{
			this.ShowSuccess();
		}
	}

	public void OnClose()
	{
		this.Show(false);
	}

	public void ShowSuccess()
	{
		this.Exchange.SetActive(false);
		this.Success.SetActive(true);
	}
}
