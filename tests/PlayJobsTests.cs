using Xunit;

/// <summary>
/// The play jobs (menu, map, puzzle, objectives, won or stuck, quests, achievements, saving, rating,
/// lessons) driven through the host as a player would.
/// </summary>
[Collection("game")]
public class PlayJobsTests
{
	// the first puzzle, dealt the same each time (fixed seed): the pile shows the Hearts 10, the deck's
	// next card is the Clubs 4, and the free Diamonds 5 (card 34) sits at (-27,-90)
	static readonly string[] FirstPuzzle = { "tap mainmenubutton", "wait 5" };
	const int first = 37;


	static void Play(params string[] lines)
	{
		string output = GameRun.Do(lines);
		foreach (string line in output.Split('\n'))
			Assert.False(line.StartsWith("refused"), line);
	}

	internal static void NoLessons()
	{
		for (int i = 0; i < Tutorials.lessonStatus.Length; i++) Tutorials.lessonStatus[i] = 1;
	}

	static void Beat(int puzzle)
	{
		PlayerProgress.UpdateIndividualPuzzle(puzzle % 25, puzzle / 25, 2);
	}

	// every board card gone but the given one
	internal static void ClearBoardBut(int card)
	{
		for (int i = 0; i < 104; i++)
			if (FrontEnd.comp.cardposindeck[i] != card) FrontEnd.comp.tilelayoutinfo[i].onoroff = 0;
	}

	[Fact]
	public void FirstPlayGivesATokenAndDealsTheFirstPuzzle()
	{
		GameRun.Start();
		Assert.Equal(0, PlayerProgress.GetTokens());
		Assert.Contains("mainmenulabel at (0,-278) text \"Play\"", GameRun.Screen());

		Play(FirstPuzzle);

		Assert.Equal(1, PlayerProgress.GetTokens());
		string screen = GameRun.Screen();
		Assert.Contains("tokensText at (-440,394) text \"1\"", screen);
		Assert.Contains("text \"Score 3000 points\"", screen);
		Assert.Contains("image CardsB Hearts 10.png", screen);
		Assert.Equal(1, PlayerProgress.GetStatusOfThisPuzzle(first));
	}

	// (BannerAds throws 20 s into a run with two sections started, so runs that start one stay short)
	[Fact]
	public void MapShowsIconsAndATapOpensTheTitleBoxThatStartsAPuzzle()
	{
		GameRun.Start();
		NoLessons();
		Beat(first);
		Play("tap mainmenubutton", "wait 4");
		string screen = GameRun.Screen();
		Assert.Contains("text \"Touch the map to choose a puzzle\"", screen);
		Assert.Equal(400, System.Text.RegularExpressions.Regex.Matches(screen, @"Sprite \d+,\d+ at").Count);
		Assert.Contains("Sprite 13,1 at (41.7, 266.9, 100.0) image Map_Easy_op.png", screen);
		Assert.Contains("Sprite 14,1 at (82.8, 266.9, 100.0) image Map_Easy_lbright.png", screen);

		// a tap zooms in and opens the title box; a drag pans the zoomed map; X closes the box
		Play("touch 50 224", "wait 2");
		screen = GameRun.Screen();
		Assert.Contains("titleboxTitle at (-220,-184) text \"New puzzle\"", screen);
		Assert.Contains("titleboxnametext at (-220,280) text \"Easy\"", screen);
		Assert.Contains("titleboxrule1 at (-220,-24) text \"Score 5050 points\"", screen);
		float panned = Grid.comp.mapzoomModeXoffsetAim;
		Play("drag 200 200 260 200");
		Assert.Equal(panned + 60, Grid.comp.mapzoomModeXoffsetAim, 1);
		Play("touch 40 221", "wait 5.5");
		Assert.DoesNotContain("titleboxTitle", GameRun.Screen());

		// a puzzle on the left opens the box on the right, closed by its X where it is drawn
		PlayerProgress.OpenMiniPuzzle(36);
		Play("touch -49 224", "wait 2");
		Assert.Contains("titleboxxButton at (480,284)", GameRun.Screen());
		Play("touch 576 245", "wait 5.5");
		Assert.DoesNotContain("titleboxTitle", GameRun.Screen());

		// zoomed out again: a tap and Play start the new puzzle, free, with its region's music
		string played = GameRun.Do("touch 50 224", "wait 2", "touch -220 -330", "wait 2");
		Assert.DoesNotContain("refused", played);
		Assert.Contains("Play: Japanese", played);
		Assert.Contains("progressText at (440,394) text \"0/5050\"", GameRun.Screen());
		Assert.Equal(1, PlayerProgress.GetStatusOfThisPuzzle(38));
	}

	[Theory]
	[InlineData(1)]
	[InlineData(0)]
	public void ContinuingAPuzzlePaysATokenOrAsksForTokens(int tokens)
	{
		GameRun.Start();
		NoLessons();
		Beat(first);
		PlayerProgress.UpdateStatusOfThisPuzzle(13, 1, 1);
		PlayerProgress.SetTokens(tokens);
		Play("tap mainmenubutton", "wait 5", "touch 50 224", "wait 3");
		Assert.Contains("text \"Continue puzzle\"", GameRun.Screen());
		Assert.Contains("titleboxCost at (-220,-224) text \"Cost: 1 token\"", GameRun.Screen());

		Play("touch -220 -330", "wait 3");
		Assert.Equal(0, PlayerProgress.GetTokens());
		if (tokens == 1) Assert.Contains("progressText at (440,394) text \"0/5050\"", GameRun.Screen());
		else Assert.Contains("text \"Not enough tokens!\"", GameRun.Screen());
	}

	[Fact]
	public void CardsPlayOnThePileOneRankAwayAndTheDeckTurns()
	{
		GameRun.Start();
		NoLessons();
		Play(FirstPuzzle);
		string screen = GameRun.Screen();
		Assert.Contains("Sprite 71 at (79.6, -400.0, 51.0) image CardsB Hearts 10.png", screen);
		Assert.Contains("cardsleftsprite1 at (-92,-318) picture 5 Hud_Number_5.png", screen);
		Assert.Contains("cardsleftsprite2 at (-68,-318) picture 1 Hud_Number_1.png", screen);

		// the Diamonds Q is no neighbour of the Hearts 10: it flashes red and stays
		Play("touch -155.8 -90", "wait 0.2");
		Assert.True(FrontEnd.comp.tilelayoutinfo[49].colorprogramactive);
		Assert.Contains("Sprite 49 at (-155.8, -90.0, 87.3) image CardsB Diamonds Q.png", GameRun.Screen());

		// the deck turns the Clubs 4; then 5, 4, 5 go on the pile and uncover card 10
		Play("touch -80 -400", "wait 2");
		screen = GameRun.Screen();
		Assert.Contains("Sprite 7 at (82.0, -400.0, 51.0) image CardsB Clubs 4.png", screen);
		Assert.Contains("cardsleftsprite2 at (-68,-318) picture 0 Hud_Number_0.png", screen);
		Assert.Contains("streakText at (0,-290) text \"Streak 0\"", screen);
		Play("touch -27 -90", "wait 1", "touch 166.2 -90", "wait 1", "touch 37.5 -90", "wait 0.1");
		// the score rises over the card played, the second Diamonds 5
		Assert.Matches("scoretext\\d at \\(37,", GameRun.Screen());
		Play("wait 2");
		screen = GameRun.Screen();
		Assert.Contains("streakText at (0,-290) text \"Streak 3\"", screen);
		Assert.Contains("coinsText at (-600,394) text \"53\"", screen);
		Assert.Contains("progressText at (440,394) text \"840/3000\"", screen);
		Assert.Matches("Sprite 10 at \\(3.5, -36.6, [0-9.]+\\) image CardsB [A-Z]", screen);

		// a new deal (pause, Deal again) ends the streak, on the HUD at once; so does a deck tap
		Play("tap pauseButton", "wait 1", "tap popupbutton#5", "wait 5");
		Assert.Contains("streakText at (0,-290) text \"Streak 0\"", GameRun.Screen());
		Play("touch -80 -400", "wait 1", "touch -27 -90", "wait 1");
		Assert.Contains("streakText at (0,-290) text \"Streak 1\"", GameRun.Screen());
		Play("touch -80 -400", "wait 2");
		Assert.Contains("streakText at (0,-290) text \"Streak 0\"", GameRun.Screen());
	}

	[Fact]
	public void ClearingTheBoardSavesThePuzzleAndShowsTheBeatenAndRewardPopups()
	{
		GameRun.Start();
		NoLessons();
		Play(FirstPuzzle);
		Play("touch -80 -400", "wait 2");
		ClearBoardBut(34);
		int coins = PlayerProgress.GetCoins();
		string won = GameRun.Do("touch -27 -90", "wait 5");
		Assert.Equal(2, PlayerProgress.GetStatusOfThisPuzzle(first));
		Assert.Matches("FE_PUZZLE_SECTION_UNLOCKED \\{[^}]*Section number=" + (first - 1) + ",", won);
		Assert.Equal(1, Popup.comp.oldpuzzlestate);
		string screen = GameRun.Screen();
		Assert.Contains("text \"Section complete!\"", screen);
		// the puzzle's only rule, its score, is listed once, then clearing the board
		Assert.Contains("popuptext3 at (-60,230) text \"Score 3000 points\"", screen);
		Assert.Contains("popuptext4 at (-60,170) text \"Remove all the cards\"", screen);
		Assert.DoesNotContain("popuptext5", screen);

		Play("tap popupbutton", "wait 1");
		screen = GameRun.Screen();
		int reward = TextDataCreator.comp.getSectionReward(first);
		Assert.Contains("You earned " + reward + " coins!", screen);
		Play("tap popupbutton", "wait 3");
		Assert.Equal(coins + 1 + reward, PlayerProgress.GetCoins());
		Assert.Contains("text \"Touch the map to choose a puzzle\"", GameRun.Screen());
		Assert.Contains("Map_Easy_op.png", GameRun.Screen());
	}

	[Fact]
	public void NoMovesLeftOffersFiveMoreCardsAndGivingUpFailsTheSection()
	{
		GameRun.Start();
		NoLessons();
		Play(FirstPuzzle);
		// only the Diamonds 4 left on the board; the deck is turned to its end (a Jack)
		ClearBoardBut(32);
		for (int i = 0; i < 60 && !Grid.comp.showingfivemore; i++) Play("touch -80 -400", "wait 0.3");
		Play("wait 1");
		string screen = GameRun.Screen();
		Assert.Contains("text \"No more moves!\"", screen);
		Assert.Contains("text \"Give up\"", screen);

		Play("tap popupbutton#3", "wait 4");
		Assert.Equal(Popup.popupid.THEMED_SECTION_FAILED, Popup.comp.popupID);
		Assert.Contains("failedabandonbutton", GameRun.Screen());
		Play("tap failedabandonbutton", "wait 3");
		Assert.Contains("text \"Touch the map to choose a puzzle\"", GameRun.Screen());
		Assert.Equal(1, PlayerProgress.GetStatusOfThisPuzzle(first));
	}

	[Fact]
	public void TheObjectiveShowsAsTextAndAProgressBar()
	{
		GameRun.Start();
		NoLessons();
		Beat(first);
		PlayerProgress.OpenMiniPuzzle(39);
		Play("tap mainmenubutton", "wait 5", "touch 99.4 224", "wait 3");
		string screen = GameRun.Screen();
		Assert.Contains("titleboxrule1 at (-220,-24) text \"Play 5 number cards in a row\"", screen);
		Assert.Contains("titleboxrule2 at (-220,-68) text \"Score 5100 points\"", screen);
		Assert.Contains("titleboxrule3 at (-220,-112) text \"Remove all the cards\"", screen);

		Play("touch -220 -330", "wait 4");
		screen = GameRun.Screen();
		Assert.Contains("rulesText at (0,444) text \"Play 5 number cards in a row\"", screen);
		Assert.Contains("HudProgress at (-294,389)", screen);
		// the Hearts 10 on the pile's Diamonds J: one number card of five
		Play("touch -121.8 -115.9", "wait 2");
		screen = GameRun.Screen();
		Assert.Equal(1, Info.comp.nofacecardsinarow);
		Assert.DoesNotContain("HudProgress at (-294,389)", screen);
		Assert.DoesNotContain("Picture HudTick", screen);
	}

	[Fact]
	public void PowerUpUsesAdvanceTheQuestsWithABannerThenTheBeatenPopup()
	{
		GameRun.Start();
		NoLessons();
		// two sections done elsewhere (quests start after two), the first quest group beaten: the
		// second group asks for 2 power-up cards
		Beat(12);
		Beat(36);
		for (int q = 0; q < 3; q++) PlayerProgress.SetHasBeatenQuest(q, 65535);
		PlayerProgress.Setnumundocards(2);
		PlayerProgress.Setundocardavailable();
		PlayerProgress.Setnumfreemovecards(3);
		PlayerProgress.Setfreemovecardavailable();
		Play(FirstPuzzle);

		Play("touch -80 -400", "wait 1", "touch -27 -90", "wait 1.5", "tap undobutton", "wait 0.7", "tap popupbutton", "wait 0.7");
		Assert.Equal(1, PlayerProgress.GetHasPlayerBeatenQuests(4));
		Assert.Contains("questprogresstext1 at (0,450) text \"Use 2 power-up cards (1/2)\"", GameRun.Screen());

		Play("wait 1", "touch -27 -90", "wait 1.5", "tap undobutton", "wait 0.7", "tap popupbutton", "wait 1.5");
		Assert.Equal(65535, PlayerProgress.GetHasPlayerBeatenQuests(4));
		Assert.Contains("text \"Quest complete!\"", GameRun.Screen());

		// with the deck used up, its hidden rest too (as when more cards were bought to its end), a
		// confirmed free move spends one card, on the card then touched
		while (Popup.comp.doingPopup) Play("tap popupbutton", "wait 1");
		while (FrontEnd.comp.numcardsvisibleindeck > 0) Play("touch -80 -400", "wait 0.3");
		FrontEnd.comp.numcardsindeck = 0;
		Play("wait 1", "tap freecardbutton", "wait 1");
		Assert.Equal(3, PlayerProgress.Getnumfreemovecards());
		Play("touch -27 -90", "wait 1");
		Assert.Equal(2, PlayerProgress.Getnumfreemovecards());
		Assert.Equal(0, FrontEnd.comp.tilelayoutinfo[34].onoroff);

		// a trophy quest half done with every trophy owned is unbeatable: the next start makes it
		// one themed section from nothing, and the next section won beats it
		string folder = GameRun.Start();
		Beat(12);
		Beat(36);
		for (int q = 0; q < 33; q++) PlayerProgress.SetHasBeatenQuest(q, 65535);
		PlayerProgress.SetHasBeatenQuest(34, 1);
		for (int t = 0; t < 45; t++) PlayerProgress.SetPlayerOwnsTrophy(t);
		Play("wait 0.1", "quit");
		GameRun.Start(folder);
		NoLessons();
		Play(FirstPuzzle);
		Play("touch -80 -400", "wait 1");
		ClearBoardBut(34);
		Play("touch -27 -90", "wait 5");
		Assert.Equal(65535, PlayerProgress.GetHasPlayerBeatenQuests(34));
	}

	[Fact]
	public void AStreakOfTenIsAnAchievementReportedOnReturnToTheMap()
	{
		GameRun.Start();
		NoLessons();
		Play(FirstPuzzle);
		Play("touch -80 -400", "wait 2");
		Info.comp.streaklength = 9;
		Play("touch -27 -90", "wait 2");
		string screen = GameRun.Screen();
		Assert.Contains("popupTitle at (0,310) text \"Achievement won!\"", screen);
		Assert.Contains("text \"Big Streak: Make a streak of 10 cards\"", screen);
		Assert.Equal(1, PlayerProgress.GetAchievementWon(2));

		// the board cleared, the won popups, then the map: the percentages go to the game services
		Play("tap popupxbutton", "wait 1");
		ClearBoardBut(58);
		Play("touch 166.2 -90", "wait 5", "tap popupbutton", "wait 1");
		string output = GameRun.Do("tap popupbutton", "wait 3");
		Assert.Contains("Achievement: GOOGLE_ACHIEVEMENT_ID_2 100%", output);
		Assert.Contains("Achievement: GOOGLE_ACHIEVEMENT_ID_0 100%", output);
		Assert.Contains("Achievement just won=0,", output);
		Assert.Contains("text \"Up and Running: Complete 1 section\"", GameRun.Screen());
	}

	[Fact]
	public void ASecondRunWithTheSameSaveFindsEverythingAndKeepsItsGroup()
	{
		string folder = GameRun.Start();
		NoLessons();
		Play(FirstPuzzle);
		Play("touch -80 -400", "wait 2", "touch -27 -90", "wait 2", "quit");
		int group = PlayerProgress.GetAorB();

		GameRun.Start(folder);
		Assert.Equal(group, PlayerProgress.GetAorB());
		Assert.Equal(group == 0 ? 20 : 40, Supersonic.ConfigHandler.GetInt("day1coinsrewards"));
		int extra = 0;
		for (int i = 0; i < Exchange.comp.HowManyCoinsItems(); i++) extra += Exchange.comp.GetExtraFreeForCoinsPackNumber(i);
		Assert.Equal(group == 0 ? 2950 : 5900, extra);
		Assert.Equal(1, PlayerProgress.GetStatusOfThisPuzzle(first));
		Assert.Equal(1, PlayerProgress.GetTokens());
		Assert.Contains("coinsText at (-600,694) text \"51\"", GameRun.Screen());
	}

	[Fact]
	public void AfterThreeSectionsTheRatePromptGivesTwentyTokensOnce()
	{
		GameRun.Start();
		NoLessons();
		Beat(12);
		Beat(36);
		PlayerProgress.ratethisapptimer = 0;
		Play(FirstPuzzle);
		Play("touch -80 -400", "wait 1");
		ClearBoardBut(34);
		// the third section won: back on the map the rate prompt opens
		Play("touch -27 -90", "wait 4", "tap popupbutton", "wait 0.5");
		string output = GameRun.Do("tap popupbutton", "wait 2");
		Assert.Contains("Dialog: ", output);
		int tokens = PlayerProgress.GetTokens();
		Play("alert OK!");
		Assert.Equal(tokens + 20, PlayerProgress.GetTokens());
		Assert.True(PlayerProgress.GetNoMoreRateThisApp());
	}

	[Fact]
	public void LessonsShowAtTheirMomentsWithScoreTextsAndCoins()
	{
		GameRun.Start();
		Play(FirstPuzzle);
		string screen = GameRun.Screen();
		Assert.Contains("tutorialText at (0,30) text \"Touch a face-up card one higher or lower than the card on the pile to play it.\"", screen);
		Assert.True(Grid.comp.gridtouch.disabled);

		Play("tap tutorialtouch", "wait 1", "touch -80 -400", "wait 1", "touch -27 -90", "wait 0.6");
		screen = GameRun.Screen();
		Assert.Contains("scoretext0", screen);
		Assert.Contains("Picture coin0", screen);
		Play("wait 5");
		Assert.Contains("tutorialText at (0,30) text \"Meet the objective shown at the top and clear the board to beat the section.\"", GameRun.Screen());
		Play("tap tutorialtouch", "wait 1");
		Assert.DoesNotContain("tutorialText", GameRun.Screen());
		Assert.Equal(1, Tutorials.lessonStatus[(int)Tutorials.tutorialid.PLAY_A_CARD]);
	}
}
