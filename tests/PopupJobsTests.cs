/*
 * Drives one popup job per test through a fresh game run: GameRun.Start, Puzzle to reach a dealt
 * board, then taps and waits checked against the screen dump and against PlayerProgress and Popup
 * state. The collection attribute keeps these tests from running in parallel with the other game
 * tests, since all of them share the game's static state. Play fails a test as soon as the host
 * refuses a command and shows the screen at that moment, and Text builds expected strings from the
 * game's own text table, so the assertions follow the text table rather than fixed wording. In the
 * pause menu the buttons count from store (#1), progress (#2), audio (#3), main menu (#4) and
 * redeal (#5) up to settings (#8).
 */
using System;
using Xunit;

/// <summary>
/// One run per popup job, driven through the host as a player would: Play, the pause menu and its
/// submenus, the HUD buttons, the back key.
/// </summary>
[Collection("game")]
public class PopupJobsTests
{
	/// <summary>
	/// A day number of 365 times the year plus the day of the year; the tests save Today - 1 as the
	/// last play date so the next start reads as a new day.
	/// </summary>
	static int Today { get { DateTime d = DateTime.Now; return 365 * d.Year + d.DayOfYear; } }


	/// <summary>From the main menu into the first puzzle, past its first lesson.</summary>
	internal static void Puzzle()
	{
		// Eight seconds lets the deal finish; lessons are tapped away at most five times so a
		// lesson that never closes cannot hang the test.
		Play("tap mainmenubutton", "wait 8");
		for (int i = 0; i < 5 && GameRun.Screen().Contains("TouchArea tutorialtouch"); i++)
			Play("tap tutorialtouch", "wait 1");
	}

	/// <summary>From the main menu to the map, through the pause menu's main-menu return.</summary>
	static void Map()
	{
		Puzzle();
		// Pause menu button #4 is the main-menu return and the popup's button #1 confirms it.
		Play("tap pauseButton", "wait 0.5", "tap popupbutton#4", "wait 0.5", "tap popupbutton#1", "wait 3");
	}

	internal static void Play(params string[] lines)
	{
		string r = GameRun.Do(lines);
		// The failure message carries both the commands' output and the screen at the moment of
		// refusal.
		if (r.Contains("refused")) Assert.Fail(r + GameRun.Screen());
	}

	internal static string Text(string key, object value = null)
	{
		string s = Supersonic.TextHandler.GetString(key);
		// Messages mark their slot with '#', so Text("usecardMess", 3) puts 3 into that slot.
		return value == null ? s : s.Replace("#", value.ToString());
	}

	[Fact]
	public void PowerUpCardBoughtConfirmedAndUsed()
	{
		GameRun.Start();
		PlayerProgress.Setshufflecardavailable();
		Puzzle();
		// Tapping the shuffle button while holding no shuffle cards opens the buy popup, which
		// offers x10 and the price of three.
		Play("tap shufflebutton", "wait 1");
		string buy = GameRun.Screen();
		Assert.Contains("\"x10\"", buy);
		Assert.Contains("\"" + PlayerProgress.getcostper3shuffle() + " " + Text("coinsMess") + "\"", buy);

		// A copy, because the deal may change the array in place and a reference would compare
		// equal to itself.
		int[] before = (int[])FrontEnd.comp.cardvisiblecard.Clone();
		Play("tap buycardsbutton2", "wait 1");
		// 50 is the coin count a fresh run starts with; buying three and confirming one leaves 2.
		Assert.Equal(50 - PlayerProgress.getcostper3shuffle(), PlayerProgress.GetCoins());
		Assert.Contains(Text("usecardMess", 3), GameRun.Screen());
		Play("tap popupbutton", "wait 2");
		Assert.Equal(2, PlayerProgress.Getnumshufflecards());
		Assert.NotEqual(before, FrontEnd.comp.cardvisiblecard);
		Assert.False(Popup.comp.doingPopup);
	}

	[Fact]
	public void StoreShowsPacksAndBuys()
	{
		GameRun.Start();
		Exchange ex = Exchange.comp;
		// The last coins pack, which the store shows in box 0.
		int top = ex.HowManyCoinsItems() - 1;
		Puzzle();
		Play("tap pauseButton", "wait 0.5", "tap popupbutton#1", "wait 0.5", "tap coinsButton", "wait 0.5");
		string store = GameRun.Screen();
		Assert.Contains(ex.GetCoinsForItemNumber(top) + " " + Text("coinsMess"), store);
		Assert.Contains("\"" + Example.comp.allProducts[ex.getProductNumInList(ex.GetItemIDForCoinsPackNumber(top))].price + "\"", store);

		Play("tap storeboxButton0", "wait 0.5");
		string unpaid = GameRun.Screen();
		// With testPaid false the purchase fails or is cancelled and no coins are paid.
		Assert.True(unpaid.Contains(Text("purchasefailMess")) || unpaid.Contains(Text("purchasecancelledMess")));
		Assert.Equal(50, PlayerProgress.GetCoins());

		Supersonic.IAPManager.testPaid = true;
		string log = GameRun.Do("tap popupbackbutton", "wait 0.5", "tap storeboxButton0", "wait 0.5");
		// Reset at once so no later tap in this test buys for real; GameRun.Start resets it as
		// well for the next test.
		Supersonic.IAPManager.testPaid = false;
		Assert.Equal(50 + ex.GetCoinsForItemNumber(top), PlayerProgress.GetCoins());
		Assert.Equal(ex.GetCoinsForItemNumber(top), PlayerProgress.TotalCoinsPurchased);
		Assert.Contains("FE_PURCHASE_MADE", log);
		Assert.Contains(Text("purchasesuccessMess", ex.GetCoinsForItemNumber(top) + " " + Text("coinsMess")), GameRun.Screen());

		// a paid bundle's power-up cards can be used in the next deal
		Supersonic.IAPManager.testPaid = true;
		// Two back taps return to the pause menu's store, from which the bundles page opens;
		// bundle box 1 brings the undo cards to 6, and a redeal (#5) shows the undo button.
		Play("tap popupbackbutton", "wait 0.5", "tap popupbackbutton", "wait 0.5", "tap bundlesButton", "wait 0.5", "tap bundlestoreboxButton1", "wait 0.5");
		Supersonic.IAPManager.testPaid = false;
		Assert.Equal(6, PlayerProgress.Getnumundocards());
		Play("tap popupxbutton", "wait 0.5", "tap pauseButton", "wait 0.5", "tap popupbutton#5", "wait 5");
		Assert.Contains("Button undobutton", GameRun.Screen());
	}

	[Fact]
	public void RewardedAdvertGivesTokensWhileTheDaysAllowanceLasts()
	{
		string folder = GameRun.Start();
		Puzzle();
		int tokens = PlayerProgress.GetTokens();
		int left = PlayerProgress.GetNumFreeTokensFromWatchingAd();
		Play("tap pauseButton", "wait 0.5", "tap popupbutton#1", "wait 0.5", "tap tokensButton", "wait 0.5", "tap watchadvertButton", "wait 1");
		// One advert pays FAARewards.numRewards tokens, uses one of the day's allowance and leaves
		// the token store open.
		Assert.Equal(tokens + FAARewards.numRewards, PlayerProgress.GetTokens());
		Assert.Equal(left - 1, PlayerProgress.GetNumFreeTokensFromWatchingAd());
		Assert.Equal(Popup.popupid.STORE_TOKENS, Popup.comp.popupID);

		PlayerProgress.SetNumFreeTokensLeftForWatchingAdverts(0);
		Play("tap watchadvertButton", "wait 0.5");
		Assert.Contains(Text("usedupadsMess"), GameRun.Screen());
		VideoAdCascade.instance.available = false;
		PlayerProgress.SetNumFreeTokensLeftForWatchingAdverts(1);
		Play("tap popupbackbutton", "wait 0.5", "tap watchadvertButton", "wait 0.5");
		// Availability is restored straight after the tap so the rest of the run is not affected.
		VideoAdCascade.instance.available = true;
		Assert.Contains(Text("adsnotavailableMess"), GameRun.Screen());

		// The next day the allowance is full again.
		PlayerProgress.SetNumFreeTokensLeftForWatchingAdverts(0);
		// Yesterday as last play date, then a quit and restart on the same folder, so the start
		// treats it as a new day and refills the allowance from the config.
		PlayerProgress.SetLastPlayDate(Today - 1);
		GameRun.Do("wait 0.1", "quit");
		GameRun.Start(folder);
		Assert.Equal(Supersonic.ConfigHandler.GetInt("MaxWatchableAdvertsForFreeTokenPerDay"), PlayerProgress.GetNumFreeTokensFromWatchingAd());
	}

	[Fact]
	public void DailyGiftOnTheFirstStartOfANewDay()
	{
		string folder = GameRun.Start();
		PlayerProgress.SetLastPlayDate(Today - 1);
		// Day 2 stored with yesterday's date makes this start give the day-3 gift.
		PlayerProgress.SetTodaysDayNum(2);
		GameRun.Do("wait 0.1", "quit");
		GameRun.Start(folder);
		Puzzle();
		// Read before the gift is collected, so the checks below measure only what the gift adds.
		int coins = PlayerProgress.GetCoins(), tokens = PlayerProgress.GetTokens();
		string gift = GameRun.Screen();
		Assert.True(gift.Contains(Text("dailyrewardtitleMess", 3)), gift);
		Play("tap popupbutton", "wait 2");
		Assert.Equal(coins + Supersonic.ConfigHandler.GetInt("day3coinsrewards"), PlayerProgress.GetCoins());
		Assert.Equal(tokens + Supersonic.ConfigHandler.GetInt("day3tokenrewards"), PlayerProgress.GetTokens());
		// the advert under the chest closes it and pays its bonus token
		string watched = GameRun.Do("tap rewardwatchadvertButton", "wait 0.5");
		Assert.False(Popup.comp.doingPopup);
		// The advert adds no coins; its bonus token shows only in the log.
		Assert.Equal(coins + Supersonic.ConfigHandler.GetInt("day3coinsrewards"), PlayerProgress.GetCoins());
		Assert.Contains("FE_NEW_REWARDSCREENREWARDED_AD_WATCHED", watched);
		Assert.Contains("Tokens rewarded=1", watched);
	}

	[Fact]
	public void SpecialOfferPromotedLeadsToTheStoreAndExpires()
	{
		GameRun.Start();
		// Completing this many puzzles on row 15 and holding only 10 coins sets up the coin
		// promotion shown on the way into the puzzle.
		for (int i = 0; i < PlayerProgress.SpecialOffer1CompletedPuzzles; i++)
			PlayerProgress.UpdateStatusOfThisPuzzle(i, 15, 2);
		PlayerProgress.SetCoins(10);
		Play("tap mainmenubutton", "wait 8");
		Assert.Contains(Text("promotecoinsMess", PlayerProgress.SpecialOffer1Extra), GameRun.Screen());
		Play("tap popupbutton", "wait 0.5", "tap coinsButton", "wait 0.5");
		Assert.Contains("Picture strikethrough0", GameRun.Screen());
		Assert.True(Exchange.comp.AreCoinsOnSpecialOffer());

		// A timestamp of -1 ends the offer, which shows once the store closes.
		PlayerProgress.SetSpecialOfferTimeStamp(-1);
		Play("tap popupxbutton", "wait 0.5");
		Assert.False(Exchange.comp.AreCoinsOnSpecialOffer());
	}

	[Fact]
	public void QuestsMenuListsAndSkipsAQuest()
	{
		GameRun.Start();
		// Two sections completed, so quests are offered.
		PlayerProgress.UpdateStatusOfThisPuzzle(0, 15, 2);
		PlayerProgress.UpdateStatusOfThisPuzzle(1, 15, 2);
		Puzzle();
		Play("tap pauseButton", "wait 0.5", "tap popupbutton#2", "wait 0.5", "tap popupbutton#1", "wait 0.5");
		Assert.Contains(Quests.comp.findNameofValidQuestforSlotNum(0, false, false), GameRun.Screen());
		// Tapping the first quest and then the page button skips it: it counts as beaten and costs
		// the quest price in coins.
		Play("tap quest1background", "wait 0.2", "tap page1button", "wait 0.5");
		Assert.Equal(1, PlayerProgress.GetNumberOfQuestsBeaten());
		Assert.Equal(50 - PlayerProgress.getCostPerQuest(), PlayerProgress.GetCoins());
		Assert.Contains(Text("questdoneMess"), GameRun.Screen());

		Play("tap popupxbutton", "wait 1.5");
		Assert.Contains(Text("questbeatenMess"), GameRun.Screen());
		Play("tap popupbutton", "wait 0.5");
		Assert.False(Popup.comp.doingPopup);
	}

	[Fact]
	public void TrophiesBoughtUntilTheSetIsFull()
	{
		GameRun.Start();
		Puzzle();
		Play("tap pauseButton", "wait 0.5", "tap popupbutton#2", "wait 0.5", "tap popupbutton#2", "wait 0.5");
		// Splitting on the button name gives one more piece than there are buttons, so this counts
		// 15 trophy buttons.
		Assert.Equal(15, GameRun.Screen().Split("Button trophybutton").Length - 1);
		Play("tap trophybutton#1", "wait 0.5", "tap circleButton0", "wait 0.5", "tap popupbutton", "wait 0.5");
		// The 50 starting coins do not cover the trophy, so the purchase opens the
		// not-enough-coins popup and no trophy is owned.
		Assert.Equal(Popup.popupid.NOT_ENOUGH_COINS, Popup.comp.popupID);
		Assert.Equal(0, PlayerProgress.GetDoesPlayerOwnTrophy(0));

		// Exactly three trophies' worth of coins; buying circles 0 to 2 leaves 0 and fills the
		// set, shown by the special background.
		PlayerProgress.SetCoins(3 * PlayerProgress.getcostpertrophy());
		Play("tap popupbackbutton", "wait 0.5", "tap popupbutton", "wait 0.5");
		for (int k = 1; k < 3; k++)
			Play("tap circleButton" + k, "wait 0.5", "tap popupbutton", "wait 0.5");
		Assert.Equal(0, PlayerProgress.GetCoins());
		Assert.Contains("Picture popupspecialbackground", GameRun.Screen());
		Play("tap popupbackbutton", "wait 0.5");
		Assert.Equal(3, GameRun.Screen().Split("picture 2 ").Length - 1);
		Assert.Contains("picture 2 Trophy_02ns.png", GameRun.Screen());
	}

	[Fact]
	public void AchievementPopupAndItsTwoPages()
	{
		GameRun.Start();
		Puzzle();
		// Set before the popup is queued, as it picks which achievement the popup names.
		Achievements.comp.whichAchievement = 6;
		PlayerProgress.SetAchievementWon(6);
		Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_STREAK);
		Play("wait 1");
		Assert.Contains(Text(Achievements.comp.achievements[6].title), GameRun.Screen());
		Play("tap popupbutton", "wait 0.5");
		// The popup's button opens the achievements list, whose first page shows achievement 0 and
		// whose second shows 6.
		Assert.Contains(Text(Achievements.comp.achievements[0].title), GameRun.Screen());
		Play("tap page2button", "wait 0.5");
		string page2 = GameRun.Screen();
		Assert.Contains(Text(Achievements.comp.achievements[6].title), page2);
		Assert.DoesNotContain(Text(Achievements.comp.achievements[0].title), page2);
	}

	[Fact]
	public void StatsPageFilledWhenItOpens()
	{
		GameRun.Start();
		PlayerProgress.UpdateStatusOfThisPuzzle(0, 15, 2);
		Puzzle();
		Play("tap pauseButton", "wait 0.5", "tap popupbutton#2", "wait 0.5", "tap popupbutton#4", "wait 0.5");
		string stats = GameRun.Screen();
		// One completed section shows as 1 in the first data field, with the first status level.
		Assert.Contains("data0 at (378,78) text \"1\"", stats);
		Assert.Contains("text \"" + Text("PCstatuslevel1Mess") + "\"", stats);
	}

	[Fact]
	public void SettingsVolumesPagesAndCardStyles()
	{
		GameRun.Start();
		Puzzle();
		// Tapping slider #1 moves the music volume below its default of 1, and leaving the page
		// stores it in PlayerPrefs.
		Play("tap pauseButton", "wait 0.5", "tap popupbutton#3", "wait 0.5", "tap slider#1", "tap popupbackbutton", "wait 0.5");
		Assert.True(UnityEngine.PlayerPrefs.GetFloat("MusicVolume", 1f) < 1f);

		Play("tap popupbutton#8", "wait 0.5", "tap popupbutton#2", "wait 0.5");
		Assert.Contains(Text("creditstextMess"), GameRun.Screen());
		// the button that pictures the CardsA king gives CardsA faces, and the tick sits on it
		Play("tap popupbackbutton", "wait 0.5", "tap style5button", "tap tilestyle1Button", "wait 0.5");
		Assert.Equal(4, PlayerProgress.Getvisualstyle());
		Assert.Equal(Popup.comp.tilestyle1Button, Popup.comp.fronttick.parent);
		Play("tap popupxbutton", "wait 0.5");
		Assert.Contains("CardsE Back", GameRun.Screen());
		Assert.Contains("image CardsA Hearts 10.png", GameRun.Screen());
	}

	[Fact]
	public void PauseMenuAndTheBackKey()
	{
		GameRun.Start();
		Puzzle();
		// Escape opens the pause menu with its eight entries and a second escape closes it.
		Play("key escape", "wait 0.5");
		string pause = GameRun.Screen();
		foreach (string key in new[] { "storeMess", "progressMess", "audioMess", "mainmenuMess", "redealMess", "freetokensFlurryMess", "helpMess", "settingsMess" })
			Assert.Contains("\"" + Text(key) + "\"", pause);
		Play("key escape", "wait 0.5");
		Assert.False(Popup.comp.doingPopup);

		// From the map the back key returns to the main menu, and from the main menu it sends the
		// app to the background, shown by the moveTaskToBack log line.
		Play("tap pauseButton", "wait 0.5", "tap popupbutton#4", "wait 0.5", "tap popupbutton#1", "wait 3", "key escape", "wait 3");
		Assert.Contains("mainmenubutton", GameRun.Screen());
		Assert.Contains("moveTaskToBack", GameRun.Do("key escape", "wait 0.5"));
	}
}
