using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The HUD (Info) and the lessons (Tutorials), built from plain components with only the controls
/// the tested paths read.
/// </summary>
[Collection("game")]
public class InfoTutorialsTests
{
	public InfoTutorialsTests()
	{
		Player.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "infotutorials-" + System.Guid.NewGuid());
		Supersonic.TextHandler.SetUpTextFile("languagefilenames\tEnglish\t1\nstreakMess\tStreak\nMJlessonplaycardMess\tPlay a card.\n", "English");
		Supersonic.ConfigHandler.Init("SecondsPerFreeToken\t3\nMaxFreeTokens\t2\n");
		PlayerProgress.LoadProgress();
		NuiRoot root = NuiRoot.Create("root", null);

		// Example's Awake needs the cameras the host gives it; comp is set before that, and comp is
		// all these paths use.
		try { new GameObject("Example").AddComponent<Example>(); } catch (TargetInvocationException) { }
		new GameObject("Sfx").AddComponent<Sfx>().clips = new ObjectListAsset();
		new GameObject("Titles").AddComponent<Titles>().titleboxContainer = NuiContainer.Create("titleboxContainer", Vector2.zero);
		new GameObject("FrontEnd").AddComponent<FrontEnd>().cardsprites = new SuSprite[104];
		Popup popup = new GameObject("Popup").AddComponent<Popup>();
		for (int i = 0; i < 9; i++)
		{
			popup.statsLabel[i] = NuiText.Create("stats" + i, null, Vector2.zero, string.Empty, 1, Color.white, 0);
			popup.statsDataLabel[i] = NuiText.Create("data" + i, null, Vector2.zero, string.Empty, 1, Color.white, 0);
		}

		Grid grid = new GameObject("Grid").AddComponent<Grid>();
		grid.HudBar = NuiMultiPicture.Create("HudBar", null, Vector2.zero, new string[] { "HUD_Game_n.png" }, 0);
		grid.navButtonsContainer = NuiContainer.Create("navButtonsContainer", Vector2.zero);
		grid.gridtouch = NuiTouchArea.Create("gridtouch", null, Vector2.zero, new Vector2(600, 600));
		grid.undobutton = grid.shufflebutton = grid.freecardbutton = grid.changerbutton = grid.jokerbutton = grid.eviljokerbutton =
			NuiButton.Create("powerup", null, new Vector2(0, -400), "Powerups_Undo_n.png", 0);

		Info info = new GameObject("Info").AddComponent<Info>();
		info.streakText = NuiText.Create("streakText", null, Vector2.zero, string.Empty, 1, Color.white, 0);
		info.coinsText = NuiText.Create("coinsText", null, Vector2.zero, string.Empty, 1, Color.white, 0);
		info.tokensText = NuiText.Create("tokensText", null, Vector2.zero, string.Empty, 1, Color.white, 0);
		info.tokentimeText = NuiText.Create("tokentimeText", null, Vector2.zero, string.Empty, 1, Color.white, 0);

		new GameObject("Tutorials").AddComponent<Tutorials>().CreateTutorial(root);
		for (int i = 0; i < Tutorials.lessonTimer.Length; i++)
		{
			Tutorials.lessonTimer[i] = -1000f;
		}
	}

	[Fact]
	public void CardPlayedShowsScoreTextAndStreak()
	{
		SuSprite card = new GameObject("card").AddComponent<SuSprite>();
		card.transform.localPosition = new Vector3(40, 100, 0);
		FrontEnd.comp.cardsprites[30] = card;
		Grid.comp.timebetweenremovingcards = 5f;

		Grid.comp.UpdateStatsOnCardRemovedFromBoard(30, true);

		Assert.Equal(100, Info.comp.pointsscore);
		Assert.Equal(1, Info.comp.redsinarow);
		Assert.Equal("Streak 1", Info.comp.streakText.text);
		NuiText score = (NuiText)NuiRoot.Find("scoretext0");
		Assert.Equal("100", score.text);
		Assert.Equal(150f, score.localPositionY);
	}

	[Fact]
	public void TokenComingBackShowsOnHud()
	{
		PlayerProgress.SetTokens(0);
		Info.comp.UpDateVCText();
		Assert.Equal("0", Info.comp.tokensText.text);

		for (int i = 0; i < 3; i++)
		{
			PlayerProgress.DecTokenTime();
		}
		Info.comp.AnimateVCText();
		Info.comp.UpDateTokenText();

		Assert.Equal(1, PlayerProgress.GetTokens());
		Assert.Equal("1", Info.comp.tokensText.text);
	}

	[Fact]
	public void LessonShowsWhenItsTimerRunsOutAndNotAgainOnceTaught()
	{
		Example.gameStatus = Example.PLAYING_GAME;
		Grid.comp.viewMode = Grid.comp.viewModeAim = 0;
		Time.deltaTime = 0.5f;
		Tutorials.comp.SetALessonsTimer(Tutorials.tutorialid.PLAY_A_CARD, -1f);

		Tutorials.comp.processTutorial();
		Assert.False(Tutorials.comp.doingTutorial);
		Tutorials.comp.processTutorial();
		Assert.True(Tutorials.comp.doingTutorial);
		Assert.Equal("Play a card.", ((NuiText)NuiRoot.Find("tutorialText")).text);
		Assert.True(Grid.comp.gridtouch.disabled);

		Assert.True(NuiRoot.Tap("tutorialtouch"));
		Tutorials.comp.processTutorial();
		Assert.False(Tutorials.comp.doingTutorial);
		Assert.True(Tutorials.comp.tutorialContainer.hidden);
		Assert.False(Grid.comp.gridtouch.disabled);

		Tutorials.comp.SetALessonsTimer(Tutorials.tutorialid.PLAY_A_CARD, -1f);
		for (int i = 0; i < 4; i++)
		{
			Tutorials.comp.processTutorial();
		}
		Assert.False(Tutorials.comp.doingTutorial);
	}
}
