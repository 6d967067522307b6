/*
 * Drives the card board of a two-deck card game in Unity. It deals 104 card sprites into board
 * slots and a deck, works out which cards cover which, and animates every card move frame by
 * frame. Board slots (tilelayoutinfo, indexed by slot) and card sprites (indexed by sprite number)
 * are linked through cardposindeck, which maps a slot to the sprite in it. Slots below
 * numcardsoninitialboard are board positions and the rest form the deck, whose top is slot 104 -
 * numcardsindeck. Setup methods only write a move type, offsets and a countdown into per-sprite
 * arrays, and Update advances those countdowns and snaps each sprite to its end pose when its move
 * finishes. A face value v in 0–51 has suit v / 13 and rank v % 13, and two cards fit together
 * when their ranks differ by one, with ace and king counting as neighbours.
 */
using UnityEngine;
using System.IO;
using Prime31;

public class FrontEnd : MonoBehaviour 
{
    /// <summary>
    /// Created and parented to the root in CreatePuzzleMap; the setup methods show and hide it
    /// along with the map icons.
    /// </summary>
    public NuiContainer puzzleBackgroundContainer;

	/// <summary>
	/// Map icon sprites, 400 of them in a 25 × 16 grid. CreatePuzzleMap stores icon (col, row) at
	/// col + row * 25, the same formula the play button uses to fill validGrids[0].
	/// </summary>
	public SuSprite[] puzzleMapIconSprites;
	/// <summary>
	/// UV rectangles and pixel sizes for the 61 atlas names listed in CreatePuzzleMap, indexed in
	/// the order of that list.
	/// </summary>
	public Vector2[] puzzleMapIconSpritesminUV;
	public Vector2[] puzzleMapIconSpritesmaxUV;
	public Vector2[] puzzleMapIconSpritesSize;
	
	/// <summary>
	/// The 104 card sprites, two of each of the 52 values. Sprite n starts as value n / 2, so
	/// sprites 0 and 1 both begin as value 0.
	/// </summary>
	public SuSprite[] cardsprites;
	/// <summary>
	/// UV rectangles and sizes for the 131 atlas entries listed in CreateCardSprites: faces at
	/// style * 53 + value, backs at 106 + visual style, power-up faces at 124–129 and the glow at
	/// 130. cardsSpritesSize[0] serves as the base card size everywhere.
	/// </summary>
	public Vector2[] cardsSpritesminUV;
	public Vector2[] cardsSpritesmaxUV;
	public Vector2[] cardsSpritesSize;
	/// <summary>
	/// Up to four blocker slots per sprite: entries sprite * 4 to sprite * 4 + 3 hold the slot
	/// indices of tiles lying over that sprite, or -1 when unused (416 = 104 × 4). A card counts as
	/// uncovered when every entry that is not -1 names a slot whose onoroff is 0.
	/// </summary>
	public int[] cardblockdata = new int[416];

	/// <summary>
	/// Four glow overlays built in CreateCardSprites; they start inactive.
	/// </summary>
	public SuSprite[] cardglowsprites;
    /// <summary>
    /// Set to 2 or 3.1 when a shake, suit change or joker effect starts; no method here counts it
    /// down.
    /// </summary>
    public float shakeallfaceuptimer = 0;
    /// <summary>
    /// Sprite number and new face value recorded by JokerSwitchAFaceUpCard and applied later by
    /// JokerSetCardToNewVersion.
    /// </summary>
    public int JokerCardToChange = 0;
    private int JokerWhattoChangeTo = 0;
    /// <summary>
    /// Nonzero while the evil joker sequence runs. ControlEvilJoker adds elapsed seconds to it each
    /// frame and puts it back to 0 once it passes 2.5.
    /// </summary>
    public float eviljokercontrol = 0;
    /// <summary>
    /// Set true while a shuffle or evil joker sequence is animating and cleared when that sequence
    /// finishes.
    /// </summary>
    public bool suppresscardinteractions = false;
	
	public int numpairsavailable = 0;
    public float countdowntoflashlastpair = 0;
	
    /// <summary>
    /// Per-sprite move state read by the switch in DealWithAnimatedTakeOff. Every type except NONE
    /// is driven by cardtakeofftimer counting down, and every case sets the sprite back to NONE
    /// when its countdown ends.
    /// </summary>
    public enum cardmovetype
    {
        NONE,
        BOARDTODISCARD,
        DECKTODISCARD,
        DISCARDTOBOARD,
		/// <summary>
		/// DISCARDTODECK is the undo path for a card that was drawn from the deck. DISCARDTOBOARD
		/// is the undo path for a card that was removed from the board.
		/// </summary>
		DISCARDTODECK,
        DEALDECKTOBOARD,
        FLIPCARDONBOARDFROMDOWNTOUP,
        SHAKEACARD,
        SUITCHANGERILLUSTRATION,
        JOKERILLUSTRATION,
        SHUFFLEACARD,
        EVILJOKERREMOVE,
		/// <summary>
		/// The DECKTO...PILE types fly a deck card to one of six power-up piles at y = -400 (x =
		/// 510, 370, 230, -510, -230 and -370 in the order listed). At mid-flight they add one of
		/// that power-up to the player's stock.
		/// </summary>
		DECKTOUNDOPILE,
		DECKTSHUFFLEPILE,
		DECKTOFREEMOVEPILE,
		DECKTOSUITCHANGERPILE,
		DECKTOJOKERPILE,
		DECKTOEVILJOKERPILE,
    };
    /// <summary>
    /// Indexed by sprite number, as are the other 104-long per-card arrays below except
    /// cardposindeck, which is indexed by slot.
    /// </summary>
    public cardmovetype[] cardmovementstatus = new cardmovetype[104];
    /// <summary>
    /// Resting position, rotation in degrees and face flag (1 is face up) of each sprite, written
    /// by TranslateOneTileCoordstoScreenSpace. The end-position methods snap sprites back to these
    /// values, and ShowCardsFront also sets the face flag to 1.
    /// </summary>
    public Vector3[] cardboardpos = new Vector3[104];
    public float[] cardboardrot = new float[104];
    public int[] cardboardupordown = new int[104];
    /// <summary>
    /// Offsets from a move's target back to its start, so target - add * wtimer gives the start
    /// when wtimer is 1 and the target when it is 0.
    /// </summary>
    public float[] cardxadd = new float[104];
    public float[] cardyadd = new float[104];
	public float[] cardscaleadd = new float[104];
    /// <summary>
    /// Countdown driving each move. Most moves start at 1.0 and finish when it falls to 0.75, so
    /// only the top quarter of the range animates. Others start higher (1.1, 1.25 or 3.0) to add a
    /// wait or extra phases.
    /// </summary>
    public float[] cardtakeofftimer = new float[104];
    /// <summary>
    /// Per-sprite countdown rate and spin direction (+1 or -1), used only by SHUFFLEACARD.
    /// </summary>
    public float[] cardtakeofftimerspeed = new float[104];
    public float[] cardtakeofftimerdir = new float[104];
    /// <summary>
    /// Order in which a sprite reached the discard pile, 1 for the first and -1 when it is not on
    /// the pile. It is turned into a small z offset so that later discards get a smaller z.
    /// </summary>
    public int[] cardplaceindiscardpile = new int[104];
    /// <summary>
    /// Seconds left before a sprite's move is processed. While it is positive the sprite is skipped
    /// and its countdown does not advance.
    /// </summary>
    public float[] cardwaittimer = new float[104];
    /// <summary>
    /// Slot-to-sprite map: cardposindeck[slot] is the sprite sitting in that slot. After
    /// InitialSetupOfCards it is a permutation of 0–103.
    /// </summary>
    public int[] cardposindeck = new int[104];
    /// <summary>
    /// Current face value (0–51) of each sprite. cardpotentialnewvisiblecard holds the value that a
    /// pending shuffle, suit change or joker will switch it to.
    /// </summary>
    public int[] cardvisiblecard = new int[104];
    public int[] cardpotentialnewvisiblecard = new int[104];
    /// <summary>
    /// Move history by queue position. UndoQueue holds the sprite moved at each step. PackStats
    /// stores the stats snapshot taken before a move one position below the entry that records the
    /// moved sprite.
    /// </summary>
    public int[] UndoQueue = new int[104];
	public int[] PackedStats1Queue = new int[104];
	public int[] PackedStats2Queue = new int[104];
	public int[] PackedStats3Queue = new int[104];
	public int[] PackedStats4Queue = new int[104];
	public int[] PackedStats5Queue = new int[104];
	public int[] PointsScoreQueue = new int[104];
	
	/// <summary>
	/// Position of the latest recorded move. Each discard increments it, and UndoLastMove
	/// decrements it but never below 0.
	/// </summary>
	public int queuepos = 0;
	
	/// <summary>
	/// Which of a puzzle's deals is in play. InitialSetupOfCards promotes 0 to 1, and 2 or 3 select
	/// the second or third layout.
	/// </summary>
	public int dealOneTwoOrThree = 0;

    /// <summary>
    /// Pile counters. numcardsindeck also locates the deck top at cardposindeck[104 -
    /// numcardsindeck]. numcardsvisibleindeck drives the cards-left display, and when it is 0 the
    /// no-moves check runs.
    /// </summary>
    public int numcardsindiscardpile = 0;
    public int numcardsindeck = 0;
    public int numcardsvisibleindeck = 0;
    public int numcardsoninitialboard = 0;
    public int numcardsplayedfromdeck = 0;
	
	/// <summary>
	/// Set by InitialSetupOfCards: a draw below 300 out of GetIntRandomRange(0, 1000) allows a
	/// helper card, and its kind comes from GetIntRandomRange(0, 5).
	/// </summary>
	public int helpercardtogive = 0;
	public bool okaytogiveahelpercard = false;
    /// <summary>
    /// Written by FindLowestTileCoord.
    /// </summary>
    public float bannerpossibletimer = 0;
    public bool BanneradsPossible = false;

    /// <summary>
    /// Countdown for the end-of-puzzle display. SetUpAnimatedTakeOff sets it to 1, and during the
    /// solved sequence it runs down only after the last queued card has landed.
    /// </summary>
    public float takeofftimer2 = 0;

    public float shakeshuffleandundotimer = 0;
    public bool shakeshuffleandundo = false;
    public float shakecoinsHUDtimer = 0;
    public bool shakecoinsHUD = false;
	/// <summary>
	/// Colour programs run for each entry by UpdateTileColors; each one ends by clearing
	/// colorprogramactive.
	/// </summary>
	public enum colprog
	{
		SNAPTOIDEAL,
		FADE2TOIDEAL,
		FADEUPDOWN2TOIDEAL,
		TAKEOFF,
		SHUFFLEBACK,
	};
    /// <summary>
    /// State for one board slot. onoroff is 1 while the slot holds a card on the board, xco, yco
    /// and zco are its grid column, row and layer, upordown is 1 for face up, and rot is in
    /// degrees. UpdateTileColors applies entry i's colour fields to cardsprites[i], so the colour
    /// fields act per sprite while the layout fields act per slot.
    /// </summary>
    public struct TileInfo
    {
        public int onoroff;
        public int isfree;
        public int xco;
        public int yco;
        public int zco;
        public int rot;
        public int upordown;
		
		/// <summary>
		/// colorprogramcontrol is the program's progress and grows by elapsed time ×
		/// colorprogramspeed (TAKEOFF ignores the speed). col2 is the start or peak colour that is
		/// blended against idealcol.
		/// </summary>
		public bool colorprogramactive;
		public colprog colorprogram;
		public float colorprogramcontrol;
        public float colorprogramspeed;
        public Color idealcol;
        public Color col2;
        public Color col3;
    };
    public TileInfo[] tilelayoutinfo = new TileInfo[104];
	
	/// <summary>
	/// View offset and scale. ideal is the target set by CalculateIdealTileCoordstoScreenSpace,
	/// actual eases toward it in Update, and last holds actual from before the latest step; tile
	/// placement reads the last values.
	/// </summary>
	public float lastactualxadd;
    public float lastactualyadd;
	public float lastactualscale;
	
	public float actualxadd;
    public float actualyadd;
	public float actualscale;

	public float idealxadd;
    public float idealyadd;
	public float idealscale;
	
	
    /// <summary>
    /// The single instance, set in Awake; it is null before that.
    /// </summary>
    public static FrontEnd comp
    {
        get
        {
            return m_component;
        }
    }

	/// <summary>
	/// Awake runs before Start in Unity, so comp is set before any Start in the same scene load
	/// reads it.
	/// </summary>
	private void Awake()
	{
		m_component = this;
	}
	
    void Start() 
	{
		// Restarts the background brightness ramp from black.
		backcolour = 0;
        shownbootupCB = false;
	}
	
	public float shadowsbackcounter = 0;
	
	/// <summary>
	/// Per-frame driver. On the start menu it lays out the menu items; in play it runs the evil
	/// joker clock, every card move, the view easing and the tile colours.
	/// </summary>
	void Update()
	{
        // Background brightness rises by 1 per second and holds at 1, so after Start or
        // setupStartMenu zeroes it, the four backgrounds go from black to white in one second.
        backcolour += Time.deltaTime;
        if (backcolour > 1)
        {
            backcolour = 1;
        }
        Color cc = new Color();
        cc.r = cc.g = cc.b = backcolour;
        cc.a = 1.0f;
        Grid.comp.background[0].colour = cc;
        Grid.comp.background[1].colour = cc;
        Grid.comp.background[2].colour = cc;
        Grid.comp.background[3].colour = cc;
		// The start-menu layout is reapplied every frame while on that screen, so these positions
		// override any set elsewhere.
		if (Example.newGameStatus == Example.START_MENU)
		{
		    Info.comp.topTouchButtonsContainer.lockedRecursive = true;
		    Grid.comp.SetgridContainerHiddenRecursive(true);
            // The logo sits at y = 100 and the play button 430 units below it.
            float ystart = 100;
            Grid.comp.logo.localPositionY = ystart;
            mainMenuButton.localPositionY = ystart - 430;
		    Grid.comp.logoFacebook.localPositionX = 410;
            Grid.comp.logoTwitter.localPositionX = 410;
            Grid.comp.googleSignIn.hidden = true;
            Grid.comp.googleAchievements.hidden = true;
            // The sign-in and achievements buttons are only considered when
            // AndroidUtils.isAmazonBuild is false; otherwise both stay hidden from the assignments
            // above.
            if (AndroidUtils.isAmazonBuild == false)
            {
                if (PlayGameServices.isSignedIn())
                {
                    Grid.comp.googleAchievements.hidden = false;
                    Grid.comp.googleSignIn.hidden = true;
                }
                else
                {
                    Grid.comp.googleAchievements.hidden = true;
                    Grid.comp.googleSignIn.hidden = false;
                }
            }

            // promosocial 1 swaps the promo block in for the social links. A player with no
            // completed sections always gets the social links. The promo also needs nine completed
            // sections and a loaded more-games list, or it is parked at y = -1900. Example:
            // promosocial 1 with five sections puts both blocks at -1900.
            int promosocial = PlayerProgress.GetPromoOrSocial();

            if (PlayerProgress.GetNumberOfSectionsCompleted() < 1)
            {
                promosocial = 0;
            }
		    float socialypos = 150;
            float promoypos = -1900;
            if (promosocial == 1)
            {
                socialypos = -1900;
                promoypos = 100;
            }
            if (PlayerProgress.GetNumberOfSectionsCompleted() < 9)
            {
                promoypos = -1900;
            }
            if (Common.MoreGames.IsLoaded() == false)
            {
                promoypos = -1900;
            }
		    Grid.comp.logoFacebook.localPositionY = socialypos;
            Grid.comp.logoTwitter.localPositionY = socialypos - 160;
		    Grid.comp.likethistrythese.localPositionY = promoypos - 50;

            // The bottom HUD is aimed off on every start-menu frame.
            Info.comp.bottomhudonoffaim = 0;

            if (PlayerProgress.Getlikedonfacebook())
            {
                Grid.comp.logoFacebook.hiddenRecursive = true;
            }
		    if (PlayerProgress.Getfollowedontwitter())
		    {
		        Grid.comp.logoTwitter.hiddenRecursive = true;
		    }
		    // A player who has not beaten the first puzzle sees no social or promo items at all.
		    if (PlayerProgress.HasPlayerBeatenFirstPuzzle() == false)
		    {
		        Grid.comp.logoFacebook.hiddenRecursive = true;
		        Grid.comp.logoTwitter.hiddenRecursive = true;
		        Grid.comp.likethistrythese.hiddenRecursive = true;
		        Grid.comp.PromoWBWS.hiddenRecursive = true;
		        Grid.comp.PromoWBCW.hiddenRecursive = true;
		        Grid.comp.PromoWBSD.hiddenRecursive = true;
		        Grid.comp.PromoWBJS.hiddenRecursive = true;
		        Grid.comp.PromoWBPC.hiddenRecursive = true;
		        Grid.comp.PromoWBMJ.hiddenRecursive = true;
		        Grid.comp.PromoOCCW.hiddenRecursive = true;
		    }
		}

		// In-game frame order: evil joker timing first, then card moves, then view easing and tile
		// colours.
		if (Example.newGameStatus != Example.START_MENU)
		{
            ControlEvilJoker();
            DealWithAnimatedTakeOff();
            // Absolute gaps between the current view and its target. Only an x or y gap starts
            // easing; a gap in scale alone does not.
            float dif1 = actualxadd - idealxadd;
            if (dif1 < 0)
            {
                dif1 = -dif1;
            }
            float dif2 = actualyadd - idealyadd;
            if (dif2 < 0)
            {
                dif2 = -dif2;
            }
            float dif3 = actualscale - idealscale;
            if (dif3 < 0)
            {
                dif3 = -dif3;
            }
		    if ((dif1 != 0) || (dif2 != 0))
		    {
		        // The multiplier limits the step. If x has the largest gap the view moves at most
		        // 200 units per second, and if y has it at most 400. Otherwise (a tie, or scale
		        // largest) the multiplier stays 1 and the view jumps to the target. Example: an x
		        // gap of 100 in a 0.02 s frame gives 4 / 100 = 0.04, so this frame covers 4 units.
		        float realmultiplier = 1;
                if ((dif1 > dif2) && (dif1 > dif3))
		        {
                    float multby = Time.deltaTime * 200;
                    realmultiplier = multby / dif1;
                }
                else if ((dif2 > dif1) && (dif2 > dif3))
                {
                    float multby = Time.deltaTime * 400;
                    realmultiplier = multby / dif2;
                }
		        if (realmultiplier > 1)
		        {
		            realmultiplier = 1;
		        }
                // The old values are saved before the step. Placement reads these last values, so
                // the tiles are drawn with the view from before this step.
                lastactualxadd = actualxadd;
                lastactualyadd = actualyadd;
                lastactualscale = actualscale;
		        actualxadd = actualxadd + (idealxadd - actualxadd) * realmultiplier;
		        actualyadd = actualyadd + (idealyadd - actualyadd) * realmultiplier;
		        actualscale = actualscale + (idealscale - actualscale) * realmultiplier;
		        // Re-places every tile only on frames when the view moved.
		        TranslateTileCoordstoScreenSpace();
            }

            // Colour programs advance every in-game frame, whether or not the view moved.
            UpdateTileColors();
		}
	}
	
	/// <summary>
	/// Sets both the sprite's colour and its four vertex colours, then rebuilds the mesh colours.
	/// </summary>
	private void CalcVertColors(int tilenum, Color col)
	{
		cardsprites[tilenum].color = col;
		cardsprites[tilenum].vertcolors[0] = col;
		cardsprites[tilenum].vertcolors[1] = col;
		cardsprites[tilenum].vertcolors[2] = col;
		cardsprites[tilenum].vertcolors[3] = col;
		cardsprites[tilenum].UpdateMeshFourColors();
	}
	
	/// <summary>
	/// Advances each active colour program by one frame. Entry i of tilelayoutinfo colours
	/// cardsprites[i], so these programs are keyed by sprite number.
	/// </summary>
	public void UpdateTileColors()
	{
        for (int i = 0; i < 104; ++i)
        {
			bool doprogram = true;
			
			if ((doprogram) && tilelayoutinfo[i].colorprogramactive)
			{
				switch (tilelayoutinfo[i].colorprogram)
				{
					// Applies idealcol once and stops.
					case colprog.SNAPTOIDEAL:
						CalcVertColors(i, tilelayoutinfo[i].idealcol);
						tilelayoutinfo[i].colorprogramactive = false;
						break;
			
					// The blend weight is the control value from before this frame's increment,
					// and the last frame forces it to 1 so the colour lands exactly on idealcol.
					// With speed 1 the fade from col2 to idealcol takes one second.
					case colprog.FADE2TOIDEAL:
						float cp = tilelayoutinfo[i].colorprogramcontrol;
						tilelayoutinfo[i].colorprogramcontrol += Time.deltaTime * tilelayoutinfo[i].colorprogramspeed;
						if (tilelayoutinfo[i].colorprogramcontrol >= 1.0f)
						{
							cp = 1.0f;
							tilelayoutinfo[i].colorprogramactive = false;
						}
						float icp = 1.0f - cp;
						Color newcolour = tilelayoutinfo[i].col2;
						Color idealcol = tilelayoutinfo[i].idealcol;
						newcolour.r = newcolour.r * icp + idealcol.r * cp;
						newcolour.g = newcolour.g * icp + idealcol.g * cp;
						newcolour.b = newcolour.b * icp + idealcol.b * cp;
						newcolour.a = newcolour.a * icp + idealcol.a * cp;
						CalcVertColors(i, newcolour);
						break;
			
					// Control runs from 0 to 2. The weight on col2 rises to 1 at control 1 and
					// falls back, so the colour goes idealcol, then col2, then idealcol. Example:
					// control 1.5 gives cp = 2 - 1.5 = 0.5, an even mix.
					case colprog.FADEUPDOWN2TOIDEAL:
						cp = tilelayoutinfo[i].colorprogramcontrol;
						tilelayoutinfo[i].colorprogramcontrol += Time.deltaTime * tilelayoutinfo[i].colorprogramspeed;
						if (tilelayoutinfo[i].colorprogramcontrol >= 2.0f)
						{
							cp = 2.0f;
							tilelayoutinfo[i].colorprogramactive = false;
						}
						if (cp < 1.0f)
						{
							icp = 1.0f - cp;
						}
						else
						{
							cp = 2.0f - cp;
							icp = 1.0f - cp;
						}
						newcolour = tilelayoutinfo[i].col2;
						idealcol = tilelayoutinfo[i].idealcol;
						newcolour.r = newcolour.r * cp + idealcol.r * icp;
						newcolour.g = newcolour.g * cp + idealcol.g * icp;
						newcolour.b = newcolour.b * cp + idealcol.b * icp;
						newcolour.a = newcolour.a * cp + idealcol.a * icp;
						CalcVertColors(i, newcolour);
						break;
			
					// Runs on raw time for one second. The first quarter blends col2 into idealcol
					// four times as fast, the middle half leaves the colour alone, and the last
					// quarter fades alpha to 0. It sets only the sprite's single colour with
					// UpdateMeshColors, not the vertex colours.
					case colprog.TAKEOFF:
						cp = tilelayoutinfo[i].colorprogramcontrol;
						tilelayoutinfo[i].colorprogramcontrol += Time.deltaTime;
						if (cp < 0.25f)
						{
							cp *= 4.0f;
							icp = 1.0f - cp;
							newcolour = tilelayoutinfo[i].col2;
							idealcol = tilelayoutinfo[i].idealcol;
							newcolour.r = newcolour.r * icp + idealcol.r * cp;
							newcolour.g = newcolour.g * icp + idealcol.g * cp;
							newcolour.b = newcolour.b * icp + idealcol.b * cp;
							newcolour.a = newcolour.a * icp + idealcol.a * cp;
							cardsprites[i].color = newcolour;
							cardsprites[i].UpdateMeshColors();
						}
						else if (cp > 0.75)
						{
							cp -= 0.75f;
							cp *= 4.0f;
							icp = 1.0f - cp;
							newcolour = tilelayoutinfo[i].idealcol;
							newcolour.a = newcolour.a * icp;
							cardsprites[i].color = newcolour;
							cardsprites[i].UpdateMeshColors();
						}
						if (tilelayoutinfo[i].colorprogramcontrol >= 1.0f)
						{
							cp = 1.0f;
							tilelayoutinfo[i].colorprogramactive = false;
						}
						break;
						
					// Keeps the sprite fully transparent until control reaches 6, fades alpha in
					// while it climbs to 8, then holds idealcol. With speed 4 that is 1.5 s hidden
					// and 0.5 s fading in.
					case colprog.SHUFFLEBACK:
						cp = tilelayoutinfo[i].colorprogramcontrol;
						tilelayoutinfo[i].colorprogramcontrol += Time.deltaTime * tilelayoutinfo[i].colorprogramspeed;
						if (tilelayoutinfo[i].colorprogramcontrol < 6.0f)
						{
							cp = 0.0f;
						}
						else if (tilelayoutinfo[i].colorprogramcontrol < 8.0f)
						{
							cp -= 6.0f;
							cp /= 2.0f;
						}
						else
						{
							cp = 1.0f;
							tilelayoutinfo[i].colorprogramactive = false;
						}
						newcolour = tilelayoutinfo[i].idealcol;
						newcolour.a = newcolour.a * cp;
						CalcVertColors(i, newcolour);
						break;
				}
			}
        }
	}
	
	
	
	/// <summary>
	/// Runs the end-of-puzzle display while Grid's solved sequence is on, then steps every sprite's
	/// move. Each move case decrements cardtakeofftimer, derives position, flip and rotation from
	/// it, and when it crosses its end value sets the status to NONE and snaps the sprite with an
	/// end-position method.
	/// </summary>
	private void DealWithAnimatedTakeOff()
	{
		if (Grid.comp.solvedsequencestarted)
		{
            // The countdown only runs once the latest queued card has finished flying, that is,
            // when its timer is back to 0.
            if ((cardtakeofftimer[UndoQueue[queuepos]] == 0) && (takeofftimer2 > 0))
            {
                takeofftimer2 -= Time.deltaTime;
                if (takeofftimer2 <= 0)
                {
                    takeofftimer2 = 0;
                }
            }
            // The fanfare stays visible for the whole solved sequence.
            Grid.comp.tilefanfare.hiddenRecursive = false;
            // The jokers appear once less than 0.5 remains and slide apart as it falls. At 0 the
            // happy joker sits at x = -120 and the angry one at +120.
            if (takeofftimer2 < 0.5f)
            {
                Grid.comp.happyendjoker.hiddenRecursive = false;
                Grid.comp.angryendjoker.hiddenRecursive = false;
            }


            Grid.comp.happyendjoker.localRotation = 25;
            Grid.comp.angryendjoker.localRotation = -25;
            Grid.comp.happyendjoker.localPositionX = ((1 - takeofftimer2) * -120);
            Grid.comp.angryendjoker.localPositionX = ((1 - takeofftimer2) * 120);

            // outbits spins the fanfare faster while the countdown is high, at 60 degrees per
            // second at 1 and 30 at 0, plus a slow sway added per frame.
            float outbits = Mathf.Sin(takeofftimer2 * 1.57f);
            outbits = outbits * 30 + 30;
            float sideways1 = Mathf.Sin(Time.time * 0.5f) * 2;
            float updown1 = Mathf.Sin(Time.time * 3);
            if (updown1 < 0)
            {
                updown1 = -updown1;
            }
            updown1 = updown1 * 0.2f;

            Grid.comp.tilefanfare.localRotation += ((Time.deltaTime * outbits) + sideways1);
            Color cc = Color.white;
            // When puzzlesolved is false the alternate textures (index 1) show and the angry joker
            // bounces. When it is true index 0 shows and the happy joker bounces. The bounce is
            // |sin| × 20 above y = 130.
            if (Grid.comp.puzzlesolved == false)
            {
                Grid.comp.tilefanfare.textureIndex = 1;
                outbits = Mathf.Sin(Time.time * 10);
                Grid.comp.tilefanfare.localRotation = outbits * 20;
                Grid.comp.happyendjoker.scale = new Vector2(1.2f, 1.2f);
                Grid.comp.happyendjoker.textureIndex = 1;
                Grid.comp.angryendjoker.scale = new Vector2(1.3f, 1.3f);
                Grid.comp.angryendjoker.textureIndex = 1;
                updown1 = Mathf.Sin(Time.time * 8);
                if (updown1 < 0)
                {
                    updown1 = -updown1;
                }
                updown1 = updown1 * 20;
                updown1 += 130;
                Grid.comp.angryendjoker.localPositionY = updown1;

                updown1 = Mathf.Sin(Time.time * 4);
                updown1 = updown1 * 10;
                updown1 += 25;
                Grid.comp.happyendjoker.localRotation = updown1;
                Grid.comp.happyendjoker.localPositionY = 130;
                updown1 = 0;
            }
            else
            {
                Grid.comp.tilefanfare.textureIndex = 0;
                Grid.comp.happyendjoker.scale = new Vector2(1.3f, 1.3f);
                Grid.comp.happyendjoker.textureIndex = 0;
                Grid.comp.angryendjoker.scale = new Vector2(1.2f, 1.2f);
                Grid.comp.angryendjoker.textureIndex = 0;
                updown1 = Mathf.Sin(Time.time * 8);
                if (updown1 < 0)
                {
                    updown1 = -updown1;
                }
                updown1 = updown1 * 20;
                updown1 += 130;
                Grid.comp.happyendjoker.localPositionY = updown1;

                updown1 = Mathf.Sin(Time.time * 4);
                updown1 = updown1 * 10;
                updown1 -= 25;
                Grid.comp.angryendjoker.localRotation = updown1;
                Grid.comp.angryendjoker.localPositionY = 130;
                updown1 = Mathf.Sin(Time.time * 3);
                if (updown1 < 0)
                {
                    updown1 = -updown1;
                }
                updown1 = updown1 * 0.1f;
            }

            // Fanfare alpha reaches 1 after the first quarter of the countdown, since (1 - 0.75) ×
            // 4 = 1. The scale follows alpha × 1.2 plus a small pulse.
            cc.a = (1 - takeofftimer2);
            cc.a *= 4;
            if (cc.a > 1)
            {
                cc.a = 1;
            }
            Grid.comp.tilefanfare.colour = cc;
            outbits = cc.a * 1.2f;
            outbits += updown1;
            Grid.comp.tilefanfare.scale = new Vector2(outbits, outbits);

            // The cards-left counter is hidden during the solved sequence.
            Info.comp.cardsleftsprite1.hiddenRecursive = true;
            // Every card except the last one moved slides down by up to 20 units per frame, not
            // per second, until it passes y = -1000. Once the countdown reaches 0 the full 20
            // applies each frame.
            float dropdown = (1 - takeofftimer2) * 20;
			for (int i = 0; i < 104; ++i)
			{
				if (UndoQueue[queuepos] != i)
				{
				    Vector2 vv = cardsprites[i].transform.localPosition;
				    if (vv.y > -1000)
				    {
						vv.y -= dropdown;
					}
					cardsprites[i].transform.localPosition = vv;
					cardsprites[i].UpdateMeshVertices();
				}
			}
		}
		else
		{
            // Outside the solved sequence the fanfare and both jokers are hidden.
            Grid.comp.tilefanfare.hiddenRecursive = true;
            Grid.comp.happyendjoker.hiddenRecursive = true;
            Grid.comp.angryendjoker.hiddenRecursive = true;
		}
		
		// A sprite with a wait timer is skipped until the timer runs out, and its move countdown
		// does not start until then.
		for (int i = 0; i < 104; ++i)
		{
			int j = i;
			if (this.cardwaittimer[i] > 0)
			{
				this.cardwaittimer[i] -= Time.deltaTime;
				continue;
			}
			
            switch (this.cardmovementstatus[j])
            {
                case cardmovetype.NONE:
                    break;
                // Board card to discard pile. It runs at half speed, so the flight from 1.0 to
                // 0.75 takes half a second.
                case cardmovetype.BOARDTODISCARD:
                    {
                        if (cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttime = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime * 0.5f);
						// The coin is given on the frame the timer drops from above 0.75 to below
						// it, which is also the frame the flight ends. The coin effect is spawned
						// at the discard pile position (80, -400).
						if ((ttime > 0.75f) && (this.cardtakeofftimer[j] < 0.75f))
						{
							PlayerProgress.IncreaseCoins(1);
							Quests.comp.EventHappened(Quests.questType.EARNXCOINS);
							Tutorials.comp.GenerateACoin(80, -400, 0);
						}
                        // wtimer maps the last quarter of the countdown onto 1..0. At 1.0 it is 1
                        // (start position), at 0.875 it is 0.5, and at or below 0.75 it is 0
                        // (target).
                        float wtimer = this.cardtakeofftimer[j] * 4;
                        float wtimer2;
                        if (wtimer > 3)
                        {
                            wtimer -= 3;
                            wtimer2 = wtimer;
                        }
                        else
                        {
                            wtimer = wtimer2 = 0;
                        }
                        float settowidth = 1.0f;
                        settowidth -= cardscaleadd[j] * wtimer2;
                        Vector2 sizetwo = cardsSpritesSize[0];
                        sizetwo.x *= settowidth;
                        sizetwo.y *= settowidth;

                        // The target is the discard pile at (80, -400), or (0, 130) during the
                        // solved sequence. finealpha is used as a size factor, 0.7 normally and
                        // 1.0 during the solved sequence.
                        float Yaim = -400;
                        float Xaim = -80;
						float finealpha = 0.7f;
						if (Grid.comp.solvedsequencestarted)
						{
							Yaim = 130;
							Xaim = -0;
							finealpha = 1.0f;
						}
                        Vector3 cardpos = new Vector3(-Xaim, Yaim, 50);
                        // Discard order becomes a z offset: place 1 adds 103/104 ≈ 0.99 and place
                        // 10 adds 94/104 ≈ 0.90, so later discards get a smaller z.
                        float zmodifier = 104.0f - this.cardplaceindiscardpile[j];
                        zmodifier /= 104.0f;
                        cardpos.z += zmodifier;
                        cardpos.x -= cardxadd[j] * wtimer;
                        cardpos.y -= cardyadd[j] * wtimer;
                        // Vertical arc. sin((1 - 4t) × 3.14) is 0 at t = 1 and at t = 0.75 and -1
                        // at t = 0.875, so the card rises 200 units at mid-flight and lands back
                        // at the target height.
                        if (this.cardtakeofftimer[j] > 0.75f)
                        {
                            float vmove = 1 - (this.cardtakeofftimer[j] * 4);
                            vmove *= 3.14f;
                            vmove = Mathf.Sin(vmove);
                            vmove *= 200;
                            cardpos.y -= vmove;
                        }
                        cardsprites[j].transform.localPosition = cardpos;

                        
                        if (this.cardtakeofftimer[j] > 0.75f)
                        {
                            // Spin is 1440 degrees per second of frame time, so two full turns
                            // over the half-second flight. Cards left of x = 80 spin the other
                            // way.
                            float timestep = (Time.deltaTime * 360) * 4;
                            if (cardpos.x < 80)
                            {
                                timestep = -timestep;
                            }
                            cardsprites[j].transform.Rotate(0, 0, timestep);
                        }
                        cardsprites[j].size.x = finealpha * cardsSpritesSize[0].x;
                        cardsprites[j].size.y = finealpha * cardsSpritesSize[0].y;
                        cardsprites[j].UpdateMeshVertices();

                        // Outside the solved sequence the card is squared up on the pile and shown
                        // face up. During it, the card stays near (0, 130) with a random tilt of
                        // up to ±3 degrees.
                        if (this.cardtakeofftimer[j] <= 0.75f)
                        {
                            this.cardtakeofftimer[j] = 0;
                            this.cardmovementstatus[j] = cardmovetype.NONE;
							if (Grid.comp.solvedsequencestarted == false)
							{
								this.CardToDiscardEndPosition(j);
								this.ShowCardsFront(j);
							}
							else
							{
							    cardsprites[j].transform.localRotation = Quaternion.identity;
                                cardsprites[j].transform.Rotate(0, 0, (TextDataCreator.GetIntRandomRange(-150,150)/50.0f));
							}
                        }
                    }
                    break;
					
				// Deck card to discard pile. It runs at full speed (a quarter second), moving at y
				// = -400 from its current x to x = 80 with a 20-unit hop while it flips face up.
				case cardmovetype.DECKTODISCARD:
					{
                        if (cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= Time.deltaTime;
                        float wtimer = this.cardtakeofftimer[j] * 4;
                        float wtimer2;
                        if (wtimer > 3)
                        {
                            wtimer -= 3;
                            wtimer2 = wtimer;
                        }
                        else
                        {
                            wtimer = wtimer2 = 0;
                        }
                        float settowidth = 1.0f;
                        settowidth -= cardscaleadd[j] * wtimer2;
                        Vector2 sizetwo = cardsSpritesSize[0];
                        sizetwo.x *= settowidth;
                        sizetwo.y *= settowidth;

                        float Yaim = -400;
                        float Xaim = -80;
                        Vector3 cardpos = new Vector3(-Xaim, Yaim, 50);
                        float zmodifier = 104.0f - this.cardplaceindiscardpile[j];
                        zmodifier /= 104.0f;
                        cardpos.z += zmodifier;
                        cardpos.x -= cardxadd[j] * wtimer;
						if (this.cardtakeofftimer[j] > 0.75f)
                        {
                            float vmove = 1 - (this.cardtakeofftimer[j] * 4);
                            vmove *= 3.14f;
                            vmove = Mathf.Sin(vmove);
                            vmove *= 20;
                            cardpos.y -= vmove;
                        }
                        cardsprites[j].transform.localPosition = cardpos;

                        if (this.cardtakeofftimer[j] > 0.75f)
                        {
                            // Flip: the x scale is |8(1 - t) - 1|, going 1, 0, 1 as t runs 1,
                            // 0.875, 0.75. The face is swapped at 0.875, when the card is edge-on.
                            if ((ttimer > 0.875f) && (this.cardtakeofftimer[j] < 0.875f))
                            {
                                ShowCardsFront(j);
                            }
                            float flipflip = 1 - this.cardtakeofftimer[j];
                            flipflip *= 8;
                            flipflip -= 1;
                            if (flipflip < 0)
                            {
                                flipflip = -flipflip;
                            }
                            TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
                        }
                        cardsprites[j].UpdateMeshVertices();

                        // The face is set again on the finishing frame, because a long frame can
                        // jump straight past 0.875 and skip the swap above.
                        if (this.cardtakeofftimer[j] <= 0.75f)
						{
						    ShowCardsFront(j);
                            this.cardtakeofftimer[j] = 0;
                            this.cardmovementstatus[j] = cardmovetype.NONE;
							if (Grid.comp.solvedsequencestarted == false)
							{
                                this.CardToDiscardEndPosition(j);
							}
                        }
					}
					break;
					
                // Undo path back to a board slot. It uses the same half-speed arc and spin as
                // BOARDTODISCARD, from (80, -400) to the slot's resting position stored in
                // cardboardpos.
                case cardmovetype.DISCARDTOBOARD:
                    {
                        if (cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        this.cardtakeofftimer[j] -= (Time.deltaTime * 0.5f);
                        float wtimer = this.cardtakeofftimer[j] * 4;
                        float wtimer2;
                        if (wtimer > 3)
                        {
                            wtimer -= 3;
                            wtimer2 = wtimer;
                        }
                        else
                        {
                            wtimer = wtimer2 = 0;
                        }
                        float settowidth = 1.0f;
                        settowidth -= cardscaleadd[j] * wtimer2;
                        Vector2 sizetwo = cardsSpritesSize[0];
                        sizetwo.x *= settowidth;
                        sizetwo.y *= settowidth;

						float Yaim = cardboardpos[j].y;
						float Xaim = -cardboardpos[j].x;
						float finealpha = 0.7f;
						
                        Vector3 cardpos = new Vector3(-Xaim, Yaim, 50);
                        float zmodifier = 104.0f - this.cardplaceindiscardpile[j];
                        zmodifier /= 104.0f;
                        cardpos.z += zmodifier;
                        cardpos.x -= cardxadd[j] * wtimer;
                        cardpos.y -= cardyadd[j] * wtimer;
						if (this.cardtakeofftimer[j] > 0.75f)
						{
							float vmove = 1 - (this.cardtakeofftimer[j] * 4);
							vmove *= 3.14f;
							vmove = Mathf.Sin(vmove);
							vmove *= 200;
							cardpos.y -= vmove;
						}
                        cardsprites[j].transform.localPosition = cardpos;

                        if (this.cardtakeofftimer[j] > 0.75f)
                        {
                            float timestep = (Time.deltaTime * 360) * 4;
                            if (cardpos.x < 80)
                            {
                                timestep = -timestep;
                            }
                            cardsprites[j].transform.Rotate(0, 0, timestep);
                        }

                        cardsprites[j].size.x = finealpha * cardsSpritesSize[0].x;
                        cardsprites[j].size.y = finealpha * cardsSpritesSize[0].y;
                        cardsprites[j].UpdateMeshVertices();

                        if (this.cardtakeofftimer[j] <= 0.75f)
                        {
                            this.cardtakeofftimer[j] = 0;
                            this.cardmovementstatus[j] = cardmovetype.NONE;
                            this.CardToBoardEndPosition(j);
                        }
                    }
                    break;

				// Undo path to the deck at (-80, -400). The card flips to its back halfway and
				// takes its slot's z from then on.
				case cardmovetype.DISCARDTODECK:
					{
                        if (cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime);
                        float wtimer = this.cardtakeofftimer[j] * 4;
                        float wtimer2;
                        if (wtimer > 3)
                        {
                            wtimer -= 3;
                            wtimer2 = wtimer;
                        }
                        else
                        {
                            wtimer = wtimer2 = 0;
                        }
                        float settowidth = 1.0f;
                        settowidth -= cardscaleadd[j] * wtimer2;
                        Vector2 sizetwo = cardsSpritesSize[0];
                        sizetwo.x *= settowidth;
                        sizetwo.y *= settowidth;

                        float Yaim = -400;
                        float Xaim = 80;
                        // z keeps its current value until the halfway point, then switches to the
                        // slot's resting z.
                        Vector3 cardpos = new Vector3(-Xaim, Yaim, cardsprites[j].transform.localPosition.z);
                        if (this.cardtakeofftimer[j] < 0.875f)
                        {
                            cardpos.z = cardboardpos[j].z;
                        }
                        cardpos.x -= cardxadd[j] * wtimer;
						if (this.cardtakeofftimer[j] > 0.75f)
                        {
                            float vmove = 1 - (this.cardtakeofftimer[j] * 4);
                            vmove *= 3.14f;
                            vmove = Mathf.Sin(vmove);
                            vmove *= 20;
                            cardpos.y -= vmove;
                        }
                        cardsprites[j].transform.localPosition = cardpos;
                        if (this.cardtakeofftimer[j] > 0.75f)
                        {
							if ((ttimer > 0.875f) && (this.cardtakeofftimer[j] < 0.875f))
                            {
                                ShowCardsBack(j);
                            }
                            float flipflip = 1 - this.cardtakeofftimer[j];
                            flipflip *= 8;
                            flipflip -= 1;
                            if (flipflip < 0)
                            {
                                flipflip = -flipflip;
                            }
                            TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
                        }

                        cardsprites[j].UpdateMeshVertices();

                        if (this.cardtakeofftimer[j] <= 0.75f)
						{
                            this.cardtakeofftimer[j] = 0;
                            this.cardmovementstatus[j] = cardmovetype.NONE;
							this.CardToDeckEndPosition(j);
                        }
					}
					break;
					
                // Same flight as DISCARDTOBOARD. The face is shown halfway, and again at the end,
                // only for slots marked face up.
                case cardmovetype.DEALDECKTOBOARD:
                    {
                        if (cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttime = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime * 0.5f);
                        float wtimer = this.cardtakeofftimer[j] * 4;
                        float wtimer2;
                        if (wtimer > 3)
                        {
                            wtimer -= 3;
                            wtimer2 = wtimer;
                        }
                        else
                        {
                            wtimer = wtimer2 = 0;
                        }
                        float settowidth = 1.0f;
                        settowidth -= cardscaleadd[j] * wtimer2;
                        Vector2 sizetwo = cardsSpritesSize[0];
                        sizetwo.x *= settowidth;
                        sizetwo.y *= settowidth;

                        float Yaim = cardboardpos[j].y;
                        float Xaim = -cardboardpos[j].x;
						float finealpha = 0.7f;
						
						
                        Vector3 cardpos = new Vector3(-Xaim, Yaim, 50);
                        float zmodifier = 104.0f - this.cardplaceindiscardpile[j];
                        zmodifier /= 104.0f;
                        cardpos.z += zmodifier;
                        cardpos.x -= cardxadd[j] * wtimer;
                        cardpos.y -= cardyadd[j] * wtimer;
                        if (this.cardtakeofftimer[j] > 0.75f)
                        {
                            float vmove = 1 - (this.cardtakeofftimer[j] * 4);
                            vmove *= 3.14f;
                            vmove = Mathf.Sin(vmove);
                            vmove *= 200;
                            cardpos.y -= vmove;
							
							if ((ttime > 0.875f) && (this.cardtakeofftimer[j] <= 0.875f) && (this.cardboardupordown[j] == 1))
							{
								ShowCardsFront(j);
							}
                        }
                        cardsprites[j].transform.localPosition = cardpos;

                        if (this.cardtakeofftimer[j] > 0.75f)
                        {
                            float timestep = (Time.deltaTime * 360) * 4;
                            if (cardpos.x < 80)
                            {
                                timestep = -timestep;
                            }
                            cardsprites[j].transform.Rotate(0, 0, timestep);
                        }

                        cardsprites[j].size.x = finealpha * cardsSpritesSize[0].x;
                        cardsprites[j].size.y = finealpha * cardsSpritesSize[0].y;
                        cardsprites[j].UpdateMeshVertices();

                        if (this.cardtakeofftimer[j] <= 0.75f)
                        {
                            this.cardtakeofftimer[j] = 0;
                            this.cardmovementstatus[j] = cardmovetype.NONE;
							if (this.cardboardupordown[j] == 1)
							{
							    ShowCardsFront(j);
							}
                            this.CardToBoardEndPosition(j);
                        }
                    }
                    break;
					
                // Flip in place. Timers start at 1.25 plus a stagger and run at 1.5× speed, so
                // nothing moves until the timer reaches 1.0. The flip itself then takes 0.25 / 1.5
                // ≈ 0.17 s with a 20-unit hop.
                case cardmovetype.FLIPCARDONBOARDFROMDOWNTOUP:
                    {
                        if (cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime * 1.5f);

                        float Yaim = cardboardpos[j].y;
                        float Xaim = -cardboardpos[j].x;
						
                        Vector3 cardpos = new Vector3(-Xaim, Yaim, 50);
                        float zmodifier = 104.0f - this.cardplaceindiscardpile[j];
                        zmodifier /= 104.0f;
                        cardpos.z += zmodifier;
						if ((cardtakeofftimer[j] > 0.75f) && (cardtakeofftimer[j] <= 1.0f))
                        {
                            float vmove = 1 - (this.cardtakeofftimer[j] * 4);
                            vmove *= 3.14f;
                            vmove = Mathf.Sin(vmove);
                            vmove *= 20;
                            cardpos.y -= vmove;
                            cardsprites[j].transform.localPosition = cardpos;
							if ((ttimer > 0.875f) && (this.cardtakeofftimer[j] < 0.875f))
							{
								ShowCardsFront(j);
							}
                            float flipflip = 1 - this.cardtakeofftimer[j];
                            flipflip *= 8;
                            flipflip -= 1;
                            if (flipflip < 0)
                            {
                                flipflip = -flipflip;
                            }
                            TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
                        }
                        cardsprites[j].UpdateMeshVertices();

                        if (this.cardtakeofftimer[j] <= 0.75f)
                        {
                            this.cardtakeofftimer[j] = 0;
                            this.cardmovementstatus[j] = cardmovetype.NONE;
                            this.CardToBoardEndPosition(j);
                            // The finishing frame sets the resting pose and the face, which covers
                            // frames that skipped the swap at 0.875.
                            ShowCardsFront(j);
                        }
                    }
                    break;

                // Wobbles ±10 degrees about the resting rotation for half a second (1.25 to 0.75
                // in real time), at four cycles per timer unit, which gives two full wobbles.
                case cardmovetype.SHAKEACARD:
                    {
                        if (cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        this.cardtakeofftimer[j] -= (Time.deltaTime);
                        if (this.cardtakeofftimer[j] > 0.75f)
                        {
                            float sinwave = Mathf.Sin(this.cardtakeofftimer[j] * 6.28f * 4) * 10;
                            // Rotation is rebuilt from identity and the resting angle every frame,
                            // so the wobble never accumulates.
                            cardsprites[j].transform.localRotation = Quaternion.identity;
                            cardsprites[j].transform.Rotate(0, 0, cardboardrot[j]);
                            cardsprites[j].transform.Rotate(0, 0, sinwave);
                        }
                        cardsprites[j].UpdateMeshVertices();

                        if (this.cardtakeofftimer[j] <= 0.75f)
                        {
                            this.cardtakeofftimer[j] = 0;
                            this.cardmovementstatus[j] = cardmovetype.NONE;
                            this.CardToBoardEndPosition(j);
                        }
                    }
                    break;
					
					
                // Runs at 0.75× speed. The card flips to its pending value between 1.0 and 0.75,
                // rests, then flips again between 0.3 and 0.05 to whatever cardvisiblecard holds
                // at that moment. Start timers vary between 1.25 and about 1.35, so the cards
                // don't flip in step.
                case cardmovetype.SUITCHANGERILLUSTRATION:
                    {
                        if (cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
						this.cardtakeofftimer[j] -= (Time.deltaTime * 0.75f);
						if ((this.cardtakeofftimer[j] > 0.75f) && (this.cardtakeofftimer[j] <= 1.0f))
						{
							if ((ttimer > 0.875f) && (this.cardtakeofftimer[j] < 0.875f))
							{
								ShowCardsFrontPotentialSuitChanger(j);
							}
							float flipflip = 1 - this.cardtakeofftimer[j];
							flipflip *= 8;
							flipflip -= 1;
							if (flipflip < 0)
							{
								flipflip = -flipflip;
							}
							TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
						}
						// Between the two flips the sprite is held at its resting pose.
						if ((this.cardtakeofftimer[j] > 0.5f) && (this.cardtakeofftimer[j] <= 0.75f))
                        {
							CardToBoardEndPosition(j);
						}
						if ((this.cardtakeofftimer[j] > 0.05f) && (this.cardtakeofftimer[j] <= 0.3f))
						{
							if ((ttimer > 0.175f) && (this.cardtakeofftimer[j] < 0.175f))
							{
								ShowCardsFront(j);
							}
							// Second flip centred on 0.175: (0.3 - t) × 8 - 1 is 1 at 0.3, 0 at
							// 0.175 and 1 at 0.05.
							float flipflip = 0.3f - this.cardtakeofftimer[j];
							flipflip *= 8;
							flipflip -= 1;
							if (flipflip < 0)
							{
								flipflip = -flipflip;
							}
							TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
						}
                        cardsprites[j].UpdateMeshVertices();

                        if (this.cardtakeofftimer[j] <= 0.05f)
                        {
                            this.cardtakeofftimer[j] = 0;
                            this.cardmovementstatus[j] = cardmovetype.NONE;
                            this.CardToBoardEndPosition(j);
                        }
                    }
                    break;

                // Three-second sequence: wobble, flip to the joker face (centred on 2.875), flip
                // to the pending value (centred on 2.375), wobble until 0.5, then a flip on both x
                // and y back to cardvisiblecard (centred on 0.375). The spans in between reset the
                // sprite to its resting pose.
                case cardmovetype.JOKERILLUSTRATION:
                    {
                        if (cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime);
						if (this.cardtakeofftimer[j] > 2.75f)
						{
							float sinwave = Mathf.Sin((this.cardtakeofftimer[j] - 1) * 6.28f * 4) * 10;
							cardsprites[j].transform.localRotation = Quaternion.identity;
							cardsprites[j].transform.Rotate(0, 0, cardboardrot[j]);
							cardsprites[j].transform.Rotate(0, 0, sinwave);
						}
						if ((this.cardtakeofftimer[j] > 2.25f) && (this.cardtakeofftimer[j] <= 2.5f))
						{
							float sinwave = Mathf.Sin((this.cardtakeofftimer[j] - 0.5f) * 6.28f * 4) * 10;
							cardsprites[j].transform.localRotation = Quaternion.identity;
							cardsprites[j].transform.Rotate(0, 0, cardboardrot[j]);
							cardsprites[j].transform.Rotate(0, 0, sinwave);
						}
						if ((this.cardtakeofftimer[j] > 2.75f) && (this.cardtakeofftimer[j] <= 3.0f))
						{
							if ((ttimer > 2.875f) && (this.cardtakeofftimer[j] < 2.875f))
							{
								ShowCardJoker(j);
							}
							float flipflip = 3 - this.cardtakeofftimer[j];
							flipflip *= 8;
							flipflip -= 1;
							if (flipflip < 0)
							{
								flipflip = -flipflip;
							}
							TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
						}
						if ((this.cardtakeofftimer[j] > 2.5f) && (this.cardtakeofftimer[j] <= 2.75f))
						{
							CardToBoardEndPosition(j);
						}
						if ((this.cardtakeofftimer[j] > 2.25f) && (this.cardtakeofftimer[j] <= 2.5f))
						{
							if ((ttimer > 2.375f) && (this.cardtakeofftimer[j] < 2.375f))
							{
								ShowCardsFrontPotentialSuitChanger(j);
							}
							float flipflip = 2.5f - this.cardtakeofftimer[j];
							flipflip *= 8;
							flipflip -= 1;
							if (flipflip < 0)
							{
								flipflip = -flipflip;
							}
							TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
						}
						if ((this.cardtakeofftimer[j] > 2.0f) && (this.cardtakeofftimer[j] <= 2.25f))
                        {
							CardToBoardEndPosition(j);
						}
						// This wobble span overlaps the one above between 2.25 and 2.5. It runs
						// later in the frame, so its rotation is the one that remains there.
						if ((this.cardtakeofftimer[j] > 0.5f) && (this.cardtakeofftimer[j] < 2.5f))
						{
							float sinwave = Mathf.Sin(this.cardtakeofftimer[j] * 6.28f * 4) * 10;
							cardsprites[j].transform.localRotation = Quaternion.identity;
							cardsprites[j].transform.Rotate(0, 0, cardboardrot[j]);
							cardsprites[j].transform.Rotate(0, 0, sinwave);
						}
						if ((this.cardtakeofftimer[j] > 0.25f) && (this.cardtakeofftimer[j] <= 0.5f))
						{
							if ((ttimer > 0.375f) && (this.cardtakeofftimer[j] < 0.375f))
							{
								ShowCardsFront(j);
							}
							float flipflip = 0.5f - this.cardtakeofftimer[j];
							flipflip *= 8;
							flipflip -= 1;
							if (flipflip < 0)
							{
								flipflip = -flipflip;
							}
							// This last flip squashes both axes, which is why
							// CardToBoardEndPosition also resets the y scale.
							TransformExtensions.SetLocalScaleY(cardsprites[j].transform, flipflip);
							TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
						}
						if ((this.cardtakeofftimer[j] <= 0.25f))
						{
							CardToBoardEndPosition(j);
						}
                        cardsprites[j].UpdateMeshVertices();

                        if (this.cardtakeofftimer[j] <= 0.05f)
                        {
                            this.cardtakeofftimer[j] = 0;
                            this.cardmovementstatus[j] = cardmovetype.NONE;
                            this.CardToBoardEndPosition(j);
                        }
                    }
                    break;

                // Half-second sequence: flip to the evil joker face between 0.5 and 0.25, rest,
                // then remove the card at 0.05.
                case cardmovetype.EVILJOKERREMOVE:
                    {
                        if (cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime);
						if ((this.cardtakeofftimer[j] > 0.25f) && (this.cardtakeofftimer[j] <= 0.5f))
						{
							if ((ttimer > 0.375f) && (this.cardtakeofftimer[j] < 0.375f))
							{
								ShowCardEvilJoker(j);
							}
							float flipflip = 0.5f - this.cardtakeofftimer[j];
							flipflip *= 8;
							flipflip -= 1;
							if (flipflip < 0)
							{
								flipflip = -flipflip;
							}
							TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
						}
						if ((this.cardtakeofftimer[j] > 0) && (this.cardtakeofftimer[j] <= 0.25f))
                        {
							CardToBoardEndPosition(j);
						}
                        cardsprites[j].UpdateMeshVertices();

                        if (this.cardtakeofftimer[j] <= 0.05f)
						{
                            this.cardtakeofftimer[j] = 0;
                            this.cardmovementstatus[j] = cardmovetype.NONE;
                            CardToBoardEndPosition(j);
							// Removal uses the slot stored in tile1highlightedbesti by
							// EvilJokerFindCardAndRemove. The slot is turned off before
							// SetUpAnimatedTakeOff so that any card it covered is seen as
							// uncovered there. ControlEvilJoker picks 0.6 s apart and this
							// animation lasts 0.45 s, so the stored slot is used before the next
							// pick overwrites it.
							Grid.comp.tile1highlighted = j;
							FrontEnd.comp.tilelayoutinfo[Grid.comp.tile1highlightedbesti].onoroff = 0;
							// The puzzle counts as solved here only if every slot is now off.
							bool allcardsgone = true;
							for (int k = 0; k < 104; ++k)
							{
								if (FrontEnd.comp.tilelayoutinfo[k].onoroff == 1)
								{
									allcardsgone = false;
								}
							}
							Grid.comp.UpdateScoreFromEvilJokerRemoveCard(j);
							comp.SetUpAnimatedTakeOff(Grid.comp.tile1highlighted, allcardsgone);
							Grid.comp.tile1highlighted = -1;
							// Saves progress for the current puzzle after each evil joker removal.
							PlayerProgress.UpDateSaveForThisPuzzle(Grid.comp.validGrids[0]);
							// Clearing the board this way reports the same quest and analytics
							// events as the end of ControlEvilJoker.
							if (allcardsgone)
							{
								Titles.comp.SolvePuzzle();
								eviljokercontrol = 0;
								Quests.comp.EventHappened(Quests.questType.USEANYHINT);
								Quests.comp.EventHappened(Quests.questType.USEANGRYJOKERCARD);
								Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_USEDANGRYJOKERCARD);
								suppresscardinteractions = false;
							}
                        }
                    }
                    break;

                // The timer runs down from 3.0 at 2 to 3 units per second, so one card takes about
                // 1.0 to 1.5 s. The card spins 120 degrees per unit, one full turn overall in the
                // direction of cardtakeofftimerdir. Its value switches to the shuffled one once
                // the timer drops below 1.
                case cardmovetype.SHUFFLEACARD:
                    {
                        if (cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime * cardtakeofftimerspeed[j]);
                        float sinwave = this.cardtakeofftimer[j] * 120 * cardtakeofftimerdir[j];
                        cardsprites[j].transform.localRotation = Quaternion.identity;
                        cardsprites[j].transform.Rotate(0, 0, cardboardrot[j]);
                        cardsprites[j].transform.Rotate(0, 0, sinwave);
						// The x scale is reset each frame, and the flip spans below override it
						// while they run.
						TransformExtensions.SetLocalScaleX(cardsprites[j].transform, 1);

						if (this.cardtakeofftimer[j] < 1)
						{
							cardvisiblecard[j] = cardpotentialnewvisiblecard[j];
						}

						// Face-up cards flip to their back around 2.75 and back to their face
						// around 0.5. These flips use factor 4 instead of 8, so each lasts half a
						// timer unit.
						if (cardboardupordown[j] == 1)
						{
							if ((this.cardtakeofftimer[j] > 2.5f) && (this.cardtakeofftimer[j] <= 3.0f))
							{
								if ((ttimer > 2.75f) && (this.cardtakeofftimer[j] < 2.75f))
								{
									ShowCardsBack(j);
								}
								float flipflip = 3 - this.cardtakeofftimer[j];
								flipflip *= 4;
								flipflip -= 1;
								if (flipflip < 0)
								{
									flipflip = -flipflip;
								}
								TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
							}
							if ((this.cardtakeofftimer[j] > 0.25f) && (this.cardtakeofftimer[j] <= 0.75f))
							{
								if ((ttimer > 0.5f) && (this.cardtakeofftimer[j] < 0.5f))
								{
									ShowCardsFront(j);
								}
								float flipflip = 0.75f - this.cardtakeofftimer[j];
								flipflip *= 4;
								flipflip -= 1;
								if (flipflip < 0)
								{
									flipflip = -flipflip;
								}
								TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
							}
						}

                        // tshrink is 0 at timer 3, 1 at 1.5 and 0 again at 0. Adding -pos ×
                        // tshrink pulls the card to the origin at mid-shuffle and back to its slot
                        // at the end, while the sine and cosine terms swirl it by up to 200 units.
                        // Example: timer 2.25 gives (3 - 2.25) / 1.5 = 0.5, so it is halfway in.
                        Vector3 cardpos = this.cardboardpos[j];
						float newx = -cardpos.x;
						float newy = -cardpos.y;
						float tshrink = this.cardtakeofftimer[j];
						if (tshrink > 1.5f)
						{
							tshrink = 3 - tshrink;
						}
						tshrink /= 1.5f;
						newx *= tshrink;
						newy *= tshrink;
						float wavex = Mathf.Sin(this.cardtakeofftimer[j] * 6.28f);
						wavex *= 200 * cardtakeofftimerdir[j] * tshrink;
						cardpos.x += wavex;
						float wavey = Mathf.Cos(this.cardtakeofftimer[j] * 3.14f + 1.57f);
						wavey *= 200 * cardtakeofftimerdir[j] * tshrink;
						cardpos.y += wavey;
						cardpos.x += newx;
						cardpos.y += newy;
                        cardsprites[j].transform.localPosition = cardpos;
                        cardsprites[j].UpdateMeshVertices();

                        // Any card that finishes here clears suppresscardinteractions.
                        if (this.cardtakeofftimer[j] <= 0.05f)
                        {
                            this.cardtakeofftimer[j] = 0;
                            this.cardmovementstatus[j] = cardmovetype.NONE;
                            this.CardToBoardEndPosition(j);
                            suppresscardinteractions = false;
                        }
                    }
                    break;

                // The timer starts at 1.1 and runs at half speed, so the card waits 0.2 s and then
                // flies for 0.5 s to the undo pile at x = 510, with a 200-unit arc. At mid-flight
                // it shows the undo face and adds one undo card to the stock. At the end it shows
                // its back and returns to the deck pose.
                case cardmovetype.DECKTOUNDOPILE:
                    {
                        if (this.cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime / 2.0f);
						if (this.cardtakeofftimer[j] <= 1)
						{
							float wtimer = this.cardtakeofftimer[j] * 4;
							float wtimer2;
							if (wtimer > 3)
							{
								wtimer -= 3;
								wtimer2 = wtimer;
							}
							else
							{
								wtimer = wtimer2 = 0;
							}

							float Xaim = -510;
							Vector3 cardpos = new Vector3(-Xaim, -400, 50);
							cardpos.x -= cardxadd[j] * wtimer;
							if (this.cardtakeofftimer[j] > 0.75f)
							{
								float vmove = 1 - (this.cardtakeofftimer[j] * 4);
								vmove *= 3.14f;
								vmove = Mathf.Sin(vmove);
								vmove *= 200;
								cardpos.y -= vmove;
								if ((ttimer > 0.875f) && (this.cardtakeofftimer[j] < 0.875f))
								{
									// Starts the undo button's info bounce.
									Grid.comp.undobuttoninfobounce = 0.01f;
									PlayerProgress.Setnumundocards(PlayerProgress.Getnumundocards() + 1);
									ShowCardsUndo(j);
								}
							   
								float flipflip = 1 - this.cardtakeofftimer[j];
								flipflip *= 8;
								flipflip -= 1;
								if (flipflip < 0)
								{
									flipflip = -flipflip;
								}
								TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
							}
							cardsprites[j].transform.localPosition = cardpos;
							cardsprites[j].transform.localRotation = Quaternion.identity;
							// Tilt is (t - 0.75) × 24 - 3, which gives 3 degrees at t = 1 and -3
							// at t = 0.75.
							float tbit = (this.cardtakeofftimer[j] - 0.75f) * 24;
							tbit -= 3;
							cardsprites[j].transform.Rotate(0, 0, tbit);

							cardsprites[j].UpdateMeshVertices();

							if (this.cardtakeofftimer[j] <= 0.75f)
							{
								// Marks the undo power-up as available and reveals its button once
								// the card has landed.
								PlayerProgress.Setundocardavailable();
								Grid.comp.undobutton.hiddenRecursive = false;
								this.cardtakeofftimer[j] = 0;
								this.cardmovementstatus[j] = cardmovetype.NONE;
								this.ShowCardsBack(j);
								this.CardToDeckEndPosition(j);
							}
						}
                    }
                    break;
					
				// Same as DECKTOUNDOPILE, but for the shuffle pile at x = 370 and the shuffle
				// stock and button.
				case cardmovetype.DECKTSHUFFLEPILE:
                    {
                        if (this.cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime / 2.0f);
						if (this.cardtakeofftimer[j] <= 1)
						{
							float wtimer = this.cardtakeofftimer[j] * 4;
							float wtimer2;
							if (wtimer > 3)
							{
								wtimer -= 3;
								wtimer2 = wtimer;
							}
							else
							{
								wtimer = wtimer2 = 0;
							}

							float Xaim = -370;
							Vector3 cardpos = new Vector3(-Xaim, -400, 50);
							cardpos.x -= cardxadd[j] * wtimer;
							if (this.cardtakeofftimer[j] > 0.75f)
							{
								float vmove = 1 - (this.cardtakeofftimer[j] * 4);
								vmove *= 3.14f;
								vmove = Mathf.Sin(vmove);
								vmove *= 200;
								cardpos.y -= vmove;
								if ((ttimer > 0.875f) && (this.cardtakeofftimer[j] < 0.875f))
								{
									Grid.comp.shufflebuttoninfobounce = 0.01f;
									PlayerProgress.Setnumshufflecards(PlayerProgress.Getnumshufflecards() + 1);
									ShowCardsShuffle(j);
								}
							   
								float flipflip = 1 - this.cardtakeofftimer[j];
								flipflip *= 8;
								flipflip -= 1;
								if (flipflip < 0)
								{
									flipflip = -flipflip;
								}
								TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
							}
							cardsprites[j].transform.localPosition = cardpos;
							cardsprites[j].transform.localRotation = Quaternion.identity;
							float tbit = (this.cardtakeofftimer[j] - 0.75f) * 24;
							tbit -= 3;
							cardsprites[j].transform.Rotate(0, 0, tbit);

							cardsprites[j].UpdateMeshVertices();

							if (this.cardtakeofftimer[j] <= 0.75f)
							{
								PlayerProgress.Setshufflecardavailable();
								Grid.comp.shufflebutton.hiddenRecursive = false;
								this.cardtakeofftimer[j] = 0;
								this.cardmovementstatus[j] = cardmovetype.NONE;
								this.ShowCardsBack(j);
								this.CardToDeckEndPosition(j);
							}
						}
                    }
                    break;
					
				// Same as DECKTOUNDOPILE, but for the free-move pile at x = 230 and the free-move
				// stock and button.
				case cardmovetype.DECKTOFREEMOVEPILE:
                    {
                        if (this.cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime / 2.0f);
						if (this.cardtakeofftimer[j] <= 1)
						{
							float wtimer = this.cardtakeofftimer[j] * 4;
							float wtimer2;
							if (wtimer > 3)
							{
								wtimer -= 3;
								wtimer2 = wtimer;
							}
							else
							{
								wtimer = wtimer2 = 0;
							}

							float Xaim = -230;
							Vector3 cardpos = new Vector3(-Xaim, -400, 50);
							cardpos.x -= cardxadd[j] * wtimer;
							if (this.cardtakeofftimer[j] > 0.75f)
							{
								float vmove = 1 - (this.cardtakeofftimer[j] * 4);
								vmove *= 3.14f;
								vmove = Mathf.Sin(vmove);
								vmove *= 200;
								cardpos.y -= vmove;
								if ((ttimer > 0.875f) && (this.cardtakeofftimer[j] < 0.875f))
								{
									Grid.comp.freecardinfobounce = 0.01f;
									PlayerProgress.Setnumfreemovecards(PlayerProgress.Getnumfreemovecards() + 1);
									ShowCardsFreeMove(j);
								}
							   
								float flipflip = 1 - this.cardtakeofftimer[j];
								flipflip *= 8;
								flipflip -= 1;
								if (flipflip < 0)
								{
									flipflip = -flipflip;
								}
								TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
							}
							cardsprites[j].transform.localPosition = cardpos;
							cardsprites[j].transform.localRotation = Quaternion.identity;
							float tbit = (this.cardtakeofftimer[j] - 0.75f) * 24;
							tbit -= 3;
							cardsprites[j].transform.Rotate(0, 0, tbit);

							cardsprites[j].UpdateMeshVertices();

							if (this.cardtakeofftimer[j] <= 0.75f)
							{
								PlayerProgress.Setfreemovecardavailable();
								Grid.comp.freecardbutton.hiddenRecursive = false;
								this.cardtakeofftimer[j] = 0;
								this.cardmovementstatus[j] = cardmovetype.NONE;
								this.ShowCardsBack(j);
								this.CardToDeckEndPosition(j);
							}
						}
                    }
                    break;

                // Same flight as DECKTOUNDOPILE, to the suit-changer pile at x = -510. Unlike the
                // first three piles, this case leaves the rotation alone.
                case cardmovetype.DECKTOSUITCHANGERPILE:
                    {
                        if (this.cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime / 2.0f);
						if (this.cardtakeofftimer[j] <= 1)
						{
							float wtimer = this.cardtakeofftimer[j] * 4;
							float wtimer2;
							if (wtimer > 3)
							{
								wtimer -= 3;
								wtimer2 = wtimer;
							}
							else
							{
								wtimer = wtimer2 = 0;
							}

							float Xaim = 510;
							Vector3 cardpos = new Vector3(-Xaim, -400, 50);
							cardpos.x -= cardxadd[j] * wtimer;
							if (this.cardtakeofftimer[j] > 0.75f)
							{
								float vmove = 1 - (this.cardtakeofftimer[j] * 4);
								vmove *= 3.14f;
								vmove = Mathf.Sin(vmove);
								vmove *= 200;
								cardpos.y -= vmove;
								if ((ttimer > 0.875f) && (this.cardtakeofftimer[j] < 0.875f))
								{
									Grid.comp.changerbuttoninfobounce = 0.01f;
									PlayerProgress.Setnumchangercards(PlayerProgress.Getnumchangercards() + 1);
									ShowCardsSuitChanger(j);
								}

								float flipflip = 1 - this.cardtakeofftimer[j];
								flipflip *= 8;
								flipflip -= 1;
								if (flipflip < 0)
								{
									flipflip = -flipflip;
								}
								TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
							}
							cardsprites[j].transform.localPosition = cardpos;

							cardsprites[j].UpdateMeshVertices();

							if (this.cardtakeofftimer[j] <= 0.75f)
							{
								PlayerProgress.Setchangercardavailable();
								Grid.comp.changerbutton.hiddenRecursive = false;
								this.cardtakeofftimer[j] = 0;
								this.cardmovementstatus[j] = cardmovetype.NONE;
								this.ShowCardsBack(j);
								this.CardToDeckEndPosition(j);
							}
						}
                    }
                    break;

                // Same flight as DECKTOSUITCHANGERPILE, to the joker pile at x = -230, with the
                // joker stock and button.
                case cardmovetype.DECKTOJOKERPILE:
                    {
                        if (this.cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime / 2.0f);
						if (this.cardtakeofftimer[j] <= 1)
						{
							float wtimer = this.cardtakeofftimer[j] * 4;
							float wtimer2;
							if (wtimer > 3)
							{
								wtimer -= 3;
								wtimer2 = wtimer;
							}
							else
							{
								wtimer = wtimer2 = 0;
							}

							float Xaim = 230;
							Vector3 cardpos = new Vector3(-Xaim, -400, 50);
							cardpos.x -= cardxadd[j] * wtimer;
							if (this.cardtakeofftimer[j] > 0.75f)
							{
								float vmove = 1 - (this.cardtakeofftimer[j] * 4);
								vmove *= 3.14f;
								vmove = Mathf.Sin(vmove);
								vmove *= 200;
								cardpos.y -= vmove;
								if ((ttimer > 0.875f) && (this.cardtakeofftimer[j] < 0.875f))
								{
									Grid.comp.jokerbuttoninfobounce = 0.01f;
									PlayerProgress.Setnumjokercards(PlayerProgress.Getnumjokercards() + 1);
									ShowCardJoker(j);
								}
							   
								float flipflip = 1 - this.cardtakeofftimer[j];
								flipflip *= 8;
								flipflip -= 1;
								if (flipflip < 0)
								{
									flipflip = -flipflip;
								}
								TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
							}
							cardsprites[j].transform.localPosition = cardpos;

							cardsprites[j].UpdateMeshVertices();

							if (this.cardtakeofftimer[j] <= 0.75f)
							{
								PlayerProgress.Setjokercardavailable();
								Grid.comp.jokerbutton.hiddenRecursive = false;
								this.cardtakeofftimer[j] = 0;
								this.cardmovementstatus[j] = cardmovetype.NONE;
								this.ShowCardsBack(j);
								this.CardToDeckEndPosition(j);
							}
						}
                    }
                    break;

                // Same flight as DECKTOSUITCHANGERPILE, to the evil joker pile at x = -370, with
                // the evil joker stock and button.
                case cardmovetype.DECKTOEVILJOKERPILE:
                    {
                        if (this.cardtakeofftimer[j] <= 0)
                        {
                            break;
                        }
                        float ttimer = this.cardtakeofftimer[j];
                        this.cardtakeofftimer[j] -= (Time.deltaTime / 2.0f);
						if (this.cardtakeofftimer[j] <= 1)
						{
							float wtimer = this.cardtakeofftimer[j] * 4;
							float wtimer2;
							if (wtimer > 3)
							{
								wtimer -= 3;
								wtimer2 = wtimer;
							}
							else
							{
								wtimer = wtimer2 = 0;
							}

							float Xaim = 370;
							Vector3 cardpos = new Vector3(-Xaim, -400, 50);
							cardpos.x -= cardxadd[j] * wtimer;
							if (this.cardtakeofftimer[j] > 0.75f)
							{
								float vmove = 1 - (this.cardtakeofftimer[j] * 4);
								vmove *= 3.14f;
								vmove = Mathf.Sin(vmove);
								vmove *= 200;
								cardpos.y -= vmove;
								if ((ttimer > 0.875f) && (this.cardtakeofftimer[j] < 0.875f))
								{
									Grid.comp.eviljokerbuttoninfobounce = 0.01f;
									PlayerProgress.Setnumeviljokercards(PlayerProgress.Getnumeviljokercards() + 1);
									ShowCardEvilJoker(j);
								}
							   
								float flipflip = 1 - this.cardtakeofftimer[j];
								flipflip *= 8;
								flipflip -= 1;
								if (flipflip < 0)
								{
									flipflip = -flipflip;
								}
								TransformExtensions.SetLocalScaleX(cardsprites[j].transform, flipflip);
							}
							cardsprites[j].transform.localPosition = cardpos;

							cardsprites[j].UpdateMeshVertices();

							if (this.cardtakeofftimer[j] <= 0.75f)
							{
								PlayerProgress.Seteviljokercardavailable();
								Grid.comp.eviljokerbutton.hiddenRecursive = false;
								this.cardtakeofftimer[j] = 0;
								this.cardmovementstatus[j] = cardmovetype.NONE;
								this.ShowCardsBack(j);
								this.CardToDeckEndPosition(j);
							}
						}
                    }
                    break;
            }
        }
    }
	

    /// <summary>
    /// Reverses the most recent recorded move. The sprite at UndoQueue[queuepos] is looked up in
    /// cardposindeck. If it came from a deck slot it flies back to the deck and both deck counters
    /// go up; otherwise its board slot is switched on again and it flies back there. Either way it
    /// is tinted yellow and fades to its ideal colour over a second, and this step's queue entries
    /// are cleared to -1.
    /// </summary>
    public void UndoLastMove()
    {
        int deckplace = 0;
        int undoThis = UndoQueue[queuepos];
        // An entry of -1 means there is nothing to undo.
        if (undoThis != -1)
        {
            int tileplace = UndoQueue[queuepos];
            for (int o = 0; o < 104; ++o)
            {
                if (cardposindeck[o] == UndoQueue[queuepos])
                {
                    deckplace = o;
                }
            }
            // The sprite leaves the discard order.
            cardplaceindiscardpile[tileplace] = -1;
            UndoQueue[queuepos] = -1;

			PackedStats1Queue[queuepos] = -1;
			PackedStats2Queue[queuepos] = -1;
			PackedStats3Queue[queuepos] = -1;
			PackedStats4Queue[queuepos] = -1;
			PackedStats5Queue[queuepos] = -1;
			PointsScoreQueue[queuepos] = -1;

            queuepos--;
			if (queuepos < 0)
			{
				queuepos = 0;
			}

            // Slot numbers from numcardsoninitialboard upward are deck slots.
            if (deckplace >= numcardsoninitialboard)
            {
                numcardsindeck++;
                numcardsvisibleindeck++;
                tilelayoutinfo[tileplace].col2 = Color.yellow;
                tilelayoutinfo[tileplace].colorprogram = colprog.FADE2TOIDEAL;
                tilelayoutinfo[tileplace].colorprogramcontrol = 0;
                tilelayoutinfo[tileplace].colorprogramspeed = 1;
                tilelayoutinfo[tileplace].colorprogramactive = true;
                cardmovementstatus[tileplace] = cardmovetype.DISCARDTODECK;
                // The card starts 160 units right of the deck spot, which is the discard pile at x
                // = 80.
                cardxadd[tileplace] = -160;
                cardyadd[tileplace] = 0;
                cardscaleadd[tileplace] = 0.7f - cardsprites[tileplace].size.x / cardsSpritesSize[0].x;
                cardtakeofftimer[tileplace] = 1.0f;
            }
            else
            {
                // This turns the slot back on. deckplace is a slot index here.
                tilelayoutinfo[deckplace].onoroff = 1;
                tilelayoutinfo[tileplace].col2 = Color.yellow;
                tilelayoutinfo[tileplace].colorprogram = colprog.FADE2TOIDEAL;
                tilelayoutinfo[tileplace].colorprogramcontrol = 0;
                tilelayoutinfo[tileplace].colorprogramspeed = 1;
                tilelayoutinfo[tileplace].colorprogramactive = true;
                // Recomputes the slot's resting position without moving the sprite
                // (returnwithoutsetting is true), so the flight has its target in cardboardpos.
                TranslateOneTileCoordstoScreenSpace(deckplace, true);
                cardmovementstatus[tileplace] = cardmovetype.DISCARDTOBOARD;
                // Offsets run from the discard pile at (80, -400) to the slot.
                cardxadd[tileplace] = cardboardpos[tileplace].x - 80;
                cardyadd[tileplace] = cardboardpos[tileplace].y - -400;
                cardscaleadd[tileplace] = 0.7f - cardsprites[tileplace].size.x / cardsSpritesSize[0].x;
                cardtakeofftimer[tileplace] = 1.0f;
            }
			// Grid restores its stats for the undone card.
			Grid.comp.UpdateStatsOnUndo(tileplace);

			Sfx.instance.Play("whoosh");
            Grid.comp.tile1highlighted = -1;
            numcardsindiscardpile--;
            SetNumCardsLeftText();
        }
    }

    /// <summary>
    /// May rig the deck top. Each call lowers the stored likelihood level, then with a chance set
    /// by that level it compares the deck top with the uncovered face-up board cards. If the top
    /// already fits one of them nothing changes. Otherwise, for the first board card that any deck
    /// card can fit, the topmost fitting deck card is swapped onto the top. It reads
    /// cardposindeck[104 - numcardsindeck], so it expects a non-empty deck.
    /// </summary>
    public void ManageDeckOrder()
    {
        bool okaytomakechange = false;

        // The level is read before it is lowered. Draws below 80, 50, 30, 20 or 10 allow a change
        // for levels 0 to 4, and any other level never changes the deck.
        int liklihoodofgoodcard = PlayerProgress.GetLiklihoodOfGoodCard();
        PlayerProgress.DecreaseGoodCardLiklihood();

        int rand1 = TextDataCreator.GetIntRandomRange(0, 100);
        if ((liklihoodofgoodcard == 0) && (rand1 < 80))
        {
            okaytomakechange = true;
        }
        if ((liklihoodofgoodcard == 1) && (rand1 < 50))
        {
            okaytomakechange = true;
        }
        if ((liklihoodofgoodcard == 2) && (rand1 < 30))
        {
            okaytomakechange = true;
        }
        if ((liklihoodofgoodcard == 3) && (rand1 < 20))
        {
            okaytomakechange = true;
        }
        if ((liklihoodofgoodcard == 4) && (rand1 < 10))
        {
            okaytomakechange = true;
        }


        if (okaytomakechange)
        {
            // First pass: return early if the current top already fits an uncovered face-up board
            // card.
            for (int i = 0; i < 104; ++i)
            {
                int valthere = cardposindeck[i];
                // valthere is the sprite in slot i. It must be on the board and face up, and none
                // of its blocker slots may still be on.
                if ((tilelayoutinfo[i].onoroff == 1) && (cardboardupordown[valthere] == 1))
                {
                    bool notfree = false;
                    for (int j = 0; j < 4; ++j)
                    {
                        if ((cardblockdata[valthere * 4 + j] != -1) && (tilelayoutinfo[cardblockdata[valthere * 4 + j]].onoroff == 1))
                        {
                            notfree = true;
                        }
                    }

                    if (notfree == false)
                    {
                        // Board rank from the current face value. Example: value 44 gives suit 44
                        // / 13 = 3 and rank 44 - 39 = 5.
                        int boardrank = cardvisiblecard[valthere] / 13;
                        boardrank = cardvisiblecard[valthere] - (boardrank * 13);
                        int newvalue = -1;

                        int p = numcardsindeck;
                        newvalue = cardposindeck[104 - p];

                        // Deck rank comes from the sprite number, newvalue / 2, which is the value
                        // InitialSetupOfCards gave the sprite. Example: sprite 57 gives 28, so
                        // suit 2 and rank 2.
                        int deckrank = newvalue / 2 / 13;
                        deckrank = newvalue / 2 - (deckrank * 13);

                        notfree = false;
                        // Ranks fit when they differ by 1, or by 12 for an ace and a king (ranks 0
                        // and 12).
                        if ((deckrank - boardrank) == 1)
                        {
                            notfree = true;
                        }
                        if ((deckrank - boardrank) == -1)
                        {
                            notfree = true;
                        }
                        if ((deckrank - boardrank) == 12)
                        {
                            notfree = true;
                        }
                        if ((deckrank - boardrank) == -12)
                        {
                            notfree = true;
                        }

                        if (notfree == true)
                        {
                            return;
                        }
                    }
                }
            }
            // Second pass: look for a fitting card deeper in the deck.
            for (int i = 0; i < 104; ++i)
            {
                int valthere = cardposindeck[i];
                if ((tilelayoutinfo[i].onoroff == 1) && (cardboardupordown[valthere] == 1))
                {
                    bool notfree = false;
                    for (int j = 0; j < 4; ++j)
                    {
                        if ((cardblockdata[valthere * 4 + j] != -1) && (tilelayoutinfo[cardblockdata[valthere * 4 + j]].onoroff == 1))
                        {
                            notfree = true;
                        }
                    }

                    if (notfree == false)
                    {
                        int boardrank = cardvisiblecard[valthere] / 13;
                        boardrank = cardvisiblecard[valthere] - (boardrank * 13);
                        int newvalue = -1;
                        // occ counts down, so 104 - occ walks from the deck top (104 -
                        // numcardsindeck) toward the bottom at 103.
                        for (int occ = numcardsindeck; occ > 0; --occ)
                        {
                            newvalue = cardposindeck[104 - occ];

                            int deckrank = newvalue / 2 / 13;
                            deckrank = newvalue / 2 - (deckrank * 13);

                            notfree = false;
                            if ((deckrank - boardrank) == 1)
                            {
                                notfree = true;
                            }
                            if ((deckrank - boardrank) == -1)
                            {
                                notfree = true;
                            }
                            if ((deckrank - boardrank) == 12)
                            {
                                notfree = true;
                            }
                            if ((deckrank - boardrank) == -12)
                            {
                                notfree = true;
                            }

                            if (notfree == true)
                            {
                                // The found card and the current top trade places.
                                int savetemp = cardposindeck[104 - numcardsindeck];
                                cardposindeck[104 - numcardsindeck] = cardposindeck[104 - occ];
                                cardposindeck[104 - occ] = savetemp;
                                return;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only when no deck cards remain visible and neither the five-more offer nor the solved
    /// sequence is running. Each uncovered board card is loaded into Grid's highlight fields and
    /// tested with SeeIfThisCardCanBeRemoved(false). If none passes, the FIVE_MORE_CARDS popup is
    /// queued. When a move is found the highlight is cleared; when none is, the highlight is left
    /// on the last card tested.
    /// </summary>
    public void SeeIfNoMovesAvailable()
    {
		if (Grid.comp.showingfivemore)
		{
			return;
		}
		if (Grid.comp.solvedsequencestarted)
		{
			return;
		}
		if (numcardsvisibleindeck == 0)
        {
            bool movepossible = false;
            int numfound = 0;
            int lasttested = -1;
			int lasttestedbesti = -1;
            int currentdecktop = -1;
            if (numcardsindeck > 0)
            {
                // The deck top, if the deck has cards.
                currentdecktop = cardposindeck[104 - numcardsindeck];
            }
			for (int i = 0; i < 104; ++i)
            {
                int cardtotest = cardposindeck[i];
                // The deck-top slot passes the blocker check here but is never offered to the
                // removal test.
                if (tilelayoutinfo[i].onoroff == 1 || cardtotest == currentdecktop)
                {
                    bool notfree = false;
                    for (int j = 0; j < 4; ++j)
                    {
                        if ((cardblockdata[cardtotest * 4 + j] != -1) && (tilelayoutinfo[cardblockdata[cardtotest * 4 + j]].onoroff == 1))
                        {
                            notfree = true;
                        }
                    }
                    if (notfree == false)
                    {
                        lasttested = cardtotest;
						lasttestedbesti = i;

						if (lasttested != currentdecktop)
						{
							Grid.comp.tile1highlighted = lasttested;
							Grid.comp.tile1highlightedbesti = lasttestedbesti;
							if (Grid.comp.SeeIfThisCardCanBeRemoved(false))
							{
								numfound++;
							}
						}
                    }
                }
            }
			
			if (comp.numcardsvisibleindeck == 0)
			{
				if (lasttested == currentdecktop)
				{
					lasttested = -1;
				}
			}
			
            if (numfound != 0)
            {
                movepossible = true;
				Grid.comp.tile1highlighted = -1;
				Grid.comp.tile1highlightedbesti = -1;
            }

            if (movepossible == false)
            {
				// Marks the five-more offer as showing, which blocks further checks, and resets
				// the progress reveal.
				Grid.comp.showingfivemore = true;
				Grid.comp.puzzlesolved = false;
				Popup.comp.QueueAPopup(Popup.popupid.FIVE_MORE_CARDS);
                Grid.comp.revealprogressspritestatus = 0;
            }
        }
    }


    // This is selecting card t1 from the deck and moving it to the discard pile
    public void SetupDeckCardToDiscardPile(int t1, bool updatestatstext)
    {
        // t1 is a deck slot, and deckcard is the card sprite that sits in that slot.
        int deckcard = cardposindeck[t1];
        // The snapshot goes in at the current position before it advances, one below the entry
        // that records this card.
        PackStats();
        queuepos++;
        // Only positions below 103 are recorded, although queuepos still advances past that.
        if (queuepos < 103)
        {
            UndoQueue[queuepos] = deckcard;
        }
        numcardsindiscardpile++;
        numcardsindeck--;
        numcardsvisibleindeck--;
        numcardsplayedfromdeck++;
        // Once the last visible deck card is drawn, face-down sprites below y = -300 (the deck
        // stack) are deactivated.
        if (numcardsvisibleindeck == 0)
        {
            for (int i = 0; i < 104; ++i)
            {
                if (cardboardupordown[i] == 0)
                {
                    if (cardsprites[i].gameObject.transform.localPosition.y < -300)
                    {
                        cardsprites[i].gameObject.SetActive(false);
                    }
                }
            }
        }
        cardsprites[deckcard].gameObject.SetActive(true);
        cardmovementstatus[deckcard] = cardmovetype.DECKTODISCARD;
        // Offsets start from the card's current x and end at the pile at x = 80; y stays at -400.
        cardxadd[deckcard] = 80 - cardsprites[deckcard].transform.localPosition.x;
        cardyadd[deckcard] = 0;
        cardscaleadd[deckcard] = 0;
        cardtakeofftimer[deckcard] = 1;
        cardplaceindiscardpile[deckcard] = numcardsindiscardpile;
        // Marked face up now; the face itself appears mid-flip.
        cardboardupordown[deckcard] = 1;
		FrontEnd.comp.SetNumCardsLeftText();

        if (updatestatstext)
        {
			Grid.comp.UpdateStatsOnDeckToDiscard();
        }
    }

    public void SetupDeckCardToUndoPile(int t1)
    {
        // Sends the deck card in slot t1 to the undo pile at x = 510. The 1.1 timer gives a short
        // pause before the flight. The stock increase and button reveal happen inside the move
        // case.
        int deckcard = cardposindeck[t1];
        cardsprites[deckcard].gameObject.SetActive(true);
        cardmovementstatus[deckcard] = cardmovetype.DECKTOUNDOPILE;
        cardxadd[deckcard] = 510 - cardsprites[deckcard].transform.localPosition.x;
        cardyadd[deckcard] = 0;
        cardscaleadd[deckcard] = 0;
        cardtakeofftimer[deckcard] = 1.1f;
        Sfx.instance.Play("fanfare3");
    }

    public void SetupDeckCardToShufflePile(int t1)
    {
        // Sends the deck card in slot t1 to the shuffle pile at x = 370; the stock increase
        // happens inside the move case.
        int deckcard = cardposindeck[t1];
        cardsprites[deckcard].gameObject.SetActive(true);
        cardmovementstatus[deckcard] = cardmovetype.DECKTSHUFFLEPILE;
        cardxadd[deckcard] = 370 - cardsprites[deckcard].transform.localPosition.x;
        cardyadd[deckcard] = 0;
        cardscaleadd[deckcard] = 0;
        cardtakeofftimer[deckcard] = 1.1f;
        Sfx.instance.Play("fanfare3");
    }

    public void SetupDeckCardToFreeMovePile(int t1)
    {
        // Sends the deck card in slot t1 to the free-move pile at x = 230; the stock increase
        // happens inside the move case.
        int deckcard = cardposindeck[t1];
        cardsprites[deckcard].gameObject.SetActive(true);
        cardmovementstatus[deckcard] = cardmovetype.DECKTOFREEMOVEPILE;
        cardxadd[deckcard] = 230 - cardsprites[deckcard].transform.localPosition.x;
        cardyadd[deckcard] = 0;
        cardscaleadd[deckcard] = 0;
        cardtakeofftimer[deckcard] = 1.1f;
        Sfx.instance.Play("fanfare3");
    }

    public void SetupDeckCardToSuitChangerPile(int t1)
    {
        // Sends the deck card in slot t1 to the suit-changer pile at x = -510; the stock increase
        // happens inside the move case.
        int deckcard = cardposindeck[t1];
        cardsprites[deckcard].gameObject.SetActive(true);
        cardmovementstatus[deckcard] = cardmovetype.DECKTOSUITCHANGERPILE;
        cardxadd[deckcard] = -510 - cardsprites[deckcard].transform.localPosition.x;
        cardyadd[deckcard] = 0;
        cardscaleadd[deckcard] = 0;
        cardtakeofftimer[deckcard] = 1.1f;
        Sfx.instance.Play("fanfare3");
    }

    public void SetupDeckCardToJokerPile(int t1)
    {
        // Sends the deck card in slot t1 to the joker pile at x = -230; the stock increase happens
        // inside the move case.
        int deckcard = cardposindeck[t1];
        cardsprites[deckcard].gameObject.SetActive(true);
        cardmovementstatus[deckcard] = cardmovetype.DECKTOJOKERPILE;
        cardxadd[deckcard] = -230 - cardsprites[deckcard].transform.localPosition.x;
        cardyadd[deckcard] = 0;
        cardscaleadd[deckcard] = 0;
        cardtakeofftimer[deckcard] = 1.1f;
        Sfx.instance.Play("fanfare3");
    }

    public void SetupDeckCardToEvilJokerPile(int t1)
    {
        // Sends the deck card in slot t1 to the evil joker pile at x = -370; the stock increase
        // happens inside the move case.
        int deckcard = cardposindeck[t1];
        cardsprites[deckcard].gameObject.SetActive(true);
        cardmovementstatus[deckcard] = cardmovetype.DECKTOEVILJOKERPILE;
        cardxadd[deckcard] = -370 - cardsprites[deckcard].transform.localPosition.x;
        cardyadd[deckcard] = 0;
        cardscaleadd[deckcard] = 0;
        cardtakeofftimer[deckcard] = 1.1f;
        Sfx.instance.Play("fanfare3");
    }


    // This is selecting card t1 and telling it to fly off to the discard pile
    public void SetUpAnimatedTakeOff(int t1, bool solved)
    {
		// Records the move and sends board sprite t1 flying to the discard pile, or to (0, 130)
		// when solved. The caller must already have turned t1's slot off, because afterwards every
		// face-down board card left with no blocker is turned face up.
		PackStats();
		
        queuepos++;
        if (queuepos < 103)
        {
            UndoQueue[queuepos] = t1;
        }
        numcardsindiscardpile++;
		float Yaim = -400;
		if (solved)
		{
			Yaim = 130;
		}
        cardmovementstatus[t1] = cardmovetype.BOARDTODISCARD;
        // Offsets run from the sprite's current position to the target, so the flight starts
        // exactly where the card lies.
        cardxadd[t1] = 80 - cardsprites[t1].transform.localPosition.x;
		cardyadd[t1] = Yaim - cardsprites[t1].transform.localPosition.y;
		cardscaleadd[t1] = 0.7f - cardsprites[t1].size.x / cardsSpritesSize[0].x;
        cardtakeofftimer[t1] = 1.0f;
        cardplaceindiscardpile[t1] = numcardsindiscardpile;
		// Restarts the end-of-puzzle countdown on every removal; DealWithAnimatedTakeOff only uses
		// it during the solved sequence.
		takeofftimer2 = 1;
		float flipdelay = 0;
		for (int i = 0; i < 104; ++i)
		{
		    int iii = comp.cardposindeck[i];
		    // Candidates are on-board sprites that are still face down.
		    if ((comp.tilelayoutinfo[i].onoroff == 1) && (cardboardupordown[iii] == 0))
		    {
		        bool notfreetocheck = false;
		        for (int w = 0; (w < 4) && (notfreetocheck == false); ++w)
		        {
		            if ((comp.cardblockdata[iii * 4 + w] != -1) && (comp.tilelayoutinfo[comp.cardblockdata[iii * 4 + w]].onoroff == 1))
		            {
		                notfreetocheck = true;
		            }
		        }
		        if (notfreetocheck == false)
		        {
					// The card is marked face up at once, so later checks treat it as face up
					// while its flip is still pending.
					cardboardupordown[iii] = 1;
		            cardmovementstatus[iii] = cardmovetype.FLIPCARDONBOARDFROMDOWNTOUP;
		            // Each flip starts 0.1 timer units after the previous one, about 0.07 s at the
		            // flip's 1.5× rate, so newly uncovered cards turn over in a ripple.
		            cardtakeofftimer[iii] = 1.25f + flipdelay;
		            flipdelay += 0.1f;
		        }
		    }
		}
	}

    public void ShakeWrongCards(int topdiscard)
    {
		// Suit and rank of the sprite topdiscard; the scan below shakes every uncovered face-up
		// board card whose rank neighbours this one.
		int cardsuit = comp.cardvisiblecard[topdiscard] / 13;
		int cardnums = comp.cardvisiblecard[topdiscard] - (cardsuit * 13);
		for (int i = 0; i < 104; ++i)
		{
		    if (comp.tilelayoutinfo[i].onoroff == 1)
            {
				bool notfreetocheck = true;
				
				int iii = comp.cardposindeck[i];
				
                if (cardboardupordown[iii] == 1 && notfreetocheck)
                {
					int cardsuit2 = comp.cardvisiblecard[iii] / 13;
					int cardnums2 = comp.cardvisiblecard[iii] - (cardsuit2 * 13);
					
					bool canbepicked = false;
					if ((cardnums - cardnums2) == 1)
					{
						canbepicked = true;
					}
					if ((cardnums - cardnums2) == -1)
					{
						canbepicked = true;
					}
					if ((cardnums - cardnums2) == 12)
					{
						canbepicked = true;
					}
					if ((cardnums - cardnums2) == -12)
					{
						canbepicked = true;
					}
					
					// canbepicked is reused here as a covered flag: it becomes true if any blocker
					// slot is still on, and the card shakes only when it stays false.
					if (canbepicked == true)
					{
						canbepicked = false;
						for (int w = 0; (w < 4) && (canbepicked == false); ++w)
						{
							if ((comp.cardblockdata[iii * 4 + w] != -1) && (comp.tilelayoutinfo[comp.cardblockdata[iii * 4 + w]].onoroff == 1))
							{
								canbepicked = true;
							}
						}
						if (canbepicked == false)
						{
							cardmovementstatus[iii] = cardmovetype.SHAKEACARD;
							cardtakeofftimer[iii] = 1.25f;
						}
					}
					
                }
            }
		}
	}
	
	public void SuitchangerAllFaceUpCards()
	{
        // Starts the suit-change animation on every face-up board card, covered or not. The new
        // value is stored in cardpotentialnewvisiblecard without being committed.
        shakeallfaceuptimer = 2;
		for (int i = 0; i < 104; ++i)
		{
		    if (comp.tilelayoutinfo[i].onoroff == 1)
            {
				bool notfreetocheck = true;
				
				int iii = comp.cardposindeck[i];
				
                if (cardboardupordown[iii] == 1 && notfreetocheck)
                {
					int cardvalue = comp.cardvisiblecard[iii];
					// Suits move in the cycle 0 → 1 → 3 → 2 → 0 and the rank is kept: value 5
					// becomes 18, 20 becomes 46, 30 becomes 4 and 45 becomes 32.
					if (cardvalue < 13)
					{
						cardvalue += 13;
					}
					else if ((cardvalue >= 13) && (cardvalue < 26))
					{
						cardvalue += 26;
					}
					else if ((cardvalue >= 26) && (cardvalue < 39))
					{
						cardvalue -= 26;
					}
					else
					{
						cardvalue -= 13;
					}
					
					cardpotentialnewvisiblecard[iii] = cardvalue;
					
					cardmovementstatus[iii] = cardmovetype.SUITCHANGERILLUSTRATION;
					// Random extra of up to about 0.1 staggers the flips between cards.
					cardtakeofftimer[iii] = 1.25f + (TextDataCreator.GetIntRandomRange(0, 100) / 1000.0f);
					
                }
            }
		}
	}

	/// <summary>
	/// Commits the same suit change to cardvisiblecard and snaps each card to rest. It recomputes
	/// from cardvisiblecard instead of reading the stored pending value, so each call rotates the
	/// suits one more step.
	/// </summary>
	public void SuitchangerSetAllFaceUpCardsTonewSuit()
	{
		for (int i = 0; i < 104; ++i)
		{
		    if (comp.tilelayoutinfo[i].onoroff == 1)
            {
				int iii = comp.cardposindeck[i];
				
                if (cardboardupordown[iii] == 1)
                {
					int cardvalue = comp.cardvisiblecard[iii];
					if (cardvalue < 13)
					{
						cardvalue += 13;
					}
					else if ((cardvalue >= 13) && (cardvalue < 26))
					{
						cardvalue += 26;
					}
					else if ((cardvalue >= 26) && (cardvalue < 39))
					{
						cardvalue -= 26;
					}
					else
					{
						cardvalue -= 13;
					}
					
					comp.cardvisiblecard[iii] = cardvalue;
					comp.cardpotentialnewvisiblecard[iii] = cardvalue;
					
					ShowCardsFront(iii);
					
					cardtakeofftimer[iii] = 0;
					
					cardmovementstatus[iii] = cardmovetype.NONE;
					CardToBoardEndPosition(iii);
                }
            }
		}
	}
	
	/// <summary>
	/// Applies the sprite and value recorded by JokerSwitchAFaceUpCard, so it only has meaning
	/// after that call.
	/// </summary>
	public void JokerSetCardToNewVersion()
	{
		int iii = JokerCardToChange;
		int nv = JokerWhattoChangeTo;
		comp.cardvisiblecard[iii] = nv;
		comp.cardpotentialnewvisiblecard[iii] = nv;
		ShowCardsFront(iii);
		cardtakeofftimer[iii] = 0;
		cardmovementstatus[iii] = cardmovetype.NONE;
		CardToBoardEndPosition(iii);
	}
	
	public void JokerSwitchAFaceUpCard()
	{
        // Starting at a slot drawn from GetIntRandomRange(0, 20) and wrapping past 103, picks the
        // first on, uncovered, face-up card and gives it a value that neighbours the top discard.
        // If no card qualifies, only shakeallfaceuptimer changes.
        shakeallfaceuptimer = 3.1f;
		int i = TextDataCreator.GetIntRandomRange(0, 20);
		for (int ii = 0; ii < 104; ++ii)
		{
		    if (comp.tilelayoutinfo[i].onoroff == 1)
            {
				bool cardisfree = true;
				
				int iii = comp.cardposindeck[i];
				for (int w = 0; (w < 4) && (cardisfree == true); ++w)
				{
					if ((comp.cardblockdata[iii * 4 + w] != -1) && (comp.tilelayoutinfo[comp.cardblockdata[iii * 4 + w]].onoroff == 1))
					{
						cardisfree = false;
					}
				}

				if (cardboardupordown[iii] == 1 && cardisfree)
				{
					// work out what to change it to
					int newval = 0;
					int discardnum = -1;
					// The top discard is the sprite whose discard place equals the pile count.
					for (int j = 0; j < 104; ++j)
					{
						if (comp.cardplaceindiscardpile[j] == comp.numcardsindiscardpile)
						{
							discardnum = j;
						}
					}
					newval = GetAGoodCard(comp.cardvisiblecard[discardnum]);
					
					JokerCardToChange = iii;
					JokerWhattoChangeTo = newval;
					
					// The new value is only pending until the joker animation and
					// JokerSetCardToNewVersion apply it.
					cardpotentialnewvisiblecard[iii] = newval;
					
					cardmovementstatus[iii] = cardmovetype.JOKERILLUSTRATION;
					cardtakeofftimer[iii] = 3.0f;
					
					return;
				}
            }
			i++;
			if (i > 103)
			{
				i -= 104;
			}
		}
	}
	
	/// <summary>
	/// Keeps the rank, picks a suit from val2 / 25 and steps the value by ±1, wrapping only at 0
	/// and 51. The result always neighbours the input's rank. Example: suit 2, rank 5, +1 gives 26
	/// + 5 + 1 = 32 (rank 6); suit 1, rank 12, +1 gives 26, rank 0 of suit 2; suit 0, rank 0, -1
	/// gives -1 + 52 = 51, rank 12.
	/// </summary>
	private int GetAGoodCard(int cardtomatch)
	{
		int w1 = cardtomatch / 13;
		int w2 = cardtomatch - (w1 * 13);
		
		int val1 = TextDataCreator.GetIntRandomRange(0, 100);
		int sign = 1;
		if (val1 < 50)
		{
			sign = -1;
		}

		int val2 = TextDataCreator.GetIntRandomRange(0, 100);
		val2 /= 25;// (giving a number from 0-3)
		int n = (val2 * 13) + w2;
		n += sign;
		if (n < 0)
		{
			n += 52;
		}
		if (n > 51)
		{
			n -= 52;
		}
		
		return n;
	}
	
	/// <summary>
	/// Once eviljokercontrol is set nonzero, this runs the sequence on elapsed time. Up to five
	/// cards are removed at 0.05, 0.65, 1.25, 1.85 and 2.45 seconds, each firing on the frame the
	/// clock crosses that mark. After 2.5 s it resets the control, re-enables interaction and
	/// reports the quest and analytics events.
	/// </summary>
	public void ControlEvilJoker()
	{
		if (eviljokercontrol != 0)
		{
			// Interaction stays blocked on every frame of the sequence.
			suppresscardinteractions = true;
			float twas = eviljokercontrol;
			eviljokercontrol += Time.deltaTime;
			// twas < mark <= new fires each mark exactly once, however the frame times fall.
			if ((twas < 0.05f) && (eviljokercontrol >= 0.05f))
			{
				EvilJokerFindCardAndRemove();
			}
			if ((twas < 0.65f) && (eviljokercontrol >= 0.65f))
			{
				EvilJokerFindCardAndRemove();
			}
			if ((twas < 1.25f) && (eviljokercontrol >= 1.25f))
			{
				EvilJokerFindCardAndRemove();
			}
			if ((twas < 1.85f) && (eviljokercontrol >= 1.85f))
			{
				EvilJokerFindCardAndRemove();
			}
			if ((twas < 2.45f) && (eviljokercontrol >= 2.45f))
			{
				EvilJokerFindCardAndRemove();
			}

			if (eviljokercontrol > 2.50f)
			{
                eviljokercontrol = 0;
				suppresscardinteractions = false;
				Quests.comp.EventHappened(Quests.questType.USEANYHINT);
				Quests.comp.EventHappened(Quests.questType.USEANGRYJOKERCARD);
				Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_USEDANGRYJOKERCARD);
			}
		}
	}
	
	public void EvilJokerFindCardAndRemove()
	{
		// find a free card to remove
		int i = TextDataCreator.GetIntRandomRange(0, 20);
		for (int ii = 0; ii < 104; ++ii)
		{
		    if (comp.tilelayoutinfo[i].onoroff == 1)
            {
				int iii = comp.cardposindeck[i];
				bool cardisfree = true;
				for (int w = 0; (w < 4) && (cardisfree == true); ++w)
				{
					if ((comp.cardblockdata[iii * 4 + w] != -1) && (comp.tilelayoutinfo[comp.cardblockdata[iii * 4 + w]].onoroff == 1))
					{
						cardisfree = false;
					}
				}
                if (cardboardupordown[iii] == 1 && cardisfree == true)
                {
					Grid.comp.tile1highlightedbesti = i;

					cardmovementstatus[iii] = cardmovetype.EVILJOKERREMOVE;
                    cardtakeofftimer[iii] = 0.5f;
					
					Sfx.instance.Play("whoosh");
                    return;
                }
            }
			i++;
			if (i > 103)
			{
				i -= 104;
			}
		}
	}
	
	// shuffle cards
	public void StartShuffleCards()
	{
		// Shuffles the face values among all on-board cards. It collects them in slot order, makes
		// 30 random swaps of two positions (which may coincide), then hands them back in slot
		// order as pending values. Every on-board card starts SHUFFLEACARD with a random speed of
		// 2 to 3 and a random spin direction. Face-down cards also get new values, but only
		// face-up ones flip visibly.
		int[] cardnumsorder = new int[104];
		suppresscardinteractions = true;
		int j = 0;
		for (int i = 0; i < 104; ++i)
		{
		    if (comp.tilelayoutinfo[i].onoroff == 1)
            {
				int occ = comp.cardposindeck[i];
				
				cardnumsorder[j] = comp.cardvisiblecard[occ];
				
				j++;
            }
		}
		for (int i = 0; i < 30; ++i)
		{
			// j is the number of on-board cards collected, so the swaps stay within the filled
			// part of the array.
			int a = TextDataCreator.GetIntRandomRange(0, j);
			int b = TextDataCreator.GetIntRandomRange(0, j);
			int c = cardnumsorder[a];
			cardnumsorder[a] = cardnumsorder[b];
			cardnumsorder[b] = c;
		}
		j = 0;
		for (int i = 0; i < 104; ++i)
		{
		    if (comp.tilelayoutinfo[i].onoroff == 1)
            {
				int occ = comp.cardposindeck[i];
				
				cardpotentialnewvisiblecard[occ] = cardnumsorder[j];
				
               	cardmovementstatus[occ] = FrontEnd.cardmovetype.SHUFFLEACARD;
    	        cardtakeofftimer[occ] = 3.0f;
				
				// Speed is 2 plus a draw divided by 100, so the 3-unit countdown lasts roughly 1.0
				// to 1.5 s.
				cardtakeofftimerspeed[occ] = 2 + (TextDataCreator.GetIntRandomRange(0, 100) / 100.0f);
				
				float tTaketimedir = TextDataCreator.GetIntRandomRange(0, 100);
				if (tTaketimedir < 50)
				{
					tTaketimedir = 1;
				}
				else
				{
					tTaketimedir = -1;
				}
				cardtakeofftimerdir[occ] = tTaketimedir;
				
				j++;
            }
		}
	}
	
	public void ShakeFaceUpCards()
	{
        // Shakes every uncovered face-up board card.
        shakeallfaceuptimer = 2;
		for (int i = 0; i < 104; ++i)
		{
		    if (comp.tilelayoutinfo[i].onoroff == 1)
            {
				bool notfreetocheck = true;
				
				int iii = comp.cardposindeck[i];
				
                if (cardboardupordown[iii] == 1 && notfreetocheck)
                {
				
					bool notfree = false;
					for (int w = 0; (w < 4) && (notfree == false); ++w)
					{
						if ((comp.cardblockdata[iii * 4 + w] != -1) && (comp.tilelayoutinfo[comp.cardblockdata[iii * 4 + w]].onoroff == 1))
						{
							notfree = true;
						}
					}
					if (notfree == false)
					{
						cardmovementstatus[iii] = cardmovetype.SHAKEACARD;
						cardtakeofftimer[iii] = 1.25f;
					}
					
                }
            }
		}
	}

    /// <summary>
    /// Rest pose on the discard pile: x = 80 jittered by up to ±3, z from the discard order, size
    /// 0.7 of the base card, x scale back to 1 after a flip, and a random tilt of up to ±3 degrees.
    /// </summary>
    public void CardToDiscardEndPosition(int t1)
    {
        Vector3 cardpos = new Vector3();
        cardpos.x = 80 + (TextDataCreator.GetIntRandomRange(-150, 150) / 50.0f);
        cardpos.y = -400;
        cardpos.z = 50;
        float zmodifier = 104.0f - this.cardplaceindiscardpile[t1];
        zmodifier /= 104.0f;
        cardpos.z += zmodifier;
        cardsprites[t1].transform.localPosition = cardpos;
        TransformExtensions.SetLocalScaleX(cardsprites[t1].transform, 1);
        cardsprites[t1].size.x = 0.7f * cardsSpritesSize[0].x;
        cardsprites[t1].size.y = 0.7f * cardsSpritesSize[0].y;
        cardsprites[t1].UpdateMeshVertices();
        cardsprites[t1].transform.localRotation = Quaternion.identity;
        cardsprites[t1].transform.Rotate(0, 0, (TextDataCreator.GetIntRandomRange(-150,150)/50.0f) );
    }
    /// <summary>
    /// Deck cards go to their stored resting position. A sprite found in a board slot is sent to
    /// the deck spot (-80, -400) instead, keeping its slot's z. Both end with size 0.7 and the
    /// 4-degree deck tilt.
    /// </summary>
    public void CardToDeckEndPosition(int t1)
    {
        Vector3 cardpos = cardboardpos[t1];

        int deckplace = 0;
        for (int o = 0; o < 104; ++o)
        {
            if (cardposindeck[o] == t1)
            {
                deckplace = o;
            }
        }
        if (deckplace < numcardsoninitialboard)
        {
            cardpos.x = -80;
            cardpos.y = -400;
        }

        cardsprites[t1].transform.localPosition = cardpos;
        TransformExtensions.SetLocalScaleX(cardsprites[t1].transform, 1);
        cardsprites[t1].size.x = 0.7f * cardsSpritesSize[0].x;
        cardsprites[t1].size.y = 0.7f * cardsSpritesSize[0].y;
        cardsprites[t1].UpdateMeshVertices();
        cardsprites[t1].transform.localRotation = Quaternion.identity;
        cardsprites[t1].transform.Rotate(0, 0, 4);
    }
    /// <summary>
    /// Deck pose for sprite t1 with z taken from position i: z = 100 - (104 - i) / 100, so i = 54
    /// gives 99.5 and a higher i gives a larger z. This is the same formula as the deck branch of
    /// TranslateOneTileCoordstoScreenSpace.
    /// </summary>
    public void ForceCardToDeckEndPosition(int t1, int i)
    {
        Vector3 cardpos = cardboardpos[t1];

        cardpos.x = -80;
        cardpos.y = -400;

        float zmodifier = (104 - i) / 100.0f;
		zmodifier = 100.0f - zmodifier;
        cardpos.z = zmodifier;

        cardsprites[t1].transform.localPosition = cardpos;
        TransformExtensions.SetLocalScaleX(cardsprites[t1].transform, 1);
        cardsprites[t1].size.x = 0.7f * cardsSpritesSize[0].x;
        cardsprites[t1].size.y = 0.7f * cardsSpritesSize[0].y;
        cardsprites[t1].UpdateMeshVertices();
        cardsprites[t1].transform.localRotation = Quaternion.identity;
        cardsprites[t1].transform.Rotate(0, 0, 4);
    }
    /// <summary>
    /// Restores the resting pose from cardboardpos and cardboardrot and resets both scale axes,
    /// because the joker sequence also squashes y.
    /// </summary>
    public void CardToBoardEndPosition(int t1)
    {
        Vector3 cardpos = cardboardpos[t1];

        cardsprites[t1].transform.localPosition = cardpos;
		TransformExtensions.SetLocalScaleY(cardsprites[t1].transform, 1);
        TransformExtensions.SetLocalScaleX(cardsprites[t1].transform, 1);
        cardsprites[t1].size.x = 0.7f * cardsSpritesSize[0].x;
        cardsprites[t1].size.y = 0.7f * cardsSpritesSize[0].y;
        cardsprites[t1].UpdateMeshVertices();
        cardsprites[t1].transform.localRotation = Quaternion.identity;
        cardsprites[t1].transform.Rotate(0, 0, cardboardrot[t1]);
    }


    /// <summary>
    /// Builds the map. It looks up 61 atlas entries, then clones 400 sprites named "col,row" for a
    /// 25 × 16 grid, all starting at the origin with the first texture, and hides them.
    /// SetpuzzleMapContainerHiddenRecursive walks these 400 sprites, so they must exist before it
    /// runs.
    /// </summary>
    public void CreatePuzzleMap(NuiRoot root)
    {
        puzzleBackgroundContainer = NuiContainer.Create("puzzleBackgroundContainer", new Vector2(0, 0));
        puzzleBackgroundContainer.parent = root;

        puzzleMapIconSprites = new SuSprite[400];
        puzzleMapIconSpritesminUV = new Vector2[61];
        puzzleMapIconSpritesmaxUV = new Vector2[61];
        puzzleMapIconSpritesSize = new Vector2[61];

        Vector2 v;
        string[] data1 = {
                             "Map_Easy_ldull.png", "Map_Easy_lbright.png", "Map_Easy_op.png", "Icon_Map_Frame.png", "Icon_Map_Frame.png", "Icon_Map_Frame.png", "Icon_Map_Frame.png",
                             "Map_Normal_ldull.png", "Map_Normal_lbright.png", "Map_Normal_op.png", "Icon_Map_Frame.png", "Icon_Map_Frame.png", "Icon_Map_Frame.png", "Icon_Map_Frame.png",
                             "Map_Hard_ldull.png", "Map_Hard_lbright.png", "Map_Hard_op.png", "Icon_Map_Frame.png", "Icon_Map_Frame.png", "Icon_Map_Frame.png", "Icon_Map_Frame.png",
							 "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png","Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png",
							 "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png", "Map_Acs.png",
                             "Icon_Map_Frame.png", "Icon_Reveal0.png", "Icon_Reveal1.png", "Icon_Reveal2.png", "Icon_Reveal3.png", "Icon_Reveal4.png", "Icon_Reveal5.png", "Icon_Reveal6.png", "Icon_Reveal7.png"
                         };
        Transform tParent = SpriteExample.instance.MainAtlasSpriteToClone.transform.parent;
        TextureAtlas mainTextureAtlas = Example.comp.gridBlendRenderer.textureAtlas;
        Vector2 minUV = Vector2.zero;
        Vector2 maxUV = Vector2.one;
        // Every name in the list must exist in the main atlas, since each lookup result is read
        // without a check.
        for (int i = 0; i < 61; ++i)
        {
            TextureAtlas.SubTexture subTexture = mainTextureAtlas.GetSubTexture(data1[i]);
            minUV = subTexture.uvMin;
            maxUV = subTexture.uvMax;
            Vector2 sizhold = new Vector2(subTexture.frame.width, subTexture.frame.height);

            puzzleMapIconSpritesminUV[i] = minUV;
            puzzleMapIconSpritesmaxUV[i] = maxUV;
            puzzleMapIconSpritesSize[i] = sizhold;
        }
        v.x = 0;
        v.y = 0;
        for (int addoffsetFirst = 0; addoffsetFirst < 16; ++addoffsetFirst)
        {
            for (int addoffset = 0; addoffset < 25; ++addoffset)
            {
                string name = string.Format("{0},{1}", addoffset, addoffsetFirst);
                SuSprite onetile = (SuSprite)GameObject.Instantiate(SpriteExample.instance.MainAtlasSpriteToClone);
                onetile.name = name;
                onetile.transform.parent = tParent;
                onetile.transform.localPosition = new Vector3(v.x, v.y, 0);

                onetile.size = puzzleMapIconSpritesSize[0];
                onetile.minUV = puzzleMapIconSpritesminUV[0];
                onetile.maxUV = puzzleMapIconSpritesmaxUV[0];
                puzzleMapIconSprites[addoffset + (addoffsetFirst * 25)] = onetile;
            }
        }
        SetpuzzleMapContainerHiddenRecursive(true);
        puzzleBackgroundContainer.hiddenRecursive = true;
    }



    /// <summary>
    /// Queues a SNAPTOIDEAL program; the colour appears on the next UpdateTileColors, applied to
    /// cardsprites[tilenum].
    /// </summary>
    public void SetCardColour(int tilenum, Color col)
    {
        tilelayoutinfo[tilenum].idealcol = col;
        tilelayoutinfo[tilenum].colorprogram = colprog.SNAPTOIDEAL;
        tilelayoutinfo[tilenum].colorprogramactive = true;
    }



    /// <summary>
    /// Deals a puzzle. It picks the layout for the current deal, resets the per-sprite arrays,
    /// places the 104 sprites into random slots and copies the layout into slots 0 to n - 1. The
    /// remaining slots are switched off as the deck. Everything is placed on screen, and only then
    /// are the blockers computed, because that pass reads the sprite positions.
    /// </summary>
    public void InitialSetupOfCards(int pnum)
    {
        // Deal 1 uses pnum, while deals 2 and 3 use Grid.comp.puzzledoing.
        int layoutnum = TextDataCreator.comp.GetDeal1LayoutNumber(pnum);
        if (comp.dealOneTwoOrThree == 2)
        {
            layoutnum = TextDataCreator.comp.GetDeal2LayoutNumber(Grid.comp.puzzledoing);
        }
        if (comp.dealOneTwoOrThree == 3)
        {
            layoutnum = TextDataCreator.comp.GetDeal3LayoutNumber(Grid.comp.puzzledoing);
        }
        int numTilesInPuzzle = TextDataCreator.comp.getNumTilesInPuzzle(layoutnum);
        numcardsoninitialboard = numTilesInPuzzle;
        numcardsindeck = 104 - numTilesInPuzzle;
        numcardsplayedfromdeck = 0;

		okaytogiveahelpercard = false;
		// A draw below 300 out of GetIntRandomRange(0, 1000) allows a helper card.
		if (TextDataCreator.GetIntRandomRange(0, 1000) < 300)
		{
			okaytogiveahelpercard = true;
			helpercardtogive = TextDataCreator.GetIntRandomRange(0, 5);
		}

        if (dealOneTwoOrThree == 0)
        {
            dealOneTwoOrThree = 1;
        }
        if (dealOneTwoOrThree == 1)
        {
            // Only the first deal takes its visible deck count from the puzzle data; later deals
            // keep the current count.
            numcardsvisibleindeck = TextDataCreator.comp.Getinitialcardsindeck(pnum);
        }
        // At least two deck cards are shown, even when the count is lower.
        if (numcardsvisibleindeck <= 1)
        {
            numcardsvisibleindeck = 2;
        }


        int[] xco = new int[104];
        int[] yco = new int[104];
        int[] zco = new int[104];
        int[] rot = new int[104];
        int[] upordown = new int[104];
        for (int o = 0; o < 104; ++o)
        {
            cardposindeck[o] = -1;
            cardwaittimer[o] = 0;
            cardplaceindiscardpile[o] = -1;
            cardboardupordown[o] = 0;
            // Sprite o starts as value o / 2, giving two copies of each of the 52 values.
            cardvisiblecard[o] = o / 2;
            cardpotentialnewvisiblecard[o] = cardvisiblecard[o];
        }
        // Random placement with linear probing: if slot g is taken, the search moves forward,
        // wrapping at 103, to the next free slot. With 104 sprites and 104 slots every sprite
        // lands, and cardposindeck ends as a permutation.
        for (int o = 0; o < 104; ++o)
        {
            int g = TextDataCreator.GetIntRandomRange(0, 103);
            if (cardposindeck[g] == -1)
            {
                cardposindeck[g] = o;
            }
            else
            {
                bool placed = false;
                for (int i = 0; ((placed == false) && (i < 104)); ++i)
                {
                    g++;
                    if (g > 103)
                    {
                        g -= 104;
                    }
                    if (cardposindeck[g] == -1)
                    {
                        cardposindeck[g] = o;
                        placed = true;
                    }
                }
            }
        }
        for (int i = 0; i < numTilesInPuzzle; ++i)
        {
            xco[i] = TextDataCreator.comp.getTileXCoordfromPuzzle(i, layoutnum);
            yco[i] = TextDataCreator.comp.getTileYCoordfromPuzzle(i, layoutnum);
            zco[i] = TextDataCreator.comp.getTileZCoordfromPuzzle(i, layoutnum);
            rot[i] = TextDataCreator.comp.getTileRotfromPuzzle(i, layoutnum);
            upordown[i] = TextDataCreator.comp.getTileUpOrDownfromPuzzle(i, layoutnum);
        }
        int currentTypeOfCardX = 0;
        int currentTypeOfCardY = 0;
        int currentTypeOfCardZ = 0;
        for (int i = 0; i < numTilesInPuzzle; ++i)
        {
            currentTypeOfCardX = xco[i];
            currentTypeOfCardY = yco[i];
            currentTypeOfCardZ = zco[i];

            tilelayoutinfo[i].xco = currentTypeOfCardX;
            tilelayoutinfo[i].yco = currentTypeOfCardY;
            tilelayoutinfo[i].zco = currentTypeOfCardZ;
            tilelayoutinfo[i].onoroff = 1;
            tilelayoutinfo[i].rot = rot[i];
            tilelayoutinfo[i].upordown = upordown[i];
        }
        // Slots beyond the layout form the deck, face down.
        for (int i = numTilesInPuzzle; i < 104; ++i)
        {
			tilelayoutinfo[i].onoroff = 0;
            ShowCardsBack(cardposindeck[i]);
        }

        // Without forceit this only sets the target when idealscale is not already 0.7.
        CalculateIdealTileCoordstoScreenSpace(false);

        // The view starts at its target, so the first frame shows no easing.
        lastactualxadd = actualxadd = idealxadd;
        lastactualyadd = actualyadd = idealyadd;
        lastactualscale = actualscale = idealscale;

        TranslateTileCoordstoScreenSpace();
        SwitchAllCardsOnOff(true);

        CalculateBlockingData();
    }



    /// <summary>
    /// Fills cardblockdata from on-screen geometry. Each card is a rectangle whose corners are
    /// pulled in to 85% of the half-diagonal and rotated by the sprite's z angle. Two cards overlap
    /// when any corner of one lies inside the other. The sprite with the larger z gets the other's
    /// slot as a blocker, and higher grid layers get smaller z, so upper tiles block lower ones.
    /// All cards use sprite 0's size, and a fifth blocker is dropped.
    /// </summary>
    private void CalculateBlockingData()
    {
		for (int i = 0; i < 104; ++i)
		{
			cardblockdata[i * 4] = -1;
			cardblockdata[i * 4 + 1] = -1;
			cardblockdata[i * 4 + 2] = -1;
			cardblockdata[i * 4 + 3] = -1;
		}
		float w1 = comp.cardsprites[0].size.x / 2.0f;
		float w2 = comp.cardsprites[0].size.y / 2.0f;
		// w0 is the squared half-diagonal, and w3 is 85% of the half-diagonal, so slight edge
		// overlaps don't count. w4 is the corner's angle from the vertical axis, atan(w1 / w2).
		float w0 = (w1 * w1) + (w2 * w2);
		float w3 = Mathf.Sqrt(w0);
		w3 *= 0.85f;
		
		float w4 = w1 / w2;
		w4 = Mathf.Atan(w4);
		
		for (int i = 0; i < 104; ++i)
		{
		    int iii = comp.cardposindeck[i];
		    if (comp.tilelayoutinfo[i].onoroff == 1)
            {
				float cdp1 = comp.cardsprites[iii].gameObject.transform.localPosition.x;
				float cdp2 = comp.cardsprites[iii].gameObject.transform.localPosition.y;
				
				// The Euler z angle in degrees is converted to radians (÷ 360 × 6.2832) and
				// negated to match the corner formulas.
				float c4 = -comp.cardsprites[iii].gameObject.transform.eulerAngles.z;
                c4 /= 360.0f;
                c4 *= 6.2832f;
				float w5 = w4 + c4;
				Vector2[] cp = new Vector2[4];
				cp[0].x = -w3 * Mathf.Sin(w5);
				cp[0].y = -w3 * Mathf.Cos(w5);
				w5 = -w4 + c4;
				cp[1].x = -w3 * Mathf.Sin(w5);
				cp[1].y = -w3 * Mathf.Cos(w5);
				cp[2].x = -cp[0].x;
				cp[2].y = -cp[0].y;
				cp[3].x = -cp[1].x;
				cp[3].y = -cp[1].y;
				
				cp[0].x += cdp1;
				cp[0].y += cdp2;
				cp[1].x += cdp1;
				cp[1].y += cdp2;
				cp[2].x += cdp1;
				cp[2].y += cdp2;
				cp[3].x += cdp1;
				cp[3].y += cdp2;
				
				// The pair loop only takes j above i, so each overlapping pair is handled once.
				for (int j = i + 1; j < 104; ++j)
				{
					int jjj = comp.cardposindeck[j];
					if (comp.tilelayoutinfo[j].onoroff == 1)
					{
						float cdp3 = comp.cardsprites[jjj].gameObject.transform.localPosition.x;
						float cdp4 = comp.cardsprites[jjj].gameObject.transform.localPosition.y;
				
						float cdp3a = cdp1 - cdp3;
						float cdp3b = cdp2 - cdp4;
						// Pairs whose centres are farther apart than √(2 × w0) are skipped without
						// the corner test.
						if ((cdp3a * cdp3a + cdp3b * cdp3b) < w0 * 2)
						{
						    float c4a = -comp.cardsprites[jjj].gameObject.transform.eulerAngles.z;
                            c4a /= 360.0f;
							c4a *= 6.2832f;
							w5 = w4 + c4a;
							Vector2[] cp2 = new Vector2[4];
							cp2[0].x = -w3 * Mathf.Sin(w5);
							cp2[0].y = -w3 * Mathf.Cos(w5);
							w5 = -w4 + c4a;
							cp2[1].x = -w3 * Mathf.Sin(w5);
							cp2[1].y = -w3 * Mathf.Cos(w5);
							cp2[2].x = -cp2[0].x;
							cp2[2].y = -cp2[0].y;
							cp2[3].x = -cp2[1].x;
							cp2[3].y = -cp2[1].y;
							
							
							cp2[0].x += cdp3;
							cp2[0].y += cdp4;
							cp2[1].x += cdp3;
							cp2[1].y += cdp4;
							cp2[2].x += cdp3;
							cp2[2].y += cdp4;
							cp2[3].x += cdp3;
							cp2[3].y += cdp4;
							
							bool match = false;
							// Point-in-quad test: a corner is inside when its cross product
							// against all four edges, taken in order, is negative. Both directions
							// are tested, since either rectangle's corners may be the ones inside.
							for (int k = 0; (k < 4) && (match == false); ++k)
							{
							    float calcn;
							    calcn = (cp2[0].x - cp[k].x) * (cp2[0].y - cp2[1].y) - (cp2[0].y - cp[k].y) * (cp2[0].x - cp2[1].x);
                                if (calcn < 0)
                                {
                                    calcn = (cp2[1].x - cp[k].x) * (cp2[1].y - cp2[2].y) - (cp2[1].y - cp[k].y) * (cp2[1].x - cp2[2].x);
                                    if (calcn < 0)
                                    {
                                        calcn = (cp2[2].x - cp[k].x) * (cp2[2].y - cp2[3].y) - (cp2[2].y - cp[k].y) * (cp2[2].x - cp2[3].x);
                                        if (calcn < 0)
                                        {
                                            calcn = (cp2[3].x - cp[k].x) * (cp2[3].y - cp2[0].y) - (cp2[3].y - cp[k].y) * (cp2[3].x - cp2[0].x);
                                            if (calcn < 0)
                                            {
                                                match = true;
                                            }
                                        }
                                    }
                                }
							}
							if (match == false)
							{
								for (int k = 0; (k < 4) && (match == false); ++k)
								{
									float calcn;
								    calcn = (cp[0].x - cp2[k].x) * (cp[0].y - cp[1].y) - (cp[0].y - cp2[k].y) * (cp[0].x - cp[1].x);
									if (calcn < 0)
									{
										calcn = (cp[1].x - cp2[k].x) * (cp[1].y - cp[2].y) - (cp[1].y - cp2[k].y) * (cp[1].x - cp[2].x);
										if (calcn < 0)
										{
											calcn = (cp[2].x - cp2[k].x) * (cp[2].y - cp[3].y) - (cp[2].y - cp2[k].y) * (cp[2].x - cp[3].x);
											if (calcn < 0)
											{
												calcn = (cp[3].x - cp2[k].x) * (cp[3].y - cp[0].y) - (cp[3].y - cp2[k].y) * (cp[3].x - cp[0].x);
												if (calcn < 0)
												{
													match = true;
												}
											}
										}
									}
								}
							}

						    if (match == true)
                            {
								// The sprite with the larger z lies underneath, and the other slot
								// is written into its first free blocker entry.
								float c1 = comp.cardsprites[iii].gameObject.transform.localPosition.z;
								float c2 = comp.cardsprites[jjj].gameObject.transform.localPosition.z;
								if (c2 < c1)
								{
									match = false;
									for (int k = 0; (k < 4) && (match == false); ++k)
									{
										if (cardblockdata[iii * 4 + k] == -1)
										{
											cardblockdata[iii * 4 + k] = j;
											match = true;
										}
									}
								}
								else
								{
									match = false;
									for (int k = 0; (k < 4) && (match == false); ++k)
									{
										if (cardblockdata[jjj * 4 + k] == -1)
										{
											cardblockdata[jjj * 4 + k] = i;
											match = true;
										}
									}
								}
                            }
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// Counts pairs of slots that are both on and have isfree 1 within the same group of four
    /// consecutive slots (0–3, 4–7 and so on). Example: slot 5 checks slots 6 and 7 only, and slot
    /// 3 checks none. The last slot is never the first of a pair.
    /// </summary>
    public int CalculateNumberOfPossibleMatches()
    {
        int layoutnum = TextDataCreator.comp.GetDeal1LayoutNumber(Grid.comp.puzzledoing);
        if (comp.dealOneTwoOrThree == 2)
        {
            layoutnum = TextDataCreator.comp.GetDeal2LayoutNumber(Grid.comp.puzzledoing);
        }
        if (comp.dealOneTwoOrThree == 3)
        {
            layoutnum = TextDataCreator.comp.GetDeal3LayoutNumber(Grid.comp.puzzledoing);
        }
        int numTilesInPuzzle = TextDataCreator.comp.getNumTilesInPuzzle(layoutnum);

        int nummatches = 0;
        for (int i = 0; i < numTilesInPuzzle - 1; ++i)
        {
            if ((tilelayoutinfo[i].onoroff == 1) && (tilelayoutinfo[i].isfree == 1))
            {
                int j8 = i / 4;
                int j4 = ((j8 + 1) * 4) - i;
                for (int k = 1; k < j4; ++k)
                {
                    if ((tilelayoutinfo[i + k].onoroff == 1) && (tilelayoutinfo[i + k].isfree == 1))
                    {
                        nummatches++;
                    }
                }
            }
        }

        return nummatches;
    }



    /// <summary>
    /// Snaps every on slot's colour entry to (1, 0.5, 0.5).
    /// </summary>
    public void PaintBoardRed()
    {
        Color col = Color.white;
        col.g = 0.5f;
        col.b = 0.5f;
        for (int i = 0; i < 104; ++i)
        {
            if (tilelayoutinfo[i].onoroff == 1)
            {
                tilelayoutinfo[i].idealcol = col;
                tilelayoutinfo[i].colorprogram = colprog.SNAPTOIDEAL;
                tilelayoutinfo[i].colorprogramactive = true;
            }
        }
    }


    /// <summary>
    /// True for an on slot whose sprite is face up; it does not consult cardblockdata.
    /// </summary>
    public bool IsThisTileFree(int i)
    {
        if (tilelayoutinfo[i].onoroff == 1)
        {
            int cardat = cardposindeck[i];
            if (cardboardupordown[cardat] == 1)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Centres the layout. It finds the column and row extent of the on slots, sets idealxadd to 23
    /// × (right margin - left margin) on a 0–160 grid, and sets idealyadd the same way with 31 on a
    /// 0–80 grid. Example: columns 60 to 90 give 23 × (70 - 60) = 230. With no slots on, the start
    /// values make both 0.
    /// </summary>
    public void CalculateIdealTileCoordstoScreenSpace(bool forceit)
    {
        int lowestx = 160;
        int highestx = 0;
        int lowesty = 80;
        int highesty = 0;
        for (int i = 0; i < 104; ++i)
        {
            if (tilelayoutinfo[i].onoroff == 1)
            {
                if (tilelayoutinfo[i].xco < lowestx)
                {
                    lowestx = tilelayoutinfo[i].xco;
                }
                if (tilelayoutinfo[i].xco > highestx)
                {
                    highestx = tilelayoutinfo[i].xco;
                }
                if (tilelayoutinfo[i].yco < lowesty)
                {
                    lowesty = tilelayoutinfo[i].yco;
                }
                if (tilelayoutinfo[i].yco > highesty)
                {
                    highesty = tilelayoutinfo[i].yco;
                }
            }
        }
        float midpointx = ((lowestx * -23) + 23 * (160 - highestx));
        float midpointy = ((lowesty * -31) + 31 * (80 - highesty));
        float ss = 0.7f;
        // Without forceit, the target is only written while the scale differs from 0.7.
        if ((idealscale != ss) || (forceit))
        {
            idealxadd = midpointx;
            idealyadd = midpointy;
            idealscale = ss;
        }
    }




    /// <summary>
    /// Finds the lowest on-screen y among on-board cards. When it is above -270 and
    /// BanneradsPossible was false, bannerpossibletimer is set to 2. BanneradsPossible is left
    /// false in both branches.
    /// </summary>
    public void FindLowestTileCoord()
    {
        float lowestcardypos = 10000;

        for (int i = 0; i < 104; ++i)
        {
            if (tilelayoutinfo[i].onoroff == 1)
            {
                if (cardsprites[cardposindeck[i]].transform.localPosition.y < lowestcardypos)
                {
                    lowestcardypos = cardsprites[cardposindeck[i]].transform.localPosition.y;
                }
            }
        }

        if (lowestcardypos > -270)
        {
			if (BanneradsPossible == false)
			{
				bannerpossibletimer = 2.0f;
			}
            BanneradsPossible = false;
        }
        else
        {
            BanneradsPossible = false;
        }
    }




    /// <summary>
    /// Re-places every slot's sprite, then runs the banner check and rescales the background.
    /// </summary>
    public void TranslateTileCoordstoScreenSpace()
    {
        for (int i = 0; i < 104; ++i)
        {
            this.TranslateOneTileCoordstoScreenSpace(i, false);
        }
		this.FindLowestTileCoord();
        this.TranslateandScaleBackground();
    }


	/// <summary>
	/// True for aspect ratios below 1.48, the same cut-off the background scale uses.
	/// </summary>
	public bool FatorThinIpadoriPhone()
	{
        float realAspectRatio = Example.comp.realAspectRatio;
        if (realAspectRatio < 1.48f)
		{
			return true;
		}
		return false;
	}
    /// <summary>
    /// The four backgrounds are scaled 1.6 below aspect 1.48 and 1.775 otherwise, and centred at
    /// the origin.
    /// </summary>
    public void TranslateandScaleBackground()
    {
        float realAspectRatio = Example.comp.realAspectRatio;
        float backgroundscale = 1.775f;
        if (realAspectRatio < 1.48f)
        {
            backgroundscale = 1.6f;
        }
        Grid.comp.background[0].scale = new Vector2(backgroundscale, backgroundscale);
        Grid.comp.background[1].scale = new Vector2(backgroundscale, backgroundscale);
        Grid.comp.background[2].scale = new Vector2(backgroundscale, backgroundscale);
        Grid.comp.background[3].scale = new Vector2(backgroundscale, backgroundscale);

        Grid.comp.background[0].localPositionX = 0;
        Grid.comp.background[0].localPositionY = 0;
        Grid.comp.background[1].localPositionX = 0;
        Grid.comp.background[1].localPositionY = 0;
        Grid.comp.background[2].localPositionX = 0;
        Grid.comp.background[2].localPositionY = 0;
        Grid.comp.background[3].localPositionX = 0;
        Grid.comp.background[3].localPositionY = 0;
    }


    /// <summary>
    /// Converts slot i's grid position into the resting pose of the sprite in it, stored in
    /// cardboardpos, cardboardrot and cardboardupordown. With returnwithoutsetting true it stops
    /// there without touching the sprite. It reads the last view values, so it follows the previous
    /// easing step.
    /// </summary>
    public void TranslateOneTileCoordstoScreenSpace(int i, bool returnwithoutsetting)
    {
        float xadd = lastactualxadd;
        float yadd = lastactualyadd;
        float xscale = lastactualscale;
        float xadd2 = 0;
        float yadd2 = 0;

        int tcp = cardposindeck[i];

        // Map view shrinks the layout to 0.425 of the scale, lifts it by 60 and shifts it with the
        // title box's x.
        if (Grid.comp.viewModeAim == 1)
        {
            xscale *= 0.425f;
            yadd2 = 60;
            xadd2 = Titles.comp.titleboxContainer.localPositionX * 1.175f;
        }
        if (tilelayoutinfo[i].onoroff == 1)
        {
            float x1 = tilelayoutinfo[i].xco;
            float y1 = tilelayoutinfo[i].yco;
            float z1 = tilelayoutinfo[i].zco;

			// In normal view the layout is drawn two rows higher.
			if (Grid.comp.viewModeAim == 0)
			{
				y1 -= 2;
			}
			
            int colsRight = 160 - tilelayoutinfo[i].xco;
            int rowsDown = tilelayoutinfo[i].yco;
            float depth_modifier = 0;

            // depth_modifier orders z within a layer: tiles further left and further down get
            // slightly smaller z. It stays at or below (160 × 0.25 + 80) / 100 = 1.2, which is
            // less than the 4 z units between layers, so layers never interleave.
            depth_modifier = (colsRight * 0.25f + rowsDown);
            depth_modifier /= 100.0f;


            // Example at scale 0.7 with zero offsets in normal view, for column 80, row 40, layer
            // 0. The row becomes 38, x = (80 × 32.2 - 2576) / 4 = 0, y = (38 × -44.1 + 1764 - 44.1
            // - 96) / 4 ≈ -12.98, and z = 100 - (20 + 40) / 100 = 99.4.
            x1 *= (46 * xscale);
            x1 -= 3680 * xscale;
            x1 += xadd * xscale;
            y1 *= (-63 * xscale);
            y1 += 2520 * xscale;
            y1 -= (63) * xscale;
            y1 -= yadd * xscale;
			y1 -= 96;

            // Each layer is offset by 10 × scale toward positive x and y.
            x1 += z1 * 10 * xscale;
            y1 += z1 * 10 * xscale;

            x1 /= 4;
            y1 /= 4;
            z1 = 100 - z1 * 4 - depth_modifier;

            Vector3 cardpos = new Vector3(x1 + xadd2, y1 + yadd2, z1);
            float rot = tilelayoutinfo[i].rot;
            // The resting pose is stored before the early return, so undo can get a target without
            // moving the sprite.
            cardboardpos[tcp] = cardpos;
            cardboardrot[tcp] = rot;
            cardboardupordown[tcp] = tilelayoutinfo[i].upordown;
            
			if (returnwithoutsetting)
            {
                return;
            }
            cardsprites[tcp].gameObject.transform.localPosition = cardpos;
            cardsprites[tcp].gameObject.transform.localRotation = Quaternion.identity;
            cardsprites[tcp].gameObject.transform.Rotate(0,0,rot);
			
            // The face shown follows the layout's face flag; ShowCardsFront also marks the sprite
            // face up.
            if (tilelayoutinfo[i].upordown == 0)
            {
                ShowCardsBack(tcp);
            }
            else
            {
                ShowCardsFront(tcp);
            }
			
			Vector2 xx = cardsSpritesSize[0];
			xx.x *= xscale;
			xx.y *= xscale;
            cardsprites[tcp].size = xx;
            cardsprites[tcp].UpdateMeshVertices();
        }
        else
        {
            float x1 = -80;
            float y1 = -400;
            float z1 = (104 - i) / 100.0f;
            z1 = 100.0f - z1;

            Vector3 cardpos = new Vector3(x1, y1, z1);
            cardboardpos[tcp] = cardpos;
            cardboardrot[tcp] = 4;
            if (returnwithoutsetting)
            {
                return;
            }
            cardsprites[tcp].gameObject.transform.localRotation = Quaternion.identity;
            cardsprites[tcp].gameObject.transform.Rotate(0, 0, cardboardrot[tcp]);
            cardsprites[tcp].gameObject.transform.localPosition = cardpos;
			Vector2 xx = cardsSpritesSize[0];
			xx.x *= xscale;
			xx.y *= xscale;
			cardsprites[tcp].size = xx;
            cardsprites[tcp].UpdateMeshVertices();
        }
    }

    /// <summary>
    /// Builds the 131-entry UV table and the 104 card sprites. Sprites 2k and 2k + 1 both start as
    /// value k and are laid out in 52 columns 92 units apart from x = -500, then restyled to the
    /// saved tile style. The four glow sprites use entry 130, are sized at 0.725 of a card and
    /// start inactive.
    /// </summary>
    public void CreateCardSprites(NuiRoot root)
    {
        cardsprites = new SuSprite[104];

        cardsSpritesminUV = new Vector2[131];
        cardsSpritesmaxUV = new Vector2[131];
        cardsSpritesSize = new Vector2[131];

        cardglowsprites = new SuSprite[4];
		
        Vector2 v;
        string[] data1 = {
                             "CardsB Clubs A.png",
                             "CardsB Clubs 2.png",
                             "CardsB Clubs 3.png",
                             "CardsB Clubs 4.png",
                             "CardsB Clubs 5.png",
                             "CardsB Clubs 6.png",
                             "CardsB Clubs 7.png",
                             "CardsB Clubs 8.png",
                             "CardsB Clubs 9.png",
                             "CardsB Clubs 10.png",
                             "CardsB Clubs J.png",
                             "CardsB Clubs Q.png",
                             "CardsB Clubs K.png",
                             "CardsB Diamonds A.png",
                             "CardsB Diamonds 2.png",
                             "CardsB Diamonds 3.png",
                             "CardsB Diamonds 4.png",
                             "CardsB Diamonds 5.png",
                             "CardsB Diamonds 6.png",
                             "CardsB Diamonds 7.png",
                             "CardsB Diamonds 8.png",
                             "CardsB Diamonds 9.png",
                             "CardsB Diamonds 10.png",
                             "CardsB Diamonds J.png",
                             "CardsB Diamonds Q.png",
                             "CardsB Diamonds K.png",
                             "CardsB Hearts A.png",
                             "CardsB Hearts 2.png",
                             "CardsB Hearts 3.png",
                             "CardsB Hearts 4.png",
                             "CardsB Hearts 5.png",
                             "CardsB Hearts 6.png",
                             "CardsB Hearts 7.png",
                             "CardsB Hearts 8.png",
                             "CardsB Hearts 9.png",
                             "CardsB Hearts 10.png",
                             "CardsB Hearts J.png",
                             "CardsB Hearts Q.png",
                             "CardsB Hearts K.png",
                             "CardsB Spades A.png",
                             "CardsB Spades 2.png",
                             "CardsB Spades 3.png",
                             "CardsB Spades 4.png",
                             "CardsB Spades 5.png",
                             "CardsB Spades 6.png",
                             "CardsB Spades 7.png",
                             "CardsB Spades 8.png",
                             "CardsB Spades 9.png",
                             "CardsB Spades 10.png",
                             "CardsB Spades J.png",
                             "CardsB Spades Q.png",
                             "CardsB Spades K.png",
                             "CardsB Joker.png",
                             "CardsA Clubs A.png",
                             "CardsA Clubs 2.png",
                             "CardsA Clubs 3.png",
                             "CardsA Clubs 4.png",
                             "CardsA Clubs 5.png",
                             "CardsA Clubs 6.png",
                             "CardsA Clubs 7.png",
                             "CardsA Clubs 8.png",
                             "CardsA Clubs 9.png",
                             "CardsA Clubs 10.png",
                             "CardsA Clubs J.png",
                             "CardsA Clubs Q.png",
                             "CardsA Clubs K.png",
                             "CardsA Diamonds A.png",
                             "CardsA Diamonds 2.png",
                             "CardsA Diamonds 3.png",
                             "CardsA Diamonds 4.png",
                             "CardsA Diamonds 5.png",
                             "CardsA Diamonds 6.png",
                             "CardsA Diamonds 7.png",
                             "CardsA Diamonds 8.png",
                             "CardsA Diamonds 9.png",
                             "CardsA Diamonds 10.png",
                             "CardsA Diamonds J.png",
                             "CardsA Diamonds Q.png",
                             "CardsA Diamonds K.png",
                             "CardsA Hearts A.png",
                             "CardsA Hearts 2.png",
                             "CardsA Hearts 3.png",
                             "CardsA Hearts 4.png",
                             "CardsA Hearts 5.png",
                             "CardsA Hearts 6.png",
                             "CardsA Hearts 7.png",
                             "CardsA Hearts 8.png",
                             "CardsA Hearts 9.png",
                             "CardsA Hearts 10.png",
                             "CardsA Hearts J.png",
                             "CardsA Hearts Q.png",
                             "CardsA Hearts K.png",
                             "CardsA Spades A.png",
                             "CardsA Spades 2.png",
                             "CardsA Spades 3.png",
                             "CardsA Spades 4.png",
                             "CardsA Spades 5.png",
                             "CardsA Spades 6.png",
                             "CardsA Spades 7.png",
                             "CardsA Spades 8.png",
                             "CardsA Spades 9.png",
                             "CardsA Spades 10.png",
                             "CardsA Spades J.png",
                             "CardsA Spades Q.png",
                             "CardsA Spades K.png",
                             "CardsB Joker.png",
                             "CardsA Back.png",
                             "CardsB Back.png",
                             "CardsC Back.png",
                             "CardsD Back.png",
                             "CardsE Back.png",
                             "CardsF Back.png",
                             "CardsG Back.png",
                             "CardsH Back.png",
                             "CardsI Back.png",
                             "CardsJ Back.png",
                             "CardsK Back.png",
                             "CardsL Back.png",
                             "CardsM Back.png",
                             "CardsN Back.png",
                             "CardsO Back.png",
                             "CardsP Back.png",
                             "CardsQ Back.png",
                             "CardsR Back.png",
							 "Powerups_Undo_n.png",
							 "Powerups_Shuffle_n.png",
							 "Powerups_FreeMove_n.png",
							 "Powerups_Changer_n.png",
							 "Powerups_Joker_n.png",
							 "Powerups_EvilJoker_n.png",
							 "Card Glow.png"
                         };
        Transform tParent = SpriteExample.instance.TitleSpriteToClone.transform.parent;
        TextureAtlas mainTextureAtlas = Example.comp.lisamosaicBlendRenderer.textureAtlas;
        Vector2 minUV = Vector2.zero;
        Vector2 maxUV = Vector2.one;
        // Table order: 0–51 are style 0 faces (clubs, diamonds, hearts, spades, ace to king), 52
        // is a joker, 53–105 repeat that for style 1, 106–123 are card backs, 124–129 are the six
        // power-up faces and 130 is the glow.
        for (int i = 0; i < 131; ++i)
        {
            TextureAtlas.SubTexture subTexture = mainTextureAtlas.GetSubTexture(data1[i]);
            minUV = subTexture.uvMin;
            maxUV = subTexture.uvMax;
            Vector2 sizhold = new Vector2(subTexture.frame.width, subTexture.frame.height);

            cardsSpritesminUV[i] = minUV;
            cardsSpritesmaxUV[i] = maxUV;
            cardsSpritesSize[i] = sizhold;
        }
        v.x = -500;
		for (int addoffsetFirst = 0; addoffsetFirst < 52; ++addoffsetFirst)
		{
	        v.y = 0;
	        for (int addoffset = 0; addoffset < 2; ++addoffset)
	        {
	            string name = string.Format("{0}", addoffset + (addoffsetFirst * 2));
	            SuSprite onetile = (SuSprite)GameObject.Instantiate(SpriteExample.instance.TitleSpriteToClone);
	            onetile.name = name;
	            onetile.transform.parent = tParent;
	            // Within a column the second copy sits 10 units higher at z 99, one less than the
	            // first.
	            onetile.transform.localPosition = new Vector3(v.x, v.y, 100-addoffset);
	            v.y += 10;

	            onetile.size = cardsSpritesSize[addoffsetFirst];
	            onetile.minUV = cardsSpritesminUV[addoffsetFirst];
	            onetile.maxUV = cardsSpritesmaxUV[addoffsetFirst];
	            cardsprites[addoffset + (addoffsetFirst * 2)] = onetile;
	        }
			v.x += 92.0f;
		}
		
		// ChangeCardStyle reads cardboardupordown and cardvisiblecard, so their values at this
		// point decide which sprites get faces.
		ChangeCardStyle(PlayerProgress.GetTileStyle());
		
		v.x = 0.0f;
		v.y = 0.0f;
		for (int addoffsetFirst = 0; addoffsetFirst < 4; ++addoffsetFirst)
		{
	        string name = string.Format("{0}", addoffsetFirst);
	        SuSprite onetile = (SuSprite)GameObject.Instantiate(SpriteExample.instance.TitleSpriteToClone);
	        onetile.name = name;
	        onetile.transform.parent = tParent;
	        onetile.transform.localPosition = new Vector3(v.x, v.y, 100);

            onetile.size = cardsSpritesSize[addoffsetFirst];
            onetile.minUV = cardsSpritesminUV[130];
            onetile.maxUV = cardsSpritesmaxUV[130];
			cardglowsprites[addoffsetFirst] = onetile;
		    v.x += 92.0f;
			cardglowsprites[addoffsetFirst].UpdateMesh();
			cardglowsprites[addoffsetFirst].size = cardsSpritesSize[0] * 0.725f;
			cardglowsprites[addoffsetFirst].gameObject.SetActive(false);
		}
    }
	/// <summary>
	/// Re-skins face-up cards in tile style stylenum: the face entry is stylenum × 53 + value, so
	/// style 1 with value 13 gives 66. Face-down cards keep their backs, and every sprite's UVs are
	/// refreshed.
	/// </summary>
	public void ChangeCardStyle(int stylenum)
	{
		int offsetsize = stylenum * 53;
        for (int addoffsetFirst = 0; addoffsetFirst < 52; ++addoffsetFirst)
        {
            for (int addoffset = 0; addoffset < 2; ++addoffset)
            {
				if (cardboardupordown[addoffset + (addoffsetFirst * 2)] == 1)
				{
					int cvc = cardvisiblecard[addoffset + (addoffsetFirst * 2)];
					cardsprites[addoffset + (addoffsetFirst * 2)].minUV = cardsSpritesminUV[offsetsize + cvc];
					cardsprites[addoffset + (addoffsetFirst * 2)].maxUV = cardsSpritesmaxUV[offsetsize + cvc];
				}
			}
        }
        for (int addoffset = 0; addoffset < 104; ++addoffset)
        {
			cardsprites[addoffset].UpdateMeshUVs();
		}
	}

    /// <summary>
    /// Applies back entry 106 + visual style to every sprite not marked face up, then refreshes all
    /// UVs.
    /// </summary>
    public void ChangeCardBackStyle()
    {
		int stylenum = PlayerProgress.Getvisualstyle();
		int offsetsize = 106 + stylenum;
        for (int addoffsetFirst = 0; addoffsetFirst < 52; ++addoffsetFirst)
        {
            for (int addoffset = 0; addoffset < 2; ++addoffset)
            {
                int num1 = addoffset + (addoffsetFirst * 2);
				if (cardboardupordown[num1] != 1)
				{
					cardsprites[num1].minUV = cardsSpritesminUV[offsetsize];
					cardsprites[num1].maxUV = cardsSpritesmaxUV[offsetsize];
				}
			}
        }
        for (int addoffset = 0; addoffset < 104; ++addoffset)
        {
			cardsprites[addoffset].UpdateMeshUVs();
		}
    }

    /// <summary>
    /// Shows the back; unlike ShowCardsFront it leaves cardboardupordown unchanged.
    /// </summary>
    public void ShowCardsBack(int cardnum)
    {
		int stylenum = PlayerProgress.Getvisualstyle();
        int offsetsize = 106 + stylenum;
		cardsprites[cardnum].minUV = cardsSpritesminUV[offsetsize];
		cardsprites[cardnum].maxUV = cardsSpritesmaxUV[offsetsize];
		cardsprites[cardnum].UpdateMeshUVs();
    }
    /// <summary>
    /// Shows the current face value in the saved tile style and marks the sprite face up.
    /// </summary>
    public void ShowCardsFront(int cardnum)
    {
		int styleo = PlayerProgress.GetTileStyle();
		int offsetsize = styleo * 53;
		int cvc = cardvisiblecard[cardnum];
		cardsprites[cardnum].minUV = cardsSpritesminUV[offsetsize + cvc];
		cardsprites[cardnum].maxUV = cardsSpritesmaxUV[offsetsize + cvc];
		cardsprites[cardnum].UpdateMeshUVs();
		cardboardupordown[cardnum] = 1;
    }
    /// <summary>
    /// The power-up faces use fixed entries 124 to 129, whatever the tile style.
    /// </summary>
    public void ShowCardsUndo(int cardnum)
    {
		cardsprites[cardnum].minUV = cardsSpritesminUV[124];
		cardsprites[cardnum].maxUV = cardsSpritesmaxUV[124];
		cardsprites[cardnum].UpdateMeshUVs();
	}
    public void ShowCardsShuffle(int cardnum)
    {
		cardsprites[cardnum].minUV = cardsSpritesminUV[125];
		cardsprites[cardnum].maxUV = cardsSpritesmaxUV[125];
		cardsprites[cardnum].UpdateMeshUVs();
	}
    public void ShowCardsFreeMove(int cardnum)
    {
		cardsprites[cardnum].minUV = cardsSpritesminUV[126];
		cardsprites[cardnum].maxUV = cardsSpritesmaxUV[126];
		cardsprites[cardnum].UpdateMeshUVs();
	}
    public void ShowCardsSuitChanger(int cardnum)
    {
		cardsprites[cardnum].minUV = cardsSpritesminUV[127];
		cardsprites[cardnum].maxUV = cardsSpritesmaxUV[127];
		cardsprites[cardnum].UpdateMeshUVs();
	}
    public void ShowCardJoker(int cardnum)
    {
		cardsprites[cardnum].minUV = cardsSpritesminUV[128];
		cardsprites[cardnum].maxUV = cardsSpritesmaxUV[128];
		cardsprites[cardnum].UpdateMeshUVs();
	}
    public void ShowCardEvilJoker(int cardnum)
    {
		cardsprites[cardnum].minUV = cardsSpritesminUV[129];
		cardsprites[cardnum].maxUV = cardsSpritesmaxUV[129];
		cardsprites[cardnum].UpdateMeshUVs();
	}
    /// <summary>
    /// Shows the pending value without committing it or changing the face flag.
    /// </summary>
    public void ShowCardsFrontPotentialSuitChanger(int cardnum)
    {
		int styleo = PlayerProgress.GetTileStyle();
		int offsetsize = styleo * 53;
		int cvc = cardpotentialnewvisiblecard[cardnum];
		cardsprites[cardnum].minUV = cardsSpritesminUV[offsetsize + cvc];
		cardsprites[cardnum].maxUV = cardsSpritesmaxUV[offsetsize + cvc];
		cardsprites[cardnum].UpdateMeshUVs();
    }

    /// <summary>
    /// Sets every sprite active or inactive. In map view the deck sprites (slots from the board
    /// count up) are kept inactive.
    /// </summary>
    public void SwitchAllCardsOnOff(bool onoroff)
    {
        int layoutnum = TextDataCreator.comp.GetDeal1LayoutNumber(Grid.comp.puzzledoing);
        if (comp.dealOneTwoOrThree == 2)
        {
            layoutnum = TextDataCreator.comp.GetDeal2LayoutNumber(Grid.comp.puzzledoing);
        }
        if (comp.dealOneTwoOrThree == 3)
        {
            layoutnum = TextDataCreator.comp.GetDeal3LayoutNumber(Grid.comp.puzzledoing);
        }
        int numTilesInPuzzle = TextDataCreator.comp.getNumTilesInPuzzle(layoutnum);
        for (int i = 0; i < 104; ++i)
        {
            int cardt = cardposindeck[i];
            if (i < numTilesInPuzzle)
            {
			    cardsprites[cardt].gameObject.SetActive(onoroff);
            }
            else
            {
				cardsprites[cardt].gameObject.SetActive(onoroff);
		        if (Grid.comp.viewModeAim == 1)
		        {
			        cardsprites[cardt].gameObject.SetActive(false);
		        }
            }
        }
    }


    /// <summary>
    /// Backing field for comp.
    /// </summary>
    private static FrontEnd m_component = null;

    private NuiPicture mainmenubackground;
    public NuiButton mainMenuButton;
    public NuiText mainMenuLabel;
    private NuiContainer mainmenuContainer;
    public NuiPicture fadebackground;



    /// <summary>
    /// Builds the play button, its label and a full-screen fade panel that starts hidden and
    /// transparent. The button's handler does the work of leaving the start menu.
    /// </summary>
    public void CreateMainMenu(NuiControlRenderer fontRenderer, NuiRoot root)
    {
        mainmenuContainer = NuiContainer.Create("mainmenuContainer", new Vector2(0, 0));
        mainmenuContainer.parent = root;

        Color off = Color.gray;
        off.a = 0.7f;
        Color on = Color.gray;
        on.a = 0.5f;

        Grid.SetupColourSwatches();
        
        Color HUDTextColourGrey = Grid.hudtextcol;

        int layer1 = 9;
        float x1 = 0;
        float y1 = -100;
        mainMenuButton = NuiButton.Create("mainmenubutton", Example.comp.mainBlendRenderer, new Vector2(x1, y1), "Button_Play_An.png", "Button_Play_Ap.png", layer1);
        mainMenuButton.scale = new Vector2(1.4f, 1.4f);
        mainMenuButton.parent = mainmenuContainer;
        mainMenuButton.onTouchEnded += delegate(NuiButton button, CustomTouch touch)
        {
            // Touches are ignored while the more-games overlay is visible.
            if (Common.MoreGames.IsVisible())
            {
                // do nothing since the more games is up
            }
            else
            {
                // A new player with no tokens is given one.
                if ((PlayerProgress.HasPlayerBeatenFirstPuzzle() == false) && (PlayerProgress.GetTokens() == 0))
                {
                    PlayerProgress.SetTokens(1);
                }
                comp.dealOneTwoOrThree = 1;
                Grid.comp.AdjustVisualStyle();

                Grid.comp.gridX = PlayerProgress.firstpuzzleX;
                Grid.comp.gridY = PlayerProgress.firstpuzzleY;
                int f1 = PlayerProgress.firstpuzzleX;
                int f2 = PlayerProgress.firstpuzzleY;
                // Uses the same col + row × 25 indexing as the map icons.
                Grid.comp.validGrids[0] = (f2 * 25) + f1;
                Grid.comp.mapzoomModeAim = 0;
                Grid.comp.mapzoomModeTimer = 5;
                Grid.comp.updateValidGrids();

                Info.comp.UpDateProgressText();
                Titles.comp.updateGridTitles();

                Grid.comp.SwitchOffMapSprites();


                Grid.comp.suppressChartboostThisTime = false;
				// Only records that the boot-up ad condition was met; no ad is shown here.
				if ((PlayerProgress.GetChartBoostOnBootup() == 1) && (shownbootupCB == false) && (PlayerProgress.GetNoAdverts() == 0) && (Grid.rateThisAppFlag == false) && (PlayerProgress.GetNumberOfSectionsStarted() > 1) && InterstitialCascade.instance.IsAnInterstitialAdAvailable() == true)
				{
					shownbootupCB = true;
				}

                // Starts a fade toward 1; processFade sets up the screen for the new status when
                // that fade completes.
                fadeDir = 1.0f;
                fadeVal = 0.0f;
                // First-time players go straight into play, and everyone else goes to the map in
                // view mode 1.
                if (PlayerProgress.HasPlayerBeatenFirstPuzzle() == false)
                {
                    Example.newGameStatus = Example.PLAYING_GAME;
                }
                else
                {
                    Example.newGameStatus = Example.MAP_SELECTION;
                    Grid.comp.viewMode = 1;
                    Grid.comp.viewModeAim = 1;
                    Grid.comp.viewModeChangedFlag = true;
                    SetpuzzleMapContainerHiddenRecursive(false);
                    Grid.comp.SetgridContainerHiddenRecursive(true);
                    Grid.comp.navButtonsContainer.hiddenRecursive = true;

                    puzzleBackgroundContainer.hiddenRecursive = true;
                    Grid.comp.SetMapMode();
                    comp.SetpuzzleMapContainerHiddenRecursive(false);


                    bool saletrue = false;
                    // The sale label shows when coins or tokens are on sale or on special offer.
                    if ((Exchange.comp.AreCoinsOnSale()) || (Exchange.comp.AreTokensOnSale()))
                    {
                        saletrue = true;
                    }
                    if ((Exchange.comp.AreCoinsOnSpecialOffer()) || (Exchange.comp.AreTokensOnSpecialOffer()))
                    {
                        saletrue = true;
                    }
                    if (saletrue)
                    {
                        Info.comp.salepauseButtonText.hiddenRecursive = false;
                    }
                    else
                    {
                        Info.comp.salepauseButtonText.hiddenRecursive = true;
                    }
                }
                Sfx.instance.Play("select");
				Grid.comp.SwitchOffMapSprites();
            }
        };

        int layer2 = 8;
        float scale2 = 1.0f;
        mainMenuLabel = NuiText.Create("mainmenulabel", fontRenderer, new Vector2(0, 52), Supersonic.TextHandler.GetString("playMess"), scale2, HUDTextColourGrey, layer2);
        mainMenuLabel.parent = mainMenuButton;
        
        setStartMenuItemsHidden(false);

        Color background = Color.blue;
        background.a = 0;
        fadebackground = NuiPicture.Create("mainmenubackground", Example.comp.fadeBlendRenderer, new Vector2(0, 0), null, 1.0f);
        fadebackground.parent = root;
        fadebackground.size = new Vector2(2000, 1200);
        fadebackground.colour = background;
        fadebackground.hidden = true;
    }


    /// <summary>
    /// Hands the request to InterstitialCascade.
    /// </summary>
    public void NewShowInterstitial()
    {
        InterstitialCascade.instance.ShowAnInterstitialAd();
    }


    public void setStartMenuItemsHidden(bool state)
    {
        mainMenuButton.hiddenRecursive = state;
    }


    /// <summary>
    /// Resets the start menu. The background fades up from black, the logo moves up to 750, the
    /// social links are parked at -1920 until Update positions them, the promos are hidden, and the
    /// game HUD is locked and hidden.
    /// </summary>
    public void setupStartMenu()
    {
        Grid.comp.switchoncorrectbackground(true);
        setStartMenuItemsHidden(false);
        Grid.SetupColourSwatches();
		
        Grid.comp.logo.localPositionY = 750;
        Grid.comp.logo.hiddenRecursive = false;
		backcolour = 0;
		
        Grid.comp.logoFacebook.localPositionY = -1920;
        Grid.comp.logoTwitter.localPositionY = -1920;
        Grid.comp.logoFacebook.hiddenRecursive = false;
        Grid.comp.logoTwitter.hiddenRecursive = false;
        Grid.comp.likethistrythese.hiddenRecursive = false;
        Grid.comp.PromoWBWS.hiddenRecursive = true;
        Grid.comp.PromoWBCW.hiddenRecursive = true;
        Grid.comp.PromoWBSD.hiddenRecursive = true;
        Grid.comp.PromoWBJS.hiddenRecursive = true;
        Grid.comp.PromoWBPC.hiddenRecursive = true;
        Grid.comp.PromoWBMJ.hiddenRecursive = true;
        Grid.comp.PromoOCCW.hiddenRecursive = true;
        if (PlayerProgress.Getlikedonfacebook())
        {
            Grid.comp.logoFacebook.hiddenRecursive = true;
        }
        if (PlayerProgress.Getfollowedontwitter())
        {
            Grid.comp.logoTwitter.hiddenRecursive = true;
        }
        Info.comp.tophudonoffaim = 0;
        SetpuzzleMapContainerHiddenRecursive(true);
        puzzleBackgroundContainer.hiddenRecursive = true;
        Titles.comp.setPuzzleTitleViewable(true);

        Info.comp.topTouchButtonsContainer.lockedRecursive = true;
        Info.comp.pauseButton.lockedRecursive = true;
        Grid.comp.navButtonsContainer.hiddenRecursive = true;
        Grid.comp.SetgridContainerHiddenRecursive(true);
        Grid.comp.gridtouch.hiddenRecursive = true;
        Titles.comp.SwitchOffAnswerTiles();
        Grid.comp.navButtonsContainer.hiddenRecursive = true;

        Info.comp.cardsleftsprite1.hiddenRecursive = true;
        Info.comp.statsContainer.hiddenRecursive = true;
    }

    /// <summary>
    /// Shows the map icons and grid, unlocks the top buttons and pause, and shows the nav buttons
    /// only when the first new puzzles are open.
    /// </summary>
    public void setupGame()
    {
        SetpuzzleMapContainerHiddenRecursive(false);
        Grid.comp.SetMapModeIconTextures();
        puzzleBackgroundContainer.hiddenRecursive = false;

        Info.comp.topTouchButtonsContainer.lockedRecursive = false;
        Info.comp.pauseButton.lockedRecursive = false;

        if (PlayerProgress.AreFirstNewPuzzlesOpen())
        {
            Grid.comp.navButtonsContainer.hiddenRecursive = false;
        }
        else
        {
            Grid.comp.navButtonsContainer.hiddenRecursive = true;
        }
        Grid.comp.SetgridContainerHiddenRecursive(false);
        Grid.comp.gridtouch.hiddenRecursive = false;

        Titles.comp.updateGridTitles();
        Example.comp.updateTimeFlag = true;
    }

    /// <summary>
    /// Switches Grid to view mode 1 at the first puzzle position and hides the play button. The top
    /// touch buttons stay locked while pause stays usable.
    /// </summary>
    public void setupMapSelection()
    {
        SetpuzzleMapContainerHiddenRecursive(false);
        Grid.comp.SetMapModeIconTextures();
        puzzleBackgroundContainer.hiddenRecursive = false;
        Grid.comp.setViewMode(1, 1);
        Grid.comp.gridtouch.hiddenRecursive = false;
        setStartMenuItemsHidden(true);
        Info.comp.topTouchButtonsContainer.lockedRecursive = true;
        Info.comp.pauseButton.lockedRecursive = false;
        
        Grid.comp.gridX = PlayerProgress.firstpuzzleX;
        Grid.comp.gridY = PlayerProgress.firstpuzzleY;
        Grid.comp.updateValidGrids();
        Titles.comp.updateGridTitles();
    }

    /// <summary>
    /// Background brightness from 0 to 1, used by Update.
    /// </summary>
    private float backcolour;
    /// <summary>
    /// Set once the boot-up ad condition has been met, so it cannot be met again while this
    /// instance lives.
    /// </summary>
    private bool shownbootupCB;
    /// <summary>
    /// Runs the fade between game states. Most popups hold the panel at 0.6 alpha and grey the
    /// power-up labels; the section-result and five-more popups are the exceptions. When fadeVal is
    /// below fadeDir, the upward branch finishes the transition, sets up the screen for
    /// Example.newGameStatus and records it. Otherwise fadeVal falls by 2.5 per second to fadeDir.
    /// </summary>
    public void processFade()
    {
        Color newc = Color.black;

        if (Popup.comp.doingPopup && Popup.comp.popupStatus != Popup.popupstatus.NONE && Popup.comp.popupID != Popup.popupid.THEMED_SECTION_BEATEN && Popup.comp.popupID != Popup.popupid.THEMED_SECTION_FAILED && Popup.comp.popupID != Popup.popupid.FIVE_MORE_CARDS)
        {
            newc.a = 0.6f;
            fadebackground.colour = newc;
            fadebackground.hidden = false;
         
            NuiMultiPicture gg = Grid.comp.jokerbuttoninfo;
            Color hh = Color.gray;
            Grid.comp.undobuttoninfotext.colour = hh;
            Grid.comp.undobuttoninfo.colour = hh;
            Grid.comp.shufflebuttoninfotext.colour = hh;
            Grid.comp.shufflebuttoninfo.colour = hh;
            Grid.comp.freecardbuttoninfotext.colour = hh;
            Grid.comp.freecardbuttoninfo.colour = hh;
            Grid.comp.changerbuttoninfotext.colour = hh;
            Grid.comp.changerbuttoninfo.colour = hh;
            Grid.comp.eviljokerbuttoninfotext.colour = hh;
            Grid.comp.eviljokerbuttoninfo.colour = hh;
            Grid.comp.jokerbuttoninfotext.colour = hh;
            gg.colour = hh;

            return;
        }

        if (fadeVal < fadeDir)
        {
            // A fadeDir of 2 marks a fade that resets both values. If the menu was opened from a
            // popup, it reopens the pause popup.
            if (fadeDir == 2.0f)
            {
                fadeVal = 2.0f;
            }
            else
            {
                fadebackground.hidden = false;
                fadeVal += (Time.deltaTime * 2.5f);
            }
            fadeVal = fadeDir;
            fadebackground.hidden = true;

            NuiMultiPicture gg = Grid.comp.jokerbuttoninfo;
            Color hh = Color.white;
            Grid.comp.undobuttoninfotext.colour = hh;
            Grid.comp.undobuttoninfo.colour = hh;
            Grid.comp.shufflebuttoninfotext.colour = hh;
            Grid.comp.shufflebuttoninfo.colour = hh;
            Grid.comp.freecardbuttoninfotext.colour = hh;
            Grid.comp.freecardbuttoninfo.colour = hh;
            Grid.comp.changerbuttoninfotext.colour = hh;
            Grid.comp.changerbuttoninfo.colour = hh;
            Grid.comp.eviljokerbuttoninfotext.colour = hh;
            Grid.comp.eviljokerbuttoninfo.colour = hh;
            Grid.comp.jokerbuttoninfotext.colour = hh;
            gg.colour = hh;

            if (fadeVal >= fadeDir)
            {
                if ((fadeVal == 2.0f) && (fadeDir == 2.0f))
                {
                    fadeVal = 0;
                    fadeDir = 0;
                    fadebackground.hidden = true;

                    NuiMultiPicture g = Grid.comp.jokerbuttoninfo;
                    Color h = Color.white;
                    Grid.comp.undobuttoninfotext.colour = h;
                    Grid.comp.undobuttoninfo.colour = h;
                    Grid.comp.shufflebuttoninfotext.colour = h;
                    Grid.comp.shufflebuttoninfo.colour = h;
                    Grid.comp.freecardbuttoninfotext.colour = h;
                    Grid.comp.freecardbuttoninfo.colour = h;
                    Grid.comp.changerbuttoninfotext.colour = h;
                    Grid.comp.changerbuttoninfo.colour = h;
                    Grid.comp.eviljokerbuttoninfotext.colour = h;
                    Grid.comp.eviljokerbuttoninfo.colour = h;
                    Grid.comp.jokerbuttoninfotext.colour = h;
                    g.colour = h;
                    if (Popup.comp.menuFromPopup)
                    {
                        Popup.comp.doingPopup = true;
                        Popup.comp.popupStatus = Popup.popupstatus.START;
                        Popup.comp.popupID = Popup.popupid.MAIN_GAME_PAUSE;
                        newc.a = 0.75f;
                        fadebackground.colour = newc;
                        fadebackground.hidden = false;
                    }
                }
                else
                {
                    // A normal fade ends with both values back at 0 and the top HUD aimed on.
                    Grid.SetupColourSwatches();
                    Info.comp.tophudonoffaim = 1;
                    fadeVal = 1.0f;
                    fadeDir = 0;
                    fadeVal = fadeDir = 0;
                }

                // Each status gets its own setup. On PLAYING_GAME, a player who has not beaten the
                // first puzzle is set up through the map path and then put into puzzle mode.
                switch (Example.newGameStatus)
				{
					case Example.START_MENU:
						//menu
						comp.setupStartMenu();
						break;
					case Example.MAP_SELECTION:
						Grid.comp.logo.hidden = true;
						Grid.comp.logoFacebook.hiddenRecursive = true;
						Grid.comp.logoTwitter.hiddenRecursive = true;
						Grid.comp.likethistrythese.hiddenRecursive = true;
						Grid.comp.PromoWBWS.hiddenRecursive = true;
						Grid.comp.PromoWBCW.hiddenRecursive = true;
						Grid.comp.PromoWBSD.hiddenRecursive = true;
						Grid.comp.PromoWBJS.hiddenRecursive = true;
						Grid.comp.PromoWBPC.hiddenRecursive = true;
						Grid.comp.PromoWBMJ.hiddenRecursive = true;
						Grid.comp.PromoOCCW.hiddenRecursive = true;
						Grid.comp.googleSignIn.hiddenRecursive = true;
						Grid.comp.googleAchievements.hiddenRecursive = true;
						comp.setupMapSelection();
						break;
					case Example.PLAYING_GAME:
	                    {
	                        if (PlayerProgress.HasPlayerBeatenFirstPuzzle() == false)
	                        {
	                            Grid.comp.logo.hidden = true;
	                            Grid.comp.logoFacebook.hiddenRecursive = true;
	                            Grid.comp.logoTwitter.hiddenRecursive = true;
	                            Grid.comp.likethistrythese.hiddenRecursive = true;
	                            Grid.comp.PromoWBWS.hiddenRecursive = true;
	                            Grid.comp.PromoWBCW.hiddenRecursive = true;
	                            Grid.comp.PromoWBSD.hiddenRecursive = true;
	                            Grid.comp.PromoWBJS.hiddenRecursive = true;
	                            Grid.comp.PromoWBPC.hiddenRecursive = true;
	                            Grid.comp.PromoWBMJ.hiddenRecursive = true;
						        Grid.comp.PromoOCCW.hiddenRecursive = true;
	                            comp.setupMapSelection();
	                            Grid.comp.SetPuzzleMode();
	                        }
	                        else
	                        {
	                            comp.setupGame();
	                            if (Popup.comp.menuFromPopup)
	                            {
	                                Popup.comp.menuFromPopup = false;
	                                Example.comp.updateTimeFlag = false;
	                            }
	                        }
	                        Grid.comp.googleSignIn.hiddenRecursive = true;
	                        Grid.comp.googleAchievements.hiddenRecursive = true;
	                    }
	                    break;
                }
				// menuArray records each status reached, one entry per transition.
				Example.gameStatus = Example.newGameStatus;
				Example.comp.menuArrayIndex++;
				Example.comp.menuArray[Example.comp.menuArrayIndex] = Example.newGameStatus;
            }
        }
        else
        {
            // Fading down: 2.5 per second, so a full fade from 1 takes 0.4 s.
            fadeVal -= (Time.deltaTime * 2.5f);
            if (fadeVal <= fadeDir)
            {
                fadeVal = 0;
                fadeDir = 0;
                fadebackground.hidden = true;

                NuiMultiPicture g = Grid.comp.jokerbuttoninfo;
                Color h = Color.white;
                Grid.comp.undobuttoninfotext.colour = h;
                Grid.comp.undobuttoninfo.colour = h;
                Grid.comp.shufflebuttoninfotext.colour = h;
                Grid.comp.shufflebuttoninfo.colour = h;
                Grid.comp.freecardbuttoninfotext.colour = h;
                Grid.comp.freecardbuttoninfo.colour = h;
                Grid.comp.changerbuttoninfotext.colour = h;
                Grid.comp.changerbuttoninfo.colour = h;
                Grid.comp.eviljokerbuttoninfotext.colour = h;
                Grid.comp.eviljokerbuttoninfo.colour = h;
                Grid.comp.jokerbuttoninfotext.colour = h;
                g.colour = h;
            }
        }
        newc.a = fadeVal;
        fadebackground.colour = newc;
    }

    public float fadeDir = 0;
    public float fadeVal = 0;

    /// <summary>
    /// Sets each map icon active to the opposite of flag, but an unlocked puzzle whose status is 2
    /// is always deactivated. Hiding the map outside the start menu also deactivates all 104 cards.
    /// </summary>
    public void SetpuzzleMapContainerHiddenRecursive(bool flag)
    {
        bool opposite = false;
        if (flag == false)
        {
            opposite = true;
        }
        for (int i = 0; i < 400; ++i)
        {
            puzzleMapIconSprites[i].gameObject.SetActive(opposite);
            if (PlayerProgress.IsThisPuzzleLocked(i) == false)
            {
                int animnum = 1;
                animnum += PlayerProgress.GetStatusOfThisPuzzle(i);
                if (animnum == 3)
                {
                    puzzleMapIconSprites[i].gameObject.SetActive(false);
                }
            }
        }
		if (flag)
		{
			if (Example.gameStatus != Example.START_MENU)
			{
				for (int i = 0; i < 104; ++i)
				{
	                cardsprites[i].gameObject.SetActive(false);
				}
			}
		}
    }


    /// <summary>
    /// The displayed count is clamped at 99. numdeals is the number of deals the current puzzle
    /// has, taken as the highest deal layout that exists.
    /// </summary>
    public void SetNumCardsLeftText()
    {
		// The count is shown by two digit sprites, so 57 gives tens 5 and ones 7.
		int numtens = numcardsvisibleindeck / 10;
		int numones = numcardsvisibleindeck - (numtens * 10);
		if (numtens > 9)
		{
			numtens = 9;
		}
		Info.comp.cardsleftsprite1.textureIndex = numtens;
		Info.comp.cardsleftsprite2.textureIndex = numones;
		
        int currentdeal = comp.dealOneTwoOrThree;
		int numdeals = 1;
		// The deal text reads like "2/3". The lozenge is hidden here for single-deal puzzles and
		// is never shown again by this method.
		if (TextDataCreator.comp.GetDeal2LayoutNumber(Grid.comp.validGrids[0]) != -1)
		{
		    numdeals = 2;
		}
		if (TextDataCreator.comp.GetDeal3LayoutNumber(Grid.comp.validGrids[0]) != -1)
		{
		    numdeals = 3;
		}
		Info.comp.decknumbertext.text = "" + currentdeal + "/" + numdeals;
		if (numdeals == 1)
		{
		    Info.comp.decknumberlozenge.hiddenRecursive = true;
		}
    }

    /// <summary>
    /// Snapshots the streak counters into five ints for undo, with four 8-bit fields in each,
    /// lowest first. Each counter has to stay within 0–255 to be recovered. Example: streak 3, two
    /// reds and no blacks gives 3 + 2 × 256 = 515.
    /// </summary>
    private void PackStats()
    {
		int t1 = comp.queuepos;

        int newhi = Info.comp.streaklength;
        newhi += (Info.comp.redsinarow * 256);
        newhi += (Info.comp.blacksinarow * 256 * 256);
        PackedStats1Queue[t1] = newhi;

        newhi = Info.comp.ascendinginarow;
        newhi += (Info.comp.descendinginarow * 256);
        newhi += (Info.comp.altcolourinarow * 256 * 256);
        newhi += (Info.comp.lastcolourplayed * 256 * 256 * 256);
        PackedStats2Queue[t1] = newhi;

        newhi = Info.comp.clubsinarow;
        newhi += (Info.comp.diamondsinarow * 256);
        newhi += (Info.comp.heartsinarow * 256 * 256);
        newhi += (Info.comp.spadesinarow * 256 * 256 * 256);
        PackedStats3Queue[t1] = newhi;

        newhi = Info.comp.noclubsinarow;
        newhi += (Info.comp.nodiamondsinarow * 256);
        newhi += (Info.comp.noheartsinarow * 256 * 256);
        newhi += (Info.comp.nospadesinarow * 256 * 256 * 256);
        PackedStats4Queue[t1] = newhi;

        newhi = Info.comp.facecardsinarow;
        newhi += (Info.comp.nofacecardsinarow * 256);
        PackedStats5Queue[t1] = newhi;
		
        // The score is stored alongside, at the same position.
        PointsScoreQueue[t1] = Info.comp.pointsscore;
    }

	/// <summary>
	/// True only when slot i is on, uncovered and face up, and its rank neighbours that of sprite
	/// topdiscard. Example: a king (rank 12) on top and an ace (0) gives 12, playable; a queen (11)
	/// and an ace gives 11, not playable.
	/// </summary>
	public bool FindIfCardIsPlayable(int i, int topdiscard)
	{
        if (comp.tilelayoutinfo[i].onoroff == 1)
        {
            bool cardisfree = true;

            int iii = comp.cardposindeck[i];
            for (int w = 0; (w < 4) && (cardisfree == true); ++w)
            {
                if ((comp.cardblockdata[iii * 4 + w] != -1) && (comp.tilelayoutinfo[comp.cardblockdata[iii * 4 + w]].onoroff == 1))
                {
                    cardisfree = false;
                }
            }
            if (cardboardupordown[iii] == 1 && cardisfree)
			{
				int cardsuit = comp.cardvisiblecard[topdiscard] / 13;
				int cardnums = comp.cardvisiblecard[topdiscard] - (cardsuit * 13);
				int cardsuit2 = comp.cardvisiblecard[iii] / 13;
				int cardnums2 = comp.cardvisiblecard[iii] - (cardsuit2 * 13);
				bool canbepicked = false;
				if ((cardnums - cardnums2) == 1)
				{
				    canbepicked = true;
				}
				if ((cardnums - cardnums2) == -1)
				{
				    canbepicked = true;
				}
				if ((cardnums - cardnums2) == 12)
				{
				    canbepicked = true;
				}
				if ((cardnums - cardnums2) == -12)
				{
				    canbepicked = true;
				}
				return canbepicked;
			}
		}
        return false;
	}
}
