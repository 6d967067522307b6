using System.Collections;
using System.Reflection;
using Supersonic;
using UnityEngine;
using Xunit;

/// <summary>
/// The shipped data files, read by the boot's download and parsed by the game's own loaders.
/// </summary>
[Collection("game")]
public class ContentTests
{
	public ContentTests()
	{
		Player.Reset();
		DataDownload download = new GameObject("Boot").AddComponent<DataDownload>();
		download.BeginDownload(false);
		IEnumerator wait = download.WaitUntilCompleted();
		// No frames run here, so the wait enumerator must finish at its first MoveNext; if the
		// download still needed to yield, this assertion fails and the texts below would not be
		// ready.
		Assert.False(wait.MoveNext());
		TextHandler.SetUpTextFile(Data.instance.GetText("ingametext"), "ENGLISH");
		ConfigHandler.Init(Data.instance.GetText("config"));
	}

	[Fact]
	public void TextsAndConfigLoad()
	{
		Assert.Equal("Play", TextHandler.GetString("playMess"));
		Assert.Equal("Novice", TextHandler.GetString("PCstatuslevel2Mess"));
		// The French setup is expected to give the same word for this key as English.
		TextHandler.SetUpTextFile(Data.instance.GetText("ingametext"), "FRENCH");
		Assert.Equal("Play", TextHandler.GetString("playMess"));
		Assert.Equal(2, ConfigHandler.GetInt("NumTokensForTweet"));
		// The default of 1 goes unused, because the config holds 24 for this key.
		Assert.Equal(24, ConfigHandler.GetInt("iOSRateThisApp", 1));
		ConfigHandler.Init(Data.instance.GetText("config_B"));
		Assert.Equal(0, ConfigHandler.GetInt("FlurryBannersOn"));
	}

	[Fact]
	public void PuzzleGivesLayoutRuleAndTrophies()
	{
		TextDataCreator puzzles = new GameObject("TextDataCreator").AddComponent<TextDataCreator>();
		puzzles.setupPuzzles();
		// Puzzle 37 is the first one the map opens (PlayerProgress.firstpuzzleX 12, firstpuzzleY 1).
		int layout = puzzles.GetDeal1LayoutNumber(37);
		Assert.Equal(-1, puzzles.GetDeal2LayoutNumber(37));
		Assert.Equal(28, puzzles.getNumTilesInPuzzle(layout));
		// Tri-peaks: the peaks (layer 0) lie face down, the bottom row (layer 3) face up.
		Assert.Equal(0, puzzles.getTileZCoordfromPuzzle(0, layout));
		Assert.Equal(0, puzzles.getTileUpOrDownfromPuzzle(0, layout));
		Assert.Equal(3, puzzles.getTileZCoordfromPuzzle(27, layout));
		Assert.Equal(1, puzzles.getTileUpOrDownfromPuzzle(27, layout));
		Assert.Equal(1, puzzles.GetRuleSet1Type(37));
		Assert.Equal(3000, puzzles.GetRuleSet1Value(37));
		Assert.Equal(0, puzzles.GetRuleSet2Type(37));
		Assert.Equal(5, puzzles.GetRuleSet2Type(5));
		Assert.Equal(3, puzzles.GetRuleSet2Value(5));
		// every rule is one the progress bar tracks: none, score or 2..18 but 13 (no mistakes)
		for (int p = 0; p < 400; p++)
			foreach (int rule in new[] { puzzles.GetRuleSet1Type(p), puzzles.GetRuleSet2Type(p) })
				Assert.True(rule >= 0 && rule <= 18 && rule != 13, "puzzle " + p + " rule " + rule);
		Assert.Equal(52, puzzles.Getinitialcardsindeck(37));
		Assert.Equal(2, puzzles.getDifficulty(399));
		Assert.Equal(30, puzzles.getQuestReward(0));
		Assert.Equal(0, puzzles.IsSquareaTrophySquare(5));
		Assert.Equal("King's Crown", puzzles.getTrophyWord(0));
		Assert.Equal("Champions", puzzles.GetTrophyCollectionName(44));
	}

	[Fact]
	public void QuestsAchievementsAndStoreLoad()
	{
		Quests quests = new GameObject("Quests").AddComponent<Quests>();
		quests.setupQuests();
		// questdata is a non-public instance field, so it is read by reflection; the cast fails if
		// the field's type is not a questData array.
		Quests.questData[] rows = (Quests.questData[])typeof(Quests).GetField("questdata", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(quests);
		Assert.Equal(Quests.questType.USEUNDOCARD, rows[0].type);
		Assert.Equal(1, rows[0].M1);
		// Each of the first 57 quest titles must resolve to text, and the test treats "@@@@" as a
		// missing entry.
		for (int i = 0; i < 57; i++)
			Assert.NotEqual("@@@@", TextHandler.GetString(rows[i].title));

		Achievements achievements = new GameObject("Achievements").AddComponent<Achievements>();
		achievements.setupAchievements();
		Assert.Equal(Achievements.achievementType.STREAK, achievements.achievements[2].type);
		Assert.Equal(10, achievements.achievements[2].num);
		Assert.Equal("Big Streak", TextHandler.GetString(achievements.achievements[2].title));

		Exchange exchange = new GameObject("Exchange").AddComponent<Exchange>();
		exchange.setupExchange();
		// The second call checks that setup can repeat: the counts below hold only if it does not
		// add the items again.
		exchange.setupExchange();
		Assert.Equal(12, exchange.HowManyItems());
		Assert.Equal(4, exchange.HowManyTokensItems());
		Assert.Equal(2, exchange.HowManyBundlesItems());
		Assert.Equal(5, exchange.HowManyCoinsItems());
		Assert.Equal("wbst.coins2", exchange.GetItemIDForCoinsPackNumber(1));
		Assert.Equal(600, exchange.GetBaseAmountForCoinsPackNumber(1));
		// The expected bonus follows the A/B group: 50 when GetAorB gives 0, and 100 otherwise.
		Assert.Equal(PlayerProgress.GetAorB() == 0 ? 50 : 100, exchange.GetExtraFreeForCoinsPackNumber(1));
		Assert.Equal("wbst.noadverts", exchange.GetItemIDForSpecialNumber(0));
		Assert.False(exchange.getConsumableFromProductID("wbst.noadverts"));
		Assert.Equal(3, exchange.GetUndosAmountForBundlesPackNumber(0));
		Assert.Equal("Bag of Coins", TextHandler.GetString(exchange.GetItemNameForCoinNumber(0, 0)));
	}
}
