// The start: dotnet run --project example -- <Scene> [level], then one command a line on standard
// input until it ends (see Commands). PlayerPrefs are kept in $GAME_PREFS, else game-prefs.txt in
// the current directory, so a second start sees what the first saved.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		if (args.Length < 1) {
			Console.Error.WriteLine("usage: dotnet run --project example -- MainStartScene|MainMenuScene|MainPlayScene [level]");
			return 2;
		}
		Host.RandomSeed = 1;
		Host.PrefsPath = Environment.GetEnvironmentVariable("GAME_PREFS") ?? "game-prefs.txt";
		Scenes.Register();
		Host.Reset();
		if (args.Length > 1) Commondata.level_number = int.Parse(args[1]);
		Host.LoadScene(args[0]);
		Host.Frames(3);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			Console.Write(Commands.Run(line));
		}
		return 0;
	}
}
