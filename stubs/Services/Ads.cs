// Stand-in for the advert networks (FAA analytics and ads, AMA banners, the interstitial and video cascades,
// the rewards, the Facebook audience banners): prints what it is asked; a shown rewarded video pays its
// reward on the next frame. An advert is available while `available` is true (a test may clear it).
using System;
using System.Collections.Generic;
using UnityEngine;
using FAA = Supersonic.FlurryWindowsBlackJackAnalytics;

public class FAAManager
{
	public static FAAManager system = new FAAManager();
	HashSet<string> removed = new HashSet<string>();

	public void SetUserInfo(string userId, string age, string gender)
	{
		Debug.Log("Analytics: user " + userId);
	}

	public void LogEvent(string eventName, FAA.EventParameters parameters, bool timed)
	{
		Debug.Log("Analytics: " + eventName + " " + ServiceLoop.Format(parameters));
	}

	public void RemoveAd(string adSpace)
	{
		if (removed.Add(adSpace)) Debug.Log("Ads: remove " + adSpace);
	}
}

public class AMAManager
{
	public static AMAManager system = new AMAManager();
	public bool isShowingBanner;

	public void RemoveBanner()
	{
		Debug.Log("Ads: remove banner");
		isShowingBanner = false;
	}

	public void LoadBanner(Action<bool> onLoaded)
	{
		Debug.Log("Ads: load and show banner");
		isShowingBanner = true;
		ServiceLoop.Later(() => onLoaded(true));
	}
}

public class InterstitialCascade
{
	public static InterstitialCascade instance = new InterstitialCascade();
	public bool available = true;

	public bool IsAnInterstitialAdAvailable() { return available; }

	public void ShowAnInterstitialAd()
	{
		Debug.Log("Ads: interstitial shown");
	}
}

public class VideoAdCascade
{
	public static VideoAdCascade instance = new VideoAdCascade();
	public bool available = true;

	public bool IsAVideoAdAvailable() { return available; }
	public bool IsAVideoAdAvailableNoTapJoy() { return available; }

	public void ShowAVideoAd(bool noTapJoy)
	{
		Debug.Log("Ads: rewarded video shown");
		ServiceLoop.Later(() => FAARewards.raiseRewardGiven(1));
	}
}

public static class FAARewards
{
	public static event Action onRewardGiven;
	public static int numRewards;

	internal static void raiseRewardGiven(int rewards)
	{
		numRewards = rewards;
		Debug.Log("Ads: reward " + rewards);
		if (onRewardGiven != null) onRewardGiven();
	}
}

namespace Common
{
	public class FBAN
	{
		public enum BannerHeight { BH50 }
		public enum BannerPosition { Bottom }

		public static FBAN Instance = new FBAN();

		public void LoadBanner(string placementId, BannerHeight height, BannerPosition position, Action<bool> onLoaded)
		{
			Debug.Log("Ads: load banner " + placementId + " " + height + " " + position);
			if (onLoaded != null) ServiceLoop.Later(() => onLoaded(true));
		}

		public void ShowBanner(string placementId) { Debug.Log("Ads: show banner " + placementId); }
		public void RemoveBanner(string placementId) { Debug.Log("Ads: remove banner " + placementId); }
	}
}
