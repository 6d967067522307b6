// Stand-in for the Google Play billing bridge (GoogleV2IAP) and the achievement id table
// (GoogleSocialGamingLookUpData, a component that sets instance in its Awake).
using System;
using UnityEngine;
using Supersonic;

public static class GoogleV2IAP
{
	static Action<bool, IAPManager.TransactionList> restoreCompleted;
	static Func<bool> readyToRestore;

	public static void SetRestoreTransactionsCompletionHandler(Action<bool, IAPManager.TransactionList> handler) { restoreCompleted = handler; }
	public static void SetReadyToRestoreAction(Func<bool> action) { readyToRestore = action; }
}

public class GoogleSocialGamingLookUpData : MonoBehaviour
{
	public class LookupMap
	{
		public string supersonic_alias;
		public string google_id;
		public float currentValue;
	}

	public static GoogleSocialGamingLookUpData instance;
	public LookupMap[] achievements;

	void Awake() { instance = this; }
}
