using UnityEngine;

/// <summary>
/// Lessons: each waits on its screen (the map or a puzzle) until its timer counts up to 0, then
/// shows its hint once, closed by a tap or the back key. Also the floating score texts and the
/// coins that pop off the pile.
/// </summary>
public class Tutorials : MonoBehaviour
{
	public static Tutorials comp
	{
		get { return m_component; }
	}

	private static Tutorials m_component = null;

	void Awake()
	{
		m_component = this;
	}

	public enum tutorialid
	{
		MAP_SELECT_SOMETHING,
		PROGRESS_BUTTON,
		PLAY_A_CARD,
		OBJECTIVE,
		TURN_THE_DECK,
		POWERUP_CARDS,
		FIRST_PAID_PUZZLE,
		NUM_LESSONS
	};

	public enum tutorialstatus
	{
		START,
		WAITING_FOR_INPUT,
		DISMISS_TUTORIAL
	};

	/// <summary>
	/// Seconds each lesson still waits, counting up to 0 while its screen shows; setting it
	/// negative again puts the lesson off. A lessonStatus of 1 means taught (or not needed), so it
	/// never shows again.
	/// </summary>
	public static float[] lessonTimer = { -10f, -120f, -3f, -8f, -20f, -60f, -15f };
	public static int[] lessonStatus = new int[(int)tutorialid.NUM_LESSONS];
	static bool[] lessonOnMap = { true, true, false, false, false, false, true };
	static string[] lessonText = {
		"MJlessonselectMess", "MJlessonprogressMess", "MJlessonplaycardMess", "MJlessonobjectiveMess",
		"MJlessondeckMess", "MJlessonpowerupsMess", "MJlessontokensMess" };

	public NuiContainer tutorialContainer;
	NuiPicture tutorialbackground;
	NuiFlowingText tutorialText;
	NuiTouchArea tutorialtouch;
	public bool doingTutorial = false;
	public tutorialstatus tutorialStatus = tutorialstatus.START;
	public bool restartTimerFlag = false;
	int currentlesson = 0;
	bool buttonsdisabled = false;

	const int NUM_EFFECTS = 8;
	NuiText[] scoreTexts = new NuiText[NUM_EFFECTS];
	float[] scoreTimers = new float[NUM_EFFECTS];
	NuiPicture[] coins = new NuiPicture[NUM_EFFECTS];
	float[] coinTimers = new float[NUM_EFFECTS];

	public void CreateTutorial(NuiRoot root)
	{
		for (int i = 0; i < lessonStatus.Length; i++)
		{
			lessonStatus[i] = PlayerPrefs.GetInt("lessonStatus" + i, 0);
		}

		tutorialContainer = NuiContainer.Create("tutorialContainer", new Vector2(0, 0));
		tutorialContainer.parent = root;

		// A tap anywhere closes the lesson.
		tutorialtouch = NuiTouchArea.Create("tutorialtouch", Example.comp.popupBlendRenderer, new Vector2(0, 0), new Vector2(2000, 2000));
		tutorialtouch.parent = tutorialContainer;
		tutorialtouch.onTouchEnded += (NuiTouchArea a, CustomTouch t) =>
		{
			if (tutorialStatus == tutorialstatus.WAITING_FOR_INPUT)
			{
				Sfx.instance.Play("select");
				tutorialStatus = tutorialstatus.DISMISS_TUTORIAL;
			}
		};

		tutorialbackground = NuiPicture.Create("tutorialbackground", Example.comp.popupBlendRenderer, new Vector2(0, 0), "Box_Information_B.png", 3f);
		tutorialbackground.scale = new Vector2(1.4f, 1.4f);
		tutorialbackground.parent = tutorialContainer;

		tutorialText = NuiFlowingText.Create("tutorialText", Example.comp.popupFontRenderer, new Vector2(0, 30), 640, string.Empty, 0.55f, Color.white, 2f);
		tutorialText.lineSpacingScale = 0.8f;
		tutorialText.parent = tutorialContainer;
		tutorialContainer.hiddenRecursive = true;

		for (int i = 0; i < NUM_EFFECTS; i++)
		{
			scoreTexts[i] = NuiText.Create("scoretext" + i, Example.comp.popupFontRenderer, new Vector2(0, 0), string.Empty, 0.5f, Color.white, 2f);
			scoreTexts[i].parent = root;
			scoreTexts[i].hiddenRecursive = true;
			coins[i] = NuiPicture.Create("coin" + i, Example.comp.popupBlendRenderer, new Vector2(0, 0), "Hud_Coins_An.png", 3f);
			coins[i].scale = new Vector2(0.5f, 0.5f);
			coins[i].parent = root;
			coins[i].hiddenRecursive = true;
		}
	}

	public void SetALessonsTimer(tutorialid id, float seconds)
	{
		lessonTimer[(int)id] = seconds;
	}

	public void processTutorial()
	{
		ProcessEffects();

		if (!doingTutorial)
		{
			if ((Example.gameStatus == Example.START_MENU) || Popup.comp.doingPopup) return;
			bool onmap = (Grid.comp.viewMode == 1) && (Grid.comp.viewModeAim == 1) && Titles.comp.titleboxContainer.hidden;
			bool inpuzzle = (Grid.comp.viewMode == 0) && (Grid.comp.viewModeAim == 0) && (Grid.comp.holdatstart == 0);
			for (int i = 0; i < lessonStatus.Length; i++)
			{
				if (lessonStatus[i] != 0)
				{
					// Taught here or marked by Grid: kept for the next run.
					if (PlayerPrefs.GetInt("lessonStatus" + i, 0) == 0) PlayerPrefs.SetInt("lessonStatus" + i, 1);
					continue;
				}
				if (lessonOnMap[i] ? !onmap : !inpuzzle) continue;
				lessonTimer[i] += Time.deltaTime;
				if ((lessonTimer[i] >= 0) && !doingTutorial)
				{
					currentlesson = i;
					doingTutorial = true;
					tutorialStatus = tutorialstatus.START;
				}
			}
			if (!doingTutorial) return;
		}

		switch (tutorialStatus)
		{
		case tutorialstatus.START:
			lessonStatus[currentlesson] = 1;
			tutorialText.text = Supersonic.TextHandler.GetString(lessonText[currentlesson]);
			tutorialContainer.hiddenRecursive = false;
			SetButtonsDisabled(true);
			buttonsdisabled = true;
			// The play timer stops while the lesson shows; AndroidQuit restores it the same way.
			restartTimerFlag = Example.comp.updateTimeFlag;
			Example.comp.updateTimeFlag = false;
			tutorialStatus = tutorialstatus.WAITING_FOR_INPUT;
			break;
		case tutorialstatus.DISMISS_TUTORIAL:
			restoreDisabledButtons();
			tutorialContainer.hiddenRecursive = true;
			doingTutorial = false;
			tutorialStatus = tutorialstatus.START;
			Example.comp.updateTimeFlag = restartTimerFlag;
			restartTimerFlag = false;
			break;
		}
	}

	/// <summary>
	/// Gives back the touches a lesson took away. It does nothing when no lesson took them, since
	/// the back key calls it whatever is showing.
	/// </summary>
	public void restoreDisabledButtons()
	{
		if (!buttonsdisabled) return;
		buttonsdisabled = false;
		SetButtonsDisabled(false);
	}

	void SetButtonsDisabled(bool flag)
	{
		// The HudBar holds the coins, tokens, progress and pause buttons.
		Grid.comp.HudBar.disabledRecursive = flag;
		Grid.comp.navButtonsContainer.disabledRecursive = flag;
		Grid.comp.gridtouch.disabledRecursive = flag;
		Grid.comp.undobutton.disabledRecursive = flag;
		Grid.comp.shufflebutton.disabledRecursive = flag;
		Grid.comp.freecardbutton.disabledRecursive = flag;
		Grid.comp.changerbutton.disabledRecursive = flag;
		Grid.comp.jokerbutton.disabledRecursive = flag;
		Grid.comp.eviljokerbutton.disabledRecursive = flag;
	}

	/// <summary>
	/// The points a played card scored, rising 100 units from where it was played and fading over
	/// a second. With all texts in use the oldest is taken.
	/// </summary>
	public void GenerateAScoreText(float x, float y, int score)
	{
		int slot = FreeSlot(scoreTimers);
		scoreTexts[slot].text = string.Empty + score;
		scoreTexts[slot].localPosition = new Vector2(x, y);
		scoreTexts[slot].hiddenRecursive = false;
		scoreTimers[slot] = 1f;
	}

	/// <summary>
	/// A coin popping up from (x, y) where a card landed, the same way as a score text.
	/// </summary>
	public void GenerateACoin(float x, float y, float z)
	{
		int slot = FreeSlot(coinTimers);
		coins[slot].localPosition = new Vector2(x, y);
		coins[slot].hiddenRecursive = false;
		coinTimers[slot] = 1f;
	}

	int FreeSlot(float[] timers)
	{
		int slot = 0;
		for (int i = 0; i < NUM_EFFECTS; i++)
		{
			if (timers[i] < timers[slot]) slot = i;
		}
		return slot;
	}

	void ProcessEffects()
	{
		for (int i = 0; i < NUM_EFFECTS; i++)
		{
			if (scoreTimers[i] > 0) scoreTimers[i] = Rise(scoreTexts[i], scoreTimers[i]);
			if (coinTimers[i] > 0) coinTimers[i] = Rise(coins[i], coinTimers[i]);
		}
	}

	float Rise(NuiControl c, float timer)
	{
		timer -= Time.deltaTime;
		c.localPositionY += Time.deltaTime * 100;
		Color col = c.colour;
		col.a = timer;
		c.colour = col;
		if (timer <= 0)
		{
			timer = 0;
			c.hiddenRecursive = true;
		}
		return timer;
	}
}
