// dotnet run --project host [--language LANG] [--save FOLDER]: runs the game on typed commands.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		string language = Environment.GetEnvironmentVariable("GAME_LANGUAGE") ?? "English";
		string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? System.IO.Path.Combine(Environment.CurrentDirectory, "save");
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--language") language = args[i + 1];
			else if (args[i] == "--save") save = args[i + 1];
		}
		GameHost.Start(language, save);
		GameHost.Run(1f);
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!GameHost.Execute(line, Console.Out)) break;
		return 0;
	}
}
