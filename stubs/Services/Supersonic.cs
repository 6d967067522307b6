// Stand-in for the studio's service layer (Supersonic): billing (IAPManager), achievements (SocialGamingManager)
// and the analytics parameters. Billing answers unpaid: a purchase ends Failed, unless a test sets testPaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Supersonic
{
	public class IAPManager
	{
		public static IAPManager system = new IAPManager();

		/// <summary>Only a test sets this: purchases then answer Purchased.</summary>
		public static bool testPaid;

		public enum PurchaseResult { Failed, Cancelled, Purchased }
		public enum PurchaseState { Purchased }

		public class Product
		{
			public string id;
			public string price;
			public string currencyCode;
			public bool isConsumable;
			public PurchaseState? purchaseState;
		}

		public class ProductList : List<Product> { }

		public class Transaction
		{
			public string productId;
			public int quantity;
			public string receipt;
		}

		public class TransactionList : List<Transaction> { }

		internal TransactionList owned = new TransactionList();

		public bool Request(string[] productIds, Action<bool, string, ProductList> onCompleted)
		{
			Debug.Log("Billing: request products " + string.Join(", ", productIds));
			ProductList products = new ProductList();
			foreach (string id in productIds)
				products.Add(new Product { id = id, price = "$0.99", currencyCode = "USD" });
			ServiceLoop.Later(() => onCompleted(true, null, products));
			return true;
		}

		public bool Purchase(string productId, Action<PurchaseResult, string, Transaction> onCompleted)
		{
			Debug.Log("Billing: purchase " + productId + (testPaid ? " (paid)" : " (unpaid: failed)"));
			Transaction t = new Transaction { productId = productId, quantity = 1 };
			if (testPaid)
			{
				t.receipt = "test-receipt-" + (owned.Count + 1);
				owned.Add(t);
			}
			ServiceLoop.Later(() => onCompleted(testPaid ? PurchaseResult.Purchased : PurchaseResult.Failed, testPaid ? null : "payment not made", t));
			return true;
		}

		public bool Restore(Action<bool, string, TransactionList> onCompleted)
		{
			Debug.Log("Billing: restore");
			TransactionList list = new TransactionList();
			list.AddRange(owned);
			ServiceLoop.Later(() => onCompleted(true, null, list));
			return true;
		}
	}

	public class SocialGamingManager
	{
		public static SocialGamingManager system = new SocialGamingManager();

		/// <summary>Reports through the Google lookup when one is set; an unchanged value is not sent again.</summary>
		public void ReportAchievement(string id, float percent)
		{
			GoogleSocialGamingLookUpData.LookupMap map = GoogleSocialGamingLookUpData.instance == null || GoogleSocialGamingLookUpData.instance.achievements == null ? null
				: Array.Find(GoogleSocialGamingLookUpData.instance.achievements, m => m != null && m.supersonic_alias == id);
			if (map != null)
			{
				if (map.currentValue == percent) return;
				map.currentValue = percent;
				id = map.google_id;
			}
			Debug.Log("Achievement: " + id + " " + percent + "%");
		}

		public void ShowAchievements()
		{
			Debug.Log("Achievements shown");
		}
	}

	public static class FlurryWindowsBlackJackAnalytics
	{
		public class EventParameters : Dictionary<string, object> { }
	}
}
