/*
 * A Unity component that builds and animates the puzzle-select title box and the puzzle-name
 * label, and handles the box's play and close buttons. CreateTitles must run first, because it
 * creates every widget that the other methods and Update touch. SwitchOnTitleBox fills the box for
 * the current puzzle, starts the card shuffle-back fade and sets an off-screen start position and
 * a target. Update then eases the box toward the target each frame. Either button hides the box
 * again, and SolvePuzzle records a finished puzzle and raises quest events.
 */
using UnityEngine;

public class Titles : MonoBehaviour
{
  /// <summary>
  /// Holds the label widget for the puzzle-name line. Its text is switched between the puzzle name
  /// and the touch-the-grid prompt.
  /// </summary>
  public struct Title
  {
    public NuiText label;
  }

  public Title puzzleTitle;

  /// <summary>
  /// Global access point set in Awake. It reads null until Awake has run.
  /// </summary>
  public static Titles comp
  {
    get { return m_component; }
  }

  // Use this for initialization
  void Awake()
  {
    m_component = this;
  }

  void Start()
  {
  }

  // Update is called once per frame
  void Update()
  {
    // The fanfare spin, the rule pulse and the X easing only run while the box is shown, but the Y
    // easing below runs every frame.
    if (!titleboxContainer.hidden)
    {
      titleboxfanfare.localRotation += Time.deltaTime * 3.0f;

      Color col = titleboxrule1.colour;
      // Each rule line's alpha follows a sine wave clamped below at 0.75, so it pulses between
      // 0.75 and 1. The phase offsets of 2, 1 and 0 radians make the three lines pulse one after
      // another.
      float f = Mathf.Sin(Time.time * 2.0f + 2.0f);
      if (f < 0.75f)
        f = 0.75f;
      col.a = f;
      titleboxrule1.colour = col;

      f = Mathf.Sin(Time.time * 2.0f + 1.0f);
      if (f < 0.75f)
        f = 0.75f;
      col.a = f;
      titleboxrule2.colour = col;

      f = Mathf.Sin(Time.time * 2.0f + 0.0f);
      if (f < 0.75f)
        f = 0.75f;
      col.a = f;
      titleboxrule3.colour = col;

      // Eases toward the target by a quarter of the remaining gap each frame. For example, from
      // 700 toward 60 the box moves 160 to 540, then 120 to 420. Once the step falls under 1,
      // which means the gap is under 4, it snaps exactly onto the target.
      float delta = titleboxContainer.localPositionX - titleboxaimXco;
      delta *= 0.25f;
      if ((delta < 1) && (delta > -1))
      {
        titleboxContainer.localPositionX = titleboxaimXco;
      }
      else
      {
        if ((delta < 1) && (delta > 0))
          delta = 1;
        if ((delta > -1) && (delta < 0))
          delta = 1;

        titleboxContainer.localPositionX -= delta;
        // Tile screen positions are recomputed while the box slides horizontally. The vertical
        // easing below does not trigger this.
        FrontEnd.comp.TranslateTileCoordstoScreenSpace();
      }
    }

    {
      float delta = titleboxContainer.localPositionY - titleboxaimYco;
      delta *= 0.25f;
      if ((delta < 1) && (delta > -1))
      {
        titleboxContainer.localPositionY = titleboxaimYco;
      }
      else
      {
        if ((delta < 1) && (delta > 0))
          delta = 1;
        if ((delta > -1) && (delta < 0))
          delta = 1;

        titleboxContainer.localPositionY -= delta;
      }
    }
  }

  /// <summary>
  /// Singleton backing field, assigned in Awake.
  /// </summary>
  private static Titles m_component = null;
  /// <summary>
  /// Time.time of the last dismissal, written by every path that hides the box.
  /// </summary>
  public float titleboxdismissedtime;
  /// <summary>
  /// Target position that Update eases the container toward. SwitchOnTitleBox sets both targets.
  /// </summary>
  public float titleboxaimXco;
  public float titleboxaimYco;
  public NuiContainer titleboxContainer;
  NuiPicture titleboxbackground, titleboxfanfare;
  NuiFlowingText titleboxTitle, titleboxrule1, titleboxrule2, titleboxrule3;
  NuiText titleboxnametext;
  public NuiButton titleboxxButton, titleboxtickButton;
  NuiMultiPicture titleboxTLicon;
  NuiText titleboxCost;
  Color headingCol;
  /// <summary>
  /// Vertical correction for screens whose real aspect ratio differs from the reference camera's.
  /// It is computed once in CreateTitles and reused by updateGridTitles.
  /// </summary>
  float TitlesBoxOffset;

  /// <summary>
  /// Builds every title-box widget under one container and leaves them hidden. It must be called
  /// before SwitchOnTitleBox, Update or the label methods, since all of them dereference these
  /// widgets.
  /// </summary>
  public void CreateTitles(NuiRoot root, NuiControlRenderer fontRenderer)
  {
    int layer = 11;

    // puzzle name text

    Grid.SetupColourSwatches();
    // Zero when the aspect ratios match. For example, a real ratio of 0.5 against a camera aspect
    // of 0.75 gives 300 * (1 - 0.667) = 100.
    TitlesBoxOffset = 300.0f * (1.0f - Example.comp.realAspectRatio / Example.comp.referenceCamera.aspect);
    Vector2 pos;
    float scale = 0.45f;
    pos.x = 0.0f;
    pos.y = 25.0f;
    // This replaces the earlier value of 25, giving 430 plus the offset.
    pos.y = 405.0f + TitlesBoxOffset + 25;

    Grid.SetupColourSwatches();
    layer = 0;
    puzzleTitle.label = NuiText.Create("label", fontRenderer, pos, string.Empty, scale, Grid.cluetextcol, layer);
    puzzleTitle.label.parent = root;
    puzzleTitle.label.hiddenRecursive = true;

    // title

    Grid.SetupColourSwatches();
    headingCol = Grid.popuptextcol;

    titleboxContainer = NuiContainer.Create("titleboxContainer", new Vector2(60.0f, -320.0f));
    titleboxContainer.parent = root;

    layer = 6;
    titleboxbackground = NuiPicture.Create("titleboxbackground", Example.comp.gridBlendRenderer, new Vector2(0, -6.0f), "Box_Menu_A.png", 0.0f);
    titleboxbackground.scale = new Vector2(0.9f, 0.9f);
    titleboxbackground.parent = titleboxContainer;

    titleboxfanfare = NuiPicture.Create("titleboxfanfare", Example.comp.gridBlendRenderer, new Vector2(0.0f, 80.0f), "Fanfare_Bn.png", 0.0f);
    titleboxfanfare.scale = new Vector2(1.5f, 1.5f);
    Color col = Color.white;
    col.a = 0.5f;
    titleboxfanfare.colour = col;
    titleboxfanfare.parent = titleboxContainer;

    // titles etc

    layer = 6;
    titleboxTitle = NuiFlowingText.Create("titleboxTitle", Example.comp.gridFontRenderer, new Vector2(0.0f, -346.0f), 400.0f, Supersonic.TextHandler.GetString("newpuzzleMess"), 0.45f, Color.white, 0.0f);
    titleboxTitle.parent = titleboxContainer;
    titleboxTitle.lineSpacingScale = 0.7f;

    scale = 0.65f;
    titleboxnametext = NuiText.Create("titleboxnametext", Example.comp.gridFontRenderer, new Vector2(0.0f, 280.0f),
                "puzzle name", scale, Color.white, 0.0f);
    titleboxnametext.parent = titleboxContainer;

    titleboxrule1 = NuiFlowingText.Create("titleboxrule1", Example.comp.gridFontRenderer, new Vector2(0.0f, -24.0f), 520.0f, string.Empty, 0.5f, Color.grey, 0.0f);
    titleboxrule1.lineSpacingScale = 0.7f;
    titleboxrule1.parent = titleboxContainer;
    titleboxrule2 = NuiFlowingText.Create("titleboxrule2", Example.comp.gridFontRenderer, new Vector2(0.0f, -68.0f), 520.0f, string.Empty, 0.5f, Color.grey, 0.0f);
    titleboxrule2.lineSpacingScale = 0.7f;
    titleboxrule2.parent = titleboxContainer;
    titleboxrule3 = NuiFlowingText.Create("titleboxrule3", Example.comp.gridFontRenderer, new Vector2(0.0f, -112.0f), 520.0f, string.Empty, 0.5f, Color.grey, 0.0f);
    titleboxrule3.lineSpacingScale = 0.7f;
    titleboxrule3.parent = titleboxContainer;

    titleboxxButton = NuiButton.Create("titleboxxButton", Example.comp.gridBlendRenderer,
                new Vector2(260.0f, 284.0f), "Button_Close_An.png", "Button_Close_Ap.png", 0.0f);
    titleboxxButton.scale = new Vector2(1.25f, 1.25f);
    titleboxxButton.parent = titleboxContainer;
    // The close button's touch-end is routed to TitleBoxXButtonPressed.
    titleboxxButton.onTouchEnded += (NuiButton e, CustomTouch t) => TitleBoxXButtonPressed();

    string[] iconfiles = {
            "Icon_PuzzleProgress_Al.png",
            "Icon_PuzzleProgress_Ao.png",
            "Icon_PuzzleProgress_Acs.png",
            "Icon_PuzzleProgress_Ap.png"
        };
    // The four textures are picked by index in SwitchOnTitleBox, one per heading type 0 to 3.
    titleboxTLicon = NuiMultiPicture.Create("titleboxTLicon", Example.comp.gridBlendRenderer, new Vector2(-220.0f, 244.0f), iconfiles, 0.0f);
    titleboxTLicon.parent = titleboxContainer;

    titleboxtickButton = NuiButton.Create("titleboxtickButton", Example.comp.gridBlendRenderer, new Vector2(0, -230.0f),
                "Button_Continue_An.png", "Button_Continue_An.png", 0.0f);
    titleboxtickButton.parent = titleboxContainer;
    titleboxtickButton.scale = new Vector2(1.4f, 1.4f);
    // The continue button's touch-end is routed to TitleBoxPlayButtonPressed.
    titleboxtickButton.onTouchEnded += (NuiButton e, CustomTouch t) => TitleBoxPlayButtonPressed();

    scale = 0.45f;
    float titleboxCostScale = 0.475f;
    titleboxCost = NuiText.Create("titleboxCost", Example.comp.gridFontRenderer, new Vector2(0.0f, -224.0f),
                Supersonic.TextHandler.GetString("costMess"), titleboxCostScale, headingCol, 0.0f);
    titleboxCost.parent = titleboxContainer;

    // The whole box starts hidden. SwitchOnTitleBox reveals it.
    titleboxContainer.hiddenRecursive = true;
  }

  /// <summary>
  /// Prepares and shows the box for validGrids[0]. The parameter headingtype (0 to 3) selects the
  /// heading text and icon, cost and coinsortokens build the cost string, and aimxco/aimyco are the
  /// slide target.
  /// </summary>
  public void SwitchOnTitleBox(int headingtype, int cost, bool coinsortokens, float aimxco, float aimyco)
  {
    FrontEnd.comp.dealOneTwoOrThree = 1;

    // Both buttons are disabled here. Nothing in this file turns them back on.
    titleboxxButton.disabled = true;
    titleboxtickButton.disabled = true;

    Grid.comp.MakeThePuzzle(Grid.comp.validGrids[0], true);

    // Goes through all 104 tile slots. Each slot that is on becomes fully transparent and is
    // queued for the SHUFFLEBACK colour program.
    for (int i = 0; i < 104; i++)
    {
      {
        Color col = Color.white;
        col.a = 0.0f;
        if (FrontEnd.comp.tilelayoutinfo[i].onoroff == 1)
        {
          FrontEnd.comp.cardsprites[i].color = col;
          FrontEnd.comp.cardsprites[i].UpdateMeshColors();

          FrontEnd.comp.tilelayoutinfo[i].colorprogram = FrontEnd.colprog.SHUFFLEBACK;
          // A random delay in hundredths of a second, so 250 becomes a 2.5 s pause. This staggers
          // the tiles as they reappear.
          float pausetime = TextDataCreator.GetIntRandomRange(0, 500);
          pausetime /= 100.0f;
          FrontEnd.comp.tilelayoutinfo[i].colorprogramcontrol = pausetime;
          FrontEnd.comp.tilelayoutinfo[i].colorprogramspeed = 12.0f;
          FrontEnd.comp.tilelayoutinfo[i].colorprogramactive = true;
        }
      }
    }

    titleboxContainer.hiddenRecursive = false;
    titleboxaimXco = aimxco;
    titleboxaimYco = aimyco;

    // The box enters from the side its target is on: +700 for a positive target X, otherwise -700.
    // Y is placed at the target at once, so only X visibly slides.
    if (aimxco > 0)
      titleboxContainer.localPositionX = 700.0f;
    else
      titleboxContainer.localPositionX = -700.0f;

    titleboxContainer.localPositionY = aimyco;

    if (headingtype == 0)
    {
      titleboxTitle.text = Supersonic.TextHandler.GetString("newpuzzleMess");
      titleboxTLicon.textureIndex = 0;
    }

    // Headings 1 and 3 override the caller's cost with a single token.
    if (headingtype == 1)
    {
      titleboxTitle.text = Supersonic.TextHandler.GetString("continuewithpuzzleMess");
      titleboxTLicon.textureIndex = 1;
      coinsortokens = false;
      cost = 1;
    }

    if (headingtype == 2)
    {
      titleboxTitle.text = Supersonic.TextHandler.GetString("replaypuzzleMess");
      titleboxTLicon.textureIndex = 2;
    }

    if (headingtype == 3)
    {
      titleboxTitle.text = Supersonic.TextHandler.GetString("continuewithpuzzleMess");
      titleboxTLicon.textureIndex = 3;
      coinsortokens = false;
      cost = 1;
    }

    // The icon is hidden regardless. Only its texture index follows the heading type.
    titleboxTLicon.hidden = true;

    // Difficulty 1 gives medium and 2 gives hard. Any other value keeps the easy text.
    int difficulty = TextDataCreator.comp.getDifficulty(Grid.comp.validGrids[0]);
    string difficultytext = Supersonic.TextHandler.GetString("easyMess");

    if (difficulty == 1)
      difficultytext = Supersonic.TextHandler.GetString("mediumMess");

    if (difficulty == 2)
      difficultytext = Supersonic.TextHandler.GetString("hardMess");

    titleboxnametext.text = difficultytext;

    // Info's rulesText is shared, so each call's result must be copied before the next call.
    // Ruleset 1 is read first and ruleset 0 second, which leaves Info showing ruleset 0.
    Info.comp.UpdateRulesText(1);
    titleboxrule2.text = Info.comp.rulesText.text;
    Info.comp.UpdateRulesText(0);
    titleboxrule1.text = Info.comp.rulesText.text;

    // The fixed remove-all-cards rule goes into the first empty slot after rule 1. That is slot 2
    // when the second ruleset has no text, otherwise slot 3.
    if (titleboxrule2.text == string.Empty)
    {
      titleboxrule2.text = Supersonic.TextHandler.GetString("STremoveallcardsMess");
      titleboxrule3.text = string.Empty;
    }
    else
    {
      titleboxrule3.text = Supersonic.TextHandler.GetString("STremoveallcardsMess");
    }

    // For the listed language and HUD ruleset pairs, rule 1 moves up and the gap to rule 2 widens
    // from 44 to 72, giving longer rule text more room.
    bool shiftup = false;

    if (Example.GetLanguageEnum() == Example.lang.FRENCH)
    {
      if (Info.comp.currentrulesetonHUD == 1) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 5) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 6) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 14) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 15) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 16) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 17) shiftup = true;
    }

    if (Example.GetLanguageEnum() == Example.lang.GERMAN)
    {
      if (Info.comp.currentrulesetonHUD == 4) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 5) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 6) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 9) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 12) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 14) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 15) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 16) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 17) shiftup = true;
    }

    if (Example.GetLanguageEnum() == Example.lang.SPANISH)
    {
      if (Info.comp.currentrulesetonHUD == 1) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 5) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 6) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 12) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 14) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 15) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 16) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 17) shiftup = true;
    }

    if (Example.GetLanguageEnum() == Example.lang.PORTUGUESE)
    {
      if (Info.comp.currentrulesetonHUD == 6) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 16) shiftup = true;
    }

    if (Example.GetLanguageEnum() == Example.lang.RUSSIAN)
    {
      if (Info.comp.currentrulesetonHUD == 1) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 3) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 4) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 5) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 6) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 11) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 12) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 14) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 15) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 16) shiftup = true;
      if (Info.comp.currentrulesetonHUD == 17) shiftup = true;
    }

    if (shiftup)
    {
      titleboxrule1.localPositionY = -16.0f;
      titleboxrule2.localPositionY = -88.0f;
      titleboxrule3.localPositionY = -124.0f;
    }
    else
    {
      titleboxrule1.localPositionY = -24.0f;
      titleboxrule2.localPositionY = -68.0f;
      titleboxrule3.localPositionY = -112.0f;
    }

    // Coins are always plural. Tokens use the singular word only when cost is exactly 1.
    if (coinsortokens)
    {
      titleboxCost.text = Supersonic.TextHandler.GetString("costMess") + " " + cost + " " + Supersonic.TextHandler.GetString("coinsMess");
    }
    else
    {
      if (cost == 1)
        titleboxCost.text = Supersonic.TextHandler.GetString("costMess") + " " + cost + " " + Supersonic.TextHandler.GetString("tokenMess");
      else
        titleboxCost.text = Supersonic.TextHandler.GetString("costMess") + " " + cost + " " + Supersonic.TextHandler.GetString("tokensMess");
    }

    // pos and sc set the heading's layout, not the cost text's. The defaults are -130 and 0.55,
    // and a zero cost hides the cost line and uses -144 and 0.6.
    float pos = -130.0f;
    float sc = 0.55f;

    if (cost == 0)
    {
      titleboxCost.text = string.Empty;
      sc = 0.6f;
      pos = -144.0f;
    }

    // Each language block below replaces the defaults outright, including the zero-cost case.
    // Portuguese and Russian key their values on heading type only.
    if (Example.GetLanguageEnum() == Example.lang.FRENCH)
    {
      sc = 0.425f;
      pos = -138.0f;

      if ((cost == 0) || (headingtype == 3))
      {
        sc = 0.6f;
        pos = -128.0f;
      }
    }

    if (Example.GetLanguageEnum() == Example.lang.GERMAN)
    {
      sc = 0.425f;
      pos = -138.0f;

      if ((cost == 0) || (headingtype == 3))
      {
        sc = 0.6f;
        pos = -128.0f;
      }
    }

    if (Example.GetLanguageEnum() == Example.lang.ITALIAN)
    {
      sc = 0.425f;
      pos = -138.0f;

      if ((cost == 0) || (headingtype == 3))
      {
        sc = 0.475f;
        pos = -128.0f;
      }
    }

    if (Example.GetLanguageEnum() == Example.lang.SPANISH)
    {
      sc = 0.425f;
      pos = -138.0f;

      if ((cost == 0) || (headingtype == 3))
      {
        sc = 0.55f;
        pos = -128.0f;
      }
    }

    if (Example.GetLanguageEnum() == Example.lang.PORTUGUESE)
    {
      sc = 0.325f;
      pos = -130.0f;

      if (headingtype == 0)
      {
        pos = -144.0f;
      }

      if ((headingtype == 1) || (headingtype == 3))
      {
        sc = 0.44f;
        pos = -130.0f;
      }
    }

    if (Example.GetLanguageEnum() == Example.lang.RUSSIAN)
    {
      sc = 0.375f;
      pos = -146.0f;

      if ((headingtype == 1) || (headingtype == 3))
      {
        sc = 0.42f;
        pos = -136.0f;
      }
    }

    // For example, the English defaults with a non-zero cost place the heading at -170 with a
    // scale of 0.55 * 1.3 = 0.715.
    titleboxTitle.localPositionY = -40.0f + pos;
    titleboxTitle.scale = new Vector2(sc * 1.3f, sc * 1.3f);
  }

  public int getReplayReward()
  {
    return 0;
  }

  /// <summary>
  /// Shows the touch-the-grid prompt under the grid, shifted by the aspect offset. It calls
  /// SwitchOffAnswerTiles first for its nav-button side effect, and the prompt then replaces the
  /// puzzle name that call writes.
  /// </summary>
  public void updateGridTitles()
  {
    float shift = TitlesBoxOffset;

    SwitchOffAnswerTiles();
    Vector2 pos;
    pos.x = 0.0f;
    pos.y = -388.0f + shift;

    puzzleTitle.label.position = pos;

    Vector2 scale;
    scale.x = 0.5f;
    scale.y = 0.5f;
    puzzleTitle.label.scale = scale;

    puzzleTitle.label.text = Supersonic.TextHandler.GetString("touchthegridMess");
    puzzleTitle.label.hiddenRecursive = false;
  }

  public void SetupTitleOfPuzzle()
  {
    puzzleTitle.label.text = TextDataCreator.comp.getPuzzleNameString(Grid.comp.validGrids[0]);
  }

  /// <summary>
  /// Writes the current puzzle's name into the label. It starts the nav buttons only when the view
  /// mode is 0 and the first puzzle has been beaten.
  /// </summary>
  public void SwitchOffAnswerTiles()
  {
    SetupTitleOfPuzzle();

    if ((Grid.comp.viewMode == 0.0f) && (PlayerProgress.HasPlayerBeatenFirstPuzzle()))
      Grid.comp.startNavButtons(true);
  }

  /// <summary>
  /// Passing true hides the label and false shows it.
  /// </summary>
  public void setPuzzleTitleViewable(bool state)
  {
    puzzleTitle.label.hiddenRecursive = state;
  }

  public void setPuzzleTitleString(string st)
  {
    puzzleTitle.label.text = st;
  }

  /// <summary>
  /// Runs once per solve, because solvedsequencestarted blocks any repeat call. It marks the puzzle
  /// solved, plays a result sound, stores progress and raises quest events.
  /// </summary>
  public void SolvePuzzle()
  {
    if (Grid.comp.solvedsequencestarted)
      return;
    Grid.comp.solvedsequencestarted = Grid.comp.puzzlesolved = true;
    Grid.comp.puzzlecompletecontrol = Time.deltaTime;

    Music.instance.MuteMainMusic();

    // Counts as error-free (2) only while both HudTick and ScoreTick are visible. If either is
    // hidden, the fail sound plays.
    int noerrors = 2;

    if (Grid.comp.HudTick.hidden)
      noerrors = 1;

    if (Grid.comp.ScoreTick.hidden)
      noerrors = 1;

    if (noerrors == 2)
    {
      Sfx.instance.PlayWithPitchAndVolume("PuzzleComplete2", 1.0f, 1.0f);
    }
    else Sfx.instance.PlayWithPitchAndVolume("PuzzleFail", 1.0f, 1.0f);

    // Puzzles are indexed row-major with 25 per row, for example gridX 3 and gridY 2 gives 53. The
    // old status is saved before the status is updated to 2, so a previous status of 2 or more
    // counts as a replay.
    Popup.comp.oldpuzzlestate = PlayerProgress.GetStatusOfThisPuzzle((int)Grid.comp.gridY * 25 + (int)Grid.comp.gridX);
    PlayerProgress.UpdateIndividualPuzzle((int)Grid.comp.gridX, (int)Grid.comp.gridY, 2);
    if (Popup.comp.oldpuzzlestate >= 2)
    {
      Quests.comp.EventHappened(Quests.questType.REPLAYSECTION);
      Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_REPLAY_PUZZLE_WON);
    }
    else
    {
      // A first completion counts toward the themed-section quest and the quest for its
      // difficulty.
      Quests.comp.EventHappened(Quests.questType.COMPLETETHEMEDSECTION);
      // Difficulty 0-2 is easy, medium, hard; anything above reads as super hard.
      Quests.comp.EventHappened(Quests.questType.COMPLETEEASYSECTION + System.Math.Min(TextDataCreator.comp.getDifficulty(Grid.comp.validGrids[0]), 3));
    }
  }

  public void dismissPuzzleSelectBox()
  {
    // Cards are switched off only when the view is heading to mode 1. The dismissal time is
    // recorded as well.
    titleboxContainer.hiddenRecursive = true;

    if (Grid.comp.viewModeAim == 1.0f)
      FrontEnd.comp.SwitchAllCardsOnOff(false);

    titleboxdismissedtime = Time.time;
  }

  /// <summary>
  /// Starts the selected puzzle. It plays a sound, clears the pause-locked flags, enters puzzle
  /// mode, hides the box and picks background music from the puzzle index.
  /// </summary>
  public void TitleBoxPlayButtonPressed()
  {
    Sfx.instance.Play("questprogress");
    PlayerProgress.ClearPauseLockedFlags(Grid.comp.validGrids[0]);

    FrontEnd.comp.dealOneTwoOrThree = 1;
    Grid.comp.SetPuzzleMode();
    dismissPuzzleSelectBox();
    titleboxContainer.hiddenRecursive = true;
    titleboxdismissedtime = Time.time;

    // Maps the grid index to a music slot as (index / 100) * 5 + (index % 25) / 5. For example,
    // 137 gives 137 / 25 = 5 with remainder 12, so 12 / 5 = 2 and 5 / 4 = 1, making slot 1 * 5 + 2
    // = 7, which plays Sauerkraut. Slots outside 0 to 19 start no track.
    int d = Grid.comp.validGrids[0];
    int g = d / 25;
    d -= g * 25;
    int h = d / 5;
    g /= 4;

    d = g * 5 + h;

    switch (d)
    {
      case 0:
      case 14:
      case 15:
        Music.instance.Play("Bouncy Bongo"); break;
      case 1:
      case 5:
      case 7:
        Music.instance.Play("Sauerkraut"); break;
      case 2:
      case 11:
      case 18:
        Music.instance.Play("Japanese"); break;
      case 3:
      case 17:
        Music.instance.Play("Pirates"); break;
      case 4:
      case 8:
        Music.instance.Play("Celtic"); break;
      case 6:
      case 12:
        Music.instance.Play("Bavarian"); break;
      case 9:
      case 19:
        Music.instance.Play("Chinese"); break;
      case 10:
      case 13:
        Music.instance.Play("Wild West"); break;
      case 16:
        Music.instance.Play("Bluegrass"); break;
    }
  }

  /// <summary>
  /// Cancels the selection. It hides the box, restores the map icon textures, reactivates the map
  /// icon of validGrids[0] and switches cards off without checking the view mode, unlike
  /// dismissPuzzleSelectBox.
  /// </summary>
  public void TitleBoxXButtonPressed()
  {
    Sfx.instance.Play("xbutton");

    titleboxContainer.hiddenRecursive = true;
    titleboxdismissedtime = Time.time;

    Grid.comp.SetMapModeIconTextures();
    FrontEnd.comp.puzzleMapIconSprites[Grid.comp.validGrids[0]].gameObject.SetActive(true);

    FrontEnd.comp.SwitchAllCardsOnOff(false);
  }
}
