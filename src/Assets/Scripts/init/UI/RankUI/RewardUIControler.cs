/*
 * Drives the reward screen: a glory tab that lists Category 1 achievements, and a daily tab. Tab
 * changes only set the static RefreshFlag, and Update polls it to restart the InitData coroutine,
 * so any code can request a rebuild by setting the flag. Badge counts on both tab buttons come
 * from RankControler. The screen listens to MainButton group 1 only while it is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RewardUIControler : MonoBehaviour
{
	public static RewardUIControler m_pIns;

	private RewardPanel CurrPanel;

	public UIPanel m_Panel1;

	public UIPanel m_Panel2;

	public UILabel m_Button1Point;

	public UILabel m_Button2Point;

	public Transform UIAchievementGridparent;

	public GameObject DailyEmptyTip;

	public static bool RefreshFlag;

	private List<GloryData> _Glorys;

	private void Awake()
	{
		RewardUIControler.m_pIns = this;
		// Cleared here so a flag left set by an earlier screen does not trigger a rebuild before a
		// tab is chosen.
		RewardUIControler.RefreshFlag = false;
	}

	private void Update()
	{
		if (RewardUIControler.RefreshFlag)
		{
			// Stopping the running coroutine first keeps two rebuilds from adding rows to the same
			// grid.
			base.StopAllCoroutines();
			base.StartCoroutine(this.InitData());
			RewardUIControler.RefreshFlag = false;
		}
	}

	private void OnEnable()
	{
		// Starting from DAILY keeps ShowPanelGLORY from returning early, so each opening lands on
		// the glory tab and requests a rebuild.
		this.CurrPanel = RewardPanel.DAILY;
		this.ShowPanelGLORY();
		this.RefreshPromptSystem();
		MainButton.OnGroupButtonClick += this.OnButtonClick;
	}

	private void OnDisable()
	{
		MainButton.OnGroupButtonClick -= this.OnButtonClick;
	}

	public void OnButtonClick(int Group, int which)
	{
		if (Group != 1)
		{
			return;
		}
		switch (which)
		{
		case 0:
			this.ShowPanelGLORY();
			break;
		case 1:
			this.ShowPanelDAILY();
			break;
		}
	}

	private IEnumerator InitData()
	{
		// Only the glory tab has items to build, so a daily rebuild ends at once.
		if (this.CurrPanel != RewardPanel.GLORY)
		{
			yield break;
		}
		this._Glorys = new List<GloryData>();
		foreach (GloryData gloryData in DataManager.Glorys.Objects)
		{
			if (gloryData.Category == 1)
			{
				this._Glorys.Add(gloryData);
			}
		}
		// Builds two passes: claimable glories (RewardCanGet of 1) come first, then all the
		// others. A shared count spaces them 120 units apart, and each row waits 0.02 seconds.
		this.UIAchievementGridparent.DestroyAllChild();
		int count = 0;
        for (int i = 0; i < this._Glorys.Count; i++)
		{
			if (RankControler.RewardCanGet(this._Glorys[i]) == 1)
			{
				Transform _GloryItem = PoolManager.Instance.BorrowResource(PoolManager.GloryItemFilePath).transform;
				this.UIAchievementGridparent.AttachChild(_GloryItem, true);
				GloryItem ai = _GloryItem.GetComponent<GloryItem>();
				ai.InitData(this._Glorys[i], RewardPanel.GLORY);
				ai.transform.localPosition = new Vector3(0f, -120f * count, 0f);
				count++;
				yield return new WaitForSeconds(0.02f);
			}
		}
		for (int j = 0; j < this._Glorys.Count; j++)
		{
			if (RankControler.RewardCanGet(this._Glorys[j]) != 1)
			{
				Transform _GloryItem2 = PoolManager.Instance.BorrowResource(PoolManager.GloryItemFilePath).transform;
				this.UIAchievementGridparent.AttachChild(_GloryItem2, true);
				GloryItem ai2 = _GloryItem2.GetComponent<GloryItem>();
				ai2.InitData(this._Glorys[j], RewardPanel.GLORY);
				ai2.transform.localPosition = new Vector3(0f, -120f * count, 0f);
				count++;
				yield return new WaitForSeconds(0.02f);
			}
		}
		yield break;
	}

	public void ShowPanelGLORY()
	{
		if (this.CurrPanel == RewardPanel.GLORY)
		{
			return;
		}
		this.HidePanel(RewardPanel.DAILY);
		this.m_Panel1.gameObject.SetActive(true);
		this.CurrPanel = RewardPanel.GLORY;
		RewardUIControler.RefreshFlag = true;
	}

	public void ShowPanelDAILY()
	{
		// The guide for zone 9 is tried on every daily click, even when the tab is already shown;
		// the guide object is hidden again when that zone does not start.
		GuideUIControler.m_pIns.gameObject.SetActive(true);
		if (!GuideUIControler.m_pIns.StartGuideZoneByID(9))
		{
			GuideUIControler.m_pIns.gameObject.SetActive(false);
		}
		if (this.CurrPanel == RewardPanel.DAILY)
		{
			return;
		}
		this.HidePanel(RewardPanel.GLORY);
		this.m_Panel2.gameObject.SetActive(true);
		this.CurrPanel = RewardPanel.DAILY;
		RewardUIControler.RefreshFlag = true;
	}

	private void HidePanel(RewardPanel flag)
	{
		switch (flag)
		{
		case RewardPanel.GLORY:
			this.m_Panel1.gameObject.SetActive(false);
			// Leaving the glory tab also clears its rows, so they are rebuilt on return.
			this.UIAchievementGridparent.DestroyAllChild();
			break;
		case RewardPanel.DAILY:
			this.m_Panel2.gameObject.SetActive(false);
			break;
		}
	}

	public void RefreshGoldAndGem()
	{
		GameUIControler.m_pIns.RefreshGoldAndGem();
		this.RefreshPromptSystem();
	}

	private void RefreshPromptSystem()
	{
		List<GloryData> gloryList = RankControler.GetAllGloryDataShouldShow();
		int gloryCount = gloryList.Count;
		List<DailyData> dailyList = RankControler.GetAllDailyDataShouldShow();
		int dailyCount = dailyList.Count;
		// Each badge is hidden at zero. The daily badge therefore never shows, because its list is
		// always empty.
		this.m_Button1Point.gameObject.SetActive(gloryCount > 0);
		this.m_Button1Point.text = gloryCount.ToString();
		this.m_Button2Point.gameObject.SetActive(dailyCount > 0);
		this.m_Button2Point.text = dailyCount.ToString();
	}
}
