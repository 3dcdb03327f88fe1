/*
 * Holds the bubbles of the moving-board mode in a row-by-column array and answers queries about
 * them. ResetBox must run first: it sizes the array from G.moverows and G.movecols and destroys
 * every object tagged moveball; until then, the accessors and queries see a null array. Get, Set
 * and Remove touch one cell without bounds checks, and Count and MaxRow scan the whole array. The
 * type and bubble collectors scan a band of rows ending at the highest occupied row index. The two
 * shake methods animate bubbles at and before a hit row with iTween.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MoveBubbleGrid : MonoBehaviour
{
    protected Bubble[,] boxGrid;
    protected int _rows;
    protected int _cols;
    private Vector3 targetScale;
    public GameObject test;
    public Bubble Get(Index index)
    {
        // An index outside the array throws IndexOutOfRangeException rather than returning null.
        return boxGrid[index.row, index.col];
    }
    public Bubble Get(int row, int col)
    {
        return boxGrid[row, col];
    }
    public void Set(Index index, Bubble bubble)
    {
        boxGrid[index.row, index.col] = bubble;
    }
    public void Set(int row, int col, Bubble bubble)
    {
        boxGrid[row, col] = bubble;
    }
    public void Remove(Index index)
    {
        // Only the reference is cleared; the bubble's GameObject stays in the scene.
        boxGrid[index.row, index.col] = null;
    }
    public int Count
    {
        get
        {
            int count = 0;

            for (int row = 0; row < _rows; row++)
            {
                for (int col = 0; col < _cols; col++)
                {
                    if (boxGrid[row, col] != null)
                    {
                        count++;
                    }
                }
            }

            return count;
        }
    }
    public int MaxRow
    {
        get
        {
            // Starting at -1 makes an empty grid report -1, which the collectors below turn into
            // an empty scan.
            int maxRow = -1;

            for (int row = 0; row < _rows; row++)
            {
                for (int col = 0; col < _cols; col++)
                {
                    if (boxGrid[row, col] != null && row > maxRow)
                    {
                        maxRow = row;
                    }
                }
            }

            return maxRow;
        }
    }
    /// <summary>
    /// 抖泡泡效果
    /// </summary>
    public void BullShake(Index index, LBRect rect)
    {
        // width starts at 8 and loses one per row, so the hit row shifts bubbles 7 units sideways,
        // the next row 6, and so on.
        float width = 8;
        // Row begin itself is skipped because the loop stops at row > begin; with index.row 2 only
        // rows 2 and 1 move.
        int begin = index.row - 4 < 0 ? 0 : index.row - 4;
        for (int row = index.row; row > begin; row--)
        {
            float height = 8f;
            float time = 0.4f;
            width--;
            for (int col = 0; col < _cols; col++)
            {
                Bubble itembubble = boxGrid[row, col];
                if (itembubble != null)
                {

                    // Only columns within two of the hit column move. height and time reset each
                    // row but drop for each bubble met left to right, so the first bubble rises 7
                    // units over 0.35 s and the second rises 6 over 0.30 s.
                    if (Mathf.Abs((index.col) - (col)) < 3)
                    {

                        height--;
                        time -= 0.05f;
                        // targetScale can be reused because Vector3 is a struct, boxed into each
                        // Hash when the Hash is built. The second tween, delayed 0.2 s, targets
                        // 1.08.
                        targetScale.Set(1, 1, 1);
                        iTween.ScaleTo(itembubble.transform.gameObject, iTween.Hash("scale", targetScale, "easetype", iTween.EaseType.easeInOutSine, "time", 0.2f, "oncomplete", "completeAnimation"));
                        targetScale.Set(1.08f, 1.08f, 1f);
                        iTween.ScaleTo(itembubble.transform.gameObject, iTween.Hash("scale", targetScale, "delay", 0.2, "easetype", iTween.EaseType.easeInOutSine, "time", 0.2f, "oncomplete", "completeAnimation"));
                        // Columns at or left of the hit column shift left, and those to its right
                        // shift right.
                        if ((index.col) - (col) < 3 && (index.col) - (col) >= 0)
                        {
                            iTween.MoveTo(itembubble.transform.gameObject, iTween.Hash("x", itembubble.transform.localPosition.x - width, "y", itembubble.transform.localPosition.y + height, "time", time, "easetype", "easeOutQuad", "islocal", true));

                        }
                        if ((index.col) - (col) > -3 && (index.col) - (col) < 0)
                        {
                            iTween.MoveTo(itembubble.transform.gameObject, iTween.Hash("x", itembubble.transform.localPosition.x + width, "y", itembubble.transform.localPosition.y + height, "time", time, "easetype", "easeOutQuad", "islocal", true));

                        }
                        // The home position is read now, before the outward tween moves the
                        // bubble, and the return starts after the outward time.
                        iTween.MoveTo(itembubble.transform.gameObject, iTween.Hash("x", itembubble.transform.localPosition.x, "y", itembubble.transform.localPosition.y, "time", time, "delay", time, "easetype", iTween.EaseType.easeOutBack, "islocal", true));

                    }

                }
            }
        }

    }

    /// <summary>
    /// 抖泡泡效果
    /// </summary>
    public void BullShakeRotate(Index index, LBRect rect)
    {
        // Runs the same shake as BullShake but with a taller rise: height starts at 15 and drops 2
        // per bubble, so the first bubble rises 13 units.
        float width = 8;
        int begin = index.row - 4 < 0 ? 0 : index.row - 4;
        for (int row = index.row; row > begin; row--)
        {
            float height = 15f;
            float time = 0.4f;
            width--;
            for (int col = 0; col < _cols; col++)
            {
                Bubble itembubble = boxGrid[row, col];
                if (itembubble != null)
                {
                    if (Mathf.Abs((index.col) - (col)) < 3)
                    {
                        height -= 2;
                        time -= 0.05f;
                        // Color53 bubbles still move but skip the scale pulse.
                        if (itembubble.type != Bubble.Type.Color53)
                        {
                            targetScale.Set(1, 1, 1);
                            iTween.ScaleTo(itembubble.transform.gameObject, iTween.Hash("scale", targetScale, "easetype", iTween.EaseType.easeInOutSine, "time", 0.2f, "oncomplete", "completeAnimation"));
                            targetScale.Set(1.08f, 1.08f, 1f);
                            iTween.ScaleTo(itembubble.transform.gameObject, iTween.Hash("scale", targetScale, "delay", 0.2, "easetype", iTween.EaseType.easeInOutSine, "time", 0.2f, "oncomplete", "completeAnimation"));
                        }


                        if ((index.col) - (col) < 3 && (index.col) - (col) >= 0)
                        {
                            iTween.MoveTo(itembubble.transform.gameObject, iTween.Hash("x", itembubble.transform.localPosition.x - width, "y", itembubble.transform.localPosition.y + height, "time", time, "easetype", "easeOutQuad", "islocal", true));

                        }
                        if ((index.col) - (col) > -3 && (index.col) - (col) < 0)
                        {
                            iTween.MoveTo(itembubble.transform.gameObject, iTween.Hash("x", itembubble.transform.localPosition.x + width, "y", itembubble.transform.localPosition.y + height, "time", time, "easetype", "easeOutQuad", "islocal", true));

                        }

                        iTween.MoveTo(itembubble.transform.gameObject, iTween.Hash("x", itembubble.transform.localPosition.x, "y", itembubble.transform.localPosition.y, "time", time, "delay", time, "easetype", iTween.EaseType.easeOutBack, "islocal", true));

                    }

                }
            }
        }


    }
    //获取地图上所有颜色（没有就不计）
    public List<Bubble.Type> GetAllUniqueTypes()
    {
        // Scans from MaxRow back toward row 0 over 4 rows for levels up to 5 and over 8 rows after
        // that, clamped at row 0. For example, with MaxRow 10 at level 3 the scan covers rows 10
        // to 7.
        List<Bubble.Type> uniqueTypes = new List<Bubble.Type>();
        int beginrow = 0;
        int endrow = 0;
        beginrow = this.MaxRow;
        if (Commondata.level_number <= 5)
        {
            endrow = beginrow - 3 >= 0 ? beginrow - 3 : 0;
        }
        else
        {
            endrow = beginrow - 7 >= 0 ? beginrow - 7 : 0;
        }
        //行
        for (int row = beginrow; row >= endrow; row--)
        {
            //列
            for (int col = 0; col < _cols; col++)
            {
                Bubble bubble = boxGrid[row, col];
                if (bubble != null)
                {
                    Bubble.Type t = bubble.type;
                    // Only types ordered at or before Color8 in the enum count, and each is kept
                    // once, in the order first met.
                    if (!uniqueTypes.Contains(t) && bubble.type <= Bubble.Type.Color8)
                    {
                        uniqueTypes.Add(t);

                    }
                }
            }
        }
        return uniqueTypes;

    }
    //获取地图上所有气泡（没有就不计）
    public List<Bubble> GetAllBubbleCanMoveTo()
    {
        List<Bubble> uniqueBubble = new List<Bubble>();
        int beginrow = 0;
        int endrow = 0;
        // The RoundedFlags mode scans every row; other modes take MaxRow and the seven rows before
        // it.
        if (Commondata.current_game_type == GameType.RoundedFlags)
        {
            beginrow = _rows - 1;
            endrow = 0;
        }
        else
        {
            beginrow = this.MaxRow;
            endrow = beginrow - 7 >= 0 ? beginrow - 7 : 0;
        }
        //行
        for (int row = beginrow; row >= endrow; row--)
        {
            //列
            for (int col = 0; col < _cols; col++)
            {
                Bubble bubble = boxGrid[row, col];
                // Unlike the type collectors, this keeps every qualifying bubble, so one colour
                // can appear many times.
                if (bubble != null && bubble.type <= Bubble.Type.Color8)
                {
                    uniqueBubble.Add(bubble);
                }
            }
        }
        return uniqueBubble;

    }
    public List<Bubble.Type> GetAllWindowShowUniqueTypes()
    {
        List<Bubble.Type> uniqueTypes = new List<Bubble.Type>();

        int beginrow = this.MaxRow;
        // Covers MaxRow and the three rows before it but walks them from the lower index, so the
        // list order can differ from GetAllUniqueTypes over the same band.
        int endrow = beginrow - 3 <= 0 ? 0 : beginrow - 3;
        //行
        for (int row = endrow; row <= beginrow; row++)
        {
            //列
            for (int col = 0; col < G.movecols; col++)
            {
                Bubble bubble = boxGrid[row, col];
                if (bubble != null)
                {
                    Bubble.Type t = bubble.type;
                    if (!uniqueTypes.Contains(t) && bubble.type <= Bubble.Type.Color8)
                    {
                        uniqueTypes.Add(t);
                    }
                }
            }
        }

        return uniqueTypes;

    }
    public void ResetBox()
    {
        _rows = G.moverows;
        _cols = G.movecols;
        // A fresh array forgets all earlier bubbles. Their objects are found by the moveball tag
        // and destroyed, which Unity carries out at the end of the frame.
        boxGrid = new Bubble[_rows, _cols];
        GameObject[] all_bubble = GameObject.FindGameObjectsWithTag("moveball");//把场上面的气泡躲掉删除
        foreach (GameObject itemball in all_bubble)
        {
            if (itemball)
            {
                GameObject.Destroy(itemball);
            }
        }
    }
}
