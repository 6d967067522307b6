using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Fills Data with the content files. The files shipped in Resources beside the program stand in
/// for the content server, live or not.
/// </summary>
public class DataDownload : MonoBehaviour
{
	private static readonly string[] files = { "ingametext", "config", "config_B", "WBST_Puzzle", "WBST_Quests", "WBST_Achievements", "WBST_Exchange", "WBST_Exchange_B" };
	private static DataDownload _instance;
	private bool completed;

	public static DataDownload instance { get { return _instance; } }

	void Awake()
	{
		_instance = this;
	}

	void OnDestroy()
	{
		_instance = null;
	}

	public void BeginDownload(bool isLive)
	{
		foreach (string name in files)
		{
			Data.instance.SetText(name, File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", name)));
		}
		completed = true;
	}

	public IEnumerator WaitUntilCompleted()
	{
		while (!completed)
			yield return null;
	}
}
