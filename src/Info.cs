using UnityEngine;

/// <summary>
/// The HUD: coins, tokens and the token timer, the score or progress text, the rule text, the pause
/// button, the deck counter and the stats lines, and the play state of the puzzle being played.
/// </summary>
public class Info : MonoBehaviour
{
	public static Info comp
	{
		get { return m_component; }
	}

	private static Info m_component = null;

	void Awake()
	{
		m_component = this;
	}

	// the top hud, riding on Grid's HudBar
	public NuiContainer topTouchButtonsContainer;
	public NuiFlowingText rulesText;
	public NuiText progressText;
	public NuiText coinsText;
	public NuiText tokensText;
	public NuiText tokentimeText;
	public NuiButton pauseButton;
	public NuiText salepauseButtonText;

	// the puzzle hud
	public NuiContainer statsContainer;
	public NuiText streakText;
	public NuiMultiPicture cardsleftsprite1;
	public NuiMultiPicture cardsleftsprite2;
	public NuiPicture decknumberlozenge;
	public NuiText decknumbertext;

	// play state of the puzzle
	public int pointsscore;
	public int pointscoredisplay;
	public int pointstarget;
	public int hudprogresstarget;
	public int currentrulesetonHUD;
	public int streaklength;
	public int lastcolourplayed;
	public int redsinarow, blacksinarow, ascendinginarow, descendinginarow, altcolourinarow;
	public int clubsinarow, diamondsinarow, heartsinarow, spadesinarow;
	public int noclubsinarow, nodiamondsinarow, noheartsinarow, nospadesinarow;
	public int facecardsinarow, nofacecardsinarow;

	// animation controls: a bounce runs while nonzero, the huds slide towards their aim (1 on, 0 off)
	public float bouncedealtext = 0f;
	public float bumpscoreanim = 0f;
	public float tophudonoffaim = 0f;
	public float bottomhudonoffaim = 0f;
	float tophudonoff = 0f;
	float bottomhudonoff = 0f;
	float hudbarY;
	NuiControl[] bottomhud;

	int coinsdisplay;
	int tokensdisplay;

	/// <summary>
	/// Text keys of the rule types TextDataCreator.GetRuleSet returns (0 is no rule); # stands for
	/// the rule's value.
	/// </summary>
	static string[] rulekeys = {
		null, "STscoreMess", "STrunMess", "STredsMess", "STblacksMess", "STascendingMess", "STdescendingMess",
		"STheartsMess", "STdiamondsMess", "STclubsMess", "STspadesMess", "STfacecardsMess", "STnonfacecardsMess",
		"STnomistakesMess", "STnodiamondsMess", "STnoheartsMess", "STnospadesMess", "STnoclubsMess", "STalternateMess" };

	/// <summary>
	/// Labels of the PROFILE_STATS lines; line 7 is the status level under the title.
	/// </summary>
	static string[] statskeys = {
		"PCstatssectionsMess", "PCstatseasyMess", "PCstatsmediumMess", "PCstatshardMess", "PCstatsquestsMess",
		"PCstatstrophiesMess", "PCstatsachievementsMess", null, "PCstatstimeMess" };

	void Update()
	{
		// Each hud slides three units of its travel per second, so fully on or off takes a third of
		// a second.
		tophudonoff = Slide(tophudonoff, tophudonoffaim);
		bottomhudonoff = Slide(bottomhudonoff, bottomhudonoffaim);
		Grid.comp.HudBar.localPositionY = hudbarY + (1 - tophudonoff) * 300;
		for (int i = 0; i < bottomhud.Length; i++)
		{
			bottomhud[i].localPositionY = -400 - (1 - bottomhudonoff) * 300;
		}

		// A new score swells the score text by half and shrinks it back over half a second.
		if (bumpscoreanim > 0)
		{
			bumpscoreanim -= Time.deltaTime * 2;
			if (bumpscoreanim < 0) bumpscoreanim = 0;
		}
		float s = 0.3f * (1 + bumpscoreanim * 0.5f);
		progressText.scale = new Vector2(s, s);

		// The deal lozenge bounces for 1 s like the power-up badges: 1 + 0.667*sin(t*pi).
		float bounce = 1;
		if (bouncedealtext != 0)
		{
			bouncedealtext += Time.deltaTime;
			if (bouncedealtext >= 1) bouncedealtext = 0;
			bounce = 1 + Mathf.Sin(bouncedealtext * 3.14f) * 0.667f;
		}
		decknumberlozenge.scale = new Vector2(bounce, bounce);
	}

	float Slide(float val, float aim)
	{
		float step = Time.deltaTime * 3;
		if (val < aim) return Mathf.Min(val + step, aim);
		return Mathf.Max(val - step, aim);
	}

	public void CreateInfo(NuiControlRenderer fontRenderer, NuiRoot root)
	{
		Grid.SetupColourSwatches();
		Color col = Grid.hudtextcol;
		NuiMultiPicture hud = Grid.comp.HudBar;
		hudbarY = hud.localPositionY;

		// top hud

		topTouchButtonsContainer = NuiContainer.Create("topTouchButtonsContainer", new Vector2(0, 0));
		topTouchButtonsContainer.parent = hud;

		rulesText = NuiFlowingText.Create("rulesText", fontRenderer, new Vector2(0, 24), 800, string.Empty, 0.55f, col, 0);
		rulesText.lineSpacingScale = 0.7f;
		rulesText.parent = topTouchButtonsContainer;

		progressText = NuiText.Create("progressText", fontRenderer,
			new Vector2(Grid.comp.progressbutton.localPositionX, Grid.comp.progressbutton.localPositionY - 40), string.Empty, 0.3f, col, 0);
		progressText.parent = hud;

		coinsText = NuiText.Create("coinsText", fontRenderer,
			new Vector2(Grid.comp.Coinsbutton.localPositionX, Grid.comp.Coinsbutton.localPositionY - 40), string.Empty, 0.3f, col, 0);
		coinsText.parent = hud;

		tokensText = NuiText.Create("tokensText", fontRenderer,
			new Vector2(Grid.comp.Tokensbutton.localPositionX, Grid.comp.Tokensbutton.localPositionY - 40), string.Empty, 0.3f, col, 0);
		tokensText.parent = hud;

		tokentimeText = NuiText.Create("tokentimeText", fontRenderer,
			new Vector2(Grid.comp.Tokensbutton.localPositionX, Grid.comp.Tokensbutton.localPositionY - 64), string.Empty, 0.22f, col, 0);
		tokentimeText.parent = hud;

		// The pause button mirrors the coins button on the right of the bar.
		pauseButton = NuiButton.Create("pauseButton", Example.comp.mainBlendRenderer,
			new Vector2(-Grid.comp.Coinsbutton.localPositionX, Grid.comp.Coinsbutton.localPositionY), "Hud_Pause_An.png", "Hud_Pause_Ap.png", "Hud_Pause_Al.png", 0);
		pauseButton.scale = new Vector2(1.5f, 1.5f);
		pauseButton.parent = hud;
		pauseButton.onTouchEnded += (NuiButton e, CustomTouch t) => PauseButtonPressed();

		salepauseButtonText = NuiText.Create("salepauseButtonText", fontRenderer, new Vector2(0, -40), Supersonic.TextHandler.GetString("saleMess"), 0.3f, Color.yellow, 0);
		salepauseButtonText.parent = pauseButton;
		salepauseButtonText.hiddenRecursive = true;

		// puzzle hud

		statsContainer = NuiContainer.Create("statsContainer", new Vector2(0, -290));
		statsContainer.parent = root;
		streakText = NuiText.Create("streakText", fontRenderer, new Vector2(0, 0), string.Empty, 0.4f, col, 0);
		streakText.parent = statsContainer;
		statsContainer.hiddenRecursive = true;

		// The deck counter sits above the deck at (-80,-400): tens, ones and, below the deck, the
		// deal lozenge.
		string[] digits = new string[10];
		for (int i = 0; i < 10; i++)
		{
			digits[i] = "Hud_Number_" + i + ".png";
		}
		cardsleftsprite1 = NuiMultiPicture.Create("cardsleftsprite1", Example.comp.powerupCardsRenderer, new Vector2(-92, -318), digits, 9f);
		cardsleftsprite1.scale = new Vector2(0.5f, 0.5f);
		cardsleftsprite1.parent = root;
		cardsleftsprite2 = NuiMultiPicture.Create("cardsleftsprite2", Example.comp.powerupCardsRenderer, new Vector2(24, 0), digits, 0f);
		cardsleftsprite2.scale = new Vector2(0.5f, 0.5f);
		cardsleftsprite2.parent = cardsleftsprite1;

		decknumberlozenge = NuiPicture.Create("decknumberlozenge", Example.comp.powerupCardsRenderer, new Vector2(12, -150), "Label_Value_An.png", 0f);
		decknumberlozenge.parent = cardsleftsprite1;
		decknumbertext = NuiText.Create("decknumbertext", Example.comp.popupFontRenderer, new Vector2(0, 0), string.Empty, 0.4f, Color.white, -1f);
		decknumbertext.parent = decknumberlozenge;
		cardsleftsprite1.hiddenRecursive = true;

		// bottom hud: the power-up cards and the marks behind them
		bottomhud = new NuiControl[] {
			Grid.comp.undobutton, Grid.comp.shufflebutton, Grid.comp.freecardbutton,
			Grid.comp.changerbutton, Grid.comp.jokerbutton, Grid.comp.eviljokerbutton,
			Grid.comp.rightcardscloud1, Grid.comp.rightcardscloud2, Grid.comp.rightcardscloud3,
			Grid.comp.leftcardscloud1, Grid.comp.leftcardscloud2, Grid.comp.leftcardscloud3 };
	}

	void PauseButtonPressed()
	{
		Sfx.instance.Play("select");
		Titles.comp.dismissPuzzleSelectBox();
		PlayerProgress.Settouchedpausebutton();
		Popup.comp.doingPopup = true;
		Popup.comp.popupStatus = Popup.popupstatus.START;
		Popup.comp.popupID = Popup.popupid.MAIN_GAME_PAUSE;
		Example.comp.updateTimeFlag = false;
	}

	/// <summary>
	/// Shows rule n (0 or 1) of the selected puzzle in rulesText, empty when the puzzle has no such
	/// rule. Rule 0 is the puzzle's run rule when it has one besides its score, so the HUD bar
	/// follows it while the score has its own text and tick. A rule sets the objective bar Grid
	/// draws: its type becomes currentrulesetonHUD and its value hudprogresstarget. The score
	/// target is the value of the puzzle's score rule, 0 when it has none.
	/// </summary>
	public void UpdateRulesText(int n)
	{
		int p = Grid.comp.validGrids[0];
		int type = TextDataCreator.comp.GetRuleSet1Type(p);
		int value = TextDataCreator.comp.GetRuleSet1Value(p);
		bool runfirst = type == 1 && TextDataCreator.comp.GetRuleSet2Type(p) != 0;
		if ((n == 1) != runfirst)
		{
			type = TextDataCreator.comp.GetRuleSet2Type(p);
			value = TextDataCreator.comp.GetRuleSet2Value(p);
		}

		pointstarget = 0;
		if (TextDataCreator.comp.GetRuleSet1Type(p) == 1) pointstarget = TextDataCreator.comp.GetRuleSet1Value(p);
		if (TextDataCreator.comp.GetRuleSet2Type(p) == 1) pointstarget = TextDataCreator.comp.GetRuleSet2Value(p);

		rulesText.text = string.Empty;
		if (type == 0) return;
		rulesText.text = Supersonic.TextHandler.GetString(rulekeys[type]).Replace("#", string.Empty + value);
		currentrulesetonHUD = type;
		hudprogresstarget = value;
	}

	/// <summary>
	/// Puts the coins and tokens the player has on the hud at once.
	/// </summary>
	public void UpDateVCText()
	{
		coinsdisplay = PlayerProgress.GetCoins();
		tokensdisplay = PlayerProgress.GetTokens();
		coinsText.text = string.Empty + coinsdisplay;
		tokensText.text = string.Empty + tokensdisplay;
	}

	/// <summary>
	/// Counts the hud coins and tokens towards what the player has, a quarter of the gap per
	/// frame and at least 1.
	/// </summary>
	public void AnimateVCText()
	{
		coinsdisplay = CountTowards(coinsdisplay, PlayerProgress.GetCoins());
		tokensdisplay = CountTowards(tokensdisplay, PlayerProgress.GetTokens());
		coinsText.text = string.Empty + coinsdisplay;
		tokensText.text = string.Empty + tokensdisplay;
	}

	int CountTowards(int shown, int actual)
	{
		int step = (actual - shown) / 4;
		if (step == 0) step = System.Math.Sign(actual - shown);
		return shown + step;
	}

	/// <summary>
	/// The time until the next free token as minutes:seconds, empty while none is on its way.
	/// </summary>
	public void UpDateTokenText()
	{
		int secs = PlayerProgress.GetTokenTime();
		if (secs <= 0)
		{
			tokentimeText.text = string.Empty;
			return;
		}
		tokentimeText.text = (secs / 60) + ":" + (secs % 60).ToString("00");
	}

	/// <summary>
	/// On the map the progress text shows the sections done; in a puzzle Grid writes the score
	/// there instead, so only the forced form writes it before the map is reached.
	/// </summary>
	public void UpDateProgressText()
	{
		if (Grid.comp.viewModeAim == 1) ForceUpDateProgressText();
	}

	public void ForceUpDateProgressText()
	{
		progressText.text = string.Empty + PlayerProgress.GetNumberOfSectionsCompleted() + "/400";
	}

	public void IncreaseStreakLength()
	{
		streaklength++;
	}

	/// <summary>
	/// The streak line of the puzzle hud, and the status level and stats lines of the
	/// PROFILE_STATS page.
	/// </summary>
	public void updatestatstext()
	{
		streakText.text = Supersonic.TextHandler.GetString("streakMess") + " " + streaklength;

		for (int i = 0; i < 9; i++)
		{
			if (i != 7) Popup.comp.statsLabel[i].text = Supersonic.TextHandler.GetString(statskeys[i]);
		}
		Popup.comp.statsDataLabel[0].text = string.Empty + PlayerProgress.GetNumberOfSectionsCompleted();
		Popup.comp.statsDataLabel[1].text = string.Empty + PlayerProgress.GetNumberOfEasySectionsCompleted();
		Popup.comp.statsDataLabel[2].text = string.Empty + PlayerProgress.GetNumberOfMediumSectionsCompleted();
		Popup.comp.statsDataLabel[3].text = string.Empty + PlayerProgress.GetNumberOfHardSectionsCompleted();
		Popup.comp.statsDataLabel[4].text = string.Empty + PlayerProgress.GetNumberOfQuestsBeaten();
		Popup.comp.statsDataLabel[5].text = string.Empty + PlayerProgress.GetNumberOfTrophiesOwned();
		Popup.comp.statsDataLabel[6].text = string.Empty + PlayerProgress.getNumberOfAchievements();
		// Status level rises every three beaten quests, as in the posts: 0 to 2 beaten is level 1.
		Popup.comp.statsDataLabel[7].text = Supersonic.TextHandler.GetString("PCstatuslevel" + (PlayerProgress.GetNumberOfQuestsBeaten() / 3 + 1) + "Mess");
		Popup.comp.statsDataLabel[8].text = PlayerProgress.getTimeString();
	}

	/// <summary>
	/// After 10 s in a puzzle with nothing touched, the cards that can go on the pile shake. The
	/// idle time only counts while the board can be played.
	/// </summary>
	public void DealWithHint()
	{
		if ((Grid.comp.viewMode != 0) || (Grid.comp.viewModeAim != 0) || (Grid.comp.holdatstart > 0) || Popup.comp.doingPopup || Tutorials.comp.doingTutorial)
		{
			Grid.comp.TimeDoingNothing = 0f;
			return;
		}
		if (Grid.comp.TimeDoingNothing < 10f) return;
		Grid.comp.TimeDoingNothing = 0f;

		int topdiscardcard = -1;
		for (int i = 0; i < 104; i++)
		{
			if (FrontEnd.comp.cardplaceindiscardpile[i] == FrontEnd.comp.numcardsindiscardpile)
			{
				topdiscardcard = i;
			}
		}
		if (topdiscardcard != -1) FrontEnd.comp.ShakeWrongCards(topdiscardcard);
	}
}
