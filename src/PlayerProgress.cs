/*
 * Keeps the player's saved numbers and per-puzzle, quest, trophy and achievement arrays in memory
 * and mirrors them to PlayerPrefs. LoadProgress must run first in a session: it refills the values
 * and the arrays in place, sets up a first run, and credits the free tokens the timer earned while
 * the game was shut. Every change goes through S or SetA, which skip equal values, so the changed
 * set holds only real edits until SaveProgress flushes them. The token countdown lives in a plain
 * field and is copied into the saved keys with a time stamp by SaveTokenTime. Config numbers are
 * fetched on first use and cached until the next load.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player's saved state, kept in PlayerPrefs. LoadProgress reads it; each setter marks its key
/// changed and SaveProgress writes only the changed keys. Tuning numbers come from config.
/// Puzzles are indexed y*25+x; status 0 new, 1 playing, 2 done, 3 replaying.
/// </summary>
public static class PlayerProgress
{
	/// <summary>
	/// The first puzzle is index 1*25+12 = 37. A first run unlocks it, and
	/// HasPlayerBeatenFirstPuzzle checks it.
	/// </summary>
	public static int firstpuzzleX = 12;
	public static int firstpuzzleY = 1;
	public static int whichgridtosave;
	public static int ratethisapptimer;
	public static int salepromotiontimer;
	/// <summary>
	/// Both stay -1 until a section is opened or a quest is beaten; neither is saved.
	/// </summary>
	public static int LastSectionUnlocked = -1;
	public static int LastQuestBeaten = -1;

	/// <summary>
	/// Cached by DecideAorBConsideringSaveState; reads 0 until that has run.
	/// </summary>
	static int aorb;
	/// <summary>
	/// Seconds left to the next free token; 0 while none is coming.
	/// </summary>
	static int tokentime;
	/// <summary>
	/// The working good-card level, from 0 to 5. It is not saved itself; it is reset from
	/// SavedGoodCard.
	/// </summary>
	static int goodcardliklihood;
	static int lasttokenreward;
	static int lastcoinsreward;
	static bool solvedgridstatus;

	// saved numbers and their first-run values
	static Dictionary<string, int> defaults = new Dictionary<string, int> {
		{"Coins", 0}, {"Tokens", 0}, {"TokenTime", 0}, {"TokenTimeStamp", 0}, {"MainTime", 0},
		{"DateFirstPlayed", 0}, {"LastPlayDate", 0}, {"TodaysDayNum", 0}, {"FreeAdTokensLeft", 0}, {"AdvertsWatched", 0},
		{"FacebookPosts", 0}, {"LikedOnFacebook", 0}, {"FollowedOnTwitter", 0}, {"NoAdverts", 0}, {"NoMoreRateThisApp", 0},
		{"AskedAboutNotifications", 0}, {"GivenFreeCoins", 0}, {"TapJoyPressed", 0}, {"TouchedPause", 0}, {"TouchedProgress", 0},
		{"VisualStyle", 0}, {"TileStyle", 0}, {"PromoOrSocial", 0}, {"SavedGoodCard", 0}, {"LastThemedPuzzle", -1}, {"LastTrophyFound", 0},
		{"NumUndo", 0}, {"NumShuffle", 0}, {"NumFreeMove", 0}, {"NumChanger", 0}, {"NumJoker", 0}, {"NumEvilJoker", 0},
		{"UndoAvailable", 0}, {"ShuffleAvailable", 0}, {"FreeMoveAvailable", 0}, {"ChangerAvailable", 0}, {"JokerAvailable", 0}, {"EvilJokerAvailable", 0},
		{"CoinsOnSpecialOffer", 0}, {"TokensOnSpecialOffer", 0}, {"CoinsExtraPercentage", 0}, {"TokensExtraPercentage", 0}, {"SpecialOfferTimeStamp", 0},
		{"SpecialOffer1LastDateOffered", -1}, {"SpecialOffer2LastDateOffered", -1}, {"SpecialOffer3LastDateOffered", -1}, {"SpecialOffer4LastDateOffered", -1},
		{"TotalCoinsPurchased", 0}, {"TotalTokensPurchased", 0}, {"DateOfLastCoinsPurchase", 0}, {"DateOfLastTokensPurchase", 0}, {"LifetimeIAPValue", 0}
	};
	/// <summary>
	/// Starts as a copy of the defaults, so getters return first-run values even before
	/// LoadProgress.
	/// </summary>
	static Dictionary<string, int> values = new Dictionary<string, int>(defaults);
	/// <summary>
	/// 400 puzzles make a grid of 25 columns by 16 rows (y from 0 to 15).
	/// </summary>
	static int[] status = new int[400];
	static int[] locks = new int[400];
	static int[] quests = new int[100];
	static int[] trophies = new int[45];
	static int[] achievements = new int[20];
	/// <summary>
	/// Holds the same array objects as the fields above, so SetA writes through the fields are what
	/// SaveProgress serialises. LoadProgress fills these arrays in place and never replaces them,
	/// which keeps the two views the same.
	/// </summary>
	static Dictionary<string, int[]> arrays = new Dictionary<string, int[]> {
		{"Status", status}, {"Locked", locks}, {"Quests", quests}, {"Trophies", trophies}, {"Achievements", achievements}
	};
	/// <summary>
	/// Mixes keys from values and from arrays; SaveProgress tells them apart by looking the key up
	/// in arrays.
	/// </summary>
	static HashSet<string> changed = new HashSet<string>();
	static Dictionary<string, int> tuning = new Dictionary<string, int>();

	/// <summary>
	/// A key missing from defaults throws KeyNotFoundException from the dictionary.
	/// </summary>
	static int I(string key) { return values[key]; }

	static void S(string key, int v)
	{
		// Skipping an equal value keeps that key out of changed, so setting a value to itself
		// costs no write.
		if (values[key] == v) return;
		values[key] = v;
		changed.Add(key);
	}

	static void SetA(string key, int[] a, int i, int v)
	{
		// One changed element marks the whole array, and the whole array is rewritten on save.
		if (a[i] == v) return;
		a[i] = v;
		changed.Add(key);
	}

	static int Count(int[] a, int v)
	{
		int n = 0;
		foreach (int x in a) if (x == v) n++;
		return n;
	}

	// config numbers, read once after each LoadProgress
	static int T(string key)
	{
		int v;
		// The first call for a key reads config; later calls return the cached number until
		// LoadProgress clears the cache.
		if (!tuning.TryGetValue(key, out v))
		{
			v = Supersonic.ConfigHandler.GetInt(key);
			tuning[key] = v;
		}
		return v;
	}

	/// <summary>
	/// Local date as 365*year + day of year; 2 January of year Y gives 365*Y+2.
	/// </summary>
	static int Today() { System.DateTime d = System.DateTime.Now; return 365 * d.Year + d.DayOfYear; }

	// A/B group: picked once, kept in PlayerPrefs
	public static void DecideAorBConsideringSaveState()
	{
		// Unity's integer Random.Range excludes its maximum, so the group is 0 or 1. It is only
		// picked while the key is absent, so it stays the same across runs once stored.
		if (!PlayerPrefs.HasKey("AorB")) PlayerPrefs.SetInt("AorB", Random.Range(0, 2));
		aorb = PlayerPrefs.GetInt("AorB");
	}

	public static int GetAorB() { return aorb; }

	public static void LoadProgress()
	{
		// Cleared so that numbers from a reloaded config are read fresh.
		tuning.Clear();
		// A missing DateFirstPlayed key marks a first run. The key is only stored by a later
		// SaveProgress, so a load with no save in between is treated as a first run again.
		bool firstrun = !PlayerPrefs.HasKey("DateFirstPlayed");
		foreach (string k in defaults.Keys) values[k] = PlayerPrefs.GetInt(k, defaults[k]);
		foreach (KeyValuePair<string, int[]> a in arrays)
		{
			// Arrays are stored as comma-joined text. A missing key gives an empty string, which
			// splits into one empty part that fails to parse.
			string[] parts = PlayerPrefs.GetString(a.Key, string.Empty).Split(',');
			for (int i = 0; i < a.Value.Length; i++)
			{
				int v;
				// Missing or unreadable entries become 1 (locked) for Locked and 0 elsewhere, so a
				// fresh save starts with all 400 puzzles locked. Example: a saved Status of "2,1"
				// gives status[0]=2, status[1]=1 and zeros for the rest.
				if (i >= parts.Length || !int.TryParse(parts[i], out v)) v = a.Key == "Locked" ? 1 : 0;
				a.Value[i] = v;
			}
		}
		// The loaded state now matches storage. The set is cleared before the first-run writes so
		// that those writes get marked.
		changed.Clear();
		if (firstrun)
		{
			// This write bypasses SetA, so Locked is added to changed by hand.
			locks[firstpuzzleY * 25 + firstpuzzleX] = 0;
			changed.Add("Locked");
			S("Coins", T("StartingCoins"));
			S("Tokens", T("StartingTokens"));
			S("DateFirstPlayed", Today());
		}
		// The working good-card level starts at the saved level.
		goodcardliklihood = I("SavedGoodCard");

		// tokens the timer brought while the game was closed
		tokentime = I("TokenTime");
		// A stamp of 0 means the timer was never saved, so no time counts as having passed.
		int elapsed = I("TokenTimeStamp") == 0 ? 0 : GetTimeStamp() - I("TokenTimeStamp");
		// Example with SecondsPerFreeToken 600, MaxFreeTokens 5, 0 tokens, tokentime 100 and
		// elapsed 1000: the first pass pays a token and leaves 900; the second pays another and
		// leaves 300; the third leaves tokentime at 600-300 = 300 and stops.
		while (elapsed > 0 && GetTokens() < T("MaxFreeTokens"))
		{
			if (tokentime <= 0) tokentime = T("SecondsPerFreeToken");
			if (elapsed < tokentime) { tokentime -= elapsed; break; }
			elapsed -= tokentime;
			tokentime = 0;
			SetTokens(GetTokens() + 1);
		}
		// At or above the cap no token is pending, so the countdown is cleared.
		if (GetTokens() >= T("MaxFreeTokens")) tokentime = 0;
		// Restamps with the current time, so the same closed gap is not credited again on the next
		// load.
		SaveTokenTime();

		// Sale percentages follow the current config unless a special offer is running.
		SetSalePercentages();
		if (Example.comp != null) // no Example when tests load
		{
			Example.comp.musicVolume = PlayerPrefs.GetFloat("MusicVolume", 1f);
			Example.comp.sfxVolume = PlayerPrefs.GetFloat("SfxVolume", 1f);
		}
	}

	public static void SaveProgress()
	{
		// With nothing changed, nothing is written and PlayerPrefs.Save is not called.
		if (changed.Count == 0) return;
		foreach (string k in changed)
		{
			// Array keys are written as text like "0,1,2"; all other keys as ints from values.
			if (arrays.ContainsKey(k)) PlayerPrefs.SetString(k, string.Join<int>(",", arrays[k]));
			else PlayerPrefs.SetInt(k, values[k]);
		}
		changed.Clear();
		PlayerPrefs.Save();
	}

	// coins and tokens
	public static int GetCoins() { return I("Coins"); }
	public static void SetCoins(int n) { S("Coins", n); }
	/// <summary>
	/// The amount is remembered so getlastCoinsReward can report the latest reward.
	/// </summary>
	public static void IncreaseCoins(int n) { lastcoinsreward = n; SetCoins(GetCoins() + n); }
	public static int getlastCoinsReward() { return lastcoinsreward; }

	// refused (false, nothing spent) when the player holds fewer coins
	public static bool SpendCoins(int n)
	{
		// Spending exactly what the player holds is allowed and leaves 0.
		if (n > GetCoins()) return false;
		SetCoins(GetCoins() - n);
		return true;
	}

	public static int GetTokens() { return I("Tokens"); }
	public static void SetTokens(int n) { S("Tokens", n); }
	public static void GiveTokens(int n) { lasttokenreward = n; SetTokens(GetTokens() + n); }
	public static int getLastTokenReward() { return lasttokenreward; }

	// once a second: below MaxFreeTokens a token comes every SecondsPerFreeToken
	public static void DecTokenTime()
	{
		// At the cap the countdown stops, and the stop is stored once rather than every second.
		if (GetTokens() >= T("MaxFreeTokens"))
		{
			if (tokentime != 0) { tokentime = 0; SaveTokenTime(); }
			return;
		}
		// Starts a new wait of SecondsPerFreeToken when none is pending.
		if (tokentime <= 0) { tokentime = T("SecondsPerFreeToken"); SaveTokenTime(); }
		tokentime--;
		// Example with SecondsPerFreeToken 300: tokentime 1 drops to 0, a token is paid, and the
		// wait restarts at 300 unless the cap is now reached.
		if (tokentime == 0)
		{
			SetTokens(GetTokens() + 1);
			if (GetTokens() < T("MaxFreeTokens")) tokentime = T("SecondsPerFreeToken");
		}
		// Stores the countdown every tenth second and when it ends at 0. The keys are only marked
		// here; they reach disk on the next SaveProgress.
		if (tokentime % 10 == 0) SaveTokenTime();
	}

	// the time left with when it was taken, so a later load can count the time the game was shut
	static void SaveTokenTime()
	{
		// The stamp pairs with the value, so LoadProgress can subtract the time since.
		S("TokenTime", tokentime);
		S("TokenTimeStamp", GetTimeStamp());
	}

	// seconds to the next timer token, 0 while none is coming
	public static int GetTokenTime() { return tokentime; }

	// time in game
	public static void IncMainTime() { values["MainTime"]++; }
	/// <summary>
	/// IncMainTime bumps values without marking it, so play time reaches storage only after this
	/// call and a SaveProgress.
	/// </summary>
	public static void SetMainTimeSave() { changed.Add("MainTime"); }
	public static int getMainTime() { return I("MainTime"); }

	public static string getTimeString()
	{
		int t = getMainTime();
		// Example: 3725 seconds gives "1:02:05".
		return (t / 3600) + ":" + (t / 60 % 60).ToString("00") + ":" + (t % 60).ToString("00");
	}

	// seconds since 2000
	public static int GetTimeStamp() { return (int)(System.DateTime.UtcNow - new System.DateTime(2000, 1, 1)).TotalSeconds; }

	// puzzles
	public static int GetStatusOfThisPuzzle(int p) { return status[p]; }
	/// <summary>
	/// 1 is locked and 0 is open.
	/// </summary>
	public static bool IsThisPuzzleLocked(int p) { return locks[p] == 1; }
	/// <summary>
	/// Status 2 (done) and 3 (replaying) both count as beaten.
	/// </summary>
	public static bool HasPlayerBeatenFirstPuzzle() { return status[firstpuzzleY * 25 + firstpuzzleX] >= 2; }
	/// <summary>
	/// Counts the open puzzles; one or fewer means only the starting puzzle is open.
	/// </summary>
	public static int HowManyPuzzlesUnlocked() { return Count(locks, 0); }
	public static bool SeeIfOnlyInitialPuzzlesOpen() { return HowManyPuzzlesUnlocked() <= 1; }
	public static bool AreFirstNewPuzzlesOpen() { return !SeeIfOnlyInitialPuzzlesOpen(); }

	public static void OpenMiniPuzzle(int p)
	{
		// An already open puzzle is left alone, so LastSectionUnlocked and the analytics event
		// only happen on its first opening.
		if (locks[p] == 0) return;
		SetA("Locked", locks, p, 0);
		LastSectionUnlocked = p;
		if (Example.comp != null) // no Example when tests load
			Example.comp.setUpFlurryAnalyticsEvent(Example.flurryEvent.FE_PUZZLE_SECTION_UNLOCKED);
	}

	/// <summary>
	/// Index y*25+x; for example x 3, y 2 is puzzle 53.
	/// </summary>
	public static void UpdateStatusOfThisPuzzle(int x, int y, int s) { SetA("Status", status, y * 25 + x, s); }

	// a solved puzzle (s 2) opens its four neighbours
	public static void UpdateIndividualPuzzle(int x, int y, int s)
	{
		int p = y * 25 + x;
		// The status is stored for every s; only a solve (2) goes on to the reset and neighbour
		// steps.
		SetA("Status", status, p, s);
		if (s != 2) return;
		solvedgridstatus = true;
		S("LastThemedPuzzle", p);
		// A solve resets the saved good-card level to 0.
		S("SavedGoodCard", 0);
		// The edge checks keep neighbours inside the grid, and the x < 24 check stops p+1 wrapping
		// to the next row. Solving 37 (x 12, y 1) opens 36, 38, 12 and 62.
		if (x > 0) OpenMiniPuzzle(p - 1);
		if (x < 24) OpenMiniPuzzle(p + 1);
		if (y > 0) OpenMiniPuzzle(p - 25);
		if (y < 15) OpenMiniPuzzle(p + 25);
	}

	/// <summary>
	/// Marks the whole Status array for the next save.
	/// </summary>
	public static void UpDateSaveForThisPuzzle(int p) { whichgridtosave = p; changed.Add("Status"); }
	public static void SetSolvedGridStatus(bool solved) { solvedgridstatus = solved; }

	// nothing is locked by a pause in this version
	public static void ClearPauseLockedFlags(int p) { }

	public static int GetLastThemedPuzzleCompleted() { return I("LastThemedPuzzle"); }
	/// <summary>
	/// Started means any status other than 0.
	/// </summary>
	public static int GetNumberOfSectionsStarted() { return status.Length - Count(status, 0); }
	public static int GetNumberOfSectionsCompleted() { return SectionsCompleted(-1); }
	public static int GetNumberOfEasySectionsCompleted() { return SectionsCompleted(0); }
	public static int GetNumberOfMediumSectionsCompleted() { return SectionsCompleted(1); }
	public static int GetNumberOfHardSectionsCompleted() { return SectionsCompleted(2); }

	// diff -1 counts all; a difficulty other than 1 or 2 counts as easy, as the title box shows it
	static int SectionsCompleted(int diff)
	{
		int n = 0;
		for (int i = 0; i < 400; i++)
		{
			// Only status 2 or above counts as completed.
			if (status[i] < 2) continue;
			if (diff >= 0)
			{
				int d = TextDataCreator.comp.getDifficulty(i);
				// Example: a difficulty of 5 is counted as easy (0).
				if (d != 1 && d != 2) d = 0;
				if (d != diff) continue;
			}
			n++;
		}
		return n;
	}

	// power-up cards
	public static int Getnumundocards() { return I("NumUndo"); }
	public static int Getnumshufflecards() { return I("NumShuffle"); }
	public static int Getnumfreemovecards() { return I("NumFreeMove"); }
	public static int Getnumchangercards() { return I("NumChanger"); }
	public static int Getnumjokercards() { return I("NumJoker"); }
	public static int Getnumeviljokercards() { return I("NumEvilJoker"); }
	public static void Setnumundocards(int n) { S("NumUndo", n); }
	public static void Setnumshufflecards(int n) { S("NumShuffle", n); }
	public static void Setnumfreemovecards(int n) { S("NumFreeMove", n); }
	public static void Setnumchangercards(int n) { S("NumChanger", n); }
	public static void Setnumjokercards(int n) { S("NumJoker", n); }
	public static void Setnumeviljokercards(int n) { S("NumEvilJoker", n); }
	public static int Getundocardavailable() { return I("UndoAvailable"); }
	public static int Getshufflecardavailable() { return I("ShuffleAvailable"); }
	public static int Getfreemovecardavailable() { return I("FreeMoveAvailable"); }
	public static int Getchangercardavailable() { return I("ChangerAvailable"); }
	public static int Getjokercardavailable() { return I("JokerAvailable"); }
	public static int Geteviljokercardavailable() { return I("EvilJokerAvailable"); }
	public static void Setundocardavailable() { S("UndoAvailable", 1); }
	public static void Setshufflecardavailable() { S("ShuffleAvailable", 1); }
	public static void Setfreemovecardavailable() { S("FreeMoveAvailable", 1); }
	public static void Setchangercardavailable() { S("ChangerAvailable", 1); }
	public static void Setjokercardavailable() { S("JokerAvailable", 1); }
	public static void Seteviljokercardavailable() { S("EvilJokerAvailable", 1); }

	// good-card level: 0 helps most; each deck turn raises it, a board card puts it back to the
	// saved level, and the saved level rises with each redeal until a puzzle is solved
	public static int GetLiklihoodOfGoodCard() { return goodcardliklihood; }
	/// <summary>
	/// Each call raises the working level by one, to at most 5.
	/// </summary>
	public static void DecreaseGoodCardLiklihood() { if (goodcardliklihood < 5) goodcardliklihood++; }
	public static void ResetGoodcardLiklihood() { goodcardliklihood = I("SavedGoodCard"); }

	public static void DecreaseSavedGoodCardLiklihood()
	{
		// The saved level rises by one to at most 4, and the working level jumps to it.
		if (I("SavedGoodCard") < 4) S("SavedGoodCard", I("SavedGoodCard") + 1);
		goodcardliklihood = I("SavedGoodCard");
	}

	// costs
	public static int getcostper1undo() { return T("CostPer1Undo"); }
	public static int getcostper3undo() { return T("CostPer3Undo"); }
	public static int getcostper10undo() { return T("CostPer10Undo"); }
	public static int getcostper1shuffle() { return T("CostPer1Shuffle"); }
	public static int getcostper3shuffle() { return T("CostPer3Shuffle"); }
	public static int getcostper10shuffle() { return T("CostPer10Shuffle"); }
	public static int getcostper1freemove() { return T("CostPer1FreeMove"); }
	public static int getcostper3freemove() { return T("CostPer3FreeMove"); }
	public static int getcostper10freemove() { return T("CostPer10FreeMove"); }
	public static int getcostper1changer() { return T("CostPer1Changer"); }
	public static int getcostper3changer() { return T("CostPer3Changer"); }
	public static int getcostper10changer() { return T("CostPer10Changer"); }
	public static int getcostper1joker() { return T("CostPer1Joker"); }
	public static int getcostper3joker() { return T("CostPer3Joker"); }
	public static int getcostper10joker() { return T("CostPer10Joker"); }
	public static int getcostper1eviljoker() { return T("CostPer1EvilJoker"); }
	public static int getcostper3eviljoker() { return T("CostPer3EvilJoker"); }
	public static int getcostforfivemore() { return T("CostForFiveMore"); }
	public static int getcostpertrophy() { return T("CostPerTrophy"); }
	public static int getCostPerQuest() { return T("CostPerQuest"); }
	public static int getcostpertimedchallenge() { return T("CostPerTimedChallenge"); }
	public static int getGiftCoins() { return T("GiftCoins"); }
	public static int GetAdvertsNeededToGetAToken() { return T("AdvertsNeededToGetAToken"); }

	// trophies, quests, achievements
	public static int GetDoesPlayerOwnTrophy(int t) { return trophies[t]; }
	/// <summary>
	/// Also records the trophy as the last one found, even if it was already owned.
	/// </summary>
	public static void SetPlayerOwnsTrophy(int t) { SetA("Trophies", trophies, t, 1); S("LastTrophyFound", t); }
	public static int GetLastTrophyFound() { return I("LastTrophyFound"); }
	public static int GetNumberOfTrophiesOwned() { return Count(trophies, 1); }

	// quest progress per row; 65535 is beaten
	public static int GetHasPlayerBeatenQuests(int q) { return quests[q]; }

	public static void SetHasBeatenQuest(int q, int progress)
	{
		// LastQuestBeaten is set only when a quest first reaches 65535, not when it is set to
		// 65535 again.
		if (progress == 65535 && quests[q] != 65535) LastQuestBeaten = q;
		SetA("Quests", quests, q, progress);
	}

	public static int GetNumberOfQuestsBeaten() { return Count(quests, 65535); }

	public static int GetAchievementWon(int a) { return achievements[a]; }
	public static void SetAchievementWon(int a) { SetA("Achievements", achievements, a, 1); }
	public static int getNumberOfAchievements() { return Count(achievements, 1); }

	// days (365*year + day of year) and the daily reward
	public static int GetDateFirstPlayed() { return I("DateFirstPlayed"); }
	public static int GetLastPlayDate() { return I("LastPlayDate"); }
	public static void SetLastPlayDate(int d) { S("LastPlayDate", d); }
	public static int GetTodaysDayNum() { return I("TodaysDayNum"); }
	public static void SetTodaysDayNum(int n) { S("TodaysDayNum", n); }

	// adverts
	public static int GetNumFreeTokensFromWatchingAd() { return I("FreeAdTokensLeft"); }
	public static void SetNumFreeTokensLeftForWatchingAdverts(int n) { S("FreeAdTokensLeft", n); }
	public static int GetAdvertsWatchedCount() { return I("AdvertsWatched"); }
	public static void SetAdvertsWatchedCount(int n) { S("AdvertsWatched", n); }
	public static int GetNoAdverts() { return I("NoAdverts"); }
	public static void SetNoAdverts() { S("NoAdverts", 1); }
	public static int GetChartBoostOnBootup() { return T("ChartBoostOnBootup"); }
	public static int GetFlurryRewardedAdsPriority() { return T("FlurryRewardedAdsPriority"); }
	public static int GetVungleRewardedAdsPriority() { return T("VungleRewardedAdsPriority"); }
	public static int GetUnityRewardedAdsPriority() { return T("UnityRewardedAdsPriority"); }
	public static bool GetTapjoyOn() { return T("TapjoyOn") == 1; }
	public static int GetTapJoyPressed() { return I("TapJoyPressed"); }
	public static void setTapJoyPressed() { S("TapJoyPressed", 1); }
	public static int ABTestNumber { get { return T("ABTestNumber"); } }

	// social, rating, flags
	public static int GetNumFaceBookPosts() { return I("FacebookPosts"); }
	public static void SetNumFaceBookPosts(int n) { S("FacebookPosts", n); }
	public static bool Getlikedonfacebook() { return I("LikedOnFacebook") == 1; }
	public static void Setlikedonfacebook(int v) { S("LikedOnFacebook", v); }
	public static bool Getfollowedontwitter() { return I("FollowedOnTwitter") == 1; }
	public static void Setfollowedontwitter(int v) { S("FollowedOnTwitter", v); }
	public static bool GetNoMoreRateThisApp() { return I("NoMoreRateThisApp") == 1; }
	public static void SetNoMoreRateThisApp() { S("NoMoreRateThisApp", 1); }
	public static int GetAskedAboutNotifications() { return I("AskedAboutNotifications"); }
	public static void SetAskedAboutNotifications() { S("AskedAboutNotifications", 1); }
	public static int Getgivenfreecoinsflag() { return I("GivenFreeCoins"); }
	public static void Setgivenfreecoinsflag() { S("GivenFreeCoins", 1); }
	public static void Settouchedpausebutton() { S("TouchedPause", 1); }
	public static void Settouchedprogressbutton() { S("TouchedProgress", 1); }
	public static int GetPromoOrSocial() { return I("PromoOrSocial"); }
	/// <summary>
	/// Flips between 0 and 1 on each call.
	/// </summary>
	public static void AdvancePromoOrSocial() { S("PromoOrSocial", 1 - I("PromoOrSocial")); }

	// styles and volumes
	public static int Getvisualstyle() { return I("VisualStyle"); }
	public static void Setvisualstyle(int n) { S("VisualStyle", n); }
	public static int GetTileStyle() { return I("TileStyle"); }
	public static void SetTileStyle(int n) { S("TileStyle", n); }

	public static void SetMusicAndSfxVolume()
	{
		// Needs Example.comp to exist. The volumes go straight into PlayerPrefs, outside the
		// changed set, and are written to disk by the next PlayerPrefs.Save.
		PlayerPrefs.SetFloat("MusicVolume", Example.comp.musicVolume);
		PlayerPrefs.SetFloat("SfxVolume", Example.comp.sfxVolume);
	}

	// purchases
	public static int TotalCoinsPurchased { get { return I("TotalCoinsPurchased"); } set { S("TotalCoinsPurchased", value); } }
	public static int TotalTokensPurchased { get { return I("TotalTokensPurchased"); } set { S("TotalTokensPurchased", value); } }
	public static int DateOfLastCoinsPurchase { get { return I("DateOfLastCoinsPurchase"); } set { S("DateOfLastCoinsPurchase", value); } }
	public static int DateOfLastTokensPurchase { get { return I("DateOfLastTokensPurchase"); } set { S("DateOfLastTokensPurchase", value); } }
	/// <summary>
	/// Read and written straight in PlayerPrefs, outside the changed set.
	/// </summary>
	public static float lastPurchasedIAPTier { get { return PlayerPrefs.GetFloat("LastIAPTier", 0f); } set { PlayerPrefs.SetFloat("LastIAPTier", value); } }
	public static int GetlifetimeIAPvalue() { return I("LifetimeIAPValue"); }
	public static void SetlifetimeIAPvalue(int n) { S("LifetimeIAPValue", n); }

	// sales (from config) and special offers (saved until their time stamp passes)
	public static bool CoinsOnSale { get { return T("CoinsOnSale") == 1; } }
	public static bool TokensOnSale { get { return T("TokensOnSale") == 1; } }
	public static int salepromotionthreshold { get { return T("SalePromotionThreshold"); } }
	public static int CoinsOnSpecialOffer { get { return I("CoinsOnSpecialOffer"); } set { S("CoinsOnSpecialOffer", value); } }
	public static int TokensOnSpecialOffer { get { return I("TokensOnSpecialOffer"); } set { S("TokensOnSpecialOffer", value); } }
	public static int CoinsExtraPercentage { get { return I("CoinsExtraPercentage"); } set { S("CoinsExtraPercentage", value); } }
	public static int TokensExtraPercentage { get { return I("TokensExtraPercentage"); } set { S("TokensExtraPercentage", value); } }
	public static int SpecialOfferTimeStamp { get { return I("SpecialOfferTimeStamp"); } }
	/// <summary>
	/// Stores an absolute end time: now plus the given seconds.
	/// </summary>
	public static void SetSpecialOfferTimeStamp(int seconds) { S("SpecialOfferTimeStamp", GetTimeStamp() + seconds); }

	public static void SwitchOffSpecialOffer()
	{
		// Clearing both offers first lets SetSalePercentages put back the config sale percentages.
		CoinsOnSpecialOffer = 0;
		TokensOnSpecialOffer = 0;
		SetSalePercentages();
	}

	static void SetSalePercentages()
	{
		// While an offer flag is nonzero, its extra percentage is left as the offer set it.
		if (CoinsOnSpecialOffer == 0) CoinsExtraPercentage = CoinsOnSale ? T("CoinsSaleExtraPercentage") : 0;
		if (TokensOnSpecialOffer == 0) TokensExtraPercentage = TokensOnSale ? T("TokensSaleExtraPercentage") : 0;
	}

	public static int SpecialOffer1LastDateOffered { get { return I("SpecialOffer1LastDateOffered"); } set { S("SpecialOffer1LastDateOffered", value); } }
	public static int SpecialOffer2LastDateOffered { get { return I("SpecialOffer2LastDateOffered"); } set { S("SpecialOffer2LastDateOffered", value); } }
	public static int SpecialOffer3LastDateOffered { get { return I("SpecialOffer3LastDateOffered"); } set { S("SpecialOffer3LastDateOffered", value); } }
	public static int SpecialOffer4LastDateOffered { get { return I("SpecialOffer4LastDateOffered"); } set { S("SpecialOffer4LastDateOffered", value); } }
	public static int SpecialOffer1Available { get { return T("SpecialOffer1Available"); } }
	public static int SpecialOffer1CompletedPuzzles { get { return T("SpecialOffer1CompletedPuzzles"); } }
	public static int SpecialOffer1LowCoinsThreshold { get { return T("SpecialOffer1LowCoinsThreshold"); } }
	public static int SpecialOffer1DaysBetween { get { return T("SpecialOffer1DaysBetween"); } }
	public static int SpecialOffer1Extra { get { return T("SpecialOffer1Extra"); } }
	public static int SpecialOffer1TimeOnOffer { get { return T("SpecialOffer1TimeOnOffer"); } }
	public static int SpecialOffer2Available { get { return T("SpecialOffer2Available"); } }
	public static int SpecialOffer2CompletedPuzzles { get { return T("SpecialOffer2CompletedPuzzles"); } }
	public static int SpecialOffer2LowCoinsThreshold { get { return T("SpecialOffer2LowCoinsThreshold"); } }
	public static int SpecialOffer2DaysBetween { get { return T("SpecialOffer2DaysBetween"); } }
	public static int SpecialOffer2TimeSinceLastPurchase { get { return T("SpecialOffer2TimeSinceLastPurchase"); } }
	public static int SpecialOffer2Extra { get { return T("SpecialOffer2Extra"); } }
	public static int SpecialOffer2TimeOnOffer { get { return T("SpecialOffer2TimeOnOffer"); } }
	public static int SpecialOffer3Available { get { return T("SpecialOffer3Available"); } }
	public static int SpecialOffer3CompletedPuzzles { get { return T("SpecialOffer3CompletedPuzzles"); } }
	public static int SpecialOffer3LowTokensThreshold { get { return T("SpecialOffer3LowTokensThreshold"); } }
	public static int SpecialOffer3DaysBetween { get { return T("SpecialOffer3DaysBetween"); } }
	public static int SpecialOffer3Extra { get { return T("SpecialOffer3Extra"); } }
	public static int SpecialOffer3TimeOnOffer { get { return T("SpecialOffer3TimeOnOffer"); } }
	public static int SpecialOffer4Available { get { return T("SpecialOffer4Available"); } }
	public static int SpecialOffer4CompletedPuzzles { get { return T("SpecialOffer4CompletedPuzzles"); } }
	public static int SpecialOffer4LowCoinsThreshold { get { return T("SpecialOffer4LowCoinsThreshold"); } }
	public static int SpecialOffer4DaysBetween { get { return T("SpecialOffer4DaysBetween"); } }
	public static int SpecialOffer4TimeSinceLastPurchase { get { return T("SpecialOffer4TimeSinceLastPurchase"); } }
	public static int SpecialOffer4Extra { get { return T("SpecialOffer4Extra"); } }
	public static int SpecialOffer4TimeOnOffer { get { return T("SpecialOffer4TimeOnOffer"); } }
}
