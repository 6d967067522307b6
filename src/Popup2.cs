/*
 * Builds, in one pass, every widget the popup screens use, stores each on Popup.comp, and wires
 * touch handlers that turn presses into changes of Popup's shared menu state. Handlers read
 * Popup.comp.popupID to decide what a press means on the current screen. Moving to another screen
 * means raising Popup.comp.popupMenuArrayIndex, writing the target id into Popup.popupMenuArray at
 * that index and setting popupStatus to GOTO_MENU; closing sets DISMISS_POPUP instead. CreatePopup
 * needs Popup.comp, Example.comp's renderers and Grid's colour swatches, which is why it starts by
 * setting up the swatches. It ends with the whole popup tree hidden and status START, so nothing
 * shows until other code unhides it.
 */
using System.Collections.Generic;
using UnityEngine;
using SocialGamingManager = Supersonic.SocialGamingManager;

/// <summary>
/// Static access point for the live instance. The class keeps no widget state of its own: every
/// widget it builds is stored on Popup.comp, and every handler it defines reads and writes Popup's
/// fields.
/// </summary>
public class Popup2 : MonoBehaviour {

	/// <summary>
	/// Returns the instance recorded by Awake, so reading it before any Popup2 has woken yields
	/// null.
	/// </summary>
	public static Popup2 comp {
		get {
			return m_component;
		}
	}
	
	/// <summary>
	/// Records this instance as the static one; if several Popup2 components wake, the last Awake
	/// wins.
	/// </summary>
	void Awake ()
	{
		
		m_component = this;
	}
	
	void Start () {
		
	}
	
	void Update () {

	}

	/// <summary>
	/// Backing field for comp, assigned only in Awake.
	/// </summary>
	private static Popup2 m_component = null;
	
	/// <summary>
	/// Builds the full widget tree under root. Every handler is attached with +=, including the one
	/// on the static FacebookWBCW.postSuccessfulAction. A second call would therefore leave two
	/// handlers on each event, and each successful post would be rewarded once per handler.
	/// </summary>
	public void CreatePopup(NuiRoot root)
	{		
		// The swatches are set up first because the next line reads Grid.popuptextcol. Later lines
		// read popuptextcol2, questpopupcol and the popup button colours.
		Grid.SetupColourSwatches();
		Popup.comp.textCol=Grid.popuptextcol;

		const float z = 0.0f;
		// Color is a struct, so textcol is a snapshot taken at this point. Each label below gets
		// this value, not a live link to Popup.comp.textCol.
		Color textcol=Popup.comp.textCol;
		Color textcol2 = Grid.popuptextcol2;
		// Body text size factor: the eight popuptext lines get 0.5 × 1.4 = 0.7. It is reset to 1.0
		// before the store boxes and to 0.65 before the volume section, so each later use takes
		// the nearest value set above it.
		float textsca=1.4f;

		// Root of nearly every popup widget, lowered by 20 units. Hiding it at the end of this
		// method hides all its descendants in one step.
		Popup.comp.popupContainer = NuiContainer.Create("popupContainer", new Vector2(0.0f, -20.0f));
		Popup.comp.popupContainer.parent = root;

		// Parented straight to root rather than to popupContainer, so the quest progress banner is
		// not hidden when the popup tree is hidden at the end.
		Popup.comp.questprogressContainer = NuiContainer.Create("questprogressContainer", new Vector2(0.0f, 440.0f));
		Popup.comp.questprogressContainer.parent = root;

		// layer is a running value passed as the last argument of many Create calls. It is
		// reassigned per section (6, 5, 4, 3, 5), and some calls pass a literal instead, so check
		// each call before changing it.
		int layer=6;
		// Banner heading at text size 0.625 × 0.7 = 0.4375 and wrap width 728. The line below it
		// starts empty, and its wrapped lines are packed at 0.7 spacing.
		Popup.comp.questprogresstext0 = NuiFlowingText.Create("questprogresstext0", Example.comp.popupFontRenderer, new Vector2(0.0f,56.0f), 728.0f, Supersonic.TextHandler.GetString("questprogressMess"),
		                               0.625f*0.7f,textcol,layer);
		Popup.comp.questprogresstext0.parent = Popup.comp.questprogressContainer;

		Popup.comp.questprogresstext1 = NuiFlowingText.Create("questprogresstext1", Example.comp.popupFontRenderer, new Vector2(0.0f,10.0f), 728.0f, string.Empty,
		                                                      0.625f*0.7f,textcol,layer);
		Popup.comp.questprogresstext1.parent = Popup.comp.questprogressContainer;
		Popup.comp.questprogresstext1.lineSpacingScale=0.7f;

		// Banner backing picture, tinted from Grid.questpopupcol and drawn at 1.4 scale behind the
		// two banner texts.
		Popup.comp.questprogressbackground = NuiPicture.Create("questprogressbackground", Example.comp.popupBlendRenderer, new Vector2(0.0f, 0.0f), "Button_Menu_An.png", layer);
		Popup.comp.questprogressbackground.colour=Grid.questpopupcol;
		Popup.comp.questprogressbackground.parent = Popup.comp.questprogressContainer;
		Popup.comp.questprogressbackground.scale = new Vector2(1.4f, 1.4f);

		// Large backdrop on its own layer 7, scaled ten times and turned 45 degrees. It is
		// parented to popupContainer, so it hides with the popup.
		Popup.comp.specialbackground = NuiPicture.Create("popupspecialbackground", Example.comp.popupBlendRenderer, new Vector2(0.0f, 0.0f), "Fanfare_An.png", 7);
		Popup.comp.specialbackground.scale=new Vector2(10.0f,10.0f);
		Popup.comp.specialbackground.parent=Popup.comp.popupContainer;
		Popup.comp.specialbackground.localRotation=45.0f;

		layer=5;
		
		// The eight body lines sit at fixed heights 364, 112, 56 and 0, then -84, -140, -196 and
		// -252 (that is -60, -100, -140 and -180 times 1.4). All are 861 wide at size 0.7 and
		// start empty, so each screen fills only the lines it needs.
		Popup.comp.popuptext1 = NuiFlowingText.Create("popuptext1", Example.comp.popupFontRenderer, new Vector2(0.0f, 364.0f), 861.0f, string.Empty,
		                                             0.5f*textsca,textcol,layer);
		Popup.comp.popuptext1.parent=Popup.comp.popupContainer ;
		
		Popup.comp.popuptext2 = NuiFlowingText.Create("popuptext2", Example.comp.popupFontRenderer, new Vector2(0.0f, 112.0f), 861.0f, string.Empty,
		                                             0.5f*textsca,textcol,layer);
		Popup.comp.popuptext2.parent=Popup.comp.popupContainer ;
		
		Popup.comp.popuptext3 = NuiFlowingText.Create("popuptext3", Example.comp.popupFontRenderer, new Vector2(0.0f, 56.0f), 861.0f, string.Empty,
		                                             0.5f*textsca,textcol,layer);
		Popup.comp.popuptext3.parent=Popup.comp.popupContainer ;
		
		Popup.comp.popuptext4 = NuiFlowingText.Create("popuptext4", Example.comp.popupFontRenderer, new Vector2(0.0f, 0.0f), 861.0f, string.Empty,
		                                             0.5f*textsca,textcol,layer);
		Popup.comp.popuptext4.parent=Popup.comp.popupContainer ;
		
		Popup.comp.popuptext5 = NuiFlowingText.Create("popuptext5", Example.comp.popupFontRenderer, new Vector2(0.0f, -60.0f*1.4f), 861.0f, string.Empty,
		                                             0.5f*textsca,textcol,layer);
		Popup.comp.popuptext5.parent=Popup.comp.popupContainer ;
		
		Popup.comp.popuptext6 = NuiFlowingText.Create("popuptext6", Example.comp.popupFontRenderer, new Vector2(0.0f, -100.0f*1.4f), 861.0f, string.Empty,
		                                             0.5f*textsca,textcol,layer);
		Popup.comp.popuptext6.parent=Popup.comp.popupContainer ;
		
		Popup.comp.popuptext7 = NuiFlowingText.Create("popuptext7", Example.comp.popupFontRenderer, new Vector2(0.0f, -140.0f*1.4f), 861.0f, string.Empty,
		                                             0.5f*textsca,textcol,layer);
		Popup.comp.popuptext7.parent=Popup.comp.popupContainer ;
		
		Popup.comp.popuptext8 = NuiFlowingText.Create("popuptext8", Example.comp.popupFontRenderer, new Vector2(0.0f, -180.0f*1.4f), 861.0f, string.Empty,
		                                             0.5f*textsca,textcol,layer);
		Popup.comp.popuptext8.parent=Popup.comp.popupContainer ;


		// Tighter spacing for wrapped lines in every body text, so multi-line messages fit between
		// the fixed line heights above.
		Popup.comp.popuptext1.lineSpacingScale=0.8f;
		Popup.comp.popuptext2.lineSpacingScale=0.8f;
		Popup.comp.popuptext3.lineSpacingScale=0.8f;
		Popup.comp.popuptext4.lineSpacingScale=0.8f;
		Popup.comp.popuptext5.lineSpacingScale=0.8f;
		Popup.comp.popuptext6.lineSpacingScale=0.8f;
		Popup.comp.popuptext7.lineSpacingScale=0.8f;
		Popup.comp.popuptext8.lineSpacingScale=0.8f;

		Color minibackgroundcol = Color.white;

		layer=4;
		// Main panel picture. It takes the literal layer 5, while the layer variable, now 4, is
		// used further down by the share button captions.
		Popup.comp.popupbackground = NuiPicture.Create("popupfadebackground", Example.comp.popupBlendRenderer, new Vector2(0.0f, z), "Box_Menu_A.png", 5);
		Popup.comp.popupbackground.parent=Popup.comp.popupContainer ;
		Popup.comp.popupbackground.scale=new Vector2(1.4f,1.4f);
		
		// Inner panel 80 units below the main one, left white and a little smaller at 1.3 scale.
		Popup.comp.popupminibackground = NuiPicture.Create("popupminibackground", Example.comp.popupBlendRenderer, new Vector2(0.0f, z-80.0f),"Box_Information_B.png", 5);
		Popup.comp.popupminibackground.parent=Popup.comp.popupContainer ;
		Popup.comp.popupminibackground.colour=minibackgroundcol;
		Popup.comp.popupminibackground.scale = new Vector2(1.3f, 1.3f);

		// Frame list for each marker: frame 0 is the tick and frame 1 the cross. Three markers are
		// stacked at x 336 at heights 0, 50 and 100 and shrunk to 0.54.
		string[] tick={"Tick.png","Cross.png"};
		Popup.comp.puzzlefailedtickcross1 = NuiMultiPicture.Create("puzzlefailedtickcross1", Example.comp.popupBlendRenderer, new Vector2(336.0f, 0.0f), tick, 4);
		Popup.comp.puzzlefailedtickcross1.parent=Popup.comp.popupContainer;
		Popup.comp.puzzlefailedtickcross2 = NuiMultiPicture.Create("puzzlefailedtickcross2", Example.comp.popupBlendRenderer, new Vector2(336.0f, 50.0f), tick, 4);
		Popup.comp.puzzlefailedtickcross2.parent=Popup.comp.popupContainer;
		Popup.comp.puzzlefailedtickcross3 = NuiMultiPicture.Create("puzzlefailedtickcross3", Example.comp.popupBlendRenderer, new Vector2(336.0f, 100.0f), tick, 4);
		Popup.comp.puzzlefailedtickcross3.parent=Popup.comp.popupContainer;

		float minisca=0.54f;
		Popup.comp.puzzlefailedtickcross1.scale = new Vector2(minisca, minisca);
		Popup.comp.puzzlefailedtickcross2.scale = new Vector2(minisca, minisca);
		Popup.comp.puzzlefailedtickcross3.scale = new Vector2(minisca, minisca);


		// All three channels are overwritten, so only the alpha of Color.green (1) survives. The
		// result colours both share button captions.
		Color sharetextcol = Color.green;
		sharetextcol.r = 0.4737255f;
		sharetextcol.g = 0.74352944f;
		sharetextcol.b = 0.056470588f;

		// Share button at (230, 40). Its caption is offset right and a token icon left, both as
		// children, so they move and hide with the button.
		Popup.comp.faceBookButton = NuiButton.Create("facebookbutton", Example.comp.popupBlendRenderer, new Vector2(230.0f, 40.0f), "Button_Facebook_Bn.png", "Button_Facebook_Bp.png", 4);
		Popup.comp.faceBookButton.parent=Popup.comp.popupContainer;
		Popup.comp.faceBookButtonText = NuiText.Create("facebookbuttonText", Example.comp.popupFontRenderer, new Vector2(25.0f, -12.5f), string.Empty, 0.65f*0.625f, sharetextcol, layer);
		Popup.comp.faceBookButtonText.parent=Popup.comp.faceBookButton;

		Popup.comp.faceBookButtonPicture = NuiPicture.Create("facebookbuttonPicture", Example.comp.popupBlendRenderer, new Vector2(-25.0f, -31.25f), "Hud_Tokens_An.png", 4);
		Popup.comp.faceBookButtonPicture.scale = new Vector2(0.6f, 0.6f);
		Popup.comp.faceBookButtonPicture.parent = Popup.comp.faceBookButton;

		// The button hides itself first, so a second tap cannot post again while this screen is
		// up. The text comes from Popup.comp.facebookposttype: 0 builds a themed-section post and
		// 1 a quest-beaten post. Any other value leaves str as string.Empty, and that empty string
		// is what gets posted.
		Popup.comp.faceBookButton.onTouchEnded += delegate (NuiButton a, CustomTouch touch){
			Popup.comp.faceBookButton.hiddenRecursive=true;

			string str = string.Empty;
			
			if(Popup.comp.facebookposttype==0)
			{
				str =Supersonic.TextHandler.GetString("PCthemedsectionMess");
				str = str + " " + Supersonic.TextHandler.GetString("getitfreeMess");
			}
		
			if(Popup.comp.facebookposttype==1) //quest beaten
			{
				str=Supersonic.TextHandler.GetString("MJfbbeatenquestMess");
				
				// The level key uses integer division. With 0 to 2 quests beaten it is
				// "PCstatuslevel1Mess"; with 7 beaten it is 7 / 3 + 1 = 3, giving
				// "PCstatuslevel3Mess".
				string nextlevelmess="PCstatuslevel"+(PlayerProgress.GetNumberOfQuestsBeaten()/3+1)+"Mess";
				// The level name is quoted and appended with no space before it; the tweet version
				// below adds a leading space.
				string temp="'"+Supersonic.TextHandler.GetString(nextlevelmess)+"'";
				str = str + temp;
				str = str +".  ";
				str = str + Supersonic.TextHandler.GetString("getitfreeMess");
			}
			
			// Posting is handed to FacebookWBCW.comp. Rewards are granted only in the success
			// handler below, not here.
			FacebookWBCW.comp.Post(str);

		};

		// Static success callback; both arguments are ignored. Type 0 is rewarded through a
		// counter. At 0 it pays NumTokensForFacebookPost and sets the count to 1; otherwise it
		// counts up and wraps to 0 once the count exceeds NumFaceBookPostsForFreeToken. With that
		// setting at 3, successes run 1 (paid), 2, 3, 4→0, then 1 (paid) again, so one success in
		// five pays, the very first included.
		FacebookWBCW.postSuccessfulAction += delegate(bool arg1, string arg2) {

			if(Popup.comp.facebookposttype==0)
			{
				if(PlayerProgress.GetNumFaceBookPosts()==0)
				{
					PlayerProgress.GiveTokens(Supersonic.ConfigHandler.GetInt("NumTokensForFacebookPost"));
					PlayerProgress.SetNumFaceBookPosts(PlayerProgress.GetNumFaceBookPosts()+1);
				}
				else
				{
					PlayerProgress.SetNumFaceBookPosts(PlayerProgress.GetNumFaceBookPosts()+1);
					int numposts=PlayerProgress.GetNumFaceBookPosts();
					int numrequired=Supersonic.ConfigHandler.GetInt("NumFaceBookPostsForFreeToken");
					if(numposts>numrequired)
						PlayerProgress.SetNumFaceBookPosts(0);
				}
			}

			// A quest-beaten post pays NumTokensForQuestFacebookPost on every success, with no
			// counter.
			if(Popup.comp.facebookposttype==1)
				PlayerProgress.GiveTokens(Supersonic.ConfigHandler.GetInt("NumTokensForQuestFacebookPost"));

			// The analytics event fires on every success, whatever the post type.
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_POSTED_TO_FACEBOOK);
		};



		// Tweet button mirroring the share button at x -230, with the same caption colour, token
		// icon and child offsets.
		Popup.comp.twitterButton = NuiButton.Create("twitterButton", Example.comp.popupBlendRenderer, new Vector2(-230.0f, 40.0f), "Button_Twitter_Bn.png", "Button_Twitter_Bp.png", 4);
		Popup.comp.twitterButton.parent=Popup.comp.popupContainer;
		Popup.comp.twitterButtonText = NuiText.Create("twitterButtonText", Example.comp.popupFontRenderer, new Vector2(25.0f, -12.5f), string.Empty, 0.65f*0.625f, sharetextcol, layer);
		Popup.comp.twitterButtonText.parent=Popup.comp.twitterButton;
		Popup.comp.twitterButtonPicture = NuiPicture.Create("twitterButtonPicture", Example.comp.popupBlendRenderer, new Vector2(-25.0f, -31.25f), "Hud_Tokens_An.png", 4);
		Popup.comp.twitterButtonPicture.scale = new Vector2(0.6f, 0.6f);
		Popup.comp.twitterButtonPicture.parent = Popup.comp.twitterButton;
	
		// Same flow as the share handler, also reading facebookposttype. The button hides itself,
		// the text is built per type with "\n\r" before the link string, and the type is passed on
		// to PostTweet. A type other than 0 or 1 sends string.Empty.
		Popup.comp.twitterButton.onTouchEnded += delegate (NuiButton a, CustomTouch touch){
			Popup.comp.twitterButton.hiddenRecursive=true;

			string str = string.Empty;
			if(Popup.comp.facebookposttype==0)
			{
				str = Supersonic.TextHandler.GetString("MJthemedsectionTwitterMess");
				str = str + "\n\r" + Supersonic.TextHandler.GetString("MJtwitterURLMess");
			}
			
			if(Popup.comp.facebookposttype==1)
			{
				str=Supersonic.TextHandler.GetString("MJtwitterbeatenquestMess");

				// Same level formula as the share post, quests beaten / 3 + 1; for example, 5
				// beaten gives level 2.
				string nextlevelmess="PCstatuslevel"+(PlayerProgress.GetNumberOfQuestsBeaten()/3+1)+"Mess";
				string temp=" '"+Supersonic.TextHandler.GetString(nextlevelmess)+"'";
				str = str + temp;
				str = str +".  ";
				str = str + "\n\r" + Supersonic.TextHandler.GetString("MJtwitterURLMess");
			}

			Twitter.comp.PostTweet(str,Popup.comp.facebookposttype);
		};




		// Title starts as the pause text, at size 0.5 × 1.7 = 0.85, in white.
		Popup.comp.popupTitle = NuiText.Create("popupTitle", Example.comp.popupFontRenderer, new Vector2(0.0f, 330.0f), Supersonic.TextHandler.GetString("pauseMess"), 0.5f*1.7f,
		Color.white, 5);
		Popup.comp.popupTitle.parent=Popup.comp.popupContainer ;
		

		// Close button at the top right (413, 442.4). The back button below mirrors it at x -413.
		// Both forward straight to Popup.comp's own press handlers.
		Popup.comp.xButton = NuiButton.Create("popupxbutton", Example.comp.popupBlendRenderer, new Vector2(413.0f, 442.4f),"Button_Close_An.png", "Button_Close_Ap.png", 4);
		Popup.comp.xButton.parent=Popup.comp.popupContainer;
		
		Popup.comp.xButton.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processXButtonPress();
		};
		
		Popup.comp.xButton.scale = new Vector2(1.4f, 1.4f);

		Popup.comp.backButton = NuiButton.Create("popupbackbutton", Example.comp.popupBlendRenderer, new Vector2(-413.0f, 442.4f), "Button_Back_An.png", "Button_Back_Ap.png", 4);
		Popup.comp.backButton.parent=Popup.comp.popupContainer;
		
		Popup.comp.backButton.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processBackButtonPress();
		};
		Popup.comp.backButton.scale = new Vector2(1.4f, 1.4f);

		// p is the base height of the store menu column. With p = 140 the three buttons sit at y
		// 196, 36.4 and -123.2, which is 140, 26 and -88 times 1.4.
		float p=140.0f;
		// These menu buttons get three image names; the first two are the same asset and the third
		// is the plain menu art.
		Popup.comp.coinsButton = NuiButton.Create("coinsButton", Example.comp.popupBlendRenderer, new Vector2(0.0f, p*1.4f), "Button_MenuCoins_An.png","Button_MenuCoins_An.png", "Button_Menu_An.png", 4);
		Popup.comp.coinsButton.parent=Popup.comp.popupContainer;
		
		Popup.comp.tokensButton = NuiButton.Create("tokensButton", Example.comp.popupBlendRenderer, new Vector2(0.0f, (p-114.0f)*1.4f), "Button_MenuTokens_An.png", "Button_MenuTokens_An.png","Button_Menu_An.png", 4);
		Popup.comp.tokensButton.parent=Popup.comp.popupContainer;

		Popup.comp.bundlesButton = NuiButton.Create("bundlesButton", Example.comp.popupBlendRenderer, new Vector2(0.0f, (p-228.0f)*1.4f), "Button_MenuBundles_An.png", "Button_MenuBundles_An.png","Button_Menu_An.png", 4);
		Popup.comp.bundlesButton.parent=Popup.comp.popupContainer;
		
		Popup.comp.coinsButton.scale = new Vector2(1.4f, 1.4f);
		Popup.comp.tokensButton.scale = new Vector2(1.4f, 1.4f);
		Popup.comp.bundlesButton.scale = new Vector2(1.4f, 1.4f);


		// Grey pressed tint for the three store menu buttons.
		Color buttongrey=Color.gray;
		Popup.comp.coinsButton.downColour = buttongrey;
		Popup.comp.tokensButton.downColour = buttongrey;
		Popup.comp.bundlesButton.downColour = buttongrey;

		// Coins, tokens and bundles reuse the generic press handlers 0, 1 and 2, so the action is
		// chosen by popupID inside those handlers. Press 0 and 1 live on Popup.comp, press 2 in
		// this class.
		Popup.comp.coinsButton.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress0();
		};

		Popup.comp.tokensButton.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress1();
		};

		Popup.comp.bundlesButton.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress2();
		};

		// Each label sits 56 above its menu button's centre, at size 1.05, wrap 500 and layer 3,
		// and starts empty.
		float sca=1.05f;
		Popup.comp.coinsbuttonLabel = NuiFlowingText.Create("coinsbuttonLabel", Example.comp.popupFontRenderer, new Vector2(0.0f, 56.0f), 500.0f, string.Empty,
		                                                    sca,textcol,3);
		Popup.comp.coinsbuttonLabel.parent=Popup.comp.coinsButton;

		Popup.comp.tokensbuttonLabel = NuiFlowingText.Create("tokensbuttonLabel", Example.comp.popupFontRenderer, new Vector2(0.0f, 56.0f), 500.0f, string.Empty,
		                                                     sca,textcol,3);
		Popup.comp.tokensbuttonLabel.parent=Popup.comp.tokensButton;
		
		Popup.comp.bundlesbuttonLabel = NuiFlowingText.Create("bundlesbuttonLabel", Example.comp.popupFontRenderer, new Vector2(0.0f, 56.0f), 500.0f, string.Empty,
		                                                     sca,textcol,3);
		Popup.comp.bundlesbuttonLabel.parent=Popup.comp.bundlesButton;

		// Five generic buttons, all named "popupbutton", at y p - 100i: 140, 40, -60, -160 and
		// -260. These heights are not multiplied by 1.4, unlike the store buttons above. Each
		// takes Grid's up, down and locked colours, though the up colours are replaced further
		// down.
		for(int i=0; i<5; i++)
		{
			Popup.comp.popupButton[i] = NuiButton.Create("popupbutton", Example.comp.popupBlendRenderer, new Vector2(0.0f, ((p-i*100))), "Button_Menu_An.png", "Button_Menu_An.png","Button_Menu_An.png", 4);

			Popup.comp.popupButton[i].upColour = Grid.popupbuttoncolup;
			Popup.comp.popupButton[i].downColour = Grid.popupbuttoncoldown;
			Popup.comp.popupButton[i].lockedColour = Grid.popupbuttoncoldown;
			Popup.comp.popupButton[i].parent=Popup.comp.popupContainer;
			Popup.comp.popupButton[i].scale = new Vector2(1.4f, 1.4f);
		}

		// Button i calls press handler i. Handlers 0 and 1 are on Popup.comp; 2 to 4 are in this
		// class, and each switches on the current popupID.
		Popup.comp.popupButton[0].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress0();
		};

		Popup.comp.popupButton[1].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress1();
		};

		Popup.comp.popupButton[2].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress2();
		};

		Popup.comp.popupButton[3].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress3();
		};

		Popup.comp.popupButton[4].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress4();
		};

		// Button 5 sits lower right at (245, -224), from (140 - 300) × 1.4. Button 6 mirrors it at
		// x -245. Both use the two-image button with the C menu art.
		Popup.comp.popupButton[5] = NuiButton.Create("popupbutton", Example.comp.popupBlendRenderer, new Vector2(245.0f, (p-300.0f)*1.4f), "Button_Menu_Cn.png", "Button_Menu_Cn.png", 4);
		Popup.comp.popupButton[5].upColour = Grid.popupbuttoncolup;
		Popup.comp.popupButton[5].downColour = Grid.popupbuttoncoldown;
		Popup.comp.popupButton[5].parent=Popup.comp.popupContainer;
		Popup.comp.popupButton[5].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress5();
		};
		Popup.comp.popupButton[5].scale = new Vector2(1.4f,1.4f);

		Popup.comp.popupButton[6] = NuiButton.Create("popupbutton", Example.comp.popupBlendRenderer, new Vector2(-245.0f, (p-300.0f)*1.4f), "Button_Menu_Cn.png", "Button_Menu_Cn.png", 4);
		Popup.comp.popupButton[6].upColour = Grid.popupbuttoncolup;
		Popup.comp.popupButton[6].downColour = Grid.popupbuttoncoldown;
		Popup.comp.popupButton[6].parent=Popup.comp.popupContainer;
		Popup.comp.popupButton[6].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress6();
			};
		Popup.comp.popupButton[6].scale = new Vector2(1.4f,1.4f);

		Popup.comp.tokenpictureonpopup = NuiPicture.Create("tokenpictureonpopup", Example.comp.popupBlendRenderer, new Vector2(0.0f, 0.0f), "Hud_Tokens_An.png", 3);
		Popup.comp.tokenpictureonpopup.scale=new Vector2(0.7f,0.7f);
		Popup.comp.tokenpictureonpopup.parent = Popup.comp.popupContainer;


		// Button 7 sits at (-42, -415.8), from (140 - 437) × 1.4. It calls press 7, which offers a
		// rewarded advert without looking at popupID.
		Popup.comp.popupButton[7] = NuiButton.Create("popupbutton", Example.comp.popupBlendRenderer, new Vector2(-42, (p-437.0f)*1.4f), "Button_Menu_Cn.png", "Button_Menu_Cn.png", 4);
		Popup.comp.popupButton[7].upColour = Grid.popupbuttoncolup;
		Popup.comp.popupButton[7].downColour = Grid.popupbuttoncoldown;
		Popup.comp.popupButton[7].parent=Popup.comp.popupContainer;
		Popup.comp.popupButton[7].scale = new Vector2(0.7f, 1f);
		Popup.comp.popupButton[7].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress7();
		};
		Popup.comp.popupButton[7].scale = new Vector2(1.4f,1.4f);

		// Buttons 8 and 9 sit at x ∓203 and y (140 + 50 - 342) × 1.4 = -212.8, with the B menu
		// art. On the pause screen, 8 opens help and 9 opens settings.
		Popup.comp.popupButton[8] = NuiButton.Create("popupbutton", Example.comp.popupBlendRenderer, new Vector2(-203.0f, (p+50.0f-342.0f)*1.4f), "Button_Menu_Bn.png", "Button_Menu_Bn.png", 4);
		Popup.comp.popupButton[8].upColour = Grid.popupbuttoncolup;
		Popup.comp.popupButton[8].downColour = Grid.popupbuttoncoldown;
		Popup.comp.popupButton[8].parent=Popup.comp.popupContainer;
		Popup.comp.popupButton[8].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress8();
		};
		Popup.comp.popupButton[8].scale = new Vector2(1.4f,1.4f);

		Popup.comp.popupButton[9] = NuiButton.Create("popupbutton", Example.comp.popupBlendRenderer, new Vector2(203.0f, (p+50.0f-342.0f)*1.4f), "Button_Menu_Bn.png", "Button_Menu_Bn.png", 4);
		Popup.comp.popupButton[9].upColour = Grid.popupbuttoncolup;
		Popup.comp.popupButton[9].downColour = Grid.popupbuttoncoldown;
		Popup.comp.popupButton[9].parent=Popup.comp.popupContainer;
		Popup.comp.popupButton[9].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress9();
		};
		Popup.comp.popupButton[9].scale = new Vector2(1.4f,1.4f);
			
		// Color is a struct, so each upColour assignment keeps the value at that moment, and later
		// edits to buttonupcol leave earlier buttons alone. The result groups buttons 0, 1 and 2
		// each on their own, 3, 7, 8 and 9 together, and 4, 5 and 6 together, all with red 0. This
		// replaces Grid.popupbuttoncolup on all ten.
		Color buttonupcol = Color.white;
		buttonupcol.r=0.0f;
		buttonupcol.g = 0.470f;
		buttonupcol.b = 0.83f;
		Popup.comp.popupButton[0].upColour=buttonupcol;

		buttonupcol.g = 0.59f;
		buttonupcol.b = 0.79f;
		Popup.comp.popupButton[1].upColour=buttonupcol;
		buttonupcol.g = 0.73f;
		buttonupcol.b = 0.78f;
		Popup.comp.popupButton[2].upColour=buttonupcol;
		buttonupcol.g = 0.79f;
		buttonupcol.b = 0.67f;
		Popup.comp.popupButton[3].upColour=buttonupcol;
		Popup.comp.popupButton[7].upColour=buttonupcol;

		Popup.comp.popupButton[8].upColour=buttonupcol;
		Popup.comp.popupButton[9].upColour=buttonupcol;
		buttonupcol.g = 0.76f;
		buttonupcol.b = 0.55f;
		Popup.comp.popupButton[4].upColour=buttonupcol;
		Popup.comp.popupButton[5].upColour=buttonupcol;
		Popup.comp.popupButton[6].upColour=buttonupcol;
		
		// The store, progress and settings icons share the position (315, 150) and are all left
		// visible here. Only the popupContainer hide at the end keeps them from showing together.
		Popup.comp.PauseIconStore = NuiPicture.Create("PauseIconStore", Example.comp.popupBlendRenderer, new Vector2(315.0f, 150.0f), "Icon_MenuStore_An.png", 3);
		Popup.comp.PauseIconStore.parent = Popup.comp.popupContainer;
		Popup.comp.PauseIconStore.scale = new Vector2(1.4f, 1.4f);

		Popup.comp.PauseIconProgress = NuiPicture.Create("PauseIconProgress", Example.comp.popupBlendRenderer, new Vector2(315.0f, 150.0f), "Icon_MenuProgress_An.png", 3);
		Popup.comp.PauseIconProgress.parent = Popup.comp.popupContainer;
		Popup.comp.PauseIconProgress.scale = new Vector2(1.4f, 1.4f);

		Popup.comp.PauseIconSettings = NuiPicture.Create("PauseIconSettings", Example.comp.popupBlendRenderer, new Vector2(315.0f, 150.0f), "Icon_MenuSettings_An.png", 3);
		Popup.comp.PauseIconSettings.parent = Popup.comp.popupContainer;
		Popup.comp.PauseIconSettings.scale = new Vector2(1.4f, 1.4f);

		// Exclamation picture at (-50, -210), drawn on layer 3.
		Popup.comp.popuphelpexclamation = NuiPicture.Create("popuphelpexclamation", Example.comp.popupBlendRenderer, new Vector2(-50.0f, -210.0f), "Button_Exclamation.png", 3);
		Popup.comp.popuphelpexclamation.parent = Popup.comp.popupContainer;

		layer=3;
		
		// Buttons 0 to 4 each get a large label 56 above centre, size 1.05 and wrap 700.
		for(int i=0; i<5; i++)
		{
			sca=1.05f;
			Popup.comp.popupLabel[i] = NuiFlowingText.Create("popuplabel", Example.comp.popupFontRenderer, new Vector2(0.0f,56.0f), 700.0f, string.Empty,
			                                                    sca,textcol,layer);

			Popup.comp.popupLabel[i].parent=Popup.comp.popupButton[i];
		}

		// Small second label at the centre of buttons 0 to 8, size 0.56 in the second text colour.
		// This loop needs buttons 5 to 8 to exist already, which is why it follows their creation.
		// Button 9 gets no second label.
		for(int i=0; i<9; i++)
		{
			sca=0.56f;
			Popup.comp.popupLabel2[i] = NuiFlowingText.Create("popuplabel2", Example.comp.popupFontRenderer, new Vector2(0.0f, 0.0f), 700.0f, string.Empty,
			                                                    sca,textcol2,layer);
			
			Popup.comp.popupLabel2[i].parent=Popup.comp.popupButton[i];
		}

		sca=1.05f;
		// Labels 5 to 9 are built one at a time because their widths follow their buttons: 336 for
		// 5, 308 for 6, 210 for 7, and 280 for 8 and 9.
		Popup.comp.popupLabel[5] = NuiFlowingText.Create("popuplabel", Example.comp.popupFontRenderer, new Vector2(0.0f,56.0f), 336.0f, Supersonic.TextHandler.GetString("moreMess"),
		                                                 sca,textcol,layer);
		
		Popup.comp.popupLabel[5].parent=Popup.comp.popupButton[5];
		Popup.comp.popupLabel[5].lineSpacingScale=0.7f;

		sca=0.63f;
		Popup.comp.popupLabel[6] = NuiFlowingText.Create("popuplabel", Example.comp.popupFontRenderer, new Vector2(0.0f,56.0f), 308.0f, Supersonic.TextHandler.GetString("mainmenuMess"),
		                                                 sca,textcol,layer);
	
		Popup.comp.popupLabel[6].parent=Popup.comp.popupButton[6];
		Popup.comp.popupLabel[6].lineSpacingScale=0.85f;
		Popup.comp.popupLabel[6].lineSpacingScale=0.7f;


		sca=0.63f;
		// Label 7 is created with the main menu text and then given the free tokens text two lines
		// down, so the visible caption is the free tokens one.
		Popup.comp.popupLabel[7] = NuiFlowingText.Create("popuplabel", Example.comp.popupFontRenderer, new Vector2(0.0f,56.0f), 210.0f, Supersonic.TextHandler.GetString("mainmenuMess"),
		                                                 sca,textcol,layer);
		
		Popup.comp.popupLabel[7].parent=Popup.comp.popupButton[7];
		Popup.comp.popupLabel[7].lineSpacingScale=0.85f;
		Popup.comp.popupLabel[7].text = Supersonic.TextHandler.GetString("freetokensFlurryMess");

		sca=1.05f;
		Popup.comp.popupLabel[8] = NuiFlowingText.Create("popuplabel", Example.comp.popupFontRenderer, new Vector2(0.0f,56.0f), 280.0f, Supersonic.TextHandler.GetString("settingsMess"),
		                                                 sca,textcol,layer);
		
		Popup.comp.popupLabel[8].parent=Popup.comp.popupButton[8];

		sca=0.84f;
		// Label 9 sits lower, 42 above centre, at size 0.84.
		Popup.comp.popupLabel[9] = NuiFlowingText.Create("popuplabel", Example.comp.popupFontRenderer, new Vector2(0.0f,42.0f), 280.0f, Supersonic.TextHandler.GetString("mainmenuMess"),
		                                                 sca,textcol,layer);
		
		Popup.comp.popupLabel[9].parent=Popup.comp.popupButton[9];
		Popup.comp.popupLabel[9].lineSpacingScale=0.8f;


		// Achievements button at (0, -364). Its handler does nothing while
		// Common.MoreGames.IsVisible() is true; otherwise it asks SocialGamingManager.system to
		// show achievements.
		Popup.comp.iosAchievement = NuiButton.Create("iosachievement", Example.comp.popupBlendRenderer, new Vector2(0.0f, -364.0f), "Button_GameCircle_An.png", "Button_GameCircle_Ap.png", 4);
		Popup.comp.iosAchievement.scale = new Vector2(1.4f, 1.4f);
		Popup.comp.iosAchievement.parent = Popup.comp.popupContainer;
	
		Popup.comp.iosAchievement.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			if(Common.MoreGames.IsVisible())
				return;
			SocialGamingManager.system.ShowAchievements();
		};

		// Four frames alternating two chest images.
		string[] chestpics={"Icon_RewardBox_An.png","Icon_RewardBox_Ao.png","Icon_RewardBox_An.png","Icon_RewardBox_Ao.png"};
		Popup.comp.TreasureChestPicture = NuiMultiPicture.Create("TreasureChestPicture", Example.comp.popupBlendRenderer, new Vector2(0.0f, 52.0f), chestpics, 5);
		Popup.comp.TreasureChestPicture.parent = Popup.comp.popupContainer;
		Popup.comp.TreasureChestPicture.scale = new Vector2(1.4f, 1.4f);

		// Left bubble at (-168, 80), a child of the chest. The right bubble below is its mirror
		// image, flipped by the -1.4 x scale at (168, 80). Their texts are the literals
		// "75"/"Coins" and "1"/"Token".
		Popup.comp.TreasureBoxBubble = NuiPicture.Create("TreasureBoxBubble", Example.comp.popupBlendRenderer, new Vector2(-168.0f,80.0f), "Box_RewardBubble_An.png", 5);
		Popup.comp.TreasureBoxBubble.parent = Popup.comp.TreasureChestPicture;
		Popup.comp.TreasureBoxBubble.scale = new Vector2(1.4f, 1.4f);

		Popup.comp.TreasureBoxBubbleText1 = NuiText.Create("TreasureBoxBubbleText1", Example.comp.popupFontRenderer, new Vector2(0.0f, 98.0f), "75", 0.95f*1.4f, Color.yellow, 5);
		Popup.comp.TreasureBoxBubbleText1.parent = Popup.comp.TreasureBoxBubble;

		Popup.comp.TreasureBoxBubbleText2 = NuiText.Create("TreasureBoxBubbleText2", Example.comp.popupFontRenderer, new Vector2(0.0f, -6.0f*1.4f), "Coins", 0.45f*1.4f, Color.yellow, 5);
		Popup.comp.TreasureBoxBubbleText2.parent = Popup.comp.TreasureBoxBubble;


		Popup.comp.TreasureBoxBubble2 = NuiPicture.Create("TreasureBoxBubble2", Example.comp.popupBlendRenderer, new Vector2(168.0f,80.0f), "Box_RewardBubble_An.png", 5);
		Popup.comp.TreasureBoxBubble2.parent = Popup.comp.TreasureChestPicture;
		Popup.comp.TreasureBoxBubble2.scale = new Vector2(-1.4f, 1.4f);

		Popup.comp.TreasureBoxBubble2Text1 = NuiText.Create("TreasureBoxBubble2Text1", Example.comp.popupFontRenderer, new Vector2(0.0f, 98.0f), "1", 0.95f*1.4f, Color.green, 5);
		Popup.comp.TreasureBoxBubble2Text1.parent = Popup.comp.TreasureBoxBubble2;
		
		Popup.comp.TreasureBoxBubble2Text2 = NuiText.Create("TreasureBoxBubble2Text2", Example.comp.popupFontRenderer, new Vector2(0.0f, -6.0f*1.4f), "Token", 0.45f*1.4f, Color.green, 5);
		Popup.comp.TreasureBoxBubble2Text2.parent = Popup.comp.TreasureBoxBubble2;


		// Ad bar hanging under the chest at y -210, so the bar, its watch button and its text move
		// and hide with the chest picture.
		Popup.comp.rewardwatchAdBarPicture = NuiPicture.Create("rewardwatchAdBarPicture", Example.comp.popupBlendRenderer, new Vector2(0.0f, -210.0f), "Box_ViewAdvert_An.png", 5);
		Popup.comp.rewardwatchAdBarPicture.parent = Popup.comp.TreasureChestPicture;
		Popup.comp.rewardwatchAdBarPicture.scale = new Vector2(1.4f, 1.4f);

		// The watch button sits 170 to the right on the bar and calls
		// WatchARewardScreenRewardedAd.
		Popup.comp.rewardwatchadvertButton = NuiButton.Create("rewardwatchadvertButton", Example.comp.popupBlendRenderer, new Vector2(170.0f,0.0f), "Button_ViewAdvert_An.png", "Button_ViewAdvert_Ap.png", 5);
		Popup.comp.rewardwatchadvertButton.parent = Popup.comp.rewardwatchAdBarPicture;
		Popup.comp.rewardwatchadvertButton.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			WatchARewardScreenRewardedAd();
		};
		Popup.comp.rewardwatchadvertButton.scale = new Vector2(1.4f, 1.4f);


		// Offer text on the bar at size 0.425 × 1.4 = 0.595 and wrap 532.
		Popup.comp.rewardwatchadvertText = NuiFlowingText.Create("rewardwatchadvertText", Example.comp.popupFontRenderer, new Vector2(-148.4f, 50.4f), 532.0f, string.Empty,
		                                                0.425f*1.4f, Color.yellow, 5);
		Popup.comp.rewardwatchadvertText.lineSpacingScale = 0.8f;
		Popup.comp.rewardwatchadvertText.parent = Popup.comp.rewardwatchAdBarPicture;
		// For these six languages the text is shrunk to 0.35 × 1.4 = 0.49.
		if(Example.GetLanguageEnum() == Example.lang.FRENCH
		   || Example.GetLanguageEnum() == Example.lang.GERMAN
		   || Example.GetLanguageEnum() == Example.lang.ITALIAN
		   || Example.GetLanguageEnum() == Example.lang.SPANISH
		   || Example.GetLanguageEnum() == Example.lang.RUSSIAN
		   || Example.GetLanguageEnum() == Example.lang.PORTUGUESE
		   ) Popup.comp.rewardwatchadvertText.scale = new Vector2(0.35f*1.4f,0.35f*1.4f);

		// These override the creation colours. The left bubble turns green, the watch button stays
		// green when pressed, and the bar text and left bubble texts become white instead of
		// yellow. The right bubble keeps its green texts.
		Popup.comp.TreasureBoxBubble.colour=Color.green;
		Popup.comp.rewardwatchadvertButton.upColour=Color.green;
		Popup.comp.rewardwatchadvertButton.downColour=Color.green;
		Popup.comp.rewardwatchadvertText.colour=Color.white;
		Popup.comp.TreasureBoxBubbleText1.colour=Color.white;
		Popup.comp.TreasureBoxBubbleText2.colour=Color.white;

		// Logo drawn through the trophy renderer at (0, -80), scale 1.4.
		Popup.comp.CreativeUK = NuiPicture.Create("CreativeUK", Example.comp.popupTrophyRenderer, new Vector2(0.0f, -80.0f), "Logo_MadeInCreativeUk_An.png", 5);
		Popup.comp.CreativeUK.parent = Popup.comp.popupContainer;
		Popup.comp.CreativeUK.scale = new Vector2(1.4f, 1.4f);

		// Pressed tint for the store boxes: 0.8 grey with the alpha of Color.white.
		Color boxdowncol = Color.white;
		boxdowncol.r=boxdowncol.g=boxdowncol.b=0.8f;

		// The store box section uses layer 5 and resets textsca to 1.0, so store texts are sized
		// by their own factors only.
		layer=5;
		textsca=1.0f;

		// All four box containers are made at (-196, -336). At the end of the section they are
		// moved into a 2×2 grid.
		Popup.comp.storeboxbuttoncontainer[0] = NuiContainer.Create("storeboxbuttoncontainer0", new Vector2(-196.0f, -336.0f));
		Popup.comp.storeboxbuttoncontainer[1] = NuiContainer.Create("storeboxbuttoncontainer1", new Vector2(-196.0f, -336.0f));
		Popup.comp.storeboxbuttoncontainer[2] = NuiContainer.Create("storeboxbuttoncontainer2", new Vector2(-196.0f, -336.0f));
		Popup.comp.storeboxbuttoncontainer[3] = NuiContainer.Create("storeboxbuttoncontainer3", new Vector2(-196.0f, -336.0f));

		// Each container gets one coin box and one token box at its origin, so the two overlap
		// exactly. Index 0 uses the mega pack art, 1 the super, 2 the booster and 3 the starter.
		Popup.comp.coinstoreboxButton[0] = NuiButton.Create("storeboxButton0", Example.comp.popupBlendRenderer, new Vector2(0.0f, 0.0f),"Box_CoinsMegaPack_An.png", "Box_CoinsMegaPack_An.png", "Box_CoinsMegaPack_An.png", layer);
		Popup.comp.coinstoreboxButton[1] = NuiButton.Create("storeboxButton1", Example.comp.popupBlendRenderer, new Vector2(0.0f, 0.0f),"Box_CoinsSuperPack_An.png", "Box_CoinsSuperPack_An.png", "Box_CoinsSuperPack_An.png", layer);
		Popup.comp.coinstoreboxButton[2] = NuiButton.Create("storeboxButton2", Example.comp.popupBlendRenderer, new Vector2(0.0f, 0.0f),"Box_CoinsBoosterPack_An.png", "Box_CoinsBoosterPack_An.png", "Box_CoinsBoosterPack_An.png", layer);
		Popup.comp.coinstoreboxButton[3] = NuiButton.Create("storeboxButton3", Example.comp.popupBlendRenderer, new Vector2(0.0f, 0.0f),"Box_CoinsStarterPack_An.png", "Box_CoinsStarterPack_An.png", "Box_CoinsStarterPack_An.png", layer);

		Popup.comp.tokenstoreboxButton[0] = NuiButton.Create("storeboxButton0", Example.comp.popupBlendRenderer, new Vector2(0.0f, 0.0f),"Box_TokensMegaPack_An.png", "Box_TokensMegaPack_An.png", "Box_TokensMegaPack_An.png", layer);
		Popup.comp.tokenstoreboxButton[1] = NuiButton.Create("storeboxButton1", Example.comp.popupBlendRenderer, new Vector2(0.0f, 0.0f),"Box_TokensSuperPack_An.png", "Box_TokensSuperPack_An.png", "Box_TokensSuperPack_An.png", layer);
		Popup.comp.tokenstoreboxButton[2] = NuiButton.Create("storeboxButton2", Example.comp.popupBlendRenderer, new Vector2(0.0f, 0.0f),"Box_TokensBoosterPack_An.png", "Box_TokensBoosterPack_An.png", "Box_TokensBoosterPack_An.png", layer);
		Popup.comp.tokenstoreboxButton[3] = NuiButton.Create("storeboxButton3", Example.comp.popupBlendRenderer, new Vector2(0.0f, 0.0f),"Box_TokensStarterPack_An.png", "Box_TokensStarterPack_An.png", "Box_TokensStarterPack_An.png", layer);
		
		// For each box, in turn: scale, parent into its container, grey tints, a title 147 above,
		// two strikethroughs and two price lines.
		for(int i = 0; i < 4; i++)
		{
			Popup.comp.coinstoreboxButton[i].scale = new Vector2(1.4f, 1.4f);
			Popup.comp.tokenstoreboxButton[i].scale = new Vector2(1.4f, 1.4f);
			Popup.comp.storeboxbuttoncontainer[i].parent = Popup.comp.popupContainer;
			
			Popup.comp.tokenstoreboxButton[i].parent=Popup.comp.storeboxbuttoncontainer[i];
			Popup.comp.tokenstoreboxButton[i].downColour=boxdowncol;
			Popup.comp.tokenstoreboxButton[i].lockedColour=Color.gray;
			
			Popup.comp.coinstoreboxButton[i].parent=Popup.comp.storeboxbuttoncontainer[i];
			Popup.comp.coinstoreboxButton[i].downColour=boxdowncol;
			Popup.comp.coinstoreboxButton[i].lockedColour=Color.gray;

			Popup.comp.storeboxtitleText[i] = NuiFlowingText.Create("storeboxtitleText" + i, Example.comp.popupFontRenderer, new Vector2(0.0f, 147.0f), 392.0f, string.Empty,
			                                                        textsca*0.35f*1.4f,Color.white,3);
			 
			Popup.comp.storeboxtitleText[i].parent=Popup.comp.storeboxbuttoncontainer[i];
			Popup.comp.storeboxtitleText[i].lineSpacingScale=0.8f;
			// Spanish, Portuguese and Russian titles are shrunk to 0.455 by 0.49 (0.65 × 0.7 and
			// 0.7 × 0.7) instead of the uniform size.
			if(Example.GetLanguageEnum() == Example.lang.SPANISH
			   || Example.GetLanguageEnum() == Example.lang.PORTUGUESE
			   || Example.GetLanguageEnum() == Example.lang.RUSSIAN)
				Popup.comp.storeboxtitleText[i].scale=new Vector2(0.65f*0.7f,0.7f*0.7f);
			
			// Strikethroughs take layer - 3 = 2. They sit 19.6 below the price lines at x ±92.4, y
			// 86.8 (the lines are at 106.4), stretched 4.9 by 1.4 and tilted 6 degrees.
			Popup.comp.strikethrough[i]  = NuiPicture.Create("strikethrough"+i, Example.comp.popupBlendRenderer, new Vector2(-92.4f, 86.8f), "strikethrough.png", layer-3);
			Popup.comp.strikethrough[i].colour=Color.black;
			Popup.comp.strikethrough[i].scale=new Vector2(4.9f,1.4f);
			Popup.comp.strikethrough[i].localRotation=6.0f;
			Popup.comp.strikethrough[i].parent = Popup.comp.storeboxbuttoncontainer[i];
			
			
			Popup.comp.strikethrough2[i]  = NuiPicture.Create("strikethrough2"+i, Example.comp.popupBlendRenderer, new Vector2(92.4f, 86.8f), "strikethrough.png", layer-3);
			Popup.comp.strikethrough2[i].colour=Color.black;
			Popup.comp.strikethrough2[i].scale=new Vector2(4.9f,1.4f);
			Popup.comp.strikethrough2[i].localRotation=6.0f;
			Popup.comp.strikethrough2[i].parent = Popup.comp.storeboxbuttoncontainer[i];
			
			// Price line size 0.3 × 1.4 × 1.0 = 0.42, wrap 420.
			sca=0.3f*1.4f*textsca;
			Popup.comp.storeboxline1Text[i] = NuiFlowingText.Create("storeboxline1Text" + i, Example.comp.popupFontRenderer, new Vector2(-92.4f, 106.4f), 420.0f, string.Empty,
			                                                        sca,Color.white,3);
			Popup.comp.storeboxline1Text[i].parent=Popup.comp.storeboxbuttoncontainer[i];
			
			Popup.comp.storeboxline2Text[i] = NuiFlowingText.Create("storeboxline2Text" + i, Example.comp.popupFontRenderer, new Vector2(92.4f, 106.4f), 420.0f, string.Empty,
			                                                        sca,Color.white,3);
			Popup.comp.storeboxline2Text[i].parent=Popup.comp.storeboxbuttoncontainer[i];
		}


		// Bundle boxes exist only in containers 0 and 1, 38 below each centre. They call press 0
		// and press 1 on Popup.comp, the same handlers as the boxes they share a container with.
		Popup.comp.bundlestoreboxButton[0] = NuiButton.Create("bundlestoreboxButton0", Example.comp.popupBlendRenderer, new Vector2(0.0f, -38.0f),"Box_Bundles_An.png", "Box_Bundles_An.png", "Box_Bundles_An.png", layer);
		Popup.comp.bundlestoreboxButton[0].scale = new Vector2(1.4f, 1.4f);
		Popup.comp.bundlestoreboxButton[0].parent = Popup.comp.storeboxbuttoncontainer[0];
		Popup.comp.bundlestoreboxButton[0].downColour=boxdowncol;
		Popup.comp.bundlestoreboxButton[0].lockedColour=Color.gray;
		Popup.comp.bundlestoreboxButton[0].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress0();
		};

		Popup.comp.bundlespriceText[0] = NuiFlowingText.Create("bundlespriceText0", Example.comp.popupFontRenderer, new Vector2(284.0f, -115.0f), 420.0f, "$0.79",
		                                                       0.6f * textsca,Color.white,3);
		Popup.comp.bundlespriceText[0].parent=Popup.comp.bundlestoreboxButton[0];

		Popup.comp.bundlesoldpriceText[0] = NuiFlowingText.Create("bundlesoldpriceText0", Example.comp.popupFontRenderer, new Vector2(100.0f, -120.0f), 420.0f, "$0.79",
		                                                          0.5f * textsca,Color.red,3);
		Popup.comp.bundlesoldpriceText[0].parent=Popup.comp.bundlestoreboxButton[0];

		// The strikethrough is a child of the old price text, so it moves with it. It is red for
		// bundle 0 and white for bundle 1, matching each old price colour.
		Popup.comp.bundlestrikethrough[0] = NuiPicture.Create("bundlestrikethrough0", Example.comp.popupBlendRenderer, new Vector2(0.0f,-24.0f), "strikethrough.png", layer-3);
		Popup.comp.bundlestrikethrough[0].colour=Color.red;
		Popup.comp.bundlestrikethrough[0].scale=new Vector2(3.5f,1.0f);
		Popup.comp.bundlestrikethrough[0].localRotation=6.0f;
		Popup.comp.bundlestrikethrough[0].parent = Popup.comp.bundlesoldpriceText[0];
		
		// Description text with a very wide wrap of 5600 at size 0.395, placed at (220, 136) on
		// the box.
		Popup.comp.bundlesdescriptionText[0] = NuiFlowingText.Create("bundlesdescriptionText0", Example.comp.popupFontRenderer, new Vector2(220.0f, 136.0f), 5600.0f, string.Empty,
		                                                        textsca*0.395f,Color.magenta,3);
		Popup.comp.bundlesdescriptionText[0].lineSpacingScale=0.775f;
		Popup.comp.bundlesdescriptionText[0].parent=Popup.comp.bundlestoreboxButton[0];



		Popup.comp.bundlestoreboxButton[1] = NuiButton.Create("bundlestoreboxButton1", Example.comp.popupBlendRenderer, new Vector2(0.0f, -38.0f),"Box_Bundles_Bn.png", "Box_Bundles_Bn.png", "Box_Bundles_Bn.png", layer);
		Popup.comp.bundlestoreboxButton[1].scale = new Vector2(1.4f, 1.4f);
		Popup.comp.bundlestoreboxButton[1].parent = Popup.comp.storeboxbuttoncontainer[1];
		Popup.comp.bundlestoreboxButton[1].downColour=boxdowncol;
		Popup.comp.bundlestoreboxButton[1].lockedColour=Color.gray;
		Popup.comp.bundlestoreboxButton[1].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress1();
		};
		
		Popup.comp.bundlespriceText[1] = NuiFlowingText.Create("bundlespriceText1", Example.comp.popupFontRenderer, new Vector2(284.0f, -115.0f), 420.0f, "$0.79",
		                                                       0.6f * textsca,Color.white,3);
		Popup.comp.bundlespriceText[1].parent=Popup.comp.bundlestoreboxButton[1];
		
		Popup.comp.bundlesoldpriceText[1] = NuiFlowingText.Create("bundlesoldpriceText1", Example.comp.popupFontRenderer, new Vector2(100.0f, -120.0f), 420.0f, "$0.79",
		                                                          0.5f * textsca,Color.white,3);
		Popup.comp.bundlesoldpriceText[1].parent=Popup.comp.bundlestoreboxButton[1];
		
		Popup.comp.bundlestrikethrough[1] = NuiPicture.Create("bundlestrikethrough1", Example.comp.popupBlendRenderer, new Vector2(0.0f,-24.0f), "strikethrough.png", layer-3);
		Popup.comp.bundlestrikethrough[1].colour=Color.white;
		Popup.comp.bundlestrikethrough[1].scale=new Vector2(3.5f,1.0f);
		Popup.comp.bundlestrikethrough[1].localRotation=6.0f;
		Popup.comp.bundlestrikethrough[1].parent = Popup.comp.bundlesoldpriceText[1];
		
		Popup.comp.bundlesdescriptionText[1] = NuiFlowingText.Create("bundlesdescriptionText1", Example.comp.popupFontRenderer, new Vector2(220.0f, 136.0f), 5600.0f, string.Empty,
		                                                             textsca*0.395f,Color.white,3);
		Popup.comp.bundlesdescriptionText[1].lineSpacingScale=0.775f;
		Popup.comp.bundlesdescriptionText[1].parent=Popup.comp.bundlestoreboxButton[1];

		// Token and coin boxes call the press handler of their own index, 0 to 3. For indexes 2
		// and 3, the handlers in this class pass that same index to purchasingTokens or
		// purchasingCoins on the store screens.
		Popup.comp.tokenstoreboxButton[0].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress0();
		};
		
		Popup.comp.tokenstoreboxButton[1].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress1();
		};
		
		Popup.comp.tokenstoreboxButton[2].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress2();
		};
		
		Popup.comp.tokenstoreboxButton[3].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress3();
		};
		
		
		Popup.comp.coinstoreboxButton[0].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress0();
		};

		Popup.comp.coinstoreboxButton[1].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress1();
		};
		
		Popup.comp.coinstoreboxButton[2].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress2();
		};

		Popup.comp.coinstoreboxButton[3].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress3();
		};

		// Final grid: containers 0 and 1 form the top row at y 196, containers 2 and 3 the bottom
		// row at -154, with columns at x -210 and 210.
		Popup.comp.storeboxbuttoncontainer[0].localPositionX=-210.0f;
		Popup.comp.storeboxbuttoncontainer[0].localPositionY=196.0f;
		
		Popup.comp.storeboxbuttoncontainer[1].localPositionX=210.0f;
		Popup.comp.storeboxbuttoncontainer[1].localPositionY=196.0f;
		
		Popup.comp.storeboxbuttoncontainer[2].localPositionX=-210.0f;
		Popup.comp.storeboxbuttoncontainer[2].localPositionY=-154.0f;
		
		Popup.comp.storeboxbuttoncontainer[3].localPositionX=210.0f;
		Popup.comp.storeboxbuttoncontainer[3].localPositionY=-154.0f;
		




		// Five price labels at x 336 and five sale labels at x -336, at heights (200 - 122i) ×
		// 1.4: 280, 109.2, -61.6, -232.4 and -403.2. Each picture has a value frame and an owned
		// frame.
		for(int i=0; i<5; i++)
		{
			sca=0.56f;
			string[] labelpics={"Label_Value_An.png","ItemOwned_An.png"};
			// Price labels use layer - 2 = 3; sale labels use layer - 1 = 4.
			Popup.comp.priceLabelPicture[i] = NuiMultiPicture.Create("priceLabelPicture" + i, Example.comp.popupBlendRenderer, new Vector2(336.0f,(200-122*i)*1.4f), labelpics, layer-2);
			Popup.comp.priceLabelPicture[i].parent = Popup.comp.popupContainer;
			
			// Price text at size 0.56 × 1.4 = 0.784 and wrap 70. The sale text below uses 0.325 ×
			// 1.4 = 0.455.
			Popup.comp.priceLabelText[i] = NuiFlowingText.Create("priceLabelText" + i, Example.comp.popupFontRenderer, new Vector2(0.0f,56.0f), 70.0f, string.Empty,
			                                                      sca*1.4f,textcol2,layer-2);
			Popup.comp.priceLabelText[i].parent=Popup.comp.priceLabelPicture[i];
			Popup.comp.priceLabelText[i].lineSpacingScale=0.9f;

			sca = 0.325f*1.4f*textsca;
			Popup.comp.saleLabelPicture[i] = NuiMultiPicture.Create("saleLabelPicture" + i, Example.comp.popupBlendRenderer, new Vector2(-336.0f,(200-122*i)*1.4f), labelpics, layer-1);
			Popup.comp.saleLabelPicture[i].parent = Popup.comp.popupContainer;
			Popup.comp.saleLabelPicture[i].scale = new Vector2(1.4f, 1.4f);
			
			Popup.comp.saleLabelText[i] = NuiFlowingText.Create("saleLabelText" + i, Example.comp.popupFontRenderer, new Vector2(0.0f,28.0f), 70.0f, string.Empty,
			                                                    sca,Color.white,layer-1);
			Popup.comp.saleLabelText[i].parent=Popup.comp.saleLabelPicture[i];
			Popup.comp.saleLabelText[i].lineSpacingScale=0.75f;

		}
		


		// Buy button art is a plain picture with no touch handler. It sits 128.8 below each
		// container's centre, stretched to 2.52 by 1.4.
		for(int i=0; i<4;i++)
		{
			
			Popup.comp.storebuybuttonPicture[i] = NuiPicture.Create("storebuybuttonPicture" + i, Example.comp.popupBlendRenderer, new Vector2(0.0f, -128.8f ), "Button_Buy_An.png", 3);
			Popup.comp.storebuybuttonPicture[i].parent = Popup.comp.storeboxbuttoncontainer[i];
			Popup.comp.storebuybuttonPicture[i].scale=new Vector2(2.52f, 1.4f);
			
			Popup.comp.storebuybuttonText[i] = NuiFlowingText.Create("storebuybuttonText" + i, Example.comp.popupFontRenderer, new Vector2(0.0f, 28.0f), 420.0f, "$0.79",
			                                                         0.35f*1.4f*textsca,Color.white,3);
			Popup.comp.storebuybuttonText[i].parent=Popup.comp.storebuybuttonPicture[i];

			
		}

		// The free tokens button at (-210, -378) calls press 6, which on the token store opens the
		// "offerwall" placement. The watch advert button at (210, -378) calls press 5, which on
		// the token store checks the ad limit and availability.
		Popup.comp.freetokensButton = NuiButton.Create("freetokensButton", Example.comp.popupBlendRenderer, new Vector2(-210.0f, -378.0f),"Button_Menu_Bn.png", "Button_Menu_Bn.png", "Button_Menu_Bn.png", 5);
		Popup.comp.freetokensButton.scale = new Vector2(1.4f, 1.4f);
		Popup.comp.freetokensButton.parent = Popup.comp.popupContainer;
		Popup.comp.freetokensButton.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress6();
		};

		Popup.comp.freetokensText = NuiText.Create("freetokensText", Example.comp.popupFontRenderer, new Vector2(0.0f, 39.2f), string.Empty, 0.5f*1.4f, Color.white, 5);
		Popup.comp.freetokensText.parent=Popup.comp.freetokensButton;

		Popup.comp.watchadvertButton = NuiButton.Create("watchadvertButton", Example.comp.popupBlendRenderer, new Vector2(210.0f, -378.0f),"Button_Menu_Bn.png", "Button_Menu_Bn.png", "Button_Menu_Bn.png", 5);
		Popup.comp.watchadvertButton.scale = new Vector2(1.4f, 1.4f);
		Popup.comp.watchadvertButton.parent = Popup.comp.popupContainer;
		Popup.comp.watchadvertButton.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress5();
		};
		
		Popup.comp.watchadvertText = NuiFlowingText.Create("watchadvertText", Example.comp.popupFontRenderer, new Vector2(0.0f, 53.2f), 364.0f, string.Empty,
		                                                0.4f*1.4f, Color.white, 5);
		Popup.comp.watchadvertText.lineSpacingScale=0.8f;
		Popup.comp.watchadvertText.parent=Popup.comp.watchadvertButton;

		// For Italian, the advert caption moves up from 53.2 to 64.4.
		if(Example.GetLanguageEnum() == Example.lang.ITALIAN)
			Popup.comp.watchadvertText.localPositionY=64.4f;

		Color tokenstorebuttoncol = Color.white;
		
		// Up tint for both buttons. The down tint below is the same colour times 0.8.
		tokenstorebuttoncol.r=232.0f/255.0f;		tokenstorebuttoncol.g=28.0f/255.0f;		tokenstorebuttoncol.b=120.0f/255.0f;
		Popup.comp.watchadvertButton.upColour = tokenstorebuttoncol;
		Popup.comp.freetokensButton.upColour = tokenstorebuttoncol;

		tokenstorebuttoncol.r=232.0f/255.0f*0.8f;		tokenstorebuttoncol.g=28.0f/255.0f*0.8f;		tokenstorebuttoncol.b=120.0f/255.0f*0.8f;
		Popup.comp.watchadvertButton.downColour = tokenstorebuttoncol;
		Popup.comp.freetokensButton.downColour = tokenstorebuttoncol;
		
		// Banner at (0, 336) with a white caption at size 0.35 × 1.4 = 0.49.
		Popup.comp.noadvertsPicture = NuiPicture.Create("noadvertsPicture", Example.comp.popupBlendRenderer, new Vector2(0.0f,336.0f), "RemoveAdsMessage.png", 5);
		Popup.comp.noadvertsPicture.scale = new Vector2(1.4f, 1.4f);
		Popup.comp.noadvertsPicture.parent = Popup.comp.popupContainer;
		
		Popup.comp.noadvertsText = NuiText.Create("noadvertsText", Example.comp.popupFontRenderer, new Vector2(0.0f, 28.0f), Supersonic.TextHandler.GetString("noadswithpurchaseMess"), 0.35f*1.4f*textsca, Color.white, 5);
		Popup.comp.noadvertsText.parent=Popup.comp.noadvertsPicture;

		// Three trophy circles at (-238, 105), (238, 105) and (0, -245). Each passes its index, 0
		// to 2, to CircleAction, which adds it to the trophy set index times 3.
		Popup.comp.circleButton[0] = NuiButton.Create("circleButton0", Example.comp.popupTrophyRenderer, new Vector2(-238.0f, 105.0f),"Box_Trophy_Al.png", "Box_Trophy_Al.png", "Box_Trophy_Al.png", 5);
		Popup.comp.circleButton[0].scale=new Vector2(1.4f,1.4f);
		Popup.comp.circleButton[0].parent = Popup.comp.popupContainer;
		Popup.comp.circleButton[0].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			CircleAction(0);
		};


		Popup.comp.circleButton[1] = NuiButton.Create("circleButton1", Example.comp.popupTrophyRenderer, new Vector2(238.0f, 105.0f),"Box_Trophy_Al.png", "Box_Trophy_Al.png", "Box_Trophy_Al.png", 5);
		Popup.comp.circleButton[1].scale=new Vector2(1.4f,1.4f);
		Popup.comp.circleButton[1].parent = Popup.comp.popupContainer;
		Popup.comp.circleButton[1].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			CircleAction(1);
		};


		Popup.comp.circleButton[2] = NuiButton.Create("circleButton2", Example.comp.popupTrophyRenderer, new Vector2(0.0f, -245.0f),"Box_Trophy_Al.png", "Box_Trophy_Al.png", "Box_Trophy_Al.png", 5);
		Popup.comp.circleButton[2].scale=new Vector2(1.4f,1.4f);
		Popup.comp.circleButton[2].parent = Popup.comp.popupContainer;
		Popup.comp.circleButton[2].onTouchEnded += delegate(NuiButton a, CustomTouch b){
			CircleAction(2);
		};


		//quest menu


		Popup.comp.questMenuItemContainer = NuiContainer.Create("questmenuitemContainer", new Vector2(0f, 0f));
		Popup.comp.questMenuItemContainer.parent = Popup.comp.popupContainer;
		
		string[] questpics={"BoxButton_Quest_An.png","BoxButton_Quest_Ap.png", "BoxButton_Quest_Ac.png"};
		// Quest cards at y 19.6, -117.6 and -254.8 (28, -168 and -364 times 0.7). Each has three
		// frames and an up touch offset of -10.
		Popup.comp.quest1background = NuiButton.Create("quest1background", Example.comp.popupBlendRenderer, new Vector2(0.0f, 28.0f*0.7f), questpics, layer);
		Popup.comp.quest1background.scale=new Vector2(1.4f,1.4f);
		Popup.comp.quest1background.parent=Popup.comp.questMenuItemContainer ;

		Popup.comp.quest1background.upTouchOffset=
			new Nui.TouchOffset(-10.0f);

		Popup.comp.quest2background = NuiButton.Create("quest2background", Example.comp.popupBlendRenderer, new Vector2(0.0f, -168.0f*0.7f), questpics, layer);
		Popup.comp.quest2background.scale=new Vector2(1.4f,1.4f);
		Popup.comp.quest2background.parent=Popup.comp.questMenuItemContainer ;

		Popup.comp.quest2background.upTouchOffset=
			new Nui.TouchOffset(-10.0f);

		Popup.comp.quest3background = NuiButton.Create("quest3background", Example.comp.popupBlendRenderer, new Vector2(0.0f, -364.0f*0.7f), questpics, layer);
		Popup.comp.quest3background.scale=new Vector2(1.4f,1.4f);
		Popup.comp.quest3background.parent=Popup.comp.questMenuItemContainer;

		Popup.comp.quest3background.upTouchOffset=
			new Nui.TouchOffset(-10.0f);
		
		// Each quest card's handler hides the other two cards, disables itself and calls qbutoff
		// with its 0-based index.
		Popup.comp.quest1background.onTouchEnded += delegate(NuiButton a, CustomTouch touch){
			processQuest1ButtonPress();
		};
		Popup.comp.quest2background.onTouchEnded += delegate(NuiButton a, CustomTouch touch){
			processQuest2ButtonPress();
		};
		Popup.comp.quest3background.onTouchEnded += delegate(NuiButton a, CustomTouch touch){
			processQuest3ButtonPress();
		};
		
		
		layer=5;
		// Quest title at size 0.64 × 0.7 × 1.0 = 0.448, 70 above centre. The detail line below
		// uses 0.434 at -2.8. Both wrap wide, at 784 and 812.
		sca=0.64f*0.7f*textsca;
		Popup.comp.quest1Label = NuiFlowingText.Create("quest1Label", Example.comp.popupFontRenderer, new Vector2(0.0f,70.0f), 784.0f, string.Empty, sca, textcol, layer);
		Popup.comp.quest1Label.parent=Popup.comp.quest1background ;

		Popup.comp.quest2Label = NuiFlowingText.Create("quest2Label", Example.comp.popupFontRenderer, new Vector2(0.0f,70.0f), 784.0f, string.Empty, sca, textcol, layer);
		Popup.comp.quest2Label.parent=Popup.comp.quest2background ;
		
		Popup.comp.quest3Label = NuiFlowingText.Create("quest3Label", Example.comp.popupFontRenderer, new Vector2(0.0f,70.0f), 784.0f, string.Empty, sca, textcol, layer);
		Popup.comp.quest3Label.parent=Popup.comp.quest3background;

		Popup.comp.quest1Label.lineSpacingScale=0.7f;
		Popup.comp.quest2Label.lineSpacingScale=0.7f;
		Popup.comp.quest3Label.lineSpacingScale=0.7f;

		sca=0.434f;
		Popup.comp.quest1Label2 = NuiFlowingText.Create("quest1Label2", Example.comp.popupFontRenderer, new Vector2(0.0f,-2.8f), 812.0f, string.Empty, sca,textcol,layer);
		Popup.comp.quest1Label2.parent=Popup.comp.quest1background ;

		Popup.comp.quest2Label2 = NuiFlowingText.Create("quest2Label2", Example.comp.popupFontRenderer, new Vector2(0.0f,-2.8f), 812.0f, string.Empty, sca,textcol,layer);
		Popup.comp.quest2Label2.parent=Popup.comp.quest2background;

		Popup.comp.quest3Label2 = NuiFlowingText.Create("quest3Label2", Example.comp.popupFontRenderer, new Vector2(0.0f,-2.8f), 812.0f, string.Empty, sca,textcol,layer);
		Popup.comp.quest3Label2.parent=Popup.comp.quest3background;


		// The quest cards start hidden along with their container.
		Popup.comp.questMenuItemContainer.hiddenRecursive = true;

		//secret message menu

		Popup.comp.secretmessageMenuItemContainer = NuiContainer.Create("questmenuitemContainer", new Vector2(0f, 0f));
		Popup.comp.secretmessageMenuItemContainer.parent = Popup.comp.popupContainer;

		layer=5;
		sca=0.518f;
		
		// A single left-aligned text block near the top, at 329, holds the whole message, with
		// wrap 854 and spacing 0.925.
		Popup.comp.secretmessageLabel = NuiFlowingText.Create("profilelabel", Example.comp.popupFontRenderer, new Vector2(0.0f,329.0f), 854.0f, string.Empty,
		                                             sca,textcol,layer);
		 
		Popup.comp.secretmessageLabel.alignment = Nui.Alignment.FlushLeft;
		Popup.comp.secretmessageLabel.parent=Popup.comp.secretmessageMenuItemContainer ;

		Popup.comp.secretmessageLabel.lineSpacingScale=0.925f;


		//stats menu

		layer=5;
		sca=0.518f;


		Popup.comp.statsMenuItemContainer = NuiContainer.Create("statsmenuitemContainer", new Vector2(0f, 0f));
		Popup.comp.statsMenuItemContainer.parent = Popup.comp.popupContainer;

		// kp shifts the stats rows down by 120 before the 1.4 factor. Rows sit at y (190 + kp -
		// 45i) × 1.4: 98, 35, -28, -91, -154, -217 and -280 for rows 0 to 6, and -343 for row 8.
		// Index 7 is not a row; it is the heading created further down.
		int kp=-120;
		Popup.comp.statsLabel[0] = NuiText.Create("stats0", Example.comp.popupFontRenderer, new Vector2(-378.0f, (190+kp)*1.4f), string.Empty, sca, textcol, layer);
		Popup.comp.statsLabel[1] = NuiText.Create("stats1", Example.comp.popupFontRenderer, new Vector2(-378.0f, (145+kp)*1.4f), string.Empty, sca, textcol, layer);
		Popup.comp.statsLabel[2] = NuiText.Create("stats2", Example.comp.popupFontRenderer, new Vector2(-378.0f, (100+kp)*1.4f), string.Empty, sca, textcol, layer);
		Popup.comp.statsLabel[3] = NuiText.Create("stats3", Example.comp.popupFontRenderer, new Vector2(-378.0f, (55+kp)*1.4f), string.Empty, sca, textcol, layer);
		Popup.comp.statsLabel[4] = NuiText.Create("stats4", Example.comp.popupFontRenderer, new Vector2(-378.0f, (10+kp)*1.4f), string.Empty, sca, textcol, layer);
		Popup.comp.statsLabel[5] = NuiText.Create("stats5", Example.comp.popupFontRenderer, new Vector2(-378.0f, (-35+kp)*1.4f), string.Empty, sca, textcol, layer);
		Popup.comp.statsLabel[6] = NuiText.Create("stats6", Example.comp.popupFontRenderer, new Vector2(-378.0f, (-80+kp)*1.4f), string.Empty, sca, textcol, layer);
		Popup.comp.statsLabel[8] = NuiText.Create("stats8", Example.comp.popupFontRenderer, new Vector2(-378.0f, (-125+kp)*1.4f), string.Empty, sca, textcol, layer);
		// Row 8 is anchored and parented here because the loop below covers only rows 0 to 6.
		Popup.comp.statsLabel[8].horizontalAnchor = Nui.HorizontalAnchor.Left;
		Popup.comp.statsLabel[8].parent     = Popup.comp.statsMenuItemContainer;
		
		// Names are left-anchored at x -378 and values right-anchored at x 378, so both columns
		// keep their outer edges whatever the text length.
		for(int i=0; i<7; i++)
		{
			Popup.comp.statsDataLabel[i] = NuiText.Create("data"+i, Example.comp.popupFontRenderer, new Vector2(378.0f, (190+kp-45*i)*1.4f), string.Empty, sca, textcol, layer);
		
			Popup.comp.statsLabel[i].horizontalAnchor = Nui.HorizontalAnchor.Left;
			Popup.comp.statsLabel[i].parent     = Popup.comp.statsMenuItemContainer;


			Popup.comp.statsDataLabel[i].horizontalAnchor     = Nui.HorizontalAnchor.Right;
			Popup.comp.statsDataLabel[i].parent     = Popup.comp.statsMenuItemContainer;
		}

		Popup.comp.statsDataLabel[8] = NuiText.Create("data8", Example.comp.popupFontRenderer, new Vector2(378.0f, (-125+kp)*1.4f), string.Empty, sca, textcol, layer);
		Popup.comp.statsDataLabel[8].horizontalAnchor     = Nui.HorizontalAnchor.Right;
		Popup.comp.statsDataLabel[8].parent     = Popup.comp.statsMenuItemContainer;

		sca=0.7f;

		
		// Index 7 is the status level heading, in white at y 315. Its value, data7, sits under it
		// at 252 with size 0.77, over the stats panel at 238.
		Popup.comp.statsLabel[7] = NuiText.Create("stats7", Example.comp.popupFontRenderer, new Vector2(0.0f, 315.0f), Supersonic.TextHandler.GetString("statuslevelMess"), sca, Color.white, layer);
		Popup.comp.statsLabel[7].parent=Popup.comp.statsMenuItemContainer ;
		
		sca=0.77f;

		Popup.comp.statsDataLabel[7] = NuiText.Create("data7", Example.comp.popupFontRenderer, new Vector2(0.0f, 245.0f+7.0f), string.Empty, sca, Color.white, layer);
		Popup.comp.statsDataLabel[7].parent=Popup.comp.statsMenuItemContainer ;
		
		Popup.comp.statsPanel = NuiPicture.Create("statsPanel", Example.comp.popupBlendRenderer, new Vector2(0.0f, 238.0f), "Box_PlayerLevel_An.png", 5);
		Popup.comp.statsPanel.scale=new Vector2(1.4f,1.4f);
		Popup.comp.statsPanel.parent=Popup.comp.statsMenuItemContainer ;
		
		


		//achievements menu

		layer=5;
		textsca=1.0f;

		Popup.comp.achievementsMenuItemContainer = NuiContainer.Create("achievementsmenuitemContainer", new Vector2(0f, 0f));
		Popup.comp.achievementsMenuItemContainer.parent = Popup.comp.popupContainer;
		
		// Ten achievement cards in two groups of five. ypos drops by 131.6 per card before the 1.4
		// factor, so cards 0 to 4 land at 287, 102.76, -81.48, -265.72 and -449.96. Cards 5 to 9
		// land at 401.8, 217.56, 33.32, -150.92 and -335.16. Both groups share one container.
		float ypos=205.0f;

		string[] achievementbuttonpicture={"Box_Achievement_An.png", "Box_Achievement_Ac.png"};
		for(int i=0; i<10; i++)
		{
			Popup.comp.achievements[i].trophyPic = NuiMultiPicture.Create("achievementspic", Example.comp.popupBlendRenderer, new Vector2(0.0f, ypos*1.4f), achievementbuttonpicture, layer);
			Popup.comp.achievements[i].trophyPic.scale=new Vector2(1.4f,1.4f);

			sca=0.35f*1.4f;
			// Title 58.8 and task text 2.8 above the card centre, both centred and children of the
			// card picture.
			Popup.comp.achievements[i].textTitle = NuiText.Create("achievementtitle", Example.comp.popupFontRenderer, new Vector2(0.0f, 58.8f), string.Empty, sca, textcol, layer);
			sca=0.32f*1.4f*textsca;

			Popup.comp.achievements[i].textTask = NuiText.Create("achievementtask", Example.comp.popupFontRenderer, new Vector2(0.0f, 2.8f), string.Empty, sca, textcol2, layer);
		
			Popup.comp.achievements[i].textTitle.horizontalAnchor = Nui.HorizontalAnchor.Centre;
			Popup.comp.achievements[i].textTask.horizontalAnchor = Nui.HorizontalAnchor.Centre;

			Popup.comp.achievements[i].trophyPic.parent=Popup.comp.achievementsMenuItemContainer;
			Popup.comp.achievements[i].textTitle.parent=Popup.comp.achievements[i].trophyPic;
			Popup.comp.achievements[i].textTask.parent=Popup.comp.achievements[i].trophyPic;

			ypos-=131.6f;
			
			// After card 4, ypos restarts at 287 rather than continuing down, so the second group
			// starts higher than the first.
			if(i==4)
				ypos=287.0f;
		}
		


		//playing tips


		layer=5;

		// Two tile style samples at (∓80, 38). The tick created below starts on the first one, at
		// half scale.
		Popup.comp.tilestyle1Button = NuiButton.Create("tilestyle1Button", Example.comp.popupBlendRenderer, new Vector2(-80.0f,38.0f),  "CardsA Hearts K.png", "CardsA Hearts K.png", "CardsA Hearts K.png", layer);
		Popup.comp.tilestyle2Button = NuiButton.Create("tilestyle2Button", Example.comp.popupBlendRenderer, new Vector2(80.0f,38.0f),  "CardsB Hearts K.png", "CardsB Hearts K.png", "CardsB Hearts K.png", layer);
		Popup.comp.tilestyle1Button.scale=new Vector2(1.4f,1.4f);
		Popup.comp.tilestyle2Button.scale=new Vector2(1.4f,1.4f);
		Popup.comp.tilestyle1Button.parent = Popup.comp.popupContainer;
		Popup.comp.tilestyle2Button.parent = Popup.comp.popupContainer;
		Popup.comp.tilestyle1Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processtilestyle1ButtonPressed();
		};
		Popup.comp.tilestyle2Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processtilestyle2ButtonPressed();
		};
		
		Popup.comp.tilestyle1Button.downColour = Color.grey;
		Popup.comp.tilestyle2Button.downColour = Color.grey;

		Popup.comp.fronttick = NuiPicture.Create("fronttick", Example.comp.popupBlendRenderer, new Vector2(0.0f,0.0f), "Tick.png", layer);
		Popup.comp.fronttick.parent = Popup.comp.tilestyle1Button;
		Popup.comp.fronttick.scale=new Vector2(0.5f,0.5f);


		// Page buttons at (∓308, -420) with captions "1" and "2". They are children of the
		// achievements container, so they show and hide with it; qbutoff also unhides them.
		Popup.comp.page1Button = NuiButton.Create("page1button", Example.comp.popupBlendRenderer, new Vector2(-308.0f,-420.0f),  "Button_PlayingTips_Ano.png", "Button_PlayingTips_Apo.png", "Button_PlayingTips_Ano.png", layer);
		Popup.comp.page2Button = NuiButton.Create("page2button", Example.comp.popupBlendRenderer, new Vector2(308.0f,-420.0f),  "Button_PlayingTips_Ano.png", "Button_PlayingTips_Apo.png", "Button_PlayingTips_Ano.png", layer);
		Popup.comp.page1Button.scale=new Vector2(1.4f,1.4f);
		Popup.comp.page2Button.scale=new Vector2(1.4f,1.4f);
		Popup.comp.page1Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.page2Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.page1Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processpage1ButtonPressed();
		};
		Popup.comp.page2Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processpage2ButtonPressed();
		};
		

		Popup.comp.page1ButtonText = NuiText.Create("page1buttontext", Example.comp.popupFontRenderer, new Vector2(0.0f, 39.2f), "1", 0.55f*1.4f, Color.white, layer);
		Popup.comp.page1ButtonText.parent=Popup.comp.page1Button;

		Popup.comp.page2ButtonText = NuiText.Create("page2buttontext", Example.comp.popupFontRenderer, new Vector2(0.0f, 39.2f), "2", 0.55f*1.4f, Color.white, layer);
		Popup.comp.page2ButtonText.parent=Popup.comp.page2Button;
	
		// Fourteen card-back buttons in two rows of seven. x runs from -330 to 330 in steps of
		// 110, with rows at y -200 and -362. Each is scaled 1.25 and tinted grey when pressed.
		Popup.comp.style1Button = NuiButton.Create("style1button", Example.comp.popupBlendRenderer, new Vector2(-330.0f,-200.0f),  "CardsA Back.png", "CardsA Back.png", "CardsA Back.png", layer);
		Popup.comp.style1Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style2Button = NuiButton.Create("style2button", Example.comp.popupBlendRenderer, new Vector2(-220.0f,-200.0f),  "CardsB Back.png", "CardsB Back.png", "CardsB Back.png", layer);
		Popup.comp.style2Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style3Button = NuiButton.Create("style3button", Example.comp.popupBlendRenderer, new Vector2(-110.0f,-200.0f),  "CardsC Back.png", "CardsC Back.png", "CardsC Back.png", layer);
		Popup.comp.style3Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style4Button = NuiButton.Create("style4button", Example.comp.popupBlendRenderer, new Vector2(0.0f,-200.0f),  "CardsD Back.png", "CardsD Back.png", "CardsD Back.png", layer);
		Popup.comp.style4Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style5Button = NuiButton.Create("style5button", Example.comp.popupBlendRenderer, new Vector2(110.0f,-200.0f),  "CardsE Back.png", "CardsE Back.png", "CardsE Back.png", layer);
		Popup.comp.style5Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style6Button = NuiButton.Create("style6button", Example.comp.popupBlendRenderer, new Vector2(220.0f,-200.0f),  "CardsF Back.png", "CardsF Back.png", "CardsF Back.png", layer);
		Popup.comp.style6Button.parent=Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style7Button = NuiButton.Create("style7button", Example.comp.popupBlendRenderer, new Vector2(330.0f,-200.0f),  "CardsG Back.png", "CardsG Back.png", "CardsG Back.png", layer);
		Popup.comp.style7Button.parent=Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style8Button = NuiButton.Create("style8button", Example.comp.popupBlendRenderer, new Vector2(-330.0f,-362.0f),  "CardsH Back.png", "CardsH Back.png", "CardsH Back.png", layer);
		Popup.comp.style8Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style9Button = NuiButton.Create("style9button", Example.comp.popupBlendRenderer, new Vector2(-220.0f,-362.0f),  "CardsI Back.png", "CardsI Back.png", "CardsI Back.png", layer);
		Popup.comp.style9Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style10Button = NuiButton.Create("style10button", Example.comp.popupBlendRenderer, new Vector2(-110.0f,-362.0f),  "CardsJ Back.png", "CardsJ Back.png", "CardsJ Back.png", layer);
		Popup.comp.style10Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style11Button = NuiButton.Create("style11button", Example.comp.popupBlendRenderer, new Vector2(0.0f,-362.0f),  "CardsK Back.png", "CardsK Back.png", "CardsK Back.png", layer);
		Popup.comp.style11Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style12Button = NuiButton.Create("style12button", Example.comp.popupBlendRenderer, new Vector2(110.0f,-362.0f),  "CardsL Back.png", "CardsL Back.png", "CardsL Back.png", layer);
		Popup.comp.style12Button.parent = Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style13Button = NuiButton.Create("style13button", Example.comp.popupBlendRenderer, new Vector2(220.0f,-362.0f),  "CardsM Back.png", "CardsM Back.png", "CardsM Back.png", layer);
		Popup.comp.style13Button.parent=Popup.comp.achievementsMenuItemContainer;
		Popup.comp.style14Button = NuiButton.Create("style14button", Example.comp.popupBlendRenderer, new Vector2(330.0f,-362.0f),  "CardsN Back.png", "CardsN Back.png", "CardsN Back.png", layer);
		Popup.comp.style14Button.parent=Popup.comp.achievementsMenuItemContainer;
		
		Popup.comp.style1Button.downColour = Color.grey;
		Popup.comp.style2Button.downColour = Color.grey;
		Popup.comp.style3Button.downColour = Color.grey;
		Popup.comp.style4Button.downColour = Color.grey;
		Popup.comp.style5Button.downColour = Color.grey;
		Popup.comp.style6Button.downColour = Color.grey;
		Popup.comp.style7Button.downColour = Color.grey;
		Popup.comp.style8Button.downColour = Color.grey;
		Popup.comp.style9Button.downColour = Color.grey;
		Popup.comp.style10Button.downColour = Color.grey;
		Popup.comp.style11Button.downColour = Color.grey;
		Popup.comp.style12Button.downColour = Color.grey;
		Popup.comp.style13Button.downColour = Color.grey;
		Popup.comp.style14Button.downColour = Color.grey;

		Popup.comp.style1Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style2Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style3Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style4Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style5Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style6Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style7Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style8Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style9Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style10Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style11Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style12Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style13Button.scale = new Vector2(1.25f, 1.25f);
		Popup.comp.style14Button.scale = new Vector2(1.25f, 1.25f);

		// Button n calls Popup.comp.processstyle{n}ButtonPressed.
		Popup.comp.style1Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle1ButtonPressed();
		};
		Popup.comp.style2Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle2ButtonPressed();
		};
		Popup.comp.style3Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle3ButtonPressed();
		};
		Popup.comp.style4Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle4ButtonPressed();
		};
		Popup.comp.style5Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle5ButtonPressed();
		};
		Popup.comp.style6Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle6ButtonPressed();
		};
		Popup.comp.style7Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle7ButtonPressed();
		};
		Popup.comp.style8Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle8ButtonPressed();
		};
		Popup.comp.style9Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle9ButtonPressed();
		};
		Popup.comp.style10Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle10ButtonPressed();
		};
		Popup.comp.style11Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle11ButtonPressed();
		};
		Popup.comp.style12Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle12ButtonPressed();
		};
		Popup.comp.style13Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle13ButtonPressed();
		};
		Popup.comp.style14Button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processstyle14ButtonPressed();
		};
		
		// The first grid background's texture index is set to 0 during the build, and the style
		// tick below starts on style1Button.
		Grid.comp.background[0].textureIndex = 0;

		Popup.comp.styletick = NuiPicture.Create("styletick", Example.comp.popupBlendRenderer, new Vector2(0.0f,0.0f), "Tick.png", layer);
		Popup.comp.styletick.parent = Popup.comp.style1Button;
		Popup.comp.styletick.scale=new Vector2(0.5f,0.5f);
		
		//trophies

		string[] trophypics={
			"Trophy_01n.png", "Trophy_02n.png", "Trophy_03n.png", "Trophy_04n.png", "Trophy_05n.png", "Trophy_06n.png", "Trophy_07n.png", "Trophy_08n.png", "Trophy_09n.png", "Trophy_10n.png",
			"Trophy_11n.png", "Trophy_12n.png", "Trophy_13n.png", "Trophy_14n.png", "Trophy_15n.png", "Trophy_16n.png", "Trophy_17n.png", "Trophy_18n.png", "Trophy_19n.png", "Trophy_20n.png",
			"Trophy_21n.png", "Trophy_22n.png", "Trophy_23n.png", "Trophy_24n.png", "Trophy_25n.png", "Trophy_26n.png", "Trophy_27n.png", "Trophy_28n.png", "Trophy_29n.png", "Trophy_30n.png",
			"Trophy_31n.png", "Trophy_32n.png", "Trophy_33n.png", "Trophy_34n.png", "Trophy_35n.png", "Trophy_36n.png", "Trophy_37n.png", "Trophy_38n.png", "Trophy_39n.png", "Trophy_40n.png",
			"Trophy_41n.png", "Trophy_42n.png", "Trophy_43n.png", "Trophy_44n.png", "Trophy_45n.png",
			"Trophy_01ns.png", "Trophy_02ns.png", "Trophy_03ns.png", "Trophy_04ns.png", "Trophy_05ns.png", "Trophy_06ns.png", "Trophy_07ns.png", "Trophy_08ns.png", "Trophy_09ns.png", "Trophy_10ns.png",
			"Trophy_11ns.png", "Trophy_12ns.png", "Trophy_13ns.png", "Trophy_14ns.png", "Trophy_15ns.png", "Trophy_16ns.png", "Trophy_17ns.png", "Trophy_18ns.png", "Trophy_19ns.png", "Trophy_20ns.png",
			"Trophy_21ns.png", "Trophy_22ns.png", "Trophy_23ns.png", "Trophy_24ns.png", "Trophy_25ns.png", "Trophy_26ns.png", "Trophy_27ns.png", "Trophy_28ns.png", "Trophy_29ns.png", "Trophy_30ns.png",
			"Trophy_31ns.png", "Trophy_32ns.png", "Trophy_33ns.png", "Trophy_34ns.png", "Trophy_35ns.png", "Trophy_36ns.png", "Trophy_37ns.png", "Trophy_38ns.png", "Trophy_39ns.png", "Trophy_40ns.png",
			"Trophy_41ns.png", "Trophy_42ns.png", "Trophy_43ns.png", "Trophy_44ns.png", "Trophy_45ns.png"};

		// The trophypics list above holds 45 "n" images followed by 45 "ns" images, so the ns
		// version of entry k is at k + 45.
		Popup.comp.trophyContainer = NuiContainer.Create("trophyContainer", new Vector2(0f, 0f));
		Popup.comp.trophyContainer.parent = Popup.comp.popupContainer;

		// Fifteen set buttons in a three-column grid. xpos cycles -200, 0 and 200; ypos starts at
		// 180 and drops 110 every third set; both are then scaled by 1.4. Set 4, for example, is
		// in row 1, column 1, at (0, 70 × 1.4 = 98).
		int xpos=-200;
		ypos=180.0f;
		// Frame 0 is the locked icon. Frames 1 and 2 are rewritten before each trophy picture is
		// created.
		string[] trophyiconpics={"Icon_TrophyLockedSmall_An.png","Icon_Trophy_01n.png","Icon_Trophy_01ns.png"};

		for(int i=0; i<15; i++)
		{
			// The i > 0 test keeps the first row at ypos 180.
			if (i%3 == 0 && i > 0)
			{
				xpos=-200;
				ypos-=110.0f;
			}

			Popup.comp.trophySet[i].button = NuiButton.Create("trophybutton", Example.comp.popupTrophyRenderer, new Vector2(xpos*1.4f, ypos*1.4f),"Button_TrophyGroup_An.png", "Button_TrophyGroup_Ap.png", 5);
			Popup.comp.trophySet[i].button.scale = new Vector2(1.4f, 1.4f);
			Popup.comp.trophySet[i].button.parent = Popup.comp.trophyContainer;
			// The set's name comes from its first trophy, index i × 3. The title sits 54 above the
			// button before scaling and is parented to popupContainer, not to the button.
			string collectionname=TextDataCreator.comp.GetTrophyCollectionName(i*3);
			Popup.comp.trophySet[i].trophysetTitle = NuiText.Create("trophysettitle", Example.comp.trophyFontRenderer, new Vector2(xpos*1.4f, (ypos+54.0f)*1.4f), collectionname, 0.33f*1.4f, textcol, layer);
			Popup.comp.trophySet[i].trophysetTitle.parent=Popup.comp.popupContainer ;

			Popup.comp.trophySet[i].Trophy1Background = NuiPicture.Create("trophy1background", Example.comp.popupTrophyRenderer, new Vector2(0.0f, 0.0f), "Box_Trophy_An.png", layer);
			Popup.comp.trophySet[i].Trophy1Background.parent = Popup.comp.trophySet[i].button;
			Popup.comp.trophySet[i].Trophy1Background.scale = new Vector2(1.4f, 1.4f);

			Popup.comp.trophySet[i].Trophy2Background = NuiPicture.Create("trophy2background", Example.comp.popupTrophyRenderer, new Vector2(0.0f, 0.0f), "Box_Trophy_An.png", layer);
			Popup.comp.trophySet[i].Trophy2Background.parent = Popup.comp.trophySet[i].button;
			Popup.comp.trophySet[i].Trophy2Background.scale = new Vector2(1.4f, 1.4f);

			Popup.comp.trophySet[i].Trophy3Background = NuiPicture.Create("trophy3background", Example.comp.popupTrophyRenderer, new Vector2(0.0f, 0.0f), "Box_Trophy_An.png", layer);
			Popup.comp.trophySet[i].Trophy3Background.parent = Popup.comp.trophySet[i].button;
			Popup.comp.trophySet[i].Trophy3Background.scale = new Vector2(1.4f, 1.4f);
			
			// For set i = 2, the three pictures get "Trophy_07n"/"Trophy_07ns",
			// "Trophy_08n"/"Trophy_08ns" and "Trophy_09n"/"Trophy_09ns" (indexes 6, 7, 8 and 51,
			// 52, 53).
			trophyiconpics[1]=trophypics[i*3];
			trophyiconpics[2]=trophypics[i*3+45];

			Popup.comp.trophySet[i].trophy1 = NuiMultiPicture.Create("trophypicture", Example.comp.popupTrophyRenderer, new Vector2(-70.0f, -14.0f), trophyiconpics, layer);
			Popup.comp.trophySet[i].trophy1.parent = Popup.comp.trophySet[i].button;
			Popup.comp.trophySet[i].trophy1.scale = new Vector2(1.4f, 1.4f);

			trophyiconpics[1]=trophypics[i*3+1];
			trophyiconpics[2]=trophypics[i*3+1+45];
			
			Popup.comp.trophySet[i].trophy2 = NuiMultiPicture.Create("trophypicture", Example.comp.popupTrophyRenderer, new Vector2(0.0f, -14.0f), trophyiconpics, layer);
			Popup.comp.trophySet[i].trophy2.parent = Popup.comp.trophySet[i].button;
			Popup.comp.trophySet[i].trophy2.scale = new Vector2(1.4f, 1.4f);

			trophyiconpics[1]=trophypics[i*3+2];
			trophyiconpics[2]=trophypics[i*3+2+45];
			
			Popup.comp.trophySet[i].trophy3 = NuiMultiPicture.Create("trophypicture", Example.comp.popupTrophyRenderer, new Vector2(70.0f, -14.0f), trophyiconpics, layer);
			Popup.comp.trophySet[i].trophy3.parent = Popup.comp.trophySet[i].button;
			Popup.comp.trophySet[i].trophy3.scale = new Vector2(1.4f, 1.4f);

			// Moves to the next column. The reset at the top of the loop brings xpos back to -200
			// every third set.
			xpos+=200;
		}

		// Set n's button calls gotoThisTrophySet(n), which records n for CircleAction.
		Popup.comp.trophySet[0].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(0);
		};
		Popup.comp.trophySet[1].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(1);
		};
		Popup.comp.trophySet[2].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(2);
		};
		Popup.comp.trophySet[3].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(3);
		};
		Popup.comp.trophySet[4].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(4);
		};
		Popup.comp.trophySet[5].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(5);
		};
		Popup.comp.trophySet[6].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(6);
		};
		Popup.comp.trophySet[7].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(7);
		};
		Popup.comp.trophySet[8].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(8);
		};
		Popup.comp.trophySet[9].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(9);
		};
		Popup.comp.trophySet[10].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(10);
		};
		Popup.comp.trophySet[11].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(11);
		};
		Popup.comp.trophySet[12].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(12);
		};
		Popup.comp.trophySet[13].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(13);
		};
		Popup.comp.trophySet[14].button.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			gotoThisTrophySet(14);
		};

		//cards



		string[] powerpic={"Powerups_Undo_n.png","Powerups_Shuffle_n.png","Powerups_FreeMove_n.png","Powerups_Changer_n.png","Powerups_Joker_n.png","Powerups_EvilJoker_n.png"};

		// Fourteen card pictures spaced 10 apart from x -200 at y -150, each holding the six
		// power-up frames.
		for(int i=0; i<14; i++)
		{
			Popup.comp.cardonpopup[i] = NuiMultiPicture.Create("cardonpopup"+i, Example.comp.popupTrophyRenderer, new Vector2(-200.0f+i*10, -150.0f), powerpic, layer);
			Popup.comp.cardonpopup[i].parent = Popup.comp.popupContainer;
		}
		


		// Up and down tints shared by the three buy-cards buttons.
		Color buycardsupcol = Color.white;
		buycardsupcol.r=0f;
		buycardsupcol.g=0.47f;
		buycardsupcol.b=0.83f;
		Color buycardsdowncol = Color.white;
		buycardsdowncol.r=0f;
		buycardsdowncol.g=0.57f;
		buycardsdowncol.b=0.93f;
		// Three buy buttons at x -260, 0 and 260 call press 0, 1 and 2. On the five card screens,
		// press 2 is the one that buys ten cards for coins.
		Popup.comp.buycardsbutton1 = NuiButton.Create("buycardsbutton1", Example.comp.popupTrophyRenderer, new Vector2(-260.0f, -138.0f),"CardButton.png", 5);
		Popup.comp.buycardsbutton1.upColour=buycardsupcol;
		Popup.comp.buycardsbutton1.downColour=buycardsdowncol;
		Popup.comp.buycardsbutton1.parent = Popup.comp.popupContainer;
		Popup.comp.buycardsbutton1.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress0();
		};

		// Caption size per language: 0.6 by default, 0.55 for German, Italian, Portuguese and
		// Russian, and 0.515 for Spanish.
		float buycardstextsca=0.6f;

		if(Example.GetLanguageEnum() == Example.lang.GERMAN) buycardstextsca=0.55f;
		if(Example.GetLanguageEnum() == Example.lang.ITALIAN) buycardstextsca=0.55f;
		if(Example.GetLanguageEnum() == Example.lang.SPANISH) buycardstextsca=0.515f;
		if(Example.GetLanguageEnum() == Example.lang.PORTUGUESE) buycardstextsca=0.55f;
		if(Example.GetLanguageEnum() == Example.lang.RUSSIAN) buycardstextsca=0.55f;
		
		Popup.comp.buycardstext1 = NuiText.Create("buycardstext1", Example.comp.trophyFontRenderer, new Vector2(0.0f, -72.0f), string.Empty, buycardstextsca, Color.white, 5);
		Popup.comp.buycardstext1.parent = Popup.comp.buycardsbutton1;
		
		
		Popup.comp.buycardsbutton2 = NuiButton.Create("buycardsbutton2", Example.comp.popupTrophyRenderer, new Vector2(0.0f, -138.0f),"CardButton.png", 5);
		Popup.comp.buycardsbutton2.upColour=buycardsupcol;
		Popup.comp.buycardsbutton2.downColour=buycardsdowncol;
		Popup.comp.buycardsbutton2.parent = Popup.comp.popupContainer;
		Popup.comp.buycardsbutton2.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			Popup.comp.processPopupButtonPress1();
		};
		
		Popup.comp.buycardstext2 = NuiText.Create("buycardstext2", Example.comp.trophyFontRenderer, new Vector2(0.0f, -72.0f),  string.Empty, buycardstextsca, Color.white, 5);
		Popup.comp.buycardstext2.parent = Popup.comp.buycardsbutton2;
		
		
		Popup.comp.buycardsbutton3 = NuiButton.Create("buycardsbutton3", Example.comp.popupTrophyRenderer, new Vector2(260.0f, -138.0f),"CardButton.png", 5);
		Popup.comp.buycardsbutton3.upColour=buycardsupcol;
		Popup.comp.buycardsbutton3.downColour=buycardsdowncol;
		Popup.comp.buycardsbutton3.parent = Popup.comp.popupContainer;
		Popup.comp.buycardsbutton3.onTouchEnded += delegate(NuiButton a, CustomTouch b){
			processPopupButtonPress2();
		};
		
		Popup.comp.buycardstext3 = NuiText.Create("buycardstext3", Example.comp.trophyFontRenderer, new Vector2(0.0f, -72.0f), string.Empty, buycardstextsca, Color.white, 5);
		Popup.comp.buycardstext3.parent = Popup.comp.buycardsbutton3;
		
		// Three "x10" badges, all at the container origin, scaled 1.5. The caption is squeezed to
		// 0.5 by 0.7.
		for(int i=0; i<3; i++)
		{
			Popup.comp.cardplus[i] = NuiPicture.Create("cardplus"+i, Example.comp.popupTrophyRenderer, new Vector2(0.0f, 0.0f),  "PowerUpInfo_n.png", 5);
			Popup.comp.cardplus[i].scale=new Vector2(1.5f,1.5f);
			Popup.comp.cardplus[i].parent = Popup.comp.popupContainer;
			
			Popup.comp.cardplustext[i] = NuiText.Create("cardplustext"+i, Example.comp.trophyFontRenderer, new Vector2(0.0f, 38.0f),  "x10", 0.7f, Color.white, 4);
			Popup.comp.cardplustext[i].scale=new Vector2(0.5f,0.7f);
			Popup.comp.cardplustext[i].parent=Popup.comp.cardplus[i] ;
		}

		
		//volume
		
		Color volumetitlecol = Color.cyan;
		// Title colour with red 0 and the alpha of Color.cyan.
		volumetitlecol.r=0;
		volumetitlecol.g=0.6039216f;
		volumetitlecol.b=0.61960787f;
		layer=5;

		Popup.comp.volumeContainer = NuiContainer.Create("volumeContainer", new Vector2(0f, 0f));
		Popup.comp.volumeContainer.parent = Popup.comp.popupContainer;

		textsca=0.65f;

		// Titles use 0.65, or 0.5 for Portuguese.
		float volumetitlesca=textsca;

		if(Example.GetLanguageEnum() == Example.lang.PORTUGUESE) volumetitlesca=0.5f;
		// Index 0 is music, titled on the right at x 200; index 1 is sound effects, on the left at
		// x -200.
		Popup.comp.volume[0].title = NuiText.Create("title", Example.comp.popupFontRenderer, new Vector2(200.0f, 341.6f), Supersonic.TextHandler.GetString("musicvolumeMess"), volumetitlesca, volumetitlecol, layer);
		Popup.comp.volume[1].title = NuiText.Create("title", Example.comp.popupFontRenderer, new Vector2(-200.0f, 341.6f), Supersonic.TextHandler.GetString("sfxvolumeMess"), volumetitlesca, volumetitlecol, layer);
		
		for(int i=0; i<2; i++)
		{
			Popup.comp.volume[i].title.parent=Popup.comp.volumeContainer ;
			
			// Bars are left-anchored at x 14 - 400i (14 and -386), with the front overlay at 8.4 -
			// 400i. The slider knob is a child of the bar, 182 along, with 389.2 units of travel
			// and a 30-unit touch offset.
			Popup.comp.volume[i].slideBar = NuiPicture.Create("sliderbar", Example.comp.popupBlendRenderer, new Vector2(14f-i*400.0f, 238.0f), "Slider_VolumeBar_An.png", layer);
			Popup.comp.volume[i].slideBar.scale=new Vector2(0.75f,0.7f);
			Popup.comp.volume[i].slideBar.horizontalAnchor = Nui.HorizontalAnchor.Left;
			Popup.comp.volume[i].slideBar.parent=Popup.comp.volumeContainer;
			
			Popup.comp.volume[i].frontBar = NuiPicture.Create("sliderfront", Example.comp.popupBlendRenderer, new Vector2(8.4f-i*400.0f, 238.0f), "Slider_VolumeFront_An.png", layer);
			Popup.comp.volume[i].frontBar.scale=new Vector2(0.7f,0.7f);
			Popup.comp.volume[i].frontBar.horizontalAnchor = Nui.HorizontalAnchor.Left;
			Popup.comp.volume[i].frontBar.parent=Popup.comp.volumeContainer;
			
			Popup.comp.volume[i].slider = NuiSlider.Create("slider", Example.comp.popupBlendRenderer,new Vector2(182.0f , 0.0f), Nui.Orientation.Horizontal, 389.2f ,
			                                              "Slider_VolumeButton_An.png", "Slider_VolumeButton_Ap.png", layer);
			
			Popup.comp.volume[i].slider.scale=new Vector2(0.7f,0.7f);
			Popup.comp.volume[i].slider.parent=Popup.comp.volume[i].slideBar;
			Popup.comp.volume[i].slider.touchOffset=
				new Nui.TouchOffset(30.0f);
		}
		
		// The bar's x scale follows the value as value × 1.5 × 0.5, so 0.5 gives 0.375 and 1 gives
		// 0.75; its y scale becomes 0.77. The music volume is stored and applied at once through
		// Music.instance.SetVolume.
		Popup.comp.volume[0].slider.onValueChanged += delegate(NuiSlider sender){
			
			float slidervalue = sender.currentValue;
			Popup.comp.volume[0].slideBar.scale = new Vector2(slidervalue *1.5f * 0.5f, 0.77f);
			Example.comp.musicVolume = slidervalue;
			Music.instance.SetVolume();
		};



		// Same bar scaling as the music slider, but the effects volume is only stored in
		// Example.comp.sfxVolume.
		Popup.comp.volume[1].slider.onValueChanged += delegate(NuiSlider sender){
			
			float slidervalue = sender.currentValue;
			Popup.comp.volume[1].slideBar.scale = new Vector2(slidervalue *1.5f * 0.5f, 0.77f);
			Example.comp.sfxVolume = slidervalue;

		};

		// Everything under popupContainer starts hidden, and Popup is left in its START state.
		Popup.comp.popupContainer.hiddenRecursive = true;
		Popup.comp.popupStatus = Popup.popupstatus.START;
	}

	/// <summary>
	/// Plays the select sound, records the set for CircleAction, and pushes SHOW_TROPHY. The index
	/// is raised before the write, so it points at the newest entry.
	/// </summary>
	public void gotoThisTrophySet(int num)
	{
		Sfx.instance.Play("select");
		
		Popup.comp.whichTrophySet = num;
		Popup.comp.popupMenuArrayIndex++;
		Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.SHOW_TROPHY;
		
		Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
	}

	public string getNextToCompletemess(Popup.popupid ID)
	{
		return string.Empty;
	}


	/// <summary>
	/// Puts the current quest progress string into the first free slot of Popup.questprogressQueue;
	/// a slot counts as free when it equals string.Empty. Slots are checked from 0 upward, and the
	/// string is fetched only once a place is found.
	/// </summary>
	public void QueueAQuestProgress()
	{
		bool stilllooking=true;
		int slot=0;
		while(stilllooking)
		{
			if(Popup.questprogressQueue[slot]==string.Empty)
			{
				Popup.questprogressQueue[slot]=Quests.comp.GetQuestProgressInfoString();
				stilllooking=false;
			}
			slot++;
			// Reached only when all ten slots are taken. Entries in slots 2 to 9 move down one
			// place, and the newest string goes into slot 9.
			if(stilllooking && slot==10)
			{
				for(int i=1;i<10-1;i++)
				{
					Popup.questprogressQueue[i]=Popup.questprogressQueue[i+1];
				}
				Popup.questprogressQueue[9]=Quests.comp.GetQuestProgressInfoString();
				stilllooking=false;
			}
		}
	}

	/// <summary>
	/// Only the three trophy screens react. The trophy to buy is the set index × 3 + the circle, so
	/// set 4 with circle 2 gives 14, and BUY_TROPHY is pushed. On any other screen only the sound
	/// plays.
	/// </summary>
	public void CircleAction(int num)
	{
		Sfx.instance.Play("select");
		switch(Popup.comp.popupID)
		{
		case Popup.popupid.PROFILE_TROPHIES:
		case Popup.popupid.SHOW_TROPHY:
		case Popup.popupid.TROPHY_WORD_FOUND:
			Popup.trophytobuy = (Popup.comp.whichTrophySet*3)+num;
			Popup.comp.popupMenuArrayIndex++;
			Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.BUY_TROPHY;
			Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
			break;
		}
	}

	/// <summary>
	/// The chosen quest stays visible but disabled, so it cannot be pressed twice; the other two
	/// vanish along with their labels.
	/// </summary>
	public void processQuest1ButtonPress()
	{
		Popup.comp.quest2background.hiddenRecursive=true;
		Popup.comp.quest3background.hiddenRecursive=true;
		Popup.comp.quest1background.disabled=true;

		qbutoff(0);
	}

	public void processQuest2ButtonPress()
	{
		Popup.comp.quest1background.hiddenRecursive=true;
		Popup.comp.quest3background.hiddenRecursive=true;
		Popup.comp.quest2background.disabled=true;

		qbutoff(1);
	}

	public void processQuest3ButtonPress()
	{
		Popup.comp.quest2background.hiddenRecursive=true;
		Popup.comp.quest1background.hiddenRecursive=true;
		Popup.comp.quest3background.disabled=true;

		qbutoff(2);
	}

	/// <summary>
	/// Records the 0-based quest index in Popup.questtoskip. It shows the page buttons and the
	/// second body line, and hides popupButton[0] and both share buttons.
	/// </summary>
	void qbutoff(int num)
	{
		Popup.questtoskip=num;
		Popup.comp.page1Button.hiddenRecursive=false;
		Popup.comp.page2Button.hiddenRecursive=false;
		Popup.comp.popuptext2.hiddenRecursive=false;
		
		Popup.comp.popupButton[0].hiddenRecursive=true;
		Popup.comp.faceBookButton.hiddenRecursive=true;
		Popup.comp.twitterButton.hiddenRecursive=true;
	}

	/// <summary>
	/// Press 9 acts only on the pause screen, where it pushes the settings menu; buttonPress is
	/// recorded on every screen.
	/// </summary>
	public void processPopupButtonPress9()
	{
		Sfx.instance.Play("select");
		Popup.comp.buttonPress=9;
		
		Popup.popupid currentpopupid = Popup.comp.popupID;
		switch(currentpopupid)
		{
		case Popup.popupid.MAIN_GAME_PAUSE:
			Popup.comp.popupMenuArrayIndex++;
			Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.SETTINGS_MENU;
			Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
			break;
		}
	}

	/// <summary>
	/// On the pause screen, press 8 opens help through HelpShiftButtonPressed. Other screens only
	/// get the sound and the buttonPress record.
	/// </summary>
	public void processPopupButtonPress8()
	{
		Sfx.instance.Play("select");
		Popup.comp.buttonPress=8;

		Popup.popupid currentpopupid = Popup.comp.popupID;
		switch(currentpopupid)
		{
		case Popup.popupid.MAIN_GAME_PAUSE:
			HelpShiftButtonPressed();
			break;
		}
	}

	/// <summary>
	/// Builds the metadata sent with the FAQ view: lifetime spend, token and coin balances, puzzles
	/// done and time played. The ranges do not overlap, so one "hs-tags" entry is added for any
	/// value of 0 or more: 0 is non-payer, 1–3 tier0, 4–9 tier1, 10–19 tier2 and above 19
	/// big-spender. For example, 12 gives "paid", "tier2". A negative value adds no tag.
	/// </summary>
	void HelpShiftButtonPressed()
	{
		System.Collections.Generic.Dictionary<string, object> dictionary = new System.Collections.Generic.Dictionary<string, object>();
		int lifetimeIAP = PlayerProgress.GetlifetimeIAPvalue();
		dictionary.Add("Lifetime IAP", lifetimeIAP);
		
		int tokensbalance = PlayerProgress.GetTokens();
		dictionary.Add("Tokens balance", tokensbalance);
		int coinsbalance = PlayerProgress.GetCoins();
		dictionary.Add("Coins balance", coinsbalance);
		int numberOfSectionsCompleted = PlayerProgress.GetNumberOfSectionsCompleted();
		dictionary.Add("Puzzles complete", numberOfSectionsCompleted);

		string ts = PlayerProgress.getTimeString();
		dictionary.Add("Time in game", ts);

		if(lifetimeIAP==0)
		{
			dictionary.Add("hs-tags", new string[] { "non-payer" });
		}
		if(lifetimeIAP>0 && lifetimeIAP<=3)
		{
			dictionary.Add("hs-tags", new string[] { "paid", "tier0" });
		}
		if(lifetimeIAP>3 && lifetimeIAP<=9)
		{
			dictionary.Add("hs-tags", new string[] { "paid", "tier1" });
		}
		if(lifetimeIAP>9 && lifetimeIAP<=19)
		{
			dictionary.Add("hs-tags", new string[] { "paid", "tier2" });
		}
		if(lifetimeIAP>19)
		{
			dictionary.Add("hs-tags", new string[] { "paid", "big-spender" });
		}

		// Marks the press in PlayerProgress, then opens the FAQ with a null second argument.
		PlayerProgress.setTapJoyPressed();
		Common.HS.Instance.ShowFAQs(dictionary, null);
	}

	/// <summary>
	/// Press 7 ignores popupID. AdClickedStatus records 1 when an ad is available and 0 when not,
	/// and the analytics event fires in both cases. With no ad, no menu is pushed and the screen
	/// stays as it is.
	/// </summary>
	public void processPopupButtonPress7()
	{
		Sfx.instance.Play("select");
		Popup.comp.buttonPress=7;
		
		int numberOfAdverts = 0;
		if (VideoAdCascade.instance .IsAVideoAdAvailable())
		{
			numberOfAdverts=1;
		}

		// When an ad is available, SHOWING_ADVERT is pushed once, with adprovider 0.
		if(numberOfAdverts==1)
		{
			Popup.comp.adprovider = 0;
			Popup.comp.popupMenuArrayIndex += 1;
			Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.SHOWING_ADVERT;
			Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
		}


		Popup.AdClickedStatus = numberOfAdverts;
		Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_NEW_REWARDED_AD_CLICKED);
	}

	/// <summary>
	/// On the pause screen, when Grid.comp.viewModeAim is exactly 0, the press restarts the deal if
	/// the player holds at least one token and otherwise pushes NOT_ENOUGH_TOKENS. When it is not
	/// 0, the more games screen opens only if Example.comp.CBMoreAppsStatus is CB_CACHE_READY. On
	/// the token store the press opens the "offerwall" placement.
	/// </summary>
	public void processPopupButtonPress6()
	{
		Sfx.instance.Play("select");
		Popup.comp.buttonPress=6;
		
		Popup.popupid currentpopupid = Popup.comp.popupID;
		switch(currentpopupid)
		{
		case Popup.popupid.MAIN_GAME_PAUSE:
			if(Grid.comp.viewModeAim==0.0f)
			{
				if(PlayerProgress.GetTokens()>=1)
				{
					// Restart sequence. It lowers the saved good-card likelihood, asks for one
					// deal and brings back the top HUD. It stops effects, reapplies the volume and
					// clears the completion control. It dismisses the popup with the timer
					// restarting, clears the pause-locked flags for the first valid grid, and
					// enters puzzle mode.
					PlayerProgress.DecreaseSavedGoodCardLiklihood();
					FrontEnd.comp.dealOneTwoOrThree=1;
					
					Info.comp.tophudonoffaim=1.0f;
					Sfx.instance.StopSFXs();
					Music.instance.SetVolume();
					Grid.comp.puzzlecompletecontrol=0.0f;
					Popup.comp.restartTimerFlag=true;
					Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;
					
					PlayerProgress.ClearPauseLockedFlags(Grid.comp.validGrids[0]);

					Grid.comp.SetPuzzleMode();
				}
				else
				{
					Popup.comp.popupMenuArrayIndex++;
					Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.NOT_ENOUGH_TOKENS;
					
					Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
					
				}
			}
			else
			{
				if(Example.comp.CBMoreAppsStatus == Example.CBStatus.CB_CACHE_READY)
				{
					Popup.comp.popupMenuArrayIndex++;
					Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.MORE_GAMES;
					
					Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
					if (AndroidUtils.isAmazonBuild)
					{
						AndroidQuit.morePressed = true;
					}
				}
			}
			break;
			
		case Popup.popupid.STORE_TOKENS:
			PlayerProgress.setTapJoyPressed();
			TJManager.system.ShowPlacement("offerwall", null);
			break;
		}
	}

	/// <summary>
	/// On the pause screen, press 5 pushes the main menu return prompt. On the token store it
	/// checks the free-token limit first, then ad availability. On the coin store it checks
	/// availability only.
	/// </summary>
	public void processPopupButtonPress5()
	{
		Sfx.instance.Play("select");
		Popup.comp.buttonPress=5;
		
		Popup.popupid currentpopupid = Popup.comp.popupID;
		switch(currentpopupid)
		{
		case Popup.popupid.MAIN_GAME_PAUSE:
			Popup.comp.popupMenuArrayIndex++;
			Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.MAIN_MENU_RETURN;
			Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
			break;

		case Popup.popupid.STORE_TOKENS:
			// With no free ad tokens left, USED_UP_FLURRY_ADS is pushed and AdClickedStatus is set
			// to 3, which sets it apart from the 0 and 1 used for ad availability.
			if (PlayerProgress.GetNumFreeTokensFromWatchingAd() == 0)
			{
				Popup.comp.popupMenuArrayIndex++;
				Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.USED_UP_FLURRY_ADS;
				Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
				Popup.AdClickedStatus = 3;
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_NEW_REWARDED_AD_CLICKED);
			}
			else
			{
				int numberOfAdverts = 0;
				if (VideoAdCascade.instance.IsAVideoAdAvailable())
				{
					numberOfAdverts=1;
				}
				
				Popup.comp.popupMenuArrayIndex++;

				// Exactly one of the two ids is written to the slot just reserved, since
				// numberOfAdverts can only be 0 or 1 here.
				if(numberOfAdverts==0)
					Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.FLURRY_ADS_NOT_AVAILABLE;
				if(numberOfAdverts==1)
				{
					Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.SHOWING_ADVERT;
				}
				Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
				Popup.AdClickedStatus = numberOfAdverts;
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_NEW_REWARDED_AD_CLICKED);
			}
			break;
			
		case Popup.popupid.STORE_COINS:
			// The coin-store flag is set before availability is known, so it stays true even when
			// the not-available popup follows. Availability here comes from
			// IsAVideoAdAvailableNoTapJoy rather than the check used on the token store.
			Main.coinsstorerewardedad=true;
			int numberOfAdverts2 = 0;
			if (VideoAdCascade.instance.IsAVideoAdAvailableNoTapJoy())
			{
				numberOfAdverts2=1;
			}
			
			Popup.comp.popupMenuArrayIndex++;
			if(numberOfAdverts2==0)
				Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.FLURRY_ADS_NOT_AVAILABLE;
			if(numberOfAdverts2==1)
			{
				Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.SHOWING_ADVERT;
			}
			Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;

			Popup.AdClickedStatus = numberOfAdverts2;
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_NEW_REWARDED_AD_CLICKED);
			break;
		}
	}

	/// <summary>
	/// Press 4 buys only on the coin store, passing pack 4.
	/// </summary>
	public void processPopupButtonPress4()
	{
		Sfx.instance.Play("select");
		Popup.comp.buttonPress=4;

		Popup.popupid currentpopupid = Popup.comp.popupID;
		switch(currentpopupid)
		{
		case Popup.popupid.STORE_COINS:
			Popup.comp.purchasingCoins(4);
			break;

		}
	}

	/// <summary>
	/// Press 3 buys coin pack 3 on the coin store and token pack 3 on the token store. On the
	/// profile menu it pushes the stats screen.
	/// </summary>
	public void processPopupButtonPress3()
	{
		Sfx.instance.Play("select");
		Popup.comp.buttonPress=3;
		
		Popup.popupid currentpopupid = Popup.comp.popupID;
		switch(currentpopupid)
		{
		case Popup.popupid.STORE_COINS:
			Popup.comp.purchasingCoins(3);
			break;
		case Popup.popupid.PROFILE_MENU:
			Popup.comp.popupMenuArrayIndex++;
			Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.PROFILE_STATS;
			Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
			break;
		case Popup.popupid.STORE_TOKENS:
			Popup.comp.purchasingTokens(3);
			break;
		}
	}

	/// <summary>
	/// On the five card screens, press 2 buys ten cards when coins are at least that card's price
	/// for ten. For example, 150 coins against a price of 150 buys; 149 pushes NOT_ENOUGH_COINS. A
	/// buy sets a button bounce, calls the card setter with 10 and spends the price. It records the
	/// count and cost for the analytics event, dismisses with the timer restarting and queues the
	/// matching confirm popup.
	/// </summary>
	public void processPopupButtonPress2()
	{
		Sfx.instance.Play("select");
		Popup.comp.buttonPress=2;

		Popup.popupid currentpopupid = Popup.comp.popupID;
		switch(currentpopupid)
		{
		case Popup.popupid.JOKER:
			if(PlayerProgress.GetCoins()>=PlayerProgress.getcostper10joker())
			{
				Grid.comp.jokerbuttoninfobounce=0.001f;
				PlayerProgress.Setnumjokercards(10);
				PlayerProgress.SpendCoins(PlayerProgress.getcostper10joker());
				Example.comp.numbought=10;
				Example.comp.spentoncards=PlayerProgress.getcostper10joker();
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTJOKERCARDS);
				Popup.comp.restartTimerFlag=true;
				Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;
				
				// The shake timer is 0.25 for jokers and changers and 1.0 for free moves; the
				// shuffle and undo buys set none.
				FrontEnd.comp.shakeallfaceuptimer=0.25f;
				Popup.comp.QueueAPopup(Popup.popupid.CONFIRM_JOKER);
			}
			else
			{
				Popup.comp.popupMenuArrayIndex += 1;
				Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.NOT_ENOUGH_COINS;
				Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
				
			}
			break;
		case Popup.popupid.SUITCHANGER:
			if(PlayerProgress.GetCoins()>=PlayerProgress.getcostper10changer())
			{
				Grid.comp.changerbuttoninfobounce=0.001f;
				PlayerProgress.Setnumchangercards(10);
				PlayerProgress.SpendCoins(PlayerProgress.getcostper10changer());
				Example.comp.numbought=10;
				Example.comp.spentoncards=PlayerProgress.getcostper10changer();
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTSUITCHANGERCARDS);
				Popup.comp.restartTimerFlag=true;
				Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;
				
				FrontEnd.comp.shakeallfaceuptimer=0.25f;
				Popup.comp.QueueAPopup(Popup.popupid.CONFIRM_SUITCHANGER);
				
			}
			else
			{
				Popup.comp.popupMenuArrayIndex += 1;
				Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.NOT_ENOUGH_COINS;
				Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
				
			}
			break;

		case Popup.popupid.FREEMOVE:
			if(PlayerProgress.GetCoins()>=PlayerProgress.getcostper10freemove())
			{
				Grid.comp.freecardinfobounce=0.001f;
				PlayerProgress.Setnumfreemovecards(10);
				PlayerProgress.SpendCoins(PlayerProgress.getcostper10freemove());
				Example.comp.numbought=10;
				Example.comp.spentoncards=PlayerProgress.getcostper10freemove();
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTFREEMOVECARDS);
				Popup.comp.restartTimerFlag=true;
				Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;
				
				FrontEnd.comp.shakeallfaceuptimer=1.0f;
				Popup.comp.QueueAPopup(Popup.popupid.CONFIRM_FREEMOVE);
				
			}
			else
			{
				Popup.comp.popupMenuArrayIndex += 1;
				Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.NOT_ENOUGH_COINS;
				Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
				
			}
			break;

		case Popup.popupid.SHUFFLE:
			if(PlayerProgress.GetCoins()>=PlayerProgress.getcostper10shuffle())
			{
				Grid.comp.shufflebuttoninfobounce=0.001f;
				PlayerProgress.Setnumshufflecards(10);
				PlayerProgress.SpendCoins(PlayerProgress.getcostper10shuffle());
				Example.comp.numbought=10;
				Example.comp.spentoncards=PlayerProgress.getcostper10shuffle();
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTSHUFFLECARDS);
				Popup.comp.restartTimerFlag=true;
				Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;

				Popup.comp.QueueAPopup(Popup.popupid.CONFIRM_SHUFFLE);
				
			}
			else
			{
				Popup.comp.popupMenuArrayIndex += 1;
				Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.NOT_ENOUGH_COINS;
				Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
				
			}
			break;
		case Popup.popupid.UNDO:
			if(PlayerProgress.GetCoins()>=PlayerProgress.getcostper10undo())
			{
				// Undo's bounce starts at 0.01; the other four card buys start theirs at 0.001.
				Grid.comp.undobuttoninfobounce=0.01f;
				PlayerProgress.Setnumundocards(10);
				PlayerProgress.SpendCoins(PlayerProgress.getcostper10undo());
				Example.comp.numbought=10;
				Example.comp.spentoncards=PlayerProgress.getcostper10undo();
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_BOUGHTUNDOCARDS);
				Popup.comp.restartTimerFlag=true;
				Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;
				
				Popup.comp.QueueAPopup(Popup.popupid.CONFIRM_UNDO);
				
			}
			else
			{
				Popup.comp.popupMenuArrayIndex += 1;
				Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.NOT_ENOUGH_COINS;
				Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
				
			}
			break;

		// This case makes no coin check. It starts the failed end sequence, after which Grid
		// queues the section failed popup, and lowers the saved good-card likelihood.
		case Popup.popupid.FIVE_MORE_CARDS:
			Info.comp.tophudonoffaim=1.0f;
			Sfx.instance.StopSFXs();
			Music.instance.SetVolume();
			Popup.comp.restartTimerFlag=true;
			Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;
			Grid.comp.solvedsequencestarted=true;
			Grid.comp.puzzlecompletecontrol=Time.deltaTime;
			
			PlayerProgress.DecreaseSavedGoodCardLiklihood();
			break;

		// On the main menu return prompt, press 2 just closes the popup with the timer restarting.
		case Popup.popupid.MAIN_MENU_RETURN:
			Popup.comp.restartTimerFlag=true;
			Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;
			break;


		// From the pause screen, press 2 reveals the back button and pushes the audio settings.
		case Popup.popupid.MAIN_GAME_PAUSE:
			Popup.comp.backButton.hidden=false;
			Popup.comp.popupMenuArrayIndex++;
			Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.SETTINGS_AUDIO;
			Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
			break;
		case Popup.popupid.STORE_MENU:
			Popup.comp.popupMenuArrayIndex++;
			Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.STORE_BUNDLES;
			
			Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
			break;
		case Popup.popupid.PROFILE_MENU:
			Popup.comp.popupMenuArrayIndex++;
			// The achievements screen opens at page 1.
			Popup.comp.achievementspagetoshow=1;
			Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.PROFILE_ACHIEVEMENTS;
			Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
			break;
		case Popup.popupid.SETTINGS_MENU:
			Popup.comp.popupMenuArrayIndex++;
			Popup.popupMenuArray[Popup.comp.popupMenuArrayIndex] = Popup.popupid.SETTINGS_NOTICES;
			Popup.comp.popupStatus = Popup.popupstatus.GOTO_MENU;
			break;
		case Popup.popupid.STORE_COINS:
			Popup.comp.purchasingCoins(2);
			break;
		case Popup.popupid.STORE_TOKENS:
			Popup.comp.purchasingTokens(2);
			break;
		}
	}

	public void OpenURL(string url)
	{
	}
	


	/// <summary>
	/// Requests a video ad, marks it as a reward-screen ad, runs Popup.comp's press 0 handler and
	/// then sets Grid.comp.suppressChartboostThisTime.
	/// </summary>
	private void WatchARewardScreenRewardedAd()
	{
		VideoAdCascade.instance.ShowAVideoAd(true);	
		

		Main.rewardscreenrewardedad=true;
		Popup.comp.processPopupButtonPress0();
		
		Grid.comp.suppressChartboostThisTime=true;
	}
}
