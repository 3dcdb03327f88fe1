// Saved progress across a new start and the data rules it rests on: hearts and their
// refill, coins for new stars, the level files (header, padding, a key left out, a missing file,
// a moving board's layouts).
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
	static GameDataManager Data { get { return GameDataManager.Instance; } }

	/// <summary>A new start on the same save file: statics as a fresh process has them, PlayerPrefs read back.</summary>
	static void NewStart(string prefs)
	{
		new DataTests();
		Host.PrefsPath = prefs;
		Host.Reset();
	}

	[Fact]
	public void HeartsCoinsStarsLevelAndPropsSurviveANewStart()
	{
		string prefs = Path.GetTempFileName();
		try {
			NewStart(prefs);
			Commondata.current_game_star = 3;
			Commondata.dogcan_move = Commondata.isNext = true;
			Load("MainMenuScene", 4);
			Run("wait 2", "click itweenpath.startMove", "wait 3");
			Assert.Equal("MainPlayScene", Host.CurrentScene);
			// The prop bar (DaoJU) shows from level 5: a clean ball used and fired, the level's heart taken.
			Run("wait 6", "click MainLayerManager.ExchangeShootBull_11", "wait 1", "tap 240 600", "wait 3");
			Assert.Contains("hearts 4  coins 100", Run("show"));

			NewStart(prefs);
			Load("MainMenuScene");
			Run("wait 1");
			Assert.Equal(new[] { "4", "100" }, new[] { "Text_heart", "Text_coin" }.Select(n => Get<UnityEngine.UI.Text>(n).text));
			Assert.Equal(3, Data.getLevelStar(4));
			Run("click Dogpath.ButtonSendMessage");
			Assert.Equal(5, Commondata.level_number);
			Load("MainPlayScene", 5);
			Run("wait 3");
			Assert.Equal("2", Get<UILabel>("Image_clean").text);
			Assert.Equal("3", Get<UILabel>("Image_clour").text);
			NoErrors();
		} finally {
			File.Delete(prefs);
		}
	}

	// Hearts: taken below five the wait starts, one comes back every G.every_heart_time minutes
	// (the part of a wait already passed counts toward the next), never above five, and taking
	// more while waiting does not restart the wait.
	[Theory]
	[InlineData(0, 0, 5, 5, 0)]
	[InlineData(3, 0, 0, 2, 600)]
	[InlineData(3, 25, 0, 4, 300)]
	[InlineData(3, 60, 0, 5, 0)]
	[InlineData(1, 5, -1, 3, 300)]
	public void HeartsRefillUpToFive(int taken, int minutesAgo, int more, int hearts, int wait)
	{
		Data.AddHeartNumber(-taken);
		PlayerPrefs.SetInt(G.heart_time, PlayerPrefs.GetInt(G.heart_time) - minutesAgo * 60);
		Data.AddHeartNumber(more);
		Load("MainMenuScene");
		Run("wait 1");
		Assert.Equal(hearts.ToString(), Get<UnityEngine.UI.Text>("Text_heart").text);
		Assert.InRange(Data.getSurplusTime(), wait - 2, wait);
		NoErrors();
	}

	// Each star above the saved best pays its own reward (20, 30, 50); none at or below it.
	[Theory]
	[InlineData(2, 1, 30)]
	[InlineData(1, 2, 0)]
	public void CoinsOnlyForStarsAboveTheBest(int stars, int best, int coins)
	{
		Assert.Equal(coins, Data.getCanAddCoin(stars, best));
	}

	[Fact]
	public void ALevelFileGivesItsHeaderAndAPaddedBoard()
	{
		Levels levels = Levels.Instance;
		levels.LoadLevelData(6);
		Assert.Equal(new[] { 1, 150, 0, 1 }, new[] { Commondata.current_game_type, Commondata.current_target_quantity,
			Commondata.current_bull_number, Commondata.current_game_addType });
		string[,] data = levels.GetLevel(0).data;
		Assert.Equal(new[] { G.rows, G.cols }, new[] { data.GetLength(0), data.GetLength(1) });
		Assert.Equal("1 1 2 2 3 3 4 4 1 1 2", string.Join(" ", Enumerable.Range(0, G.cols).Select(c => data[0, c])));
		Assert.Equal(new[] { "2", "-", "80", "-" }, new[] { data[1, 9], data[1, 10], data[8, 5], data[G.rows - 1, 0] });
		// Every shipped level names its game type, and the map reads the same one.
		for (int n = 1; n <= 12; n++) {
			levels.LoadLevelData(n);
			Assert.InRange(Commondata.current_game_type, 1, 5);
			Assert.Equal(Commondata.current_game_type, levels.loadLevelTarget(n));
		}
	}

	/// <summary>Runs act while Resources.Load reads from a new folder that holds only the given file.</summary>
	static void WithResource(string name, string text, Action act)
	{
		string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "levels-" + Guid.NewGuid())).FullName, was = Host.ResourcesPath;
		try {
			File.WriteAllText(Path.Combine(dir, name), text);
			Host.ResourcesPath = dir;
			act();
		} finally {
			Host.ResourcesPath = was;
			Directory.Delete(dir, true);
		}
	}

	// A key left out of the header counts as type 1 or 0; a "\r\n" line end leaves no '\r' in a cell.
	[Fact]
	public void AHeaderKeyLeftOutTakesItsDefault()
	{
		WithResource("leveldata1.txt", "shots=9\r\n7 8\r\n", () => {
			Commondata.current_game_type = Commondata.current_target_quantity = Commondata.current_game_addType = 4;
			Levels.Instance.LoadLevelData(1);
			Assert.Equal(new[] { 1, 0, 9, 0 }, new[] { Commondata.current_game_type, Commondata.current_target_quantity,
				Commondata.current_bull_number, Commondata.current_game_addType });
			Assert.Equal(new[] { "7", "8", "-" }, new[] { 0, 1, 2 }.Select(c => Levels.Instance.GetLevel(0).data[0, c]));
		});
	}

	// A moving board's file: each layout ends at an empty line, and the next one begins after one
	// more line; the layouts stay apart.
	[Fact]
	public void AMovingBoardFileKeepsItsLayoutsApart()
	{
		WithResource("leveldataadd1.txt", "1 2\n3\n\n\n4 5\n\n", () => {
			LevelsMove.Instance.LoadLevelData(1);
			Assert.Equal(2, LevelsMove.Instance.Count);
			Assert.Equal(new[] { "1", "2", "3", "-" }, new[] { (0, 0), (0, 1), (1, 0), (2, 0) }.Select(i => LevelsMove.Instance.GetLevel(0).data[i.Item1, i.Item2]));
			Assert.Equal(new[] { "4", "5", "-" }, new[] { (0, 0), (0, 1), (1, 0) }.Select(i => LevelsMove.Instance.GetLevel(1).data[i.Item1, i.Item2]));
		});
	}

	[Fact]
	public void AMissingLevelFileLeavesNoBoardAndNoGoalPanel()
	{
		Levels.Instance.LoadLevelData(4);
		Levels.Instance.LoadLevelData(99);
		Assert.Null(Levels.Instance.GetLevel(0));
		Assert.Equal(4, Commondata.current_game_type);
		Assert.Equal(0, Levels.Instance.loadLevelTarget(99));
		Data.setLevelNumber(12);
		Load("MainMenuScene");
		Run("click Dogpath.ButtonSendMessage");
		Assert.True(Active("PanelPlay"));
		Assert.DoesNotContain(new[] { "Type", "Type1", "Type2", "Type3", "Type4" }, Active);
		Load("MainPlayScene", 13);
		Host.Wait(6);
		NoErrors();
	}
}
