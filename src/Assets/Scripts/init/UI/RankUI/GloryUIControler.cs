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
			foreach (GloryData gloryData2 in list)
			{
				if (gloryData2.Target >= RankUIControler.myRank)
				{
					this.CurrGloryID = gloryData2.Id;
					break;
				}
			}
		}
		GloryData @object = DataManager.Glorys.GetObject(this.CurrGloryID);
		if (@object == null)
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
			for (int i = 0; i < this.Glory.childCount; i++)
			{
				Transform child = this.Glory.GetChild(i);
				if (child.name.Equals("1"))
				{
					child.GetComponent<UILabel>().text = "x" + @object.RewardGrenades.ToString();
				}
				else if (child.name.Equals("2"))
				{
					child.GetComponent<UILabel>().text = "x" + @object.RewardMedKit.ToString();
				}
				else if (child.name.Equals("3"))
				{
					child.GetComponent<UILabel>().text = "x" + @object.RewardGold.ToString();
				}
				else if (child.name.Equals("4"))
				{
					child.GetComponent<UILabel>().text = "x" + @object.RewardGems.ToString();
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
		GameRunningData.SaveData("GloryIsRecived", true);
		GloryData @object = DataManager.Glorys.GetObject(this.CurrGloryID);
		if (@object == null)
		{
			this.CurrGloryID = -1;
		}
		else
		{
			CollectInfoManager.RankGlorySuccess(@object.Id.ToString());
			Util.GetItem(Item_Type.Grenade, 0, @object.RewardGrenades, true);
			Util.GetItem(Item_Type.Medical, 0, @object.RewardMedKit, true);
			Util.GetItem(Item_Type.Gold, 0, @object.RewardGold, true);
			Util.GetItem(Item_Type.Gem, 0, @object.RewardGems, true);
			RewardUIControler.m_pIns.RefreshGoldAndGem();
		}
		this.OnEnable();
	}
}
