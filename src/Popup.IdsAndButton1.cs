/*
 * Handles the first button on whichever popup is showing. It buys power-up cards with coins,
 * grants or checks tokens, steps through menu screens, starts store purchases and buys trophies,
 * then plays a click sound. Menu navigation pushes the next screen onto the static popupMenuArray
 * stack at popupMenuArrayIndex and sets popupStatus to GOTO_MENU. Closing sets DISMISS_POPUP and
 * usually restartTimerFlag, and follow-up popups wait in the static popupQueue. Other helpers
 * disable the HUD buttons, lay out the card pictures on the buy-cards popup, build the skip-quest
 * text and credit advert rewards.
 */
using UnityEngine;
using Newtonsoft.Json;
using Supersonic;


public partial class Popup : MonoBehaviour
{

/// <summary>
/// NONE is 0, so a new popupid array starts as all NONE, and QueueAPopup treats NONE as a free
/// slot.
/// </summary>
public enum popupid
{
	NONE = 0,
	MAIN_GAME_PAUSE,
	TROPHY_WORD_FOUND,
	QUEST_BEATEN,
	THEMED_SECTION_BEATEN,
	THEMED_SECTION_FAILED,
	FIVE_MORE_CARDS,
	UNDO,
	SHUFFLE,
	FREEMOVE,
	SUITCHANGER,
	JOKER,
	EVILJOKER,
	NOT_ENOUGH_COINS,
	NOT_ENOUGH_TOKENS,
	STORE_MENU,
	STORE_COINS,
	STORE_TOKENS,
	STORE_BUNDLES,
	QUESTS_MENU,
	PROFILE_MENU,
	PROFILE_TROPHIES,
	PROFILE_ACHIEVEMENTS,
	PROFILE_STATS,
	SETTINGS_MENU,
	SETTINGS_AUDIO,
	SETTINGS_HELP,
	SETTINGS_CREDITS,
	SETTINGS_NOTICES,
	ACHIEVEMENT_STREAK,
	ACHIEVEMENT_BIGSCORE,
	ACHIEVEMENT_CARDSREMAINING,
	ACHIEVEMENT_ROTATED,
	ACHIEVEMENT_X_SECTIONS_FOUND,
	SHOW_TROPHY,
	SHOW_SECTION_REWARD,
	SHOW_QUEST_REWARD,
	BUY_TROPHY,
	GIVE_DAILY_REWARDS,
	DAILY_REWARDS,
	PURCHASE_FAIL,
	PURCHASE_CANCELLED,
	PURCHASE_BUNDLES_SUCCESS,
	PURCHASE_TOKENS_SUCCESS,
	PURCHASE_COINS_SUCCESS,
	PURCHASE_SPECIALS_SUCCESS,
	PURCHASE_RESTORE_SUCCESS,
	PURCHASE_BUNDLES_PROCESSING,
	PURCHASE_TOKENS_PROCESSING,
	PURCHASE_COINS_PROCESSING,
	PURCHASE_SPECIALS_PROCESSING,
	PURCHASE_RESTORE_FAIL,
	PURCHASE_RESTORE_PROCESSING,
	PRE_STORE_COINS,
	PRE_STORE_TOKENS,
	PRE_STORE_BUNDLES,
	SHOWING_ADVERT,
	FREE_TOKEN,
	SHOWING_CHARTBOOST,
	MORE_GAMES,
	PROMOTE_THE_SALE,
	PROMOTE_SPECIALOFFER1,
	PROMOTE_SPECIALOFFER2,
	PROMOTE_SPECIALOFFER3,
	PROMOTE_SPECIALOFFER4,
	EVERYTHING_FOUND,
	USED_UP_FLURRY_ADS,
	FLURRY_ADS_NOT_AVAILABLE,
	FLURRY_ADS_ERROR,
	MAIN_MENU_RETURN,
	SETTINGS_HELP_AT_START,
	CONFIRM_UNDO,
	CONFIRM_SHUFFLE,
	CONFIRM_FREEMOVE,
	CONFIRM_SUITCHANGER,
	CONFIRM_JOKER,
	CONFIRM_EVILJOKER,
};

	/// <summary>
	/// Holds up to ten pending popups, and whichAchievement keeps its achievement id at the same
	/// index.
	/// </summary>
	public static popupid[] popupQueue = new popupid[10];
	/// <summary>
	/// Filled by QueueAPopup from Achievements.comp.whichAchievement, at the same index as the
	/// queued popup.
	/// </summary>
	public static int[] whichAchievement = new int[10];
	public static string[] questprogressQueue = new string[10];
	/// <summary>
	/// A stack of menu screens whose top is popupMenuArrayIndex; index 0 is the root screen, and
	/// the index must stay below 20.
	/// </summary>
	public static popupid[] popupMenuArray = new popupid[20];


	/// <summary>
	/// This file moves a popup to DISMISS_POPUP to close it, to GOTO_MENU to show popupMenuArray at
	/// the current index, or back to START.
	/// </summary>
	public enum popupstatus
	{
		NONE,
		PRESTART,
		START,
		WAITING_FOR_INPUT,
		DISMISS_POPUP,
		GOTO_MENU
	};

	/// <summary>
	/// Controls for one group of three trophies, the same grouping of three that
	/// seeIfSetSpecialBackgroundFlag uses.
	/// </summary>
	public struct TrophySet
	{
		public NuiButton button;
		public NuiText trophysetTitle;
		public NuiMultiPicture trophy1;
		public NuiMultiPicture trophy2;
		public NuiMultiPicture trophy3;
		public NuiPicture Trophy1Background;
		public NuiPicture Trophy2Background;
		public NuiPicture Trophy3Background;
	};

	public struct achievement
	{
		public NuiMultiPicture trophyPic;
		public NuiText textTitle;
		public NuiText textTask;
	};

	private static Popup m_component = null;
	public static int questtoskip = 0;

	/// <summary>
	/// Chooses an action from popupID; gosfx picks the sound played at the end, 1 for "select" and
	/// 2 for "xbutton".
	/// </summary>
	public void processPopupButtonPress1()
	{
		int gosfx = 1;
		buttonPress = 1;
		switch(popupID)
		{
		

		//------------------------------------
		//POWERUPS

		case popupid.EVILJOKER:

			// Each power-up case checks that coins cover the price of a pack of three, then passes
			// 3 to the card counter, spends that price, records the amount and cost on
			// Example.comp, logs the purchase, closes the popup and queues a confirmation. With a
			// price of 100 and 99 coins, it pushes NOT_ENOUGH_COINS instead.
			if(PlayerProgress.GetCoins()>=PlayerProgress.getcostper3eviljoker())
			{
				Grid.comp.eviljokerbuttoninfobounce = 0.001f;	
				PlayerProgress.Setnumeviljokercards(3);				
				PlayerProgress.SpendCoins(PlayerProgress.getcostper3eviljoker());
				Example.comp.numbought = 3;
				Example.comp.spentoncards = PlayerProgress.getcostper3eviljoker();
 				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTANGRYJOKERCARDS);

				restartTimerFlag = true;
				popupStatus = popupstatus.DISMISS_POPUP;
				// The confirmation is queued rather than shown, because this popup is being
				// dismissed in the same step.
				comp.QueueAPopup(popupid.CONFIRM_EVILJOKER);
			}
			else
			{
				// Increment first, then store, so the new screen becomes the top of the stack and
				// the old one stays underneath for going back.
				popupMenuArrayIndex++;
				popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
				popupStatus = popupstatus.GOTO_MENU;
			}
		break;

		case popupid.JOKER:
			
			if(PlayerProgress.GetCoins()>=PlayerProgress.getcostper3joker())
			{
				Grid.comp.jokerbuttoninfobounce = 0.001f;	
				PlayerProgress.Setnumjokercards(3);	
				PlayerProgress.SpendCoins(PlayerProgress.getcostper3joker());
				Example.comp.numbought = 3;
				Example.comp.spentoncards = PlayerProgress.getcostper3joker();
				
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTJOKERCARDS);

				restartTimerFlag = true;
				popupStatus = popupstatus.DISMISS_POPUP;
				// Joker and suit changer set the face-up shake timer to 0.25, free move sets it to
				// 1, and the other power-ups leave it unchanged.
				FrontEnd.comp.shakeallfaceuptimer = 0.25f;
				comp.QueueAPopup(popupid.CONFIRM_JOKER);
			}
			else
			{
				popupMenuArrayIndex++;
				popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
				popupStatus = popupstatus.GOTO_MENU;
			}
		break;

		case popupid.SUITCHANGER:
			
			if(PlayerProgress.GetCoins()>=PlayerProgress.getcostper3changer())
			{
				Grid.comp.changerbuttoninfobounce = 0.001f;	
				PlayerProgress.Setnumchangercards(3);	
				PlayerProgress.SpendCoins(PlayerProgress.getcostper3changer());
				Example.comp.numbought = 3;
				Example.comp.spentoncards = PlayerProgress.getcostper3changer();
				
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTSUITCHANGERCARDS);

				restartTimerFlag = true;
				popupStatus = popupstatus.DISMISS_POPUP;
				FrontEnd.comp.shakeallfaceuptimer = 0.25f;
				comp.QueueAPopup(popupid.CONFIRM_SUITCHANGER);
			}
			else
			{
				popupMenuArrayIndex++;
				popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
				popupStatus = popupstatus.GOTO_MENU;
			}
		break;
	
		case popupid.FREEMOVE:
			
			if(PlayerProgress.GetCoins()>=PlayerProgress.getcostper3freemove())
			{
				Grid.comp.freecardinfobounce = 0.001f;	
				PlayerProgress.Setnumfreemovecards(3);	
				PlayerProgress.SpendCoins(PlayerProgress.getcostper3freemove());
				Example.comp.numbought = 3;
				Example.comp.spentoncards = PlayerProgress.getcostper3freemove();
				
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTFREEMOVECARDS);

				restartTimerFlag = true;
				popupStatus = popupstatus.DISMISS_POPUP;
				FrontEnd.comp.shakeallfaceuptimer = 1f;
				comp.QueueAPopup(popupid.CONFIRM_FREEMOVE);
			}
			else
			{
				popupMenuArrayIndex++;
				popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
				popupStatus = popupstatus.GOTO_MENU;
			}
		break;

		case popupid.SHUFFLE:
			
			if(PlayerProgress.GetCoins()>=PlayerProgress.getcostper3shuffle())
			{
				Grid.comp.shufflebuttoninfobounce = 0.001f;	
				PlayerProgress.Setnumshufflecards(3);	
				PlayerProgress.SpendCoins(PlayerProgress.getcostper3shuffle());
				Example.comp.numbought = 3;
				Example.comp.spentoncards = PlayerProgress.getcostper3shuffle();
				
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTSHUFFLECARDS);

				restartTimerFlag = true;
				popupStatus = popupstatus.DISMISS_POPUP;
				comp.QueueAPopup(popupid.CONFIRM_SHUFFLE);
			}
			else
			{
				popupMenuArrayIndex++;
				popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
				popupStatus = popupstatus.GOTO_MENU;
			}
		break;

		case popupid.UNDO:
			
			if(PlayerProgress.GetCoins()>=PlayerProgress.getcostper3undo())
			{
				Grid.comp.undobuttoninfobounce = 0.01f;	
				PlayerProgress.Setnumundocards(3);	
				PlayerProgress.SpendCoins(PlayerProgress.getcostper3undo());
				Example.comp.numbought = 3;
				Example.comp.spentoncards = PlayerProgress.getcostper3undo();
				
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTUNDOCARDS);

				restartTimerFlag = true;
				popupStatus = popupstatus.DISMISS_POPUP;
				comp.QueueAPopup(popupid.CONFIRM_UNDO);
			}
			else
			{
				popupMenuArrayIndex++;
				popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
				popupStatus = popupstatus.GOTO_MENU;
			}
		break;

		//--------------------------------------------
		//TOKEN PURCHASE POPUPS

		case popupid.FIVE_MORE_CARDS:
			// At least one token lets play resume. It lowers the saved good-card likelihood, deals
			// one, brings the top HUD back, stops sound effects, resets puzzle-complete control,
			// clears pause locks on the first valid grid and returns to puzzle mode.
			if(PlayerProgress.GetTokens()>=1)
			{
				PlayerProgress.DecreaseSavedGoodCardLiklihood();
				FrontEnd.comp.dealOneTwoOrThree = 1;
				Info.comp.tophudonoffaim = 1f;
				Sfx.instance.StopSFXs();
				Music.instance.SetVolume();
				Grid.comp.puzzlecompletecontrol = 0f;
				comp.restartTimerFlag = true;
				comp.popupStatus = popupstatus.DISMISS_POPUP;
				PlayerProgress.ClearPauseLockedFlags(Grid.comp.validGrids[0]);
				Grid.comp.SetPuzzleMode();
			}
			else
			{
				// open up the tokens screen, with the extra comment that you need tokens
				Grid.comp.showingfivemore = false;
				comp.popupMenuArrayIndex++;
				popupMenuArray[comp.popupMenuArrayIndex] = popupid.NOT_ENOUGH_TOKENS;
				comp.popupStatus = popupstatus.GOTO_MENU;
			}
			break;
		// Resumes play with the same steps as FIVE_MORE_CARDS and adds one token on top, so 4
		// tokens become 5.
		case popupid.THEMED_SECTION_FAILED:
			FrontEnd.comp.dealOneTwoOrThree = 1;
			Info.comp.tophudonoffaim = 1f;
			Sfx.instance.StopSFXs();
			Music.instance.SetVolume();
			Grid.comp.puzzlecompletecontrol = 0f;
			comp.restartTimerFlag = true;
			comp.popupStatus = popupstatus.DISMISS_POPUP;
			PlayerProgress.ClearPauseLockedFlags(Grid.comp.validGrids[0]);
			PlayerProgress.SetTokens(PlayerProgress.GetTokens()+1);
			Grid.comp.SetPuzzleMode();
			break;
		// When viewModeAim is 0, it closes the popup normally and sets backToMapModeFlag.
		// Otherwise it shuts the popup down on the spot: it hides the cards, starts a fade, resets
		// newGameStatus, restores the buttons and hides the popup container.
		case popupid.MAIN_MENU_RETURN:
			if (Grid.comp.viewModeAim == 0)
			{				
				Info.comp.tophudonoffaim = 1f;
				Sfx.instance.StopSFXs();
				Music.instance.SetVolume();
				Grid.comp.puzzlecompletecontrol = 0f;
				comp.restartTimerFlag = true;
				comp.popupStatus = popupstatus.DISMISS_POPUP;
				comp.backToMapModeFlag = true;
				PlayerProgress.DecreaseSavedGoodCardLiklihood();
			}
			else
			{
				FrontEnd.comp.SwitchAllCardsOnOff(false);
				FrontEnd.comp.fadeDir = 1;
				FrontEnd.comp.fadeVal = 0f;
				Example.newGameStatus= 0;
				PlayerProgress.AdvancePromoOrSocial();
				comp.restoreDisabledButtons();
				comp.popupContainer.hiddenRecursive = true;
				FrontEnd.comp.fadebackground.hidden = true;
				comp.doingPopup = false;
				comp.popupStatus = popupstatus.START;
				// The timer flag is copied to Example.comp before it is cleared; swapping these
				// two lines would always pass false.
				Example.comp.updateTimeFlag = comp.restartTimerFlag;
				comp.restartTimerFlag = false; 
			}
		break;

		// The pause popup's button opens the profile menu and shows the back button.
		case popupid.MAIN_GAME_PAUSE:
			backButton.hidden = false;
			popupMenuArrayIndex++;
			popupMenuArray[popupMenuArrayIndex] = popupid.PROFILE_MENU;
			popupStatus = popupstatus.GOTO_MENU;
			break;
		
		//----------------------------------------------------------------
		//MENUS

		case popupid.STORE_MENU:
			popupMenuArrayIndex++;
			popupMenuArray[popupMenuArrayIndex] = popupid.STORE_TOKENS;
			popupStatus = popupstatus.GOTO_MENU;
		break;

		case popupid.PROFILE_MENU:
			popupMenuArrayIndex++;
			popupMenuArray[popupMenuArrayIndex] = popupid.PROFILE_TROPHIES;
			popupStatus = popupstatus.GOTO_MENU;
		break;

		case popupid.SETTINGS_MENU:
			popupMenuArrayIndex++;
			popupMenuArray[popupMenuArrayIndex] = popupid.SETTINGS_CREDITS;
			popupStatus = popupstatus.GOTO_MENU;
		break;

		//----------------------------------------------------------------
		//STORE

		case popupid.STORE_COINS:
		// Each store screen passes 1 to its purchase helper, matching this method's role as the
		// handler for the first button.
		purchasingCoins(1);
		break;
		case popupid.STORE_TOKENS:
		purchasingTokens(1);
		break;
		case popupid.STORE_BUNDLES:
		purchasingBundles(1);
		break;


		//------------------------------------
		//Not enough stuff
		case popupid.NOT_ENOUGH_COINS:
			// The not-enough screens only close, and set gosfx to 2 for the "xbutton" sound in
			// place of "select".
			restartTimerFlag = true;
			popupStatus = popupstatus.DISMISS_POPUP;
			gosfx = 2;
		break;

		case popupid.NOT_ENOUGH_TOKENS:
			restartTimerFlag = true;
			popupStatus = popupstatus.DISMISS_POPUP;
			gosfx = 2;
		break;
		//------------------------------------
		//TROPHIES & QUESTS

		case popupid.BUY_TROPHY:
		
			// With enough coins, it marks trophytobuy as owned and pops one screen off the menu
			// stack. It hides the back button if the stack is back at the root, shows the screen
			// now on top, then spends the coins, logs the purchase and reports a found trophy to
			// quests. Popping from index 2 shows popupMenuArray[1] and keeps the back button;
			// popping from 1 hides it.
			if(PlayerProgress.GetCoins()<PlayerProgress.getcostpertrophy())
			{
				popupMenuArrayIndex++;
				popupMenuArray[popupMenuArrayIndex] = popupid.NOT_ENOUGH_COINS;
				popupStatus = popupstatus.GOTO_MENU;
			}
			else
			{
				PlayerProgress.SetPlayerOwnsTrophy(trophytobuy);
				popupMenuArrayIndex--;
				if(popupMenuArrayIndex<1)
				{
					backButton.hiddenRecursive = true;
				}
				popupID = popupMenuArray[popupMenuArrayIndex];
				popupStatus = popupstatus.GOTO_MENU;
				PlayerProgress.SpendCoins(PlayerProgress.getcostpertrophy());

				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHT_TROPHY);
				Quests.comp.EventHappened(Quests.questType.FINDATROPHY);

				seeIfSetSpecialBackgroundFlag();
			}
		break;
		}

		// Values other than 1 or 2 play no sound.
		if(gosfx==1)
			Sfx.instance.Play("select");

		if(gosfx==2)
			Sfx.instance.Play("xbutton");
	}


		/// <summary>
		/// Sets disabledButtonsArrayIndex back to 0, then records four flags in the order TOP, NAV,
		/// GRID, NAMEMODE, so the index ends at 4. NAMEMODE_DISABLED is recorded without any
		/// control being disabled here.
		/// </summary>
		void DisableLotsOfButtons()
	{
		disabledButtonsArrayIndex = 0;	

		Info.comp.topTouchButtonsContainer.disabledRecursive = true;
		Info.comp.pauseButton.disabledRecursive = true;

		Grid.comp.Coinsbutton.disabledRecursive = true;
		Grid.comp.Tokensbutton.disabledRecursive = true;
		Grid.comp.progressbutton.disabledRecursive = true;
		Grid.comp.scorebutton.disabledRecursive = true;
		Grid.comp.eviljokerbutton.disabledRecursive = true;
		Grid.comp.jokerbutton.disabledRecursive = true;
		Grid.comp.changerbutton.disabledRecursive = true;
		Grid.comp.freecardbutton.disabledRecursive = true;
		Grid.comp.shufflebutton.disabledRecursive = true;
		Grid.comp.undobutton.disabledRecursive = true;
		disabledButtonsArray[disabledButtonsArrayIndex] = TOP_BUTTONS_DISABLED;
		disabledButtonsArrayIndex++;
		Grid.comp.navButtonsContainer.disabledRecursive = true;
		disabledButtonsArray[disabledButtonsArrayIndex] = NAV_BUTTONS_DISABLED;
		disabledButtonsArrayIndex++;
		Grid.comp.gridContainer.disabledRecursive = true;
		Grid.comp.gridtouch.disabledRecursive = true;
		disabledButtonsArray[disabledButtonsArrayIndex] = GRID_DISABLED;
		disabledButtonsArrayIndex++;
		disabledButtonsArray[disabledButtonsArrayIndex] = NAMEMODE_DISABLED;
		disabledButtonsArrayIndex++;

	}

	public struct volumeControls
	{
		public NuiSlider slider;
		public NuiPicture frontBar;
		public NuiPicture slideBar;
		public NuiText title;
	};

	/// <summary>
	/// Puts the popup in the first NONE slot, so a queue of [UNDO, NONE, ...] receives it at index
	/// 1. It needs a free slot: with all ten filled, the scan runs past the end and throws
	/// IndexOutOfRangeException.
	/// </summary>
	public void QueueAPopup(popupid type)
	{
		bool found = false;
		int i = 0;

		while(found==false)
		{
			if(popupQueue[i] == popupid.NONE)
			{
				popupQueue[i] = type;
				whichAchievement[i] = Achievements.comp.whichAchievement;
				found=true;
			}
			i++;
		}

	}

	/// <summary>
	/// Trophies come in sets of three, and integer division finds the set of the last trophy found.
	/// For trophy 7 the set is 2, so ids 6, 7 and 8 are checked. The flag is set only when all
	/// three are owned, and this method never clears it.
	/// </summary>
	public void seeIfSetSpecialBackgroundFlag()
	{
		int i, trophyset;
		int trophies;
		
		trophyset = PlayerProgress.GetLastTrophyFound()/3;
		trophies=0;
		
		for(i=0;i<3;i++)
		{
			if(PlayerProgress.GetDoesPlayerOwnTrophy(trophyset*3+i) == 1 )
			{
				trophies ++;
			}
		}
		
		if(trophies==3)
		{
			setSpecialBackgroundFlag = true;
		}
	}

	

	
	/// <summary>
	/// Joins the localized "skipMess" text, the quest skip cost, a space and the localized
	/// "coinsMess" text; the integer cost turns into text through string concatenation.
	/// </summary>
	string GetSkipQuestString()
	{
		string returnstring = Supersonic.TextHandler.GetString("skipMess");
		returnstring+=PlayerProgress.getCostPerQuest();
		returnstring+=" ";
		returnstring+=Supersonic.TextHandler.GetString("coinsMess");
		
		return returnstring;
	}

	/// <summary>
	/// Counts this advert as watched. When the new count equals the number needed, it gives one
	/// token, lowers the remaining free-token allowance by one and sets the count back to 0. With 3
	/// needed and 2 already watched, the count reaches 3, a token is given and 0 is saved;
	/// otherwise the raised count is saved.
	/// </summary>
	void GivePlayerReward()
	{
		int awc = PlayerProgress.GetAdvertsWatchedCount();
		awc++;
		if (awc == PlayerProgress.GetAdvertsNeededToGetAToken())
		{
			PlayerProgress.GiveTokens(1);
			int tokensleft = PlayerProgress.GetNumFreeTokensFromWatchingAd();
			tokensleft--;
			PlayerProgress.SetNumFreeTokensLeftForWatchingAdverts(tokensleft);
			awc = 0;
		}
		Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_NEW_REWARDED_AD_WATCHED);

		PlayerProgress.SetAdvertsWatchedCount(awc);		
	}

	/// <summary>
	/// Gives FAARewards.numRewards tokens. If the reward-screen advert flag is set, it clears the
	/// flag, stores the token count for that screen and logs an extra analytics event.
	/// </summary>
	void GivePlayerFlurryReward()
	{
		// For flurry ads, the player would get a variable number of tokens (depending on the item configured on Flurry)
		PlayerProgress.GiveTokens(FAARewards.numRewards);		
		Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_NEW_REWARDED_AD_WATCHED);
		// the advert under the daily gift chest
		if (Main.rewardscreenrewardedad)
		{
			Main.rewardscreenrewardedad = false;
			Main.rewardscreenrewardedadTokensToGive = FAARewards.numRewards;
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_NEW_REWARDSCREENREWARDED_AD_WATCHED);
		}
        
	}

	public int GetAdClickedStatus()
	{
		return AdClickedStatus;
	}

	/// <summary>
	/// Lays out 14 card pictures with texture ti: card 0 is the single, cards 1 to 3 are the
	/// three-pack and cards 4 to 13 are the ten-pack. It then places the three buy buttons at -260,
	/// 0 and 260.
	/// </summary>
	private void SetupPowerupCards1then3then10(int ti)
	{

		for (int cardnum = 0; cardnum < 14; cardnum++)
		{
			cardonpopup[cardnum].hiddenRecursive = false;
			cardonpopup[cardnum].textureIndex = ti;
			cardonpopup[cardnum].localPositionY = -100f;
		}

		//FIRST PER 1
		cardonpopup[0].localRotation = 5f;
		cardonpopup[0].localPositionX = -270f;
		buycardsbutton1.hiddenRecursive = false;
		cardplus[0].hiddenRecursive = false;
		cardplus[0].localPositionX = -190f;
		cardplus[0].localPositionY = -178f;
		cardplustext[0].text = "x1";

		//FIRST PER 3
		cardonpopup[1].localRotation = 5f;
		cardonpopup[1].localPositionX = -20f;
		cardonpopup[2].localRotation = 00f;
		cardonpopup[2].localPositionX = 0f;
		cardonpopup[3].localRotation = -5f;
		cardonpopup[3].localPositionX = 20f;
		
		cardplus[1].hiddenRecursive = false;
		cardplus[1].localPositionX = 70f;
		cardplus[1].localPositionY = -178f;
		cardplustext[1].text = "x3";

		buycardsbutton2.hiddenRecursive = false;
		

		//FIRST PER 10
		for (int cardnum = 4; cardnum < 14; cardnum++)
		{
			// Fans out the ten-pack: rotation is (cardnum-9)*-2-6 and x is 210+6*cardnum. Card 4
			// gets rotation 4 and x 234; card 13 gets rotation -14 and x 288.
			cardonpopup[cardnum].localRotation = (cardnum-9)*-2f - 6f;
			cardonpopup[cardnum].localPositionX = 250f+cardnum*6f - 40f;
		}
		
		cardplus[2].hiddenRecursive = false;
		cardplus[2].localPositionX = 330f;
		
		cardplus[2].localPositionY = -178f;
		cardplustext[2].text = "x10";

		buycardsbutton3.hiddenRecursive = false;


		//DOWN TO THREE
		buycardsbutton1.localPositionX = -260f;
		buycardsbutton2.localPositionX = 0f;
		buycardsbutton3.localPositionX = 260f;
	}



	/// <summary>
	/// The two-offer layout changes only cards 0 to 3 and the first two buttons, placing them at
	/// -125 and 125. Cards 4 to 13 and buycardsbutton3 keep whatever state they already had.
	/// </summary>
	private void SetupPowerupCards1then3(int ti)
	{	
		for (int cardnum = 0; cardnum < 4; cardnum++)
		{
			cardonpopup[cardnum].hiddenRecursive = false;
			cardonpopup[cardnum].textureIndex = ti;
			cardonpopup[cardnum].localPositionY = -100f;
		}
		
		//FIRST PER 1
		cardonpopup[0].localRotation = 5f;
		cardonpopup[0].localPositionX = -145f;
		buycardsbutton1.hiddenRecursive = false;
		cardplus[0].hiddenRecursive = false;
		cardplus[0].localPositionX = -65f;
		cardplus[0].localPositionY = -178f;
		cardplustext[0].text = "x1";
		
		//FIRST PER 3
		cardonpopup[1].localRotation = 5f;
		cardonpopup[1].localPositionX = 105f;
		cardonpopup[2].localRotation = 00f;
		cardonpopup[2].localPositionX = 125f;
		cardonpopup[3].localRotation = -5f;
		cardonpopup[3].localPositionX = 145f;
		
		cardplus[1].hiddenRecursive = false;
		cardplus[1].localPositionX = 195f;
		cardplus[1].localPositionY = -178f;
		cardplustext[1].text = "x3";
		
		buycardsbutton2.hiddenRecursive = false;
		
		//DOWN TO THREE
		buycardsbutton1.localPositionX = -125f;
		buycardsbutton2.localPositionX = 125f;
	}
}
