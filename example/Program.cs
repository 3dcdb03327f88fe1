// The start: dotnet run --project example -- <Scene> [level], then one command a line on standard
// input until it ends (see Commands). PlayerPrefs are kept in $GAME_PREFS, else game-prefs.txt in
// the current directory, so a second start sees what the first saved. $GAME_FACEBOOK_FRIENDS (a
// friends file) signs Facebook in, GAME_GOOGLE_PLAY=1 connects Google Play; both start signed out.
using System;
using System.IO;
using System.Linq;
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
		string friends = Environment.GetEnvironmentVariable("GAME_FACEBOOK_FRIENDS");
		if (friends != null) FacebookLogIn(File.ReadAllLines(friends));
		if (Environment.GetEnvironmentVariable("GAME_GOOGLE_PLAY") == "1") GooglePlayConnection.State = GPConnectionState.STATE_CONNECTED;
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

	// Facebook signed in as its wrapper would leave it: a listener kept across scenes holds the
	// friends of the file (one a line: name, id, level, stars), a blank picture named after each,
	// and the ranking, highest score first, of their scores and the player's own (the highest level
	// passed and its stars, as the game submits it; none before a level is passed).
	static void FacebookLogIn(string[] lines)
	{
		WRPSampleListener l = new GameObject("WRPSampleListener").AddComponent<WRPSampleListener>();
		UnityEngine.Object.DontDestroyOnLoad(l.gameObject);
		var rows = lines.Where(s => s.Trim().Length > 0).Select(s => s.Split(',').Select(f => f.Trim()).ToArray()).ToList();
		l.Myid = "me";
		l.MyFriendsId = rows.Select(f => f[1]).ToArray();
		l.MyFriendsPic = rows.Select(f => new Texture2D(50, 50) { name = f[0] }).ToArray();
		int level = GameDataManager.Instance.getLevelNumber();
		if (level > 0) rows.Add(new[] { "Me", l.Myid, level.ToString(), GameDataManager.Instance.getLevelStar(level).ToString() });
		Func<string[], int> score = f => int.Parse(f[2]) * 10 + int.Parse(f[3]);
		rows = rows.OrderByDescending(score).ToList();
		l.FriendScore = rows.Select(score).ToArray();
		l.FriendRankName = rows.Select(f => f[0]).ToArray();
		l.FriendRankId = rows.Select(f => f[1]).ToArray();
		FB.IsInitialized = FB.IsLoggedIn = true;
	}
}
