/*
 * Loads a tab-separated table of display strings for one language into static storage and answers
 * lookups by key. Either SetUpTextFile overload clears the store and splits the text into lines
 * with TextUtils.Lines. It skips lines starting with "//", reads the first header row to pick the
 * language column, then stores every row whose lower-cased first cell ends in "mess". Entries live
 * in a list of dictionaries filled 256 at a time, and GetString searches that list, falling back
 * to "@@@@".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Supersonic;
using System;

namespace Supersonic
{
	
public static class TextHandler {
	
	/// <summary>
	/// Turns true as soon as a SetUpTextFile call creates the dictionary, which happens before any
	/// row is parsed.
	/// </summary>
	public static bool isReady {
		get {
			return m_Dictionary != null;
		}
	}
	
	//-------------------------------------------------------------------------
	private static Dictionary<string, string> m_Dictionary = null;
	public static void SetUpTextFile(TextAsset file,string language){
			m_Dictionary = new Dictionary<string, string>();
			m_DictionaryList=new List<Dictionary<string, string>>(1);
			m_LastDictionary = null;
		int languagecolumn=1;
		// A null asset falls back to the "TGtext" resource.
		if(file==null){
			file = (TextAsset)Resources.Load("TGtext", typeof(TextAsset));
		}
			
			string[] lines = TextUtils.Lines(file.text);
			int categorySet=0;
				foreach (string line in lines) {
					if(line.StartsWith("//")){continue;}
					string[] data = line.Split(new char[]{'\t'}, StringSplitOptions.RemoveEmptyEntries);
					int length=data.Length;
					if (length > 1) {
						// Only the first row tagged "langageheadingsMess" is read as the header.
						// Cells after the tag are language names until one parses as an int, and
						// the requested language's column becomes its index plus one. Example:
						// "langageheadingsMess, English, French, 0" with "French" gives two
						// languages and column 2, while no match keeps column 1. The header's own
						// key ends in "mess", so it is stored as well.
						if((categorySet==0)&&(data[0]=="langageheadingsMess")){
							NumberOfLanguages=0;
							bool res=true;
							while(res){
								string st=data[NumberOfLanguages+1];
								int chk=0;
								bool isnumber=false;
								isnumber=int.TryParse(st,out chk);
								if(!isnumber){
									languagenames[NumberOfLanguages]=st;
									NumberOfLanguages++;
								}else{
									res=false;
								}
							}
							for(int i=0;i<NumberOfLanguages;i++){
								if(languagenames[i]==language){
									languagecolumn=i+1;
								}
							}
							categorySet=1;
						}
						string key = data[0].ToLower();
						if (key.EndsWith("mess")) {
							// The split drops empty cells, so a row too short for the chosen
							// column stores "TEXT ERROR". For example, "okmess, OK" with column 2
							// has length 2.
							if(length<=languagecolumn){
								AddToken(key, "TEXT ERROR");
							}else{
								AddToken(key, data[languagecolumn]);
							}
						}
					}
			}
	}
	//language functions
	static List<Dictionary<string, string>> m_DictionaryList = null;
	public static void SetUpTextFile(string filetext,string language){
		m_Dictionary = new Dictionary<string, string>();
		m_DictionaryList=new List<Dictionary<string, string>>(1);
		m_LastDictionary = null;
		int languagecolumn=1;
			string[] lines = TextUtils.Lines(filetext);
			int categorySet=0;
			foreach (string line in lines) {
				if(line.StartsWith("//")){continue;}
				string[] data = line.Split(new char[]{'\t'}, StringSplitOptions.RemoveEmptyEntries);
				int length=data.Length;
				if (length > 1) {
					// Parses the same way as the TextAsset overload, except that the header tag is
					// "languagefilenames". That tag does not end in "mess", so the header row is
					// not stored.
					if((categorySet==0)&&(data[0]=="languagefilenames")){
						NumberOfLanguages=0;
						bool res=true;
						while(res){
							string st=data[NumberOfLanguages+1];
							int chk=0;
							bool isnumber=false;
							isnumber=int.TryParse(st,out chk);
							if(!isnumber){
								languagenames[NumberOfLanguages]=st;
								NumberOfLanguages++;
							}else{
								res=false;
							}
						}
						for(int i=0;i<NumberOfLanguages;i++){
							if(languagenames[i]==language){
								languagecolumn=i+1;
							}
						}
						categorySet=1;
					}
					string key =data[0].ToLower();		
					if (key.EndsWith("mess")) {
						
						if(length<=languagecolumn){
							AddToken(key, "TEXT ERROR");
						}else{
							AddToken(key, data[languagecolumn]);
						}
					}
				}
			}
	}
	static Dictionary<string, string> m_LastDictionary = null;
	static public int NumberOfLanguages =0;
	static public string[] languagenames=new string[20];
	
	/// <summary>
	/// Keys are stored lower-case, so lookup ignores the label's case.
	/// </summary>
	public static string GetString(string label) {
		string key = label.ToLower();
		string result = GetToken(key);
		if (result == null) {
			result = "@@@@";
		}
		return result;
	}
	
	public static IEnumerator WaitUntilReady() {
		while (!isReady) {
			yield return null;
		}
	}
	
	private static void AddToken(string key, string token) {
		// Opens a new block when the current one holds 256 entries. A key already present in any
		// block keeps its first value, and the new one is dropped.
		if ((m_LastDictionary == null) || (m_LastDictionary.Count == 256)) {
			m_LastDictionary = new Dictionary<string, string>();
			m_DictionaryList.Add(m_LastDictionary);
		}
		if (GetToken(key) != null) {
		} else {
			m_LastDictionary.Add(key, token);
		}

	}
	private static string GetToken(string key) {
		foreach (Dictionary<string, string> dictionary in m_DictionaryList) {
			if (dictionary.ContainsKey(key)) {
				return dictionary[key];
			}
		}
		return null;
	}
	
}

}// ns
