using System.IO;
using Xunit;

/// <summary>
/// Starts the game as the host does, in a fresh save folder, and drives it with the host's commands.
/// </summary>
public static class GameRun
{
	/// <summary>A new run in a new save folder (or the given one, for a second run), at the main menu.</summary>
	public static string Start(string folder = null, string language = "English")
	{
		folder = folder ?? Path.Combine(Path.GetTempPath(), "game-" + System.Guid.NewGuid());
		Supersonic.IAPManager.testPaid = false;
		GameHost.Start(language, folder);
		GameHost.Run(2f);
		return folder;
	}

	/// <summary>Carries out the commands and returns what they and the game printed meanwhile.</summary>
	public static string Do(params string[] lines)
	{
		StringWriter output = new StringWriter();
		TextWriter console = System.Console.Out;
		System.Console.SetOut(output);
		try { foreach (string line in lines) GameHost.Execute(line, output); }
		finally { System.Console.SetOut(console); }
		return output.ToString();
	}

	public static string Screen() { return Do("screen"); }

	/// <summary>Carries out the commands and fails if one is refused.</summary>
	public static void Play(params string[] lines)
	{
		Assert.DoesNotContain("refused", Do(lines));
	}
}
