/*
 * Runs the game's popups as a per-frame state machine driven from processPopup. Requests wait in a
 * ten-slot queue (popupQueue, with whichAchievement kept beside it). The open popup sits on a menu
 * stack, popupMenuArray, whose top is popupMenuArrayIndex: buttons push a page and set GOTO_MENU,
 * while GoBack pops a page or dismisses at the bottom. SetUpPopup lays out whatever popupID names,
 * and WaitForPopup polls flags that outside callbacks set: purchase answers, advert and more-games
 * endings, and the chest animation. Purchases go StartPurchase, then a processing page, then
 * CreditPurchase, then a result page, all in one stack slot.
 */
using UnityEngine;
using System.Collections.Generic;
using Supersonic;

public partial class Popup : MonoBehaviour
{
	/// <summary>
	/// The button a purchase was started from: OK is button 0, the others pass their number.
	/// </summary>
	public static class popupbuttontype
	{
		public const int OK = 0;
	}

	// Power-up cards in the order of popupid UNDO..EVILJOKER and CONFIRM_UNDO..CONFIRM_EVILJOKER,
	// which is also the order of the card pictures on the popup.
	static string[] cardkeys = { "undocardMess", "shufflecardMess", "freemovecardMess", "suitchangercardMess", "jokercardMess", "eviljokercardMess" };
	/// <summary>
	/// Parallel to cardkeys: both are indexed by popupID minus UNDO or minus CONFIRM_UNDO, and
	/// BundleText pairs cardkeys with the bundle card amounts in the same six-entry order. Adding a
	/// card means extending both arrays in step.
	/// </summary>
	static string[] cardinfokeys = { "undoinfoMess", "shuffleinfoMess", "freemoveinfoMess", "suitchangerinfoMess", "jokerinfoMess", "eviljokerinfoMess" };

	// Popups that only a button of their own (or the purchase answer) closes; the X does nothing on them.
	static HashSet<popupid> noXButton = new HashSet<popupid> {
		popupid.THEMED_SECTION_BEATEN, popupid.THEMED_SECTION_FAILED, popupid.FIVE_MORE_CARDS, popupid.SHOW_SECTION_REWARD,
		popupid.SHOW_QUEST_REWARD, popupid.MORE_GAMES, popupid.PURCHASE_COINS_PROCESSING, popupid.PURCHASE_TOKENS_PROCESSING,
		popupid.PURCHASE_BUNDLES_PROCESSING };

	/// <summary>
	/// Analytics event sent by SetUpPopup when one of these pages is opened; popups missing from
	/// the map send nothing. The four achievement popups share one event.
	/// </summary>
	static Dictionary<popupid, Example.flurryEvent> shownEvents = new Dictionary<popupid, Example.flurryEvent> {
		{popupid.STORE_MENU, Example.flurryEvent.FE_STORE_MENU_CLICKED}, {popupid.STORE_COINS, Example.flurryEvent.FE_COINS_MENU_CLICKED},
		{popupid.STORE_TOKENS, Example.flurryEvent.FE_TOKENS_MENU_CLICKED}, {popupid.STORE_BUNDLES, Example.flurryEvent.FE_BUNDLES_MENU_CLICKED},
		{popupid.NOT_ENOUGH_COINS, Example.flurryEvent.FE_GET_MORE_COINS_POPUP_SHOWN}, {popupid.NOT_ENOUGH_TOKENS, Example.flurryEvent.FE_GET_MORE_TOKENS_POPUP_SHOWN},
		{popupid.PROFILE_MENU, Example.flurryEvent.FE_PROGRESS_PAGE_SHOWN}, {popupid.QUESTS_MENU, Example.flurryEvent.FE_QUESTS_PAGE_SELECTED},
		{popupid.PROFILE_TROPHIES, Example.flurryEvent.FE_TROPHIES_PAGE_SELECTED}, {popupid.PROFILE_ACHIEVEMENTS, Example.flurryEvent.FE_ACHIEVEMENTS_PAGE_SELECTED},
		{popupid.PROFILE_STATS, Example.flurryEvent.FE_STATS_PAGE_SELECTED}, {popupid.PROMOTE_THE_SALE, Example.flurryEvent.FE_SALE_POPUP_SHOWN},
		{popupid.PROMOTE_SPECIALOFFER1, Example.flurryEvent.FE_SPECIALOFFER1_POPUP_SHOWN}, {popupid.PROMOTE_SPECIALOFFER2, Example.flurryEvent.FE_SPECIALOFFER2_POPUP_SHOWN},
		{popupid.PROMOTE_SPECIALOFFER3, Example.flurryEvent.FE_SPECIALOFFER3_POPUP_SHOWN}, {popupid.PROMOTE_SPECIALOFFER4, Example.flurryEvent.FE_SPECIALOFFER4_POPUP_SHOWN},
		{popupid.MORE_GAMES, Example.flurryEvent.FE_MORE_GAMES_CLICKED}, {popupid.QUEST_BEATEN, Example.flurryEvent.FE_QUEST_BEATEN},
		{popupid.ACHIEVEMENT_STREAK, Example.flurryEvent.FE_ACHIEVEMENT_COMPLETED}, {popupid.ACHIEVEMENT_BIGSCORE, Example.flurryEvent.FE_ACHIEVEMENT_COMPLETED},
		{popupid.ACHIEVEMENT_CARDSREMAINING, Example.flurryEvent.FE_ACHIEVEMENT_COMPLETED}, {popupid.ACHIEVEMENT_X_SECTIONS_FOUND, Example.flurryEvent.FE_ACHIEVEMENT_COMPLETED},
		{popupid.THEMED_SECTION_BEATEN, Example.flurryEvent.FE_SECTION_COMPLETE}, {popupid.THEMED_SECTION_FAILED, Example.flurryEvent.FE_SECTION_FAILED} };

	/// <summary>
	/// Controls that some layouts move. Their first positions are cached once in startPositions
	/// (same length and order), and every SetUpPopup puts them back, so a move made for one popup
	/// never carries into the next.
	/// </summary>
	private NuiControl[] movedControls;
	/// <summary>
	/// Stack depth of the last page laid out. -1 means nothing has been shown since the popup
	/// opened, so the first layout at depth 0 always counts as opened. shownPopup is the id drawn
	/// at that depth.
	/// </summary>
	private int shownDepth = -1;
	private popupid shownPopup;
	private Vector2[] startPositions;
	/// <summary>
	/// Written by CreditPurchase and read by the success pages through the "#" in
	/// purchasesuccessMess.
	/// </summary>
	private string purchasedstring = string.Empty;

	/// <summary>
	/// Runs every frame from Example.Update. With no popup up it opens the next queued one after
	/// popupDelayTimer; then START lays out popupID, WAITING_FOR_INPUT waits for the buttons (and
	/// for the chest, a purchase answer or an advert), GOTO_MENU shows the top of popupMenuArray
	/// and DISMISS_POPUP closes it all.
	/// </summary>
	public void processPopup()
	{
		// Runs before the early returns, so the quest banner keeps cycling even with no popup up
		// or during a tutorial.
		ProcessQuestProgressBanner();

		if (!doingPopup)
		{
			// NONE at the head means the queue is empty. During a tutorial queued popups wait, and
			// popupTimer does not advance either.
			if (popupQueue[0] == popupid.NONE || Tutorials.comp.doingTutorial)
				return;
			// Delay before a queued popup opens. If popupDelayTimer were 0.5, at 60 frames per
			// second the popup would open about 30 frames after the queue became non-empty.
			popupTimer += Time.deltaTime;
			if (popupTimer < popupDelayTimer)
				return;
			popupTimer = 0f;
			popupID = popupQueue[0];
			// whichAchievement shifts with popupQueue, so the achievement read here belongs to the
			// popup just taken off the queue.
			currentAchievement = whichAchievement[0];
			// Shifts both queues one slot toward the head: a queue of [A, B, NONE, ...] becomes
			// [B, NONE, ...], and slot 9 is set to NONE.
			for (int i = 0; i < 9; i++)
			{
				popupQueue[i] = popupQueue[i + 1];
				whichAchievement[i] = whichAchievement[i + 1];
			}
			popupQueue[9] = popupid.NONE;
			// A queued popup starts at the bottom of the menu stack. shownDepth -1 makes its first
			// layout count as opened for analytics.
			popupMenuArrayIndex = 0;
			shownDepth = -1;
			doingPopup = true;
			popupStatus = popupstatus.START;
		}

		// GOTO_MENU turns into START in the same frame, so the switch below lays out the new stack
		// top at once instead of one frame later.
		if (popupStatus == popupstatus.GOTO_MENU)
		{
			popupID = popupMenuArray[popupMenuArrayIndex];
			popupStatus = popupstatus.START;
		}

		switch (popupStatus)
		{
		case popupstatus.START:
			// Keeps the stack slot in step with popupID. For a popup from the queue this writes
			// slot 0; after GOTO_MENU it writes back the value just read.
			popupMenuArray[popupMenuArrayIndex] = popupID;
			SetUpPopup();
			// Called on every layout, including each GOTO_MENU step, before the per-popup
			// exceptions below.
			DisableLotsOfButtons();
			// Free move and joker are answered by touching a card on the board.
			if (popupID == popupid.CONFIRM_FREEMOVE || popupID == popupid.CONFIRM_JOKER)
			{
				// Undoes the grid disabling just done, so board touches reach Grid while the
				// confirm popup is up.
				Grid.comp.gridContainer.disabledRecursive = false;
				Grid.comp.gridtouch.disabledRecursive = false;
			}
			// From the next frame WaitForPopup polls for whatever ends this popup.
			popupStatus = popupstatus.WAITING_FOR_INPUT;
			break;

		case popupstatus.WAITING_FOR_INPUT:
			WaitForPopup();
			break;

		case popupstatus.DISMISS_POPUP:
			// A chest closed with the X while it was opening still pays.
			if (popupID == popupid.GIVE_DAILY_REWARDS && rewardjigglestatus != 0f)
				PayDailyGift();
			// Closing hides the popup tree, then re-enables the controls in reverse of the order
			// they were disabled, and clears the state that the next popup relies on starting
			// fresh.
			popupContainer.hiddenRecursive = true;
			restoreDisabledButtons();
			FrontEnd.comp.fadebackground.hidden = true;
			doingPopup = false;
			shownDepth = -1;
			popupStatus = popupstatus.START;
			// restartTimerFlag was set by GoBack when the first page closed. It is handed to
			// updateTimeFlag once, then cleared so a later dismiss does not reuse it.
			Example.comp.updateTimeFlag = restartTimerFlag;
			restartTimerFlag = false;
			popupMenuArrayIndex = 0;
			disableBackButton = false;
			// Both reset here so the chest and the section and quest rewards can pay again in the
			// next popup.
			rewardjigglestatus = 0f;
			updatedRewards = false;
			Info.comp.UpDateVCText();
			// Set elsewhere while this popup was up. The board switches to map mode only after the
			// popup is gone.
			if (backToMapModeFlag)
			{
				backToMapModeFlag = false;
				Grid.comp.SetMapMode();
			}
			break;
		}
	}

	/// <summary>
	/// The back arrow and the back key: one menu back, or close at the first menu.
	/// </summary>
	public void processBackButtonPress()
	{
		Sfx.instance.Play("xbutton");
		// Volume changes made on the audio page are stored when that page is left with back.
		if (popupID == popupid.SETTINGS_AUDIO)
			PlayerProgress.SetMusicAndSfxVolume();
		GoBack();
	}

	void GoBack()
	{
		// Pops one level: with index 2 it becomes 1, and GOTO_MENU shows popupMenuArray[1]. At
		// index 0 the whole popup closes.
		if (popupMenuArrayIndex > 0)
		{
			popupMenuArrayIndex--;
			popupStatus = popupstatus.GOTO_MENU;
		}
		else
		{
			// The timer restarts on close unless viewModeAim is exactly 1.
			restartTimerFlag = Grid.comp.viewModeAim != 1f;
			popupStatus = popupstatus.DISMISS_POPUP;
		}
	}

	/// <summary>
	/// Hides the failed-section buttons that Grid shows over the board.
	/// </summary>
	public void TurnOffEverything()
	{
		Grid.comp.failedabandonbutton.hiddenRecursive = true;
		Grid.comp.failedrestartbutton.hiddenRecursive = true;
	}

	/// <summary>
	/// Enables again what DisableLotsOfButtons recorded, newest first.
	/// </summary>
	public void restoreDisabledButtons()
	{
		// Unwinds disabledButtonsArray last-in first-out and leaves the index at 0, so a second
		// call does nothing. A code matching no case is dropped without effect.
		while (disabledButtonsArrayIndex > 0)
		{
			disabledButtonsArrayIndex--;
			switch (disabledButtonsArray[disabledButtonsArrayIndex])
			{
			case TOP_BUTTONS_DISABLED:
				Info.comp.topTouchButtonsContainer.disabledRecursive = false;
				Info.comp.pauseButton.disabledRecursive = false;
				Grid.comp.Coinsbutton.disabledRecursive = false;
				Grid.comp.Tokensbutton.disabledRecursive = false;
				Grid.comp.progressbutton.disabledRecursive = false;
				Grid.comp.scorebutton.disabledRecursive = false;
				Grid.comp.eviljokerbutton.disabledRecursive = false;
				Grid.comp.jokerbutton.disabledRecursive = false;
				Grid.comp.changerbutton.disabledRecursive = false;
				Grid.comp.freecardbutton.disabledRecursive = false;
				Grid.comp.shufflebutton.disabledRecursive = false;
				Grid.comp.undobutton.disabledRecursive = false;
				break;
			case NAV_BUTTONS_DISABLED:
				Grid.comp.navButtonsContainer.disabledRecursive = false;
				break;
			case GRID_DISABLED:
				Grid.comp.gridContainer.disabledRecursive = false;
				Grid.comp.gridtouch.disabledRecursive = false;
				break;
			}
		}
	}

	//------------------------------------
	//PURCHASES

	public void purchasingCoins(int button)
	{
		// Store boxes list the biggest pack first, so buttons map in reverse: with 5 coin packs
		// button 0 buys pack 4, and button 4 buys pack 0.
		whichCoinPack = Exchange.comp.HowManyCoinsItems() - 1 - button;
		StartPurchase(Exchange.comp.GetItemIDForCoinsPackNumber(whichCoinPack), popupid.PURCHASE_COINS_PROCESSING);
	}

	public void purchasingTokens(int button)
	{
		// Same reversal as coins: with 4 token packs, button 1 buys pack 2.
		whichTokenPack = Exchange.comp.HowManyTokensItems() - 1 - button;
		StartPurchase(Exchange.comp.GetItemIDForTokensPackNumber(whichTokenPack), popupid.PURCHASE_TOKENS_PROCESSING);
	}

	public void purchasingBundles(int button)
	{
		// Bundles keep button order: button b buys bundle b.
		whichBundlePack = button;
		StartPurchase(Exchange.comp.GetItemIDForBundlesPackNumber(whichBundlePack), popupid.PURCHASE_BUNDLES_PROCESSING);
	}

	/// <summary>
	/// Asks the store for the product and shows the processing popup, which waits for
	/// Example.OnPurchaseCompleted. Without the product list the purchase fails at once.
	/// </summary>
	void StartPurchase(string productID, popupid processing)
	{
		// Kept for CreditPurchase, which passes it to the consume call.
		PurchaseID = productID;
		// Pushes PURCHASE_FAIL as the page to show. It is replaced by the processing page only
		// when the product list is loaded, so with no products the user goes straight to the
		// failure page.
		popupMenuArrayIndex++;
		popupMenuArray[popupMenuArrayIndex] = popupid.PURCHASE_FAIL;
		if (Example.comp.doWeHaveOurProducts())
		{
			// The product is looked up by its index in Exchange's list. allProducts must therefore
			// be in that same order.
			Example.comp.iapproduct = Example.comp.allProducts[Exchange.comp.getProductNumInList(productID)];
			// Cleared before the request goes out, so WaitForPopup waits for this purchase's
			// answer and not an earlier one.
			Example.comp.requestPurchaseOK = false;
			popupMenuArray[popupMenuArrayIndex] = processing;
			IAPManager.system.Purchase(productID, Example.comp.OnPurchaseCompleted);
		}
		// Shows the page just pushed, either processing or fail. Back from it returns to the store
		// page below.
		popupStatus = popupstatus.GOTO_MENU;
	}

	/// <summary>
	/// Gives the pack just paid for, counts the purchase and returns its success popup.
	/// </summary>
	popupid CreditPurchase()
	{
		Exchange ex = Exchange.comp;
		System.DateTime now = System.DateTime.Now;
		// Date packed as year*10000 + month*100 + day, so its digits read year, month and day and
		// a later day always gives a larger number.
		int today = 10000 * now.Year + 100 * now.Month + now.Day;
		int tier, n;
		popupid next;
		// The branch is picked from the processing page on screen. Any popupID other than coins or
		// tokens processing is credited as a bundle.
		if (popupID == popupid.PURCHASE_COINS_PROCESSING)
		{
			n = ex.GetCoinsForItemNumber(whichCoinPack);
			PlayerProgress.IncreaseCoins(n);
			PlayerProgress.TotalCoinsPurchased += n;
			PlayerProgress.DateOfLastCoinsPurchase = today;
			tier = ex.GetIntegerPriceTierForCoinsPackNumber(whichCoinPack);
			purchasedstring = n + " " + T("coinsMess");
			// The analytics event is the first coins event plus the pack number, so the per-pack
			// events must be consecutive in the enum.
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_COINS_PURCHASED_ITEM1 + whichCoinPack);
			next = popupid.PURCHASE_COINS_SUCCESS;
		}
		else if (popupID == popupid.PURCHASE_TOKENS_PROCESSING)
		{
			n = ex.GetTokensForItemNumber(whichTokenPack);
			PlayerProgress.GiveTokens(n);
			PlayerProgress.TotalTokensPurchased += n;
			PlayerProgress.DateOfLastTokensPurchase = today;
			tier = ex.GetIntegerPriceTierForTokensPackNumber(whichTokenPack);
			purchasedstring = n + " " + T("tokensMess");
			// Token events start at ITEM0 and are offset by pack number the same way.
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_TOKENS_PURCHASED_ITEM0 + whichTokenPack);
			next = popupid.PURCHASE_TOKENS_SUCCESS;
		}
		else
		{
			// A bundle adds its tokens, coins and each power-up card count to what the player
			// already has.
			int b = whichBundlePack;
			PlayerProgress.GiveTokens(ex.GetTokensAmountForBundlesPackNumber(b));
			PlayerProgress.IncreaseCoins(ex.GetCoinsAmountForBundlesPackNumber(b));
			PlayerProgress.Setnumundocards(PlayerProgress.Getnumundocards() + ex.GetUndosAmountForBundlesPackNumber(b));
			PlayerProgress.Setnumshufflecards(PlayerProgress.Getnumshufflecards() + ex.GetShufflesAmountForBundlesPackNumber(b));
			PlayerProgress.Setnumfreemovecards(PlayerProgress.Getnumfreemovecards() + ex.GetFreeMovesAmountForBundlesPackNumber(b));
			PlayerProgress.Setnumchangercards(PlayerProgress.Getnumchangercards() + ex.GetSuitChangerAmountForBundlesPackNumber(b));
			PlayerProgress.Setnumjokercards(PlayerProgress.Getnumjokercards() + ex.GetJokerAmountForBundlesPackNumber(b));
			PlayerProgress.Setnumeviljokercards(PlayerProgress.Getnumeviljokercards() + ex.GetAngryJokerAmountForBundlesPackNumber(b));
			// each card given is made available and its button shown, as the deck's helper-card deal does
			if (ex.GetUndosAmountForBundlesPackNumber(b) > 0) { PlayerProgress.Setundocardavailable(); Grid.comp.undobutton.hiddenRecursive = false; }
			if (ex.GetShufflesAmountForBundlesPackNumber(b) > 0) { PlayerProgress.Setshufflecardavailable(); Grid.comp.shufflebutton.hiddenRecursive = false; }
			if (ex.GetFreeMovesAmountForBundlesPackNumber(b) > 0) { PlayerProgress.Setfreemovecardavailable(); Grid.comp.freecardbutton.hiddenRecursive = false; }
			if (ex.GetSuitChangerAmountForBundlesPackNumber(b) > 0) { PlayerProgress.Setchangercardavailable(); Grid.comp.changerbutton.hiddenRecursive = false; }
			if (ex.GetJokerAmountForBundlesPackNumber(b) > 0) { PlayerProgress.Setjokercardavailable(); Grid.comp.jokerbutton.hiddenRecursive = false; }
			if (ex.GetAngryJokerAmountForBundlesPackNumber(b) > 0) { PlayerProgress.Seteviljokercardavailable(); Grid.comp.eviljokerbutton.hiddenRecursive = false; }
			// tier is the pack's integer price tier. Its running sum is kept as the lifetime
			// purchase value.
			tier = ex.GetIntegerPriceTierForBundlesPackNumber(b);
			purchasedstring = BundleText(b);
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BUNDLES_PURCHASED_ITEM0 + b);
			next = popupid.PURCHASE_BUNDLES_SUCCESS;
		}
		// Set in every branch, so the last purchase and the lifetime total always change together.
		PlayerProgress.lastPurchasedIAPTier = tier;
		PlayerProgress.SetlifetimeIAPvalue(PlayerProgress.GetlifetimeIAPvalue() + tier);
		// Any purchase removes the adverts.
		PlayerProgress.SetNoAdverts();
		Example.comp.RemoveBannerAd();
		// Only consumable products are consumed with Google Play billing, which lets the same
		// product be bought again.
		if (ex.getConsumableFromProductID(PurchaseID))
			Prime31.GoogleIAB.consumeProducts(new string[] { PurchaseID });
		Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_PURCHASE_MADE);
		// Refreshes the coin and token display after the balances changed.
		Info.comp.UpDateVCText();
		return next;
	}

	//------------------------------------
	//ACHIEVEMENT PAGES, QUEST SKIP AND STYLES

	public void processpage1ButtonPressed()
	{
		Sfx.instance.Play("select");
		if (popupID == popupid.QUESTS_MENU)
		{
			// On the quests menu the page buttons answer the skip question: 1 is yes.
			int q = Quests.comp.findFirstNonCompleteQuestGroup() * 3 + questtoskip;
			// Too few coins pushes NOT_ENOUGH_COINS, so back returns to the quests menu.
			if (PlayerProgress.GetCoins() < PlayerProgress.getCostPerQuest())
			{
				popupMenuArrayIndex++;
				popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
			}
			else
			{
				Quests.comp.SetQuestBeaten(q);
				// Coins are spent and the quest recorded only when GetHasPlayerBeatenQuests
				// returns 65535 after SetQuestBeaten; otherwise nothing is charged.
				if (PlayerProgress.GetHasPlayerBeatenQuests(q) == 65535)
				{
					PlayerProgress.SpendCoins(PlayerProgress.getCostPerQuest());
					PlayerProgress.LastQuestBeaten = q;
					Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_QUEST_BOUGHT);
				}
			}
		}
		else
		{
			// Remembered for PROFILE_ACHIEVEMENTS, which shows achievements 0-4 on page 1 and 5-9
			// on page 2.
			achievementspagetoshow = 1;
		}
		// GOTO_MENU redraws the stack top, the current page or the NOT_ENOUGH_COINS just pushed,
		// with the new state.
		popupStatus = popupstatus.GOTO_MENU;
	}

	public void processpage2ButtonPressed()
	{
		Sfx.instance.Play("select");
		// On the quests menu this is "no" to the skip question: nothing changes and the page is
		// only redrawn.
		if (popupID != popupid.QUESTS_MENU)
			achievementspagetoshow = 2;
		popupStatus = popupstatus.GOTO_MENU;
	}

	/// <summary>
	/// Style button n chooses card back n-1, which is also the index into StyleButtons.
	/// </summary>
	public void processstyle1ButtonPressed() { ChooseCardBack(0); }
	public void processstyle2ButtonPressed() { ChooseCardBack(1); }
	public void processstyle3ButtonPressed() { ChooseCardBack(2); }
	public void processstyle4ButtonPressed() { ChooseCardBack(3); }
	public void processstyle5ButtonPressed() { ChooseCardBack(4); }
	public void processstyle6ButtonPressed() { ChooseCardBack(5); }
	public void processstyle7ButtonPressed() { ChooseCardBack(6); }
	public void processstyle8ButtonPressed() { ChooseCardBack(7); }
	public void processstyle9ButtonPressed() { ChooseCardBack(8); }
	public void processstyle10ButtonPressed() { ChooseCardBack(9); }
	public void processstyle11ButtonPressed() { ChooseCardBack(10); }
	public void processstyle12ButtonPressed() { ChooseCardBack(11); }
	public void processstyle13ButtonPressed() { ChooseCardBack(12); }
	public void processstyle14ButtonPressed() { ChooseCardBack(13); }
	// style 0 draws CardsB faces, style 1 CardsA: tilestyle1Button pictures CardsA, tilestyle2Button CardsB
	public void processtilestyle1ButtonPressed() { ChooseCardFront(1); }
	public void processtilestyle2ButtonPressed() { ChooseCardFront(0); }

	/// <summary>
	/// Order must match the card-back style numbers 0-13, because a style indexes this array both
	/// here and in the settings layout.
	/// </summary>
	NuiButton[] StyleButtons()
	{
		return new NuiButton[] { style1Button, style2Button, style3Button, style4Button, style5Button, style6Button, style7Button,
			style8Button, style9Button, style10Button, style11Button, style12Button, style13Button, style14Button };
	}

	void ChooseCardBack(int style)
	{
		Sfx.instance.Play("select");
		PlayerProgress.Setvisualstyle(style);
		FrontEnd.comp.ChangeCardBackStyle();
		// The tick moves onto the chosen button, so only one style shows as selected.
		styletick.parent = StyleButtons()[style];
		styletick.hidden = false;
	}

	void ChooseCardFront(int style)
	{
		Sfx.instance.Play("select");
		PlayerProgress.SetTileStyle(style);
		FrontEnd.comp.ChangeCardStyle(style);
		// Mirrors the swapped mapping above: style 1 ticks tilestyle1Button and style 0 ticks
		// tilestyle2Button.
		fronttick.parent = style == 1 ? tilestyle1Button : tilestyle2Button;
		fronttick.hidden = false;
	}

	//------------------------------------
	//WAITING

	void WaitForPopup()
	{
		switch (popupID)
		{
		case popupid.GIVE_DAILY_REWARDS:
			// The first tap set rewardjigglestatus off zero; the chest shakes, then opens and pays.
			if (rewardjigglestatus <= 0f || rewardjigglestatus >= 1f)
				break;
			jigglecount += Time.deltaTime;
			// Swings the chest ±8 about zero, about 4.8 swings a second (30 radians per second
			// over 2π). After 1.5 seconds the chest stops and stays open.
			TreasureChestPicture.localRotation = Mathf.Sin(jigglecount * 30f) * 8f;
			if (jigglecount < 1.5f)
				break;
			// 1 ends the shaking: the check above skips this branch from the next frame on.
			rewardjigglestatus = 1f;
			TreasureChestPicture.localRotation = 0f;
			TreasureChestPicture.textureIndex = 1;
			TreasureBoxBubble.hiddenRecursive = false;
			TreasureBoxBubble2.hiddenRecursive = false;
			TreasureBoxBubbleText1.text = string.Empty + giftboxcoinsreward;
			TreasureBoxBubbleText2.text = T("coinsMess");
			TreasureBoxBubble2Text1.text = string.Empty + giftboxtokensreward;
			// Singular label when exactly one token is given.
			TreasureBoxBubble2Text2.text = T(giftboxtokensreward == 1 ? "tokenMess" : "tokensMess");
			// The watch-advert bar appears only if a video advert is ready at the moment the chest
			// opens.
			offerrewardedadbonus = VideoAdCascade.instance.IsAVideoAdAvailable();
			if (offerrewardedadbonus)
			{
				rewardwatchAdBarPicture.hiddenRecursive = false;
				rewardwatchadvertText.text = T("rewardadvertMess");
			}
			Button(0, T("okMess"));
			Sfx.instance.Play("fanfare3");
			// Paid once: updatedRewards stops a second payment if the popup later closes through
			// the X path in processPopup.
			PayDailyGift();
			break;

		case popupid.PURCHASE_COINS_PROCESSING:
		case popupid.PURCHASE_TOKENS_PROCESSING:
		case popupid.PURCHASE_BUNDLES_PROCESSING:
			// requestPurchaseOK is set when the store answers; until then the processing page
			// stays up.
			if (!Example.comp.requestPurchaseOK)
				break;
			Example.comp.requestPurchaseOK = false;
			// Any result other than Cancelled or Purchased leads to the failure page.
			popupid next = popupid.PURCHASE_FAIL;
			if (Example.comp.requestPurchaseResult == IAPManager.PurchaseResult.Cancelled)
				next = popupid.PURCHASE_CANCELLED;
			if (Example.comp.requestPurchaseResult == IAPManager.PurchaseResult.Purchased)
				next = CreditPurchase();
			// The result page replaces the processing page in the same slot, so back from it
			// returns to the store and not to processing.
			popupMenuArray[popupMenuArrayIndex] = next;
			popupStatus = popupstatus.GOTO_MENU;
			break;

		case popupid.SHOWING_ADVERT:
			// The advert reports its end through Example.onShowingFAAFullscreenCompleted; its tokens
			// came with the reward (OnRewardGiven). Outside the coins store it uses one of today's.
			if (!Example.comp.showingFAAFullscreenCompletedFlag)
				break;
			if (Example.comp.showingFAAFullscreenSucess && !Main.coinsstorerewardedad)
				PlayerProgress.SetNumFreeTokensLeftForWatchingAdverts(System.Math.Max(0, PlayerProgress.GetNumFreeTokensFromWatchingAd() - 1));
			Example.comp.showingFAAFullscreenCompletedFlag = false;
			Main.coinsstorerewardedad = false;
			// Pops every advert page on top of the stack: [PAUSE, STORE_COINS, SHOWING_ADVERT] at
			// index 2 drops to 1 and shows STORE_COINS. At index 0 the advert page is shown again.
			while (popupMenuArrayIndex > 0 && popupMenuArray[popupMenuArrayIndex] == popupid.SHOWING_ADVERT)
				popupMenuArrayIndex--;
			popupStatus = popupstatus.GOTO_MENU;
			break;

		case popupid.MORE_GAMES:
			// The more-games screen reports its end through this flag; the popup then goes back
			// one page or closes.
			if (!Example.comp.showingCBMoreAppsCompletedFlag)
				break;
			Example.comp.showingCBMoreAppsCompletedFlag = false;
			GoBack();
			break;
		}
	}

	/// <summary>
	/// Hooked to FAARewards.onRewardGiven when an advert page opens, and reports a successful
	/// finish to Example as if the advert had completed.
	/// </summary>
	void OnAdvertRewarded()
	{
		Example.comp.onShowingFAAFullscreenCompleted(true, string.Empty);
	}

	void PayDailyGift()
	{
		// One payment per popup. The flag is cleared on dismiss, and the chest's open step and the
		// X path both call here.
		if (updatedRewards)
			return;
		updatedRewards = true;
		PlayerProgress.IncreaseCoins(giftboxcoinsreward);
		PlayerProgress.GiveTokens(giftboxtokensreward);
		// Day number clamped to 1..5: day 7 logs the day-5 event and day 0 the day-1 event,
		// through FE_DAILY_REWARD1 + day - 1.
		int day = System.Math.Min(5, System.Math.Max(1, PlayerProgress.GetTodaysDayNum()));
		Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_DAILY_REWARD1 + day - 1);
		Info.comp.UpDateVCText();
	}

	/// <summary>
	/// The quest progress banner at the top: each queued text shows for three seconds.
	/// </summary>
	void ProcessQuestProgressBanner()
	{
		if (doingQuestPopup)
		{
			// While a text is showing, the queue waits until three seconds have passed.
			doingQuestPopupTime += Time.deltaTime;
			if (doingQuestPopupTime < 3f)
				return;
			doingQuestPopup = false;
		}
		// An empty head means no more texts; the banner hides once instead of every frame.
		if (questprogressQueue[0] == string.Empty)
		{
			if (!questprogressContainer.hidden)
				questprogressContainer.hiddenRecursive = true;
			return;
		}
		questprogresstext1.text = questprogressQueue[0];
		// Takes the head and shifts the ten-slot queue one step, the same way processPopup shifts
		// popupQueue.
		for (int i = 0; i < 9; i++)
			questprogressQueue[i] = questprogressQueue[i + 1];
		questprogressQueue[9] = string.Empty;
		questprogressContainer.hiddenRecursive = false;
		doingQuestPopup = true;
		doingQuestPopupTime = 0f;
	}

	//------------------------------------
	//LAYOUT

	string T(string key)
	{
		return Supersonic.TextHandler.GetString(key);
	}

	string T(string key, object value)
	{
		// Replaces every "#" in the text with the value: a text of "x # y" with 3 gives "x 3 y".
		return T(key).Replace("#", value.ToString());
	}

	void Say(NuiText text, string s)
	{
		text.text = s;
		text.hidden = false;
	}

	void Msg(string title, string text)
	{
		Say(popupTitle, title);
		Say(popuptext2, text);
		// This Y is undone by the position reset at the next SetUpPopup, and some layouts move the
		// text again after calling Msg.
		popuptext2.localPositionY = 240f;
	}

	void Button(int i, string label)
	{
		popupButton[i].hiddenRecursive = false;
		popupLabel[i].text = label;
		// Not every button has a second label, so the clear is skipped where the slot is null.
		if (popupLabel2[i] != null)
			popupLabel2[i].text = string.Empty;
	}

	string PriceOf(string productID)
	{
		// Shows "..." until the product list arrives; SetUpStore asks for it again once.
		if (!Example.comp.doWeHaveOurProducts())
			return "...";
		return Example.comp.allProducts[Exchange.comp.getProductNumInList(productID)].price;
	}

	string AchievementTask(int a)
	{
		Achievements.achievementData d = Achievements.comp.achievements[a];
		// Task line is the translated first part, the target number, then the translated second
		// part.
		return T(d.task1) + " " + d.num + " " + T(d.task2);
	}

	string BundleText(int b)
	{
		Exchange ex = Exchange.comp;
		// Bundle line: name, tokens, coins, then only the cards the bundle gives, e.g. ", 2 x "
		// plus the undo card name.
		string s = T(ex.GetItemNameForBundleNumber(b, 0)) + ": " + ex.GetTokensAmountForBundlesPackNumber(b) + " " + T("tokensMess")
			+ ", " + ex.GetCoinsAmountForBundlesPackNumber(b) + " " + T("coinsMess");
		int[] cards = { ex.GetUndosAmountForBundlesPackNumber(b), ex.GetShufflesAmountForBundlesPackNumber(b), ex.GetFreeMovesAmountForBundlesPackNumber(b),
			ex.GetSuitChangerAmountForBundlesPackNumber(b), ex.GetJokerAmountForBundlesPackNumber(b), ex.GetAngryJokerAmountForBundlesPackNumber(b) };
		for (int k = 0; k < 6; k++)
			if (cards[k] > 0)
				s += ", " + cards[k] + " x " + T(cardkeys[k]);
		return s;
	}

	/// <summary>
	/// START: hides everything on the popup, then shows what popupID needs.
	/// </summary>
	void SetUpPopup()
	{
		// The first call only caches where the moved controls started.
		if (movedControls == null)
		{
			movedControls = new NuiControl[] { popuptext1, popuptext2, popuptext3, popuptext4, popuptext5, popupButton[0], popupButton[1],
				popupButton[2], popupButton[4], storeboxbuttoncontainer[0], storeboxbuttoncontainer[1], PauseIconProgress, PauseIconSettings };
			startPositions = new Vector2[movedControls.Length];
			for (int i = 0; i < movedControls.Length; i++)
				startPositions[i] = movedControls[i].localPosition;
		}
		for (int i = 0; i < movedControls.Length; i++)
			movedControls[i].localPosition = startPositions[i];

		// Hides the whole tree recursively, then unhides just the container, so only what the case
		// below shows appears.
		popupContainer.hiddenRecursive = true;
		popupContainer.hidden = false;
		popupbackground.hidden = false;
		// The X is hidden on popups that only their own buttons close, or while disableXButton is
		// set.
		xButton.hidden = noXButton.Contains(popupID) || disableXButton;
		// Back is hidden at the bottom of the stack, where it would only close the popup.
		backButton.hidden = popupMenuArrayIndex < 1 || disableBackButton || noXButton.Contains(popupID);
		Example.flurryEvent shown;
		// logged when a page is opened (a deeper menu, or another page in its place), not when it is
		// returned to (back, an advert's end, a page button)
		bool opened = popupMenuArrayIndex > shownDepth || (popupMenuArrayIndex == shownDepth && popupID != shownPopup);
		shownDepth = popupMenuArrayIndex;
		shownPopup = popupID;
		if (opened && shownEvents.TryGetValue(popupID, out shown))
			Example.comp.setUpFlurryAnalyticsEvent(shown);

		int c;
		switch (popupID)
		{
		case popupid.MAIN_GAME_PAUSE:
			Say(popupTitle, T("pauseMess"));
			Button(0, T("storeMess"));
			Button(1, T("progressMess"));
			Button(2, T("audioMess"));
			PauseIconStore.hidden = false;
			PauseIconProgress.hidden = false;
			PauseIconProgress.localPositionY = popupButton[1].localPositionY;
			PauseIconSettings.hidden = false;
			PauseIconSettings.localPositionY = popupButton[2].localPositionY;
			Button(5, T("mainmenuMess"));
			Button(6, T(Grid.comp.viewModeAim == 0f ? "redealMess" : "moreMess"));
			Button(7, T("freetokensFlurryMess"));
			Button(8, T("helpMess"));
			Button(9, T("settingsMess"));
			break;

		case popupid.STORE_MENU:
			Say(popupTitle, T("storeMess"));
			coinsButton.hiddenRecursive = false;
			coinsbuttonLabel.text = T("buycoinsMess");
			tokensButton.hiddenRecursive = false;
			tokensbuttonLabel.text = T("buytokensMess");
			bundlesButton.hiddenRecursive = false;
			bundlesbuttonLabel.text = T("bundlesMess");
			break;

		case popupid.STORE_COINS:
		case popupid.STORE_TOKENS:
		case popupid.STORE_BUNDLES:
			SetUpStore();
			break;

		case popupid.UNDO:
		case popupid.SHUFFLE:
		case popupid.FREEMOVE:
		case popupid.SUITCHANGER:
		case popupid.JOKER:
		case popupid.EVILJOKER:
			// Offset within the card enum order: SHUFFLE gives 1, which picks the shuffle texts
			// and the shuffle row of costs.
			c = popupID - popupid.UNDO;
			Msg(T(cardkeys[c]), T(cardinfokeys[c]));
			// One row per card with prices for packs of 1, 3 and 10. The angry joker has no
			// 10-pack, so its third price is 0.
			int[][] costs = {
				new int[] { PlayerProgress.getcostper1undo(), PlayerProgress.getcostper3undo(), PlayerProgress.getcostper10undo() },
				new int[] { PlayerProgress.getcostper1shuffle(), PlayerProgress.getcostper3shuffle(), PlayerProgress.getcostper10shuffle() },
				new int[] { PlayerProgress.getcostper1freemove(), PlayerProgress.getcostper3freemove(), PlayerProgress.getcostper10freemove() },
				new int[] { PlayerProgress.getcostper1changer(), PlayerProgress.getcostper3changer(), PlayerProgress.getcostper10changer() },
				new int[] { PlayerProgress.getcostper1joker(), PlayerProgress.getcostper3joker(), PlayerProgress.getcostper10joker() },
				new int[] { PlayerProgress.getcostper1eviljoker(), PlayerProgress.getcostper3eviljoker(), 0 } };
			// The angry joker comes in packs of 1 and 3 only.
			if (popupID == popupid.EVILJOKER)
				SetupPowerupCards1then3(c);
			else
				SetupPowerupCards1then3then10(c);
			buycardstext1.text = costs[c][0] + " " + T("coinsMess");
			buycardstext2.text = costs[c][1] + " " + T("coinsMess");
			buycardstext3.text = costs[c][2] + " " + T("coinsMess");
			break;

		case popupid.CONFIRM_UNDO:
		case popupid.CONFIRM_SHUFFLE:
		case popupid.CONFIRM_FREEMOVE:
		case popupid.CONFIRM_SUITCHANGER:
		case popupid.CONFIRM_JOKER:
		case popupid.CONFIRM_EVILJOKER:
			// Same offset from CONFIRM_UNDO: CONFIRM_JOKER gives 4, and have[4] is the joker count
			// shown through "#".
			c = popupID - popupid.CONFIRM_UNDO;
			int[] have = { PlayerProgress.Getnumundocards(), PlayerProgress.Getnumshufflecards(), PlayerProgress.Getnumfreemovecards(),
				PlayerProgress.Getnumchangercards(), PlayerProgress.Getnumjokercards(), PlayerProgress.Getnumeviljokercards() };
			popupbackground.hidden = true;
			popupminibackground.hidden = false;
			Msg(T(cardkeys[c]), T("usecardMess", have[c]));
			popuptext2.localPositionY = -20f;
			// Free move has no OK button: the player answers by tapping a card, which processPopup
			// made touchable.
			if (popupID == popupid.CONFIRM_FREEMOVE)
			{
				popuptext2.text = T("freemovetapMess");
				break;
			}
			Button(0, T("okMess"));
			popupButton[0].localPositionY = -160f;
			if (popupID == popupid.CONFIRM_JOKER)
			{
				popuptext2.text = T("jokertapMess");
				// For the joker and the suit changer, the face-up cards are changed while the
				// confirm popup is shown.
				FrontEnd.comp.JokerSwitchAFaceUpCard();
			}
			if (popupID == popupid.CONFIRM_SUITCHANGER)
				FrontEnd.comp.SuitchangerAllFaceUpCards();
			break;

		case popupid.NOT_ENOUGH_COINS:
			// The gift-coins offer shows while Getgivenfreecoinsflag is 0; after that the plain
			// get-more text shows.
			Msg(T("notenoughcoinsMess"), PlayerProgress.Getgivenfreecoinsflag() == 0 ? T("giftcoinsMess", PlayerProgress.getGiftCoins()) : T("getmorecoinsMess"));
			Button(0, T("okMess"));
			Button(1, T("noMess"));
			break;

		case popupid.NOT_ENOUGH_TOKENS:
			Msg(T("notenoughtokensMess"), T("getmoretokensMess"));
			Button(0, T("okMess"));
			Button(1, T("noMess"));
			break;

		case popupid.FIVE_MORE_CARDS:
			Msg(T("nomovesMess"), string.Empty);
			Button(0, T("fivemoreMess", PlayerProgress.getcostforfivemore()));
			Button(1, T("redealtokenMess"));
			Button(2, T("abandonpuzzleMess"));
			break;

		case popupid.THEMED_SECTION_BEATEN:
		case popupid.THEMED_SECTION_FAILED:
			// Three goals are listed: the puzzle rule, the score target and clearing all cards.
			// The third counts as met only when the section was beaten.
			bool won = popupID == popupid.THEMED_SECTION_BEATEN;
			Say(popupTitle, T(won ? "sectionbeatenMess" : "sectionfailedMess"));
			NuiText[] lines = { popuptext3, popuptext4, popuptext5 };
			NuiMultiPicture[] ticks = { puzzlefailedtickcross1, puzzlefailedtickcross2, puzzlefailedtickcross3 };
			string[] goals = { Info.comp.rulesText.text, T("STscoreMess", Info.comp.pointstarget), T("STremoveallcardsMess") };
			bool[] met = { !Grid.comp.HudTick.hidden, !Grid.comp.ScoreTick.hidden, won };
			// a puzzle whose only rule is its score shows the score line on the HUD: listed once
			int skip = goals[0] == goals[1] ? 1 : 0;
			// With skip 1 only two lines show, goals 1 and 2; otherwise three, at Y 250, 190 and
			// 130. Tick picture 0 marks a met goal and 1 a missed one.
			for (int k = 0; k + skip < 3; k++)
			{
				Say(lines[k], goals[k + skip]);
				lines[k].localPosition = new Vector2(-60f, 250f - 60f * k);
				ticks[k].hidden = false;
				ticks[k].textureIndex = met[k + skip] ? 0 : 1;
				ticks[k].localPositionY = 250f - 60f * k;
			}
			if (won)
			{
				Button(0, T("okMess"));
				popupButton[0].localPositionY = -200f;
				ShowSharing(0);
			}
			else
			{
				// A failed section has no OK button: the abandon and restart buttons that Grid
				// shows over the board end it, and TurnOffEverything hides them.
				Grid.comp.failedabandonbutton.hiddenRecursive = false;
				Grid.comp.failedrestartbutton.hiddenRecursive = false;
			}
			break;

		case popupid.SHOW_SECTION_REWARD:
			int sectionreward = TextDataCreator.comp.getSectionReward(Grid.comp.validGrids[0]);
			// The layout runs again on every GOTO_MENU, so updatedRewards keeps the coins from
			// being paid more than once per popup.
			if (!updatedRewards)
			{
				updatedRewards = true;
				PlayerProgress.IncreaseCoins(sectionreward);
			}
			Msg(T("sectionbeatenMess"), T("sectionrewardMess", sectionreward));
			Button(0, T("okMess"));
			break;

		case popupid.QUEST_BEATEN:
			// Quests are beaten a group of three at a time, so a count that divides by three has
			// just finished a group.
			int beaten = PlayerProgress.GetNumberOfQuestsBeaten();
			// Example: 6 quests beaten gives a finished group, questGroup 1 and status level 3. 4
			// beaten gives no finished group and questGroup 0.
			gBeatenGroup = beaten > 0 && beaten % 3 == 0;
			questGroup = beaten / 3 - 1;
			Msg(T("questbeatenMess"), Quests.comp.GetQuestInfoString());
			Say(popuptext3, T("statuslevelMess") + ": " + T("PCstatuslevel" + (beaten / 3 + 1) + "Mess"));
			Button(0, T("okMess"));
			ShowSharing(1);
			break;

		case popupid.SHOW_QUEST_REWARD:
			// Uses the questGroup set by QUEST_BEATEN, so this popup must follow it within the
			// same run.
			int questreward = TextDataCreator.comp.getQuestReward(questGroup);
			if (!updatedRewards)
			{
				updatedRewards = true;
				PlayerProgress.IncreaseCoins(questreward);
			}
			Msg(T("questbeatenMess"), T("questrewardMess", questreward));
			Button(0, T("okMess"));
			break;

		case popupid.PROFILE_MENU:
			Say(popupTitle, T("progressMess"));
			Button(0, T("questsMess"));
			Button(1, T("trophiesMess"));
			Button(2, T("achievementsMess"));
			Button(3, T("statsMess"));
			break;

		case popupid.QUESTS_MENU:
			Say(popupTitle, T("questsMess"));
			questMenuItemContainer.hidden = false;
			// The skip question uses the page buttons, which live in the achievements container.
			achievementsMenuItemContainer.hidden = false;
			page1ButtonText.text = T("yesMess");
			page2ButtonText.text = T("noMess");
			popuptext2.text = GetSkipQuestString() + "?";
			NuiButton[] quest = { quest1background, quest2background, quest3background };
			NuiText[] questname = { quest1Label, quest2Label, quest3Label };
			NuiText[] questline = { quest1Label2, quest2Label2, quest3Label2 };
			for (int k = 0; k < 3; k++)
			{
				bool done = Quests.comp.hasPlayerBeatenQuestInSlot(k);
				quest[k].hiddenRecursive = false;
				quest[k].disabled = false;
				quest[k].locked = done;
				questname[k].text = Quests.comp.findNameofValidQuestforSlotNum(k, false, false);
				questline[k].text = done ? T("questdoneMess") : T("touchtoskipMess");
			}
			break;

		case popupid.PROFILE_TROPHIES:
			Say(popupTitle, T("trophiesMess"));
			trophyContainer.hiddenRecursive = false;
			// Fifteen sets of three trophies, trophy number s*3+k. If two of a set are owned they
			// show picture 1 and the third picture 0.
			for (int s = 0; s < 15; s++)
			{
				trophySet[s].trophysetTitle.hidden = false;
				NuiMultiPicture[] t = { trophySet[s].trophy1, trophySet[s].trophy2, trophySet[s].trophy3 };
				int owned = 0;
				for (int k = 0; k < 3; k++)
					owned += PlayerProgress.GetDoesPlayerOwnTrophy(s * 3 + k);
				// 0 locked, 1 owned, 2 owned in a full set.
				for (int k = 0; k < 3; k++)
					t[k].textureIndex = PlayerProgress.GetDoesPlayerOwnTrophy(s * 3 + k) == 0 ? 0 : (owned == 3 ? 2 : 1);
			}
			break;

		case popupid.SHOW_TROPHY:
			Say(popupTitle, TextDataCreator.comp.GetTrophyCollectionName(whichTrophySet * 3));
			NuiText[] words = { popuptext2, popuptext3, popuptext4 };
			for (int k = 0; k < 3; k++)
			{
				int t = whichTrophySet * 3 + k;
				bool own = PlayerProgress.GetDoesPlayerOwnTrophy(t) == 1;
				circleButton[k].hiddenRecursive = false;
				// An owned trophy's button is locked; the others show the price to buy.
				circleButton[k].locked = own;
				Say(words[k], TextDataCreator.comp.getTrophyWord(t) + ": " + (own ? T("trophyownedMess") : T("buytrophyMess", PlayerProgress.getcostpertrophy())));
				// Each text sits 110 below its circle button.
				words[k].localPosition = circleButton[k].localPosition + new Vector2(0f, -110f);
			}
			if (setSpecialBackgroundFlag)
			{
				specialbackground.hidden = false;
				setSpecialBackgroundFlag = false;
			}
			break;

		case popupid.BUY_TROPHY:
			Msg(TextDataCreator.comp.getTrophyWord(trophytobuy), T("buytrophyMess", PlayerProgress.getcostpertrophy()) + "?");
			Button(1, T("buyMess"));
			break;

		case popupid.TROPHY_WORD_FOUND:
			Msg(T("trophyfoundMess"), TextDataCreator.comp.getTrophyWord(PlayerProgress.GetLastTrophyFound()));
			Button(0, T("trophiesMess"));
			break;

		case popupid.ACHIEVEMENT_STREAK:
		case popupid.ACHIEVEMENT_BIGSCORE:
		case popupid.ACHIEVEMENT_CARDSREMAINING:
		case popupid.ACHIEVEMENT_X_SECTIONS_FOUND:
			Msg(T("achievementwonMess"), T(Achievements.comp.achievements[currentAchievement].title) + ": " + AchievementTask(currentAchievement));
			Button(0, T("achievementsMess"));
			break;

		case popupid.PROFILE_ACHIEVEMENTS:
			Say(popupTitle, T("achievementsMess"));
			achievementsMenuItemContainer.hidden = false;
			page1Button.hiddenRecursive = false;
			page2Button.hiddenRecursive = false;
			page1ButtonText.text = "1";
			page2ButtonText.text = "2";
			// Page 1 fills achievement rows 0-4 and page 2 rows 5-9.
			int first = achievementspagetoshow == 2 ? 5 : 0;
			for (int i = first; i < first + 5; i++)
			{
				achievements[i].trophyPic.hiddenRecursive = false;
				achievements[i].trophyPic.textureIndex = PlayerProgress.GetAchievementWon(i) == 0 ? 0 : 1;
				achievements[i].textTitle.text = T(Achievements.comp.achievements[i].title);
				achievements[i].textTask.text = AchievementTask(i);
			}
			break;

		case popupid.PROFILE_STATS:
			Say(popupTitle, T("statsMess"));
			statsMenuItemContainer.hiddenRecursive = false;
			Info.comp.updatestatstext();
			break;

		case popupid.SETTINGS_MENU:
			Say(popupTitle, T("settingsMess"));
			Button(0, T("helpMess"));
			Button(1, T("creditsMess"));
			Button(2, T("noticesMess"));
			for (int i = 0; i < 3; i++)
				popupButton[i].localPosition = new Vector2(-280f + 280f * i, 250f);
			tilestyle1Button.hiddenRecursive = false;
			tilestyle2Button.hiddenRecursive = false;
			fronttick.parent = PlayerProgress.GetTileStyle() == 1 ? tilestyle1Button : tilestyle2Button;
			fronttick.hidden = false;
			achievementsMenuItemContainer.hidden = false;
			NuiButton[] styles = StyleButtons();
			for (int i = 0; i < 14; i++)
				styles[i].hiddenRecursive = false;
			// The saved style number indexes StyleButtons, so it must stay within 0-13.
			styletick.parent = styles[PlayerProgress.Getvisualstyle()];
			styletick.hidden = false;
			break;

		case popupid.SETTINGS_AUDIO:
			Say(popupTitle, T("audioMess"));
			volumeContainer.hiddenRecursive = false;
			float[] level = { Example.comp.musicVolume, Example.comp.sfxVolume };
			for (int i = 0; i < 2; i++)
			{
				volume[i].slider.currentValue = level[i];
				// Bar width is 0.75 times the level: full volume 1 gives 0.75, and half gives
				// 0.375.
				volume[i].slideBar.scale = new Vector2(level[i] * 1.5f * 0.5f, 0.77f);
			}
			break;

		case popupid.SETTINGS_HELP:
		case popupid.SETTINGS_HELP_AT_START:
		case popupid.SETTINGS_CREDITS:
		case popupid.SETTINGS_NOTICES:
			// Credits and notices use their own key prefix; both help popups share "help".
			string page = popupID == popupid.SETTINGS_CREDITS ? "credits" : popupID == popupid.SETTINGS_NOTICES ? "notices" : "help";
			Say(popupTitle, T(page + "Mess"));
			secretmessageMenuItemContainer.hiddenRecursive = false;
			secretmessageLabel.text = T(page + "textMess");
			if (popupID == popupid.SETTINGS_CREDITS)
				CreativeUK.hidden = false;
			break;

		case popupid.MAIN_MENU_RETURN:
			Msg(T("mainmenuMess"), T("mainmenureturnMess"));
			Button(1, T("yesMess"));
			Button(2, T("noMess"));
			break;

		case popupid.GIVE_DAILY_REWARDS:
			rewardjigglestatus = 0f;
			jigglecount = 0f;
			Say(popupTitle, T("dailyrewardtitleMess", System.Math.Min(5, System.Math.Max(1, PlayerProgress.GetTodaysDayNum()))));
			Say(popuptext1, T("dailyrewardMess"));
			popuptext1.localPositionY = 250f;
			TreasureChestPicture.hidden = false;
			TreasureChestPicture.textureIndex = 0;
			Button(0, T("openMess"));
			popupButton[0].localPositionY = -300f;
			break;

		case popupid.PROMOTE_THE_SALE:
			Msg(T("saleMess"), T("promotesaleMess", System.Math.Max(Exchange.comp.GetCoinsBonusPercentage(), Exchange.comp.GetTokensBonusPercentage())));
			Button(0, T("storeMess"));
			break;

		case popupid.PROMOTE_SPECIALOFFER1:
		case popupid.PROMOTE_SPECIALOFFER2:
			Msg(T("specialofferMess"), T("promotecoinsMess", PlayerProgress.CoinsExtraPercentage));
			Button(0, T("storeMess"));
			break;

		case popupid.PROMOTE_SPECIALOFFER3:
		case popupid.PROMOTE_SPECIALOFFER4:
			Msg(T("specialofferMess"), T("promotetokensMess", PlayerProgress.TokensExtraPercentage));
			Button(0, T("storeMess"));
			break;

		case popupid.PURCHASE_COINS_PROCESSING:
		case popupid.PURCHASE_TOKENS_PROCESSING:
		case popupid.PURCHASE_BUNDLES_PROCESSING:
			Msg(T("storeMess"), T("processingMess"));
			break;

		case popupid.PURCHASE_FAIL:
			Msg(T("storeMess"), T("purchasefailMess"));
			break;

		case popupid.PURCHASE_CANCELLED:
			Msg(T("storeMess"), T("purchasecancelledMess"));
			break;

		case popupid.PURCHASE_COINS_SUCCESS:
		case popupid.PURCHASE_TOKENS_SUCCESS:
		case popupid.PURCHASE_BUNDLES_SUCCESS:
			Msg(T("storeMess"), T("purchasesuccessMess", purchasedstring));
			break;

		case popupid.SHOWING_ADVERT:
			Msg(T("freetokensFlurryMess"), T("showingadvertMess"));
			// Cleared before the advert starts, so only this advert's end releases WaitForPopup.
			Example.comp.showingFAAFullscreenCompletedFlag = false;
			// Removing before adding keeps exactly one subscription however often this page is
			// laid out.
			FAARewards.onRewardGiven -= OnAdvertRewarded;
			FAARewards.onRewardGiven += OnAdvertRewarded;
			VideoAdCascade.instance.ShowAVideoAd(Main.coinsstorerewardedad);
			break;

		case popupid.USED_UP_FLURRY_ADS:
			Msg(T("freetokensFlurryMess"), T("usedupadsMess"));
			break;

		case popupid.FLURRY_ADS_NOT_AVAILABLE:
		case popupid.FLURRY_ADS_ERROR:
			Msg(T("freetokensFlurryMess"), T("adsnotavailableMess"));
			break;

		case popupid.MORE_GAMES:
			Msg(T("moreMess"), T("moregamesMess"));
			// Cleared first so only this screen's close ends the MORE_GAMES wait.
			Example.comp.showingCBMoreAppsCompletedFlag = false;
			Common.MoreGames.Show();
			break;

		case popupid.EVERYTHING_FOUND:
			Msg(T("everythingfoundMess"), string.Empty);
			Button(0, T("okMess"));
			break;
		}
	}

	/// <summary>
	/// The Facebook and Twitter buttons with the tokens a post pays; type 0 is a beaten section,
	/// 1 a beaten quest.
	/// </summary>
	void ShowSharing(int type)
	{
		// The post type is kept for the share that follows. The shown token amounts come from
		// configuration, with a separate key for quest posts.
		facebookposttype = type;
		faceBookButton.hiddenRecursive = false;
		twitterButton.hiddenRecursive = false;
		faceBookButtonText.text = "+" + ConfigHandler.GetInt(type == 0 ? "NumTokensForFacebookPost" : "NumTokensForQuestFacebookPost");
		twitterButtonText.text = "+" + ConfigHandler.GetInt("NumTokensForTweet");
	}

	/// <summary>
	/// The coins and tokens stores show the biggest pack in box 0 (so button b buys pack
	/// count-1-b, as purchasingCoins/Tokens do), a fifth coins pack on button 4 and the advert
	/// buttons; the bundles store shows its two boxes.
	/// </summary>
	void SetUpStore()
	{
		Exchange ex = Exchange.comp;
		bool coins = popupID == popupid.STORE_COINS;
		// With no product list the request is repeated only once, while tryProductsAgain is set.
		if (!Example.comp.doWeHaveOurProducts() && tryProductsAgain)
		{
			tryProductsAgain = false;
			Example.comp.doRequestProducts();
		}
		// The no-adverts picture shows while adverts are still on, that is, before any purchase.
		if (PlayerProgress.GetNoAdverts() == 0)
			noadvertsPicture.hiddenRecursive = false;

		if (popupID == popupid.STORE_BUNDLES)
		{
			Say(popupTitle, T("bundlesMess"));
			// At most two bundle boxes, placed at Y 196 and -154, even if more bundles exist.
			for (int b = 0; b < 2 && b < ex.HowManyBundlesItems(); b++)
			{
				storeboxbuttoncontainer[b].hidden = false;
				storeboxbuttoncontainer[b].localPosition = new Vector2(0f, b == 0 ? 196f : -154f);
				bundlestoreboxButton[b].hiddenRecursive = false;
				bundlesoldpriceText[b].hiddenRecursive = true;
				bundlespriceText[b].text = PriceOf(ex.GetItemIDForBundlesPackNumber(b));
				bundlesdescriptionText[b].text = BundleText(b);
			}
			return;
		}

		Say(popupTitle, T(coins ? "buycoinsMess" : "buytokensMess"));
		int packs = coins ? ex.HowManyCoinsItems() : ex.HowManyTokensItems();
		string unit = T(coins ? "coinsMess" : "tokensMess");
		// Up to four boxes in reverse pack order: with 6 coin packs, boxes 0-3 show packs 5, 4, 3
		// and 2, and button 4 below shows pack 1, which is packs-5 and matches purchasingCoins(4).
		for (int b = 0; b < 4 && b < packs; b++)
		{
			int p = packs - 1 - b;
			// basic is the usual amount, base plus extra free; total is what a purchase gives now.
			// CreditPurchase pays total.
			int basic = coins ? ex.GetBaseAmountForCoinsPackNumber(p) + ex.GetExtraFreeForCoinsPackNumber(p) : ex.GetBaseAmountForTokensPackNumber(p) + ex.GetExtraFreeForTokensPackNumber(p);
			int total = coins ? ex.GetCoinsForItemNumber(p) : ex.GetTokensForItemNumber(p);
			storeboxbuttoncontainer[b].hidden = false;
			(coins ? coinstoreboxButton[b] : tokenstoreboxButton[b]).hiddenRecursive = false;
			Say(storeboxtitleText[b], T(coins ? ex.GetItemNameForCoinNumber(p, 0) : ex.GetItemNameForTokenNumber(p, 0)));
			Say(storeboxline1Text[b], basic + " " + unit);
			// On a sale or special offer the usual amount is struck through beside the new one.
			if (total != basic)
			{
				strikethrough[b].hidden = false;
				Say(storeboxline2Text[b], total + " " + unit);
			}
			storebuybuttonPicture[b].hiddenRecursive = false;
			storebuybuttonText[b].text = PriceOf(coins ? ex.GetItemIDForCoinsPackNumber(p) : ex.GetItemIDForTokensPackNumber(p));
		}
		if (coins && packs > 4)
		{
			Button(4, ex.GetCoinsForItemNumber(packs - 5) + " " + unit + " " + PriceOf(ex.GetItemIDForCoinsPackNumber(packs - 5)));
			popupButton[4].localPosition = new Vector2(-210f, -378f);
		}
		watchadvertButton.hiddenRecursive = false;
		watchadvertText.text = T("watchadvertMess");
		// The free-tokens button appears only in the tokens store and only while GetTapjoyOn is
		// set.
		if (!coins && PlayerProgress.GetTapjoyOn())
		{
			freetokensButton.hiddenRecursive = false;
			freetokensText.text = T("freetokensFlurryMess");
		}
	}
}
