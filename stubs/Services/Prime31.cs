// Stand-in for the Prime31 Android plugins (Etcetera: toasts and the rate prompt; Google billing; Play Game
// Services; Facebook share events). Prints what it is asked; the rate prompt waits for the host's answer.
using System;
using UnityEngine;

namespace Prime31
{
	public static class EtceteraAndroid
	{
		/// <summary>The buttons of the open native dialog, or null when none is open.</summary>
		public static string[] openDialogButtons;

		public static void showToast(string text, bool useShortDuration)
		{
			Debug.Log("Toast: " + text);
		}

		public static void askForReviewNow(string title, string message, bool isAmazonAppStore)
		{
			openDialogButtons = new string[] { "OK!", "Cancel" };
			Debug.Log("Dialog: " + title + " / " + message + " [" + string.Join("] [", openDialogButtons) + "]");
		}

		public static void askForReview(int launchesUntilPrompt, int daysUntilPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
		{
			Debug.Log("Review prompt after " + launchesUntilPrompt + " launches, " + daysUntilPrompt + " days, every " + hoursBetweenPrompts + " hours: " + title);
		}

		/// <summary>The host presses a button of the open dialog by its label; false if there is no such button.</summary>
		public static bool pressAlertButton(string label)
		{
			string found = openDialogButtons == null ? null : Array.Find(openDialogButtons, b => string.Equals(b, label, StringComparison.OrdinalIgnoreCase));
			if (found == null)
			{
				Debug.Log("Dialog: no button " + label);
				return false;
			}
			openDialogButtons = null;
			Debug.Log("Dialog: pressed " + found);
			EtceteraAndroidManager.raiseAlertButtonClicked(found);
			return true;
		}
	}

	public static class EtceteraAndroidManager
	{
		public static event Action<string> alertButtonClickedEvent;
		public static event Action askForReviewWillOpenMarketEvent;

		internal static void raiseAlertButtonClicked(string label)
		{
			if (alertButtonClickedEvent != null) alertButtonClickedEvent(label);
		}
	}

	public static class GoogleIAB
	{
		public static void consumeProducts(string[] productIds)
		{
			Debug.Log("Billing: consume " + string.Join(", ", productIds));
			Supersonic.IAPManager.system.owned.RemoveAll(t => Array.IndexOf(productIds, t.productId) >= 0);
		}
	}

	public static class PlayGameServices
	{
		static bool signedIn;

		public static void authenticate()
		{
			Debug.Log("Play Games: sign in");
			signedIn = true;
		}

		public static bool isSignedIn() { return signedIn; }

		public static void showAchievements()
		{
			Debug.Log("Play Games: show achievements");
		}
	}

	public static class FacebookManager
	{
		public static event Action<P31Error> shareDialogFailedEvent;
		public static event Action<string> shareDialogSucceededEvent;
	}

	public class P31Error { }
}
