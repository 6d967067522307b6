/*
 * A single scene component runs the main screen of a card-removal puzzle game. The screen has two
 * states: a 25 by 16 map of 400 puzzles, and a board of 104 card slots. CreateGrid and
 * Createbackground build the sprites and buttons and attach the touch handlers. Update runs the
 * per-frame HUD work: power-up badges, button shakes, the deal hold and the end-of-puzzle timer.
 * DealWithToggleViewMode and ScrollAroundGrid ease viewMode between 0 (board) and 1 (map) and
 * handle map zoom and panning. A board tap picks the topmost unblocked card,
 * SeeIfThisCardCanBeRemoved checks its rank against the top discard card, and the UpdateStats
 * methods keep the score and the run counters in Info.comp, with FrontEnd.comp and PlayerProgress
 * holding most of the shared state.
 */
using UnityEngine;

public class Grid : MonoBehaviour
{
	/// <summary>
	/// Returns the instance stored by Awake. It is null until Awake has run, and if more than one
	/// Grid wakes, the last one to wake replaces the earlier ones.
	/// </summary>
	public  static Grid comp { 
		get {
			return m_component; 
		} 		
	}

	private static Grid m_component = null;	
	
	/// <summary>
	/// Frame countdown used when switching to the map. DealWithToggleViewMode sets it to 3 when
	/// leaving the board, decrements it on each call, and shows the map containers when it reaches
	/// 0. SetMapMode clears it to 0.
	/// </summary>
	int NextFrameTurnOnMap = 0;

	/// <summary>
	/// Seconds since the end-of-puzzle sequence began; 0 means idle. Update advances it only while
	/// it is above 0, and queues the won or failed popup as it passes 3. setPuzzleModeIconTextures
	/// puts it back to 0.
	/// </summary>
	public float puzzlecompletecontrol = 0f;
	/// <summary>
	/// Seconds since the last card was scored. Update grows it every frame. The score methods read
	/// it for the speed bonus and reset it to 0. SetPuzzleMode starts it at 1 so the first card
	/// gets a partial bonus.
	/// </summary>
	public float timebetweenremovingcards;
	
	/// <summary>
	/// Step counter for the map icon reveal animation in SetMapModeIconTextureForReveal, which
	/// counts it up to 127 before the animation ends.
	/// </summary>
	public int revealprogressspritestatus;
	/// <summary>
	/// Map index of the icon that runs the reveal animation; -1 means none, and
	/// SetMapModeIconTextureForReveal sets it back to -1 when the animation finishes.
	/// </summary>
	public int lastpuzzlesolved;
	
	public NuiMultiPicture gridbackground;
	public bool suppressChartboostThisTime = false;
	
	bool donesolvedflag = false;
	
	/// <summary>
	/// Only element 0 is used. It holds the selected puzzle as row*25+column, written by
	/// updateValidGrids from gridY and gridX. Several readers treat -1 as no selection.
	/// </summary>
	public int[] validGrids = new int[1];
	public int puzzledoing = 0;
	
	/// <summary>
	/// Card number of the selected board card, or -1 when nothing is selected. The next field holds
	/// that card's slot index, which indexes tilelayoutinfo and cardposindeck.
	/// </summary>
	public int tile1highlighted;
	public int tile1highlightedbesti;

	
	// NEW STUFF ADD
	
	public NuiContainer gridContainer;
	public Vector2 currenttouchpos;
	public float firsttouchtime = 0f;
	public float firstrelasetime = 0f;
	
	public NuiContainer navButtonsContainer;
	
	// control of the background - gray and the puzzle entry	
	public NuiTouchArea gridtouch;

    // solve and move onto next puzzle management
    public bool solvedsequencestarted = false;
	public bool showingfivemore = false;
	public bool puzzlesolved = false;

    // flag to make the grid wait for a time before allowing touch
	public float holdatstart = 0f;
	
	public NuiButton likethisbutton;
	public NuiText likethistrythese;
	public NuiButton PromoWBWS;
	public NuiButton PromoWBCW;
	public NuiButton PromoWBSD;
	public NuiButton PromoWBJS;
	public NuiButton PromoWBPC;
	public NuiButton PromoWBMJ;
	public NuiButton PromoOCCW;
	
	public NuiMultiPicture tilefanfare;
	public NuiMultiPicture happyendjoker;
	public NuiMultiPicture angryendjoker;
	
	public NuiMultiPicture megastreak;
	public NuiPicture megastreakbackground;
	public NuiPicture megastreakjoker;
	public NuiPicture megastreakjokerblue;
	public NuiPicture megastreakjokerblue2;
	/// <summary>
	/// Progress of the streak banner: 0 is idle, and 0 to 1 is the animation, which
	/// UpdateMegaStreakSprites advances at half real time so it lasts 2 seconds.
	/// </summary>
	public float megastreakcontrol = 0f;
	
	public NuiMultiPicture failedbutton1;
	public NuiMultiPicture failedbutton2;
	public NuiMultiPicture failedbutton3;

	public NuiButton failedabandonbutton;
	public NuiFlowingText failedabandonbuttontext;
	public NuiButton failedrestartbutton;
	public NuiFlowingText failedrestartbuttontext;

    public NuiButton googleSignIn;
    public NuiButton googleAchievements;
	
	public NuiMultiPicture[] background;
	
	public NuiButton logo;	

	public NuiButton logoFacebook;
	public NuiText like;
	public NuiText fbplus;
	
	public NuiButton logoTwitter;
	public NuiText follow;
	public NuiText twplus;
		
	// the top hud
	public NuiMultiPicture HudBar;
	public NuiPicture HudProgress;
	public NuiPicture[] HudProgressSpacers;
	public NuiPicture HudTick;
	public NuiPicture ScoreTick;
	
	public NuiButton Coinsbutton;
	public NuiButton Tokensbutton;
	public NuiPicture Coinsplussign;
	public NuiPicture Tokensplussign;
	public NuiButton progressbutton;
	public NuiButton scorebutton;

	public NuiButton eviljokerbutton;
	/// <summary>
	/// Each power-up badge has a bounce timer. 0 means still; any nonzero value runs a one-second
	/// pop in UpdatePowerupCardInfo, which returns the timer to 0 when done.
	/// </summary>
	public float eviljokerbuttoninfobounce = 0f;
	public NuiMultiPicture eviljokerbuttoninfo;
	public NuiText eviljokerbuttoninfotext;

	public NuiButton jokerbutton;
	public float jokerbuttoninfobounce = 0f;
	public NuiMultiPicture jokerbuttoninfo;
	public NuiText jokerbuttoninfotext;

	public NuiButton changerbutton;
	public float changerbuttoninfobounce = 0f;
	public NuiMultiPicture changerbuttoninfo;
	public NuiText changerbuttoninfotext;

	public NuiButton freecardbutton;
	public float freecardinfobounce = 0f;
	public NuiMultiPicture freecardbuttoninfo;
	public NuiText freecardbuttoninfotext;

	public NuiButton shufflebutton;
	public float shufflebuttoninfobounce = 0f;
	public NuiMultiPicture shufflebuttoninfo;
	public NuiText shufflebuttoninfotext;

	public NuiButton undobutton;
	public float undobuttoninfobounce = 0f;
	public NuiMultiPicture undobuttoninfo;
	public NuiText undobuttoninfotext;
	
	// right hand side showing owned cards
	public NuiPicture rightcardscloud1;
	public NuiPicture rightcardscloud2;
	public NuiPicture rightcardscloud3;
	public NuiPicture leftcardscloud1;
	public NuiPicture leftcardscloud2;
	public NuiPicture leftcardscloud3;

	/// <summary>
	/// Static flags read by Update to make the HUD buttons pulse. While a flag is false the button
	/// stays plain white.
	/// </summary>
	public static bool flashVC = false;
	public static bool flashProgress = false;
	public static bool flashTokens = false;

	
	/// <summary>
	/// Selected map column (0..24) and row (0..15), kept as floats and truncated whenever a grid
	/// index is formed.
	/// </summary>
	public float gridX = 0f;
	public float gridY = 0f;

	public bool currentlytouching = false;
	
	/// <summary>
	/// viewMode is 0 on the board, 1 on the map and a fraction while changing. viewModeAim is its
	/// target. oldviewMode holds the previous value, and DealWithToggleViewMode compares it with
	/// viewMode to raise viewModeChangedFlag once per settled change.
	/// </summary>
	public float oldviewMode = 0f;
	public float viewMode = 0f;
	public bool viewModeChangedFlag = false;
	/// <summary>
	/// The viewMode at the start of a touch. Drags and taps only act on the map when the touch both
	/// began and ended there, so a gesture that spans a mode change does nothing.
	/// </summary>
	float modeWhenBegun = 0f;
	bool lastviewmodenotone = false;
	
	public float viewModeAim = 0f;
	
	/// <summary>
	/// Map zoom, from 0 (whole map) to 1 (zoomed on the selection), with a target and a countdown
	/// in seconds; when the countdown runs out, DealWithToggleViewMode zooms back out.
	/// </summary>
	public float mapzoomMode = 0f;
	public float mapzoomModeAim = 0f;
	public float mapzoomModeTimer = 0f;
	
	/// <summary>
	/// Current and target map pan offsets. DealWithToggleViewMode slides the current values toward
	/// the targets, and ScrollAroundGrid adds them to the icon layout origin.
	/// </summary>
	public float mapzoomModeXoffset = 0f; // these are in game pixels
	public float mapzoomModeYoffset = 0f;
	public float mapzoomModeXoffsetAim = 0f;
	public float mapzoomModeYoffsetAim = 0f;


	// touch positions, grid numbers and pixel numbers
	public static Vector2 touchpos;
	/// <summary>
	/// Touch state shared by the gridtouch handlers: touchpos is the latest converted position, and
	/// initialtouchpos is where the touch began, used for tap detection.
	/// </summary>
	public static Vector2 initialtouchpos;
	public static int initialbestx = 0;
	public static int initialbesty = 0;
	public static int initialpixelonoff = 0;
	public static int lasttouchedx;
	public static int lasttouchedy;

	/// <summary>
	/// HUDBoxOffset is computed once in CreateGrid from the screen shape. GridBoxOffset is set in
	/// ScrollAroundGrid and shifts both the touch conversion and the grid camera. GridTouchBaseY is
	/// the touch area's unshifted y.
	/// </summary>
	public float HUDBoxOffset;
	public float GridBoxOffset;
	public float GridTouchBaseY;
	
	public float TimeDoingNothing;
	/// <summary>
	/// Set by DealWithRateThisApp when it shows the rating prompt. DealWithToggleViewMode reads it
	/// so that an interstitial is not shown on the same return to the map.
	/// </summary>
	public static bool rateThisAppFlag = false;

    // colours
	public static Color hudboxcolup;
	/// <summary>
	/// Palette written by SetupColourSwatches; it must run before AdjustVisualStyle reads these
	/// values.
	/// </summary>
	public static Color hudboxcoldown;
	public static Color hudtextcol;
	public static Color cluetextcol;
	public static Color popupbuttoncolup;
	public static Color popupbuttoncoldown;

	public static Color popuptextcol;
	public static Color popuptextcol2;
	
	public static Color questpopupcol;

	
	/// <summary>
	/// Unity runs Awake on scene objects before any Start, so other components can use Grid.comp
	/// from their own Start.
	/// </summary>
	void Awake() {
		m_component = this;	
	}

    // Use this for initialization
	void Start()
	{
		SetupColourSwatches();
	}

	/// <summary>
	/// The style read from PlayerProgress is replaced by 0 before the test, so the style-0 palette
	/// is always the one written. CreateGrid calls this again, which keeps the palette set even if
	/// CreateGrid runs before Start.
	/// </summary>
	public static void SetupColourSwatches()
	{
		int num;
		num = PlayerProgress.Getvisualstyle();
		num = 0;
		if (num == 0)
		{
			hudboxcolup = Color.black;
			hudboxcoldown = Color.black;
			hudboxcoldown.a = 0.4f;
			hudtextcol = Color.white;
			cluetextcol = Color.black;
			popupbuttoncolup = Color.white; popupbuttoncolup.a = 0.3f ;
			popupbuttoncoldown = Color.grey; popupbuttoncoldown.a = 0.5f;
			popuptextcol = Color.white;
			popuptextcol2 = Color.black;
			questpopupcol = Color.gray;
			questpopupcol.a = 0.95f;
		}
	}
	/// <summary>
	/// Setting viewModeChangedFlag makes the next ScrollAroundGrid take its recolour branch, which
	/// repaints all 400 map icons in the current colours.
	/// </summary>
	public void AdjustVisualStyle()
	{
		viewModeChangedFlag = true;
		Popup.comp.questprogressbackground.colour = questpopupcol;
		like.colour = follow.colour = fbplus.colour = twplus.colour = Color.white;
		Info.comp.progressText.colour = hudtextcol;
		Titles.comp.puzzleTitle.label.colour = cluetextcol;		
	}

    // Update is called once per frame
	void Update()
	{
		// This clock runs in every mode, so time spent outside a puzzle also counts toward the
		// next speed bonus.
		timebetweenremovingcards += Time.deltaTime;
		float angle;
		angle = 0f;
		if (FrontEnd.comp.shakeshuffleandundo)
		{
			FrontEnd.comp.shakeshuffleandundotimer += Time.deltaTime;
			// The angle is 20 times the sine of 20 times the timer, a plus or minus 20 degree
			// wobble at about 3.2 shakes per second. It keeps running until MakeThePuzzle or
			// SetMapMode clears the flag.
			angle = Mathf.Sin(FrontEnd.comp.shakeshuffleandundotimer * 20f);
			angle *= 20f;
			shufflebutton.localRotation = angle;
			undobutton.localRotation = angle;
		}
		
		if (FrontEnd.comp.shakecoinsHUD)
		{
			FrontEnd.comp.shakecoinsHUDtimer += Time.deltaTime;
			// The coin shake stops itself after 0.75 s. On that frame the timer is reset to 0
			// before the angle is computed, so the sine gives 0 and the button ends upright.
			if (FrontEnd.comp.shakecoinsHUDtimer > 0.75f)
			{
				FrontEnd.comp.shakecoinsHUDtimer = 0f;
				FrontEnd.comp.shakecoinsHUD = false;
			}
			angle = Mathf.Sin(FrontEnd.comp.shakecoinsHUDtimer * 30f);
			angle *= 20f;
			Coinsbutton.localRotation = angle;
		}
		
		// Outside a game, or while heading to the map, all six power-up buttons are locked and
		// their badge bounces stopped. Texture index 1 on the undo badge is the second image,
		// PowerUpInfo_l, from CreateGrid.
		if ((Example.newGameStatus == 0) || (viewModeAim == 1))
		{
			// stats buttons and banner ads
			FrontEnd.comp.BanneradsPossible = false;
			undobutton.lockedRecursive = true;
			shufflebutton.lockedRecursive = true;
			freecardbutton.lockedRecursive = true;
			changerbutton.lockedRecursive = true;
			jokerbutton.lockedRecursive = true;
			eviljokerbutton.lockedRecursive = true;
			undobuttoninfo.textureIndex = 1;
			undobuttoninfobounce = 0f;
			shufflebuttoninfobounce = 0f;
			freecardinfobounce = 0f;
			changerbuttoninfobounce = 0f;
			jokerbuttoninfobounce = 0f;
			eviljokerbuttoninfobounce = 0f;
		}
		else
		{
			UpdateMegaStreakSprites();
			UpdatePowerupCardInfo();
			// The no-moves check waits until a puzzle is dealt and the deal hold is over, and not while a popup is up.
			if (holdatstart == 0 && Example.gameStatus == Example.PLAYING_GAME && !Popup.comp.doingPopup)	FrontEnd.comp.SeeIfNoMovesAvailable();
			
			ControlHudProgressBar();
			// When the deal hold expires, the slot at 104 minus the deck count is flipped to the
			// discard pile. It is the same slot the touch handler treats as the top deck card, so
			// the first discard starts the game.
			if (holdatstart > 0)
			{
				holdatstart -= Time.deltaTime;
				if (holdatstart <= 0)
				{
					holdatstart = 0;
					
					Sfx.instance.Play("whoosh");				
					FrontEnd.comp.SetupDeckCardToDiscardPile(104-FrontEnd.comp.numcardsindeck,false);
					Info.comp.bouncedealtext = 0.001f;
				}
			}
			
			// Undo is allowed only when the undo queue position is past 1. MakeThePuzzle resets
			// the position to 0, so a fresh deal starts with undo locked.
			if (FrontEnd.comp.queuepos <= 1)
			{
				// can not undo
				undobutton.lockedRecursive = true;
				undobuttoninfo.textureIndex = 1;
			}
			else
			{
				undobutton.lockedRecursive = false;
				undobuttoninfo.textureIndex = 0;
			}

			shufflebutton.lockedRecursive = false;
			freecardbutton.lockedRecursive = false;
			changerbutton.lockedRecursive = false;
			jokerbutton.lockedRecursive = false;
			eviljokerbutton.lockedRecursive = false;
			Color cleft;
			// These HUD parts fade in at 0.5 alpha per second. ActuallySetPuzzleMode sets them to
			// 0, so they reach full opacity 2 seconds after a puzzle starts.
			cleft = Info.comp.cardsleftsprite1.colour;
			if (cleft.a < 1) cleft.a += Time.deltaTime*1/2;
			if (cleft.a > 1) cleft.a = 1;
			Info.comp.cardsleftsprite1.colour = cleft; Info.comp.cardsleftsprite2.colour = cleft;
			Info.comp.decknumberlozenge.colour = cleft;
			
			cleft = Info.comp.decknumbertext.colour;
			if (cleft.a < 1) cleft.a += Time.deltaTime*1/2;
			if (cleft.a > 1) cleft.a = 1;
			Info.comp.decknumbertext.colour = cleft;
		}
		
		Color col;
		col = Color.white;
		int temp;
		// a time value that models a flashing light - used to flash the HUD boxes and icons on and off
		temp = (int)(Time.time*32);
		temp &= 31;
		if (temp > 15)
		{
			temp = 31 - temp;
		}
		float fcol;
		fcol = temp/(float)24;
		fcol += 0.33f;
		col.r = fcol;
		col.g = fcol;
		col.b = fcol;
		Color imcol;
		imcol = Color.white;
		if (flashVC)
		{
			Coinsbutton.upColour = col;
			Tokensbutton.upColour = col;
		}
		else
		{
			Coinsbutton.upColour = imcol;
			Tokensbutton.upColour = imcol;
		}
		if (flashProgress)
		{
			progressbutton.upColour = col;
		}
		else
		{
			progressbutton.upColour = imcol;
		}
		// This test runs after the flashVC one, so Tokensbutton's colour follows flashTokens
		// alone.
		if (flashTokens)
		{
			Tokensbutton.upColour = col;
		}
		else
		{
			Tokensbutton.upColour = imcol;
		}
		// The crossing test uses the value before this frame's step is added, so the popup and the
		// achievement check fire exactly once, on the frame the timer passes 3 s. When idle, the
		// puzzle title is parked at y 800.
		if (puzzlecompletecontrol > 0f)
		{
			// The won or failed popup follows the end sequence after 3 s; achievements queue behind it.
			if (puzzlecompletecontrol < 3f && puzzlecompletecontrol + Time.deltaTime >= 3f)
			{
				Popup.comp.QueueAPopup(puzzlesolved ? Popup.popupid.THEMED_SECTION_BEATEN : Popup.popupid.THEMED_SECTION_FAILED);
				if (puzzlesolved) Achievements.comp.seeIfAchievementOnPuzzleCompleted();
			}
			puzzlecompletecontrol += Time.deltaTime;
		}
		else
		{
			Titles.comp.puzzleTitle.label.localPositionY = 800f;
		}
	}
	
	/// <summary>
	/// Refreshes the six power-up badges each frame: count text, size, bounce, and which paint mark
	/// shows behind each group of three buttons. Each badge follows the same pattern, shown here
	/// for undo.
	/// </summary>
	private void UpdatePowerupCardInfo()
	{
		int cloudnum;
		float scale;
		float botoffset;
		float bounce;
		
		
		// The cloudnum of the last available card in each group wins. Right side: free move (1)
		// beats shuffle (2), which beats undo (3). It picks which of three mark images shows, or
		// none.
		cloudnum = 0;
		if (PlayerProgress.Getundocardavailable() == 0)
		{
			undobutton.hiddenRecursive = true;
		}
		else
		{
			cloudnum = 3;
		}
		int num;
		num = PlayerProgress.Getnumundocards();
		if (num == 0)
		{
			undobuttoninfotext.text = "+";
		}
		else
		{
			undobuttoninfotext.text = string.Empty + num;
		}
		// Counts of 10 or more get a smaller font (0.5) set lower (24). Single digits and the "+"
		// shown for zero get 0.7 at 36.
		scale = 0.5f;
		botoffset = 24;
		if (num < 10)
		{
			scale = 0.7f;
			botoffset = 36;
		}
		bounce = 1;
		// The bounce factor is 1 + 0.667 * sin(t * 3.14) over one second, peaking near 1.667 at t
		// = 0.5. When the timer wraps to 0 the sine gives 0, so the factor returns to exactly 1 on
		// that frame.
		if (undobuttoninfobounce != 0)
		{
			undobuttoninfobounce += Time.deltaTime;
			if (undobuttoninfobounce >= 1)
			{
				undobuttoninfobounce = 0;
			}
			bounce = Mathf.Sin(undobuttoninfobounce*3.14f);
			bounce *= 0.667f;
			bounce += 1;
		}
		undobuttoninfo.scale = new Vector2(bounce,bounce);
		scale *= bounce;
		// The text rises with the bounce by (bounce - 1) * 32. At the peak a single digit moves
		// from 36 to about 57.3, and its scale grows from 0.7 to about 1.17.
		botoffset += (bounce-1)*64/2;
		undobuttoninfotext.scale = new Vector2(scale,scale);
		undobuttoninfotext.localPositionY = botoffset;
		
		
		if (PlayerProgress.Getshufflecardavailable() == 0)
		{
			shufflebutton.hiddenRecursive = true;
		}
		else
		{
			cloudnum = 2;
		}
		num = PlayerProgress.Getnumshufflecards();
		if (num == 0)
		{
			shufflebuttoninfotext.text = "+";
		}
		else
		{
			shufflebuttoninfotext.text = string.Empty + num;
		}
		scale = 0.5f;
		botoffset = 24;
		if (num < 10)
		{
			scale = 0.7f;
			botoffset = 36;
		}
		bounce = 1;
		if (shufflebuttoninfobounce != 0)
		{
			shufflebuttoninfobounce += Time.deltaTime;
			if (shufflebuttoninfobounce >= 1)
			{
				shufflebuttoninfobounce = 0;
			}
			bounce = Mathf.Sin(shufflebuttoninfobounce*3.14f);
			bounce *= 0.667f;
			bounce += 1;
		}
		shufflebuttoninfo.scale = new Vector2(bounce,bounce);
		scale *= bounce;
		botoffset += (bounce-1)*64/2;
		shufflebuttoninfotext.scale = new Vector2(scale,scale);
		shufflebuttoninfotext.localPositionY = botoffset;
		
		
		if (PlayerProgress.Getfreemovecardavailable() == 0)
		{
			freecardbutton.hiddenRecursive = true;
		}
		else
		{
			cloudnum = 1;
		}
		num = PlayerProgress.Getnumfreemovecards();
		if (num == 0)
		{
			freecardbuttoninfotext.text = "+";
		}
		else
		{
			freecardbuttoninfotext.text = string.Empty + num;
		}
		scale = 0.5f;
		botoffset = 24;
		if (num < 10)
		{
			scale = 0.7f;
			botoffset = 36;
		}
		bounce = 1;
		if (freecardinfobounce != 0)
		{
			freecardinfobounce += Time.deltaTime;
			if (freecardinfobounce >= 1)
			{
				freecardinfobounce = 0;
			}
			bounce = Mathf.Sin(freecardinfobounce*3.14f);
			bounce *= 0.667f;
			bounce += 1;
		}
		freecardbuttoninfo.scale = new Vector2(bounce,bounce);
		scale *= bounce;
		botoffset += (bounce-1)*64/2;
		freecardbuttoninfotext.scale = new Vector2(scale,scale);
		freecardbuttoninfotext.localPositionY = botoffset;
		
		
		// Exactly one right-side mark is shown for cloudnum 1 to 3, and none for 0.
		if (cloudnum == 0)
		{
			rightcardscloud1.hiddenRecursive = true;
			rightcardscloud2.hiddenRecursive = true;
			rightcardscloud3.hiddenRecursive = true;
		}
		if (cloudnum == 1)
		{
			rightcardscloud1.hiddenRecursive = false;
			rightcardscloud2.hiddenRecursive = true;
			rightcardscloud3.hiddenRecursive = true;
		}
		if (cloudnum == 2)
		{
			rightcardscloud1.hiddenRecursive = true;
			rightcardscloud2.hiddenRecursive = false;
			rightcardscloud3.hiddenRecursive = true;
		}
		if (cloudnum == 3)
		{
			rightcardscloud1.hiddenRecursive = true;
			rightcardscloud2.hiddenRecursive = true;
			rightcardscloud3.hiddenRecursive = false;
		}
		
		// The left group follows the same rule in the order changer (3), joker (1), evil joker
		// (2), so the last available card in that order decides the mark.
		cloudnum = 0;
		if (PlayerProgress.Getchangercardavailable() == 0)
		{
			changerbutton.hiddenRecursive = true;
		}
		else
		{
			cloudnum = 3;
		}
		num = PlayerProgress.Getnumchangercards();
		if (num == 0)
		{
			changerbuttoninfotext.text = "+";
		}
		else
		{
			changerbuttoninfotext.text = string.Empty + num;
		}
		scale = 0.5f;
		botoffset = 24;
		if (num < 10)
		{
			scale = 0.7f;
			botoffset = 36;
		}
		bounce = 1;
		if (changerbuttoninfobounce != 0)
		{
			changerbuttoninfobounce += Time.deltaTime;
			if (changerbuttoninfobounce >= 1)
			{
				changerbuttoninfobounce = 0;
			}
			bounce = Mathf.Sin(changerbuttoninfobounce*3.14f);
			bounce *= 0.667f;
			bounce += 1;
		}
		changerbuttoninfo.scale = new Vector2(bounce,bounce);
		scale *= bounce;
		botoffset += (bounce-1)*64/2;
		changerbuttoninfotext.scale = new Vector2(scale,scale);
		changerbuttoninfotext.localPositionY = botoffset;
		
		
		if (PlayerProgress.Getjokercardavailable() == 0)
		{
			jokerbutton.hiddenRecursive = true;
		}
		else
		{
			cloudnum = 1;
		}
		num = PlayerProgress.Getnumjokercards();
		if (num == 0)
		{
			jokerbuttoninfotext.text = "+";
		}
		else
		{
			jokerbuttoninfotext.text = string.Empty + num;
		}
		scale = 0.5f;
		botoffset = 24;
		if (num < 10)
		{
			scale = 0.7f;
			botoffset = 36;
		}
		bounce = 1;
		if (jokerbuttoninfobounce != 0)
		{
			jokerbuttoninfobounce += Time.deltaTime;
			if (jokerbuttoninfobounce >= 1)
			{
				jokerbuttoninfobounce = 0;
			}
			bounce = Mathf.Sin(jokerbuttoninfobounce*3.14f);
			bounce *= 0.667f;
			bounce += 1;
		}
		jokerbuttoninfo.scale = new Vector2(bounce,bounce);
		scale *= bounce;
		botoffset += (bounce-1)*64/2;
		jokerbuttoninfotext.scale = new Vector2(scale,scale);
		jokerbuttoninfotext.localPositionY = botoffset;
		
		
		if (PlayerProgress.Geteviljokercardavailable() == 0)
		{
			eviljokerbutton.hiddenRecursive = true;
		}
		else
		{
			cloudnum = 2;
		}

		
		num = PlayerProgress.Getnumeviljokercards();
		if (num == 0)
		{
			eviljokerbuttoninfotext.text = "+";
		}
		else
		{
			eviljokerbuttoninfotext.text = string.Empty + num;
		}
		scale = 0.5f;
		botoffset = 24;
		if (num < 10)
		{
			scale = 0.7f;
			botoffset = 36;
		}
		bounce = 1;
		if (eviljokerbuttoninfobounce != 0)
		{
			eviljokerbuttoninfobounce += Time.deltaTime;
			if (eviljokerbuttoninfobounce >= 1)
			{
				eviljokerbuttoninfobounce = 0;
			}
			bounce = Mathf.Sin(eviljokerbuttoninfobounce*3.14f);
			bounce *= 0.667f;
			bounce += 1;
		}
		eviljokerbuttoninfo.scale = new Vector2(bounce,bounce);
		scale *= bounce;
		botoffset += (bounce-1)*64/2;
		eviljokerbuttoninfotext.scale = new Vector2(scale,scale);
		eviljokerbuttoninfotext.localPositionY = botoffset;
		
		if (cloudnum == 0)
		{
			leftcardscloud1.hiddenRecursive = true;
			leftcardscloud2.hiddenRecursive = true;
			leftcardscloud3.hiddenRecursive = true;
		}
		if (cloudnum == 1)
		{
			leftcardscloud1.hiddenRecursive = false;
			leftcardscloud2.hiddenRecursive = true;
			leftcardscloud3.hiddenRecursive = true;
		}
		if (cloudnum == 2)
		{
			leftcardscloud1.hiddenRecursive = true;
			leftcardscloud2.hiddenRecursive = false;
			leftcardscloud3.hiddenRecursive = true;
		}
		if (cloudnum == 3)
		{
			leftcardscloud1.hiddenRecursive = true;
			leftcardscloud2.hiddenRecursive = true;
			leftcardscloud3.hiddenRecursive = false;
		}		
	}	
	
	/// <summary>
	/// Counts the displayed score up toward the real score, writes the score text, and sizes the
	/// green progress bar for the current HUD rule.
	/// </summary>
	public void ControlHudProgressBar()
	{
		if (Info.comp.pointscoredisplay < Info.comp.pointsscore)
		{
			int delta;
			// About 2000 points per second: at 60 fps that is about 33 per frame, and never less
			// than 1 per frame. The clamp below stops any overshoot at the real score.
			delta = (int)(Time.deltaTime*2000);
			if (delta < 1) delta = 1;
			Info.comp.pointscoredisplay += delta;
		}
		if (Info.comp.pointscoredisplay > Info.comp.pointsscore) Info.comp.pointscoredisplay = Info.comp.pointsscore;
		
		Info.comp.progressText.text = string.Empty + Info.comp.pointscoredisplay + "/" + Info.comp.pointstarget;
		
		// The score tick appears, with one fanfare, when the displayed score reaches the target,
		// and hides again if it falls below.
		if (Info.comp.pointscoredisplay >= Info.comp.pointstarget)
		{
			if (ScoreTick.hidden)
			{
				ScoreTick.hidden = false;
				Sfx.instance.Play("fanfare3");
			}
		}
		else
		{
			ScoreTick.hidden = true;
		}
		
		float barcomplete = 0f;
		// Rule 1 uses the real score against the points target. The others divide the matching run
		// counter by hudprogresstarget. Values not listed, such as 13, leave the bar at 0.
		switch(Info.comp.currentrulesetonHUD)
		{
		case 1: // score target
			barcomplete = Info.comp.pointsscore/(float)Info.comp.pointstarget;
			break;
		case 2: // doingstreak
			barcomplete = Info.comp.streaklength/(float)Info.comp.hudprogresstarget;
			break;
		case 3: // reds
			barcomplete = Info.comp.redsinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 4: // blacks
			barcomplete = Info.comp.blacksinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 5: // asc
			barcomplete = Info.comp.ascendinginarow/(float)Info.comp.hudprogresstarget;
			break;
		case 6: // desc
			barcomplete = Info.comp.descendinginarow/(float)Info.comp.hudprogresstarget;
			break;
		case 7: // hearts
			barcomplete = Info.comp.heartsinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 8: // diamonds
			barcomplete = Info.comp.diamondsinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 9: // clubs
			barcomplete = Info.comp.clubsinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 10: // spades
			barcomplete = Info.comp.spadesinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 11: // face
			barcomplete = Info.comp.facecardsinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 12: // nonface
			barcomplete = Info.comp.nofacecardsinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 14: // no diamonds
			barcomplete = Info.comp.nodiamondsinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 15: // no hearts
			barcomplete = Info.comp.noheartsinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 16: // no spades
			barcomplete = Info.comp.nospadesinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 17: // no clubs
			barcomplete = Info.comp.noclubsinarow/(float)Info.comp.hudprogresstarget;
			break;
		case 18: // alt
			barcomplete = Info.comp.altcolourinarow/(float)Info.comp.hudprogresstarget;
			break;
		}
		
		// Once HudTick is showing, the bar is forced full, so the tick and the full bar stay until
		// SetPuzzleMode or SetMapMode hides the tick.
		if (HudTick.hidden == false)
		{
			barcomplete = 1;
		}
		if (barcomplete < 0)
		{
			barcomplete = 0;
		}
		if (barcomplete > 1)
		{
			barcomplete = 1;
		}
		if (barcomplete == 1)
		{
			if (HudTick.hidden)
			{
				HudTick.hidden = false;
				Sfx.instance.Play("fanfare3");
			}
		}
		else
		{
			HudTick.hidden = true;
		}
		
		
		// we now want to set HudProgress.scale, which goes from 0..1 (turn off .. turn on) on the basis of barcomplete, 
		
		
		bool fatorthin;
		// hudscaler is 1.5, or 1.333 when FatorThin returns true. Dividing by 1.333 gives a factor
		// of about 1.125 or 1 for HUD child sizes and positions.
		fatorthin = FrontEnd.comp.FatorThinIpadoriPhone();
		float hudscaler;
		hudscaler = 1.5f;
		if (fatorthin) hudscaler = 1.333f;
		
		float hx;
		// The bar is a stretched spacer sprite: width 1 + 146.5 * fraction, height 1.25, both
		// times the HUD factor.
		hx = barcomplete*146.5f + 1;
		float hy;
		hy = 1.25f;
		hx *= hudscaler; hx /= 1.333f;
		hy *= hudscaler; hy /= 1.333f;
		HudProgress.scale = new Vector2(hx,hy);
		float botoffset;
		// Because the sprite is centred, it is shifted left by 294 * (1 - fraction) so it grows
		// from the left edge. At half done with factor 1.125, the width is about 83.5 and x is
		// about -165.4; when full, x is 0.
		botoffset = (-294 * (1-barcomplete));
		botoffset *= hudscaler; botoffset /= 1.333f;
		HudProgress.localPositionX = botoffset;
	}


	/// <summary>
	/// Builds the end-of-puzzle art, the streak banner, three objective rows, the abandon and
	/// restart buttons, and the four background sets. Everything starts hidden except
	/// background[0].
	/// </summary>
	public void Createbackground(NuiRoot root)
	{
		string[] imagenames = new string[2];
		imagenames[0] = "Success Background.png";
		imagenames[1] = "Failed_Background.png";
		// Each two-image picture here holds a success image at index 0 and a failed image at index
		// 1.
		tilefanfare = NuiMultiPicture.Create ("tilefanfare",Example.comp.background4BlendRenderer, new Vector2(0f, 130f), imagenames, 14f);
		tilefanfare.parent = root;
		tilefanfare.hiddenRecursive = true;

		
		string[] imageNames4 = new string[2];
		imageNames4[0] = "Joker Success Good.png";
		imageNames4[1] = "Joker Failed Good.png";
		happyendjoker = NuiMultiPicture.Create ("happyendjoker", Example.comp.background4BlendRenderer, new Vector2(-120, 130f), imageNames4, 14f);
		happyendjoker.parent = root;
		happyendjoker.hiddenRecursive = true;
		
		string[] imageNames3 = new string[2];
		imageNames3[0] = "Joker Success Bad.png";
		imageNames3[1] = "Joker Failed Bad.png";
		angryendjoker = NuiMultiPicture.Create ("angryendjoker", Example.comp.background4BlendRenderer, new Vector2(120, 130f), imageNames3, 14f);
		angryendjoker.parent = root;
		angryendjoker.hiddenRecursive = true;
		

		megastreakbackground = NuiPicture.Create ("megastreakbackground", Example.comp.megastreakBlendRenderer, new Vector2(0, 130), "Streak Bar.png", 14f);
		megastreakbackground.parent = root;
		Color cc;
		cc = Color.white;
		cc.a = 0.25f;
		megastreakbackground.colour = cc;
		
		megastreakjokerblue2 = NuiPicture.Create ("megastreakjokerblue2", Example.comp.megastreakBlendRenderer, new Vector2(-250, 10), "Streak Joker Blue.png", 13f);
		megastreakjokerblue2.parent = megastreakbackground;
		cc.a = 0.25f;
		megastreakjokerblue2.colour = cc;
		
		megastreakjokerblue = NuiPicture.Create ("megastreakjokerblue", Example.comp.megastreakBlendRenderer, new Vector2(-230, 10), "Streak Joker Blue.png", 13f);
		megastreakjokerblue.parent = megastreakbackground;
		cc.a = 0.5f;
		megastreakjokerblue.colour = cc;
		
		megastreakjoker = NuiPicture.Create ("megastreakjoker", Example.comp.megastreakBlendRenderer, new Vector2(-210, 10), "Streak Joker.png", 12f);
		megastreakjoker.parent = megastreakbackground;
		
		// Twenty-one images, three per language in the order hot, big, mega, all in one picture,
		// so one texture index picks both the language and the tier.
		string[] imageNames2 = new string[21];
		imageNames2[0] = "Streak Text Hot English.png";
		imageNames2[1] = "Streak Text Big English.png";
		imageNames2[2] = "Streak Text Mega English.png";
		imageNames2[3] = "Streak Text Hot French.png";
		imageNames2[4] = "Streak Text Big French.png";
		imageNames2[5] = "Streak Text Mega French.png";
		imageNames2[6] = "Streak Text Hot German.png";
		imageNames2[7] = "Streak Text Big German.png";
		imageNames2[8] = "Streak Text Mega German.png";
		imageNames2[9] = "Streak Text Hot Italian.png";
		imageNames2[10] = "Streak Text Big Italian.png";
		imageNames2[11] = "Streak Text Mega Italian.png";
		imageNames2[12] = "Streak Text Hot Spanish.png";
		imageNames2[13] = "Streak Text Big Spanish.png";
		imageNames2[14] = "Streak Text Mega Spanish.png";
		imageNames2[15] = "Streak Text Hot Portuguese.png";
		imageNames2[16] = "Streak Text Big Portuguese.png";
		imageNames2[17] = "Streak Text Mega Portuguese.png";
		imageNames2[18] = "Streak Text Hot Russian.png";
		imageNames2[19] = "Streak Text Big Russian.png";
		imageNames2[20] = "Streak Text Mega Russian.png";
		// The texts and jokers are children of megastreakbackground, so hiding or scaling that
		// parent affects the whole banner.
		megastreak = NuiMultiPicture.Create ("megastreak",Example.comp.megastreakBlendRenderer, new Vector2(50f, -5f), imageNames2, 11f);

		megastreak.parent = megastreakbackground;
		megastreakbackground.hiddenRecursive = true;
		

		string[] imageNames6 = new string[2];
		imageNames6[0] = "Objective Success.png";
		imageNames6[1] = "Objective Failed.png";
		// The three objective rows share one image pair and sit 80 units apart, at y -40, -120 and
		// -200.
		failedbutton1 = NuiMultiPicture.Create ("failedbutton1", Example.comp.background4BlendRenderer, new Vector2(0, -40), imageNames6, 14f);
		failedbutton1.scale = new Vector2(1.5f,1.5f);
		failedbutton1.parent = root;
		failedbutton1.hiddenRecursive = true;

		failedbutton2 = NuiMultiPicture.Create ("failedbutton2", Example.comp.background4BlendRenderer, new Vector2(0, -120), imageNames6, 14f);
		failedbutton2.scale = new Vector2(1.5f,1.5f);
		failedbutton2.parent = root;
		failedbutton2.hiddenRecursive = true;
		
		failedbutton3 = NuiMultiPicture.Create ("failedbutton3", Example.comp.background4BlendRenderer, new Vector2(0, -200), imageNames6, 14f);
		failedbutton3.scale = new Vector2(1.5f,1.5f);
		failedbutton3.parent = root;
		failedbutton3.hiddenRecursive = true;
		

		// Both end buttons pass the press to Popup as choice 0 (abandon) or 1 (restart), then call
		// Popup's TurnOffEverything.
		failedabandonbutton = NuiButton.Create("failedabandonbutton", Example.comp.background4BlendRenderer, new Vector2(-160,-350), "Button_Red.png", "Button_Red.png", 14);
		failedabandonbutton.parent = root;
		failedabandonbutton.scale = new Vector2(1.4f,1.4f);
		failedabandonbutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Popup.comp.processPopupButtonPress0();
			Popup.comp.TurnOffEverything();
		};
		failedabandonbutton.downColour = Color.grey;
		
		failedabandonbuttontext = NuiFlowingText.Create ("failedabandonbuttontext", Example.comp.fontRenderer, new Vector2(0, 58), 40, string.Empty, 0.6f, Color.white, 13f);
		failedabandonbuttontext.parent = failedabandonbutton;
		failedabandonbuttontext.lineSpacingScale = 0.8f;
		failedabandonbuttontext.text = Supersonic.TextHandler.GetString("abandonpuzzleMess");
		failedabandonbutton.hiddenRecursive = true;

		failedrestartbutton = NuiButton.Create("failedrestartbutton", Example.comp.background4BlendRenderer, new Vector2(160,-350), "Button_Green.png", "Button_Green.png", 14);
		failedrestartbutton.scale = new Vector2(1.4f,1.4f);
		failedrestartbutton.parent = root;
		failedrestartbutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Popup.comp.processPopupButtonPress1();
			Popup.comp.TurnOffEverything();
		};
		failedrestartbutton.downColour = Color.grey;
		
		failedrestartbuttontext = NuiFlowingText.Create ("failedrestartbuttontext", Example.comp.fontRenderer, new Vector2(0, 58), 40, string.Empty, 0.6f, Color.white, 13f);
		failedrestartbuttontext.parent = failedrestartbutton;
		failedrestartbuttontext.lineSpacingScale = 0.8f;
		failedrestartbuttontext.text = Supersonic.TextHandler.GetString("restartpuzzleMess");
		failedrestartbutton.hiddenRecursive = true;
		

		// Some languages need a smaller or lower label to fit the button.
		if (Example.GetLanguageEnum() == Example.lang.FRENCH) 
		{
			failedabandonbuttontext.scale = new Vector2(0.55f,0.55f);
			failedrestartbuttontext.scale = new Vector2(0.55f,0.55f);
			failedabandonbuttontext.localPositionY = 70f;
			failedrestartbuttontext.localPositionY = 70f;
		}

		if (Example.GetLanguageEnum() == Example.lang.GERMAN) 
		{
			failedrestartbuttontext.localPositionY = 80f;
		}
		
		if (Example.GetLanguageEnum() == Example.lang.RUSSIAN) 
		{
			failedrestartbuttontext.localPositionY = 80f;
		}
		

		// Four backgrounds with 6, 6, 6 and 3 images, 21 in all, on separate renderers.
		// switchoncorrectbackground shows one at a time by mapping a number 0..20 across them.
		background = new NuiMultiPicture[4];
        float d = 15f;
        string[] imageNames;
        // scene 0
        imageNames = new string[6];
        imageNames[0] = "Main Background.png";
        imageNames[1] = "Background a.png";
        imageNames[2] = "Background b.png";
        imageNames[3] = "Background c.png";
        imageNames[4] = "Background d.png";
        imageNames[5] = "Background e.png";

        background[0] = NuiMultiPicture.Create("background0", Example.comp.backgroundSolidRenderer, new Vector2(0f, 0f), imageNames, d);
		background[0].parent = root;

        // scene 1
        imageNames = new string[6];
        imageNames[0] = "Background f.png";
        imageNames[1] = "Background g.png";
        imageNames[2] = "Background h.png";
        imageNames[3] = "Background i.png";
        imageNames[4] = "Background j.png";
        imageNames[5] = "Background k.png";

        background[1] = NuiMultiPicture.Create("background1", Example.comp.background2SolidRenderer, new Vector2(0f, 0f), imageNames, d);
		background[1].parent = root;
        background[1].hidden = true;

        // scene 2
        imageNames = new string[6];
        imageNames[0] = "Background l.png";
        imageNames[1] = "Background m.png";
        imageNames[2] = "Background n.png";
        imageNames[3] = "Background o.png";
        imageNames[4] = "Background p.png";
        imageNames[5] = "Background q.png";

        background[2] = NuiMultiPicture.Create("background2", Example.comp.background3SolidRenderer, new Vector2(0f, 0f), imageNames, d);
		background[2].parent = root;
        background[2].hidden = true;

        // scene 3
        imageNames = new string[3];
        imageNames[0] = "Background r.png";
        imageNames[1] = "Background s.png";
        imageNames[2] = "Background t.png";

        background[3] = NuiMultiPicture.Create("background3", Example.comp.background4SolidRenderer, new Vector2(0f, 0f), imageNames, d);
		background[3].parent = root;
        background[3].hidden = true;
        // Resets FrontEnd's background placement to zero offset at scale 0.75 and applies it at
        // once.
        FrontEnd.comp.actualxadd = 0;
        FrontEnd.comp.actualyadd = 0;
        FrontEnd.comp.actualscale = 0.75f;
        FrontEnd.comp.TranslateandScaleBackground();
    }
	
    /// <summary>
    /// Builds the game screen: map backdrop, board touch area with its three handlers, pinch
    /// handling, HUD bar, power-up buttons and side buttons. It resets the view to board mode on
    /// the first puzzle PlayerProgress reports.
    /// </summary>
    public void CreateGrid(Camera referenceCamera, NuiRoot root, NuiControlRenderer fontRenderer)
    {
        SetupColourSwatches();
        Example.comp.updateTimeFlag = true;
        validGrids[0] = 0;
        
		oldviewMode = 0f;
		viewMode = 0f;
		viewModeAim = 0f;
		mapzoomMode = 0f;
		mapzoomModeAim = 0f;
		mapzoomModeTimer = 0f;

        gridX = PlayerProgress.firstpuzzleX;
        gridY = PlayerProgress.firstpuzzleY;

        float xadd = 0f;
        float yadd = 400f;
        float depth = 10f;


        // Map icon pitch in world units; the pan limits in onTouchMoved use it to bound the 25 by
        // 16 map.
        float xmini = 41.34f;
        float ymini = xmini;
		
        gridContainer = NuiContainer.Create("gridContainer", new Vector2(0f, 0f));
		gridContainer.parent = root;

        //make the background 
        depth = 200f;

        string[] imagenames = new string[1];
        imagenames[0] = "Map_n.png";

        gridbackground = NuiMultiPicture.Create("gridbackground", Example.comp.lisamosaicBlendRenderer, new Vector2(0f, 0f), imagenames, depth);
        gridbackground.scale = new Vector2(1.12f, 1.12f);
        gridbackground.parent = FrontEnd.comp.puzzleBackgroundContainer;

        depth = 10f;


        // Twice orthographicSize is the view height, and times aspect gives the full view width,
        // used for the touch area. The height is then replaced by a fixed 793.728.
        float gridheightinworldspace = 2 * referenceCamera.orthographicSize;

        float gridtouchwidth = 1 * gridheightinworldspace * referenceCamera.aspect;
		
		xadd = 0f;
        yadd = 104f;
        gridheightinworldspace = 793.728f;
        gridtouch = NuiTouchArea.Create("gridtouch", Example.comp.mainBlendRenderer, new Vector2(xadd, yadd), new Vector2(gridtouchwidth, gridheightinworldspace));
        gridtouch.parent = root;
		gridtouch.hiddenRecursive = true;
		
		GridTouchBaseY = yadd;
		
		
        // Board taps are handled on touch began so a card reacts at once. Map taps wait for touch
        // ended so drags can pan instead.
        gridtouch.onTouchBegan += delegate(NuiTouchArea area, CustomTouch touch)
        {
			
			float oso;
			oso = referenceCamera.orthographicSize;
			float gridwidthinworldspace;
			gridwidthinworldspace = 1 * oso * referenceCamera.aspect;
			Vector2 conversionfactor = new Vector2(gridwidthinworldspace, oso);
			Vector2 touchcoords = Vector2.Scale(touch.position, conversionfactor);
            // Vector2.Scale multiplies x by half the view width (orthographicSize * aspect) and y
            // by orthographicSize, half the view height. Half of GridBoxOffset is then added to y,
            // matching the camera shift in ScrollAroundGrid.
            touchcoords.y += (GridBoxOffset/2); // fudge because it doesn't start perec4

			TimeDoingNothing = 0f;
			
			initialtouchpos = touchcoords;
			touchpos = touchcoords;
			
			modeWhenBegun = viewMode;
			firsttouchtime = Time.time;
			
			if ((!FrontEnd.comp.suppresscardinteractions) && (viewMode == 0))
			{
			
			// is this touching any of those cards? then remove them and slide to the new place.
			touchpos.y -= (GridBoxOffset/2); // fudge - need to deal with this - it doesn't start at grid co-ordinate 0
			// and work through all cards
			int tile1highlightedtemp;
			// -1 means nothing found. The free pick and the blocked pick are tracked apart so a
			// blocked card can be flashed only when no free card was hit.
			tile1highlightedtemp = -1;
			// the topmost touched card that is blocked by another card
			int tile1blockedtemp;
			tile1blockedtemp = -1;
			
			int tile1highlightedbestitemp;
			tile1highlightedbestitemp = -1;
			float topestz;
			topestz = 200f;
			
			// need to work out the coords of the corners of the card
			float ncx;
			// Card 0's half width and half height stand for every card. hypot is the squared
			// half-diagonal, birad the half-diagonal, and angwhenrot the angle of a corner from
			// the vertical axis.
			ncx = FrontEnd.comp.cardsprites[0].size.x/2;
			float ncy;
			ncy = FrontEnd.comp.cardsprites[0].size.y/2;
			float hypot;
			hypot = ((ncx*ncx) + (ncy*ncy));
			float birad;
			birad = Mathf.Sqrt(hypot);
			float angwhenrot;
			angwhenrot = ncx/ncy;
			angwhenrot = Mathf.Atan(angwhenrot);
			int blockeryesorno;
			
			// In cardposindeck the deck occupies the end of the array, so the slot at 104 minus
			// the deck count holds the deck's top card; -1 is used when the deck is empty.
			int topdeckcard = -1;
			if (FrontEnd.comp.numcardsindeck > 0)
			{
				topdeckcard = FrontEnd.comp.cardposindeck[104-FrontEnd.comp.numcardsindeck];
			}
			
			if (holdatstart == 0) // weve been preventing interaction until it brought in the full blocks.
			{

			// Every slot is tested and a later match overwrites an earlier one, so among unblocked
			// hits the highest slot index wins.
			for (int i = 0; i < 104 ; i++) // go from the closest to us ((2)) to the furthest ((0))
			{
				int cardnum = FrontEnd.comp.cardposindeck[i];
				
				// Once the top deck card has been picked, no later slot can replace it. With the deck
				// empty topdeckcard is -1, the same as no pick yet, so nothing is skipped then.
				if ((topdeckcard != -1) && (tile1highlightedtemp == topdeckcard))// is this the top card in the deck?
				{
					// leave it alone - player can't interact with it, they need to shuffle the deck first
				}
				else
				{
				// Only cards still on the board, and the top deck card, can be hit.
				if ((FrontEnd.comp.tilelayoutinfo[i].onoroff == 1) || (cardnum == topdeckcard))
				{
				
				// get alpha from the COM to the TP
				float alpha = touchpos.x - FrontEnd.comp.cardsprites[cardnum].gameObject.transform.localPosition.x;
				// get beta from the TP to the COM	
				float beta = FrontEnd.comp.cardsprites[cardnum].gameObject.transform.localPosition.y - touchpos.y;
				
				// alpha and beta are the touch's offset from the card centre, with y flipped. The
				// squared distance is compared with the squared half-diagonal, a circle test that
				// skips cards too far away before the exact rotated test.
				if ((alpha*alpha + beta*beta) < hypot) // if the TP is within tilewidth/2+tileheight/2 then bother to check the thing
				{
					
				// our theta is:	- (angle in cardsprites[i].localrotation / 360 * 6.2832) from [0,1,0]
				float theta = FrontEnd.comp.cardsprites[cardnum].gameObject.transform.localEulerAngles.z;
				// localEulerAngles.z is in degrees; dividing by 360 and multiplying by 6.2832
				// turns it into radians.
				theta /= 360.0f;
				theta *= 6.2832f;
				
				// we then go round the outside of the 4 sides and see if they are shaded in or not
			
				Vector2[] px = new Vector2[4];
				// Two adjacent corners are placed by rotating the half-diagonal by theta plus and
				// minus the corner angle. The other two are their mirrors through the centre,
				// worked out only when needed.
				px[0].x = -(birad*Mathf.Sin(angwhenrot + theta));
				px[0].y = -(birad*Mathf.Cos(angwhenrot + theta));
				px[1].x = -(birad*Mathf.Sin(-angwhenrot + theta));
				px[1].y = -(birad*Mathf.Cos(-angwhenrot + theta));
				
				
				// Each cross product gives the side of one edge the touch lies on. All four must
				// be negative, so the point is inside only if it is on the same side of every
				// edge; the nesting stops at the first edge that fails.
				float edgecross = (px[0].x-alpha)*(px[0].y-px[1].y)-(px[0].y-beta)*(px[0].x-px[1].x); // this is the line, then this is the point. then point to tail. then tail to head.
				if (edgecross < 0)
				{
				px[2].x = -px[0].x;
				px[2].y = -px[0].y;
				edgecross = (px[1].x-alpha)*(px[1].y-px[2].y)-(px[1].y-beta)*(px[1].x-px[2].x);
				if (edgecross < 0)
				{
				px[3].x = -px[1].x;
				px[3].y = -px[1].y;
				edgecross = (px[2].x-alpha)*(px[2].y-px[3].y)-(px[2].y-beta)*(px[2].x-px[3].x);
				if (edgecross < 0)
				{
				edgecross =	(px[3].x-alpha)*(px[3].y-px[0].y)-(px[3].y-beta)*(px[3].x-px[0].x);
				if (edgecross < 0)
				{
				
				// a possible point - if no card above is blocking it then it can be picked.
				// otherwise remember the blocked card with the lowest z so we can show it as an error
				blockeryesorno = -1;
				// Each card has four entries in cardblockdata, with -1 for an empty entry. A
				// listed blocker counts only while its slot is still on the board.
				for (int j = 0; j < 4; j++)
				{
				if (FrontEnd.comp.cardblockdata[cardnum*4+j] != -1)
				{
				if (FrontEnd.comp.tilelayoutinfo[FrontEnd.comp.cardblockdata[cardnum*4+j]].onoroff == 1)
				{
				blockeryesorno = FrontEnd.comp.cardblockdata[cardnum*4+j];
				}
				}
				}

				if (blockeryesorno == -1) // there's no blockers, so this is a definite
				{
					tile1highlightedtemp = cardnum;
					tile1highlightedbestitemp = i;
				}
				else
				{
						// For blocked hits, the card with the lowest board z is kept, starting
						// from z 200.
						if (FrontEnd.comp.cardboardpos[cardnum].z < topestz)
						{
						tile1blockedtemp = cardnum;
						topestz = FrontEnd.comp.cardboardpos[cardnum].z;
						}						
				}
	
				}}}}
					
				}}}
				
			}
			}
	
			
			// A blocked card is flashed red only when no free card was under the touch.
			if ((tile1blockedtemp != -1) && (tile1highlightedtemp == -1))
			{
				ShowCardError(tile1blockedtemp);
			}
			
			// The deck card cannot be picked when no deck card is visible.
			if ((FrontEnd.comp.numcardsvisibleindeck == 0) && (tile1highlightedtemp == topdeckcard))
			{
				tile1highlightedtemp = -1;
			}
			
			// otherwise there's no valid choice and we do nothing
			if (Popup.comp.doingPopup)
			{
				// While a free-move or joker confirmation is open, the deck card is ignored so the
				// power-up applies to a board card.
				if ((Popup.comp.popupID == Popup.popupid.CONFIRM_FREEMOVE))
				{
					if (tile1highlightedtemp == topdeckcard) tile1highlightedtemp = -1;
				}
				if ((Popup.comp.popupID == Popup.popupid.CONFIRM_JOKER))
				{
					if (tile1highlightedtemp == topdeckcard) tile1highlightedtemp = -1;				
				}
			}

			
			if (tile1highlightedtemp != -1)
			{
				Sfx.instance.Play("selectletter");
				
				// normal allowed pick from the deck
				if (tile1highlightedtemp == topdeckcard) 
				{
					Sfx.instance.Play("whoosh");
					
					// The discard top is read after ManageDeckOrder but before the deck card
					// moves. It uses the same test SeeIfThisCardCanBeRemoved uses for the top
					// discard card, and ShakeWrongCards receives it.
					FrontEnd.comp.ManageDeckOrder();
					
					// shake impossible cards
					int cardatbottomofdiscardpile;
					cardatbottomofdiscardpile = -1;
					for (int k = 0; k < 104; k++)
					{
						if (FrontEnd.comp.cardplaceindiscardpile[k] == FrontEnd.comp.numcardsindiscardpile)
						{
							cardatbottomofdiscardpile = k;
						}
					}	
					// The new discard goes through SetupDeckCardToDiscardPile first, so
					// DealWithAwardingAHelperCard can use the next slot, besti+1.
					FrontEnd.comp.SetupDeckCardToDiscardPile(tile1highlightedbestitemp,true);
					DealWithAwardingAHelperCard(tile1highlightedbestitemp);
					
					FrontEnd.comp.ShakeWrongCards(cardatbottomofdiscardpile);
				
				}
				else
				{
				
				// A new card is adopted only when nothing is selected. The removal check then
				// either removes it or flashes it and clears the selection, so no selection
				// outlives the tap.
				if ((tile1highlightedtemp != tile1highlighted) && (tile1highlighted == -1))
				{
					tile1highlighted = tile1highlightedtemp;
					tile1highlightedbesti = tile1highlightedbestitemp;
				}
				
				if (SeeIfThisCardCanBeRemoved(true) == false)
				{
					if (tile1highlighted != -1)
					{
						// wrong pair
						ShowCardError(tile1highlighted);
						tile1highlighted = -1;	
					}
				}
					
				}
			
			}
			
            }        
			
			// In map view, pressing inside the title box play or close area tints that button; the
			// action itself waits for touch ended.
			if ((viewMode == 1)&&(Titles.comp.titleboxContainer.hidden == false))
			{
				if (SeeIfTitleBoxPlayPressed(touchpos.x,touchpos.y))
				{
					Titles.comp.titleboxtickButton.upColour = Color.green;
				}
				if (SeeIfTitleBoxXPressed(touchpos.x,touchpos.y))
				{
					Titles.comp.titleboxxButton.upColour = Color.grey;				
				}
				
			}
			
		};

		// Pans the zoomed map by the finger's movement, but only for touches that began on the
		// map.
		gridtouch.onTouchMoved += delegate(NuiTouchArea area, CustomTouch touch)
		{
			float oso;
			oso = referenceCamera.orthographicSize;
			float gridwidthinworldspace;
			gridwidthinworldspace = 1 * oso * referenceCamera.aspect;
			Vector2 conversionfactor = new Vector2(gridwidthinworldspace, oso);
			Vector2 touchcoords = Vector2.Scale(touch.position, conversionfactor);
            touchcoords.y += (GridBoxOffset/2); // fudge because it doesn't start perec4
			
			
			if ((viewMode == 1)&&(modeWhenBegun == 1))
			{
				// While the title box is up, moves over the half of the screen it covers (y below
				// 268, on the box's side) do not pan.
				bool turntoallow = true;
				if (Titles.comp.titleboxContainer.hidden == false)
				{
					if (touchpos.y < 268)
					{
						if (Titles.comp.titleboxContainer.localPositionX < 0)
						{
							if (touchpos.x < 0) turntoallow = false;
						}
						else
						{
							if (touchpos.x > 0) turntoallow = false;
						}
					} 

					
					if (SeeIfTitleBoxPlayPressed(touchpos.x,touchpos.y) == false)
					{
						Titles.comp.titleboxtickButton.upColour = Color.white;
					}
					if (SeeIfTitleBoxXPressed(touchpos.x,touchpos.y) == false)
					{
						Titles.comp.titleboxxButton.upColour = Color.white;				
					}
					
				}
			
			// move the map around
			if ((turntoallow)&&(!Tutorials.comp.doingTutorial)&&(mapzoomMode == 1))
			{
				float addxpixels = (touchcoords.x - touchpos.x);
				float addypixels = (touchcoords.y - touchpos.y);
				
				mapzoomModeXoffsetAim += addxpixels;
				mapzoomModeYoffsetAim += addypixels;
				// The target offsets are kept within the map: x between -(41.34 * 25 * 1.5), about
				// -1550, and 40, and y between -20 and 41.34 * 16 * 1.5, about 992.
				if (mapzoomModeXoffsetAim > 40)
				{
					mapzoomModeXoffsetAim = 40;
				}
				if (mapzoomModeYoffsetAim < -20)
				{
					mapzoomModeYoffsetAim = -20;
				}
				
				
				// limit
				if (mapzoomModeXoffsetAim < -(xmini*25)*(1.5f))
				{
					mapzoomModeXoffsetAim = -(xmini*25)*(1.5f);
				}
				if (mapzoomModeYoffsetAim > ((ymini*16)*(1.5f)))
				{
					mapzoomModeYoffsetAim = ((ymini*16)*(1.5f));
				}
				// touchpos only moves forward when a pan is applied, so each pan step is measured
				// from the last applied position. Panning also holds the zoom for 5 more seconds.
				touchpos = touchcoords;
				mapzoomModeTimer = 5f;
				
			}
				
			}
		
		
		};
		// Map tap handling: title box buttons, then a tap without drag selects the puzzle icon
		// under the finger.
		gridtouch.onTouchEnded += delegate(NuiTouchArea area, CustomTouch touch)
		{
			float oso;
			oso = referenceCamera.orthographicSize;
			float gridwidthinworldspace;
			gridwidthinworldspace = 1 * oso * referenceCamera.aspect;
			Vector2 conversionfactor = new Vector2(gridwidthinworldspace, oso);
			Vector2 touchcoords = Vector2.Scale(touch.position, conversionfactor);
            touchcoords.y += (GridBoxOffset/2); // fudge because it doesn't start perec4
			touchpos = touchcoords;
			
			if (viewMode == 0) return;
			
			
			bool turntoallow = true;

			// Taps within 0.25 s after the title box was dismissed are ignored, so the tap that
			// closed the box does not select a puzzle.
			float sincedismissed;
			sincedismissed = Time.time - Titles.comp.titleboxdismissedtime;
			if ((sincedismissed >= 0) && (sincedismissed < 0.25f))
			{
				turntoallow = false; 
			}

			// With the box up, taps in its lower part (y below 380, more than 60 units onto its
			// side) do not select. Its play and close buttons are handled here.
			if (Titles.comp.titleboxContainer.hidden == false)
			{
				
				if (touchpos.y < 380 )
				{
					if (Titles.comp.titleboxContainer.localPositionX < 0)
					{
						if (touchpos.x < (5*12)) turntoallow = false;
					}
					else
					{
						if (touchpos.x > (-5*12)) turntoallow = false;
					}
				}
				
				if (SeeIfTitleBoxPlayPressed(touchpos.x,touchpos.y))
				{
					Titles.comp.TitleBoxPlayButtonPressed();
					Titles.comp.titleboxtickButton.upColour = Color.white;
				}
				if (SeeIfTitleBoxXPressed(touchpos.x,touchpos.y))
				{
					Titles.comp.TitleBoxXButtonPressed();
					Titles.comp.titleboxxButton.upColour = Color.white;
					Info.comp.rulesText.text = Supersonic.TextHandler.GetString("MJtutorialtext6Mess");
					Info.comp.rulesText.scale = new Vector2(0.55f,0.55f);
					if (Example.GetLanguageEnum() == Example.lang.FRENCH) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");
					if (Example.GetLanguageEnum() == Example.lang.GERMAN) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");
					if (Example.GetLanguageEnum() == Example.lang.ITALIAN) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");
					if (Example.GetLanguageEnum() == Example.lang.SPANISH) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");
					if (Example.GetLanguageEnum() == Example.lang.PORTUGUESE) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");
                    if (Example.GetLanguageEnum() == Example.lang.RUSSIAN) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");
				}
			}

			if ((turntoallow)&&(!Tutorials.comp.doingTutorial)&&(viewMode == 1)&&(modeWhenBegun == 1))
			{
				float diffx;
				float diffy;
				diffx = (touchpos.x-initialtouchpos.x);
				diffy = (touchpos.y-initialtouchpos.y);
				// A tap moved less than 20 units on each axis from where it began.
				if ((diffx < 20) && (diffx > -20) && (diffy < 20) && (diffy > -20))
				{
					Sfx.instance.Play("selectletter");
					
					// not moved at all - select the nearest grid puzzle
					
					oso = referenceCamera.orthographicSize;
					// On screens taller than 2:3 (real aspect below 0.6666) the y scale is
					// stretched by aspect over real aspect. Both axes are then divided by 1.2 to
					// match icon space.
					gridwidthinworldspace = 1 * oso * referenceCamera.aspect;
					if (Example.comp.realAspectRatio < 0.6666f)
					{
						oso = oso * referenceCamera.aspect/Example.comp.realAspectRatio;
					}					
					
					conversionfactor = new Vector2(gridwidthinworldspace, oso);
					
					int nextpuzzlex = -1;
					int nextpuzzley = -1;
					
					touchcoords = Vector2.Scale(touch.position, conversionfactor);
					touchcoords.y += (GridBoxOffset/2); // fudge because it doesn't start perec4
					touchcoords.x /= 1.2f;
					touchcoords.y /= 1.2f;
					
					// The column comes from the x extents of the first row's 25 icons, and the row
					// from the y extents of the first column (every 25th icon). A miss on either
					// leaves -1 and nothing happens.
					for (int i = 0; i < 25; i++)
					{
						float wid = FrontEnd.comp.puzzleMapIconSprites[i].size.x/2*FrontEnd.comp.puzzleMapIconSprites[i].transform.localScale.x;
						if (touchcoords.x > (FrontEnd.comp.puzzleMapIconSprites[i].transform.localPosition.x-wid))
						{
							if (touchcoords.x <= (FrontEnd.comp.puzzleMapIconSprites[i].transform.localPosition.x+wid))
							{
								nextpuzzlex = i;
							}
						}
					}
					for (int i = 0; i < 16; i++)
					{
						float wid = FrontEnd.comp.puzzleMapIconSprites[i*25].size.y/2*FrontEnd.comp.puzzleMapIconSprites[i*25].transform.localScale.y;
						if (touchcoords.y < (FrontEnd.comp.puzzleMapIconSprites[i*25].transform.localPosition.y+wid))
						{
							if (touchcoords.y >= (FrontEnd.comp.puzzleMapIconSprites[i*25].transform.localPosition.y-wid))
							{
								nextpuzzley = i;
							}
						}
					}
					
					
					if (nextpuzzlex != -1) if (nextpuzzley != -1)
					{
						bool differentpuzzle = false;
						if (nextpuzzlex != gridX) differentpuzzle = true;
						if (nextpuzzley != gridY) differentpuzzle = true;
						// Before the first puzzle is beaten, any tap selects that puzzle and marks
						// the map as zoomed. With differentpuzzle false and zoom at 1, the title
						// box block below is skipped.
						if (!PlayerProgress.HasPlayerBeatenFirstPuzzle())
						{
							nextpuzzlex = PlayerProgress.firstpuzzleX;
							nextpuzzley = PlayerProgress.firstpuzzleY;
							differentpuzzle = false;
							mapzoomMode = 1f;
						}
						
						gridX = nextpuzzlex;
						gridY = nextpuzzley;
						// A tap on the selected puzzle while zoomed does nothing more. Otherwise
						// the map zooms in for 2 seconds and the title box opens.
						if ((differentpuzzle) || (mapzoomMode != 1))
						{

						mapzoomModeAim = 1f;
						mapzoomModeTimer = 2f;
						updateValidGrids();
						SetMapModeIconTextures();
						Titles.comp.updateGridTitles();
						
						int gridnum;
						gridnum = Grid.comp.validGrids[0];
						int costint;
						costint = TextDataCreator.comp.getTokenCost(gridnum);
						// The box opens 220 units to the side away from the touch. Locked puzzles
						// show heading 0 with the token cost. Status 2 shows heading 2 with the
						// timed challenge cost, marked as coins when above 50. Status 0 gives
						// heading 0 at no cost, and any other status gives heading 3 at no cost.
						Tutorials.lessonTimer[(int)Tutorials.tutorialid.MAP_SELECT_SOMETHING] = -30f;
						float xsee;
						xsee = 220f;
						float ymod;
						ymod = 0f;
						if (touchpos.x > 0)
						{
							xsee = -xsee;
						}
						bool costincoins = false;
						int headingtype = 0;
						
						bool lockedandcall;
						lockedandcall = PlayerProgress.IsThisPuzzleLocked(Grid.comp.validGrids[0]);
						if (lockedandcall)
						{
						}
						else
						{
						if (PlayerProgress.GetStatusOfThisPuzzle(Grid.comp.validGrids[0]) == 2)
						{
							headingtype = 2;
							costint = PlayerProgress.getcostpertimedchallenge();
							if (costint > 50) costincoins = true;
						}
						else
						{
						if (PlayerProgress.GetStatusOfThisPuzzle(Grid.comp.validGrids[0]) == 0)
						{
							headingtype = 0;
							costint = 0;
						}
						else
						{
							headingtype = 3;
							costint = 0;						
						}
						}
						
						Titles.comp.SwitchOnTitleBox(headingtype,costint,costincoins,xsee,ymod);
						}
						
						}
					}
				}
			
			}

		};

		

		
		FrontEnd.comp.puzzleBackgroundContainer.hiddenRecursive = true;
		Color col;
		col.r = 1;
		col.g = 1;
		col.b = 1;
		col.a = 1;
		
		
		// buttons for next/prev level
		navButtonsContainer = NuiContainer.Create ("navButtonsContainer", new Vector2(0,0));
		navButtonsContainer.parent = root;
		
		// A pinch on the map zooms straight out; it does nothing on the board.
		Touch_gestures.comp.Pinched += (obj) =>
		{
			if (viewModeAim == 0) return;
			
			if (mapzoomMode == 1)
			{
				mapzoomModeTimer = 0f;
				mapzoomModeAim = 0f;
			}				
		};
		

		
		navButtonsContainer.hiddenRecursive = true;

		depth = 11f;

		logo = NuiButton.Create("wbstlogo", Example.comp.popupTrophyRenderer, new Vector2(0,750), "Logo_A.png", "Logo_A.png", "Logo_A.png", depth);
		logo.scale = new Vector2(1.25f,1.25f);
		logo.parent = root;
		
		logo.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
		};
		
		googleSignIn = NuiButton.Create("googlesignin", Example.comp.mainBlendRenderer, new Vector2(260, 350), "Icon_Android_A.png", "Icon_Android_A.png", "Icon_Android_A.png", depth);
		googleSignIn.parent = root;
		
		googleSignIn.onTouchEnded += delegate(NuiButton btn, CustomTouch touch)

        {
			// While the more-games overlay is visible, these service buttons ignore taps.
			if (Common.MoreGames.IsVisible()) return;
			Prime31.PlayGameServices.authenticate();
		};
		
		
		googleAchievements = NuiButton.Create("googleachievements", Example.comp.mainBlendRenderer, new Vector2(220, 370), "Icon_AndroidController_An.png", "Icon_AndroidController_An.png", "Icon_AndroidController_An.png", depth);
		googleAchievements.parent = root;
		
		googleAchievements.onTouchEnded += delegate(NuiButton btn, CustomTouch touch)
		{
			if (Common.MoreGames.IsVisible()) return;
	   		Prime31.PlayGameServices.showAchievements();
		};

		
		
		Color moregamescol;
		moregamescol = new Color();
		moregamescol.r = 11/255.0f;
		moregamescol.g = 196/255.0f;
		moregamescol.b = 116/255.0f;
		moregamescol.a = 1;
		likethistrythese = NuiText.Create ("likethistrythese", Example.comp.popupFontRenderer, new Vector2(-480 + 60, 0), Supersonic.TextHandler.GetString ("moregamesMess"), 0.55f, moregamescol, 0);
		likethistrythese.parent = root;

		
		likethisbutton = NuiButton.Create("likethistrythesebutton", Example.comp.popupBlendRenderer, new Vector2(0, 50), "Button_MoreGames.png", "Button_MoreGames.png", depth);
		likethisbutton.parent = likethistrythese;
		likethisbutton.scale = new Vector2(1.0f,1.0f);
		
		likethisbutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_MORE_GAMES_CLICKED);
			Common.MoreGames.Show();
		};
		
		
		// The promo buttons sit at y -1920, far below the other widgets placed here. Each logs an
		// analytics event and opens a store link chosen by the build flag.
		PromoWBWS = NuiButton.Create("PromoWBWS", Example.comp.popupTrophyRenderer, new Vector2(-560, -1920), "Button_PlayWordSearch_An.png", "Button_PlayWordSearch_Ap.png", depth);
		PromoWBWS.parent = root;
		
		PromoWBWS.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_WORDSEARCH_CLICKED);
			if (AndroidUtils.isAmazonBuild)
			{
				Application.OpenURL("amzn://apps/android?p=com.valterix.wbws_amazon");
			}
			else
			{
				Application.OpenURL("market://details?id=com.valterix.wbws");
			}
			
		};
		PromoWBCW = NuiButton.Create("PromoWBCW", Example.comp.popupTrophyRenderer, new Vector2(-420, -1920), "Button_PlayCrossword_An.png", "Button_PlayCrossword_Ap.png", depth);
		PromoWBCW.parent = root;
		
		PromoWBCW.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_CROSSWORD_CLICKED);
			if (AndroidUtils.isAmazonBuild)
			{
				Application.OpenURL("amzn://apps/android?p=com.valterix.wbcw_amazon");
			}
			else
			{
				Application.OpenURL("market://details?id=com.valterix.wbcw");
			}
		};
		PromoWBSD = NuiButton.Create("PromoWBSD", Example.comp.popupTrophyRenderer, new Vector2(-280, -1920), "Button_PlaySudoku_An.png", "Button_PlaySudoku_Ap.png", depth);
		PromoWBSD.parent = root;
		
		PromoWBSD.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_SUDOKU_CLICKED);
			if (AndroidUtils.isAmazonBuild)
			{
				Application.OpenURL("amzn://apps/android?p=com.valterix.wbsd_amazon");
			}
			else
			{
				Application.OpenURL("market://details?id=com.valterix.wbsd");
			}
		};
		PromoWBJS = NuiButton.Create("PromoWBJS", Example.comp.popupTrophyRenderer, new Vector2(-490, -1920), "Button_PlayJigsaw_An.png", "Button_PlayJigsaw_Ap.png", depth);
		PromoWBJS.parent = root;
		
		PromoWBJS.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_JIGSAW_CLICKED);
			if (AndroidUtils.isAmazonBuild)
			{
				Application.OpenURL("amzn://apps/android?p=com.valterix.wbjs_amazon");
			}
			else
			{
				Application.OpenURL("market://details?id=com.valterix.wbjs");
			}
		};
		PromoWBPC = NuiButton.Create("PromoWBPC", Example.comp.popupTrophyRenderer, new Vector2(-350, -1920), "Button_PlayPictureCross_An.png", "Button_PlayPictureCross_Ap.png", depth);
		PromoWBPC.parent = root;
		
		PromoWBPC.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_PICTURECROSS_CLICKED);
			if (AndroidUtils.isAmazonBuild)
			{
				Application.OpenURL("amzn://apps/android?p=com.valterix.wbpc_amazon");
			}
			else
			{
				Application.OpenURL("market://details?id=com.valterix.wbpc");
			}
		};
		PromoWBMJ = NuiButton.Create("PromoWBMJ", Example.comp.popupTrophyRenderer, new Vector2(-490, -1920), "Button_PlayMahjong_An.png", "Button_PlayMahjong_Ap.png", depth);
		PromoWBMJ.parent = root;
		
		PromoWBMJ.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_MAHJONG_CLICKED);
			if (AndroidUtils.isAmazonBuild)
			{
				Application.OpenURL("amzn://apps/android?p=com.valterix.wbpc_amazon");
			}
			else
			{
				Application.OpenURL("market://details?id=com.valterix.wbpc");
			}
		};
		PromoOCCW = NuiButton.Create("PromoOCCW", Example.comp.popupTrophyRenderer, new Vector2(-350, -1920), "Button_PlayOneClueCrossword_An.png", "Button_PlayOneClueCrossword_Ap.png", depth);
		PromoOCCW.parent = root;
		
		PromoOCCW.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_OCCW_CLICKED);
			if (AndroidUtils.isAmazonBuild)
			{
				Application.OpenURL("amzn://apps/android?p=com.valterix.wbpc_amazon");
			}
			else
			{
				Application.OpenURL("market://details?id=com.valterix.wbpc");
			}
		};

		
		
		PromoWBWS.scale = new Vector2(1.25f,1.25f);
		PromoWBSD.scale = new Vector2(1.25f,1.25f);
		PromoWBCW.scale = new Vector2(1.25f,1.25f);
		PromoWBJS.scale = new Vector2(1.25f,1.25f);
		PromoWBPC.scale = new Vector2(1.25f,1.25f);
		PromoWBMJ.scale = new Vector2(1.25f,1.25f);
		PromoOCCW.scale = new Vector2(1.25f,1.25f);

		Color grey;
		grey = Color.gray;
		grey.b = 1;

		like = NuiText.Create ("likeus", Example.comp.popupFontRenderer, new Vector2(64, 56), Supersonic.TextHandler.GetString("likeusMess"), 0.475f, Color.white, 0);
		if (Example.GetLanguageEnum() == Example.lang.RUSSIAN) like.scale = new Vector2(0.4f,0.4f);
		NuiPicture fbtoken;
		fbtoken = NuiPicture.Create("fbtoken", Example.comp.popupBlendRenderer, new Vector2(80, -12), "Hud_Tokens_An.png", depth);
		fbtoken.scale = new Vector2(0.75f,0.75f);
		fbplus = NuiText.Create ("fbplus", Example.comp.popupFontRenderer, new Vector2(25, 14), "+5", 0.5f, Color.white, 0);
		
		logoFacebook = NuiButton.Create("fblogo", Example.comp.mainBlendRenderer, new Vector2(240, -1920), "Button_Facebook_An.png", "Button_Facebook_An.png", depth);
		logoFacebook.downColour = grey;
		logoFacebook.parent = root;
		
		logoFacebook.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			if (Common.MoreGames.IsVisible()) return;
			string text;
			text = Supersonic.TextHandler.GetString("facebookfollowURLMess");
			Application.OpenURL(text);
			// The follow action is stored, the button hidden, and 5 tokens added, matching the
			// "+5" label on the button.
			PlayerProgress.Setlikedonfacebook(1);
			logoFacebook.hiddenRecursive = true;
			PlayerProgress.SetTokens(PlayerProgress.GetTokens()+5);
			Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_FACEBOOK_LIKE);
		};
		
		
		like.parent = logoFacebook;
		fbtoken.parent = logoFacebook;
		fbplus.parent = logoFacebook;
		
		follow = NuiText.Create ("followus", Example.comp.popupFontRenderer, new Vector2(64, 56), Supersonic.TextHandler.GetString("followusMess"), 0.45f, Color.white, 0);
		NuiPicture twtoken;
		twtoken = NuiPicture.Create("fbtoken", Example.comp.popupBlendRenderer, new Vector2(80, -12), "Hud_Tokens_An.png", depth);
		twtoken.scale = new Vector2(0.75f,0.75f);
		twplus = NuiText.Create ("fbplus", Example.comp.popupFontRenderer, new Vector2(25, 14), "+5", 0.5f, Color.white, 0);
		
		logoTwitter = NuiButton.Create("twitterlogo", Example.comp.mainBlendRenderer, new Vector2(240, -1920), "Button_Twitter_An.png", "Button_Twitter_An.png", depth);
		logoTwitter.downColour = grey;
		logoTwitter.parent = root;
		
		logoTwitter.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			if (Common.MoreGames.IsVisible()) return;
			string followurl;
			followurl = Supersonic.TextHandler.GetString("followtwitterMess");
			Application.OpenURL(followurl);
			PlayerProgress.Setfollowedontwitter(1);
			logoTwitter.hiddenRecursive = true;
			PlayerProgress.SetTokens(PlayerProgress.GetTokens()+5);
			Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_TWITTER_FOLLOW);
		};
		
		
		follow.parent = logoTwitter;
		twtoken.parent = logoTwitter;
		twplus.parent = logoTwitter;
		
		// With orthosizescalefactor above 1, the offset is -180 * (1 - factor), for example 36 at
		// 1.2. Otherwise it is -100 * (1 - real aspect / camera aspect) - 18. Both then get +20,
		// so equal aspects give 2.
		if (Example.comp.orthosizescalefactor > 1.00001f)
		{
			HUDBoxOffset = -(320 - 140) * (1-Example.comp.orthosizescalefactor);
		}
		else
		{
			HUDBoxOffset = -(320 - 220) * (1-Example.comp.realAspectRatio/Example.comp.referenceCamera.aspect);	
			HUDBoxOffset -= 18f;
		}
		HUDBoxOffset += 20f;		
		
		// top milestone bar			
		bool fatorthin;
		fatorthin = FrontEnd.comp.FatorThinIpadoriPhone();
		float hudscaler;
		hudscaler = 1.5f;
		if (fatorthin) hudscaler = 1.333f;
		
		
		// HudBar image 0 is the map bar and image 1 the game bar; SetMapMode and SetPuzzleMode
		// switch between them.
		string[] imagenames2 = new string[2];
		imagenames2[0] = "HUD_Map_n.png";
		imagenames2[1] = "HUD_Game_n.png";
		HudBar = NuiMultiPicture.Create("HudBar", Example.comp.mainBlendRenderer, new Vector2(0, 420), imagenames2, depth);
		HudBar.parent = root;
		HudBar.scale = new Vector2(hudscaler,hudscaler);
		
		// The green bar is a plain spacer sprite that ControlHudProgressBar stretches each frame.
		// Its y offset uses the same 1.125 or 1 factor.
		HudProgress = NuiPicture.Create("HudProgress", Example.comp.mainSolidRenderer, new Vector2(0, -(31*hudscaler/1.333f)), "Hud_BarSpacer_n.png", depth-1);
		HudProgress.scale = new Vector2(1f,1.25f*1.02f);
		HudProgress.colour = Color.green;
		HudProgress.parent = HudBar;
		HudProgressSpacers = new NuiPicture[20];
		for (int i = 0; i < 20; i++)
		{
		
		HudProgressSpacers[i] = NuiPicture.Create("HudProgressSpacers"+1, Example.comp.mainBlendRenderer, new Vector2(0, -(31*hudscaler/1.333f)), "Hud_BarSpacer_n.png", depth-2);
		HudProgressSpacers[i].scale = new Vector2(1f,1.25f*1.02f);
		HudProgressSpacers[i].parent = HudBar;
		}
		HudTick = NuiPicture.Create("HudTick", Example.comp.mainBlendRenderer, new Vector2(250*hudscaler/1.333f, -(30*hudscaler/1.333f)), "Tick.png", depth-3);
		HudTick.parent = HudBar;
		ScoreTick = NuiPicture.Create("ScoreTick", Example.comp.mainBlendRenderer, new Vector2(504*hudscaler/1.333f, -(16*hudscaler/1.333f)), "Tick.png", depth-1);
		ScoreTick.scale = new Vector2(0.375f,0.375f);
		ScoreTick.parent = HudBar;
		

		depth = 0;


		

		// The left marks are mirrored with an x scale of -1, so one image set serves both sides.
		rightcardscloud1 = NuiPicture.Create("rightcardscloud1", Example.comp.powerupCardsRenderer, new Vector2(340,-400), "PaintMark_A1_n.png", 11f);
		rightcardscloud1.parent = root;
		rightcardscloud2 = NuiPicture.Create("rightcardscloud2", Example.comp.powerupCardsRenderer, new Vector2(300,-400), "PaintMark_A2_n.png", 11f);
		rightcardscloud2.parent = root;
		rightcardscloud3 = NuiPicture.Create("rightcardscloud3", Example.comp.powerupCardsRenderer, new Vector2(370,-400), "PaintMark_A3_n.png", 11f);
		rightcardscloud3.parent = root;

		leftcardscloud1 = NuiPicture.Create("leftcardscloud1", Example.comp.powerupCardsRenderer, new Vector2(-340,-400), "PaintMark_A1_n.png", 11f);
		leftcardscloud1.scale = new Vector2(-1,1);
		leftcardscloud1.parent = root;
		leftcardscloud2 = NuiPicture.Create("leftcardscloud2", Example.comp.powerupCardsRenderer, new Vector2(-300,-400), "PaintMark_A2_n.png", 11f);
		leftcardscloud2.scale = new Vector2(-1,1);
		leftcardscloud2.parent = root;
		leftcardscloud3 = NuiPicture.Create("leftcardscloud3", Example.comp.powerupCardsRenderer, new Vector2(-370,-400), "PaintMark_A3_n.png", 11f);
		leftcardscloud3.scale = new Vector2(-1,1);
		leftcardscloud3.parent = root;


		// powerup buttons
		imagenames = new string[2];
		imagenames[0] = "PowerUpInfo_n.png";
		imagenames[1] = "PowerUpInfo_l.png";
		// Each power-up tap is ignored while card interactions are suppressed. With none of that
		// card owned it opens the offer popup, otherwise the confirm popup. Joker and changer
		// start a 0.25 s shake of face-up cards, and free move a 1 s one.
		eviljokerbutton = NuiButton.Create("eviljokerbutton", Example.comp.powerupCardsRenderer, new Vector2(-370,-400), "Powerups_EvilJoker_n.png", "Powerups_EvilJoker_n.png", "Powerups_EvilJoker_l.png", 10f);
		eviljokerbutton.parent = root;
		eviljokerbutton.downColour = Color.gray;
		eviljokerbutton.scale = new Vector2(0.7f,0.7f);
		eviljokerbutton.localRotation = 4;
		
		eviljokerbutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			if (!FrontEnd.comp.suppresscardinteractions)
			{
				Sfx.instance.Play("select");
				
				// if we dont have any cards, go to a deal powerups popup
				if (PlayerProgress.Getnumeviljokercards() == 0)
				{
					Popup.comp.QueueAPopup (Popup.popupid.EVILJOKER);
				}
				else
				{
					Popup.comp.QueueAPopup (Popup.popupid.CONFIRM_EVILJOKER);
				}
			}
		};
		
		jokerbutton = NuiButton.Create("jokerbutton", Example.comp.powerupCardsRenderer, new Vector2(-230,-400), "Powerups_Joker_n.png", "Powerups_Joker_n.png", "Powerups_Joker_l.png", 10f);
		jokerbutton.parent = root;
		jokerbutton.downColour = Color.gray;
		jokerbutton.scale = new Vector2(0.7f,0.7f);
		jokerbutton.localRotation = 4;
		
		jokerbutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			if (!FrontEnd.comp.suppresscardinteractions)
			{
				Sfx.instance.Play("select");
				
				// if we dont have any cards, go to a deal powerups popup
				if (PlayerProgress.Getnumjokercards() == 0)
				{
					Popup.comp.QueueAPopup (Popup.popupid.JOKER);
				}
				else
				{
					FrontEnd.comp.shakeallfaceuptimer = 0.25f;
					Popup.comp.QueueAPopup (Popup.popupid.CONFIRM_JOKER);
				}
				
			}
		};
		

		changerbutton = NuiButton.Create("changerbutton", Example.comp.powerupCardsRenderer, new Vector2(-510,-400), "Powerups_Changer_n.png", "Powerups_Changer_n.png", "Powerups_Changer_l.png", 10f);
		changerbutton.parent = root;
		changerbutton.downColour = Color.gray;
		changerbutton.scale = new Vector2(0.7f,0.7f);
		changerbutton.localRotation = 4;

		changerbutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{			
			if (!FrontEnd.comp.suppresscardinteractions)
			{
				Sfx.instance.Play("select");
				
				// if we dont have any cards, go to a deal powerups popup
				if (PlayerProgress.Getnumchangercards() == 0)
				{
					Popup.comp.QueueAPopup (Popup.popupid.SUITCHANGER);
				}
				else
				{
					FrontEnd.comp.shakeallfaceuptimer = 0.25f;
					Popup.comp.QueueAPopup (Popup.popupid.CONFIRM_SUITCHANGER);
				}
			}
		};
		
		// Each button gets an info badge as a child, using the two badge images, with a "+" label
		// that UpdatePowerupCardInfo rewrites each frame.
		changerbuttoninfo = NuiMultiPicture.Create("changerbuttoninfo", Example.comp.popupBlendRenderer, new Vector2(40,-64), imagenames, 9f);
		changerbuttoninfo.parent = changerbutton;
		changerbuttoninfotext = NuiText.Create ("changerbuttoninfotext", Example.comp.popupFontRenderer, new Vector2(0, 36), "+", 0.7f, Color.white, 8f);
		changerbuttoninfotext.parent = changerbuttoninfo;
		

		freecardbutton = NuiButton.Create("freecardbutton", Example.comp.powerupCardsRenderer, new Vector2(230,-400), "Powerups_FreeMove_n.png", "Powerups_FreeMove_n.png", "Powerups_FreeMove_l.png", 10f);
		freecardbutton.parent = root;
		freecardbutton.downColour = Color.gray;
		freecardbutton.scale = new Vector2(0.7f,0.7f);
		freecardbutton.localRotation = -4;

		freecardbutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{			
			if (!FrontEnd.comp.suppresscardinteractions)
			{
				Sfx.instance.Play("select");
				
				// if we dont have any cards, go to a deal powerups popup
				if (PlayerProgress.Getnumfreemovecards() == 0)
				{
					Popup.comp.QueueAPopup (Popup.popupid.FREEMOVE);
				}
				else
				{
					FrontEnd.comp.shakeallfaceuptimer = 1f;
					Popup.comp.QueueAPopup (Popup.popupid.CONFIRM_FREEMOVE);
				}
			
			}
		};
		
		freecardbuttoninfo = NuiMultiPicture.Create("freecardbuttoninfo", Example.comp.popupBlendRenderer, new Vector2(40,-64), imagenames, 9f);
		freecardbuttoninfo.parent = freecardbutton;
		freecardbuttoninfotext = NuiText.Create ("freecardbuttoninfotext", Example.comp.popupFontRenderer, new Vector2(0, 36), "+", 0.7f, Color.white, 8f);
		freecardbuttoninfotext.parent = freecardbuttoninfo;

		shufflebutton = NuiButton.Create("shufflebutton", Example.comp.powerupCardsRenderer, new Vector2(370,-400), "Powerups_Shuffle_n.png", "Powerups_Shuffle_n.png", "Powerups_Shuffle_l.png", 10f);
		shufflebutton.parent = root;
		shufflebutton.downColour = Color.gray;
		shufflebutton.scale = new Vector2(0.7f,0.7f);
		shufflebutton.localRotation = -4;
		
		shufflebutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			if (!FrontEnd.comp.suppresscardinteractions)
			{
				Sfx.instance.Play("select");
				
				// if we dont have any cards, go to a deal powerups popup
				if (PlayerProgress.Getnumshufflecards() == 0)
				{
					Popup.comp.QueueAPopup (Popup.popupid.SHUFFLE);
				}
				else
				{
					Popup.comp.QueueAPopup (Popup.popupid.CONFIRM_SHUFFLE);
				}
			}
		};
		
		shufflebuttoninfo = NuiMultiPicture.Create("shufflebuttoninfo", Example.comp.popupBlendRenderer, new Vector2(40,-64), imagenames, 9f);
		shufflebuttoninfo.parent = shufflebutton;
		shufflebuttoninfotext = NuiText.Create ("shufflebuttoninfotext", Example.comp.popupFontRenderer, new Vector2(0, 36), "+", 0.7f, Color.white, 8f);
		shufflebuttoninfotext.parent = shufflebuttoninfo;
		

		undobutton = NuiButton.Create("undobutton", Example.comp.powerupCardsRenderer, new Vector2(510,-400), "Powerups_Undo_n.png", "Powerups_Undo_n.png", "Powerups_Undo_l.png", 10f);
		undobutton.parent = root;
		undobutton.downColour = Color.gray;
		undobutton.scale = new Vector2(0.7f,0.7f);
		undobutton.localRotation = -4;

		undobutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			if (!FrontEnd.comp.suppresscardinteractions)
			{
				Sfx.instance.Play("select");
				
				
				// if we dont have any cards, go to a deal powerups popup
				if (PlayerProgress.Getnumundocards() == 0)
				{
					Popup.comp.QueueAPopup (Popup.popupid.UNDO);
				}
				else
				{
					Popup.comp.QueueAPopup (Popup.popupid.CONFIRM_UNDO);
				}
			}
		};
		
		
		undobuttoninfo = NuiMultiPicture.Create("undobuttoninfo", Example.comp.popupBlendRenderer, new Vector2(40,-64), imagenames, 9f);
		undobuttoninfo.parent = undobutton;
		undobuttoninfotext = NuiText.Create ("undobuttoninfotext", Example.comp.popupFontRenderer, new Vector2(0, 36), "+", 0.7f, Color.white, 8f);
		undobuttoninfotext.parent = undobuttoninfo;

		jokerbuttoninfo = NuiMultiPicture.Create("jokerbuttoninfo", Example.comp.popupBlendRenderer, new Vector2(40,-64), imagenames, 9f);
		jokerbuttoninfo.parent = jokerbutton;
		jokerbuttoninfotext = NuiText.Create ("jokerbuttoninfotext", Example.comp.popupFontRenderer, new Vector2(0, 36), "+", 0.7f, Color.white, 8f);
		jokerbuttoninfotext.parent = jokerbuttoninfo;
		

		eviljokerbuttoninfo = NuiMultiPicture.Create("eviljokerbuttoninfo", Example.comp.popupBlendRenderer, new Vector2(40,-64), imagenames, 9f);
		eviljokerbuttoninfo.parent = eviljokerbutton;
		eviljokerbuttoninfotext = NuiText.Create ("eviljokerbuttoninfotext", Example.comp.popupFontRenderer, new Vector2(0, 36), "+", 0.7f, Color.white, 8f);
		eviljokerbuttoninfotext.parent = eviljokerbuttoninfo;
		
		
		
		
		// Narrower HUD spacing on the thinner layout. Progress and score share a position, and
		// SetMapMode and SetPuzzleMode show only one of them.
		float coinsx = -676f;
		xadd = 495f;
		yadd = 16f;
		if (fatorthin) {coinsx = -600f; xadd = 440f; yadd = 14f;}
		
		float buttonscale;
		buttonscale = hudscaler;
		progressbutton = NuiButton.Create("progressbutton", Example.comp.mainBlendRenderer, new Vector2(xadd, yadd), "Hud_Progress_An.png", "Hud_Progress_Ap.png", "Hud_Progress_An.png", depth);
		progressbutton.parent = HudBar;
		progressbutton.scale = new Vector2(buttonscale,buttonscale);
		progressbutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			PlayerProgress.Settouchedprogressbutton();
			Tutorials.comp.SetALessonsTimer(Tutorials.tutorialid.PROGRESS_BUTTON, -120f);
			Popup.comp.QueueAPopup (Popup.popupid.PROFILE_MENU);
			Titles.comp.dismissPuzzleSelectBox();
			Sfx.instance.Play("select");
		};
		
		scorebutton = NuiButton.Create("scorebutton", Example.comp.mainBlendRenderer, new Vector2(xadd, yadd), "Hud_Score_A_n.png", "Hud_Score_A_p.png", "Hud_Progress_An.png", depth);
		scorebutton.parent = HudBar;
		scorebutton.scale = new Vector2(buttonscale,buttonscale);
		scorebutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			PlayerProgress.Settouchedprogressbutton();
			Tutorials.comp.SetALessonsTimer(Tutorials.tutorialid.PROGRESS_BUTTON, -120f);
			Popup.comp.QueueAPopup (Popup.popupid.PROFILE_MENU);
			Titles.comp.dismissPuzzleSelectBox();
			Sfx.instance.Play("select");
		};
		
		Tokensbutton = NuiButton.Create("Tokensbutton", Example.comp.mainBlendRenderer, new Vector2(-xadd, yadd), "Hud_Tokens_An.png", "Hud_Tokens_Ap.png", "Hud_Tokens_Al.png", depth);
		Tokensbutton.scale = new Vector2(buttonscale,buttonscale);
		Tokensbutton.parent = HudBar;
		Tokensbutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Popup.comp.QueueAPopup (Popup.popupid.STORE_TOKENS);
			Titles.comp.dismissPuzzleSelectBox();
		Sfx.instance.Play("select");
		Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_TOKEN_HUD_ICON_CLICKED);
		};
		Tokensplussign = NuiPicture.Create("Tokensplussign", Example.comp.mainBlendRenderer, new Vector2(-xadd-36, yadd+36), "Icon_Plus_An.png", depth);
		Tokensplussign.scale = new Vector2(buttonscale,buttonscale);
		Tokensplussign.parent = HudBar;

		
		Coinsbutton = NuiButton.Create("Coinsbutton", Example.comp.mainBlendRenderer, new Vector2(coinsx, yadd), "Hud_Coins_An.png", "Hud_Coins_Ap.png", "Hud_Coins_Al.png", depth);
		Coinsbutton.scale = new Vector2(buttonscale,buttonscale);
		Coinsbutton.parent = HudBar;
		Coinsbutton.onTouchEnded += delegate(NuiButton btn, CustomTouch touch) 
		{
			Popup.comp.QueueAPopup (Popup.popupid.STORE_COINS);
			Titles.comp.dismissPuzzleSelectBox();
		Sfx.instance.Play("select");
		Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_COIN_HUD_ICON_CLICKED);
		};
		Coinsplussign = NuiPicture.Create("Coinsplussign", Example.comp.mainBlendRenderer, new Vector2(coinsx-36, yadd+36), "Icon_Plus_An.png", depth);
		Coinsplussign.scale = new Vector2(buttonscale,buttonscale);
		Coinsplussign.parent = HudBar;
		
	}

	/// <summary>
	/// The title box play area is y between -332 and -192, and x between -496 and -22 when the box
	/// sits left of centre, or between 22 and 496 otherwise.
	/// </summary>
	private bool SeeIfTitleBoxPlayPressed(float touchposx, float touchposy)
	{
		if ((touchposy < -192)&&(touchposy > -332))
		{
			if (Titles.comp.titleboxContainer.localPositionX < 0)
			{
				if ((touchposx < -22) && (touchposx > -496))
				{
					return true;
				}
			}
			else
			{
				if ((touchposx < 496) && (touchposx > 22))
				{
					return true;
				}	
			}
		}
		return false;
	}

	/// <summary>
	/// The close area is y between 316 and 390, and x between 4 and 90 when the box is left of
	/// centre, or between 526 and 612 otherwise.
	/// </summary>
	private bool SeeIfTitleBoxXPressed(float touchposx, float touchposy)
	{
		if ((touchposy < 390)&&(touchposy > 316))
		{
			if (Titles.comp.titleboxContainer.localPositionX < 0)
			{
				if ((touchposx < 90) && (touchposx > 4))
				{
					return true;
				}
			}
			else
			{
				if ((touchposx < 612) && (touchposx > 526))
				{
					return true;
				}	
			}
		}
		return false;
	}

	/// <summary>
	/// Flashes the entry red and lets the fade program ease it back to its ideal colour at speed 1.
	/// The value passed is used directly as the tilelayoutinfo index.
	/// </summary>
	public void ShowCardError(int cnum)
	{
		FrontEnd.comp.tilelayoutinfo[cnum].col2 = Color.red;
		FrontEnd.comp.tilelayoutinfo[cnum].colorprogram = FrontEnd.colprog.FADE2TOIDEAL;
		FrontEnd.comp.tilelayoutinfo[cnum].colorprogramcontrol = 0f;
		FrontEnd.comp.tilelayoutinfo[cnum].colorprogramspeed = 1f;
		FrontEnd.comp.tilelayoutinfo[cnum].colorprogramactive = true;
	}
	
	/// <summary>
	/// Adds a helper card to the pile at deck slot besti+1, the slot after the one just flipped.
	/// </summary>
	void DealWithAwardingAHelperCard(int besti)
	{
		if (!PlayerProgress.HasPlayerBeatenFirstPuzzle())
			return;

		// Sections completed 1 to 6 each introduce one card type (free move, shuffle, undo, joker,
		// evil joker, changer) while that type is unavailable and fewer than 4 are held. For
		// example, 3 completed sections offer undo.
		int stateofplay;
		stateofplay = PlayerProgress.GetNumberOfSectionsCompleted();
		if (stateofplay == 1)
		{
			if ((PlayerProgress.Getfreemovecardavailable() == 0)&&(PlayerProgress.Getnumfreemovecards() < 4))
			FrontEnd.comp.SetupDeckCardToFreeMovePile(besti+1);
		}
		if (stateofplay == 2)
		{
			if ((PlayerProgress.Getshufflecardavailable() == 0)&&(PlayerProgress.Getnumshufflecards() < 4))
			FrontEnd.comp.SetupDeckCardToShufflePile(besti+1);
		}
		if (stateofplay == 3)
		{
			if ((PlayerProgress.Getundocardavailable() == 0)&&(PlayerProgress.Getnumundocards() < 4))
			FrontEnd.comp.SetupDeckCardToUndoPile(besti+1);
		}
		if (stateofplay == 4)
		{
			if ((PlayerProgress.Getjokercardavailable() == 0)&&(PlayerProgress.Getnumjokercards() < 4))
			FrontEnd.comp.SetupDeckCardToJokerPile(besti+1);
		}
		if (stateofplay == 5)
		{
			if ((PlayerProgress.Geteviljokercardavailable() == 0)&&(PlayerProgress.Getnumeviljokercards() < 4))
			FrontEnd.comp.SetupDeckCardToEvilJokerPile(besti+1);
		}
		if (stateofplay == 6)
		{
			if ((PlayerProgress.Getchangercardavailable() == 0)&&(PlayerProgress.Getnumchangercards() < 4))
			FrontEnd.comp.SetupDeckCardToSuitChangerPile(besti+1);
		}
				
		
		// Separately, on exactly the tenth card played from the deck, and when allowed, the type
		// in helpercardtogive (0 to 4, anything else meaning changer) is added if it is available
		// and fewer than 2 are held.
		if ((FrontEnd.comp.numcardsplayedfromdeck == 10)&&(FrontEnd.comp.okaytogiveahelpercard))
		{
			switch(FrontEnd.comp.helpercardtogive)
			{
			case 0:
				if ((PlayerProgress.Getfreemovecardavailable() == 1)&&(PlayerProgress.Getnumfreemovecards() < 2))
				FrontEnd.comp.SetupDeckCardToFreeMovePile(besti+1);
			break;
			case 1:
				if ((PlayerProgress.Getshufflecardavailable() == 1)&&(PlayerProgress.Getnumshufflecards() < 2))
				FrontEnd.comp.SetupDeckCardToShufflePile(besti+1);
			break;
			case 2:
				if ((PlayerProgress.Getundocardavailable() == 1)&&(PlayerProgress.Getnumundocards() < 2))
				FrontEnd.comp.SetupDeckCardToUndoPile(besti+1);
			break;
			case 3:
				if ((PlayerProgress.Getjokercardavailable() == 1)&&(PlayerProgress.Getnumjokercards() < 2))
				FrontEnd.comp.SetupDeckCardToJokerPile(besti+1);
			break;
			case 4:
				if ((PlayerProgress.Geteviljokercardavailable() == 1)&&(PlayerProgress.Getnumeviljokercards() < 2))
				FrontEnd.comp.SetupDeckCardToEvilJokerPile(besti+1);
			break;
			default:
				if ((PlayerProgress.Getchangercardavailable() == 1)&&(PlayerProgress.Getnumchangercards() < 2))
				FrontEnd.comp.SetupDeckCardToSuitChangerPile(besti+1);
			break;
			}
		}
		
	}
	
	/// <summary>
	/// Decides whether the selected card can go on the discard pile; when actuallyremove is true it
	/// also removes and scores it. It returns false with no selection or no discard top.
	/// </summary>
	public bool SeeIfThisCardCanBeRemoved(bool actuallyremove) 
	{
		if ((tile1highlighted != -1))
		{
			// find the top card of the discard pile
			int topdiscardcard;
			topdiscardcard = -1;
			// The top discard card is the one whose pile place equals the pile count; if several
			// match, the last one found is used.
			for (int i = 0; i < 104 ; i++)
			{
				if (FrontEnd.comp.cardplaceindiscardpile[i] == FrontEnd.comp.numcardsindiscardpile)
				{
					topdiscardcard = i;
				}
			}

            // if it is not on the right suit / no.
			if (topdiscardcard == -1) return false;
			int ntdc = FrontEnd.comp.cardvisiblecard[topdiscardcard]/13;
			ntdc = FrontEnd.comp.cardvisiblecard[topdiscardcard]-ntdc*13;
			
			int ctdc = FrontEnd.comp.cardvisiblecard[tile1highlighted];
			int nt1 = ctdc/13;
			nt1 = ctdc - nt1*13;
			// Ranks are values mod 13. A difference of 1 either way is legal, and ranks 0 and 12
			// wrap. ascending is set when the selected rank is one above the top: top 5 with 6, or
			// top 12 with 0. Top 5 with 4 is descending.
			bool ascending = false;
			bool ok = false;
			// if ascending -1/-12 is ok (or +12)
			if ((ntdc-nt1==1)) ok = true;
			if ((ntdc-nt1==-1)) {ok = true; ascending = true;}
			if ((ntdc-nt1==12)) {ok = true; ascending = true;}
			if ((ntdc-nt1==-12)) ok = true;
			
			if (Popup.comp.doingPopup)
			{
				// A free move makes any free card legal and takes its direction from rules 5 or 6.
				// It also spends one free-move card, logs quests and analytics, and closes the
				// popup.
				if (Popup.comp.popupID == Popup.popupid.CONFIRM_FREEMOVE)
				{
					if (Info.comp.currentrulesetonHUD == 5)
					{
						ascending = true;
					}
					if (Info.comp.currentrulesetonHUD == 6)
					{
						ascending = false;
					}
					ok = true;
					Quests.comp.EventHappened(Quests.questType.USEANYHINT);
					Quests.comp.EventHappened(Quests.questType.USEFREEMOVECARD);
					Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_USEDFREEMOVECARD);
					PlayerProgress.Setnumfreemovecards(PlayerProgress.Getnumfreemovecards()-1);
					Popup.comp.restartTimerFlag = false;
					Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;
				}
				if (Popup.comp.popupID == Popup.popupid.CONFIRM_JOKER)
				{					
					// The joker applies only if the card chosen for it is the selected slot's
					// card; then it behaves like the free move and swaps the card's face.
					if (FrontEnd.comp.JokerCardToChange == FrontEnd.comp.cardposindeck[tile1highlightedbesti])
					{
						if (Info.comp.currentrulesetonHUD == 5)
						{
							ascending = true;
						}
						if (Info.comp.currentrulesetonHUD == 6)
						{
							ascending = false;
						}
						ok = true;
						Quests.comp.EventHappened(Quests.questType.USEANYHINT);
						Quests.comp.EventHappened(Quests.questType.USEJOKERCARD);
						Example.comp.setUpFlurryAnalyticsEvent (Example.flurryEvent.FE_USEDJOKERCARD);

						FrontEnd.comp.JokerSetCardToNewVersion();
						PlayerProgress.Setnumjokercards(PlayerProgress.Getnumjokercards()-1);
					}
					if (ok)
					{
						Popup.comp.restartTimerFlag = false;
						Popup.comp.popupStatus = Popup.popupstatus.DISMISS_POPUP;
					}
				}
			}
			
			// Even a legal rank needs the slot to be free. A check-only call returns here before
			// any removal.
			if ((ok) && (FrontEnd.comp.IsThisTileFree(tile1highlightedbesti)))
			{	
				if (!actuallyremove) return true;
				
				
				PlayerProgress.ResetGoodcardLiklihood();
				Sfx.instance.Play("whoosh");
				float pitchchange;
				// The piano pitch is 1 + streak / 8, so a streak of 4 plays at 1.5. Streaks of 9,
				// 14 and 19 skip the note.
				pitchchange = Info.comp.streaklength;
				pitchchange/=8.0f;
				pitchchange++;
				if ((Info.comp.streaklength != 9) && (Info.comp.streaklength != 14) && (Info.comp.streaklength != 19))
				{
					Sfx.instance.PlayWithPitchAndVolume("Piano",pitchchange, 0.25f);
					
				}
				// The slot is turned off before the solved scan, so removing the last card makes
				// solved true.
				FrontEnd.comp.tilelayoutinfo[tile1highlightedbesti].onoroff = 0;
				FrontEnd.comp.FindLowestTileCoord();
				FrontEnd.comp.countdowntoflashlastpair = 8;
				bool solved;
				solved = true;
				for (int i = 0; i < 104; i++)
				{
					if (FrontEnd.comp.tilelayoutinfo[i].onoroff == 1)
					{
						solved = false; // There are more to remove
					}
				}
				// Stats get ctdc * 2, so each suit covers 26 values in
				// UpdateStatsOnCardRemovedFromBoard; for example visible 13 becomes 26, the first
				// diamond. Both this and the take-off read tile1highlighted, so it is cleared only
				// after them.
				UpdateStatsOnCardRemovedFromBoard (ctdc*2, ascending);
				Achievements.comp.seeIfAchievementWhenCardPlayed();
				FrontEnd.comp.SetUpAnimatedTakeOff(tile1highlighted,solved);
				tile1highlighted = -1;

					// The save is updated on every removal, before a solve is handled.
					PlayerProgress.UpDateSaveForThisPuzzle( validGrids[0]);

				if (solved)
				{
					Titles.comp.SolvePuzzle();
				}
				return true;
			}
			
		
		}
		return false;
	}
	
	/// <summary>
	/// Switches to the map: the HUD shows progress, the puzzle widgets and cards are hidden, and
	/// viewModeAim = 1 starts the transition in DealWithToggleViewMode.
	/// </summary>
	public void SetMapMode()
	{
		AndroidQuit.mapMode = true;
		Info.comp.rulesText.text = Supersonic.TextHandler.GetString("MJtutorialtext6Mess");
		Info.comp.rulesText.scale = new Vector2(0.55f,0.55f);
		if (Example.GetLanguageEnum() == Example.lang.FRENCH) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");
		if (Example.GetLanguageEnum() == Example.lang.GERMAN) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");
		if (Example.GetLanguageEnum() == Example.lang.ITALIAN) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");
		if (Example.GetLanguageEnum() == Example.lang.SPANISH) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");
		if (Example.GetLanguageEnum() == Example.lang.PORTUGUESE) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");
		if (Example.GetLanguageEnum() == Example.lang.RUSSIAN) Info.comp.rulesText.text = Supersonic.TextHandler.GetString("touchthegridMess");

		scorebutton.hiddenRecursive = true;
		progressbutton.hiddenRecursive = false;
		
		HudBar.textureIndex = 0;
		HudProgress.hiddenRecursive = true;
		for (int i = 0; i < 20; i++)
		{
			HudProgressSpacers[i].hiddenRecursive = true;
		}
		HudTick.hiddenRecursive = true;
		ScoreTick.hiddenRecursive = true;
		// Button shakes and banner ads stop here so they do not carry into the map.
		FrontEnd.comp.BanneradsPossible = false;
		FrontEnd.comp.shakeshuffleandundo = false;
		FrontEnd.comp.shakecoinsHUD = false;
		NextFrameTurnOnMap = 0;
		Grid.comp.SwitchOffMapSprites();
		FrontEnd.comp.SwitchAllCardsOnOff(false);
		Sfx.instance.Play ("zoom");
		solvedsequencestarted = false;
		showingfivemore = false;
		
		Info.comp.bottomhudonoffaim = 0;
		Example.comp.TTStatus = 0;
		viewModeAim = 1f;
		Music.instance.Play ("TitleTrack");
		Info.comp.ForceUpDateProgressText();
		// Resets FrontEnd's target and current scale and offsets to the plain map framing.
		FrontEnd.comp.idealscale = FrontEnd.comp.actualscale = 1;
        FrontEnd.comp.idealxadd = FrontEnd.comp.actualxadd = 0;
        FrontEnd.comp.idealyadd = FrontEnd.comp.actualyadd = 0;
        // Writing the stored style back re-applies it without changing it.
        PlayerProgress.Setvisualstyle(PlayerProgress.Getvisualstyle());
        Info.comp.tophudonoffaim = 1;
		Example.comp.updateTimeFlag = false;

        // On the map the top touch buttons are locked except pause, which also shows a sale label
        // while any coin or token sale or offer is on.
        Info.comp.topTouchButtonsContainer.lockedRecursive = true;
        Info.comp.pauseButton.lockedRecursive = false;
		bool onsale;
		onsale = false;
		if (Exchange.comp.AreCoinsOnSale() || Exchange.comp.AreTokensOnSale()) onsale = true;
		if (Exchange.comp.AreCoinsOnSpecialOffer() || Exchange.comp.AreTokensOnSpecialOffer()) onsale = true;
		if (onsale)
		{
			Info.comp.salepauseButtonText.hiddenRecursive = false;
		}
		else
		{
			Info.comp.salepauseButtonText.hiddenRecursive = true;
		}
		
		Titles.comp.updateGridTitles();
		
		Info.comp.cardsleftsprite1.hiddenRecursive = true;
		Info.comp.statsContainer.hiddenRecursive = true; 
		// All score and run counters go back to 0 so the map HUD starts clean.
		Info.comp.pointsscore = 0;
		Info.comp.pointscoredisplay = 0;
		Info.comp.streaklength = 0;
		Info.comp.redsinarow = 0;
		Info.comp.blacksinarow = 0;
		Info.comp.ascendinginarow = 0;
		Info.comp.descendinginarow = 0;
		Info.comp.altcolourinarow = 0;
		Info.comp.clubsinarow = 0;
		Info.comp.diamondsinarow = 0;
		Info.comp.heartsinarow = 0;
		Info.comp.spadesinarow = 0;
		Info.comp.noclubsinarow = 0;
		Info.comp.nodiamondsinarow = 0;
		Info.comp.noheartsinarow = 0;
		Info.comp.nospadesinarow = 0;
		Info.comp.facecardsinarow = 0;
		Info.comp.nofacecardsinarow = 0;

	}
	
	public void SetGridFullView()
	{
		Titles.comp.SwitchOffAnswerTiles();
	}
	
	
	// setmode stuff
	public void SetPuzzleMode()
	{
		// Pays for the selected puzzle if needed, then deals it and enters board mode. Without
		// enough currency it opens a shortage popup and stays on the map.
		AndroidQuit.mapMode = false;
		// Until the first puzzle is beaten, the puzzle generator is given a fixed seed, so the
		// opening deal is the same each time.
		if (!PlayerProgress.HasPlayerBeatenFirstPuzzle()) TextDataCreator.SetSeed(0x7B,0x1C8);
		// Notification permission is asked for once, only after the first puzzle is beaten.
		if ((PlayerProgress.GetAskedAboutNotifications() == 0) && (PlayerProgress.HasPlayerBeatenFirstPuzzle()))
		{
			LocalNotifications.instance.RegisterForNotifications();
			PlayerProgress.SetAskedAboutNotifications();
		}
		Info.comp.rulesText.scale = new Vector2(0.55f,0.55f);
		megastreakcontrol = 0;
		FrontEnd.comp.eviljokercontrol = 0;
		FrontEnd.comp.suppresscardinteractions = false;
		timebetweenremovingcards = 1;
		solvedsequencestarted = false;
		showingfivemore = false;
		scorebutton.hiddenRecursive = false;
		progressbutton.hiddenRecursive = true;
		Info.comp.progressText.text = string.Empty;
		Info.comp.UpdateRulesText(1);
		Info.comp.UpdateRulesText(0);
		HudBar.textureIndex = 1;
		HudProgress.hiddenRecursive = false;
		HudTick.hiddenRecursive = true;
		ScoreTick.hiddenRecursive = true;
		Titles.comp.SetupTitleOfPuzzle();
		
		bool lockit;
		lockit = false;
		// Payment applies to locked puzzles and to statuses 1, 2 and 3, so only an unlocked
		// status-0 puzzle skips it.
		if (Grid.comp.validGrids[0] > -1)
		{
			lockit = PlayerProgress.IsThisPuzzleLocked(Grid.comp.validGrids[0]);
			if (PlayerProgress.GetStatusOfThisPuzzle(Grid.comp.validGrids[0]) == 2)
			{
				lockit = true;
			}
			if (PlayerProgress.GetStatusOfThisPuzzle(Grid.comp.validGrids[0]) == 1)
			{
				lockit = true;
			}
			if (PlayerProgress.GetStatusOfThisPuzzle(Grid.comp.validGrids[0]) == 3)
			{
				lockit = true;
			}
		}
		
		if (lockit)
		{
			// longish term puzzle - if they haven't paid for it, deal with it.

			Example.comp.updateTimeFlag = false;
			int num;
			num = Grid.comp.validGrids[0];
			PlayerProgress.ClearPauseLockedFlags(num);
			int cost;
			cost = TextDataCreator.comp.getTokenCost(num);
			bool letit;
			letit = true;
			// Status 2 with a token cost above 50 is charged in coins. Status 1 or 3 is forced to
			// 1 token. For example, status 2 costing 80 takes 80 coins; a locked status-0 puzzle
			// costing 30 takes 30 tokens.
			if ((PlayerProgress.GetStatusOfThisPuzzle(num) == 2) && (cost > 50))
			{
				letit = false;
			}
			if ((PlayerProgress.GetStatusOfThisPuzzle(Grid.comp.validGrids[0]) == 1)||(PlayerProgress.GetStatusOfThisPuzzle(Grid.comp.validGrids[0]) == 3))
			{
				letit = true;
				cost = 1;
			}
			
			if (letit)
			{
				if (cost <= PlayerProgress.GetTokens())
				{
					PlayerProgress.SetTokens(PlayerProgress.GetTokens() - cost);
					Quests.comp.EventHappened(Quests.questType.OPENTOKENS);
					
					PlayerProgress.OpenMiniPuzzle(num);
					
					Tutorials.lessonStatus[6] = 1;
					
					Titles.comp.updateGridTitles();
					Example.comp.updateTimeFlag = true;
				
					viewModeAim = 0f;
					MakeThePuzzle(validGrids[0], true);
					
					ActuallySetPuzzleMode();
					
				}
				else
				{
					// The shortage popup is set directly rather than queued, and the selected icon
					// is kept visible.
					Titles.comp.dismissPuzzleSelectBox();
					Popup.comp.doingPopup = true;
					Popup.comp.popupStatus = Popup.popupstatus.START;
					Popup.comp.popupID = Popup.popupid.NOT_ENOUGH_TOKENS;
					Grid.comp.SetMapModeIconTextures();
					FrontEnd.comp.puzzleMapIconSprites[Grid.comp.validGrids[0]].gameObject.SetActive(true);
				}
			}
			else
			{
				if (cost <= PlayerProgress.GetCoins())
				{
					PlayerProgress.SetCoins(PlayerProgress.GetCoins() - cost);
					
					PlayerProgress.OpenMiniPuzzle(num);
					
					Tutorials.lessonStatus[6] = 1;
					
					Titles.comp.updateGridTitles();
					Example.comp.updateTimeFlag = true;
				
					viewModeAim = 0f;
					MakeThePuzzle(validGrids[0], true);
					
					ActuallySetPuzzleMode();
					
				}
				else
				{
					Popup.comp.doingPopup = true;
					Popup.comp.popupStatus = Popup.popupstatus.START;
					Popup.comp.popupID = Popup.popupid.NOT_ENOUGH_COINS;
					Grid.comp.SetMapModeIconTextures();
					FrontEnd.comp.puzzleMapIconSprites[Grid.comp.validGrids[0]].gameObject.SetActive(true);
				}
			}
		}
		else
		{
			viewModeAim = 0f;
			MakeThePuzzle(validGrids[0], true);
			ActuallySetPuzzleMode();
		}
	}
	
	/// <summary>
	/// Deals the next round of the current puzzle with no payment, keeping score and runs because
	/// MakeThePuzzle gets false.
	/// </summary>
	public void SetPuzzleModeDeal2or3()
	{
		AndroidQuit.mapMode = false;
		timebetweenremovingcards = 1;
		solvedsequencestarted = false;
		showingfivemore = false;
		scorebutton.hiddenRecursive = false;
		progressbutton.hiddenRecursive = true;
		Info.comp.progressText.text = string.Empty;
		Info.comp.UpdateRulesText(1);
		Info.comp.UpdateRulesText(0);
		HudBar.textureIndex = 1;
		HudProgress.hiddenRecursive = false;
		Titles.comp.SetupTitleOfPuzzle();
		
		viewModeAim = 0f;
		MakeThePuzzle(validGrids[0], false);
		ActuallySetPuzzleMode();
	}
	
	/// <summary>
	/// Resets undo and stats queues, card colours and movement, optionally the score, then lays out
	/// the puzzle and starts the deal animation.
	/// </summary>
	public void MakeThePuzzle(int puzzlenum, bool zeroprogressandscore)
	{
		// create the puzzle
		puzzledoing = puzzlenum;

		
		FrontEnd.comp.shakeshuffleandundo = false;
		FrontEnd.comp.shakecoinsHUD = false;
		tile1highlighted = -1;
		// All 104 undo and packed-stats entries go to -1, the value UpdateStatsOnUndo skips.
		FrontEnd.comp.queuepos = 0;
		for (int i = 0; i < 104; i++)
		{
			FrontEnd.comp.UndoQueue[i] = -1;
			
			FrontEnd.comp.PackedStats1Queue[i] = -1;
			FrontEnd.comp.PackedStats2Queue[i] = -1;
			FrontEnd.comp.PackedStats3Queue[i] = -1;
			FrontEnd.comp.PackedStats4Queue[i] = -1;
			FrontEnd.comp.PackedStats5Queue[i] = -1;
			FrontEnd.comp.PointsScoreQueue[i] = -1;
			
			FrontEnd.comp.tilelayoutinfo[i].colorprogramactive = true;
			FrontEnd.comp.tilelayoutinfo[i].idealcol = Color.white;
			FrontEnd.comp.tilelayoutinfo[i].colorprogram = FrontEnd.colprog.SNAPTOIDEAL;
			FrontEnd.comp.cardmovementstatus[i] = FrontEnd.cardmovetype.NONE;
		}
		FrontEnd.comp.numcardsindiscardpile = 0;
		
		

		if (zeroprogressandscore)
		{
		Info.comp.pointsscore = 0;
		Info.comp.pointscoredisplay = 0;
		Info.comp.streaklength = 0;
		Info.comp.redsinarow = 0;
		Info.comp.blacksinarow = 0;
		Info.comp.ascendinginarow = 0;
		Info.comp.descendinginarow = 0;
		Info.comp.altcolourinarow = 0;
		Info.comp.clubsinarow = 0;
		Info.comp.diamondsinarow = 0;
		Info.comp.heartsinarow = 0;
		Info.comp.spadesinarow = 0;
		Info.comp.noclubsinarow = 0;
		Info.comp.nodiamondsinarow = 0;
		Info.comp.noheartsinarow = 0;
		Info.comp.nospadesinarow = 0;
		Info.comp.facecardsinarow = 0;
		Info.comp.nofacecardsinarow = 0;
		Info.comp.updatestatstext();
		}
		
		
		FrontEnd.comp.idealscale = 0.5f;
		
		// puzzledoing is recomputed from gridX and gridY, capped at 399, so the value passed in is
		// overwritten. Callers here pass validGrids[0], which updateValidGrids builds from the
		// same fields.
		puzzledoing = ((int)gridX)+(((int)(gridY))*25);
		if (puzzledoing > 399) puzzledoing = 399;
		
		FrontEnd.comp.InitialSetupOfCards(puzzledoing);
		// The hold is 0.25 s plus 1/30 s per card, for example 1.75 s for 45 cards.
		holdatstart = 0.25f + FrontEnd.comp.numcardsoninitialboard/30.0f; // possible extra time depending on number of cards
		
		// The deal animation is set up only when board mode is the target.
		if (viewModeAim == 0)
		{
		for (int i = 0; i < FrontEnd.comp.numcardsoninitialboard; i++)
		{
			int cardnum = FrontEnd.comp.cardposindeck[i];
			FrontEnd.comp.CardToDeckEndPosition(cardnum);
			FrontEnd.comp.ShowCardsBack(cardnum);
			FrontEnd.comp.cardmovementstatus[cardnum] = FrontEnd.cardmovetype.DEALDECKTOBOARD;
			// Each card starts at the deck end face down, with offsets from its board position
			// relative to (-80, -400), and starts scaled 0.7 minus its size over the base card
			// size.
			FrontEnd.comp.cardxadd[cardnum] = FrontEnd.comp.cardboardpos[cardnum].x - (-80);
			FrontEnd.comp.cardyadd[cardnum] = FrontEnd.comp.cardboardpos[cardnum].y - (-400);
			FrontEnd.comp.cardscaleadd[cardnum] = 0.7f-FrontEnd.comp.cardsprites[cardnum].size.x/FrontEnd.comp.cardsSpritesSize[0].x;
			FrontEnd.comp.cardtakeofftimer[cardnum] = 1;
			// Cards leave one every 1/30 s, so the last leaves at (n-1)/30 s, just before the hold
			// from MakeThePuzzle ends.
			FrontEnd.comp.cardwaittimer[cardnum] = i/30.0f;
		}
		FrontEnd.comp.SetNumCardsLeftText();
		}
	}
	
	/// <summary>
	/// Enters board mode: sets the game status, unlocks the top buttons, marks the puzzle as
	/// started, and hides the deal-number badge for one-deal puzzles.
	/// </summary>
	private void ActuallySetPuzzleMode()
	{
		Sfx.instance.Play ("zoom");
		viewModeAim = 0;
		Info.comp.UpdateRulesText(0);
		PlayerProgress.Setvisualstyle(PlayerProgress.Getvisualstyle());
		Example.gameStatus = Example.PLAYING_GAME; // in a puzzle
        Info.comp.topTouchButtonsContainer.lockedRecursive = false;
		Info.comp.pauseButton.lockedRecursive = false;
		Info.comp.pauseButton.hiddenRecursive = false;
		bool onsale = false;
		if (Exchange.comp.AreCoinsOnSale() || Exchange.comp.AreTokensOnSale()) onsale = true;
			if (Exchange.comp.AreCoinsOnSpecialOffer() || Exchange.comp.AreTokensOnSpecialOffer()) onsale = true;
		if (onsale)
		{
			Info.comp.salepauseButtonText.hiddenRecursive = false;
		}
		else
		{
			Info.comp.salepauseButtonText.hiddenRecursive = true;
		}
		
		Example.comp.updateTimeFlag = true;
        PlayerProgress.whichgridtosave = (int)gridY*25 + (int)gridX;
					// Status 0 becomes 1, and status 2 becomes 3 with a replay event. Other
					// statuses are written back unchanged.
					int statustemp = PlayerProgress.GetStatusOfThisPuzzle(PlayerProgress.whichgridtosave);
					int statustemp2 = statustemp;
					if (statustemp == 2)
					{
						statustemp2 = 3;
						Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_REPLAY_PUZZLE_START);
					}
					if (statustemp == 0) statustemp2 = 1;
					PlayerProgress.UpdateStatusOfThisPuzzle((int)Grid.comp.gridX, (int)Grid.comp.gridY, statustemp2);		

        // The cards-left widgets start transparent; Update fades them in.
        Color fadedcol = Color.white;
        fadedcol.a = 0;
        Info.comp.cardsleftsprite1.colour = fadedcol;
        Info.comp.cardsleftsprite2.colour = fadedcol;
		Info.comp.decknumberlozenge.colour = fadedcol;
        fadedcol = Info.comp.decknumbertext.colour;  fadedcol.a = 0;
        Info.comp.decknumbertext.colour = fadedcol;

        Info.comp.cardsleftsprite1.hiddenRecursive = false;
		int numdeals;
		numdeals = 1;
		if (TextDataCreator.comp.GetDeal2LayoutNumber(Grid.comp.validGrids[0]) != -1) numdeals = 2;
		if (TextDataCreator.comp.GetDeal3LayoutNumber(Grid.comp.validGrids[0]) != -1) numdeals = 3;
		if (numdeals == 1)
		{
			Info.comp.decknumberlozenge.hiddenRecursive = true;	
		}
		
		Info.comp.statsContainer.hiddenRecursive = false;
	}
	
	
	/// <summary>
	/// Applies GridBoxOffset to the grid camera and touch area, and in map mode colours, lays out
	/// and blinks the 400 icons.
	/// </summary>
	public void ScrollAroundGrid(NuiControlRenderer fontRenderer)
	{
		// The offset is 174, plus 18 when orthosizescalefactor is at most 1. The camera rect moves
		// down by offset / 1024 of the screen.
		GridBoxOffset = 66f;
		GridBoxOffset += 108;
		if (Example.comp.orthosizescalefactor <= 1.00001f)
		{
			GridBoxOffset += 18f;		
		}
		Rect viewcamrect;
		viewcamrect = Example.comp.BaseGridRect;
		viewcamrect.y -= GridBoxOffset/(1024.0f);
		Example.comp.gridFontRenderer.renderingCamera.GetComponent<Camera>().rect = viewcamrect;
		gridtouch.localPositionY = GridTouchBaseY - GridBoxOffset;
		
		if (viewModeAim != 0)
		{
		Transform atlasparent;
		atlasparent = SpriteExample.instance.MainAtlasSpriteToClone.transform.parent;
		atlasparent.localScale = new Vector3(1,1,1);
		atlasparent.localPosition = new Vector3(0,0,0);
			// Icons fade in with viewMode as alpha. Locked icons are tinted 0.95 grey only while
			// just the initial puzzles are open.
			Color newcol = Color.white;
			newcol.a = viewMode;
			Color newcol2 = Color.white;
			newcol2.r = 0.95f;
			newcol2.g = 0.95f;
			newcol2.b = 0.95f;
			newcol2.a = viewMode;
			if (!PlayerProgress.SeeIfOnlyInitialPuzzlesOpen())
			{
				newcol2 = newcol;
			}
			// Zoom scales icons from 1 to 2.5 times. The pitch is 41.34 times that, so at full
			// zoom the step is about 103.35 * 0.995, or 102.8.
			float mapiconscale = mapzoomMode*1.5f + 1;
			float hxiw = 41.34f * mapiconscale;
			float xadd = -496.08f;
			xadd += mapzoomModeXoffset;
			float yadd = 310.05f;
			yadd += mapzoomModeYoffset;
			
			SetMapModeIconTextureForReveal(lastpuzzlesolved);
			Vector3 iconscale = new Vector3(mapiconscale*0.576f,mapiconscale*0.576f,mapiconscale*0.576f);
			Vector3 vecpos = new Vector3(xadd,yadd,100);
			
			// During a change, or on the frame one settles, icons are only recoloured; the layout
			// pass runs once the map is settled.
			if ((viewMode != 1)||(viewModeChangedFlag))
			{
				for (int i = 0; i< (25*16); i++)
				{
					if (PlayerProgress.IsThisPuzzleLocked(i))
					{
						FrontEnd.comp.puzzleMapIconSprites[i].color = newcol2;
					}
					else
					{
						FrontEnd.comp.puzzleMapIconSprites[i].color = newcol;
					}
					FrontEnd.comp.puzzleMapIconSprites[i].UpdateMeshColors();
				}
			}
			else
			{
				vecpos.y -= 2*mapiconscale;
				for (int j = 0; j < 25*16; j+=25)
			{
				vecpos.x = xadd+3*mapiconscale;
				for (int i = 0; i< 25; i++)
				{
					SuSprite aa;
					aa = FrontEnd.comp.puzzleMapIconSprites[i+j];
					aa.transform.localPosition = vecpos;
					aa.transform.localScale = iconscale;
					vecpos.x += (hxiw*(0.995f));
				}
				vecpos.y -= (hxiw*(0.995f));
			}
				
				// The map backdrop is scaled to match and centred on the 25 by 16 icon block.
				float oso;
				oso = mapiconscale*1.145f;
				gridbackground.scale = new Vector2(oso, oso);
				gridbackground.localPositionX = xadd + hxiw*(24)/2;
				gridbackground.localPositionY = yadd - hxiw*(15)/2;
				
			}
			int temp;
			// Time.time * 4 masked to 1 toggles every 0.25 s, so the selected icon blinks at 2 Hz
			// while the title box is up and stays lit otherwise.
			temp = (int)(Time.time*4);
			temp &= 1;
			int actgrid;
			actgrid = validGrids[0];
			if (Titles.comp.titleboxContainer.hidden) temp = 1;
			if (validGrids[0] != - 1)
			FrontEnd.comp.puzzleMapIconSprites[actgrid].gameObject.SetActive((temp == 1));
		}		
	}
	
	/// <summary>
	/// Sets the pan target that centres the selected icon for the current zoom.
	/// </summary>
	private void calcidealmapzoomModeXandYoffset()
	{
		float ff;
		ff = 82.68f*0.5f;
		float dm;
		dm = (mapzoomMode*1.5f);
		float zoom1x = -ff*12 + ff*0.5f*dm;
		float zoom2x = zoom1x;
		float fq;
		fq = validGrids[0] % 25;
		zoom1x -= ff*fq*dm;
		// Subtracting the start value cancels the first term, leaving -41.34 * column * zoom * 1.5
		// + zoom * 4. For grid 130 at full zoom (column 5), that is -310.05 + 4 = -306.05.
		zoom1x -= zoom2x;
		zoom1x += (mapzoomMode)*4;
		mapzoomModeXoffsetAim = zoom1x;		
		// Likewise y is 41.34 * row * zoom * 1.5 - zoom * 8; for row 5 at full zoom, 310.05 - 8 =
		// 302.05.
		float zoom1y = ff*7.5f - ff*0.5f*dm;
		float zoom2y = zoom1y;
		float fw;
		fw = validGrids[0] / 25;
		zoom1y += ff*fw*dm;
		zoom1y -= zoom2y;
		zoom1y -= (mapzoomMode)*8;
		mapzoomModeYoffsetAim = zoom1y;		
	}
	
	/// <summary>
	/// The old selection's icon is re-enabled first, so a blink-hidden icon is not left off when
	/// the selection moves.
	/// </summary>
	public void updateValidGrids()
	{
		if (viewMode == 1)
		{
			if (validGrids[0] != -1)
			{
				int actgrid;
				actgrid = validGrids[0];
				FrontEnd.comp.puzzleMapIconSprites[actgrid].gameObject.SetActive(true);
			}
		}
		int gridcol;
		gridcol = (int)gridX;
		int gridrow;
		gridrow = (int)gridY;
		validGrids[0] = gridrow*25+gridcol;
	}
	
	/// <summary>
	/// Settles viewMode toward viewModeAim, shows the map a few calls after leaving the board, and
	/// eases zoom and pan.
	/// </summary>
	public void DealWithToggleViewMode()
	{
		viewModeChangedFlag = false;
		if (NextFrameTurnOnMap > 0)
		{
			NextFrameTurnOnMap--;
			if (NextFrameTurnOnMap == 0)
			{
				FrontEnd.comp.SetpuzzleMapContainerHiddenRecursive(false);
				FrontEnd.comp.puzzleBackgroundContainer.hiddenRecursive = false;
			}
		}
		// Raises viewModeChangedFlag once when viewMode has settled on a new value; settling on
		// the board also hides the puzzle background.
		if ((viewMode == viewModeAim) && (oldviewMode != (viewMode)))
		{
			oldviewMode = viewMode;
			viewModeChangedFlag = true;
			
			if ((viewMode == 0))
			{
				FrontEnd.comp.puzzleBackgroundContainer.hiddenRecursive = true;
			}
			
			
		}
		if (viewMode > viewModeAim)
		{
			if (viewMode == 1)
			{
				SetgridContainerHiddenRecursive(false);
				FrontEnd.comp.puzzleBackgroundContainer.hiddenRecursive = false;
			}
			
			// viewMode is set to the aim before the step, so whenever Time.deltaTime is above zero
			// the step overshoots and the check below snaps it in the same call.
			oldviewMode = viewMode; viewMode = viewModeAim;
			viewMode -= Time.deltaTime * 3;
			
			if (viewMode < viewModeAim)
			{
				viewMode = viewModeAim;
				viewModeChangedFlag = true;
				
				setPuzzleModeIconTextures();
                startNavButtons(false);
			}
		}
		else if (viewMode < viewModeAim)
		{
			// On leaving the board, zoom and pan reset, and NextFrameTurnOnMap delays the map
			// containers by 3 calls.
			if (viewMode == 0)
			{
				NextFrameTurnOnMap = 3;
				SetMapModeIconTextures();
				mapzoomMode = mapzoomModeAim = 0;
				mapzoomModeTimer = 0;
				mapzoomModeXoffset = mapzoomModeYoffset = mapzoomModeXoffsetAim = mapzoomModeYoffsetAim = 0;
				FrontEnd.comp.puzzleBackgroundContainer.hiddenRecursive = true;
				updateValidGrids();
			}
			// As in the other direction, the step always overshoots, so arrival runs in the same
			// call: grid hidden, game-service report, rating check, then a possible interstitial.
			oldviewMode = viewMode; viewMode = viewModeAim;
			viewMode += Time.deltaTime * 3;
			
			// limit add is viewModeAim and go to viewModeAim
			if (viewMode > viewModeAim)
			{
				oldviewMode = viewMode; viewMode = viewModeAim;
				viewModeChangedFlag = true;
				SetgridContainerHiddenRecursive(true);
				comp.navButtonsContainer.hiddenRecursive = true;
				
				Example.comp.GameCenterReportManager();
				
				
				
				// rateThisApp
				DealWithRateThisApp();
				
				// An interstitial is shown only without the no-ads purchase, when no rating prompt
				// was just shown, after more than one section started, and if one is available.
				// The suppress flag cancels just one showing.
				if (PlayerProgress.GetNoAdverts() == 0)
				{
					if (rateThisAppFlag == false)
					{
						if (PlayerProgress.GetNumberOfSectionsStarted() > 1)
						{
							if (!suppressChartboostThisTime)
							{
								if (InterstitialCascade.instance.IsAnInterstitialAdAvailable())
								{
									FrontEnd.comp.NewShowInterstitial();
								}
							}
							else
							{
								suppressChartboostThisTime = false;
							}
						}
					}
				}
				
				
			}
		}
		// The zoom-hold countdown pauses while the title box is up; when it runs out, the map
		// zooms out.
		if ((mapzoomModeTimer > 0) && (Titles.comp.titleboxContainer.hidden))
		{
			mapzoomModeTimer -= Time.deltaTime;
			if (mapzoomModeTimer <= 0)
			{
				mapzoomModeTimer = 0;
				mapzoomModeAim = 0;
			}
		}
		// Zoom moves 3 units per second, about a third of a second end to end, and the pan target
		// is recomputed each step.
		if (mapzoomMode > mapzoomModeAim)
		{
			mapzoomMode -= Time.deltaTime * 3;
			if (mapzoomMode < mapzoomModeAim)
			{
				mapzoomMode = mapzoomModeAim;
			}
			calcidealmapzoomModeXandYoffset();
		}
		if (mapzoomMode < mapzoomModeAim)
		{
			mapzoomMode += Time.deltaTime * 3;
			if (mapzoomMode > mapzoomModeAim)
			{
				mapzoomMode = mapzoomModeAim;
			}
			calcidealmapzoomModeXandYoffset();
		}
		// Pan offsets slide at 1000 units per second, about 16.7 per frame at 60 fps, or 50000
		// while zoom is changing, so pan and zoom stay in step.
		float slide;
		slide = 1000;
		if (mapzoomMode != mapzoomModeAim) slide = 50000;
		if (mapzoomModeXoffset < mapzoomModeXoffsetAim)
		{
			mapzoomModeXoffset += Time.deltaTime * slide;
			if (mapzoomModeXoffset > mapzoomModeXoffsetAim)
			{
				mapzoomModeXoffset = mapzoomModeXoffsetAim;
			}
		}
		if (mapzoomModeXoffset > mapzoomModeXoffsetAim)
		{
			mapzoomModeXoffset -= Time.deltaTime * slide;
			if (mapzoomModeXoffset < mapzoomModeXoffsetAim)
			{
				mapzoomModeXoffset = mapzoomModeXoffsetAim;
			}
		}
		if (mapzoomModeYoffset < mapzoomModeYoffsetAim)
		{
			mapzoomModeYoffset += Time.deltaTime * slide;
			if (mapzoomModeYoffset > mapzoomModeYoffsetAim)
			{
				mapzoomModeYoffset = mapzoomModeYoffsetAim;
			}
		}
		if (mapzoomModeYoffset > mapzoomModeYoffsetAim)
		{
			mapzoomModeYoffset -= Time.deltaTime * slide;
			if (mapzoomModeYoffset < mapzoomModeYoffsetAim)
			{
				mapzoomModeYoffset = mapzoomModeYoffsetAim;
			}
		}		
	}	
	
	// has side effects , it sets them both to mode!
	public void setViewMode(float mode, float modeaim)
	{
		// With modeaim different from mode, the next DealWithToggleViewMode starts moving toward
		// it.
		oldviewMode = mode; viewMode = mode;
		viewModeAim = modeaim;
	}
	
	public void startNavButtons(bool forceit)
	{
        // The nav buttons appear only once PlayerProgress reports the first new puzzles open.
        if (PlayerProgress.AreFirstNewPuzzlesOpen())
        {
			comp.navButtonsContainer.hiddenRecursive = false;
        }
	}
	
	public void SetgridContainerHiddenRecursive(bool flag)
	{
		gridContainer.hiddenRecursive = flag;		
	}
	
	public void SwitchOffMapSprites()
	{
		SuSprite iconsprite = FrontEnd.comp.puzzleMapIconSprites[0];
		for (int j = 0; j < 16; j++)
		{
			for (int i = 0; i < 25; i++)
			{
				int pgrid;
				pgrid = i+j*25;
				iconsprite = FrontEnd.comp.puzzleMapIconSprites[pgrid];
				iconsprite.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// On arrival at the board, both HUD bars are aimed on, all map icons are deactivated, and the
	/// end timer resets so Update parks the title.
	/// </summary>
	public void setPuzzleModeIconTextures()
	{
		Info.comp.bottomhudonoffaim = 1;
		Info.comp.tophudonoffaim = 1;
		SuSprite iconsprite = FrontEnd.comp.puzzleMapIconSprites[0];
		for (int j = 0; j < 16; j++)
		{
			for (int i = 0; i < 25; i++)
			{
				int pgrid;
				pgrid = i+j*25;
				iconsprite = FrontEnd.comp.puzzleMapIconSprites[pgrid];
				iconsprite.gameObject.SetActive(false);
			}
		}
		puzzlecompletecontrol = 0f;
		getPuzzleSocialImage();
	}

	public void getPuzzleSocialImage()
	{
		int ic;
		ic = Grid.comp.validGrids[0];
		string picname;
		picname = "v"+(int)(UnityEngine.Random.Range(2f, 8f));
	}


	
	/// <summary>
	/// Picks each icon's atlas frame from lock state, play status and difficulty.
	/// </summary>
	public void SetMapModeIconTextures()
	{
        // need to work out which puzzles should be displayed, and which are hidden
		bool onlyfirstonesopen = PlayerProgress.SeeIfOnlyInitialPuzzlesOpen();
		SuSprite iconsprite;
		for (int j = 0; j < 16; j++)
		{
			for (int i = 0; i < 25; i++)
			{
				int pgrid;
				pgrid = i+j*25;
				iconsprite = FrontEnd.comp.puzzleMapIconSprites[pgrid];
				int animnum = 0;
				if (!PlayerProgress.IsThisPuzzleLocked(pgrid))
				{
                    // Frame is status + 1, with 1 and 4 mapped to 2. Status 2 becomes frame 4 and
                    // its icon is deactivated. Locked icons get 1, or 0 while only the initial
                    // puzzles are open.
                    animnum = PlayerProgress.GetStatusOfThisPuzzle(pgrid)+1;
					if (animnum == 1) animnum = 2;
                    if (animnum == 4) animnum = 2;
					if (animnum == 3)
					{
						animnum = 4; // completed
						FrontEnd.comp.puzzleMapIconSprites[pgrid].gameObject.SetActive(false);
					}
				}
				else
				{
					if (!onlyfirstonesopen)
					{
						animnum = 1;
					}
				}
				
				int tempdiff;
				
				// Difficulty 1 adds 7 and difficulty 2 adds 14; difficulty 9 uses frame 21. For
				// example, unlocked status 0 at difficulty 2 is frame 16.
				tempdiff = TextDataCreator.comp.getDifficulty(pgrid);
				if (tempdiff == 1) animnum+=7;
				if (tempdiff == 2) animnum+=14;
				if (tempdiff == 9) animnum=21;
				
				iconsprite.minUV = FrontEnd.comp.puzzleMapIconSpritesminUV[animnum];
				iconsprite.maxUV = FrontEnd.comp.puzzleMapIconSpritesmaxUV[animnum];
				iconsprite.UpdateMeshUVs();
			}
		}
	}
	
	/// <summary>
	/// Each call advances the reveal one step and shows frames 53 to 60 of the atlas.
	/// </summary>
	public void SetMapModeIconTextureForReveal(int reveal)
	{
		if (reveal == -1) return;
		int pgrid;
		pgrid = reveal;
		SuSprite iconsprite;
		iconsprite = FrontEnd.comp.puzzleMapIconSprites[pgrid];
		int animnum = revealprogressspritestatus;
		animnum++;
		// After 127 steps, the icon gets the completed frame and is deactivated, and the reveal
		// ends by clearing lastpuzzlesolved.
		if (animnum > 127)
		{
			animnum = 4;
			iconsprite.minUV = FrontEnd.comp.puzzleMapIconSpritesminUV[animnum];
			iconsprite.maxUV = FrontEnd.comp.puzzleMapIconSpritesmaxUV[animnum];
			iconsprite.UpdateMeshUVs();
			iconsprite.color = Color.white;
			iconsprite.UpdateMeshColors();
			iconsprite.gameObject.SetActive(true);
			iconsprite.gameObject.SetActive(false);
			lastpuzzlesolved = -1;
			return;
		}
		if (animnum < 0) animnum = 0;
		revealprogressspritestatus = animnum;
		// Steps 0 to 31 grow through frames 53 to 60 at 4 steps a frame, 32 to 63 shrink back, and
		// 64 to 127 grow again at 8 steps a frame; for example, step 40 gives 53 + 23 / 4 = 58.
		if (animnum < 32) // growing
		{
			animnum = (animnum/4);
			animnum += 53;
		}
		else if (animnum < 64) // growing
		{
			animnum = (63-animnum)/4;
			animnum += 53;
		}
		else
		{
			animnum = (animnum-64)/8;
			animnum += 53;
		}
		
		
		iconsprite.minUV = FrontEnd.comp.puzzleMapIconSpritesminUV[animnum];
		iconsprite.maxUV = FrontEnd.comp.puzzleMapIconSpritesmaxUV[animnum];
		iconsprite.UpdateMeshUVs();
		iconsprite.color = Color.white;
		iconsprite.UpdateMeshColors();
		iconsprite.gameObject.SetActive(true);
	}

    private void DealWithRateThisApp()
    {
        rateThisAppFlag = false;
		
        // The rating prompt needs no opt-out, at least 3 completed sections, and Time.time past
        // the stored timer; the next prompt is then delayed by the configured seconds.
        if (
			(PlayerProgress.GetNoMoreRateThisApp() == false)
			&&
			(PlayerProgress.GetNumberOfSectionsCompleted() >= 3)
			&&
			(Time.time > PlayerProgress.ratethisapptimer)
			)
        {
            // show pop-up
            RateThisApp.instance.RateNow();
            rateThisAppFlag = true;
			int timeof;
			timeof = Supersonic.ConfigHandler.GetInt("timeBetweenRateThisAppPopUps");
			PlayerProgress.ratethisapptimer = (int)(Time.time + timeof);
        }
    }
	
	public void switchoncorrectbackground(bool forcemainmenu)
	{
		
		int gnum;
		gnum = PlayerProgress.Getvisualstyle();
		int x;
		int y;
		// The background number is column / 5 + (row / 4) * 5 + 1, range 1 to 20. Grid 130 (column
		// 5, row 5) gives 7: the second image of background[1].
		x = (validGrids[0]);
		y = (x / 25);
		x -= y*25;
		x /= 5;
		y /= 4;
		gnum = x + y*5;
		gnum++;
		
		// if not in a game then turn these off
		if ((Example.newGameStatus == 0)	|| (viewModeAim == 1f))
		{
			// Outside a game, on the map, or when forced, number 0 is the main background.
			gnum = 0; // solid background only
		}
		
		if (forcemainmenu) gnum = 0;

		// Numbers 0 to 5 use set 0, 6 to 11 set 1, 12 to 17 set 2, and 18 to 20 the three images
		// of set 3.
		if (gnum < 6)
		{
			background[0].hidden = false;
			background[0].textureIndex = gnum;
			background[1].hidden = true;
			background[2].hidden = true;
			background[3].hidden = true;
		}
		
		if ((gnum >= 6)&&(gnum < 12))
		{
			background[0].hidden = true;
			background[1].hidden = false;
			background[1].textureIndex = gnum-6;
			background[2].hidden = true;
			background[3].hidden = true;
		}
		
		if ((gnum >= 12)&&(gnum < 18))
		{
			background[0].hidden = true;
			background[1].hidden = true;
			background[2].hidden = false;
			background[2].textureIndex = gnum-12;
			background[3].hidden = true;
		}
		
		if (gnum >= 18)
		{
			background[0].hidden = true;
			background[1].hidden = true;
			background[2].hidden = true;
			background[3].hidden = false;
			background[3].textureIndex = gnum-18;
		}
		
	}
	
	/// <summary>
	/// Scores a removed board card and updates every run counter from its doubled value and
	/// direction.
	/// </summary>
	public void UpdateStatsOnCardRemovedFromBoard(int cardnum, bool ascending)
	{
		// add the score
		float scorethisround = 100+100*Info.comp.streaklength;
		
		// The score is (100 + 100 * streak) times a speed factor of 1 + max(0, 2 - seconds) / 2,
		// between 1 and 2. Streak 2 after 0.5 s gives 300 * 1.75 = 525.
		float deft;
		deft = (2.0f-timebetweenremovingcards);
		if (deft < 0) deft = 0;
		deft/=2.0f;
		deft++;
		
		scorethisround *= (deft);
		
		Info.comp.pointsscore += (int)scorethisround;
		Info.comp.bumpscoreanim = 1f;
		timebetweenremovingcards = 0f;
		
		float xx2;
		float yy2;
		
		// The score text appears above the selected card's sprite, so tile1highlighted must still
		// be set when this runs.
		xx2 = FrontEnd.comp.cardsprites[tile1highlighted].transform.localPosition.x;
		yy2 = FrontEnd.comp.cardsprites[tile1highlighted].transform.localPosition.y;
		
		Tutorials.comp.GenerateAScoreText(xx2, yy2+50, (int)scorethisround);
		
		// Values 26 to 77 count as red. Each suit spans 26 values: clubs 0-25, diamonds 26-51,
		// hearts 52-77, spades 78 and up. A suit's run grows and its no-suit run resets, while the
		// other no-suit runs grow.
		Info.comp.IncreaseStreakLength();
		
		
		// are we red or black?
		if ((cardnum >= 26) && (cardnum <= 77))
		{
			Info.comp.redsinarow++;
			Info.comp.blacksinarow = 0;
		}
		else
		{
			Info.comp.blacksinarow++;
			Info.comp.redsinarow = 0;
		}
		if (cardnum <= 25) // clubs
		{
			Info.comp.clubsinarow++;
			Info.comp.diamondsinarow = 0;
			Info.comp.heartsinarow = 0;
			Info.comp.spadesinarow = 0;
			Info.comp.noclubsinarow = 0;
			Info.comp.nodiamondsinarow++;
			Info.comp.noheartsinarow+=1;
			Info.comp.nospadesinarow+=1;
		}
		if ((cardnum >= 26) && (cardnum <= 25+13*2))
		{
			Info.comp.clubsinarow = 0;
			Info.comp.diamondsinarow++;
			Info.comp.heartsinarow = 0;
			Info.comp.spadesinarow = 0;
			Info.comp.noclubsinarow++;
			Info.comp.nodiamondsinarow = 0;
			Info.comp.noheartsinarow+=1;
			Info.comp.nospadesinarow+=1;
		}		
		if ((cardnum >= 26+13*2) && (cardnum <= 25+13*2+13*2))
		{
			Info.comp.clubsinarow = 0;
			Info.comp.diamondsinarow = 0;
			Info.comp.heartsinarow++;
			Info.comp.spadesinarow = 0;
			Info.comp.noclubsinarow++;
			Info.comp.nodiamondsinarow++;
			Info.comp.noheartsinarow = 0;
			Info.comp.nospadesinarow+=1;
		}
		if (cardnum >= 26+13*4)
		{
			Info.comp.clubsinarow = 0;
			Info.comp.diamondsinarow = 0;
			Info.comp.heartsinarow = 0;
			Info.comp.spadesinarow++;
			Info.comp.noclubsinarow++;
			Info.comp.nodiamondsinarow++;
			Info.comp.noheartsinarow++;
			Info.comp.nospadesinarow = 0;
		}
		
		// Face cards are the top six values of each suit's 26.
		if (((cardnum >= 20)&&(cardnum <= 25))||
			((cardnum >= 46)&&(cardnum <= 51))||
			((cardnum >= 72)&&(cardnum <= 77))||
			((cardnum >= 98)))
		{
			Info.comp.facecardsinarow++;
			Info.comp.nofacecardsinarow = 0;
		}
		else
		{
			Info.comp.facecardsinarow = 0;
			Info.comp.nofacecardsinarow++;
		}
		if (ascending)
		{
			Info.comp.ascendinginarow++;
			Info.comp.descendinginarow = 0;
		}
		else
		{
			Info.comp.descendinginarow++;
			Info.comp.ascendinginarow = 0;
		}
		
		// The alternating run starts at 1 and records the colour. Each later card of the other
		// colour adds 1, and a repeat colour restarts it at 1.
		if (Info.comp.altcolourinarow == 0) 
		{
			Info.comp.altcolourinarow++;
			Info.comp.lastcolourplayed = 0;
			if ((cardnum >= 26) && (cardnum <= 77))
			{
				Info.comp.lastcolourplayed = 1;
			}
		}
		else if ((cardnum >= 26) && (cardnum <= 77))
		{
			if (Info.comp.lastcolourplayed == 0)
			{
				Info.comp.altcolourinarow++;
				Info.comp.lastcolourplayed = 1;
			}
			else
			{
				Info.comp.altcolourinarow = 1;
				Info.comp.lastcolourplayed = 1;
			}			
		}
		else
		{
		if (Info.comp.lastcolourplayed == 1)
			{
				Info.comp.altcolourinarow++;
				Info.comp.lastcolourplayed = 0;
			}
			else
			{
				Info.comp.altcolourinarow = 1;
				Info.comp.lastcolourplayed = 0;				
			}
		}
		
		Info.comp.updatestatstext();
	}
	
	/// <summary>
	/// Same scoring and streak growth as a normal removal, but no colour, suit or direction run is
	/// changed.
	/// </summary>
	public void UpdateScoreFromEvilJokerRemoveCard(int cardnum)
	{
		float scorethisround = 100+100*Info.comp.streaklength;

		float deft;
		deft = (2.0f-timebetweenremovingcards);
		if (deft < 0) deft = 0;
		deft/=2.0f;
		deft++;
		
		scorethisround *= (deft);

		Info.comp.pointsscore += (int)scorethisround;
		Info.comp.bumpscoreanim = 1f;
		timebetweenremovingcards = 0f;
		Tutorials.comp.GenerateAScoreText(FrontEnd.comp.cardsprites[cardnum].gameObject.transform.localPosition.x, FrontEnd.comp.cardsprites[cardnum].gameObject.transform.localPosition.y+50, (int)scorethisround);
		Info.comp.IncreaseStreakLength();
		Info.comp.updatestatstext();
	}
	
	public void UpdateStatsOnDeckToDiscard()
	{
		Info.comp.streaklength = 0;
		Info.comp.updatestatstext();
	}
	
	
	/// <summary>
	/// Restores every counter and the score from queue entry queuepos - 1; entries equal to -1 are
	/// skipped.
	/// </summary>
	public void UpdateStatsOnUndo(int cardnum)
	{
		// we need to look back through the actions the card has taken

		int cntr;
		cntr = FrontEnd.comp.queuepos;
		cntr--;
		if (cntr < 0) return;
		int packedstats;
		// Counters are packed one per byte, lowest first. For example 0x00030205 gives streak 5,
		// reds 2, blacks 3. The top byte is masked with 0x7F, so it holds 0 to 127.
		packedstats = FrontEnd.comp.PackedStats1Queue[cntr];
		if (packedstats != -1)
		{
			int statvalue;
			statvalue = packedstats & (0x000000FF);
			Info.comp.streaklength = statvalue;
			statvalue = packedstats & (0x0000FF00); statvalue/=256;
			Info.comp.redsinarow = statvalue;
			statvalue = packedstats & (0x00FF0000); statvalue/=256*256;
			Info.comp.blacksinarow = statvalue;
		}
		packedstats = FrontEnd.comp.PackedStats2Queue[cntr];
		if (packedstats != -1)
		{
			int statvalue;
			statvalue = packedstats & (0x000000FF);
			Info.comp.ascendinginarow = statvalue;
			statvalue = packedstats & (0x0000FF00); statvalue/=256;
			Info.comp.descendinginarow = statvalue;
			statvalue = packedstats & (0x00FF0000); statvalue/=256*256;
			Info.comp.altcolourinarow = statvalue;
			statvalue = packedstats & (0x7F000000); statvalue/=256*256*256;
			Info.comp.lastcolourplayed = statvalue;
		}
		packedstats = FrontEnd.comp.PackedStats3Queue[cntr];
		if (packedstats != -1)
		{
			int statvalue;
			statvalue = packedstats & (0x000000FF);
			Info.comp.clubsinarow = statvalue;
			statvalue = packedstats & (0x0000FF00); statvalue/=256;
			Info.comp.diamondsinarow = statvalue;
			statvalue = packedstats & (0x00FF0000); statvalue/=256*256;
			Info.comp.heartsinarow = statvalue;
			statvalue = packedstats & (0x7F000000); statvalue/=256*256*256;
			Info.comp.spadesinarow = statvalue;
		}
		packedstats = FrontEnd.comp.PackedStats4Queue[cntr];
		if (packedstats != -1)
		{
			int statvalue;
			statvalue = packedstats & (0x000000FF);
			Info.comp.noclubsinarow = statvalue;
			statvalue = packedstats & (0x0000FF00); statvalue/=256;
			Info.comp.nodiamondsinarow = statvalue;
			statvalue = packedstats & (0x00FF0000); statvalue/=256*256;
			Info.comp.noheartsinarow = statvalue;
			statvalue = packedstats & (0x7F000000); statvalue/=256*256*256;
			Info.comp.nospadesinarow = statvalue;
		}
		packedstats = FrontEnd.comp.PackedStats5Queue[cntr];
		if (packedstats != -1)
		{
			int statvalue;
			statvalue = packedstats & (0x000000FF);
			Info.comp.facecardsinarow = statvalue;
			statvalue = packedstats & (0x0000FF00); statvalue/=256;
			Info.comp.nofacecardsinarow = statvalue;
		}
		packedstats = FrontEnd.comp.PointsScoreQueue[cntr];
		if (packedstats != -1)
		{
			int statvalue;
			statvalue = packedstats;
			Info.comp.pointsscore = statvalue;
		}
		
		Info.comp.updatestatstext();
		return;
	}
	
	/// <summary>
	/// Runs the streak banner over 2 seconds: it scales in, holds, then scales out while rising.
	/// </summary>
	private void UpdateMegaStreakSprites()
	{
        if (megastreakcontrol != 0)
        {
            float riseoffset = 0f;
            megastreakcontrol += Time.deltaTime/2;

			float scaleg;
			scaleg = 1.0f;
			// Scale is sin(c * 2π) up to c = 0.25, 1 until 0.75, then sin((c - 0.5) * 2π), which
			// falls to 0 at c = 1, all times 1.5. At c = 0.875 that is about 1.06, with a rise of
			// 375.
			if (megastreakcontrol < 0.25f)
			{
				// SLIDE ON
				scaleg = Mathf.Sin(megastreakcontrol*2*3.14f);
			}
			if (megastreakcontrol > 0.75f)
			{
				// SLIDE OFF
				scaleg = Mathf.Sin((megastreakcontrol-0.5f)*2*3.14f);
			}
			scaleg *= 1.5f;

			
			if (megastreakcontrol > 0.75f)
			{
				riseoffset = (megastreakcontrol-0.75f)*3000;
			}
			
			// Child positions are multiplied by the scale so the layout shrinks about the banner
			// centre; some languages shift the text further right.
			megastreak.scale = new Vector2(scaleg,scaleg);
			megastreak.localPositionX = 50*scaleg;
			if (Example.GetLanguageEnum() == Example.lang.GERMAN)
			{
				megastreak.localPositionX = 90*scaleg;
			}
			if (Example.GetLanguageEnum() == Example.lang.ITALIAN)
			{
				megastreak.localPositionX = 100*scaleg;
			}
			if (Example.GetLanguageEnum() == Example.lang.RUSSIAN)
			{
				megastreak.localPositionX = 80*scaleg;
			}
			megastreak.localPositionY = -5*scaleg;
			megastreakjokerblue.scale = new Vector2(scaleg,scaleg);
			megastreakjokerblue.localPositionX = -230*scaleg;
			megastreakjokerblue.localPositionY = 10*scaleg;
			megastreakjokerblue2.scale = new Vector2(scaleg,scaleg);
			megastreakjokerblue2.localPositionX = -250*scaleg;
			megastreakjokerblue2.localPositionY = 10*scaleg;
			megastreakjoker.scale = new Vector2(scaleg,scaleg);
			megastreakjoker.localPositionX = -210*scaleg;
			megastreakjoker.localPositionY = 10*scaleg;
			megastreakbackground.scale = new Vector2(scaleg,scaleg);
			megastreakbackground.localPositionY = 130 + riseoffset;
			
			// The jokers rock plus or minus 10 degrees at 20 radians per second, separate from the
			// banner progress.
			scaleg = Mathf.Sin (Time.time*20);
			scaleg *= 10;
			megastreakjokerblue2.localRotation = scaleg;
			megastreakjokerblue.localRotation = scaleg;
			megastreakjoker.localRotation = scaleg;

			
			// At c = 1 the banner is reset and hidden; until then it is kept visible each frame.
			if (megastreakcontrol >= 1f)
			{
				megastreakcontrol = 0f;
				megastreakbackground.hiddenRecursive = true;
			}
			else
			{
				megastreakbackground.hiddenRecursive = false;
			}
		}
		else
		{
			megastreakbackground.hiddenRecursive = true;
		}
	}
	
	
}
