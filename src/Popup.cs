/*
 * Holds the state and scene references for a popup screen, as a Unity MonoBehaviour in the partial
 * Popup class. The fields cover NUI widgets for store boxes, bundles, quest progress, stats,
 * trophies, achievements, style options and adverts, along with flags and counters. Awake
 * publishes the instance through the static comp property and clears three ten-entry queues, so it
 * must run before other code reads Popup.comp or those queues. Start resets two flags and
 * subscribes to FAARewards.onRewardGiven, which routes each reward raised there to
 * GivePlayerFlurryReward. Update has an empty body.
 */
using UnityEngine;
using System;
using Newtonsoft.Json;

public partial class Popup : MonoBehaviour {

	public int				achievementspagetoshow			= 0;

	private bool			offerrewardedadbonus			= false;

	private bool			fromstorebutton					= false;

	private float			jigglecount						= 0;
	private float			rewardjigglestatus				= 0;

	private int				giftboxtokensreward				= 0;
	private int				giftboxcoinsreward				= 0;

	private float			rattlecount						= 0;

	public NuiPicture	popuphelpexclamation;
	private float		helppolldelay					= 0;
	public bool			includehelpbutton				= false;

	public int			currentAchievement				= 0;

	public int			oldpuzzlestate					= 0;

	[Header("Progress Pop Ups")]

	public NuiContainer		questprogressContainer;

	public bool			doingQuestPopup					= false;
	public float		doingQuestPopupTime				= 0.0f;

	public NuiPicture	questprogressbackground;
	public NuiFlowingText 		questprogresstext0;
	public NuiFlowingText 		questprogresstext1;

	public NuiPicture	popupbackground;
	public NuiPicture	popupminibackground;
	public NuiPicture	specialbackground;
	public NuiContainer		popupContainer;
	public NuiFlowingText 		popuptext1;
	public NuiFlowingText 		popuptext2;
	public NuiFlowingText 		popuptext3;
	public NuiFlowingText 		popuptext4;
	public NuiFlowingText 		popuptext5;
	public NuiFlowingText 		popuptext6;
	public NuiFlowingText 		popuptext7;
	public NuiFlowingText 		popuptext8;
	
	public NuiMultiPicture[] cardonpopup		= new NuiMultiPicture[14];
	public NuiPicture[] cardplus		= new NuiPicture[3];
	public NuiText[] cardplustext		= new NuiText[3];
	
	public NuiMultiPicture puzzlefailedtickcross1;
	public NuiMultiPicture puzzlefailedtickcross2;
	public NuiMultiPicture puzzlefailedtickcross3;
	
	/// <summary>
	/// popupButton, popupLabel and popupLabel2 all get ten entries, so an index from 0 to 9 is in
	/// range for all three arrays.
	/// </summary>
	public NuiButton[] popupButton		= new NuiButton[10];
	public NuiFlowingText[] popupLabel		= new NuiFlowingText[10];
	public NuiFlowingText[] popupLabel2		= new NuiFlowingText[10];
	public NuiButton buycardsbutton1;
	public NuiButton buycardsbutton2;
	public NuiButton buycardsbutton3;
	public NuiText buycardstext1;
	public NuiText buycardstext2;
	public NuiText buycardstext3;
	
	public NuiButton[] circleButton		= new NuiButton[3];
	
	public NuiMultiPicture[] priceLabelPicture		= new NuiMultiPicture[5];
	public NuiFlowingText[] priceLabelText		= new NuiFlowingText[5];
	public NuiMultiPicture[] saleLabelPicture		= new NuiMultiPicture[5];
	public NuiFlowingText[] saleLabelText		= new NuiFlowingText[5];

	/// <summary>
	/// Every store-box array from here through strikethrough2 gets four entries, so an index from 0
	/// to 3 is in range for each of them.
	/// </summary>
	public NuiContainer[] storeboxbuttoncontainer		= new NuiContainer[4];
	public NuiButton[] tokenstoreboxButton		= new NuiButton[4];
	public NuiButton[] coinstoreboxButton		= new NuiButton[4];
	public NuiPicture[] storebuybuttonPicture		= new NuiPicture[4];
	public NuiFlowingText[] storebuybuttonText		= new NuiFlowingText[4];
	public NuiFlowingText[] storeboxtitleText		= new NuiFlowingText[4];
	public NuiFlowingText[] storeboxline1Text		= new NuiFlowingText[4];
	public NuiFlowingText[] storeboxline2Text		= new NuiFlowingText[4];
	public NuiPicture[] strikethrough		= new NuiPicture[4];
	public NuiPicture[] strikethrough2		= new NuiPicture[4];

	/// <summary>
	/// The bundle arrays get two entries each, so only indexes 0 and 1 are in range.
	/// </summary>
	public NuiButton[] bundlestoreboxButton		= new NuiButton[2];
	public NuiFlowingText[] bundlespriceText		= new NuiFlowingText[2];
	public NuiFlowingText[] bundlesoldpriceText		= new NuiFlowingText[2];
	public NuiPicture[] bundlestrikethrough		= new NuiPicture[2];
	public NuiFlowingText[] bundlesdescriptionText		= new NuiFlowingText[2];
	
	public NuiButton coinsButton;
	public NuiButton tokensButton;
	public NuiButton bundlesButton;

	public NuiFlowingText coinsbuttonLabel;
	public NuiFlowingText tokensbuttonLabel;
	public NuiFlowingText bundlesbuttonLabel;

	public NuiPicture tokenpictureonpopup;

	public NuiButton iosAchievement;

	public NuiPicture PauseIconStore;
	public NuiPicture PauseIconProgress;
	public NuiPicture PauseIconSettings;
	
	public NuiButton freetokensButton;
	public NuiText freetokensText;
	
	public NuiButton watchadvertButton;
	public NuiFlowingText watchadvertText;
	
	public NuiPicture noadvertsPicture;
	public NuiText noadvertsText;
	
	public NuiPicture rewardwatchAdBarPicture;
	public NuiButton rewardwatchadvertButton;
	public NuiFlowingText rewardwatchadvertText;

	// Treasure chest animation pictures
	public NuiPicture TreasureBoxBubble;
	public NuiText TreasureBoxBubbleText1;
	public NuiText TreasureBoxBubbleText2;
	public NuiPicture TreasureBoxBubble2;
	public NuiText TreasureBoxBubble2Text1;
	public NuiText TreasureBoxBubble2Text2;
	public NuiMultiPicture TreasureChestPicture;
	public NuiPicture CreativeUK;
	
	public NuiText popupTitle;
	
	public NuiButton xButton;
	public NuiButton backButton;
	
	public bool doingPopup						= false;
	public popupstatus popupStatus				= popupstatus.NONE;
	public float popupDelayTimer				= 0.5f;
	public int buttonPress						= 0;
	public bool menuFromPopup					= false;
	public popupid popupID						= popupid.NONE;
	
	/// <summary>
	/// These four constants give distinct values from 0 to 3, one per named group of controls, so
	/// they can be stored as plain ints.
	/// </summary>
	public const int TOP_BUTTONS_DISABLED		= 0;
	public const int NAV_BUTTONS_DISABLED		= 1;
	public const int GRID_DISABLED				= 2;
	public const int NAMEMODE_DISABLED			= 3;
	public int 		disabledButtonsArrayIndex	= 0;
	/// <summary>
	/// The array has fixed room for 50 ints. Any code writing to it at disabledButtonsArrayIndex
	/// must keep that index below 50, or the write throws IndexOutOfRangeException.
	/// </summary>
	public int[] 	disabledButtonsArray		= new int[50];
	public bool 	restartTimerFlag			= false;

	public bool disableBackButton = false;
	public bool disableXButton = false;

	public NuiButton faceBookButton;
	public NuiText faceBookButtonText;
	public NuiPicture faceBookButtonPicture;
	public NuiButton twitterButton;
	public NuiText twitterButtonText;
	public NuiPicture twitterButtonPicture;

	public NuiButton quest1background;
	public NuiButton quest2background;
	public NuiButton quest3background;

	public NuiFlowingText quest1Label;
	public NuiFlowingText quest2Label;
	public NuiFlowingText quest3Label;
	public NuiFlowingText quest1Label2;
	public NuiFlowingText quest2Label2;
	public NuiFlowingText quest3Label2;
	public NuiContainer questMenuItemContainer;

	public NuiFlowingText secretmessageLabel;
	public NuiContainer secretmessageMenuItemContainer;

	// Stats pages = 9 lines

	public NuiPicture statsPanel;
	public NuiContainer statsMenuItemContainer;
	public NuiText[] statsLabel			= new NuiText[9];
	public NuiText[] statsDataLabel		= new NuiText[9];
	
	// Trophy Case 
	// 3 sets of 5 on one menu

	public NuiContainer trophyContainer;
	public TrophySet[] trophySet		= new TrophySet[15];
	public int whichTrophySet			= 0;

	public NuiContainer volumeContainer;
	/// <summary>
	/// Two entries, so only indexes 0 and 1 are valid.
	/// </summary>
	public volumeControls[] volume		= new volumeControls[2];

	// Achievements

	public NuiButton page1Button;
	public NuiText page1ButtonText;
	public NuiButton page2Button;
	public NuiText page2ButtonText;

	// Options Pages

	// page 1 = tile style 1 and 2
	public NuiButton tilestyle1Button;
	public NuiButton tilestyle2Button;
	public NuiPicture fronttick;

	// page 2 = font style 1 ... 14
	public NuiButton style1Button;
	public NuiButton style2Button;
	public NuiButton style3Button;
	public NuiButton style4Button;
	public NuiButton style5Button;
	public NuiButton style6Button;
	public NuiButton style7Button;
	public NuiButton style8Button;
	public NuiButton style9Button;
	public NuiButton style10Button;
	public NuiButton style11Button;
	public NuiButton style12Button;
	public NuiButton style13Button;
	public NuiButton style14Button;
	public NuiPicture styletick;

	public NuiContainer achievementsMenuItemContainer;
	public achievement[] achievements		= new achievement[10];

	/// <summary>
	/// Unity Color takes its RGB components as floats, where 1 is full intensity. At 0.43, 0.26 and
	/// 0.09, red leads and blue is nearly absent, which gives a dark brown.
	/// </summary>
	public Color brown = new Color(0.43f, 0.26f, 0.09f, 2.0f);

	public int popupMenuArrayIndex;
	private float popupTimer;

	/// <summary>
	/// Because this field is static, one value is shared by every Popup instance, and code can read
	/// it without holding an instance.
	/// </summary>
	public static int trophytobuy;
	private bool updatedRewards											= false;

	private int questGroup;
	private bool gBeatenGroup											= false;

	private int whichTokenPack, whichCoinPack, whichBundlePack;

	public bool tryProductsAgain										= false;

	private bool ColumnRowFlag											= false;

	public Color textCol;

	public const int POP_UP_BUTTON_Y									= 140;

	
	private bool donetokens								= false;
	
	private bool setSpecialBackgroundFlag				= false;
	
	public bool backToMapModeFlag						= false;

	private int numPurchasesRestored 					= 0;

	/// <summary>
	/// Fixed at eight entries, so only indexes 0 to 7 can be used.
	/// </summary>
	private string[] restoreNameStringID				= new string[8];
	
	// Use this for initialization
	private void Awake () {
		// Each Awake overwrites the static reference, so if several Popup components exist, comp
		// returns whichever woke last.
		m_component 		= this;
		
		// The loop writes indexes 0 to 9 of popupQueue, whichAchievement and questprogressQueue.
		// Each of these arrays needs at least ten entries, or Awake throws
		// IndexOutOfRangeException. Any entries past index 9 keep their old values.
		for(int i = 0; i < 10; i++)	{
			popupQueue[i]		= popupid.NONE;
			whichAchievement[i]	= 0;
			questprogressQueue[i] = string.Empty;
		}
	}
	
	/// <summary>
	/// This static accessor returns the reference stored by Awake. Before any Popup has woken, it
	/// returns null, so callers running earlier must not rely on it.
	/// </summary>
	public static Popup comp {
		get {
			return m_component;
		}
	}
	
	public int facebookposttype;

	public string PurchaseID;
	
	// Use this for initialization
	void Start () {
		setSpecialBackgroundFlag				= false;
		backToMapModeFlag						= false;

		// Unity calls Start once per component, so one handler is added here. The delegate holds
		// this instance as its target, and the event therefore keeps the component reachable for
		// as long as the subscription stays in place.
		FAARewards.onRewardGiven				+= OnRewardGiven;

	}

	/// <summary>
	/// The handler is parameterless to match the event's delegate type. It passes control straight
	/// to GivePlayerFlurryReward and does nothing else.
	/// </summary>
	void OnRewardGiven() {
		GivePlayerFlurryReward();
	}
	
	public int		adprovider										= 0;

	/// <summary>
	/// This static counter starts at 0. Every Popup instance and any outside code share the same
	/// value.
	/// </summary>
	public static int AdClickedStatus										= 0;
	
	private int treasureSFXCount											= 0;
			
	// Update is called once per frame
	void Update () {
	}
}
