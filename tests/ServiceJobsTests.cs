/*
 * Drives the game host through its boot, HUD money, sharing, social buttons, analytics, banner ads
 * and sound, and checks what the run prints and what the saved progress holds afterward. Boot runs
 * GameRun.Start with the console redirected so that the boot's output can be checked, and it keeps
 * the save folder that Start returns. BootWithFirstPuzzleBeaten reuses that folder to start a
 * second run from the same save. Each test then sends taps, touches and waits through GameRun and
 * reads either the returned log or GameRun.Screen.
 */
using System;
using System.IO;
using Supersonic;
using Xunit;

/// <summary>
/// The boot, the HUD money, sharing, the main menu's social buttons, analytics, banners, languages
/// and sound, driven through the host as a player would.
/// </summary>
[Collection("game")]
public class ServiceJobsTests
{
	/// <summary>
	/// Holds the save folder from the latest Boot; BootWithFirstPuzzleBeaten passes it back in so
	/// that the second run reads the first run's save.
	/// </summary>
	string folder;

	// a run that prints what its boot printed
	string Boot(string language = "English", string save = null)
	{
		// Start prints its toasts to Console, so swapping Console.Out for a StringWriter during
		// the call captures exactly what the boot printed.
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(output);
		// The finally block restores the real console even if Start throws, so later tests do not
		// write into a dead writer.
		try { folder = GameRun.Start(save, language); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	// a save whose first puzzle is beaten, started again at the main menu
	void BootWithFirstPuzzleBeaten()
	{
		Boot();
		PlayerProgress.UpdateStatusOfThisPuzzle(PlayerProgress.firstpuzzleX, PlayerProgress.firstpuzzleY, 2);
		// The first run is quit after a short wait, and the next Boot starts again on the same
		// folder, so the beaten puzzle has to come back from the save.
		GameRun.Do("wait 0.1", "quit");
		Boot("English", folder);
	}

	[Fact]
	public void BootGreetsReadsTheContentAndLoadsMain()
	{
		string boot = Boot();
		Assert.StartsWith("Toast: Welcome", boot);
		Assert.Contains("Toast: Loading", boot);
		// Shows that the configuration content was read during boot.
		Assert.Equal(50, ConfigHandler.GetInt("StartingCoins"));
		Assert.Contains("mainmenulabel at (0,-278) text \"Play\"", GameRun.Screen());
	}

	[Fact]
	public void LanguageComesFromTheSystemAndTextsFallBackToEnglish()
	{
		// French is handed in as the system language, so the boot toasts switch to French while
		// the in-game labels fall back to English.
		string boot = Boot("French");
		Assert.StartsWith("Toast: Bienvenue", boot);
		Assert.Contains("Toast: Chargement", boot);
		// ingametext has no French column
		Assert.Contains("text \"Play\"", GameRun.Screen());
	}

	[Fact]
	public void TokensComeBackOverTimeOnTheHud()
	{
		Boot();
		GameRun.Play("tap mainmenubutton", "wait 5");
		string hud = GameRun.Screen();
		// After 5 seconds the HUD shows one token and a countdown that starts with 19:5; another
		// 1200 seconds of waiting then raises the count to 2.
		Assert.Contains("tokensText at (-440,394) text \"1\"", hud);
		Assert.Contains("tokentimeText at (-440,370) text \"19:5", hud);
		GameRun.Do("wait 1200");
		Assert.Equal(2, PlayerProgress.GetTokens());
		Assert.Contains("tokensText at (-440,394) text \"2\"", GameRun.Screen());
	}

	[Fact]
	public void SharingABeatenSectionPaysTheConfiguredTokens()
	{
		Boot();
		int tokens = PlayerProgress.GetTokens();
		// The section-beaten popup is queued directly, without beating a section, to reach its
		// share buttons.
		Popup.comp.QueueAPopup(Popup.popupid.THEMED_SECTION_BEATEN);
		GameRun.Do("wait 1");
		Assert.Contains("facebookbuttonText at (255,", GameRun.Screen());
		string posted = GameRun.Do("tap facebookbutton", "wait 0.2");
		Assert.Contains("Facebook: share https://example.com/wbst", posted);
		Assert.Contains("Analytics: FE_POSTED_TO_FACEBOOK", posted);
		// The Facebook share pays NumTokensForFacebookPost from the configuration, and the tweet
		// then adds NumTokensForTweet on top of it.
		Assert.Equal(tokens + ConfigHandler.GetInt("NumTokensForFacebookPost"), PlayerProgress.GetTokens());
		string tweeted = GameRun.Do("tap twitterButton", "wait 0.2");
		Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=", tweeted);
		Assert.Equal(tokens + ConfigHandler.GetInt("NumTokensForFacebookPost") + ConfigHandler.GetInt("NumTokensForTweet"), PlayerProgress.GetTokens());
		Assert.DoesNotContain("twitterButton", GameRun.Screen());
	}

	[Fact]
	public void SocialButtonsPayOnceThenHide()
	{
		BootWithFirstPuzzleBeaten();
		int tokens = PlayerProgress.GetTokens();
		string liked = GameRun.Do("tap fblogo", "tap twitterlogo", "wait 0.2");
		Assert.Contains("OpenURL: " + TextHandler.GetString("facebookfollowURLMess"), liked);
		Assert.Contains("OpenURL: " + TextHandler.GetString("followtwitterMess"), liked);
		Assert.Contains("Analytics: FE_TWITTER_FOLLOW", liked);
		// Liking and following together add 10 tokens, and both logos are then gone from the
		// screen.
		Assert.Equal(tokens + 10, PlayerProgress.GetTokens());
		string screen = GameRun.Screen();
		Assert.DoesNotContain("fblogo", screen);
		Assert.DoesNotContain("twitterlogo", screen);

		string google = GameRun.Do("tap googlesignin", "wait 0.2", "tap googleachievements");
		Assert.Contains("Play Games: sign in", google);
		Assert.Contains("Play Games: show achievements", google);

		// the cross-promotion buttons lie below the screen, shown but out of sight
		string promo = GameRun.Do("tap PromoWBWS", "tap likethistrythesebutton");
		Assert.Contains("OpenURL: market://details?id=com.valterix.wbws", promo);
		Assert.Contains("More games: shown", promo);
	}

	[Fact]
	public void AnalyticsEventsCarryThePlayerAndGroup()
	{
		BootWithFirstPuzzleBeaten();
		GameRun.Do("wait 1");
		string log = GameRun.Do("tap fblogo");
		// Every analytics event carries the device's unique identifier, the A/B group and the test
		// number as parameters.
		Assert.Contains("Analytics: FE_FACEBOOK_LIKE {playerID=" + UnityEngine.SystemInfo.deviceUniqueIdentifier + ", AorB=" + PlayerProgress.GetAorB() + ", ABTestNumber=", log);

		// a page logs its event when it is opened, not when it is returned to
		PlayerProgress.SetTokens(5);
		PlayJobsTests.NoLessons();
		GameRun.Play("tap mainmenubutton", "wait 4");
		log = GameRun.Do("tap pauseButton", "wait 0.5", "tap popupbutton#1", "wait 0.5", "tap tokensButton", "wait 0.5", "tap popupbackbutton", "wait 0.5", "tap popupxbutton", "wait 0.5");
		// Exactly one match is required, so going back into the store from the tokens page must
		// not log the store event again.
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "FE_STORE_MENU_CLICKED"));
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "FE_TOKENS_MENU_CLICKED"));

		// a replay of the beaten first puzzle, paid on the title box, then won
		log = GameRun.Do("touch 0.6 224", "wait 2", "touch -220 -330", "wait 5");
		Assert.Contains("Analytics: FE_REPLAY_PUZZLE_START", log);
		GameRun.Play("touch -80 -400", "wait 2");
		// the replay deals anew: the Hearts Q (card 74) at (37.5,-90) goes on the pile's Jack
		PlayJobsTests.ClearBoardBut(74);
		Assert.Contains("Analytics: FE_REPLAY_PUZZLE_WON", GameRun.Do("touch 37.5 -90", "wait 5"));
	}

	[Fact]
	public void AnyPurchaseRemovesTheBanner()
	{
		Boot();
		Assert.DoesNotContain("Ads: remove", GameRun.Do("wait 1"));
		// testPaid makes the billing purchase succeed, so the first store box is bought at once.
		IAPManager.testPaid = true;
		Popup.comp.QueueAPopup(Popup.popupid.STORE_COINS);
		string bought = GameRun.Do("wait 1", "tap storeboxButton0", "wait 1");
		Assert.Contains("Billing: purchase", bought);
		Assert.Contains("Ads: remove " + Example.topBannerAdSpace, bought);
		// A single purchase sets the no-adverts flag to 1 and removes the top banner.
		Assert.Equal(1, PlayerProgress.GetNoAdverts());
	}

	[Fact]
	public void EffectsAndMusicPlayAtTheSetVolumes()
	{
		BootWithFirstPuzzleBeaten();
		// The volumes are set on the component directly, and each logged sound shows the volume it
		// was played at.
		Example.comp.sfxVolume = 0.5f;
		Example.comp.musicVolume = 0.25f;
		string played = GameRun.Do("tap mainmenubutton", "wait 3");
		Assert.Contains("PlayOneShot: select 0.5", played);
		Assert.Contains("PlayOneShot: zoom 0.5", played);
		Assert.Contains("Play: TitleTrack 0.25", played);
	}
}
