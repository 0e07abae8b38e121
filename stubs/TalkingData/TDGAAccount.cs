// Stand-in for TalkingData's TDGAAccount: logs what it is given, sends nothing.
using UnityEngine;

public class TDGAAccount
{
	public static TDGAAccount SetAccount(string accountId)
	{
		Debug.Log("TDGAAccount.SetAccount " + accountId);
		return new TDGAAccount();
	}

	public void SetAccountType(AccountType type)
	{
		Debug.Log("TDGAAccount.SetAccountType " + type);
	}
}
