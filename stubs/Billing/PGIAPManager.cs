// Stand-in for the PGIAPManager billing SDK: every purchase answers unpaid unless a test sets PayAnswer.
using System;
using System.Collections;
using UnityEngine;

public class PGIAPManager : MonoBehaviour
{
	private static PGIAPManager m_pIns;

	public static PGIAPManager sharedInstance
	{
		get
		{
			if (m_pIns == null)
			{
				GameObject go = new GameObject("PGIAPManager");
				DontDestroyOnLoad(go);
				m_pIns = go.AddComponent<PGIAPManager>();
			}
			return m_pIns;
		}
	}

	public static event EventResultWithPayItem OnBillingStart;
	public static event EventResultWithPayItemResult OnBillingFinished;
	public static event Action<bool> loginCallBack;

	public static bool PayAnswer;

	public int MobileType = 1;
	public int Declaration = 0;
	public int TelDeclaration = 1;
	public int SlotDeclaration = 1;
	public int WeekendDeclaration = 1;
	public int ShowOpenGift = 1;
	public int Is360 = 0;

	public void BuyItemTrigger(int buyId, EventResultWithPayItem ok, EventResultWithPayItem fail)
	{
		BuyData item = DataManager.GetBuyDataByID(buyId);
		Debug.Log("PGIAPManager.BuyItemTrigger " + buyId + (PayAnswer ? " paid" : " unpaid"));
		if (OnBillingStart != null)
			OnBillingStart(item);
		StartCoroutine(Answer(item, PayAnswer, PayAnswer ? ok : fail));
	}

	// the SDK answers later, when its payment screen closes (the game re-wires buttons in its callbacks)
	IEnumerator Answer(BuyData item, bool paid, EventResultWithPayItem answer)
	{
		yield return null;
		if (OnBillingFinished != null)
			OnBillingFinished(item, paid, paid ? string.Empty : "unpaid");
		if (answer != null)
			answer(item);
	}

	public void Login()
	{
		Debug.Log("PGIAPManager.Login");
		if (loginCallBack != null)
			loginCallBack(false);
	}
}
