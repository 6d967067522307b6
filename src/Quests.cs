/*
 * Loads a tab-separated quest table into a fixed array and tracks the player's progress on it in
 * groups of three, where group g, slot s sits at index g*3+s. Progress per index is read from and
 * written to PlayerProgress, and 65535 marks a beaten quest. findFirstNonCompleteQuestGroup picks
 * the current group; 19 means groups 0 to 18 are all beaten, and the public methods then do
 * nothing. EventHappened and QuestTimeProgressed raise counters and hand off to the private
 * setters, which save progress, refresh the caption strings and queue popups.
 */
using UnityEngine;
using Supersonic;
using System.Collections.Generic;

public class Quests  : MonoBehaviour
{
	/// <summary>
	/// setupQuests maps the table's type column to these values by exact name.
	/// </summary>
	public enum questType
	{
		INVALIDTYPE,
		OPENTOKENS,
		REPLAYSECTION,
		USEFREEMOVECARD, USEUNDOCARD, USESHUFFLECARD, USEJOKERCARD, USEANGRYJOKERCARD, USESUITCHANGERCARD,
		FINDATROPHY,
		COMPLETETHEMEDSECTION, COMPLETEEASYSECTION, COMPLETEMEDIUMSECTION, COMPLETEHARDSECTION, COMPLETESUPERHARDSECTION,
		COMPLETEATROPHYSET,
		COMPLETETOPROW, COMPLETEBOTTOMROW, COMPLETELEFTCOLUMN,COMPLETERIGHTCOLUMN,
		USEANYHINT,
		PLAYFORXMOREMINUTES,
		EARNXCOINS,
	};
	
	#region "Member Vars"
	/// <summary>
	/// Caption of the last beaten quest, written by SetQuestBeaten and returned by
	/// GetQuestInfoString.
	/// </summary>
	string questinfostring;
	/// <summary>
	/// Caption with progress suffix of the last advanced quest, written by both progress setters.
	/// </summary>
	string questprogressinfostring;
	static Dictionary<string,int> ne;

	/// <summary>
	/// One table row: M1 is the target that saved progress is compared against, title is a text key
	/// for TextHandler, and subtype goes to the beatability check.
	/// </summary>
	public struct questData
	{
		public int slot;
		public int number;
		public questType type;
		public string subtype;
		public string title;
		public int M1, M2;

	}
	/// <summary>
	/// Filled in table row order, not by the parsed slot column, so rows must come group by group
	/// in slot order; at most 100 rows fit.
	/// </summary>
	questData[] questdata = new questData[100];

	private static Quests m_component = null;
	#endregion

	
	public static Quests comp { get { return m_component; } }		// The singleton

	void Awake()
	{
		Quests.m_component = this;
	}

	// Use this for initialization
	void Start()
	{
		for (int i=0;i<100;i++)
		{
			questdata[i].number = -1;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
	}

	public void setupQuests()
	{

		bool success = false;

		// read in text values
		string lines = Data.instance.GetText("WBST_Quests");
		TextUtils.LineFilter includeFilter = new TextUtils.LineFilter();
		// Only lines selected by this filter, which is set up with a required "#" prefix, are
		// parsed as quest rows.
		includeFilter.m_StartsWith.m_Require = new string[]{"#"};
		string[] lineArray = TextUtils.Lines(lines, includeFilter);
		int count = 0;
		foreach (string line in lineArray)
		{
			// Empty entries are dropped, so runs of tabs act as one separator; field 0 is skipped
			// and fields 1 to 7 must exist, or indexing throws.
			string[] tokens = line.Split(new char[]{'\t'}, System.StringSplitOptions.RemoveEmptyEntries);		// \t

				// A field that fails to parse leaves 0, since int.TryParse always writes its out
				// value.
				success = int.TryParse(tokens[1],out questdata[count].slot);

				success = int.TryParse(tokens[2],out questdata[count].number);

				questType tempType = questType.INVALIDTYPE;
				switch(tokens[3])
				{
				case "OPENTOKENS":tempType = questType.OPENTOKENS;break;
				case "COMPLETETHEMEDSECTION":tempType = questType.COMPLETETHEMEDSECTION;break;
				case "COMPLETEEASYSECTION":tempType = questType.COMPLETEEASYSECTION;break;
				case "COMPLETEMEDIUMSECTION":tempType = questType.COMPLETEMEDIUMSECTION;break;
				case "COMPLETEHARDSECTION":tempType = questType.COMPLETEHARDSECTION;break;
				case "COMPLETESUPERHARDSECTION":tempType = questType.COMPLETESUPERHARDSECTION;break;
				case "REPLAYSECTION":tempType = questType.REPLAYSECTION;break;

				case "FINDATROPHY":tempType = questType.FINDATROPHY;break;

				case "USEANYHINT":tempType = questType.USEANYHINT;break;
				case "USEFREEMOVECARD":tempType = questType.USEFREEMOVECARD;break;
				case "USEUNDOCARD":tempType = questType.USEUNDOCARD;break;
				case "USESHUFFLECARD":tempType = questType.USESHUFFLECARD;break;
				case "USEJOKERCARD":tempType = questType.USEJOKERCARD;break;
				case "USEANGRYJOKERCARD":tempType = questType.USEANGRYJOKERCARD;break;
				case "USESUITCHANGERCARD":tempType = questType.USESUITCHANGERCARD;break;

				case "PLAYFORXMOREMINUTES":tempType = questType.PLAYFORXMOREMINUTES;break;

				case "COMPLETEATROPHYSET":tempType = questType.COMPLETEATROPHYSET;break;

				case "COMPLETETOPROW":tempType = questType.COMPLETETOPROW;break;
				case "COMPLETEBOTTOMROW":tempType = questType.COMPLETEBOTTOMROW;break;
				case "COMPLETELEFTCOLUMN":tempType = questType.COMPLETELEFTCOLUMN;break;
				case "COMPLETERIGHTCOLUMN":tempType = questType.COMPLETERIGHTCOLUMN;break;

				case "EARNXCOINS":tempType = questType.EARNXCOINS;break;

				// Unknown names keep INVALIDTYPE, which no progress method acts on.
				default:break;
				}
				questdata[count].type = tempType;

				questdata[count].subtype = tokens[4];


				questdata[count].title = tokens[5];

				success = int.TryParse(tokens[6],out questdata[count].M1);

				success = int.TryParse(tokens[7],out questdata[count].M2);
		
			// Row n of the filtered lines always lands at index n.
			count++;
		}
	}

	/// <summary>
	/// Returns the first group, counting from 0, whose three saved values are not all 65535.
	/// Example: groups 0 and 1 fully beaten and group 2 holding 65535, 3, 65535 gives 2. If groups
	/// 0 to 18 are all beaten the loop stops at 19.
	/// </summary>
	public int findFirstNonCompleteQuestGroup()
	{

		bool groupfound = false;
		int questgroupnum = 0;
		while (!groupfound)
		{
			groupfound = true;
			if (PlayerProgress.GetHasPlayerBeatenQuests(questgroupnum*3) == 65535 &&
			    PlayerProgress.GetHasPlayerBeatenQuests(questgroupnum*3+1) == 65535 &&
			    PlayerProgress.GetHasPlayerBeatenQuests(questgroupnum*3+2) == 65535)
			{
				groupfound = false;
			}
			if (!groupfound)
			{
				questgroupnum++;
				if (questgroupnum == 19)
				{
					groupfound = true;
				}
			}
		}
		return questgroupnum;
	}

	/// <summary>
	/// True when every group is beaten, when saved progress equals M1, or when it is 65535.
	/// checkIfTopBottomOrSideRow can store a count equal to M1 without writing 65535.
	/// </summary>
	public bool hasPlayerBeatenQuestInSlot(int slot)
	{
		int questgroupnum = findFirstNonCompleteQuestGroup();
		if (questgroupnum == 19)
		{
			// special case for quietly dispensing more quests
			return true;
		}
		int tmp = PlayerProgress.GetHasPlayerBeatenQuests(questgroupnum*3+slot);
		int maxval = questdata[questgroupnum*3+slot].M1;
		if (tmp == maxval)
		{
			return true;
		}
		if (tmp == 65535)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Builds a slot's caption from its localized title plus progress. forcereportcompleted shows
	/// it finished; showlastgroup reads the group before the current one, clamped at 0. Example: M1
	/// 5, progress 2 gives "Title (2/5)"; with M1 1 no suffix is added.
	/// </summary>
	public string findNameofValidQuestforSlotNum(int slot, bool forcereportcompleted, bool showlastgroup)
	{

		int questgroupnum = findFirstNonCompleteQuestGroup();
		if (questgroupnum == 19)
		{
			// special case for quietly dispensing more quests
			return TextHandler.GetString("nomorequestsMess");
		}
		if (showlastgroup)
		{
			questgroupnum--;
			if (questgroupnum < 0) questgroupnum = 0;
		}
		string valueToShow = TextHandler.GetString(questdata[questgroupnum*3+slot].title);
		questType type = questdata[questgroupnum*3+slot].type;
		int tmp = PlayerProgress.GetHasPlayerBeatenQuests(questgroupnum*3+slot);
		int maxval = questdata[questgroupnum*3+slot].M1;
		if (forcereportcompleted)
		{
			tmp = maxval;
		}
		switch (type)
		{
		case questType.OPENTOKENS:
		case questType.REPLAYSECTION:
		case questType.USEFREEMOVECARD:case questType.USEUNDOCARD:case questType.USESHUFFLECARD:case questType.USEJOKERCARD:case questType.USEANGRYJOKERCARD:case questType.USESUITCHANGERCARD:
		case questType.FINDATROPHY:
		case questType.COMPLETETHEMEDSECTION:case questType.COMPLETEEASYSECTION:case questType.COMPLETEMEDIUMSECTION:case questType.COMPLETEHARDSECTION:case questType.COMPLETESUPERHARDSECTION:
		case questType.COMPLETEATROPHYSET:
		case questType.COMPLETETOPROW:case questType.COMPLETEBOTTOMROW:case questType.COMPLETELEFTCOLUMN:case questType.COMPLETERIGHTCOLUMN:
		case questType.USEANYHINT:
		case questType.EARNXCOINS:
			// A beaten quest holds 65535, so it is shown as target over target instead.
			if (tmp == 65535) tmp = maxval;
			if (maxval != 1) valueToShow += " (" + tmp + "/" + maxval + ")";
			break;

		case questType.PLAYFORXMOREMINUTES:
			if (tmp == 65535) tmp = maxval;
			// Values are seconds, e.g. 130 of 600 gives " (02:10 / 10:00)".
			valueToShow += " (" + getTimeString(tmp) + " / " + getTimeString(maxval) + ")";
			break;
		default:
			break;
		}
		return valueToShow;
	}

	/// <summary>
	/// Recounts completed puzzles along one edge of the 16-row, 25-wide puzzle grid for the slot's
	/// current quest and saves the count silently, so saved progress catches up with puzzles
	/// already finished. The count is stored as plain progress, never 65535.
	/// </summary>
	public void checkIfTopBottomOrSideRow(int slot)
	{
		
		int questgroupnum = findFirstNonCompleteQuestGroup();
		if (questgroupnum == 19)
		{
			// special case for quietly dispensing more quests
			return;
		}
		questType type = questdata[questgroupnum*3+slot].type;
		if (type == questType.COMPLETETOPROW)
		{
			int totalcompleted = 0;
			// Top row is puzzles 0 to 24; a status of 2 or more counts as completed.
			for (int i=0;i<25;i++)
				if (PlayerProgress.GetStatusOfThisPuzzle(i) >= 2) totalcompleted++;
			SetQuestProgressedNoInfo(questgroupnum*3+slot, totalcompleted);
		}
		if (type == questType.COMPLETEBOTTOMROW)
		{
			int totalcompleted = 0;
			// Bottom row is puzzles 375 to 399.
			for (int i=0;i<25;i++)
				if (PlayerProgress.GetStatusOfThisPuzzle(i+375) >= 2) totalcompleted++;
			SetQuestProgressedNoInfo(questgroupnum*3+slot, totalcompleted);
		}
		if (type == questType.COMPLETELEFTCOLUMN)
		{
			int totalcompleted = 0;
			// Left column: 0, 25, ..., 375.
			for (int i=0;i<16;i++)
				if (PlayerProgress.GetStatusOfThisPuzzle(i*25) >= 2) totalcompleted++;
			SetQuestProgressedNoInfo(questgroupnum*3+slot, totalcompleted);
		}
		if (type == questType.COMPLETERIGHTCOLUMN)
		{
			int totalcompleted = 0;
			for (int i=0;i<16;i++)
				if (PlayerProgress.GetStatusOfThisPuzzle(i*25+24) >= 2) totalcompleted++;
			SetQuestProgressedNoInfo(questgroupnum*3+slot, totalcompleted);
		}
	}

	/// <summary>
	/// Any unfinished current quest whose remaining requirement cannot be met is replaced in memory
	/// by a single themed section quest, with its saved progress reset to 0; the table row stays
	/// unchanged, so it reverts when the table is reloaded.
	/// </summary>
	public void ensureCurrentQuestsAreBeatable()
	{
		
		int questgroupnum = findFirstNonCompleteQuestGroup();
		if (questgroupnum == 19)
		{
			// special case for quietly dispensing more quests
			return;
		}

		// Beaten slots are skipped and keep their row.
		for (int slot = 0; slot < 3; slot++)
		{
			questType type = questdata[questgroupnum*3+slot].type;
			int tmp = PlayerProgress.GetHasPlayerBeatenQuests(questgroupnum*3+slot);
			if (tmp == 65535)
			{
				continue;
			}
			int maxval = questdata[questgroupnum*3+slot].M1;
			// What is still needed, e.g. M1 5 with progress 3 gives 2.
			int requirement = maxval - tmp;
			string subtype = questdata[questgroupnum*3+slot].subtype;
			bool isValid = TextDataCreator.comp.checkValidQuest(type,requirement,subtype);
			if (!isValid)
			{
				// The replacement needs one themed section; progress is reset so the old count is
				// not compared against the new target of 1.
				questdata[questgroupnum*3+slot].type = questType.COMPLETETHEMEDSECTION;
				questdata[questgroupnum*3+slot].subtype = "NULL";
				questdata[questgroupnum*3+slot].title = "extraquestMess";
				questdata[questgroupnum*3+slot].M1 = 1;
				questdata[questgroupnum*3+slot].M2 = 0;
				PlayerProgress.SetHasBeatenQuest(questgroupnum*3+slot, 0);
			}
		}
	}
	/// <summary>
	/// Whole hours are dropped by the modulo, so 3725 seconds gives "02:05".
	/// </summary>
	private string getTimeString(int tm)
	{
		int totalsecs = tm;
		int tmmins = (totalsecs%3600)/60;
		int tmsecs = (totalsecs%3600)%60;
		string valuetoshow;
		string valuetoshow1;
		if (tmmins < 10) valuetoshow = "0"+tmmins.ToString(); else valuetoshow = tmmins.ToString();
		if (tmsecs < 10) valuetoshow1 = "0"+tmsecs.ToString(); else valuetoshow1 = tmsecs.ToString();
		return valuetoshow+":"+valuetoshow1;
	}

	/// <summary>
	/// Saves progress and refreshes the caption with no popup, no sound and no section gate; qnum%3
	/// recovers the slot from group*3+slot.
	/// </summary>
	private void SetQuestProgressedNoInfo(int qnum, int qstatus)
	{
		PlayerProgress.SetHasBeatenQuest(qnum, qstatus);
		
		int slot = qnum%3;
		questprogressinfostring = comp.findNameofValidQuestforSlotNum(slot,false,false);
	}

	/// <summary>
	/// Until at least 2 sections are completed it returns before saving, so progress in that period
	/// is lost.
	/// </summary>
	private void SetQuestProgressed(int qnum, int qstatus)
	{
		if (PlayerProgress.GetNumberOfSectionsCompleted() < 2) return;
		
		PlayerProgress.SetHasBeatenQuest(qnum, qstatus);
		
		int slot = qnum%3;
		questprogressinfostring = comp.findNameofValidQuestforSlotNum(slot,false,false);
		Popup2.comp.QueueAQuestProgress();
		Sfx.instance.Play("questprogress");
	}

	/// <summary>
	/// Same 2-section gate as SetQuestProgressed: nothing is stored when it returns early.
	/// </summary>
	public void SetQuestBeaten(int qnum)
	{
		if (PlayerProgress.GetNumberOfSectionsCompleted() < 2) return;
		
		int slot = qnum%3;
		// The caption is built before 65535 is written; afterwards, beating a group's last open
		// slot moves the current group on and the caption would come from the next group.
		questinfostring = comp.findNameofValidQuestforSlotNum(slot,true,false);


		PlayerProgress.SetHasBeatenQuest(qnum, 65535);
		Popup.comp.QueueAPopup(Popup.popupid.QUEST_BEATEN);
	}

	public string GetQuestProgressInfoString()
	{
		return questprogressinfostring;
	}
	public string GetQuestInfoString()
	{
		return questinfostring;
	}

	/// <summary>
	/// Each counter type gains 1 when the event matches its own type and is beaten when the count
	/// equals M1 exactly. The group is fixed for the whole loop even if a slot is beaten midway.
	/// </summary>
	public void EventHappened(questType qtype)
	{
		// actually run everything to do with quests
		// It is hardcoded for 3 only since the design calls for 3 Quests per day
		int questgroupnum = findFirstNonCompleteQuestGroup();
		if (questgroupnum == 19)
		{
			// special case for quietly dispensing more quests
			return;
		}
		for (int slot = 0; slot < 3; slot++)
		{
			int tmp = PlayerProgress.GetHasPlayerBeatenQuests(questgroupnum*3+slot);
			if (tmp != 65535)
			{
				switch (questdata[questgroupnum*3+slot].type)
				{
				case questType.COMPLETETHEMEDSECTION:
					if (qtype == questType.COMPLETETHEMEDSECTION)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
						
					}
					break;
				case questType.COMPLETEEASYSECTION:
					if (qtype == questType.COMPLETEEASYSECTION)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
						
					}
					break;
				case questType.COMPLETEMEDIUMSECTION:
					if (qtype == questType.COMPLETEMEDIUMSECTION)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
						
					}
					break;
				case questType.COMPLETEHARDSECTION:
					if (qtype == questType.COMPLETEHARDSECTION)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
						
					}
					break;
				case questType.COMPLETESUPERHARDSECTION:

					if (qtype == questType.COMPLETESUPERHARDSECTION)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
						
					}
					break;
				case questType.REPLAYSECTION:
					if (qtype == questType.REPLAYSECTION)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
						
					}
					break;
				case questType.OPENTOKENS:
						if (qtype == questType.OPENTOKENS)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
						
					}
					break;
				case questType.FINDATROPHY:

					if (qtype == questType.FINDATROPHY)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
						
					}
					break;



				// Advances on FINDATROPHY once the set of three holding the last trophy found is
				// fully owned; e.g. last trophy 7 gives set 2, trophies 6, 7 and 8.
				case questType.COMPLETEATROPHYSET:
					if (qtype == questType.FINDATROPHY)
					{
						int lastfound = PlayerProgress.GetLastTrophyFound();
						int currset = lastfound/3;
						if (PlayerProgress.GetDoesPlayerOwnTrophy(currset*3) == 1 &&
						    PlayerProgress.GetDoesPlayerOwnTrophy(currset*3+1) == 1 &&
						    PlayerProgress.GetDoesPlayerOwnTrophy(currset*3+2) == 1)
						{
							tmp++;
							if (tmp == questdata[questgroupnum*3+slot].M1)
								SetQuestBeaten(questgroupnum*3+slot);
							else 
								SetQuestProgressed(questgroupnum*3+slot,tmp);
							
						}
					}

					break;

				case questType.USEFREEMOVECARD:
					if (qtype == questType.USEFREEMOVECARD)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
					}
					break;

				case questType.USEUNDOCARD:
					if (qtype == questType.USEUNDOCARD)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
					}
					break;

				case questType.USESHUFFLECARD:
					if (qtype == questType.USESHUFFLECARD)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
					}
					break;

				case questType.USEJOKERCARD:
					if (qtype == questType.USEJOKERCARD)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
					}
					break;

				case questType.USEANGRYJOKERCARD:
					if (qtype == questType.USEANGRYJOKERCARD)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
					}
					break;

				case questType.USESUITCHANGERCARD:
					if (qtype == questType.USESUITCHANGERCARD)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
					}
					break;

				case questType.USEANYHINT:
					if (qtype == questType.USEANYHINT)
					{
						tmp++;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
					}
					break;

				case questType.COMPLETETOPROW:
					// Runs only when the last themed puzzle lies in the top row; progress is
					// replaced by a fresh count, not incremented.
					if (qtype == questType.COMPLETETHEMEDSECTION && PlayerProgress.GetLastThemedPuzzleCompleted() < 25)
					{
						int totalcompleted = 0;
						for (int i=0;i<25;i++)
							if (PlayerProgress.GetStatusOfThisPuzzle(i) >= 2) totalcompleted++;
						tmp = totalcompleted;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
					}
					break;
				case questType.COMPLETEBOTTOMROW:
					if (qtype == questType.COMPLETETHEMEDSECTION && PlayerProgress.GetLastThemedPuzzleCompleted() >= 375)
					{
						int totalcompleted = 0;
						for (int i=0;i<25;i++)
							if (PlayerProgress.GetStatusOfThisPuzzle(i+375) >= 2) totalcompleted++;
						tmp = totalcompleted;
						if (tmp == questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
							SetQuestProgressed(questgroupnum*3+slot,tmp);
					}
					break;
				case questType.COMPLETELEFTCOLUMN:
					if (qtype == questType.COMPLETETHEMEDSECTION)
					{
						// Column in the 25-wide grid: 0 is the left edge, e.g. puzzle 150 gives 0,
						// and 24 the right, e.g. puzzle 149.
						int test = PlayerProgress.GetLastThemedPuzzleCompleted()%25;
						if (test == 0)
						{
							int totalcompleted = 0;
							for (int i=0;i<16;i++)
								if (PlayerProgress.GetStatusOfThisPuzzle(i*25) >= 2) totalcompleted++;
							tmp = totalcompleted;
							if (tmp == questdata[questgroupnum*3+slot].M1)
								SetQuestBeaten(questgroupnum*3+slot);
							else 
								SetQuestProgressed(questgroupnum*3+slot,tmp);
						}
					}
					break;
				case questType.COMPLETERIGHTCOLUMN:
					if (qtype == questType.COMPLETETHEMEDSECTION)
					{
						int test = PlayerProgress.GetLastThemedPuzzleCompleted()%25;
						if (test == 24)
						{
							int totalcompleted = 0;
							for (int i=0;i<16;i++)
								if (PlayerProgress.GetStatusOfThisPuzzle(i*25+24) >= 2) totalcompleted++;
							tmp = totalcompleted;
							if (tmp == questdata[questgroupnum*3+slot].M1)
								SetQuestBeaten(questgroupnum*3+slot);
							else 
								SetQuestProgressed(questgroupnum*3+slot,tmp);
						}
					}
					break;
				case questType.EARNXCOINS:
					if (qtype == questType.EARNXCOINS)
					{ 
						// Adds the last reward's size instead of 1; reaching or passing M1 beats
						// the quest.
						tmp += PlayerProgress.getlastCoinsReward();
						if (tmp >= questdata[questgroupnum*3+slot].M1)
							SetQuestBeaten(questgroupnum*3+slot);
						else 
						{
							if (tmp % 10 == 0)
								SetQuestProgressed(questgroupnum*3+slot,tmp);	// show the popup every 10 addins to save on popups
							else
								SetQuestProgressedNoInfo(questgroupnum*3+slot,tmp);	// wont show the popup every 10 addins to save on popups
						}
						
					}
					break;









				}
			}
		}
	}

	/// <summary>
	/// Adds 10 seconds to each unbeaten PLAYFORXMOREMINUTES quest per call, and reaching or passing
	/// M1 beats it; e.g. M1 600 is beaten on the 60th call.
	/// </summary>
	public void QuestTimeProgressed()
	{
		// It is hardcoded for 3 only since the design calls for 3 Quests per day
		int questgroupnum = findFirstNonCompleteQuestGroup();
		if (questgroupnum == 19)
		{
			// special case for quietly dispensing more quests
			return;
		}
		for (int slot = 0; slot < 3; slot++)
		{
			int tmp = PlayerProgress.GetHasPlayerBeatenQuests(questgroupnum*3+slot);
			if (tmp != 65535)
			{
				switch (questdata[questgroupnum*3+slot].type)
				{
				case questType.PLAYFORXMOREMINUTES:
					tmp += 10;
					if (tmp >= questdata[questgroupnum*3+slot].M1)
						SetQuestBeaten(questgroupnum*3+slot);
					else 
						SetQuestProgressedNoInfo(questgroupnum*3+slot,tmp);
					break;
				default:break;
				}
			}
		}
	}
}
