/*
 * Runs the game from one scene object. It fits the cameras to the screen shape, builds the whole
 * interface under one root node, and loads text, config and player progress. It then starts
 * coroutines that wait a second before setting up in-app purchases, the more-games feed, banner
 * polling and the analytics user ID. Every frame Update advances timers, saves progress and runs
 * the block for the current static gameStatus. That block sets the static backStatus and may queue
 * daily-reward, sale or special-offer popups. Store and ad callbacks write their outcomes into
 * public status enums and flags on the instance reached through comp, and
 * setUpFlurryAnalyticsEvent turns an enum value into a named event with parameters.
 */
using FAA = Supersonic.FlurryWindowsBlackJackAnalytics;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Prime31;
using IAP = Supersonic.IAPManager;
using IAPManager = Supersonic.IAPManager;
using SocialGamingManager = Supersonic.SocialGamingManager;



public class Example : MonoBehaviour
{
    /// <summary>
    /// Cache state shared by the more-games feed and the banner and fullscreen reward slots.
    /// NOTREADY means waiting or about to retry, READY means loaded, and FAIL is set after a failed
    /// load or after RemoveBannerAd takes the banner down.
    /// </summary>
    public enum CBStatus
    {
        CB_CACHE_NOTREADY,
        CB_CACHE_READY,
        CB_CACHE_FAIL
    }

    /// <summary>
    /// Progress of the product catalog request. KICK_FAIL is written before every request and stays
    /// if the store refuses to start it. GETTING_PRODUCTS means a started request is still pending,
    /// and FAIL or SUCCESS is the outcome written by OnRequestCompleted.
    /// </summary>
    public enum PRODUCTSStatus
    {
        PRODUCTS_KICK_FAIL,
        PRODUCTS_GETTING_PRODUCTS,
        PRODUCTS_FAIL,
        PRODUCTS_SUCCESS
    }


    /// <summary>
    /// Events handled by setUpFlurryAnalyticsEvent. Each case logs a string literal spelled like
    /// its member, so renaming a member does not change the name that is reported.
    /// </summary>
    public enum flurryEvent
    {
        FE_PUZZLE_SECTION_UNLOCKED,
        FE_SECTION_COMPLETE,
        FE_SECTION_FAILED,
        FE_TROPHY_FOUND,
        FE_QUEST_BEATEN,
        FE_ACHIEVEMENT_COMPLETED,
        FE_MORE_GAMES_CLICKED,
        FE_REPLAY_PUZZLE_START,
        FE_REPLAY_PUZZLE_WON,
        FE_DAILY_REWARD1,
        FE_DAILY_REWARD2,
        FE_DAILY_REWARD3,
        FE_DAILY_REWARD4,
        FE_DAILY_REWARD5,
        FE_POSTED_TO_FACEBOOK,
        FE_TWEETED_TO_TWITTER,
        FE_PROGRESS_PAGE_SHOWN,
        FE_QUESTS_PAGE_SELECTED,
        FE_TROPHIES_PAGE_SELECTED,
        FE_ACHIEVEMENTS_PAGE_SELECTED,
        FE_STATS_PAGE_SELECTED,
        FE_FACEBOOK_LIKE,
        FE_TWITTER_FOLLOW,
        FE_WORDSEARCH_CLICKED,
        FE_CROSSWORD_CLICKED,
        FE_SUDOKU_CLICKED,
        FE_JIGSAW_CLICKED,
        FE_PICTURECROSS_CLICKED,
        FE_MAHJONG_CLICKED,
        FE_OCCW_CLICKED,
        FE_PURCHASE_MADE,
        FE_TOKEN_HUD_ICON_CLICKED,
        FE_COIN_HUD_ICON_CLICKED,
        FE_TOKENS_PURCHASED_ITEM0,
        FE_TOKENS_PURCHASED_ITEM1,
        FE_TOKENS_PURCHASED_ITEM2,
        FE_TOKENS_PURCHASED_ITEM3,
        FE_COINS_PURCHASED_ITEM1,
        FE_COINS_PURCHASED_ITEM2,
        FE_COINS_PURCHASED_ITEM3,
        FE_COINS_PURCHASED_ITEM4,
        FE_COINS_PURCHASED_ITEM5,
        FE_BUNDLES_PURCHASED_ITEM0,
        FE_BUNDLES_PURCHASED_ITEM1,
        FE_STORE_MENU_CLICKED,
        FE_COINS_MENU_CLICKED,
        FE_TOKENS_MENU_CLICKED,
        FE_BUNDLES_MENU_CLICKED,
        FE_SPECIALS_MENU_CLICKED,
        FE_NEW_REWARDED_AD_CLICKED,
        FE_NEW_REWARDED_AD_WATCHED,
		FE_NEW_REWARDSCREENREWARDED_AD_WATCHED,
        FE_GET_MORE_COINS_POPUP_SHOWN,
        FE_GET_MORE_TOKENS_POPUP_SHOWN,
        FE_GET_MORE_COINS_OK_CLICKED,
        FE_GET_MORE_TOKENS_OK_CLICKED,
        FE_CHARTBOOST_INTERSTITIAL_CLICK,
        FE_BOUGHT_TROPHY,
        FE_QUEST_BOUGHT,
        FE_USEDUNDOCARD,
        FE_USEDFREEMOVECARD,
        FE_USEDSHUFFLECARD,
        FE_USEDJOKERCARD,
        FE_USEDANGRYJOKERCARD,
        FE_USEDSUITCHANGERCARD,
        FE_SALE_POPUP_SHOWN,
        FE_SALE_POPUP_CLICKED,
        FE_SPECIALOFFER1_POPUP_SHOWN,
        FE_SPECIALOFFER1_POPUP_CLICKED,
        FE_SPECIALOFFER2_POPUP_SHOWN,
        FE_SPECIALOFFER2_POPUP_CLICKED,
        FE_SPECIALOFFER3_POPUP_SHOWN,
        FE_SPECIALOFFER3_POPUP_CLICKED,
        FE_SPECIALOFFER4_POPUP_SHOWN,
        FE_SPECIALOFFER4_POPUP_CLICKED,
        FE_BOUGHTUNDOCARDS,
        FE_BOUGHTSHUFFLECARDS,
        FE_BOUGHTFREEMOVECARDS,
        FE_BOUGHTJOKERCARDS,
        FE_BOUGHTANGRYJOKERCARDS,
        FE_BOUGHTSUITCHANGERCARDS
    };

    /// <summary>
    /// Languages with localised text. NONE is only the not-yet-resolved marker for the static cache
    /// read by GetLanguageEnum.
    /// </summary>
    public enum lang
    {
        NONE,
        ENGLISH,
        FRENCH,
        GERMAN,
        ITALIAN,
        SPANISH,
        PORTUGUESE,
        RUSSIAN
    };

    /// <summary>
    /// Seconds counted in the start menu before the bootup placement is tried. Starting at 2 means
    /// the first eligible frame checks availability at once. A miss sets it to 1, so the next check
    /// comes about one second of start-menu frames later.
    /// </summary>
    static float DelayOnTapjoyPlacementOnBootup = 2f;




    /// <summary>
    /// Main orthographic camera. Awake reads its aspect and may change its size or aspect, and
    /// Start sizes TouchBox from the adjusted result.
    /// </summary>
    public UnityEngine.Camera referenceCamera;
	public NuiControlRenderer fontRenderer;
	public NuiControlRenderer mainBlendRenderer;
	public NuiControlRenderer mainSolidRenderer;
	public NuiControlRenderer gridBlendRenderer;
	public NuiControlRenderer gridFontRenderer;
	public NuiControlRenderer lisamosaicBlendRenderer;
	public NuiControlRenderer jigsaw_1BlendRenderer;
	public NuiControlRenderer fadeBlendRenderer;
	public NuiControlRenderer popupBlendRenderer;
	public NuiControlRenderer popupFontRenderer;
	public NuiControlRenderer popupTrophyRenderer;
	public NuiControlRenderer trophyFontRenderer;
    public NuiControlRenderer powerupCardsRenderer;
	public NuiControlRenderer backgroundSolidRenderer;
	public NuiControlRenderer backgroundBlendRenderer;
	public NuiControlRenderer background2SolidRenderer;
	public NuiControlRenderer background2BlendRenderer;
	public NuiControlRenderer background3SolidRenderer;
	public NuiControlRenderer background3BlendRenderer;
	public NuiControlRenderer background4SolidRenderer;
	public NuiControlRenderer background4BlendRenderer;
	public NuiControlRenderer megastreakBlendRenderer;
	/// <summary>
	/// Second camera that Awake keeps at the same orthographic size, or the same minimum aspect, as
	/// referenceCamera.
	/// </summary>
	public UnityEngine.Camera pcam;
	public bool mapFromMenuFlag = true;

    /// <summary>
    /// Root node that Start creates; every menu, grid, popup and tutorial is built under it.
    /// </summary>
    NuiRoot root;

    /// <summary>
    /// Set once the bootup placement has been shown, so Update stops trying for the rest of the
    /// process. Being static, it survives this object being recreated.
    /// </summary>
    public static bool DoneTapjoyPlacementOnBootup = false;

    /// <summary>
    /// Ad space names handed to the ads manager. RemoveBannerAd removes whatever is shown in
    /// topBannerAdSpace.
    /// </summary>
    public static string topBannerAdSpace = "WBST Android Banner Top";
    public static string fullscreenAdSpace = "WBST Android Rewards";


	/// <summary>
	/// Start clears this flag. While it is true, the PLAYING_GAME block of Update counts play time.
	/// </summary>
	public bool updateTimeFlag = false;
	/// <summary>
	/// Part-second remainders: timeDelta carries time toward the next whole second of play, and
	/// timeDelta5 carries time toward the next ten-second quest and save step.
	/// </summary>
	public float timeDelta = 0.0f;
	public float timeDelta5 = 0.0f;
    /// <summary>
    /// Remainder carried between frames so that Update calls PlayerProgress.DecTokenTime exactly
    /// once per whole elapsed second.
    /// </summary>
    public float tokentimeDelta = 0.0f;

    /// <summary>
    /// Seconds counter that Update runs down to zero and clamps there. On Amazon builds it is held
    /// at 1 every frame.
    /// </summary>
    public float advertTime = 0.0f;

    /// <summary>
    /// Read as "Cards bought" and "Coins spent" by the card-purchase analytics events. This class
    /// only reads them.
    /// </summary>
    public int numbought = 0;
    public int spentoncards = 0;

    

    

    /// <summary>
    /// Values shared by gameStatus, newGameStatus, backStatus and menuArray. Each value selects one
    /// block in the Update switch.
    /// </summary>
    public const int START_MENU = 0;
	public const int PLAYING_GAME = 1;
	public const int MAP_SELECTION = 2;


    /// <summary>
    /// Current screen. It is static so other classes can read or switch it, and Update dispatches
    /// on it every frame.
    /// </summary>
    static public int gameStatus = START_MENU;
    public static int newGameStatus = START_MENU;



    /// <summary>
    /// Menu history. Start allocates 50 fixed slots and puts START_MENU at index 0 with
    /// menuArrayIndex 0.
    /// </summary>
    public int[] menuArray;
    public int menuArrayIndex;

    public float musicVolume;
    public float sfxVolume;

    /// <summary>
    /// Puzzle-mode step. Start sets it to 0. A value of 1 makes the next MAP_SELECTION or
    /// PLAYING_GAME frame call SetPuzzleMode once and move it to 2. PLAYING_GAME returns it to 0
    /// once viewModeAim rises above zero.
    /// </summary>
    public int TTStatus = 0;


    

    /// <summary>
    /// Outcomes left by OnPurchaseCompleted and OnRestoreCompleted. The OK flags record that a
    /// callback arrived, and the result fields record how it went. This class never clears the
    /// flags.
    /// </summary>
    public bool requestPurchaseOK = false;
    public bool requestRestoreOK = false;
    public IAP.PurchaseResult requestPurchaseResult = 0;
    public bool requestRestoreResult = false;
    /// <summary>
    /// Store IDs of the exchange items. IAPInit fills them in item order before the catalog
    /// request.
    /// </summary>
    public string[] productIds;
    /// <summary>
    /// Catalog from the last successful request, and the restored transactions searched by
    /// didWeRestore. Both start as empty lists, never null.
    /// </summary>
    public IAP.ProductList allProducts = new IAP.ProductList();
    public IAP.TransactionList allTransactions = new IAP.TransactionList();
    /// <summary>
    /// Product being bought. OnPurchaseCompleted reads its price text and currency code, so it must
    /// be set before a purchase result arrives.
    /// </summary>
    public IAP.Product iapproduct = null;

    /// <summary>
    /// Cache status and completion flag for the main interstitial. The flag is only ever set true
    /// here, by onShowingCBMainInterstitialCompleted.
    /// </summary>
    public CBStatus CBMainInterstitialStatus = CBStatus.CB_CACHE_NOTREADY;
    public bool showingCBMainInterstitialCompletedFlag = false;

    /// <summary>
    /// The more-games status is written by the feed's load events and by
    /// OnCBCacheMoreAppsCompleted. The flag is set by the feed's close event and by
    /// onShowingCBMoreAppsCompleted.
    /// </summary>
    public CBStatus CBMoreAppsStatus = CBStatus.CB_CACHE_NOTREADY;
    public bool showingCBMoreAppsCompletedFlag = false;

    public CBStatus FAABottomBannerStatus = CBStatus.CB_CACHE_NOTREADY;
    public CBStatus FAAFullscreenRewardStatus = CBStatus.CB_CACHE_NOTREADY;

    /// <summary>
    /// Written together by onShowingFAAFullscreenCompleted, with the success value stored before
    /// the flag.
    /// </summary>
    public bool showingFAAFullscreenCompletedFlag = false;
    public bool showingFAAFullscreenSucess = false;

    public PRODUCTSStatus requestProductsStatus = PRODUCTSStatus.PRODUCTS_KICK_FAIL;

    /// <summary>
    /// Device identifier sent as playerID with every analytics event. It is null until FAABootStuff
    /// runs, one second after Start.
    /// </summary>
    public string userID = null;


    /// <summary>
    /// Instance stored by Awake and returned by comp. It is null before any Awake, and a later
    /// instance's Awake replaces it.
    /// </summary>
    static Example m_component;

    public static Example comp
    {
        get
        {
            return m_component;
        }
    }


    // Use this for initialization
    void Awake()
	{
        // Registers this object as the shared instance before anything else. realAspectRatio is
        // then read before any camera change, so SetupGridCamera later works from the true screen
        // shape, not from a clamped aspect.
        m_component = this;


        realAspectRatio = referenceCamera.aspect;



		// 0.666667 divided by the aspect exceeds 1 only on screens narrower than that aspect.
		// Example: aspect 0.5 gives 1.3333 and takes the first branch, while aspect 0.75 gives
		// 0.8889 and takes the else branch.
		float orthosizescalefactor_ref = 0.666667f / referenceCamera.aspect;
		orthosizescalefactor = orthosizescalefactor_ref;

        // Narrow screens keep their aspect but grow the orthographic size, so the visible width
        // equals what aspect 0.666667 would show at the old size. Example: aspect 0.5 and size 5
        // give size 6.6667 on both cameras, for a width of 6.6667 world units.
        // realorthographicSize is stored before this change.
        if(orthosizescalefactor > 1f){
            realorthographicSize = referenceCamera.orthographicSize;
            SetupGridCamera ();
            orthosizescalefactor_ref *= referenceCamera.orthographicSize;
            referenceCamera.orthographicSize = orthosizescalefactor_ref;
            pcam.orthographicSize = orthosizescalefactor_ref;
        } else {
            // Wider screens keep their size. An aspect below 0.666667 is raised to it, and pcam is
            // checked separately from referenceCamera.
            if (referenceCamera.aspect < 0.666667f) {
                referenceCamera.aspect = 0.666667f;
            }

            if (pcam.GetComponent<Camera> ().aspect < 0.666667f) {
                pcam.GetComponent<Camera> ().aspect = 0.666667f;
            }

            realorthographicSize = referenceCamera.orthographicSize;
            SetupGridCamera ();
        }
    }

    /// <summary>
    /// Builds the game once Awake has fitted the cameras. Touch boxes get the final view size, and
    /// the A/B group is decided before text and config load. Progress loads after config, and every
    /// UI piece is created under root before the store, ad and analytics coroutines start.
    /// </summary>
    void Start()
    {
     // Full view size in world units. Example: size 6.6667 and aspect 0.5 give 13.333 high by
     // 6.6667 wide for TouchBox.orthoSize.
     float orthoHeight = referenceCamera.orthographicSize * 2F;
     float orthoWidth = orthoHeight * referenceCamera.aspect;
     Vector2 myOrthoSize = new Vector2(orthoWidth, orthoHeight);

     TouchBox.orthoSize = myOrthoSize;
        

        
    
        root = NuiRoot.Create("root", this.transform);
        // Must come before SetupAllExternalData, because ReloadConfig chooses config or config_B
        // from PlayerProgress.GetAorB.
        PlayerProgress.DecideAorBConsideringSaveState();

        showLoadingToast();

        SetupAllExternalData();
        // Progress is loaded after the text, puzzle and config setup in SetupAllExternalData.
        PlayerProgress.LoadProgress();




        // common to android and amazon
        TJSystem.onPlacementClosed += (name) => 
            {
                // Runs whenever any placement closes. It starts the delayed balance rechecks, asks
                // for the balance immediately, and requests the offerwall placement again.
                StartCoroutine(RequestTJPoints());
                TJManager.system.RequestCurrencyBalance(null);
                TJManager.system.RequestPlacement("offerwall", null);
            };


        Grid.comp.lastpuzzlesolved = -1;

        TTStatus = 0;
        updateTimeFlag = false;
		timeDelta = 0.0f;
		timeDelta5 = 0.0f;
        tokentimeDelta = 0f;
        // Pieces are added under root in this order, backgrounds and the puzzle map first and the
        // tutorial last. The card sprites are created switched off.
        Grid.comp.Createbackground(root);
		FrontEnd.comp.CreatePuzzleMap(root);
		FrontEnd.comp.CreateCardSprites(root);
		FrontEnd.comp.SwitchAllCardsOnOff(false);
		Titles.comp.CreateTitles(root,fontRenderer);
		Grid.comp.CreateGrid (referenceCamera, root, fontRenderer);
		Info.comp.CreateInfo (fontRenderer, root);
		FrontEnd.comp.CreateMainMenu (fontRenderer, root);
        Popup2.comp.CreatePopup(root);


        
        Tutorials.comp.CreateTutorial(root);

        menuArray = new int[50]; // big enouigh for now??
        menuArrayIndex = 0;
        menuArray[menuArrayIndex] = START_MENU;



   



        // HUD text is refreshed from the progress loaded above, and current quests are checked
        // against that progress.
        Info.comp.tophudonoffaim = 0f;
        Info.comp.UpDateVCText();
        Info.comp.UpDateProgressText();
        Quests.comp.ensureCurrentQuestsAreBeatable();

        // The store, ad and analytics coroutines each wait one second before doing anything.
        // seeIfRefreshRewardAds runs now, before the first Update.
        StartCoroutine(IAPInit());
        StartCoroutine(CBandFAAInit());
        seeIfRefreshRewardAds();

      
        // Accepting the rating prompt stops further prompts and grants 20 tokens.
        RateThisApp.onRateNowOk += () =>
        {
            PlayerProgress.SetNoMoreRateThisApp();
            PlayerProgress.GiveTokens(20);
        };





        StartCoroutine(FAABootStuff());







        if (Splash.instance != null)// prefered over _testing__ because it works also with scene offsets (level loading started by 'Continue')
        {
            // Deactivated before Destroy so it vanishes this frame, since Unity's Destroy only
            // takes effect at the end of the frame.
            Splash.instance.gameObject.SetActive(false);
            GameObject.Destroy(Splash.instance.gameObject);
        }

        PlayerProgress.AdvancePromoOrSocial();


    }


    /// <summary>
    /// Shows an Android toast with the loading word for the cached language. Languages without a
    /// case, including English, keep the default text.
    /// </summary>
    void showLoadingToast(){
        string s = "Loading"; //default english

		switch (GetLanguageEnum()){
		    case lang.FRENCH: s = "Chargement";break;
		    case lang.GERMAN: s = "Verladung"; break;
		    case lang.ITALIAN: s = "Caricamento"; break;
		    case lang.PORTUGUESE: s = "Carregamento" ; break;
		    case lang.RUSSIAN: s = "загрузка" ; break;
		    case lang.SPANISH: s = "Loading" ; break;

        }
        EtceteraAndroid.showToast (s,false);
    }



    System.Collections.IEnumerator RequestTJPoints() 
    {
        // Wait for the TapJoy placement to be closed. But closed happens when you start to drag the placement back off the
        // screen, so the balance is asked for again a few times afterwards.
        yield return new WaitForSeconds(1.0f);
        // With the waits in this coroutine, the balance is requested 1, 4 and 14 seconds after the
        // close.
        TJManager.system.RequestCurrencyBalance(null);
        yield return new WaitForSeconds(3.0f);
        TJManager.system.RequestCurrencyBalance(null);
        yield return new WaitForSeconds(10.0f);
        TJManager.system.RequestCurrencyBalance(null);
    }


	/// <summary>
	/// One second after Start, sends the device's unique identifier as the analytics user. Events
	/// logged before then carry a null playerID.
	/// </summary>
	private System.Collections.IEnumerator FAABootStuff() 
	{
		yield return new WaitForSeconds(1.0f);
		userID = SystemInfo.deviceUniqueIdentifier;	
		FAAManager.system.SetUserInfo(userID, null,null);
	}


    /// <summary>
    /// Waits one second, then copies each exchange item's store ID into productIds at the same
    /// index and requests their details. With no exchange items, the array is empty.
    /// </summary>
    private System.Collections.IEnumerator IAPInit() 
	{
        yield return new WaitForSeconds (1.0f);

		productIds = new string[Exchange.comp.HowManyItems ()];
		for (int i = 0; i < Exchange.comp.HowManyItems (); i++) {
			productIds [i] = Exchange.comp.GetItemID (i);
		}
			
		doRequestProducts ();

	}

	/// <summary>
	/// Public so the catalog can be requested again later. Amazon builds first request a restore
	/// whose transactions go to OnRestoreCompletedAmazon.
	/// </summary>
	public void doRequestProducts(){

		if (AndroidUtils.isAmazonBuild) {
			IAPManager.system.Restore (OnRestoreCompletedAmazon); // on restore delivers transactions (sales), and client has not tried to buy anything.
		}

		// Reset first so a refused request leaves KICK_FAIL. After a started request, the check
		// keeps a SUCCESS or FAIL that OnRequestCompleted may already have written during Request,
		// instead of overwriting it with GETTING_PRODUCTS.
		requestProductsStatus = PRODUCTSStatus.PRODUCTS_KICK_FAIL;
		if (IAPManager.system.Request (productIds, OnRequestCompleted) == true) {
			if (requestProductsStatus != PRODUCTSStatus.PRODUCTS_SUCCESS && requestProductsStatus != PRODUCTSStatus.PRODUCTS_FAIL) {
				requestProductsStatus = PRODUCTSStatus.PRODUCTS_GETTING_PRODUCTS;
			}
		} 
	}

	/// <summary>
	/// One second after Start, clears both cache statuses and loads the more-games feed with
	/// Main.MGconfig. Its success, failure and close events then drive CBMoreAppsStatus and the
	/// completion flag.
	/// </summary>
	private System.Collections.IEnumerator CBandFAAInit() 
    {
        yield return new WaitForSeconds (1.0f);


        CBMainInterstitialStatus = CBStatus.CB_CACHE_NOTREADY;
        CBMoreAppsStatus = CBStatus.CB_CACHE_NOTREADY;



        Common.MoreGames.Load(Main.MGconfig);
        Common.MoreGames.onLoadSucceeded += () =>
        {
            CBMoreAppsStatus = CBStatus.CB_CACHE_READY;
        };

        Common.MoreGames.onLoadFailed += () =>
        {
             CBMoreAppsStatus = CBStatus.CB_CACHE_FAIL;
        };

        Common.MoreGames.onClose += () =>
        {
            showingCBMoreAppsCompletedFlag = true;
        };




        FAABottomBannerStatus = CBStatus.CB_CACHE_NOTREADY;

		// Banner polling starts only when both the no-adverts value and the tap-joy-pressed value
		// are 0.
		if (PlayerProgress.GetNoAdverts () == 0 && PlayerProgress.GetTapJoyPressed () == 0) {
			StartCoroutine (FlurryBottomBannerInit ());
		}

    }

	/// <summary>
	/// Does nothing when config FlurryBannersOn is 0. Otherwise it marks the banner FAIL and
	/// removes the ad in topBannerAdSpace. If FlurryBottomBannerInit is still polling, it turns
	/// FAIL back into NOTREADY on its next 30-second tick.
	/// </summary>
	public void RemoveBannerAd(){
		int FlurryBannersOn = Supersonic.ConfigHandler.GetInt ("FlurryBannersOn");
		if (FlurryBannersOn == 0) {
			return;
		}
		FAABottomBannerStatus = CBStatus.CB_CACHE_FAIL;
		FAAManager.system.RemoveAd (topBannerAdSpace);
	}

	/// <summary>
	/// Polls every 30 seconds and re-reads FlurryBannersOn each time, so a config reload can stop
	/// it. A FAIL status is reset to NOTREADY, and the loop ends once the status is READY.
	/// </summary>
	private System.Collections.IEnumerator FlurryBottomBannerInit(){
		while (true) {
			yield return new WaitForSeconds (30f);

			int FlurryBannersOn = Supersonic.ConfigHandler.GetInt ("FlurryBannersOn");
			if (FlurryBannersOn == 0) {
				yield break;
			}

			if (FAABottomBannerStatus == CBStatus.CB_CACHE_FAIL) {
				FAABottomBannerStatus = CBStatus.CB_CACHE_NOTREADY;
			}
			if (FAABottomBannerStatus == CBStatus.CB_CACHE_READY) {
				yield break;
			}
		}
	}


	/// <summary>
	/// Every 30 seconds, resets a failed fullscreen reward cache to NOTREADY. It skips turns while
	/// the player has no free ad tokens left or the grid's viewModeAim is not 0. The loop has no
	/// exit.
	/// </summary>
	private System.Collections.IEnumerator FlurryFullscreenInit(){
		while (true) {

			yield return new WaitForSeconds (30f);

			if(PlayerProgress.GetNumFreeTokensFromWatchingAd() == 0){
				continue;
			}
			if(Grid.comp.viewModeAim != 0){
				continue;
			}


			if (FAAFullscreenRewardStatus == CBStatus.CB_CACHE_FAIL) {

				startFAAFullscreenRewardFetchCache ();

			}



		}

	}



    /// <summary>
    /// The success value is stored before the flag is raised, so code that sees the flag reads the
    /// matching outcome.
    /// </summary>
    public void onShowingFAAFullscreenCompleted(bool success,string str){
		showingFAAFullscreenSucess = success;
		showingFAAFullscreenCompletedFlag = true;

	}

	/// <summary>
	/// Only moves the status back to NOTREADY.
	/// </summary>
	public void startFAAFullscreenRewardFetchCache(){
		FAAFullscreenRewardStatus = CBStatus.CB_CACHE_NOTREADY;
	}

    /// <summary>
    /// Maps a cache result onto CBMoreAppsStatus, the same way the feed's own load events do.
    /// </summary>
    public void OnCBCacheMoreAppsCompleted(bool success)
    {
        if (success == true)
        {
            CBMoreAppsStatus = CBStatus.CB_CACHE_READY;
        }
        else
        {
            CBMoreAppsStatus = CBStatus.CB_CACHE_FAIL;
        }
        
    }

    public void onShowingCBMainInterstitialCompleted()
    {
        // The analytics event is logged before the completion flag is raised.
        comp.setUpFlurryAnalyticsEvent(flurryEvent.FE_CHARTBOOST_INTERSTITIAL_CLICK);
        showingCBMainInterstitialCompletedFlag = true;
    }

    public void onShowingCBMoreAppsCompleted()
    {
        showingCBMoreAppsCompletedFlag = true;
    }
    


    /// <summary>
    /// Store catalog callback. The status is marked FAIL first, so any failed request stays there.
    /// Outside Amazon builds, each product is flagged consumable from the exchange table. A
    /// consumable already in the Purchased state turns adverts off, removes the banner, and is
    /// consumed through GoogleIAB, which frees it to be bought again. The catalog is stored only on
    /// success.
    /// </summary>
    public void OnRequestCompleted(bool success, string error, IAP.ProductList products)
	{


		// Set on every callback, whether or not it succeeded.
		Popup.comp.tryProductsAgain = true;

		requestProductsStatus = PRODUCTSStatus.PRODUCTS_FAIL;	
		bool consume = false;
		// Holds one transaction per owned consumable, with quantity 1. Only the product IDs are
		// used, to build the consume list.
		IAP.TransactionList alreadybought = new IAP.TransactionList();

		if (success) {

			if (!AndroidUtils.isAmazonBuild) {
                
				foreach (IAP.Product product in products)
    			{
					if (Exchange.comp.getConsumableFromProductID (product.id)) {
						product.isConsumable = true;
                        IAP.Transaction at = new IAP.Transaction();
						at.productId = product.id;
						at.quantity = 1;
						if (product.purchaseState != null && product.purchaseState == IAP.PurchaseState.Purchased) {
							alreadybought.Add (at);
							consume = true;
							PlayerProgress.SetNoAdverts();
							RemoveBannerAd();
						}
					} else {
						product.isConsumable = false;
					}
				}
			}



			if (consume) {
				// Example: two owned consumables give a two-element ID array, consumed in a single
				// call.
				string[] sg = new string[alreadybought.Count];
				for (int i = 0; i < alreadybought.Count; i++) {
                    string ads = alreadybought[i].productId;
					sg[i] = ads;
				}

				if (sg.Length > 0) {
					GoogleIAB.consumeProducts (sg);
				}
				consume = false;
			}

	

			// Replaces the stored catalog only on success. Amazon builds store it without
			// consumable flags set here.
			allProducts = products;
			requestProductsStatus = PRODUCTSStatus.PRODUCTS_SUCCESS;

		}




	}

    /// <summary>
    /// True only after a successful catalog request. It is false before the first request, while a
    /// request is pending, and after a failure.
    /// </summary>
    public bool doWeHaveOurProducts()
    {
        if (requestProductsStatus == PRODUCTSStatus.PRODUCTS_SUCCESS)
		{
            return true;
        }

        return false;
    }

    /// <summary>
    /// Records the outcome for later polling. For a completed purchase, the revenue sent is the
    /// price text from its first digit or dot onward, so "$4.99" sends "4.99", and the receipt is
    /// sent as the content ID. A price with no digit or dot logs an error event instead.
    /// </summary>
    public void OnPurchaseCompleted(IAP.PurchaseResult result, string error, IAP.Transaction transaction)
	{


		
		requestPurchaseOK = true;
        requestPurchaseResult = result;



		
		if (result == IAP.PurchaseResult.Purchased) {
			double priceDouble = 0;
			int i = iapproduct.price.IndexOfAny("0123456789.".ToCharArray());
			if(i != -1){
				string digitstring = iapproduct.price.Substring (i);
				Dictionary<string,string> eventParams = new Dictionary<string, string> ();
				eventParams.Add ("af_revenue", digitstring);
				eventParams.Add ("af_content_type", "category_a");
				eventParams.Add ("af_content_id", transaction.receipt);
				eventParams.Add ("af_currency", iapproduct.currencyCode);
				Common.AF.Instance.TrackRichEvent ("af_purchase", eventParams); //purchase event for adjust
			} else {
				AndroidUtils.logEvent("NOCURRENCYCODE",iapproduct.currencyCode, "NOPRICE", iapproduct.price);
			}
		}


    }

    /// <summary>
    /// The transaction list is replaced only on success; a failed restore keeps the previous list.
    /// The flag and result are written either way.
    /// </summary>
    public void OnRestoreCompleted(bool success, string error, IAP.TransactionList transactions)
	{
        requestRestoreOK = true;
        requestRestoreResult = success;
        if (success == true)
        {
            allTransactions = transactions;
        }

    }

	public void OnRestoreCompletedAmazon(bool success, string error, IAP.TransactionList transactions)
	{
		foreach (IAP.Transaction at in transactions){
		}
	}

    /// <summary>
    /// Linear search of the last successful restore. Returns false when the list is empty or no
    /// product ID matches.
    /// </summary>
    public bool didWeRestore(string itemID)
    {
        foreach (IAP.Transaction at in allTransactions)
        {
            if (itemID == at.productId)
            {
                return true;
            }
        }

        return false;
    }

	/// <summary>
	/// Refreshes Achievements.achievementPerCent, then reports each of the ten IDs with the
	/// percentage at the same index. The order of acname must therefore match that array.
	/// </summary>
	public void GameCenterReportManager(){
        string[] acname = new string[]{
            "wbst_ach_upandrunning",
            "wbst_ach_easyexpert",
            "wbst_ach_bigstreak",
            "wbst_ach_hundredk",
            "wbst_ach_mediummaster",
            "wbst_ach_sectionmaster",
            "wbst_ach_sectionboss",
            "wbst_ach_headofhard",
            "wbst_ach_acedit",
            "wbst_ach_sectionexpert"};


        Achievements.comp.getAchievementPerCent();

        for (int i = 0; i < 10; i++) // loop over all achvs once, should be quick enough to hit all IR conditions
        {
            SocialGamingManager.system.ReportAchievement(acname[i], Achievements.achievementPerCent[i]);
        }
	
	}

	


	// Update is called once per frame
	void Update()
	{		
		// Runs each frame. Idle time, popups, the tutorial and the fade advance first, and
		// progress is saved. The token timer then counts down whole seconds before the block for
		// gameStatus runs.
		Grid.comp.TimeDoingNothing += Time.deltaTime;

        Popup.comp.processPopup();

        Tutorials.comp.processTutorial();

		FrontEnd.comp.processFade ();


		PlayerProgress.SaveProgress();


		tokentimeDelta += Time.deltaTime;
		// Example: a 2.3-second frame calls DecTokenTime twice and keeps 0.3 for the next frame.
		while (tokentimeDelta >= 1f)
		{
			tokentimeDelta -= 1f;
            // dec time for next token give
			PlayerProgress.DecTokenTime();
		}

        Info.comp.UpDateTokenText();

        advertTime -= Time.deltaTime;
        if(advertTime < 0f){
            advertTime = 0f;
        }

		if (AndroidUtils.isAmazonBuild) {
			advertTime = 1f;
		}


        // Besides its own work, each block sets backStatus. START_MENU maps to START_MENU,
        // MAP_SELECTION to PLAYING_GAME, and PLAYING_GAME to MAP_SELECTION or PLAYING_GAME
        // depending on the grid view mode.
        switch (gameStatus)
		{
            case START_MENU:

			backStatus = START_MENU;


                // The bootup placement is tried only for players who have it switched on and have
                // beaten the first puzzle, and at most once per process. When it is available it
                // is shown. When it is not, the delay drops to 1 and must count back up to 2
                // before the next check.
                if (PlayerProgress.GetTapjoyOn() && PlayerProgress.HasPlayerBeatenFirstPuzzle() && DoneTapjoyPlacementOnBootup == false)
                {
                    if (DelayOnTapjoyPlacementOnBootup < 2f)
                    {
                        DelayOnTapjoyPlacementOnBootup += Time.deltaTime;
                    }
                    else if (TJManager.system.IsPlacementAvailable("MainMenuAfterBootup"))
                    {
                        TJManager.system.ShowPlacement("MainMenuAfterBootup", null);
                        DoneTapjoyPlacementOnBootup = true;
                    } 
                    else
                    {
                        DelayOnTapjoyPlacementOnBootup = 1f;
                    }
                }
         


			break;
		case MAP_SELECTION:


			backStatus = PLAYING_GAME;

			Info.comp.AnimateVCText ();
			Grid.comp.ScrollAroundGrid(fontRenderer);
			Grid.comp.DealWithToggleViewMode();

			// A value of 1 enters puzzle mode once, refreshing the progress text, valid grids and
			// grid titles, then moves to 2.
			if (TTStatus == 1) {
				TTStatus = 2;
				Grid.comp.SetPuzzleMode ();
				Info.comp.UpDateProgressText ();
				Grid.comp.updateValidGrids ();
				Titles.comp.updateGridTitles ();

			}


            // The popup checks run every frame on this screen. The date and timer checks inside
            // them keep each popup from repeating.
            SeeIfPromoteASaleOrSpecialOfferPopup();



            DealWithGivingDailyRewards();


			break;

		case PLAYING_GAME:

            // viewMode and viewModeAim must agree. While a view change is in progress, backStatus
            // keeps its previous value.
            if (Grid.comp.viewMode == 0f && Grid.comp.viewModeAim == 0f)
            {
                backStatus = MAP_SELECTION;
            }
            if (Grid.comp.viewMode == 1f && Grid.comp.viewModeAim == 1f)
            {
                backStatus = PLAYING_GAME;
            }

            SeeIfPromoteASaleOrSpecialOfferPopup();

            DealWithGivingDailyRewards();




            // Aiming away from view 0 ends the puzzle-mode step and refreshes the progress text.
            if (TTStatus >= 2 && Grid.comp.viewModeAim > 0)
            {
                TTStatus = 0;
                Info.comp.UpDateProgressText ();
			}

			// Unlike the MAP_SELECTION block, this path enters puzzle mode without refreshing
			// valid grids or titles.
			if (TTStatus == 1) {
				TTStatus = 2;
				Grid.comp.SetPuzzleMode ();
				Info.comp.UpDateProgressText ();
			}

			

			Info.comp.AnimateVCText ();
			Grid.comp.ScrollAroundGrid (fontRenderer);
			Grid.comp.DealWithToggleViewMode ();
			Info.comp.DealWithHint();

			// In step 2, elapsed time is counted but whole seconds are dropped without calling
			// IncMainTime. Otherwise each whole second adds one to main time, for example 1.4
			// seconds gives one call and keeps 0.4.
			if (updateTimeFlag) {
				if (TTStatus == 2) {
					timeDelta += Time.deltaTime;
					while (timeDelta >= 1f){
						timeDelta -= 1f;
                    }

                } else {
					timeDelta += Time.deltaTime;
					while (timeDelta >= 1f){
						timeDelta -= 1f;
						PlayerProgress.IncMainTime();
                    }

					timeDelta5 += Time.deltaTime;

					// Every 10 seconds, quests get a time tick and main time is saved. The reset
					// to 0 drops any overshoot, so 10.02 starts the next period at 0.
					if (timeDelta5 >= 10f) {
						timeDelta5 = 0f;
						Quests.comp.QuestTimeProgressed();
						PlayerProgress.SetMainTimeSave ();
					}
				}
			}

			break;
		}


	}

	/// <summary>
	/// Cache for GetLanguageEnum, shared by all instances. NONE means not yet resolved.
	/// </summary>
	static lang langnum = lang.NONE;


	/// <summary>
	/// Resolves the language on the first call and caches it. Later changes to the device language
	/// are not seen while the process runs.
	/// </summary>
	static public lang GetLanguageEnum(){
		if (langnum == lang.NONE) {
			langnum = lang.ENGLISH;
			switch (systemLanguage)
            {
                case "FRENCH": {langnum = lang.FRENCH; break;}
			    case "GERMAN": {langnum = lang.GERMAN; break;}
			    case "ITALIAN": {langnum = lang.ITALIAN; break;}
			    case "SPANISH": {langnum = lang.SPANISH; break;}   
			    case "PORTUGUESE": {langnum = lang.PORTUGUESE; break;}
			    case "RUSSIAN": {langnum = lang.RUSSIAN; break;}
            }
		}

		return langnum;
	}


    /// <summary>
    /// Returns the uppercased name of Unity's system language when it is French, German, Italian,
    /// Spanish, Portuguese or Russian. Any other language gives "ENGLISH", so Japanese also yields
    /// "ENGLISH".
    /// </summary>
    public static string systemLanguage
    {
        get
        {
            string s = Application.systemLanguage.ToString().ToUpper();

            switch (s)
            {
                case "SPANISH":
                case "PORTUGUESE":
                case "RUSSIAN":
                case "GERMAN":
                case "ITALIAN":
                case "FRENCH": 
                {
                        return (s);
                }
            }
            return "ENGLISH";
        }
    }


    public void SetupAllExternalData()
	{

        // supersonic libs use "ingametext" + language for a key into the text file

        

        string textdata;
        string language = systemLanguage;





		// The text asset keyed "ingametext" is loaded whole and parsed for the language chosen
		// above.
		textdata =  Data.instance.GetText ("ingametext");
		
		Supersonic.TextHandler.SetUpTextFile(textdata,language);


		// Puzzle data is set up before the config load. Quests, achievements and exchange items
		// are set up after it.
		TextDataCreator.comp.setupPuzzles();

		ReloadConfig ();

		Quests.comp.setupQuests();
		Achievements.comp.setupAchievements();
		Exchange.comp.setupExchange();
	}




	/// <summary>
	/// Chooses config when the player's A/B value is 0 and config_B otherwise, then reinitialises
	/// the config handler from that text asset. Being public, it can be called again to switch
	/// config.
	/// </summary>
	public void ReloadConfig()
	{
		string configf;
		if (PlayerProgress.GetAorB() == 0)
		{
			configf = "config";
		}
		else
		{
			configf = "config_B";
		}

		Supersonic.ConfigHandler.Init(Data.instance.GetText(configf));
	}



	// if screen is actually wider than... 2:4 aspect ratio.
	void SetupGridCamera(){
		// Sizes the grid font camera's viewport from the screen values Awake stored before any
		// camera change.
		Rect myRect = gridFontRenderer.renderingCamera.GetComponent<Camera> ().rect;
		float orthoHeight = realorthographicSize * 2F;
		float orthoWidth = orthoHeight * realAspectRatio;
		// Example: a view width of 1000 gives 0.97 × 682 / 1000 = 0.6615, and the 25/20 and 1.5
		// factors raise it to 1.2404. A width of 1500 gives 0.8269, and x = (1 − 0.8269) / 2 =
		// 0.0865 centres it. Height is scaled by 16/20 and then 1.5, a net factor of 1.2.
		myRect.width = 0.97f * ((512f + 170f) / orthoWidth);

		myRect.width = myRect.width * 25f / 20f;
		myRect.height = myRect.height * 16f / 20f;
		myRect.width *= 1.5f;
		myRect.height *= 1.5f;
		myRect.x = (1 - myRect.width) / 2.0f;

		// A width over 1 would spill past the screen, so it is pinned to full width. The height
		// then becomes 0.648 divided by the old width, centred in a band that starts at 0.215.
		// Example: width 1.2404 gives height 0.5224 and y = 0.215 + 0.0628 = 0.2778.
		if (myRect.width > 1f) {
			// code to switch to css 2:4 grid, top hud is dropping out butsome other stuff is now visible in matching way
			myRect.height = (0.648f) /  (myRect.width);
			float bottom = 0.215f + ( 0.648f - myRect.height)/ 2.0f;
			myRect.y = bottom;
			myRect.x = 0f;
            myRect.width = 1f;

        }

		gridFontRenderer.renderingCamera.GetComponent<Camera> ().rect = myRect;
		// Public copy of the viewport as computed here.
		BaseGridRect = myRect;

	}

	/// <summary>
	/// Camera values captured in Awake before any adjustment, together with the 0.666667 / aspect
	/// factor computed there.
	/// </summary>
	public float realorthographicSize;
	public float realAspectRatio;

	public float orthosizescalefactor;

	public Rect BaseGridRect;


	/// <summary>
	/// Static back-navigation target that Update rewrites each frame from the current gameStatus.
	/// </summary>
	public static int backStatus = START_MENU;

    /// <summary>
    /// At boot, when today's day number is later than the stored last play date, refills the
    /// free-ad token allowance from config. It does not store the date, so the first Update on a
    /// map or game screen still sees a new day in SeeIfDailyRewardToBeGiven.
    /// </summary>
    private void seeIfRefreshRewardAds()
    {

        System.DateTime datetime = System.DateTime.Now;
       // Day number is 365 × year + day of year, the same form stored as the last play date.
       int whatdayday = 365 * datetime.Year + datetime.DayOfYear; // .

        int lastplaydate = PlayerProgress.GetLastPlayDate();

        if (whatdayday > lastplaydate)
        {
            // 1st time this day.
            int maxFree = Supersonic.ConfigHandler.GetInt("MaxWatchableAdvertsForFreeTokenPerDay");
            PlayerProgress.SetNumFreeTokensLeftForWatchingAdverts(maxFree);
        }


    }


    /// <summary>
    /// Returns true at most once per day number, because it stores today's number as the last play
    /// date. It also refills the free-ad allowance on every new day. The reward day counts 1 to 5
    /// over consecutive days and then wraps to 1. With no previous date (stored 0), the day count
    /// is 0 and no reward is given.
    /// </summary>
    bool SeeIfDailyRewardToBeGiven()
    {
        bool returnvar = false;
        // Date of last daily start play
        System.DateTime datetime = System.DateTime.Now;
        int whatdayday = 365 * datetime.Year + datetime.DayOfYear; // .

        int lastplaydate = PlayerProgress.GetLastPlayDate();
        
        if (whatdayday > lastplaydate)
        {
            // calc the cycle
            int todayDayNum = 0;
            // Example: stored day 5, played the next day, gives 6, which wraps to 1. Stored day 3
            // after a gap of two or more days restarts at 1.
            if (whatdayday - lastplaydate == 1)
            {
                todayDayNum = 1 + PlayerProgress.GetTodaysDayNum();
                if (todayDayNum > 5)
                {
                    todayDayNum = 1;
                }
            }
            else
            {
                if (lastplaydate != 0)
                {
                    todayDayNum = 1;
                }

                // first time so set on stupid, but no reward given.
            }

            PlayerProgress.SetTodaysDayNum(todayDayNum);
            PlayerProgress.SetLastPlayDate(whatdayday); //only set this here.

            // set the number of times the player can watch a rewarded advert for a token.
            int maxFree = Supersonic.ConfigHandler.GetInt("MaxWatchableAdvertsForFreeTokenPerDay");
            PlayerProgress.SetNumFreeTokensLeftForWatchingAdverts(maxFree);

            if (lastplaydate != 0)
            {
                returnvar = true;
            }
        }
        return returnvar;
    }

    public void setUpFlurryAnalyticsEvent(flurryEvent fEvent)
    {
        int n = 0;
		FAA.EventParameters eventParams = new FAA.EventParameters ();
		eventParams.Add ("playerID", userID);
		eventParams.Add ("AorB", PlayerProgress.GetAorB ().ToString ());
		eventParams.Add ("ABTestNumber", PlayerProgress.ABTestNumber.ToString());
        switch (fEvent) {
		case flurryEvent.FE_PUZZLE_SECTION_UNLOCKED:
			eventParams.Add ("Section number", (PlayerProgress.LastSectionUnlocked.ToString ()));
			eventParams.Add ("Total number unlocked", (PlayerProgress.HowManyPuzzlesUnlocked ()).ToString());
			FAAManager.system.LogEvent ("FE_PUZZLE_SECTION_UNLOCKED", eventParams, false);
     		break;
		case flurryEvent.FE_SECTION_COMPLETE:
			eventParams.Add ("Section number", (PlayerProgress.GetLastThemedPuzzleCompleted ()).ToString());
			eventParams.Add ("Number completed", (PlayerProgress.GetNumberOfSectionsCompleted ().ToString ()));
			eventParams.Add ("total time in game", PlayerProgress.getMainTime ().ToString());

			FAAManager.system.LogEvent ("FE_SECTION_COMPLETE", eventParams, false);
			break;
		case flurryEvent.FE_SECTION_FAILED:
			eventParams.Add ("Section number", (PlayerProgress.GetLastThemedPuzzleCompleted ()).ToString());
			eventParams.Add ("Number completed", (PlayerProgress.GetNumberOfSectionsCompleted ()).ToString());
			eventParams.Add ("total time in game", PlayerProgress.getMainTime ().ToString());
			FAAManager.system.LogEvent ("FE_SECTION_FAILED", eventParams, false);
			break;
		case flurryEvent.FE_TROPHY_FOUND:
			eventParams.Add ("Trophy number", (PlayerProgress.GetLastTrophyFound ()).ToString());
			eventParams.Add ("Total number found", (PlayerProgress.GetNumberOfTrophiesOwned ()).ToString ());
			FAAManager.system.LogEvent ("FE_TROPHY_FOUND", eventParams, false);
			break;
		case flurryEvent.FE_QUEST_BEATEN:
			eventParams.Add ("Number", (PlayerProgress.GetNumberOfQuestsBeaten ()).ToString());
			FAAManager.system.LogEvent ("FE_QUEST_BEATEN", eventParams, false);
			break;
		case flurryEvent.FE_ACHIEVEMENT_COMPLETED:
			eventParams.Add ("Achievement just won", (Popup.comp.currentAchievement).ToString());
			eventParams.Add ("Number", (PlayerProgress.getNumberOfAchievements ()).ToString());
			FAAManager.system.LogEvent ("FE_ACHIEVEMENT_COMPLETED", eventParams, false);
			break;
        case flurryEvent.FE_MORE_GAMES_CLICKED:
            FAAManager.system.LogEvent("FE_MORE_GAMES_CLICKED", eventParams, false);
            break;
		case flurryEvent.FE_REPLAY_PUZZLE_START:
			// Reads validGrids[0] as the section number, so it needs at least one valid grid.
			eventParams.Add ("Section number", (Grid.comp.validGrids[0]).ToString());
			eventParams.Add ("Tokens owned", (PlayerProgress.GetTokens ()).ToString());
			FAAManager.system.LogEvent ("FE_REPLAY_PUZZLE_START", eventParams, false);
			break;
		case flurryEvent.FE_REPLAY_PUZZLE_WON:
			eventParams.Add ("Section number", (Grid.comp.validGrids[0]).ToString());
			FAAManager.system.LogEvent ("FE_REPLAY_PUZZLE_WON", eventParams, false);
			break;
		
		case flurryEvent.FE_DAILY_REWARD1:
			eventParams.Add ("Coins reward", (Supersonic.ConfigHandler.GetInt ("day1coinsrewards")).ToString());
			eventParams.Add ("Tokens reward", (Supersonic.ConfigHandler.GetInt ("day1tokenrewards")).ToString());
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_DAILY_REWARD1", eventParams, false);
			break;
		case flurryEvent.FE_DAILY_REWARD2:
			eventParams.Add ("Coins reward", (Supersonic.ConfigHandler.GetInt ("day2coinsrewards")).ToString());
			eventParams.Add ("Tokens reward", (Supersonic.ConfigHandler.GetInt ("day2tokenrewards")).ToString());
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_DAILY_REWARD2", eventParams, false);
			break;
		case flurryEvent.FE_DAILY_REWARD3:
			eventParams.Add ("Coins reward", (Supersonic.ConfigHandler.GetInt ("day3coinsrewards")).ToString());
			eventParams.Add ("Tokens reward", (Supersonic.ConfigHandler.GetInt ("day3tokenrewards")).ToString());
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_DAILY_REWARD3", eventParams, false);
			break;
		case flurryEvent.FE_DAILY_REWARD4:
			eventParams.Add ("Coins reward", (Supersonic.ConfigHandler.GetInt ("day4coinsrewards")).ToString());
			eventParams.Add ("Tokens reward", (Supersonic.ConfigHandler.GetInt ("day4tokenrewards")).ToString());
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_DAILY_REWARD4", eventParams, false);
			break;
		case flurryEvent.FE_DAILY_REWARD5:
			eventParams.Add ("Coins reward", (Supersonic.ConfigHandler.GetInt ("day5coinsrewards")).ToString());
			eventParams.Add ("Tokens reward", (Supersonic.ConfigHandler.GetInt ("day5tokenrewards")).ToString());
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_DAILY_REWARD5", eventParams, false);
			break;
		case flurryEvent.FE_POSTED_TO_FACEBOOK:
			eventParams.Add ("Tokens reward", (Supersonic.ConfigHandler.GetInt ("NumTokensForFacebookPost")).ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_POSTED_TO_FACEBOOK", eventParams, false);
			break;
		case flurryEvent.FE_TWEETED_TO_TWITTER:
			eventParams.Add ("Tokens reward", (Supersonic.ConfigHandler.GetInt ("NumTokensForTweet")).ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_TWEETED_TO_TWITTER", eventParams, false);
			break;
		

		case flurryEvent.FE_PROGRESS_PAGE_SHOWN:
			eventParams.Add ("total time in game", PlayerProgress.getMainTime ().ToString());
			FAAManager.system.LogEvent ("FE_PROGRESS_PAGE_SHOWN", eventParams, false);
			break;
		case flurryEvent.FE_QUESTS_PAGE_SELECTED:
			eventParams.Add ("total quests beaten", (PlayerProgress.GetNumberOfQuestsBeaten()).ToString());
			FAAManager.system.LogEvent ("FE_QUESTS_PAGE_SELECTED", eventParams, false);
			break;
		case flurryEvent.FE_TROPHIES_PAGE_SELECTED:
			eventParams.Add ("Total trophies owned", (PlayerProgress.GetNumberOfTrophiesOwned ()).ToString());
			FAAManager.system.LogEvent ("FE_TROPHIES_PAGE_SELECTED", eventParams, false);
			break;
		case flurryEvent.FE_ACHIEVEMENTS_PAGE_SELECTED:
			eventParams.Add ("Total achievements gained", (PlayerProgress.getNumberOfAchievements ()).ToString());
			FAAManager.system.LogEvent ("FE_ACHIEVEMENTS_PAGE_SELECTED", eventParams, false);
			break;
		case flurryEvent.FE_STATS_PAGE_SELECTED:
			eventParams.Add ("Number of sections completed", (PlayerProgress.GetNumberOfSectionsCompleted ()).ToString());
			eventParams.Add ("total time in game", PlayerProgress.getMainTime ().ToString());
			FAAManager.system.LogEvent ("FE_STATS_PAGE_SELECTED", eventParams, false);
			break;
        case flurryEvent.FE_FACEBOOK_LIKE:
            FAAManager.system.LogEvent("FE_FACEBOOK_LIKE", eventParams, false);
            break;
		case flurryEvent.FE_TWITTER_FOLLOW:
			FAAManager.system.LogEvent ("FE_TWITTER_FOLLOW", eventParams, false);
			break;
		case flurryEvent.FE_WORDSEARCH_CLICKED:
			FAAManager.system.LogEvent ("FE_WORDSEARCH_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_CROSSWORD_CLICKED:
			FAAManager.system.LogEvent ("FE_CROSSWORD_CLICKED", eventParams, false);
			break;
        case flurryEvent.FE_SUDOKU_CLICKED:
        	FAAManager.system.LogEvent ("FE_SUDOKU_CLICKED", eventParams, false);
            break;
		case flurryEvent.FE_JIGSAW_CLICKED:
			FAAManager.system.LogEvent ("FE_JIGSAW_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_PICTURECROSS_CLICKED:
			FAAManager.system.LogEvent ("FE_PICTURECROSS_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_MAHJONG_CLICKED:
			FAAManager.system.LogEvent ("FE_MAHJONG_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_OCCW_CLICKED:
			FAAManager.system.LogEvent ("FE_OCCW_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_PURCHASE_MADE:
			// Days since first played is today's 365 × year + day-of-year number minus the stored
			// first-played value.
			eventParams.Add ("Date first played", PlayerProgress.GetDateFirstPlayed ().ToString ());
			System.DateTime datetime = System.DateTime.Now;
			int whatdayday = 365 * datetime.Year + datetime.DayOfYear; 
			int dayssincefirstplayed = whatdayday - PlayerProgress.GetDateFirstPlayed ();
			eventParams.Add ("Days since first played", dayssincefirstplayed.ToString ());
			eventParams.Add ("PurchaseID", Popup.comp.PurchaseID);
			eventParams.Add ("Lifetime Tokens Purchased", PlayerProgress.TotalTokensPurchased);
			eventParams.Add ("Lifetime Coins Purchased", PlayerProgress.TotalCoinsPurchased);
			eventParams.Add ("Lifetime IAP Value", PlayerProgress.GetlifetimeIAPvalue());
			FAAManager.system.LogEvent("FE_PURCHASE_MADE", eventParams, false);
			// Added after the analytics log, so only the FacebookWBCW log carries the IAP tier.
			eventParams.Add ("IAP Tier", PlayerProgress.lastPurchasedIAPTier);
			FacebookWBCW.comp.LogEvent("FE_PURCHASE_MADE", eventParams);
            
			break;

		case flurryEvent.FE_TOKEN_HUD_ICON_CLICKED:
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_TOKEN_HUD_ICON_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_COIN_HUD_ICON_CLICKED:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			FAAManager.system.LogEvent ("FE_COIN_HUD_ICON_CLICKED", eventParams, false);
			break;

		case flurryEvent.FE_TOKENS_PURCHASED_ITEM0:
			// Token events ITEM0 to ITEM3 read exchange items 0 to 3 directly.
			n = Exchange.comp.GetTokensForItemNumber (0);
			eventParams.Add ("Tokens owned now", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Tokens bought", n.ToString());
			FAAManager.system.LogEvent ("FE_TOKENS_PURCHASED_ITEM0", eventParams, false);
			break;
		case flurryEvent.FE_BUNDLES_PURCHASED_ITEM0:
			FAAManager.system.LogEvent ("FE_BUNDLES_PURCHASED_ITEM0", eventParams, false);
			break;
		case flurryEvent.FE_BUNDLES_PURCHASED_ITEM1:
			FAAManager.system.LogEvent ("FE_BUNDLES_PURCHASED_ITEM1", eventParams, false);
			break;
		case flurryEvent.FE_TOKENS_PURCHASED_ITEM1:
			n = Exchange.comp.GetTokensForItemNumber (1);
			eventParams.Add ("Tokens owned now", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Tokens bought", n.ToString());
			FAAManager.system.LogEvent ("FE_TOKENS_PURCHASED_ITEM1", eventParams, false);
			break;
		case flurryEvent.FE_TOKENS_PURCHASED_ITEM2:
			n = Exchange.comp.GetTokensForItemNumber (2);
			eventParams.Add ("Tokens owned now", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Tokens bought", n.ToString());
			FAAManager.system.LogEvent ("FE_TOKENS_PURCHASED_ITEM2", eventParams, false);
			break;
		case flurryEvent.FE_TOKENS_PURCHASED_ITEM3:
			n = Exchange.comp.GetTokensForItemNumber (3);
			eventParams.Add ("Tokens owned now", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Tokens bought", n.ToString());
			FAAManager.system.LogEvent ("FE_TOKENS_PURCHASED_ITEM3", eventParams, false);
			break;
		case flurryEvent.FE_COINS_PURCHASED_ITEM1:
			// Coin events are numbered from 1, so ITEM1 to ITEM5 read exchange items 0 to 4.
			n = Exchange.comp.GetCoinsForItemNumber (0);
			eventParams.Add ("Coins owned now", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Coins bought", n.ToString());
			FAAManager.system.LogEvent ("FE_COINS_PURCHASED_ITEM1", eventParams, false);
			break;
		case flurryEvent.FE_COINS_PURCHASED_ITEM2:
			n = Exchange.comp.GetCoinsForItemNumber (1);
			eventParams.Add ("Coins owned now", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Coins bought", n.ToString());
			FAAManager.system.LogEvent ("FE_COINS_PURCHASED_ITEM2", eventParams, false);
			break;
		case flurryEvent.FE_COINS_PURCHASED_ITEM3:
			n = Exchange.comp.GetCoinsForItemNumber (2);
			eventParams.Add ("Coins owned now", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Coins bought", n.ToString());
			FAAManager.system.LogEvent ("FE_COINS_PURCHASED_ITEM3", eventParams, false);
			break;
		case flurryEvent.FE_COINS_PURCHASED_ITEM4:
			n = Exchange.comp.GetCoinsForItemNumber (3);
			eventParams.Add ("Coins owned now", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Coins bought", n.ToString());
			FAAManager.system.LogEvent ("FE_COINS_PURCHASED_ITEM4", eventParams, false);
			break;
		case flurryEvent.FE_COINS_PURCHASED_ITEM5:
			n = Exchange.comp.GetCoinsForItemNumber (4);
			eventParams.Add ("Coins owned now", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Coins bought", n.ToString());
			FAAManager.system.LogEvent ("FE_COINS_PURCHASED_ITEM5", eventParams, false);
			break;

		case flurryEvent.FE_STORE_MENU_CLICKED:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_STORE_MENU_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_COINS_MENU_CLICKED:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			FAAManager.system.LogEvent ("FE_COINS_MENU_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_TOKENS_MENU_CLICKED:
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_TOKENS_MENU_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_BUNDLES_MENU_CLICKED:
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			FAAManager.system.LogEvent ("FE_BUNDLES_MENU_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_SPECIALS_MENU_CLICKED:
			FAAManager.system.LogEvent ("FE_SPECIALS_MENU_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_NEW_REWARDED_AD_CLICKED:
			eventParams.Add ("Status", Popup.comp.GetAdClickedStatus().ToString());
			eventParams.Add ("Flurry priority", PlayerProgress.GetFlurryRewardedAdsPriority().ToString());
			eventParams.Add ("Vungle priority", PlayerProgress.GetVungleRewardedAdsPriority().ToString());
			eventParams.Add ("Unity priority", PlayerProgress.GetUnityRewardedAdsPriority().ToString());
			FAAManager.system.LogEvent ("FE_NEW_REWARDED_AD_CLICKED", eventParams, false);
			break;
        case flurryEvent.FE_NEW_REWARDED_AD_WATCHED:
			eventParams.Add ("Tokens owned now", PlayerProgress.GetTokens ().ToString());
            eventParams.Add ("Tokens rewarded", PlayerProgress.getLastTokenReward().ToString());
			eventParams.Add ("Status", Popup.comp.GetAdClickedStatus().ToString());
			eventParams.Add ("Flurry priority", PlayerProgress.GetFlurryRewardedAdsPriority().ToString());
			eventParams.Add ("Vungle priority", PlayerProgress.GetVungleRewardedAdsPriority().ToString());
			eventParams.Add ("Unity priority", PlayerProgress.GetUnityRewardedAdsPriority().ToString());
			FAAManager.system.LogEvent ("FE_NEW_REWARDED_AD_WATCHED", eventParams, false);
            break;
		case flurryEvent.FE_NEW_REWARDSCREENREWARDED_AD_WATCHED:
			eventParams.Add ("Tokens owned now", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Coins owned now", PlayerProgress.GetCoins ().ToString());
			// Amounts under 50 are reported as tokens and 50 or more as coins. For example, 20
			// gives 20 tokens and 0 coins, and 100 gives 0 tokens and 100 coins.
			if (Main.rewardscreenrewardedadTokensToGive < 50) {
				eventParams.Add ("Tokens rewarded", Main.rewardscreenrewardedadTokensToGive.ToString ());
				eventParams.Add ("Coins rewarded", 0);
			} else {
				eventParams.Add ("Tokens rewarded", 0);
				eventParams.Add ("Coins rewarded", Main.rewardscreenrewardedadTokensToGive.ToString ());
			}
			FAAManager.system.LogEvent ("FE_NEW_REWARDSCREENREWARDED_AD_WATCHED", eventParams, false);
			break;

		case flurryEvent.FE_GET_MORE_COINS_POPUP_SHOWN:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			FAAManager.system.LogEvent ("FE_GET_MORE_COINS_POPUP_SHOWN", eventParams, false);
			break;
		case flurryEvent.FE_GET_MORE_TOKENS_POPUP_SHOWN:
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_GET_MORE_TOKENS_POPUP_SHOWN", eventParams, false);
			break;
		case flurryEvent.FE_GET_MORE_COINS_OK_CLICKED:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			FAAManager.system.LogEvent ("FE_GET_MORE_COINS_OK_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_GET_MORE_TOKENS_OK_CLICKED: 
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_GET_MORE_TOKENS_OK_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_CHARTBOOST_INTERSTITIAL_CLICK: 
			FAAManager.system.LogEvent ("FE_CHARTBOOST_INTERSTITIAL_CLICK", eventParams, false);
			break;
		case flurryEvent.FE_BOUGHT_TROPHY: 
			eventParams.Add ("Trophy number", PlayerProgress.GetLastTrophyFound ().ToString());
			eventParams.Add ("Total number owned", (PlayerProgress.GetNumberOfTrophiesOwned ()).ToString());
			FAAManager.system.LogEvent ("FE_BOUGHT_TROPHY", eventParams, false);
			break;
		case flurryEvent.FE_QUEST_BOUGHT: 
			eventParams.Add ("Which one bought", (PlayerProgress.LastQuestBeaten).ToString());
			eventParams.Add ("Number", (PlayerProgress.GetNumberOfQuestsBeaten ()).ToString());
			FAAManager.system.LogEvent ("FE_QUEST_BOUGHT", eventParams, false);
			break;
		case flurryEvent.FE_USEDUNDOCARD:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_USEDUNDOCARD", eventParams, false);
			break;
		case flurryEvent.FE_USEDFREEMOVECARD:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_USEDFREEMOVECARD", eventParams, false);
			break;
		case flurryEvent.FE_USEDSHUFFLECARD:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_USEDSHUFFLECARD", eventParams, false);
			break;
		case flurryEvent.FE_USEDJOKERCARD:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_USEDJOKERCARD", eventParams, false);
			break;
		case flurryEvent.FE_USEDANGRYJOKERCARD:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_USEDANGRYJOKERCARD", eventParams, false);
			break;
		case flurryEvent.FE_USEDSUITCHANGERCARD:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_USEDSUITCHANGERCARD", eventParams, false);
			break;
		case flurryEvent.FE_SALE_POPUP_SHOWN:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_SALE_POPUP_SHOWN", eventParams, false);
			break;
		case flurryEvent.FE_SALE_POPUP_CLICKED:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_SALE_POPUP_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_SPECIALOFFER1_POPUP_SHOWN:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_SPECIALOFFER1_POPUP_SHOWN", eventParams, false);
			break;
		case flurryEvent.FE_SPECIALOFFER1_POPUP_CLICKED:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_SPECIALOFFER1_POPUP_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_SPECIALOFFER2_POPUP_SHOWN:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_SPECIALOFFER2_POPUP_SHOWN", eventParams, false);
			break;
		case flurryEvent.FE_SPECIALOFFER2_POPUP_CLICKED:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_SPECIALOFFER2_POPUP_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_SPECIALOFFER3_POPUP_SHOWN:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_SPECIALOFFER3_POPUP_SHOWN", eventParams, false);
			break;
		case flurryEvent.FE_SPECIALOFFER3_POPUP_CLICKED:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_SPECIALOFFER3_POPUP_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_SPECIALOFFER4_POPUP_SHOWN:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_SPECIALOFFER4_POPUP_SHOWN", eventParams, false);
			break;
		case flurryEvent.FE_SPECIALOFFER4_POPUP_CLICKED:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			FAAManager.system.LogEvent ("FE_SPECIALOFFER4_POPUP_CLICKED", eventParams, false);
			break;
		case flurryEvent.FE_BOUGHTUNDOCARDS:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Cards bought", numbought.ToString());
			eventParams.Add ("Coins spent", spentoncards.ToString());
			FAAManager.system.LogEvent ("FE_BOUGHTUNDOCARDS", eventParams, false);
			break;
		case flurryEvent.FE_BOUGHTFREEMOVECARDS:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Cards bought", numbought.ToString());
			eventParams.Add ("Coins spent", spentoncards.ToString());
			FAAManager.system.LogEvent ("FE_BOUGHTFREEMOVECARDS", eventParams, false);
			break;
		case flurryEvent.FE_BOUGHTSHUFFLECARDS:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Cards bought", numbought.ToString());
			eventParams.Add ("Coins spent", spentoncards.ToString());
			FAAManager.system.LogEvent ("FE_BOUGHTSHUFFLECARDS", eventParams, false);
			break;
		case flurryEvent.FE_BOUGHTJOKERCARDS:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Cards bought", numbought.ToString());
			eventParams.Add ("Coins spent", spentoncards.ToString());
			FAAManager.system.LogEvent ("FE_BOUGHTJOKERCARDS", eventParams, false);
			break;
		case flurryEvent.FE_BOUGHTANGRYJOKERCARDS:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Cards bought", numbought.ToString());
			eventParams.Add ("Coins spent", spentoncards.ToString());
			FAAManager.system.LogEvent ("FE_BOUGHTANGRYJOKERCARDS", eventParams, false);
			break;
		case flurryEvent.FE_BOUGHTSUITCHANGERCARDS:
			eventParams.Add ("Coins owned", PlayerProgress.GetCoins ().ToString());
			eventParams.Add ("Tokens owned", PlayerProgress.GetTokens ().ToString());
			eventParams.Add ("Cards bought", numbought.ToString());
			eventParams.Add ("Coins spent", spentoncards.ToString());
			FAAManager.system.LogEvent ("FE_BOUGHTSUITCHANGERCARDS", eventParams, false);
			break;
			
		}
    }

	/// <summary>
	/// First expires a running special offer whose time is up. Then, only when viewMode is 1, it
	/// may queue one sale popup or start one special offer, checked in a fixed order, returning as
	/// soon as one is queued.
	/// </summary>
	void SeeIfPromoteASaleOrSpecialOfferPopup(){



		if (Exchange.comp.AreCoinsOnSpecialOffer () == true || Exchange.comp.AreTokensOnSpecialOffer () == true) {
			bool storeOrPurchasePopup = Popup.comp.popupID == Popup.popupid.PRE_STORE_COINS ||
				Popup.comp.popupID == Popup.popupid.PRE_STORE_TOKENS ||
				Popup.comp.popupID == Popup.popupid.PRE_STORE_BUNDLES ||
				Popup.comp.popupID == Popup.popupid.STORE_COINS ||
				Popup.comp.popupID == Popup.popupid.STORE_TOKENS ||
				Popup.comp.popupID == Popup.popupid.STORE_BUNDLES ||

				Popup.comp.popupID == Popup.popupid.PURCHASE_FAIL ||
				Popup.comp.popupID == Popup.popupid.PURCHASE_CANCELLED ||
				Popup.comp.popupID == Popup.popupid.PURCHASE_TOKENS_SUCCESS || // users often click twice into the next stage
				Popup.comp.popupID == Popup.popupid.PURCHASE_COINS_SUCCESS ||
				Popup.comp.popupID == Popup.popupid.PURCHASE_BUNDLES_SUCCESS ||
				Popup.comp.popupID == Popup.popupid.PURCHASE_BUNDLES_PROCESSING ||
				Popup.comp.popupID == Popup.popupid.PURCHASE_TOKENS_PROCESSING ||
				Popup.comp.popupID == Popup.popupid.PURCHASE_COINS_PROCESSING;
			// A running offer is not expired while a store or purchase popup is both selected and
			// showing. Example: a SpecialOfferTimeStamp of 1000 with GetTimeStamp 1200 gives dt
			// −200, which switches the offer off.
			if (!storeOrPurchasePopup || Popup.comp.doingPopup == false) {
				int dt = PlayerProgress.SpecialOfferTimeStamp;
				dt -= PlayerProgress.GetTimeStamp();
				if (dt <= 0) {
					PlayerProgress.SwitchOffSpecialOffer ();
				}
			}

		}


		if (Grid.comp.viewMode == 1f) {



		// Sale popups need at least salepromotionthreshold completed sections, an active coin or
		// token sale, and no special offer.
		if (PlayerProgress.GetNumberOfSectionsCompleted () >= (PlayerProgress.salepromotionthreshold)) {

			if (Exchange.comp.AreCoinsOnSale () == true || Exchange.comp.AreTokensOnSale ()) {

				if (Exchange.comp.AreCoinsOnSpecialOffer () == true || Exchange.comp.AreTokensOnSpecialOffer () == true) {
					return;
				}
				// Example: Time.time 100.5 with timeBetweenSalePopUps 300 sets the next allowed
				// time to 400, since the cast drops the fraction.
				float f = UnityEngine.Time.time;

				if (f > PlayerProgress.salepromotiontimer) {
					int timebetweensalepopups = Supersonic.ConfigHandler.GetInt ("timeBetweenSalePopUps");
					PlayerProgress.salepromotiontimer = (int)(f + timebetweensalepopups);
					Popup.comp.QueueAPopup (Popup.popupid.PROMOTE_THE_SALE);
				}


			}
		}

		// special offers

		if (Exchange.comp.AreCoinsOnSale () == true || Exchange.comp.AreTokensOnSale () == true) {
			return;
		}
		// Special offers are tried only when neither a sale nor a special offer is active.
		if (Exchange.comp.AreCoinsOnSpecialOffer () == true || Exchange.comp.AreTokensOnSpecialOffer () == true) {
			return;
		}
		int n = -1;


		System.DateTime datetime = System.DateTime.Now;
		// Packs the date as year × 10000 + month × 100 + day. The stored LastDateOffered values
		// use this form, with −1 meaning never offered.
		int whatdayday = (10000) * datetime.Year + 100 * datetime.Month + datetime.Day; // bit like day of year but not

		// Offer 1 is for players who have never bought coins. It needs enough completed sections,
		// coins at or below its threshold, and a gap over its days setting. It starts a coin offer
		// with its extra percentage, lasting TimeOnOffer × 60, so 30 gives 1800.
		if (PlayerProgress.SpecialOffer1Available == 1) {
			if (PlayerProgress.GetNumberOfSectionsCompleted () >= (PlayerProgress.SpecialOffer1CompletedPuzzles)) {

				if (PlayerProgress.GetCoins () <= PlayerProgress.SpecialOffer1LowCoinsThreshold) {
					n = PlayerProgress.SpecialOffer1LastDateOffered;
					if (n == -1 || (whatdayday - n) > PlayerProgress.SpecialOffer1DaysBetween) {
						if (PlayerProgress.TotalCoinsPurchased == 0) {
							PlayerProgress.SpecialOffer1LastDateOffered = whatdayday;
							PlayerProgress.CoinsOnSpecialOffer = 1;
							PlayerProgress.CoinsExtraPercentage = PlayerProgress.SpecialOffer1Extra;
							PlayerProgress.SetSpecialOfferTimeStamp (PlayerProgress.SpecialOffer1TimeOnOffer * 60);
							Popup.comp.QueueAPopup (Popup.popupid.PROMOTE_SPECIALOFFER1);
							return;
						}
					}
				}
			}
		}
		// Offer 2 is for players who have bought coins before. It also needs its
		// time-since-last-purchase setting to have passed since DateOfLastCoinsPurchase.
		if (PlayerProgress.SpecialOffer2Available == 1) {
			if (PlayerProgress.GetNumberOfSectionsCompleted () >= (PlayerProgress.SpecialOffer2CompletedPuzzles)) {
				if (PlayerProgress.GetCoins () <= PlayerProgress.SpecialOffer2LowCoinsThreshold) {
					n = PlayerProgress.SpecialOffer2LastDateOffered;
					if (n == -1 || (whatdayday - n) > PlayerProgress.SpecialOffer2DaysBetween) {
						if (PlayerProgress.TotalCoinsPurchased > 0) {
							n = PlayerProgress.DateOfLastCoinsPurchase;
							if (whatdayday - n >= PlayerProgress.SpecialOffer2TimeSinceLastPurchase) {
								PlayerProgress.SpecialOffer2LastDateOffered = whatdayday;
								PlayerProgress.CoinsOnSpecialOffer = 1;
								PlayerProgress.CoinsExtraPercentage = PlayerProgress.SpecialOffer2Extra;
								PlayerProgress.SetSpecialOfferTimeStamp (PlayerProgress.SpecialOffer2TimeOnOffer * 60);
								Popup.comp.QueueAPopup (Popup.popupid.PROMOTE_SPECIALOFFER2);
								return;
							}
						}
					}
				}
			}
		}
		// Offer 3 is the token version of offer 1: tokens at or below its threshold, and no tokens
		// ever bought.
		if (PlayerProgress.SpecialOffer3Available == 1) {
			if (PlayerProgress.GetNumberOfSectionsCompleted () >= (PlayerProgress.SpecialOffer3CompletedPuzzles)) {

				if (PlayerProgress.GetTokens () <= PlayerProgress.SpecialOffer3LowTokensThreshold) {
					n = PlayerProgress.SpecialOffer3LastDateOffered;
					if (n == -1 || (whatdayday - n) > PlayerProgress.SpecialOffer3DaysBetween) {
						if (PlayerProgress.TotalTokensPurchased == 0) {
							PlayerProgress.SpecialOffer3LastDateOffered = whatdayday;
							PlayerProgress.TokensOnSpecialOffer = 1;
							PlayerProgress.TokensExtraPercentage = PlayerProgress.SpecialOffer3Extra;
							PlayerProgress.SetSpecialOfferTimeStamp (PlayerProgress.SpecialOffer3TimeOnOffer * 60);
							Popup.comp.QueueAPopup (Popup.popupid.PROMOTE_SPECIALOFFER3);
							return;
						}
					}
				}
			}
		}
		// Offer 4 is for token buyers. It compares the token count with
		// SpecialOffer4LowCoinsThreshold and uses DateOfLastTokensPurchase for the purchase gap.
		if (PlayerProgress.SpecialOffer4Available == 1) {
			if (PlayerProgress.GetNumberOfSectionsCompleted () >= (PlayerProgress.SpecialOffer4CompletedPuzzles)) {

				if (PlayerProgress.GetTokens () <= PlayerProgress.SpecialOffer4LowCoinsThreshold) {
					n = PlayerProgress.SpecialOffer4LastDateOffered;
					if (n == -1 || (whatdayday - n) > PlayerProgress.SpecialOffer4DaysBetween) {
						if (PlayerProgress.TotalTokensPurchased > 0) {
							n = PlayerProgress.DateOfLastTokensPurchase;
							if (whatdayday - n >= PlayerProgress.SpecialOffer4TimeSinceLastPurchase) {
								PlayerProgress.SpecialOffer4LastDateOffered = whatdayday;
								PlayerProgress.TokensOnSpecialOffer = 1;
								PlayerProgress.TokensExtraPercentage = PlayerProgress.SpecialOffer4Extra;
								PlayerProgress.SetSpecialOfferTimeStamp (PlayerProgress.SpecialOffer4TimeOnOffer * 60);
								Popup.comp.QueueAPopup (Popup.popupid.PROMOTE_SPECIALOFFER4);
								return;
							}
						}
					}
				}
			}
		}
		}

	}
    
	void DealWithGivingDailyRewards()
    {
		// Queues the daily reward popup on the first map or game frame of a new day number that
		// has a previous play date.
		if(SeeIfDailyRewardToBeGiven()){
			Popup.comp.QueueAPopup(Popup.popupid.GIVE_DAILY_REWARDS);
		} 	


    }
}
