/*
 * Checks PlayerProgress's save and load on its own, with no game running: the constructor points
 * the data path at a folder new to each test, loads a small tab-separated config and calls the
 * load, so each test begins from the config's starting values. Reload ends a run the way a restart
 * would, so a test can set values, save, change one more, and then see only what was saved. The
 * token timer, the puzzle grid's locks and section counts, and coin spending are each checked
 * against the config's numbers.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The saved state through PlayerProgress as the game calls it, with a small config and a fresh
/// save folder for each test.
/// </summary>
[Collection("game")]
public class PlayerProgressTests
{
	/// <summary>
	/// Each line is a key, a tab and a value; the tests depend on these numbers: 50 starting coins,
	/// a token every 3 ticks up to 2 free tokens, and 20 coins per joker.
	/// </summary>
	const string config = "StartingCoins\t50\nStartingTokens\t0\nSecondsPerFreeToken\t3\nMaxFreeTokens\t2\nCostPer1Joker\t20\n";
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own folder and never reads
	/// another's saves.
	/// </summary>
	string folder = Path.Combine(Path.GetTempPath(), "playerprogress-" + System.Guid.NewGuid());
	/// <summary>
	/// Puzzles are numbered row by row on a grid 25 wide, so first ± 1 are its left and right
	/// neighbours and first ± 25 the ones above and below.
	/// </summary>
	int first = PlayerProgress.firstpuzzleY * 25 + PlayerProgress.firstpuzzleX;

	public PlayerProgressTests()
	{
		Player.Reset();
		// Set before the config and the load, so everything the load reads and later saves write
		// lives in this test's folder.
		Application.persistentDataPath = folder;
		Supersonic.ConfigHandler.Init(config);
		// every puzzle reads as easy: nothing loads the puzzle table
		new GameObject("TextDataCreator").AddComponent<TextDataCreator>();
		// Called before LoadProgress, in the same order as in Reload.
		PlayerProgress.DecideAorBConsideringSaveState();
		PlayerProgress.LoadProgress();
	}

	// the next run: PlayerPrefs read again from the file, then the game's load
	void Reload()
	{
		// HasKey is called only for its read under another path; switching back afterwards makes
		// the next load read the folder's file again rather than values held from this run.
		Application.persistentDataPath = folder + "-elsewhere";
		PlayerPrefs.HasKey("Coins");
		Application.persistentDataPath = folder;
		PlayerProgress.DecideAorBConsideringSaveState();
		PlayerProgress.LoadProgress();
	}

	[Fact]
	public void WhatARunSavesIsThereAfterAReload()
	{
		Assert.Equal(50, PlayerProgress.GetCoins());
		int aorb = PlayerProgress.GetAorB();
		PlayerProgress.SetCoins(123);
		PlayerProgress.GiveTokens(4);
		PlayerProgress.Setnumjokercards(3);
		PlayerProgress.Setjokercardavailable();
		PlayerProgress.SetPlayerOwnsTrophy(7);
		PlayerProgress.SetHasBeatenQuest(1, 65535);
		PlayerProgress.SetHasBeatenQuest(2, 3);
		PlayerProgress.SetAchievementWon(4);
		PlayerProgress.Setvisualstyle(5);
		PlayerProgress.SetLastPlayDate(740000);
		PlayerProgress.SetNoAdverts();
		PlayerProgress.SpecialOffer1LastDateOffered = 20240102;
		PlayerProgress.UpdateStatusOfThisPuzzle(PlayerProgress.firstpuzzleX, PlayerProgress.firstpuzzleY, 1);
		PlayerProgress.IncMainTime();
		PlayerProgress.SetMainTimeSave();
		PlayerProgress.SaveProgress();
		// not saved: the reload must not see it
		PlayerProgress.SetCoins(1);

		// The SetCoins(1) just above was never saved, so 123 must come back.
		Reload();

		Assert.Equal(aorb, PlayerProgress.GetAorB());
		Assert.Equal(123, PlayerProgress.GetCoins());
		Assert.Equal(4, PlayerProgress.GetTokens());
		Assert.Equal(3, PlayerProgress.Getnumjokercards());
		Assert.Equal(1, PlayerProgress.Getjokercardavailable());
		Assert.Equal(1, PlayerProgress.GetDoesPlayerOwnTrophy(7));
		// Owning trophy 7 also records it as the last one found.
		Assert.Equal(7, PlayerProgress.GetLastTrophyFound());
		// Quest 1 at 65535 counts as beaten, quest 2 at 3 does not, so the count is 1.
		Assert.Equal(1, PlayerProgress.GetNumberOfQuestsBeaten());
		Assert.Equal(3, PlayerProgress.GetHasPlayerBeatenQuests(2));
		Assert.Equal(1, PlayerProgress.GetAchievementWon(4));
		Assert.Equal(5, PlayerProgress.Getvisualstyle());
		Assert.Equal(740000, PlayerProgress.GetLastPlayDate());
		Assert.Equal(1, PlayerProgress.GetNoAdverts());
		Assert.Equal(20240102, PlayerProgress.SpecialOffer1LastDateOffered);
		// Never set in this test, it reads -1.
		Assert.Equal(-1, PlayerProgress.SpecialOffer2LastDateOffered);
		Assert.Equal(1, PlayerProgress.GetStatusOfThisPuzzle(first));
		Assert.Equal(1, PlayerProgress.getMainTime());
		Assert.True(PlayerProgress.GetDateFirstPlayed() > 0);
	}

	[Fact]
	public void TheTokenTimerGivesATokenWhenItRunsOutAndNotPastTheMaximum()
	{
		Assert.Equal(0, PlayerProgress.GetTokens());
		// With 3 seconds per token the timer counts 3, 2, 1; the third tick pays a token and
		// restarts the timer at 3.
		PlayerProgress.DecTokenTime();
		PlayerProgress.DecTokenTime();
		Assert.Equal(0, PlayerProgress.GetTokens());
		Assert.Equal(1, PlayerProgress.GetTokenTime());
		PlayerProgress.DecTokenTime();
		Assert.Equal(1, PlayerProgress.GetTokens());
		Assert.Equal(3, PlayerProgress.GetTokenTime());
		for (int i = 0; i < 3; i++) PlayerProgress.DecTokenTime();
		// Three more ticks pay the second token; at the maximum of 2 the timer rests at 0 and
		// further ticks pay nothing.
		Assert.Equal(2, PlayerProgress.GetTokens());
		Assert.Equal(0, PlayerProgress.GetTokenTime());
		for (int i = 0; i < 20; i++) PlayerProgress.DecTokenTime();
		Assert.Equal(2, PlayerProgress.GetTokens());
		Assert.Equal(0, PlayerProgress.GetTokenTime());

		// spending one starts the timer again
		PlayerProgress.SetTokens(1);
		// Below the maximum again, three ticks from 0 bring the count back to 2.
		for (int i = 0; i < 3; i++) PlayerProgress.DecTokenTime();
		Assert.Equal(2, PlayerProgress.GetTokens());
	}

	[Fact]
	public void OpeningAndCompletingPuzzlesChangesTheLockedSetAndSectionCounts()
	{
		Assert.Equal(1, PlayerProgress.HowManyPuzzlesUnlocked());
		Assert.False(PlayerProgress.IsThisPuzzleLocked(first));
		Assert.True(PlayerProgress.IsThisPuzzleLocked(first + 1));
		Assert.True(PlayerProgress.SeeIfOnlyInitialPuzzlesOpen());
		Assert.False(PlayerProgress.AreFirstNewPuzzlesOpen());
		Assert.False(PlayerProgress.HasPlayerBeatenFirstPuzzle());
		Assert.Equal(0, PlayerProgress.GetNumberOfSectionsStarted());

		// Grid opens it (0 -> 1), Titles solves it (2)
		PlayerProgress.UpdateStatusOfThisPuzzle(PlayerProgress.firstpuzzleX, PlayerProgress.firstpuzzleY, 1);
		Assert.Equal(1, PlayerProgress.GetNumberOfSectionsStarted());
		Assert.Equal(0, PlayerProgress.GetNumberOfSectionsCompleted());
		PlayerProgress.UpdateIndividualPuzzle(PlayerProgress.firstpuzzleX, PlayerProgress.firstpuzzleY, 2);

		Assert.True(PlayerProgress.HasPlayerBeatenFirstPuzzle());
		Assert.Equal(1, PlayerProgress.GetNumberOfSectionsCompleted());
		// Easy, because the TextDataCreator made in the constructor reads every puzzle as easy.
		Assert.Equal(1, PlayerProgress.GetNumberOfEasySectionsCompleted());
		Assert.Equal(0, PlayerProgress.GetNumberOfHardSectionsCompleted());
		Assert.Equal(first, PlayerProgress.GetLastThemedPuzzleCompleted());
		// Completing a puzzle unlocks its four grid neighbours, so 1 + 4 = 5.
		Assert.Equal(5, PlayerProgress.HowManyPuzzlesUnlocked());
		foreach (int n in new int[] { first - 1, first + 1, first - 25, first + 25 })
			Assert.False(PlayerProgress.IsThisPuzzleLocked(n));
		Assert.False(PlayerProgress.SeeIfOnlyInitialPuzzlesOpen());
		Assert.True(PlayerProgress.AreFirstNewPuzzlesOpen());

		// a replay (2 -> 3 -> 2) counts no second completion
		PlayerProgress.UpdateStatusOfThisPuzzle(PlayerProgress.firstpuzzleX, PlayerProgress.firstpuzzleY, 3);
		PlayerProgress.UpdateIndividualPuzzle(PlayerProgress.firstpuzzleX, PlayerProgress.firstpuzzleY, 2);
		Assert.Equal(1, PlayerProgress.GetNumberOfSectionsCompleted());

		// 399 is the last cell of the 400-cell grid; opening it records it as the last section
		// unlocked and raises the count to 6, which must survive a save and reload.
		PlayerProgress.OpenMiniPuzzle(399);
		Assert.False(PlayerProgress.IsThisPuzzleLocked(399));
		Assert.Equal(399, PlayerProgress.LastSectionUnlocked);
		Assert.Equal(6, PlayerProgress.HowManyPuzzlesUnlocked());

		PlayerProgress.SaveProgress();
		Reload();
		Assert.Equal(6, PlayerProgress.HowManyPuzzlesUnlocked());
		Assert.Equal(1, PlayerProgress.GetNumberOfSectionsCompleted());
	}

	[Fact]
	public void SpendingMoreCoinsThanHeldIsRefused()
	{
		PlayerProgress.SetCoins(19);
		// 19 coins against a joker cost of 20 is refused and leaves the coins as they were; at
		// exactly 20 the spend goes through and leaves 0.
		Assert.False(PlayerProgress.SpendCoins(PlayerProgress.getcostper1joker()));
		Assert.Equal(19, PlayerProgress.GetCoins());
		PlayerProgress.IncreaseCoins(1);
		Assert.True(PlayerProgress.SpendCoins(PlayerProgress.getcostper1joker()));
		Assert.Equal(0, PlayerProgress.GetCoins());
	}
}
