/*
 * Parses the "WBST_Puzzle" text from Data.instance into fixed-size per-puzzle tables and serves
 * them through index getters, and also holds a static multiply-with-carry random generator.
 * setupPuzzles makes one pass per row tag, reusing a LineFilter whose require list makes
 * TextUtils.Lines return only lines starting with that tag. Each such line is split on tabs and
 * its cells parsed into arrays, so setupPuzzles must run before any getter. Awake publishes the
 * instance through comp and Start seeds the generator. Trophy words and collection names go
 * through TextHandler.GetString, and quest checks read PlayerProgress.
 */
using UnityEngine;

public class TextDataCreator : MonoBehaviour {
	/// <summary>
	/// Holds 45 trophies, grouped in threes into 15 collections by GetTrophyCollectionName and
	/// checkValidQuest.
	/// </summary>
	trophyData[] trophydata=new trophyData[45];

	/// <summary>
	/// Each per-puzzle table covers 400 puzzles laid out as 16 rows of 25, so puzzle i sits in row
	/// i/25 and column i%25.
	/// </summary>
	int[] DifficultyPerPuzzle=new int[400]; 
	int[] StartingDifficultyPerPuzzle=new int[400]; 
	int[] TokenCostPerPuzzle=new int[400]; 
	int[] sectionRewards=new int[400];
	int[] questRewards=new int[20];
	int[] Deal1Type=new int[400];
	int[] Deal2Type=new int[400];
	int[] Deal3Type=new int[400];
	/// <summary>
	/// Stores four slots per puzzle: rule 1 type, rule 1 value, rule 2 type, rule 2 value.
	/// </summary>
	int[] gametype=new int[1600];
	int[] initialcardsindeck=new int[400];
	int[] numtilesinpuzzle=new int[400];
	/// <summary>
	/// Gives each layout a fixed block of 104 tiles, so tile t of layout n is at n*104+t.
	/// </summary>
	LayOutRawData[] layoutdata=new LayOutRawData[400*52*2];
	public struct LayOutRawData{
		public int x;
		public int y;
		public int z;
		public int rot;
		public int upordown;
	}
	public struct trophyData{
		public int collectionnum;
		public string collectionname;
		public int trophynum;
		public int puzzlenum;
		public int rownum;
		public string word;
	}
	/// <summary>
	/// Generator state. m_w is 0 and m_z is 0 until Start or SetSeed assigns them.
	/// </summary>
	private static uint m_w = 0;
	private static uint m_z;
	private static TextDataCreator m_component;
	public static TextDataCreator comp {
		get{
			return m_component;
		}
	}
	// Use this for initialization
	void Awake () {
		// Each Awake overwrites the shared reference, so the last instance to wake is the one comp
		// returns.
		m_component = this;
	}
	void Start () {
		// Fixed seeds make the random sequence repeat from run to run unless SetSeed changes them.
		m_w=521288629;
		m_z=362436069;
	}
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Every section below replaces m_Require on the same filter before re-reading the whole text.
	/// </summary>
	public void setupPuzzles() {
		bool result=false;
		string filename="WBST_Puzzle";
		string filetext=Data.instance.GetText(filename);
		
		Supersonic.TextUtils.LineFilter header=new Supersonic.TextUtils.LineFilter();
		int counter=0;
		//DifficultyPerPuzzle
		header.m_StartsWith.m_Require=new string[]{"PUZZLETYPE"};
		string[] datasets=Supersonic.TextUtils.Lines(filetext,header);
		foreach(string line in datasets){
			string[] splitLine=line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries);
			// Each PUZZLETYPE line holds 25 values after its tag, and counter carries over between
			// lines. The second line therefore fills indexes 25 to 49. A cell that fails to parse
			// writes 0.
			for(int i=0;i<25;i++){
				result=int.TryParse(splitLine[1+i],out DifficultyPerPuzzle[counter]);
				counter=counter+1;
			}
		}
		//StartingDifficultyPerPuzzle
		counter=0;
		header.m_StartsWith.m_Require=new string[]{"STARTINGDIFFICULTY"};
		datasets=Supersonic.TextUtils.Lines(filetext,header);
		foreach(string line in datasets){
			string[] splitLine=line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries);
			for(int i=0;i<25;i++){
				result=int.TryParse(splitLine[1+i],out StartingDifficultyPerPuzzle[counter]);
				counter=counter+1;
			}
		}
		//Trophies
		counter=0;int target=0;
		header.m_StartsWith.m_Require=new string[]{"TROPHYDATA"};
		datasets=Supersonic.TextUtils.Lines(filetext,header);
		foreach(string line in datasets){
			string[] splitLine=line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries);
			// Each TROPHYDATA line fills one trophy in line order: cell 1 collection, 2 name, 3
			// puzzle, 4 row, 5 word key. trophynum is simply that line position.
			result=int.TryParse(splitLine[1],out trophydata[target].collectionnum);
			trophydata[target].collectionname=splitLine[2];
			trophydata[target].trophynum=target;
			result=int.TryParse(splitLine[3],out trophydata[target].puzzlenum);
			result=int.TryParse(splitLine[4],out trophydata[target].rownum);
			trophydata[target].word=splitLine[5];
			target++;
		}
		//TokenCostPerPuzzle
		counter=0;
		header.m_StartsWith.m_Require=new string[]{"TOKENCOST"};
		datasets=Supersonic.TextUtils.Lines(filetext,header);
		foreach(string line in datasets){
			string[] splitLine=line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries);
			for(int i=0;i<25;i++){
				result=int.TryParse(splitLine[1+i],out TokenCostPerPuzzle[counter]);
				counter=counter+1;
			}
		}
		//TokenRewardPerSection
		counter=0;
		header.m_StartsWith.m_Require=new string[]{"SECTIONREWARDS"};
		datasets=Supersonic.TextUtils.Lines(filetext,header);
		foreach(string line in datasets){
			string[] splitLine=line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries);
			for(int i=0;i<25;i++){
				result=int.TryParse(splitLine[1+i],out sectionRewards[counter]);
				counter=counter+1;
			}
		}
		//TokenRewardPerQuest
		header.m_StartsWith.m_Require=new string[]{"QUESTREWARDS"};
		datasets=Supersonic.TextUtils.Lines(filetext,header);
		foreach(string line in datasets){
			string[] splitLine=line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries);
			for(int i=0;i<20;i++){
				result=int.TryParse(splitLine[1+i],out questRewards[i]);
			}
		}
		// GameType
		counter=0;
		header.m_StartsWith.m_Require=new string[]{"GAMETYPE"};
		datasets=Supersonic.TextUtils.Lines(filetext,header);
		foreach(string line in datasets){
			string[] splitLine=line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries);
			// One GAMETYPE line per puzzle, in order: initial card count, rule 1 name, rule 1
			// value, rule 2 name, rule 2 value. Rule names become numbers through GetRuleSet. For
			// example, the fourth line (counter 3) fills gametype 12 to 15.
			result=int.TryParse(splitLine[1],out initialcardsindeck[counter]);
			gametype[counter*4]=GetRuleSet(splitLine[2]);
			result=int.TryParse(splitLine[3],out gametype[counter*4+1]);
			gametype[counter*4+2]=GetRuleSet(splitLine[4]);
			result=int.TryParse(splitLine[5],out gametype[counter*4+3]);
			counter=counter+1;
		}
		//SetUp1 Initial placement
		counter=0;
		header.m_StartsWith.m_Require=new string[]{"DEAL1TYPE"};
		datasets=Supersonic.TextUtils.Lines(filetext,header);
		foreach(string line in datasets){
			string[] splitLine=line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries);
			for(int i=0;i<25;i++){
				result=int.TryParse(splitLine[1+i],out Deal1Type[counter]);
				counter=counter+1;
			}
		}
		//SetUp2 placement
		counter=0;
		header.m_StartsWith.m_Require=new string[]{"DEAL2TYPE"};
		datasets=Supersonic.TextUtils.Lines(filetext,header);
		foreach(string line in datasets){
			string[] splitLine=line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries);
			for(int i=0;i<25;i++){
				result=int.TryParse(splitLine[1+i],out Deal2Type[counter]);
				counter=counter+1;
			}
		}
		//SetUp3 placement
		counter=0;
		header.m_StartsWith.m_Require=new string[]{"DEAL3TYPE"};
		datasets=Supersonic.TextUtils.Lines(filetext,header);
		foreach(string line in datasets){
			string[] splitLine=line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries);
			for(int i=0;i<25;i++){
				result=int.TryParse(splitLine[1+i],out Deal3Type[counter]);
				counter=counter+1;
			}
		}
		
		//Puzzle placement puzzletype//layout coords
		counter=0;
		int numtiles=0;
		header.m_StartsWith.m_Require=new string[]{"LAYOUTCOORDS"};
		datasets=Supersonic.TextUtils.Lines(filetext,header);
		foreach(string line in datasets){
			string[] splitLine=line.Split(new char[]{'\t'},System.StringSplitOptions.RemoveEmptyEntries);
			// Cell 1 is the tile count, cell 2 is skipped, and each following cell is
			// "x,y,z,rot,upordown" for one tile. The layout number is the line's position among
			// LAYOUTCOORDS lines.
			result=int.TryParse(splitLine[1],out numtiles);
			numtilesinpuzzle[counter]=numtiles;
			for(int i=0;i<numtiles;i++){
				//layout
				string temp=splitLine[3+i];
				string[] temp1=temp.Split(new char[]{','},System.StringSplitOptions.RemoveEmptyEntries);
				int tempst,tempst2,tempst3,tempst4,tempst5;
				result=int.TryParse(temp1[0],out tempst);
				result=int.TryParse(temp1[1],out tempst2);
				result=int.TryParse(temp1[2],out tempst3);
				result=int.TryParse(temp1[3],out tempst4);
				result=int.TryParse(temp1[4],out tempst5);
				layoutdata[counter*(52*2+0)+i].x=tempst;
				layoutdata[counter*(52*2+0)+i].y=tempst2;
				layoutdata[counter*(52*2+0)+i].z=tempst3;
				layoutdata[counter*(52*2+0)+i].rot=tempst4;
				layoutdata[counter*(52*2+0)+i].upordown=tempst5;
			}
			counter=counter+1;
		}
		
	}
	/// <summary>
	/// Matching is exact and case-sensitive, and any unlisted name yields 0, the same as "NULL".
	/// </summary>
	private int GetRuleSet(string st){
		if(st=="NULL"){return 0;}
		if(st=="SCORE"){return 1;}
		if(st=="RunofXCards"){return 2;}
		if(st=="XRed"){return 3;}
		if(st=="XBlack"){return 4;}
		if(st=="XInAscendingOrder"){return 5;}
		if(st=="XInDescendingOrder"){return 6;}
		if(st=="XHearts"){return 7;}
		if(st=="XDiamonds"){return 8;}
		if(st=="XClubs"){return 9;}
		if(st=="XSpades"){return 10;}
		if(st=="XFaceCards"){return 11;}
		if(st=="XNonFaceCards"){return 12;}
		if(st=="NoMistakes"){return 13;}
		if(st=="XNoDiamonds"){return 14;}
		if(st=="XNoHearts"){return 15;}
		if(st=="XNoSpades"){return 16;}
		if(st=="XNoClubs"){return 17;}
		if(st=="XalternateColour"){return 18;}
		return 0;
	}
	public int GetRuleSet1Type(int pnum){
		return gametype[pnum*4];
	}
	public int GetRuleSet1Value(int pnum){
		return gametype[pnum*4+1];
	}
	public int GetRuleSet2Type(int pnum){
		return gametype[pnum*4+2];
	}
	public int GetRuleSet2Value(int pnum){
		return gametype[pnum*4+3];
	}
	public int Getinitialcardsindeck(int pnum){
		return initialcardsindeck[pnum];
	}
	public int GetDeal1LayoutNumber(int pnum){
		return Deal1Type[pnum];
	}
	public int GetDeal2LayoutNumber(int pnum){
		return Deal2Type[pnum];
	}
	public int GetDeal3LayoutNumber(int pnum){
		return Deal3Type[pnum];
	}
	public int getNumTilesInPuzzle(int layoutnum){
		return numtilesinpuzzle[layoutnum];
	}
	public int getTileXCoordfromPuzzle(int tile,int layoutnum){
		return layoutdata[layoutnum*(52*2)+tile].x;
	}
	public int getTileYCoordfromPuzzle(int tile,int layoutnum){
		return layoutdata[layoutnum*(52*2)+tile].y;
	}
	public int getTileZCoordfromPuzzle(int tile,int layoutnum){
		return layoutdata[layoutnum*(52*2)+tile].z;
	}
	public int getTileRotfromPuzzle(int tile,int layoutnum){
		return layoutdata[layoutnum*(52*2)+tile].rot;
	}
	public int getTileUpOrDownfromPuzzle(int tile,int layoutnum){
		return layoutdata[layoutnum*(52*2)+tile].upordown;
	}
	public string getTrophyWord(int wordNum){
		return Supersonic.TextHandler.GetString(trophydata[wordNum].word);
	}
	//return trophynum if square is a trophy square otherwise -1
	public int IsSquareaTrophySquare(int place){
		for(int i=0;i<45;i++){
			if(trophydata[i].puzzlenum==place){
				return i;
		}	}
		return -1;
	}
	public string GetTrophyCollectionName(int tNum){
		// Three trophies share a collection. Example: tNum 7 gives 7/3+1 = 3, so the key is
		// "PCtrophyset3Mess".
		string str="PCtrophyset"+(tNum/3+1)+"Mess";
		return Supersonic.TextHandler.GetString(str);
	}
	public int getDifficulty(int puzzle){
		return DifficultyPerPuzzle[puzzle];
	}
	public int getStartingDifficulty(int puzzle){
		return StartingDifficultyPerPuzzle[puzzle];
	}
	public string getPuzzleNameString(int puzzle){
		return string.Empty;
	}
	public int getTokenCost(int puzzle){
		// A puzzle whose progress status is 2 costs the timed-challenge price instead of its table
		// value.
		if(PlayerProgress.GetStatusOfThisPuzzle(puzzle)==2){
			return PlayerProgress.getcostpertimedchallenge();
		}
		return TokenCostPerPuzzle[puzzle];
	}
	public int getInitialTokenCost(int puzzle){
		return TokenCostPerPuzzle[puzzle];
	}
	public int getSectionReward(int puzzle){
		// Replays, where the popup's earlier state is at least 2, pay the title screen's replay
		// reward. Table values under 10 are scaled by ten, so 5 pays 50 and 12 pays 12.
		if(Popup.comp.oldpuzzlestate>=2){return Titles.comp.getReplayReward();}
		if(sectionRewards[puzzle]<10){return (sectionRewards[puzzle]*10); }
		return sectionRewards[puzzle];
	}
	public int getQuestReward(int questGroup){
		// Uses the same scaling as section rewards: values under 10 are multiplied by 10.
		if(questRewards[questGroup]<10){return (questRewards[questGroup]*10); }
		return questRewards[questGroup];
	}
	/// <summary>
	/// Returns false when a quest can no longer be met given the player's progress; types not
	/// listed, or listed with only a break, are always valid.
	/// </summary>
	public bool checkValidQuest(Quests.questType qt,int required,string subtype){
		switch(qt){
		case Quests.questType.OPENTOKENS:
		case Quests.questType.REPLAYSECTION:
		case Quests.questType.USEFREEMOVECARD:
		case Quests.questType.USEUNDOCARD:
		case Quests.questType.USESHUFFLECARD:
		case Quests.questType.USEJOKERCARD:
		case Quests.questType.USEANGRYJOKERCARD:
		case Quests.questType.USESUITCHANGERCARD:
		case Quests.questType.USEANYHINT:
		case Quests.questType.PLAYFORXMOREMINUTES:
		case Quests.questType.EARNXCOINS:
			break;
		case Quests.questType.COMPLETETHEMEDSECTION:
		case Quests.questType.COMPLETEEASYSECTION:
		case Quests.questType.COMPLETEMEDIUMSECTION:
		case Quests.questType.COMPLETEHARDSECTION:
		case Quests.questType.COMPLETESUPERHARDSECTION:
			// Compares the sections left to complete with the count required. Example: 395 of 400
			// done leaves 5, so a requirement of 6 is rejected.
			int tt=400-PlayerProgress.GetNumberOfSectionsCompleted();
			if(tt<required){return false;}
			break;
		case Quests.questType.FINDATROPHY:
			tt=45-PlayerProgress.GetNumberOfTrophiesOwned();
			if(tt<required){return false;}
			break;
		case Quests.questType.COMPLETEATROPHYSET:
			tt=0;
			// Counts collections with at least one unowned trophy; the break stops at the first
			// missing trophy, so each set counts once.
			for(int i=0;i<15;i++){
				for(int j=0;j<3;j++){
					if(PlayerProgress.GetDoesPlayerOwnTrophy(i*3+j)!=1){tt++;break;}
			}	}
			if(tt<required){return false;}
			break;
		case Quests.questType.COMPLETETOPROW:
			tt=0;
			for(int i=0;i<25;i++){
				if(PlayerProgress.GetStatusOfThisPuzzle(i)>=2){tt++;}
			}
			// The top row is puzzles 0 to 24; once all have status 2 or more, the quest has
			// nothing left to do.
			if(tt==25){return false;}
			break;
		case Quests.questType.COMPLETEBOTTOMROW:
			tt=0;
			for(int i=375;i<400;i++){
				if(PlayerProgress.GetStatusOfThisPuzzle(i)>=2){tt++;}
			}
			if(tt==25){return false;}
			break;
		case Quests.questType.COMPLETELEFTCOLUMN:
			tt=0;
			// The left column is puzzles 0, 25, 50 and so on through 375; all 16 finished rejects
			// the quest.
			for(int i=0;i<16;i++){
				if(PlayerProgress.GetStatusOfThisPuzzle(i*25)>=2){tt++;}
			}
			if(tt==16){return false;}
			break;
		case Quests.questType.COMPLETERIGHTCOLUMN:
			tt=0;
			for(int i=0;i<16;i++){
				// The right column is the last puzzle of each row: 24, 49 and so on through 399.
				if(PlayerProgress.GetStatusOfThisPuzzle(i*25+24)>=2){tt++;}
			}
			if(tt==16){return false;}
			break;
		}
		return true;
	}
	//===========================randomgenerator to make sure we get same results between windows machines
	public static void SetSeed(uint u,uint v){
		// A zero argument leaves that half of the state unchanged.
		if(u!=0) {m_w = u;}
		if(v!=0) {m_z = v;}
	}
	
	// Set the random seed.
	public static void SetSeed(uint u) {
		// Replaces only m_w and leaves m_z as it was.
		m_w = u;
	}
	// Produce a uniform random sample from the open interval (0, 1).
	public static double GetUniform() {
		// Get an unsigned integer of up to 32 bits.
		uint u = GetUint();
		
		// The magic number below is 1/(2^32 + 2).
		// The result is strictly between 0 and 1.
		return (u + 1.0) * 2.328306435454494e-10;
	}
	public static int GetIntRandomRange(int start,int end){
		// The sample is narrowed to float and the result truncated toward zero. Example: start 0,
		// end 10, sample 0.37 gives 3.
		float val=(float)GetUniform();
		return (int)(start+((end-start)*val));
	}
	// Produce an unsigned integer of up to 32 bits.
	// This is George Marsaglia's MWC RNG.
	static uint GetUint() {
		// Each half multiplies its low 16 bits by a constant and adds its high 16 bits as carry,
		// wrapping in unsigned arithmetic. The output puts m_z's low half in the upper 16 bits and
		// adds m_w.
		m_z = 36969 * (m_z & 65535) + (m_z >> 16);
		m_w = 18000 * (m_w & 65535) + (m_w >> 16);
		return (m_z << 16) + m_w;
	}
}
