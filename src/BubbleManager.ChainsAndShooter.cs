/*
 * Freezes cells, fills empty neighbours, unlocks locked bubbles and fires Color34/Color35 special
 * bubbles on a staggered bubble grid, and also runs the flood fills that find matching chains and
 * bubbles that have lost their support. It ends by loading the next shooter bubble. The freeze
 * methods turn cells into Color38 at level 2 and pass at most one untriggered Color34 or Color35
 * cell to CheckEffectByIndex, which runs RangeBoom or HorizontalBoom and then OnUnlink. GetChain,
 * GetWithChain, GetUnlinked and GetUnlinkedRotate each do a breadth-first search over
 * Misc.GetNeighbours, and all of them share the _visited array, which each resets through
 * ClearVisitedList first. _shooter is shared state: both freeze methods set it to null, after
 * which GetChain returns null and AddBull returns false until LoadShoottype_one builds a new
 * shooter from the preview bubble _next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public partial class BubbleManager : MonoBehaviour
{

    //冰冻最终调用
    private void ColdEruptionRightOblique(Index startIndex)
    {

        // line_x holds the row and line_y the column of the cell being checked; each of the four
        // path steps below reassigns both.
        int line_x = 0;
        int line_y = 0;
        int colNum = 0;
        // isboom and boomIndex keep only the last untriggered Color34 or Color35 found. If two lie
        // on the path, only the one checked later is triggered at the end.
        bool isboom = false;
        Index boomIndex = new Index(0, 0);

        // Even rows hold 11 columns and odd rows 10. colNum is the width of the rows beside the start
        // row; a cell in a row of the start row's parity is checked against that row's width.
        if (startIndex.row % 2 == 0)
        {
            // colNum is 10 here because the rows at odd distance from an even start row are odd
            // rows.
            colNum = 10;
        }
        else
        {
            colNum = 11;
        }

        //冻住自己
        Bubble ball_myself = _grid.Get(startIndex);
        // The effect starts at the start bubble and moves 80 units right and 160 up over 0.2 s. It
        // is destroyed after 0.2 s, so it lasts exactly as long as the tween. The start cell must
        // hold a bubble, because its position is read here.
        GameObject effect = Instantiate(LeftToRightPrefab2, ball_myself.gameObject.transform.position, Quaternion.identity) as GameObject;
        iTween.MoveTo(effect, iTween.Hash("x", effect.transform.position.x + 80f, "y", effect.transform.position.y + 160f, "time", 0.2f));
        Destroy(effect, 0.2f);

        // Clearing _shooter here and again at the end means GetChain returns null and AddBull
        // returns false until LoadShooterBubble builds a new shooter.
        _shooter = null;
        // The path climbs up and to the right through four cells. On an even row they are (r,c),
        // (r-1,c), (r-2,c+1), (r-3,c+1); on an odd row they are (r,c), (r-1,c+1), (r-2,c+1),
        // (r-3,c+2). Example: start (4,3) gives (4,3), (3,3), (2,4), (1,4); start (5,3) gives
        // (5,3), (4,4), (3,4), (2,5). Columns only grow, so no lower column check is made.
        if (startIndex.row % 2 == 0)
        {
            line_x = startIndex.row;
            line_y = startIndex.col;
            if (line_y < G.cols)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball != null)
                {
                    // An untriggered Color34 or Color35 is left unfrozen and only remembered. One
                    // already triggered (isRanged true) is frozen like any other bubble.
                    if ((_ball.type == Bubble.Type.Color34 || _ball.type == Bubble.Type.Color35) && !_ball.isRanged)
                    {
                        isboom = true;
                        boomIndex = new Index(line_x, line_y);
                    }
                    else
                    {
                        // Any other bubble keeps its GameObject and grid cell and is only retyped.
                        EditBubbleColdType(_ball);
                    }
                }
                else
                {
                    // An empty cell on the path gets a new frozen bubble, so all four path cells
                    // end up occupied.
                    CreateNewColdBubble(line_x, line_y);
                }
            }

            // Rows above row 0 are outside the grid and are skipped.
            line_x = startIndex.row - 1;
            line_y = startIndex.col;
            if (line_x >= 0 && line_y < colNum)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball != null)
                {
                    if ((_ball.type == Bubble.Type.Color34 || _ball.type == Bubble.Type.Color35) && !_ball.isRanged)
                    {
                        isboom = true;
                        boomIndex = new Index(line_x, line_y);
                    }
                    else
                    {
                        EditBubbleColdType(_ball);
                    }
                }
                else
                {
                    CreateNewColdBubble(line_x, line_y);
                }
            }

            // Row r-2 has the same parity as the even start row, so its bound is G.cols rather
            // than colNum.
            line_x = startIndex.row - 2;
            line_y = startIndex.col + 1;
            if (line_x >= 0 && line_y < G.cols)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball != null)
                {
                    if ((_ball.type == Bubble.Type.Color34 || _ball.type == Bubble.Type.Color35) && !_ball.isRanged)
                    {
                        isboom = true;
                        boomIndex = new Index(line_x, line_y);
                    }
                    else
                    {
                        EditBubbleColdType(_ball);
                    }
                }
                else
                {
                    CreateNewColdBubble(line_x, line_y);
                }
            }

            line_x = startIndex.row - 3;
            line_y = startIndex.col + 1;
            if (line_x >= 0 && line_y < colNum)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball != null)
                {
                    if ((_ball.type == Bubble.Type.Color34 || _ball.type == Bubble.Type.Color35) && !_ball.isRanged)
                    {
                        isboom = true;
                        boomIndex = new Index(line_x, line_y);
                    }
                    else
                    {
                        EditBubbleColdType(_ball);
                    }
                }
                else
                {
                    CreateNewColdBubble(line_x, line_y);
                }
            }

        }
        else
        {
            // In this odd branch colNum is 11, and it also bounds the start row's own column.
            line_x = startIndex.row;
            line_y = startIndex.col;
            if (line_y < colNum)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball != null)
                {
                    if ((_ball.type == Bubble.Type.Color34 || _ball.type == Bubble.Type.Color35) && !_ball.isRanged)
                    {
                        isboom = true;
                        boomIndex = new Index(line_x, line_y);
                    }
                    else
                    {
                        EditBubbleColdType(_ball);
                    }
                }
                else
                {
                    CreateNewColdBubble(line_x, line_y);
                }
            }

            line_x = startIndex.row - 1;
            line_y = startIndex.col + 1;
            if (line_x >= 0 && line_y < colNum)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball != null)
                {
                    if ((_ball.type == Bubble.Type.Color34 || _ball.type == Bubble.Type.Color35) && !_ball.isRanged)
                    {
                        isboom = true;
                        boomIndex = new Index(line_x, line_y);
                    }
                    else
                    {
                        EditBubbleColdType(_ball);
                    }
                }
                else
                {
                    CreateNewColdBubble(line_x, line_y);
                }
            }

            line_x = startIndex.row - 2;
            line_y = startIndex.col + 1;
            // Row r-2 is odd here, so its bound is G.cols - 1.
            if (line_x >= 0 && line_y < G.cols - 1)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball != null)
                {
                    if ((_ball.type == Bubble.Type.Color34 || _ball.type == Bubble.Type.Color35) && !_ball.isRanged)
                    {
                        isboom = true;
                        boomIndex = new Index(line_x, line_y);
                    }
                    else
                    {
                        EditBubbleColdType(_ball);
                    }
                }
                else
                {
                    CreateNewColdBubble(line_x, line_y);
                }
            }

            line_x = startIndex.row - 3;
            line_y = startIndex.col + 2;
            if (line_x >= 0 && line_y < colNum)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball != null)
                {
                    if ((_ball.type == Bubble.Type.Color34 || _ball.type == Bubble.Type.Color35) && !_ball.isRanged)
                    {
                        isboom = true;
                        boomIndex = new Index(line_x, line_y);
                    }
                    else
                    {
                        EditBubbleColdType(_ball);
                    }
                }
                else
                {
                    CreateNewColdBubble(line_x, line_y);
                }
            }
        }

        // The boom fires only after all four cells have been frozen or filled, so it acts on the
        // already frozen path.
        if (isboom)
        {
            CheckEffectByIndex(boomIndex);
        }
        _shooter = null;
    }


    /// <summary>
    /// Freezes a horizontal run on startIndex's row: the start column plus up to three columns to
    /// the right and three to the left, seven cells at most. Two effects slide 120 units left and
    /// right over 0.2 s. As in ColdEruptionRightOblique, the start cell must hold a bubble.
    /// </summary>
    private void ColdEruptionCenter(Index startIndex)
    {

        bool isboom = false;
        Index boomIndex = new Index(0, 0);

        Bubble ball_myself = _grid.Get(startIndex);
        GameObject leftEffect = Instantiate(RightToLeftPrefab, ball_myself.gameObject.transform.position, Quaternion.identity) as GameObject;
        iTween.MoveTo(leftEffect, iTween.Hash("x", leftEffect.transform.position.x - 120f, "time", 0.2f));
        Destroy(leftEffect, 0.2f);

        GameObject rightEffect = Instantiate(LeftToRightPrefab, ball_myself.gameObject.transform.position, Quaternion.identity) as GameObject;
        iTween.MoveTo(rightEffect, iTween.Hash("x", rightEffect.transform.position.x + 120f, "time", 0.2f));
        Destroy(rightEffect, 0.2f);



        // The right sweep includes the start cell. Example: start (2,9) on an even row covers
        // columns 9 and 10 and stops at 11; the left sweep then covers 8, 7 and 6.
        for (int index_x = startIndex.col; index_x < startIndex.col + 4; index_x++)
        {
            // The right-hand limit is the row's last cell: column 10 on even rows, 9 on odd rows.
            // Reaching it ends this sweep only.
            if (startIndex.row % 2 == 0 && index_x > 10)
            {
                break;
            }
            else if (startIndex.row % 2 != 0 && index_x > 9)
            {
                break;
            }

            Bubble _ball = _grid.Get(new Index(startIndex.row, index_x));

            // Color53 and Color51 cells are neither frozen nor replaced; the sweep moves on past
            // them.
            if (_ball != null && _ball.type != Bubble.Type.Color53 && _ball.type != Bubble.Type.Color51)
            {
                if ((_ball.type == Bubble.Type.Color34 || _ball.type == Bubble.Type.Color35) && !_ball.isRanged)
                {
                    isboom = true;
                    boomIndex = new Index(startIndex.row, index_x);
                }
                else
                {
                    EditBubbleColdType(_ball);
                }
            }
            else if (_ball == null)
            {
                CreateNewColdBubble(startIndex.row, index_x);
            }

        }

        // The left sweep covers three cells and runs after the right sweep, so a special bubble
        // found here replaces one found on the right as boomIndex.
        for (int index_x = startIndex.col - 1; index_x > startIndex.col - 4; index_x--)
        {
            // Hitting the left edge ends this sweep; the delayed effect and clearing _shooter still
            // follow.
            if (index_x < 0)
            {
                break;
            }
            Bubble _ball = _grid.Get(new Index(startIndex.row, index_x));
            if (_ball != null && _ball.type != Bubble.Type.Color53 && _ball.type != Bubble.Type.Color51)
            {
                if ((_ball.type == Bubble.Type.Color34 || _ball.type == Bubble.Type.Color35) && !_ball.isRanged)
                {
                    isboom = true;
                    boomIndex = new Index(startIndex.row, index_x);
                }
                else
                {
                    EditBubbleColdType(_ball);
                }
            }
            else if (_ball == null)
            {
                CreateNewColdBubble(startIndex.row, index_x);
            }

        }

        if (isboom)
        {
            CheckEffectByIndex(boomIndex);
        }
        _shooter = null;
    }

    /// <summary>
    /// Turns an existing bubble into the frozen type in place: it becomes Color38 with the Color38
    /// sprite and current_level 2, on the same GameObject and grid cell. The range tests below
    /// depend on the declaration order of Bubble.Type.
    /// </summary>
    private void EditBubbleColdType(Bubble bubble)
    {
        // Locked types Color21 to Color29 lose their child overlay, where they have one, so the
        // ice sprite is not covered.
        if (bubble.type >= Bubble.Type.Color21 && bubble.type <= Bubble.Type.Color29)//锁
        {

            Transform bingkuai = bubble.gameObject.transform.FindChild("child");
            if (bingkuai)
            {
                bingkuai.gameObject.SetActive(false);
            }
        }

        if (bubble.type >= Bubble.Type.Color41 && bubble.type <= Bubble.Type.Color45)//冰盖
        {
            // For cover types Color41 to Color45, the bubble's own renderer is moved to
            // sortingOrder -1 before its sprite is swapped. The frozen sprite therefore keeps that
            // lower order.
            SpriteRenderer beijing = bubble.gameObject.GetComponent<SpriteRenderer>();
            beijing.sortingOrder = -1;
        }

        bubble.type = Bubble.Type.Color38;
        bubble.GetComponent<SpriteRenderer>().sprite = getBubbleSprite(Bubble.Type.Color38);
        
        bubble.current_level = 2;
    }

    /// <summary>
    /// Builds a new Color38 bubble at the world position of row line_x, column line_y, registers it
    /// in _grid and parents it under ball_parent. The sprite and current_level are set the same way
    /// as in EditBubbleColdType, so new and converted frozen cells end in the same state.
    /// </summary>
    private void CreateNewColdBubble(int line_x, int line_y)
    {
        Bubble _ball = GetOneBubbleAtPosition(
            Misc.IndexToPosition(_boundRect, new Index(line_x, line_y), -1),
            Bubble.Type.Color38);
        _grid.Set(new Index(line_x, line_y), _ball);
        _ball.gameObject.transform.parent = ball_parent.transform;
        _ball.gameObject.GetComponent<SpriteRenderer>().sprite = getBubbleSprite(Bubble.Type.Color38);
        _ball.current_level = 2;
    }


    /// <summary>
    /// Fills each empty neighbour of startIndex with a new bubble of the shooter's type and spawns
    /// a Color36 effect at each one. Occupied neighbours are left untouched. Returns true if at
    /// least one bubble was created, and false if none was or if there is no shooter.
    /// </summary>
    private bool AddBull(Index startIndex)
    {
        bool isCreate = false;
        int line_x = 0;
        int line_y = 0;
        int colNum = 0;
        // With no shooter there is no type to copy, so nothing is created.
        if (_shooter == null)
        {
            return false;
        }
        // Even rows hold 11 columns, odd rows 10; colNum is the width of the rows above and below.
        // The neighbour offsets below change with row parity because alternate rows are shifted.
        if (startIndex.row % 2 == 0)
        {
            colNum = 10;
        }
        else
        {
            colNum = 11;
        }
        // Left neighbour on the same row; it is skipped at column 0.
        if (startIndex.col - 1 >= 0)
        {
            line_x = startIndex.row;
            line_y = startIndex.col - 1;
            Bubble _ball = _grid.Get(new Index(line_x, line_y));
            if (_ball == null)
            {
                isCreate = true;
                Bubble _newkuang = GetOneBubbleAtPosition(
                    Misc.IndexToPosition(_boundRect, new Index(line_x, line_y), -1),
                    _shooter.type);
                // The effect is always passed Color36, not the shooter's type, so every created
                // bubble shows the same effect.
                AddBullBoomEffect(Bubble.Type.Color36, _newkuang.gameObject.transform.position);
                _grid.Set(new Index(line_x, line_y), _newkuang);
                _newkuang.gameObject.transform.parent = ball_parent.transform;
            }
        }
        // Right neighbour; its bound is the start row's own width, G.cols on even rows and G.cols
        // - 1 on odd rows.
        if (startIndex.col + 1 < (startIndex.row % 2 == 0 ? G.cols : G.cols - 1))
        {
            line_x = startIndex.row;
            line_y = startIndex.col + 1;
            Bubble _ball = _grid.Get(new Index(line_x, line_y));
            if (_ball == null)
            {
                isCreate = true;
                Bubble _newkuang = GetOneBubbleAtPosition(
                    Misc.IndexToPosition(_boundRect, new Index(line_x, line_y), -1),
                    _shooter.type);
                AddBullBoomEffect(Bubble.Type.Color36, _newkuang.gameObject.transform.position);
                _grid.Set(new Index(line_x, line_y), _newkuang);
                _newkuang.gameObject.transform.parent = ball_parent.transform;
            }
        }

        // On even rows the neighbours above and below sit at columns c-1 and c; on odd rows at c
        // and c+1. Example: (4,3) gives (4,2), (4,4), (5,3), (5,2), (3,2), (3,3); (5,3) gives
        // (5,2), (5,4), (6,3), (6,4), (4,4), (4,3).
        if (startIndex.row % 2 == 0)
        {
            line_x = startIndex.row + 1;
            line_y = startIndex.col;
            if (line_y < colNum)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball == null)
                {
                    isCreate = true;
                    Bubble _newkuang = GetOneBubbleAtPosition(
                        Misc.IndexToPosition(_boundRect, new Index(line_x, line_y), -1),
                        _shooter.type);
                    AddBullBoomEffect(Bubble.Type.Color36, _newkuang.gameObject.transform.position);
                    _grid.Set(new Index(line_x, line_y), _newkuang);
                    _newkuang.gameObject.transform.parent = ball_parent.transform;
                }
            }

            line_x = startIndex.row + 1;
            line_y = startIndex.col - 1;
            if (line_y < colNum && line_y >= 0)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball == null)
                {
                    isCreate = true;
                    Bubble _newkuang = GetOneBubbleAtPosition(
                        Misc.IndexToPosition(_boundRect, new Index(line_x, line_y), -1),
                        _shooter.type);
                    AddBullBoomEffect(Bubble.Type.Color36, _newkuang.gameObject.transform.position);
                    _grid.Set(new Index(line_x, line_y), _newkuang);
                    _newkuang.gameObject.transform.parent = ball_parent.transform;
                }
            }

            line_x = startIndex.row - 1;
            line_y = startIndex.col - 1;
            if (line_y < colNum && line_x >= 0 && line_y >= 0)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball == null)
                {
                    isCreate = true;
                    Bubble _newkuang = GetOneBubbleAtPosition(
                        Misc.IndexToPosition(_boundRect, new Index(line_x, line_y), -1),
                        _shooter.type);
                    AddBullBoomEffect(Bubble.Type.Color36, _newkuang.gameObject.transform.position);
                    _grid.Set(new Index(line_x, line_y), _newkuang);
                    _newkuang.gameObject.transform.parent = ball_parent.transform;
                }
            }

            line_x = startIndex.row - 1;
            line_y = startIndex.col;
            if (line_y < colNum && line_x >= 0)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball == null)
                {
                    isCreate = true;
                    Bubble _newkuang = GetOneBubbleAtPosition(
                        Misc.IndexToPosition(_boundRect, new Index(line_x, line_y), -1),
                        _shooter.type);
                    AddBullBoomEffect(Bubble.Type.Color36, _newkuang.gameObject.transform.position);
                    _grid.Set(new Index(line_x, line_y), _newkuang);
                    _newkuang.gameObject.transform.parent = ball_parent.transform;
                }
            }

        }
        else
        {
            line_x = startIndex.row + 1;
            line_y = startIndex.col;
            if (line_y < colNum)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball == null)
                {
                    isCreate = true;
                    Bubble _newkuang = GetOneBubbleAtPosition(
                        Misc.IndexToPosition(_boundRect, new Index(line_x, line_y), -1),
                        _shooter.type);
                    AddBullBoomEffect(Bubble.Type.Color36, _newkuang.gameObject.transform.position);
                    _grid.Set(new Index(line_x, line_y), _newkuang);
                    _newkuang.gameObject.transform.parent = ball_parent.transform;
                }
            }

            line_x = startIndex.row + 1;
            line_y = startIndex.col + 1;
            if (line_y < colNum && line_y >= 0)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball == null)
                {
                    isCreate = true;
                    Bubble _newkuang = GetOneBubbleAtPosition(
                        Misc.IndexToPosition(_boundRect, new Index(line_x, line_y), -1),
                        _shooter.type);
                    AddBullBoomEffect(Bubble.Type.Color36, _newkuang.gameObject.transform.position);
                    _grid.Set(new Index(line_x, line_y), _newkuang);
                    _newkuang.gameObject.transform.parent = ball_parent.transform;
                }
            }

            line_x = startIndex.row - 1;
            line_y = startIndex.col + 1;
            if (line_y < colNum && line_y >= 0 && line_x >= 0)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball == null)
                {
                    isCreate = true;
                    Bubble _newkuang = GetOneBubbleAtPosition(
                        Misc.IndexToPosition(_boundRect, new Index(line_x, line_y), -1),
                        _shooter.type);
                    AddBullBoomEffect(Bubble.Type.Color36, _newkuang.gameObject.transform.position);
                    _grid.Set(new Index(line_x, line_y), _newkuang);
                    _newkuang.gameObject.transform.parent = ball_parent.transform;
                }
            }
            line_x = startIndex.row - 1;
            line_y = startIndex.col;
            if (line_y < colNum && line_x >= 0)
            {
                Bubble _ball = _grid.Get(new Index(line_x, line_y));
                if (_ball == null)
                {
                    isCreate = true;
                    Bubble _newkuang = GetOneBubbleAtPosition(
                        Misc.IndexToPosition(_boundRect, new Index(line_x, line_y), -1),
                        _shooter.type);
                    AddBullBoomEffect(Bubble.Type.Color36, _newkuang.gameObject.transform.position);
                    _grid.Set(new Index(line_x, line_y), _newkuang);
                    _newkuang.gameObject.transform.parent = ball_parent.transform;
                }
            }
        }

        // isCreate only records whether anything was added; which cells were filled is not
        // reported.
        return isCreate;
    }

    /// <summary>
    /// Acts on every cell from GetRange(startIndex). Locked types Color21 to Color28 become plain
    /// Color1 to Color8 (21 to 1, 22 to 2, and so on), and each gets an effect of its new type.
    /// Color33 goes through ChangeColors. All other types are left alone.
    /// </summary>
    void CheckbundleBull(Index startIndex)
    {
        // Every cell in range of startIndex is checked; an empty cell is skipped.
        List<Index> _chainlist = GetRange(startIndex);

        for (int index = 0; index < _chainlist.Count; index++)
        {
            Bubble _bubble = _grid.Get(_chainlist[index]);
            if (_bubble == null)
            {
                continue;
            }
            Vector3 pos = _bubble.gameObject.transform.position;
            // The effect uses the bubble's x and y with z set to -2.
            pos.z = -2f;
            SpriteRenderer _render;

            _render = _bubble.GetComponent<SpriteRenderer>();
            switch (_bubble.type)
            {
                case Bubble.Type.Color21:
                    // Color21 to Color26 hide their "child" overlay; Color27 and Color28 below
                    // only swap sprite and type.
                    _bubble.transform.Find("child").gameObject.SetActive(false);
                    _render.sprite = getBubbleSprite(Bubble.Type.Color1);
                    _bubble.type = Bubble.Type.Color1;
                    // The effect is spawned after the type change, so it gets the unlocked type,
                    // here Color1.
                    AddBullBoomEffect(_bubble.type, pos);
                    break;
                case Bubble.Type.Color22:

                    _bubble.transform.Find("child").gameObject.SetActive(false);
                    _render.sprite = getBubbleSprite(Bubble.Type.Color2);
                    _bubble.type = Bubble.Type.Color2;
                    AddBullBoomEffect(_bubble.type, pos);
                    break;
                case Bubble.Type.Color23:

                    _bubble.transform.Find("child").gameObject.SetActive(false);
                    _render.sprite = getBubbleSprite(Bubble.Type.Color3);
                    _bubble.type = Bubble.Type.Color3;
                    AddBullBoomEffect(_bubble.type, pos);
                    break;
                case Bubble.Type.Color24:
                    _bubble.transform.Find("child").gameObject.SetActive(false);
                    _render.sprite = getBubbleSprite(Bubble.Type.Color4);
                    _bubble.type = Bubble.Type.Color4;
                    AddBullBoomEffect(_bubble.type, pos);
                    break;
                case Bubble.Type.Color25:

                    _bubble.transform.Find("child").gameObject.SetActive(false);
                    _render.sprite = getBubbleSprite(Bubble.Type.Color5);
                    _bubble.type = Bubble.Type.Color5;
                    AddBullBoomEffect(_bubble.type, pos);
                    break;
                case Bubble.Type.Color26:

                    _bubble.transform.Find("child").gameObject.SetActive(false);
                    _render.sprite = getBubbleSprite(Bubble.Type.Color6);
                    _bubble.type = Bubble.Type.Color6;
                    AddBullBoomEffect(_bubble.type, pos);
                    break;
                case Bubble.Type.Color27:

                    _render.sprite = getBubbleSprite(Bubble.Type.Color7);
                    _bubble.type = Bubble.Type.Color7;
                    AddBullBoomEffect(_bubble.type, pos);
                    break;
                case Bubble.Type.Color28:

                    _render.sprite = getBubbleSprite(Bubble.Type.Color8);
                    _bubble.type = Bubble.Type.Color8;
                    AddBullBoomEffect(_bubble.type, pos);
                    break;
                case Bubble.Type.Color33:
                    // ChangeColors gets this cell's index, and the effect is passed _bubble.type
                    // as read after that call returns.
                    ChangeColors(_chainlist[index]);
                    AddBullBoomEffect(_bubble.type, pos);
                    break;

            }
        }
    }


    /// <summary>
    /// For each given cell, triggers an untriggered Color34 with RangeBoom or an untriggered
    /// Color35 with HorizontalBoom, then calls OnUnlink on that cell. Empty cells and all other
    /// types are skipped.
    /// </summary>
    void CheckEffectByMoveBall(List<Index> start)
    {
        for (int index = 0; index < start.Count; index++)
        {
            Bubble checkBubble = _grid.Get(start[index]);
            if (checkBubble == null)
            {
                continue;
            }
            if (checkBubble.type == Bubble.Type.Color34 && !checkBubble.isRanged)
            {
                // isRanged is set before the boom. Any later check of this bubble, in this loop or
                // through CheckEffectByIndex, then skips it, so each special fires at most once.
                checkBubble.isRanged = true;
                AddBullBoomEffect(checkBubble.type, checkBubble.gameObject.transform.position);
                RangeBoom(start[index]);
                OnUnlink(start[index]);
            }
            else if (checkBubble.type == Bubble.Type.Color35 && !checkBubble.isRanged)
            {
                checkBubble.isRanged = true;
                AddBullBoomEffect(checkBubble.type, checkBubble.gameObject.transform.position);
                HorizontalBoom(start[index]);
                OnUnlink(start[index]);
            }
        }
    }


    /// <summary>
    /// Single-cell form of CheckEffectByMoveBall; both freeze methods call it with the last special
    /// bubble on their path.
    /// </summary>
    void CheckEffectByIndex(Index start)
    {
        Bubble checkBubble = _grid.Get(start);
        if (checkBubble == null)
        {
            return;
        }
        if (checkBubble.type == Bubble.Type.Color34 && !checkBubble.isRanged)
        {
            checkBubble.isRanged = true;
            AddBullBoomEffect(checkBubble.type, checkBubble.gameObject.transform.position);
            RangeBoom(start);
            OnUnlink(start);
        }
        else if (checkBubble.type == Bubble.Type.Color35 && !checkBubble.isRanged)
        {
            checkBubble.isRanged = true;
            AddBullBoomEffect(checkBubble.type, checkBubble.gameObject.transform.position);
            HorizontalBoom(start);
            OnUnlink(start);
        }
    }

    /// <summary>
    /// Breadth-first search from startIndex that collects connected cells whose type is the
    /// shooter's type or that type plus moveEditType. The start cell joins without a type check.
    /// The result is in search order, beginning with startIndex. Returns null when there is no
    /// shooter.
    /// </summary>
    List<Index> GetChain(Index startIndex)
    {
        if (_shooter == null)
        {
            return null;
        }
        Bubble.Type type = _shooter.type;
        List<Index> chain = new List<Index>();
        // _visited is shared with every other flood fill, so it is reset first.
        ClearVisitedList();
        List<Index> pendingIndices = new List<Index>();
        pendingIndices.Add(startIndex);
        // Cells are marked when queued, not when dequeued, so each cell enters pendingIndices at
        // most once.
        _visited[startIndex.row, startIndex.col] = true;
        while (pendingIndices.Count != 0)
        {
            Index index = pendingIndices[0];
            // The list works as a FIFO queue: the front is taken and new cells are appended, which
            // gives breadth-first order.
            pendingIndices.RemoveAt(0);
            chain.Add(index);

            Index[] next = Misc.GetNeighbours(index);
            foreach (Index nextIndex in next)
            {
                if (InNewChain(nextIndex, type))
                {
                    pendingIndices.Add(nextIndex);
                    _visited[nextIndex.row, nextIndex.col] = true;
                }
            }
        }
        return chain;
    }

    /// <summary>
    /// 炸五个，大片一片
    /// </summary>
    /// <returns>The chain.</returns>
    /// <param name="startIndex">Start index.</param>
    List<Index> GetWithChain(Index startIndex)
    {
        // Same search as GetChain, but the type to match is that of the bubble at startIndex, so
        // no shooter is needed. Returns null when that cell is empty.
        Bubble _thebubble = _grid.Get(startIndex);
        if (_thebubble == null)
        {
            return null;
        }
        Bubble.Type type = _thebubble.type;
        List<Index> chain = new List<Index>();
        ClearVisitedList();
        List<Index> pendingIndices = new List<Index>();
        pendingIndices.Add(startIndex);
        _visited[startIndex.row, startIndex.col] = true;
        while (pendingIndices.Count != 0)
        {
            Index index = pendingIndices[0];
            pendingIndices.RemoveAt(0);
            chain.Add(index);

            Index[] next = Misc.GetNeighbours(index);
            foreach (Index nextIndex in next)
            {
                if (InNewChain(nextIndex, type))
                {
                    pendingIndices.Add(nextIndex);
                    _visited[nextIndex.row, nextIndex.col] = true;
                }
            }
        }
        return chain;
    }


    /// <summary>
    /// Resets the whole G.rows by G.cols array. Each flood fill calls this before marking cells, so
    /// marks from one search never carry into the next.
    /// </summary>
    void ClearVisitedList()
    {
        for (int row = 0; row < G.rows; row++)
        {
            for (int col = 0; col < G.cols; col++)
            {
                _visited[row, col] = false;
            }
        }
    }
    /// <summary>
    /// 取得掉落
    /// </summary>
    /// <returns>The unlinked.</returns>
    List<Index> GetUnlinked()
    {
        // Returns every occupied cell that has no path through occupied neighbours, of any type,
        // to an occupied cell in row 0. If row 0 is empty, every bubble is returned; an empty grid
        // gives an empty list.
        List<Index> connected = new List<Index>();
        ClearVisitedList();
        for (int col = 0; col < G.cols; col++)
        {
            if (_grid.Get(0, col) != null)
            {
                connected.Add(new Index(0, col));
                _visited[0, col] = true;
            }
        }

        while (connected.Count != 0)
        {
            Index index = connected[0];
            connected.RemoveAt(0);
            Index[] next = Misc.GetNeighbours(index);
            foreach (Index nextIndex in next)
            {
                // Bubble type is not checked here, so any bubble carries the connection.
                if (IsIndexValid(nextIndex) && !_visited[nextIndex.row, nextIndex.col] && _grid.Get(nextIndex) != null)
                {
                    connected.Add(nextIndex);
                    _visited[nextIndex.row, nextIndex.col] = true;
                }
            }
        }
        // Second pass: every occupied cell the search did not reach is unlinked.
        List<Index> unlinked = new List<Index>();
        for (int row = 0; row < G.rows; row++)
        {
            for (int col = 0; col < G.cols; col++)
            {
                if (_grid.Get(row, col) != null && _visited[row, col] == false)
                {
                    unlinked.Add(new Index(row, col));
                }
            }
        }
        return unlinked;
    }

    /// <summary>
    /// Same test as GetUnlinked, but the search starts from the fixed cell (4,5) instead of row 0.
    /// </summary>
    public List<Index> GetUnlinkedRotate()
    {
        List<Index> connected = new List<Index>();
        ClearVisitedList();

        var centreIndex = new Index(4, 5);
        // The seed is queued even when (4,5) is empty, so its occupied neighbours still count as
        // connected, and a bubble at (4,5) is never returned.
        connected.Add(centreIndex);
        // The seed cell is marked visited like every cell put on the queue; only cells reachable
        // from it count as connected.
        _visited[4, 5] = true;

        while (connected.Count != 0)
        {
            Index index = connected[0];
            connected.RemoveAt(0);
            Index[] next = Misc.GetNeighbours(index);
            foreach (Index nextIndex in next)
            {
                if (IsIndexValid(nextIndex) && !_visited[nextIndex.row, nextIndex.col] && _grid.Get(nextIndex) != null)
                {
                    connected.Add(nextIndex);
                    _visited[nextIndex.row, nextIndex.col] = true;
                }
            }
        }
        List<Index> unlinked = new List<Index>();

        for (int row = 0; row < G.rows; row++)
        {
            for (int col = 0; col < G.cols; col++)
            {
                if (_grid.Get(row, col) != null && _visited[row, col] == false)
                {
                    unlinked.Add(new Index(row, col));
                }
            }
        }

        return unlinked;

    }


    /// <summary>
    /// Bounds use G.cols for every row and do not apply the narrower odd-row width used by the
    /// freeze and fill methods.
    /// </summary>
    bool IsIndexValid(Index index)
    {
        return index.row >= 0 && index.row < G.rows && index.col >= 0 && index.col < G.cols;
    }
    /// <summary>
    /// True only for a valid, unvisited, occupied cell whose type equals type or whose enum value
    /// is type's value plus moveEditType. Type.None matches nothing. Example: with type Color2 and
    /// offset k, a bubble whose value is Color2's plus k also joins, but one whose value is
    /// Color2's minus k does not.
    /// </summary>
    bool InNewChain(Index next, Bubble.Type type)
    {
        if (IsIndexValid(next) && !_visited[next.row, next.col] && _grid.Get(next) != null)
        {
            Bubble _bubble = _grid.Get(next);
            if (type != Bubble.Type.None)
            {
                if (_bubble.type == type || (int)_bubble.type == (int)type + moveEditType)
                    return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 发客户端子弹的位子
    /// </summary>
    /// <returns>The shooter position.</returns>
    public Vector3 GetShooterPosition()
    {
        // Looks the objects up by name on each call, so the scene needs an object named
        // "Createbull" with a child named "bullendPosition".
        GameObject Createbull = GameObject.Find("Createbull");
        GameObject endPosition = Createbull.transform.Find("bullendPosition").gameObject;
        return endPosition.transform.position;
    }

    /// <returns>The next position.</returns>
    Vector3 GetNextPosition()
    {
        // The begin position is where LoadShoottype_one spawns both _shooter and _next.
        GameObject Createbull = GameObject.Find("Createbull");
        GameObject beginPosition = Createbull.transform.Find("bullbeginPosition").gameObject;

        return beginPosition.transform.position;
    }
    /// <summary>
    /// Loads the shooter bubble.
    /// </summary>
    public void LoadShooterBubble()
    {

        // Once the game is won or lost, nothing is loaded and the firing flags are left as they
        // are.
        if (iswinorlose)
        {
            return;
        }

        // Any other game type loads nothing here, but the flags below are still reset.
        switch (Commondata.current_game_type)
        {
            case GameType.Ordinary:
                LoadShoottype_one();
                break;
            case GameType.CollectChesses:
            case GameType.SaveMonster:
            case GameType.RoundedFlags:
            case GameType.BottonChance:
                LoadShoottype_two();
                break;
        }

        // The flags are reset after every load that gets past the win-or-lose check, whatever the
        // game type.
        _fired = false;
        _firedJudge = false;
        isLineTouch = true;
    }
    /// <summary>
    /// 判断是否需要换
    /// </summary>
    void LoadShoottype_one()
    {

        // With no bubbles on the grid nothing happens, and _shooter and _next keep their previous
        // values.
        if (_grid.Count > 0)
        {
            //判断预判泡泡是否存在
            if (_next == null)
            {
                //刚进游戏填充空泡泡
                _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.None);
            }
            //判断获取奖励的换泡泡
            if (Commondata.Combo_RewardBull == 1)
            {
                // The reward is used up here, so the next load is a normal one. The shooter is
                // Color14 whatever _next held.
                Commondata.Combo_RewardBull = 0;
                _shooter = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.Color14);

                sprite_animation.Shoot_Five();
                fiveshooteffect.gameObject.SetActive(true);
                changeBullEffect(_shooter, effect27);
                Singleton<AudioManager>.Instance.PlaySound(fiveShoot);
            }
            else
            {
                // _next's type is used only if that type still exists somewhere on the grid;
                // otherwise Type.None is passed.
                List<Bubble.Type> allUnique = _grid.GetAllUniqueTypes();
                //判断当前预判炮气的颜色

                if (allUnique.Contains(_next.type))
                {
                    _shooter = GetOneBubbleAtPosition(GetNextPosition(), _next.type);
                }
                else
                {
                    _shooter = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.None);
                }
                fiveshooteffect.gameObject.SetActive(false);
            }


            // Shooters of type Color11 to Color14 each spawn their own effect at hugePopEffectpos;
            // other types spawn none. A reward Color14 gets this effect in addition to the reward
            // effects above.
            if (_shooter.type == Bubble.Type.Color11)
            {
                createEffect(G.getCleanboom, hugePopEffectpos.transform.position);
            }
            else if (_shooter.type == Bubble.Type.Color12)
            {
                createEffect(G.getColorboom, hugePopEffectpos.transform.position);
            }
            else if (_shooter.type == Bubble.Type.Color13)
            {
                createEffect(G.getsmallboom, hugePopEffectpos.transform.position);
            }
            else if (_shooter.type == Bubble.Type.Color14)
            {
                createEffect(G.getlineboom, hugePopEffectpos.transform.position);
            }


            GameObject Createbull = GameObject.Find("Createbull");
            GameObject beginPosition = Createbull.transform.Find("bullbeginPosition").gameObject;
            // The shooter is spawned at the begin position and then moved by the bullpath
            // component on that same object.
            bullpath path = beginPosition.GetComponent<bullpath>();
            path.itweenMove(_shooter.gameObject, 1);

            // _next's type was read above, so the old preview is destroyed only at this point and
            // replaced by a new Type.None preview at the begin position.
            Destroy(_next.gameObject);
            //回收资源
            _next = GetOneBubbleAtPosition(GetNextPosition(), Bubble.Type.None);
        }
    }
}
