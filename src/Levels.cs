#define DEBUG_LEVEL_LOG
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the main board of a level from Resources "leveldata" + number. The file's first line is
/// the header "type=T target=N shots=S add=A"; every following line is one row of cells separated
/// by spaces, each "-" or a bubble type number. Loading sets the level's game type, target, shots
/// and moving-board kind in Commondata, the board's rows in G.rows and the rows the file
/// gives in G.rowsInData.
/// </summary>
public class Levels : Singleton<Levels>
{
	private List<LevelData> _levels;

	public LevelData GetLevel(int number)
	{
		if (_levels == null || number < 0 || number >= _levels.Count) { return null; }
		return _levels[number];
	}

	/// <summary>
	/// A missing file leaves no layout (GetLevel gives null) and Commondata as it was.
	/// </summary>
	public void LoadLevelData(int number)
	{
		_levels = new List<LevelData>();
		using (FastStringReader reader = Open(number))
		{
			if (reader == null) { return; }
			int[] header = ReadHeader(reader.ReadLine());
			Commondata.current_game_type = header[0];
			Commondata.current_target_quantity = header[1];
			Commondata.current_bull_number = header[2];
			Commondata.current_game_addType = header[3];
			// The rotating board (type 4) is 12 rows, as CreateMesh makes the turning moving board;
			// BubbleManager builds its bounds and squares from G.rows. Other types use 250 rows.
			G.rows = header[0] == GameType.RoundedFlags ? 12 : 250;
			LevelData level = new LevelData();
			// Cells not named in the file stay "-".
			level.data = new string[G.rows, G.cols];
			for (int i = 0; i < G.rows; i++)
			{
				for (int j = 0; j < G.cols; j++)
				{
					level.data[i, j] = "-";
				}
			}
			string str;
			int row = 0;
			for (; row < G.rows && (str = reader.ReadLine()) != null; row++)
			{
				string[] words = str.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				for (int j = 0; j < words.Length && j < G.cols; j++)
				{
					level.data[row, j] = words[j];
				}
			}
			// BubbleManager places the board from the rows the data holds.
			G.rowsInData = row;
			_levels.Add(level);
		}
		D.log("[Levels] level {0}: type {1}, target {2}, shots {3}, add {4}.", number,
			Commondata.current_game_type, Commondata.current_target_quantity, Commondata.current_bull_number, Commondata.current_game_addType);
	}

	/// <summary>
	/// The level's game type (1 to 5), read from its header without loading it; 0 when the file is
	/// missing.
	/// </summary>
	public int loadLevelTarget(int number)
	{
		using (FastStringReader reader = Open(number))
		{
			if (reader == null) { return 0; }
			return ReadHeader(reader.ReadLine())[0];
		}
	}

	private FastStringReader Open(int number)
	{
		TextAsset data = Resources.Load("leveldata" + number, typeof(TextAsset)) as TextAsset;
		if (data == null)
		{
			D.log("[Levels] level data {0} is null!", number);
			return null;
		}
		return new FastStringReader(data.text);
	}

	/// <summary>
	/// { type, target, shots, add } from "key=value" pairs; a key left out gives type 1 or 0.
	/// </summary>
	private int[] ReadHeader(string line)
	{
		int[] header = { 1, 0, 0, 0 };
		string[] keys = { "type", "target", "shots", "add" };
		string[] pairs = (line ?? "").Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string pair in pairs)
		{
			string[] kv = pair.Split('=');
			int k = Array.IndexOf(keys, kv[0]);
			if (k >= 0 && kv.Length == 2)
			{
				header[k] = int.Parse(kv[1]);
			}
		}
		return header;
	}
}
