using System.Collections.Generic;

/// <summary>
/// The downloaded content, kept by name. The instance is static, so it outlives the load of the
/// Main scene.
/// </summary>
public class Data
{
	private static Data _instance;
	private Dictionary<string, string> texts = new Dictionary<string, string>();

	public static Data instance
	{
		get
		{
			if (_instance == null) _instance = new Data();
			return _instance;
		}
	}

	public void SetText(string name, string text)
	{
		texts[name] = text;
	}

	public string GetText(string name)
	{
		return texts[name];
	}
}
