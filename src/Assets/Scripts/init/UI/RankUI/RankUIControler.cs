/*
 * Builds a simulated leaderboard that mixes 20 persisted rivals with the player's total fighting
 * score. It also publishes the player's rank and score as statics, which the glory and reward code
 * read. Rivals are stored under "RankList20" and grow by a random amount once each time the
 * "RankRefresh" flag is set. The player's position then comes from a count of stronger rivals, or,
 * beyond the top 20, from a piecewise-linear score-to-rank curve. GetFightingByRank inverts that
 * curve to invent scores for the rows around the player. Rows are spawned one by one in a
 * coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RankUIControler : MonoBehaviour
{
	public static RankUIControler m_pIns;

	public string WarZone;

	public UILabel m_WarZone;

	public UILabel buttonText;

	public List<RankBean> RankList20;

	public List<RankBean> ShowRankList;

	public Transform RankGridparent;

	public GameObject m_RewardRoot;

	public GameObject m_RankRoot;

	public UILabel m_MyRank;

	public UILabel m_MyFighting;

	public GameObject m_Slidebar;

	private bool isRank;

	public static int myRank;

	public static int myFighting;

	private void Awake()
	{
		RankUIControler.m_pIns = this;
		// The object starts hidden, so Start runs on first activation, and the static rank and
		// score reset to 0 until RefreshRank sets them.
		base.gameObject.SetActive(false);
		RankUIControler.myRank = 0;
		RankUIControler.myFighting = 0;
	}

	private void Start()
	{
		this.WarZone = GameRunningData.LoadData<string>("WarZone", string.Empty);
		if (string.IsNullOrEmpty(this.WarZone))
		{
			List<PlayerNameData> list = new List<PlayerNameData>();
			foreach (PlayerNameData playerNameData in DataManager.PlayerNames.Objects)
			{
				if (playerNameData.Type == 3)
				{
					list.Add(playerNameData);
				}
			}
			// The zone label is generated once from a random Type 3 name and a number from 1 to 9
			// (Random.Range(0,9)+1), and then persisted.
			this.WarZone = string.Format(GlobalText.warzoneFormat, list[UnityEngine.Random.Range(0, list.Count)].Name, Util.NumToString(UnityEngine.Random.Range(0, 9) + 1));
			GameRunningData.SaveData<string>("WarZone", this.WarZone);
		}
		this.m_WarZone.text = this.WarZone;
	}

	private void OnEnable()
	{
		// Forcing false makes OpenRank switch to the leaderboard view each time the panel opens.
		this.isRank = false;
		this.OpenRank();
		UIPanel panel = this.RankGridparent.parent.GetComponent<UIPanel>();
		if (panel != null)
		{
			SpringPanel.Begin(panel.cachedGameObject, new Vector3(28f, 56f, 0f), 13f);
		}
		this.RefreshRank();
	}

	public void OpenRank()
	{
		// Toggles between the reward view and the leaderboard; the button text names the view the
		// next click will open.
		if (this.isRank)
		{
			this.m_RewardRoot.SetActive(true);
			this.m_RankRoot.SetActive(false);
			this.buttonText.text = "我的排行";
			this.isRank = false;
		}
		else
		{
			this.m_RewardRoot.SetActive(false);
			this.m_RankRoot.SetActive(true);
			this.buttonText.text = "领取奖励";
			this.isRank = true;
		}
		this.m_Slidebar.SetActive(true);
	}

	private void RefreshRank()
	{
		List<PlayerNameData> otherNamePool = new List<PlayerNameData>();
		List<PlayerNameData> otherNames = new List<PlayerNameData>();
		List<PlayerNameData> topNamePool = new List<PlayerNameData>();
		List<PlayerNameData> topNames = new List<PlayerNameData>();
		foreach (PlayerNameData playerNameData in DataManager.PlayerNames.Objects)
		{
			if (playerNameData.Type == 1)
			{
				otherNamePool.Add(playerNameData);
			}
			else if (playerNameData.Type == 2)
			{
				topNamePool.Add(playerNameData);
			}
		}
		// Draws 21 distinct names from each pool, so each pool needs at least 21 entries for the
		// retry loops to end. Indexes 0..10 of otherNames serve the rows around the player, and
		// 11..20 serve the bottom rows.
		for (int i = 0; i < 21; i++)
		{
			PlayerNameData item = otherNamePool[UnityEngine.Random.Range(0, otherNamePool.Count)];
			while (otherNames.Contains(item))
			{
				item = otherNamePool[UnityEngine.Random.Range(0, otherNamePool.Count)];
			}
			otherNames.Add(item);
		}
		for (int j = 0; j < 21; j++)
		{
			PlayerNameData item2 = topNamePool[UnityEngine.Random.Range(0, topNamePool.Count)];
			while (topNames.Contains(item2))
			{
				item2 = topNamePool[UnityEngine.Random.Range(0, topNamePool.Count)];
			}
			topNames.Add(item2);
		}
		this.RankList20 = GameRunningData.Load<List<RankBean>>("RankList20", null);
		if (this.RankList20 == null)
		{
			this.RankList20 = new List<RankBean>();
			for (int k = 0; k < 20; k++)
			{
				this.RankList20.Add(new RankBean(topNames[k].Name, this.GetFightingByRank(k + 1)));
			}
			GameRunningData.Save<List<RankBean>>("RankList20", this.RankList20);
		}
		if (GameRunningData.LoadData<bool>("RankRefresh", true))
		{
			for (int l = 0; l < this.RankList20.Count; l++)
			{
				int rivalFighting = this.RankList20[l]._fighting;
				// Weaker rivals grow faster: under 100000 they gain 3000..7999, under 130000 they
				// gain 100..999, and otherwise 0..99.
				if (rivalFighting < 100000)
				{
					rivalFighting += UnityEngine.Random.Range(3000, 8000);
				}
				else if (rivalFighting < 130000)
				{
					rivalFighting += UnityEngine.Random.Range(100, 1000);
				}
				else
				{
					rivalFighting += UnityEngine.Random.Range(0, 100);
				}
				this.RankList20[l]._fighting = rivalFighting;
			}
			GameRunningData.Save<List<RankBean>>("RankList20", this.RankList20);
			GameRunningData.SaveData<bool>("RankRefresh", false);
		}
		else if (RankUIControler.myFighting == FightingControler.GetAllFighting() && this.RankGridparent.childCount == this.ShowRankList.Count)
		{
			return;
		}
		RankUIControler.myRank = 1;
		RankUIControler.myFighting = FightingControler.GetAllFighting();
		// Rank is 1 plus the number of rivals with a strictly higher score, so a tie ranks the
		// player ahead.
		for (int m = 0; m < this.RankList20.Count; m++)
		{
			if (this.RankList20[m]._fighting > RankUIControler.myFighting)
			{
				RankUIControler.myRank++;
			}
		}
		if (RankUIControler.myRank <= 20)
		{
			// The player's row is added in memory only; the saved list holds rivals alone.
			this.RankList20.Add(new RankBean("我", RankUIControler.myFighting));
		}
		// Sorts by descending score.
		this.RankList20.Sort((RankBean w1, RankBean w2) => w2._fighting - w1._fighting);
		this.RankGridparent.DestroyAllChild();
		this.ShowRankList = new List<RankBean>();
		int fighting = 0;
		if (RankUIControler.myRank <= 20)
		{
			// In the top 20, the 21-entry list supplies 20 rows, followed by a gap row at rank 22.
			for (int n = 0; n < 20; n++)
			{
				fighting = this.RankList20[n]._fighting;
				this.ShowRankList.Add(new RankBean(n + 1, this.RankList20[n]._name, fighting));
			}
			this.ShowRankList.Add(new RankBean(22, "...", fighting - 1));
		}
		else
		{
			for (int n = 0; n < 10; n++)
			{
				fighting = this.RankList20[n]._fighting;
				this.ShowRankList.Add(new RankBean(n + 1, this.RankList20[n]._name, fighting));
			}
			this.ShowRankList.Add(new RankBean(22, "...", fighting - 1));
			// Outside the top 20, the curve rank is used when it is worse than the count-based
			// rank. Rows from rank-5 to rank+5 come from rivals when they are 20 or better, and
			// otherwise from curve scores and otherNames[rank-(myRank-5)], which runs from 0 to
			// 10.
			RankUIControler.myRank = Mathf.Max(this.GetRankByFighting(RankUIControler.myFighting), RankUIControler.myRank);
			for (int rank = RankUIControler.myRank - 5; rank <= RankUIControler.myRank + 5; rank++)
			{
				if (rank == RankUIControler.myRank)
				{
					fighting = RankUIControler.myFighting;
					this.ShowRankList.Add(new RankBean(RankUIControler.myRank, "我", fighting));
				}
				else if (rank <= 20)
				{
					fighting = this.RankList20[rank - 1]._fighting;
					this.ShowRankList.Add(new RankBean(rank, this.RankList20[rank - 1]._name, fighting));
				}
				else
				{
					fighting = this.GetFightingByRank(rank);
					this.ShowRankList.Add(new RankBean(rank, otherNames[rank - (RankUIControler.myRank - 5)].Name, fighting));
				}
			}
			this.ShowRankList.Add(new RankBean(RankUIControler.myRank + 10, "...", fighting - 1));
		}
		// Ten fixed rows at ranks 4990..4999 with score 1600, plus a final gap row at 10000,
		// always close the list.
		for (int n = 0; n < 10; n++)
		{
			this.ShowRankList.Add(new RankBean(4990 + n, otherNames[n + 11].Name, 1600));
		}
		this.ShowRankList.Add(new RankBean(10000, "...", 100));
		this.m_MyRank.text = RankUIControler.myRank.ToString();
		this.m_MyFighting.text = RankUIControler.myFighting.ToString();
		base.StartCoroutine(this.AddList());
	}

	private IEnumerator AddList()
	{
		for (int i = 0; i < this.ShowRankList.Count; i++)
		{
			// Each row is a pooled RankItem placed 90 units below the previous one, with one row
			// added every 0.05 seconds.
			Transform _RankItem = PoolManager.Instance.BorrowResource(PoolManager.RankItemFilePath).transform;
			this.RankGridparent.AttachChild(_RankItem, true);
			RankItem ri = _RankItem.GetComponent<RankItem>();
			ri.InitData(this.ShowRankList[i]);
			_RankItem.localPosition = new Vector3(0f, -90f * i, 0f);
			yield return new WaitForSeconds(0.05f);
		}
		yield break;
	}

	/// <summary>
	/// Piecewise-linear map from score to rank that falls as the score rises. For example, 30000
	/// gives 800-600=200, 10000 gives about 2228, and 92000 or more gives 1. Below 6000 the result
	/// can exceed 5000.
	/// </summary>
	public int GetRankByFighting(int fighting)
	{
		int result = 5000;
		if (fighting < 6000)
		{
			result = (int)(5696f - 0.44943f * fighting);
		}
		else if (fighting < 20000)
		{
			result = (int)(4157f - 0.192857f * fighting);
		}
		else if (fighting < 35000)
		{
			result = (int)(800f - 0.02f * fighting);
		}
		else if (fighting < 42000)
		{
			result = (int)(350f - 0.007142f * fighting);
		}
		else if (fighting < 50000)
		{
			result = (int)(155f - 0.0025f * fighting);
		}
		else if (fighting < 58000)
		{
			result = (int)(92.5f - 0.00125f * fighting);
		}
		else if (fighting < 70000)
		{
			result = (int)(68.333f - 0.00083f * fighting);
		}
		else if (fighting < 92000)
		{
			result = (int)(38.636364f - 0.000409091f * fighting);
		}
		else
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Inverts the GetRankByFighting segments and adds a random spread that shrinks as rank numbers
	/// grow. For example, rank 5 gives (38.636-5)/0.000409 ≈ 82222 plus 0..2399.
	/// </summary>
	public int GetFightingByRank(int rank)
	{
		int fighting;
		if (rank < 10)
		{
			fighting = (int)((38.63636364 - rank) / 0.0004090910078957677);
			fighting += UnityEngine.Random.Range(0, 2400);
		}
		else if (rank < 20)
		{
			fighting = (int)((68.333 - rank) / 0.0008299999753944576);
			fighting += UnityEngine.Random.Range(0, 1200);
		}
		else if (rank < 30)
		{
			fighting = (int)((92.5 - rank) / 0.0012499999720603228);
			fighting += UnityEngine.Random.Range(0, 800);
		}
		else if (rank < 50)
		{
			fighting = (int)((155f - rank) / 0.0025f);
			fighting += UnityEngine.Random.Range(0, 400);
		}
		else if (rank < 100)
		{
			fighting = (int)((350f - rank) / 0.007142f);
			fighting += UnityEngine.Random.Range(0, 140);
		}
		else if (rank < 300)
		{
			fighting = (int)((800f - rank) / 0.02f);
			fighting += UnityEngine.Random.Range(0, 50);
		}
		else if (rank < 3000)
		{
			fighting = (int)((4157f - rank) / 0.192857f);
			fighting += UnityEngine.Random.Range(0, 5);
		}
		else
		{
			fighting = (int)((5696f - rank) / 0.44943f);
			fighting += UnityEngine.Random.Range(0, 2);
		}
		return fighting;
	}
}
