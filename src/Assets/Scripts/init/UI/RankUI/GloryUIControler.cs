/*
 * Shows a single reward tier picked from the rank, and lets the player claim it once. The chosen
 * glory ID and the claimed flag are persisted under "CurrGloryID" and "GloryIsRecived". The
 * sentinel -2 means no tier has been picked yet, and -1 means none applies. The pick depends on
 * RankUIControler.myRank, so it is only meaningful after the rank screen has computed that value.
 * Claiming grants the rewards and then re-runs OnEnable to redraw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GloryUIControler : MonoBehaviour
{
	public int CurrGloryID;

	private bool GloryIsRecived;

	public UILabel tip;
	public Transform Glory;

	private void OnEnable()
	{
		this.CurrGloryID = GameRunningData.LoadData<int>("CurrGloryID", -2);
		this.GloryIsRecived = GameRunningData.LoadData<bool>("GloryIsRecived", false);
		// First run only: the first Category 2 glory, in table order, whose Target is at or above
		// myRank is chosen. For example, with myRank 15 and targets 10, 20, 50, the one with
		// target 20 is picked.
		if (this.CurrGloryID == -2)
		{
			List<GloryData> list = new List<GloryData>();
			foreach (GloryData gloryData in DataManager.Glorys.Objects)
			{
				if (gloryData.Category == 2)
				{
					list.Add(gloryData);
				}
			}
			this.CurrGloryID = -1;
			foreach (GloryData gloryData in list)
			{
				if (gloryData.Target >= RankUIControler.myRank)
				{
					this.CurrGloryID = gloryData.Id;
					break;
				}
			}
		}
		GloryData currGlory = DataManager.Glorys.GetObject(this.CurrGloryID);
		// A stored ID that no longer exists in the table falls back to -1, which shows the tip
		// text instead of rewards.
		if (currGlory == null)
		{
			this.CurrGloryID = -1;
		}
		if (this.CurrGloryID == -1)
		{
			this.Glory.gameObject.SetActive(false);
			this.tip.gameObject.SetActive(true);
			this.tip.text = GlobalText.GloryTipText;
		}
		else
		{
			this.Glory.gameObject.SetActive(true);
			this.tip.gameObject.SetActive(false);
			// Children are matched by name: 1 to 4 are the grenade, medkit, gold and gem amounts,
			// and Get and ISGet toggle according to the claimed flag.
			for (int i = 0; i < this.Glory.childCount; i++)
			{
				Transform child = this.Glory.GetChild(i);
				if (child.name.Equals("1"))
				{
					child.GetComponent<UILabel>().text = "x" + currGlory.RewardGrenades.ToString();
				}
				else if (child.name.Equals("2"))
				{
					child.GetComponent<UILabel>().text = "x" + currGlory.RewardMedKit.ToString();
				}
				else if (child.name.Equals("3"))
				{
					child.GetComponent<UILabel>().text = "x" + currGlory.RewardGold.ToString();
				}
				else if (child.name.Equals("4"))
				{
					child.GetComponent<UILabel>().text = "x" + currGlory.RewardGems.ToString();
				}
				else if (child.name.Equals("Get"))
				{
					child.gameObject.SetActive(!this.GloryIsRecived);
				}
				else if (child.name.Equals("ISGet"))
				{
					child.gameObject.SetActive(this.GloryIsRecived);
				}
			}
		}
		GameRunningData.SaveData("CurrGloryID", this.CurrGloryID);
	}

	public void OnRicived()
	{
		// The claimed flag is saved before the grant, so the OnEnable call at the end shows the
		// claimed state.
		GameRunningData.SaveData("GloryIsRecived", true);
		GloryData currGlory = DataManager.Glorys.GetObject(this.CurrGloryID);
		if (currGlory == null)
		{
			this.CurrGloryID = -1;
		}
		else
		{
			CollectInfoManager.RankGlorySuccess(currGlory.Id.ToString());
			Util.GetItem(Item_Type.Grenade, 0, currGlory.RewardGrenades, true);
			Util.GetItem(Item_Type.Medical, 0, currGlory.RewardMedKit, true);
			Util.GetItem(Item_Type.Gold, 0, currGlory.RewardGold, true);
			Util.GetItem(Item_Type.Gem, 0, currGlory.RewardGems, true);
			RewardUIControler.m_pIns.RefreshGoldAndGem();
		}
		this.OnEnable();
	}
}
