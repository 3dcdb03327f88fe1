/*
 * Parses bubble layouts from a text resource named leveldataadd plus a number into a list of
 * LevelDataMove grids, which GetLevel serves by index. LoadLevelData replaces the list before
 * parsing. The component survives scene loads, so the parsed layouts outlive the scene that loaded
 * them.
 */
#define DEBUG_LEVEL_LOG
using System.Collections.Generic;
using UnityEngine;

public class LevelsMove : Singleton<LevelsMove>
{ //单例基类
    public TextAsset data;
    public int current { get; set; }
    private List<LevelDataMove> _levels;
    public int Count
    {
        get
        {
            // Before any load the count is zero rather than an exception.
            if (_levels == null) { return 0; }
            return _levels.Count;
        }
    }
    void Start()
    {
        DontDestroyOnLoad(this);//返回后还存在
    }
    /// <summary>
    /// 获取对应的LevelData
    /// </summary>
    /// <param name="number">关卡数</param>
    /// <returns></returns>
    public LevelDataMove GetLevel(int number)
    {
        // Returns null both before any load and for an index past the last layout.
        if (_levels == null || number >= _levels.Count) { return null; }
        return _levels[number];
    }
    public void LoadLevelData(int number)
    {
        // A new list drops layouts from any earlier call, whereas calling LoadLevel directly
        // appends to the existing list.
        _levels = new List<LevelDataMove>();
        _levels.Clear();
        LoadLevel(number);
    }

    /// <summary>
    /// 读取level关卡
    /// </summary>
    public void LoadLevel(int number)
    {
        string assetName = "leveldataadd" + number;
        data = Resources.Load(assetName, typeof(TextAsset)) as TextAsset;
        if (data == null)
        {
            D.log("[Levels] level data is null!");
            return;
        }
        using (FastStringReader reader = new FastStringReader(data.text))
        {
            bool isEnd = false;
            while (!isEnd) //一个关卡
            {
                LevelDataMove level = new LevelDataMove();
                level.data = new string[G.moverows, G.movecols];
                // Every cell starts as "-", so any rows and columns the text leaves out read as
                // that marker.
                for (int i = 0; i < G.moverows; i++)
                {
                    for (int j = 0; j < G.movecols; j++)
                    {
                        level.data[i, j] = "-";
                    }
                }
                bool readingRecord = true;
                int row = 0;
                // Rows are read until an empty line ends the layout; a text that ends before it is
                // logged as corrupted. A row longer than G.movecols, or more than G.moverows rows,
                // throws IndexOutOfRange.
                while (readingRecord) //记录一个关卡的数据
                {
                    string str = reader.ReadLine();
                    if (str == null)
                    {
                        D.log("[Levels] The data format is corrupted!");
                        readingRecord = false;
                        continue;
                    }
                    if (str.Trim().Length == 0)
                    {
                        readingRecord = false;
                        continue;
                    }
                    // Runs of two to seven spaces collapse step by step to one, so "a   b" splits
                    // into a and b.
                    str = str.Trim().Replace("       ", " ");
                    str = str.Trim().Replace("      ", " ");
                    str = str.Trim().Replace("     ", " ");
                    str = str.Trim().Replace("    ", " ");
                    str = str.Trim().Replace("   ", " ");
                    str = str.Trim().Replace("  ", " ");
                    string[] words = str.Split(' ');//记录一个关卡的每一行的Bubble
                    for (int j = 0; j < words.Length; j++)
                    {
                        level.data[row, j] = words[j].ToString();
                    }
                    row++;
                }
                // A layout is stored even when the text ended inside it. One more line is then
                // read and dropped, and only the end of text at that point stops parsing, so each
                // later layout is expected to follow one such line.
                if (!isEnd)
                {
                    _levels.Add(level);
                    string str = reader.ReadLine();
                    if (str == null)
                    {
                        isEnd = true;
                    }
                }
            }
        }
        D.log("[Levels] {0} levels found.", _levels.Count);
    }
}
