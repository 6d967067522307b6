/*
 * Loads achievement definitions from a tab-separated text asset into a fixed array, then checks
 * the first ten entries against player progress to award them and to report progress percentages.
 * setupAchievements has to run before the other methods, because they read each entry's type and
 * num. Section-count and cards-remaining achievements are checked after a puzzle is completed, and
 * streak and score achievements after each card is played. Each award is stored in PlayerProgress
 * by array index, queues a popup and picks the achievements page that popup opens. The one
 * instance is reachable through comp once Awake has run.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievements : MonoBehaviour
{
    /// <summary>
    /// One parsed row of the achievements asset; num is the threshold that the checks compare
    /// progress against.
    /// </summary>
    public struct achievementData
    {
        public achievementType type;
        public string title;
        public string task1;
        public string task2;
        public string word;
        public int num;
    }

    /// <summary>
    /// INVALIDTYPE is the first member, so it is the default type of any unfilled slot and of any
    /// row whose type text is not recognised; every check skips it.
    /// </summary>
    public enum achievementType
    {
		INVALIDTYPE,
		COMPLETEXSECTIONS,
		COMPLETEXEASYSECTIONS,
		COMPLETEXMEDIUMSECTIONS,
		COMPLETEXHARDSECTIONS,
		STREAK,
		BIGSCORE,
		CARDSREMAINING
    }

    /// <summary>
    /// Ten display percentages from 0 to 100, one per checked achievement, filled by
    /// getAchievementPerCent.
    /// </summary>
    public static int[] achievementPerCent = new int[10];
    private static Achievements m_component = null;
    static Dictionary<string, int> gf;
    /// <summary>
    /// Twenty slots are allocated, but every check and percentage loop reads only indices 0 to 9.
    /// </summary>
    public achievementData[] achievements = new achievementData[20];

    private string questinfostring;

    /// <summary>
    /// Index of the last achievement awarded by the most recent check; it is reset to 0 at the
    /// start of each check.
    /// </summary>
    public int whichAchievement;

    public static Achievements comp
    {
        get { return m_component; }
    }

    void Awake()
    {
        m_component = this;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Fills achievements from the "WBST_Achievements" text, one slot per filtered line in file
    /// order.
    /// </summary>
    public void setupAchievements()
    {
        bool success = false;
        string assetAchievements = "WBST_Achievements";
        string text = Data.instance.GetText(assetAchievements);
        Supersonic.TextUtils.LineFilter lf = new Supersonic.TextUtils.LineFilter();
        lf.m_StartsWith.m_Require = new string[] {
            "#"
        };
        string[] lines = Supersonic.TextUtils.Lines(text, lf);
        int index = 0;
        foreach (string line in lines)
        {

            // Each line must split into at least seven fields: 0 is not read, 1 is the type name,
            // 2 to 5 are the text fields, 6 is the threshold. RemoveEmptyEntries drops empty
            // columns, so a blank column shifts every later field down by one.
            string[] parts = line.Split(new char[] { '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            achievementType type = achievementType.INVALIDTYPE;

            // An unmatched name leaves the type as INVALIDTYPE.
            switch (parts[1])
            {
				case "COMPLETEXSECTIONS":
					type = achievementType.COMPLETEXSECTIONS;
					break;
				case "COMPLETEXEASYSECTIONS":
					type = achievementType.COMPLETEXEASYSECTIONS;
					break;
				case "COMPLETEXMEDIUMSECTIONS":
					type = achievementType.COMPLETEXMEDIUMSECTIONS;
					break;
				case "COMPLETEXHARDSECTIONS":
					type = achievementType.COMPLETEXHARDSECTIONS;
					break;
				case "STREAK":
					type = achievementType.STREAK;
					break;
				case "BIGSCORE":
					type = achievementType.BIGSCORE;
					break;
				case "CARDSREMAINING":
					type = achievementType.CARDSREMAINING;
					break;
				default:
				break;
            }

            achievements[index].type = type;
            achievements[index].title = parts[2];
            achievements[index].task1 = parts[3];
            achievements[index].task2 = parts[4];
            achievements[index].word = parts[5];

            // If the number does not parse, TryParse sets num to 0.
            success = int.TryParse(parts[6], out achievements[index].num);

            index++;
        }
    }

    /// <summary>
    /// For section-count types, the percentage is completed sections times 100 divided by the
    /// threshold, using integer division. For example, 7 of 9 gives 700 / 9 = 77. Streak, score and
    /// cards-remaining types are either 0 or 100, depending on their won flag.
    /// </summary>
    public void getAchievementPerCent()
    {
        int j = 0;

        // Every branch advances j once per pass, so j always equals i.
        for (int i = 0; i < 10; i++)
        {
            achievementPerCent[i] = 0;

            switch(achievements[j].type)
            {
				case achievementType.COMPLETEXSECTIONS:
					int totalsectionscompleted = PlayerProgress.GetNumberOfSectionsCompleted();
					int totalneededforachievement = achievements[j].num;
					achievementPerCent[i] = totalsectionscompleted * 100 / totalneededforachievement;
					j++;
					break;
				case achievementType.COMPLETEXEASYSECTIONS:
					totalsectionscompleted = PlayerProgress.GetNumberOfEasySectionsCompleted();
					totalneededforachievement = achievements[j].num;
					achievementPerCent[i] = totalsectionscompleted * 100 / totalneededforachievement;
					j++;
					break;
 				case achievementType.COMPLETEXMEDIUMSECTIONS:
					totalsectionscompleted = PlayerProgress.GetNumberOfMediumSectionsCompleted();
					totalneededforachievement = achievements[j].num;
					achievementPerCent[i] = totalsectionscompleted * 100 / totalneededforachievement;
					j++;
					break;
				case achievementType.COMPLETEXHARDSECTIONS:
					totalsectionscompleted  = PlayerProgress.GetNumberOfHardSectionsCompleted();
					totalneededforachievement = achievements[j].num;
					achievementPerCent[i] = totalsectionscompleted * 100 / totalneededforachievement;
					j++;
					break;
				case achievementType.STREAK:
					// A nonzero won flag means the achievement has already been awarded.
					if (PlayerProgress.GetAchievementWon(j) != 0)
						achievementPerCent[i] = 100;
					j++;
					break;
				case achievementType.BIGSCORE:
					if (PlayerProgress.GetAchievementWon(j) != 0)
						achievementPerCent[i] = 100;
					j++;
					break;
				case achievementType.CARDSREMAINING:
					if (PlayerProgress.GetAchievementWon(j) != 0)
						achievementPerCent[i] = 100;
					j++;
					break;
				default:
					j++;
					break;
            }

            // Progress past the threshold is capped. For example, 12 sections against a threshold
            // of 10 gives 120, which is stored as 100.
            if (achievementPerCent[i] > 100)
                achievementPerCent[i] = 100;
        }
    }

	/// <summary>
	/// Awards section-count and cards-remaining achievements whose threshold has been reached.
	/// Because of the won-flag test, each one is awarded and announced only once. When several are
	/// awarded in one call, each queues its own popup, but whichAchievement and the page end up set
	/// by the last one.
	/// </summary>
	public void seeIfAchievementOnPuzzleCompleted()
    {
		int j = 0;	
		whichAchievement = 0;
		
        for (int i = 0; i < 10; i++)
        {
        
			switch(achievements[j].type)
			{
				case achievementType.COMPLETEXSECTIONS:
					// Reaching the threshold is enough; for example, 10 completed sections
					// satisfies a num of 10.
					if (PlayerProgress.GetAchievementWon(j) == 0 && PlayerProgress.GetNumberOfSectionsCompleted() >= achievements[j].num)
					{
						PlayerProgress.SetAchievementWon(j);
						whichAchievement = j;
						Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_X_SECTIONS_FOUND);
						// Indices 0 to 4 open achievements page 1, and 5 to 9 open page 2.
						if (whichAchievement < 5)
							Popup.comp.achievementspagetoshow = 1;
						else
							Popup.comp.achievementspagetoshow = 2;
					}
					j++;
					break;
				case achievementType.COMPLETEXEASYSECTIONS:
					if (PlayerProgress.GetAchievementWon(j) == 0 && PlayerProgress.GetNumberOfEasySectionsCompleted() >= achievements[j].num)
					{
						PlayerProgress.SetAchievementWon(j);
						whichAchievement = j;
						Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_X_SECTIONS_FOUND);
						if (whichAchievement < 5)
							Popup.comp.achievementspagetoshow = 1;
						else
							Popup.comp.achievementspagetoshow = 2;
					}
					j++;
					break;
 				case achievementType.COMPLETEXMEDIUMSECTIONS:
					if (PlayerProgress.GetAchievementWon(j) == 0 && PlayerProgress.GetNumberOfMediumSectionsCompleted() >= achievements[j].num)
					{
						PlayerProgress.SetAchievementWon(j);
						whichAchievement = j;
						Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_X_SECTIONS_FOUND);
						if (whichAchievement < 5)
							Popup.comp.achievementspagetoshow = 1;
						else
							Popup.comp.achievementspagetoshow = 2;
					}
					j++;
					break;
				case achievementType.COMPLETEXHARDSECTIONS:
					if (PlayerProgress.GetAchievementWon(j) == 0 && PlayerProgress.GetNumberOfHardSectionsCompleted() >= achievements[j].num)
					{
						PlayerProgress.SetAchievementWon(j);
						whichAchievement = j;
						Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_X_SECTIONS_FOUND);
						if (whichAchievement < 5)
							Popup.comp.achievementspagetoshow = 1;
						else
							Popup.comp.achievementspagetoshow = 2;
					}
					j++;
					break;
				// Streak and score entries are handled only in seeIfAchievementWhenCardPlayed.
				case achievementType.STREAK:
					j++;
					break;
				case achievementType.BIGSCORE:
					j++;
					break;
				case achievementType.CARDSREMAINING:
					// Compares the number of cards still visible in the deck with the threshold.
					if (PlayerProgress.GetAchievementWon(j) == 0 && FrontEnd.comp.numcardsvisibleindeck >= achievements[j].num)
					{
						PlayerProgress.SetAchievementWon(j);
						whichAchievement = j;
						Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_CARDSREMAINING);
						if (whichAchievement < 5)
							Popup.comp.achievementspagetoshow = 1;
						else
							Popup.comp.achievementspagetoshow = 2;
					}
					j++;
					break;
				default:
					j++;
					break;
            }
        }
    }


	/// <summary>
	/// Awards streak and score achievements after a card is played, indexing entries by i directly.
	/// Any other type falls through the switch without action.
	/// </summary>
	public void seeIfAchievementWhenCardPlayed()
    {
		whichAchievement = 0;
        for (int i = 0; i < 10; i++)
        {
			switch(achievements[i].type)
			{
				case achievementType.STREAK:
					// Streak uses exact equality, so it fires only on the play where streaklength
					// equals num; if a streak passes that value while the achievement is already
					// won, nothing happens.
					if (PlayerProgress.GetAchievementWon(i) == 0 && Info.comp.streaklength == achievements[i].num)
					{
						PlayerProgress.SetAchievementWon(i);
						whichAchievement = i;
						Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_STREAK);
						if (whichAchievement < 5)
							Popup.comp.achievementspagetoshow = 1;
						else
							Popup.comp.achievementspagetoshow = 2;
					}
					break;
				case achievementType.BIGSCORE:
					// Score uses at-least, so any points total of num or more awards it.
					if (PlayerProgress.GetAchievementWon(i) == 0 && Info.comp.pointsscore >= achievements[i].num)
					{
						PlayerProgress.SetAchievementWon(i);
						whichAchievement = i;
						Popup.comp.QueueAPopup(Popup.popupid.ACHIEVEMENT_BIGSCORE);
						if (whichAchievement < 5)
							Popup.comp.achievementspagetoshow = 1;
						else
							Popup.comp.achievementspagetoshow = 2;
					}
					break;
			}
        }
    }
}
