/*
 * Collects target cells for special bubbles on the staggered grid, where odd rows sit half a cell
 * to the right of even rows, and applies each special's effect. The Get* methods only read `_grid`
 * and return lists of `Index`. The only exception is `GetRangeOfMiddleFriend`, which also sets
 * `isRanged` on what it returns. The effect methods pass such lists to `CheckEffectByMoveBall` and
 * `RemoveBubbles`, or change bubbles in place through their type, sprite, `current_level` or cold
 * state. Each effect method clears `_shooter`, and several also reset `_fired` and `_firedJudge`.
 * The cold eruptions convert a short line of cells and trigger at most one pending Color34/Color35
 * bubble through `CheckEffectByIndex` once the sweep is done.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Random = UnityEngine.Random;

public partial class BubbleManager : MonoBehaviour
{
    /// <summary>
    /// Returns every occupied cell in the start cell's row, scanning columns 0 to G.cols-1. The
    /// start cell itself is included when it holds a bubble. Color53 bubbles are dropped in every
    /// game type, unlike `GetRange`, which drops them only in RoundedFlags.
    /// </summary>
    private List<Index> Gethorizontal(Index startIndex)
    {
        List<Index> result = new List<Index>();
        // The row index is taken from startIndex for every lookup, so only the column varies.
        for (int col = 0; col < G.cols; col++)
        {
            Bubble b = _grid.Get(new Index(startIndex.row, col));
            if (b != null &&  b.type != Bubble.Type.Color53)
            {
                result.Add(new Index(startIndex.row, col));
            }
        }
        return result;
    }

    /// <summary>
    /// Returns the occupied neighbours of a cell on the staggered grid: left, right, the two cells
    /// below and the two above. The start cell is not included. Because odd rows are shifted right,
    /// the diagonal neighbours of an even row are at col-1 and col, and those of an odd row at col
    /// and col+1. For example, (3,4) can yield (3,3), (3,5), (4,5), (4,4), (2,5) and (2,4). A
    /// corner start such as (2,0) yields at most (2,1), (3,0) and (1,0).
    /// </summary>
    private List<Index> GetRange(Index startIndex)
    {
        List<Index> result = new List<Index>();
        if (startIndex.col - 1 >= 0)//横向左侧
        {
            Bubble b = _grid.Get(new Index(startIndex.row, startIndex.col - 1));

            if (b != null)
            {
                // This test reduces to "not (RoundedFlags and Color53)". Outside RoundedFlags
                // every occupied neighbour is kept, and inside it Color53 bubbles are left out.
                // Every branch below repeats it.
                if (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && b.type != Bubble.Type.Color53))
                {
                    result.Add(new Index(startIndex.row, startIndex.col - 1));
                }
            }
        }
        if (startIndex.col + 1 < G.cols)//横向右侧
        {
            Bubble b = _grid.Get(new Index(startIndex.row, startIndex.col + 1));

            if (b != null)
            {
                if (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && b.type != Bubble.Type.Color53))
                {
                    result.Add(new Index(startIndex.row, startIndex.col + 1));
                }
            }
        }
        // The below-diagonal depends on row parity: col-1 for even rows and col+1 for odd rows.
        // The straight-below cell at col is added separately afterwards.
        if (startIndex.row % 2 == 0)//当横排是偶数的时候
        {
            if (startIndex.col - 1 >= 0)//下左
            {
                Bubble b = _grid.Get(new Index(startIndex.row + 1, startIndex.col - 1));

                if (b != null)
                {
                    if (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && b.type != Bubble.Type.Color53))
                    {
                        result.Add(new Index(startIndex.row + 1, startIndex.col - 1));
                    }
                }
            }
        }
        else
        {
            if (startIndex.col + 1 < G.cols)//下右
            {
                Bubble b = _grid.Get(new Index(startIndex.row + 1, startIndex.col + 1));
                if (b != null)
                {
                    if (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && b.type != Bubble.Type.Color53))
                    {
                        result.Add(new Index(startIndex.row + 1, startIndex.col + 1));
                    }
                }
            }
        }
        // The cell directly below is looked up without a row bound, so `_grid.Get` returning null
        // is what keeps an off-grid row out of the result.
        Bubble bubbleBelow = _grid.Get(new Index(startIndex.row + 1, startIndex.col));
        if (bubbleBelow != null)//正下方
        {
            if (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && bubbleBelow.type != Bubble.Type.Color53))
            {
                result.Add(new Index(startIndex.row + 1, startIndex.col));
            }
        }
        // The upper diagonal follows the same parity rule as the lower one. It also requires row-1
        // >= 0, because row 0 has nothing above it.
        if (startIndex.row % 2 == 0)
        {
            if (startIndex.col - 1 >= 0 && startIndex.row - 1 >= 0)//上左
            {
                Bubble b = _grid.Get(new Index(startIndex.row - 1, startIndex.col - 1));
                if (b != null)
                {
                    if (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && b.type != Bubble.Type.Color53))
                    {
                        result.Add(new Index(startIndex.row - 1, startIndex.col - 1));
                    }
                }
            }
        }
        else
        {
            if (startIndex.col + 1 < G.cols && startIndex.row - 1 >= 0)//上右
            {
                Bubble b = _grid.Get(new Index(startIndex.row - 1, startIndex.col + 1));
                if (b != null)
                {
                    if (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && b.type != Bubble.Type.Color53))
                    {
                        result.Add(new Index(startIndex.row - 1, startIndex.col + 1));
                    }
                }
            }
        }
        if (startIndex.row - 1 >= 0)//上
        {
            Bubble b = _grid.Get(new Index(startIndex.row - 1, startIndex.col));
            if (b != null)
            {
                if (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && b.type != Bubble.Type.Color53))
                {
                    result.Add(new Index(startIndex.row - 1, startIndex.col));
                }
            }
        }

        // Entries are in a fixed order: left, right, lower diagonal, below, upper diagonal, above.
        // Callers that iterate the list see them in this order.
        return result;
    }

    /// <summary>
    /// Collects every occupied cell whose world position lies within the radius checked by
    /// `IsDoubleRangeCloseEnough` of the bubble at startIndex, searching rows row-2 through row+2.
    /// Because the test uses transform positions rather than index offsets, the shape follows the
    /// on-screen layout. The start bubble is at distance 0, so it is included unless the
    /// RoundedFlags rule drops it.
    /// </summary>
    private List<Index> GetDoubleRange(Index startIndex)
    {
        List<Index> resultList = new List<Index>();
        // Only the position of this bubble is used, so startIndex must hold a bubble when this is
        // called.
        Bubble shooter = _grid.Get(startIndex);

        // Rows outside 0..G.rows-1 are skipped, so a start in row 0 scans rows 0 to 2 only.
        for (int r = startIndex.row - 2; r <= startIndex.row + 2; r++)
        {
            if (r < 0 || r >= G.rows)
            {
                continue;
            }
            // Even rows hold 11 cells and odd rows hold 10. This sets the scan width independently
            // of G.cols.
            int rowWidth = 0;
            if (r % 2 == 0)
            {
                rowWidth = 11;
            }
            else
            {
                rowWidth = 10;
            }
            for (int c = 0; c < rowWidth; c++)
            {
                Bubble b = _grid.Get(new Index(r, c));
                if (b != null)
                {
                    // Distance is measured between transform positions in world space, in x and y
                    // only.
                    if (IsDoubleRangeCloseEnough(b.gameObject.transform.position, shooter.gameObject.transform.position))
                    {
                        if (Commondata.current_game_type != GameType.RoundedFlags || (Commondata.current_game_type == GameType.RoundedFlags && b.type != Bubble.Type.Color53))
                        {
                            resultList.Add(new Index(r, c));
                        }
                    }
                }
            }
        }

        // `CheckEffectByMoveBall` receives the full list before it is returned to the caller.
        CheckEffectByMoveBall(resultList);

        return resultList;
    }

    /// <summary>
    /// Finds adjacent Color58 and Color55 bubbles, marks each with `isRanged` and returns them.
    /// Without isMiddle it looks sideways for Color58 and below for Color55. With isMiddle it looks
    /// only at the two cells above for Color58. Setting `isRanged` means a bubble is returned by at
    /// most one call until that flag is cleared elsewhere.
    /// </summary>
    private List<Index> GetRangeOfMiddleFriend(Index startIndex,bool isMiddle = false)
    {
        List<Index> resultList = new List<Index>();
        if (!isMiddle)
        {
            if (startIndex.col - 1 >= 0)//左
            {
                Bubble b = _grid.Get(new Index(startIndex.row, startIndex.col - 1));
                if (b != null)
                {
                    if (b.type == Bubble.Type.Color58)
                    {
                        // The check-then-set on `isRanged` keeps a bubble from being listed twice
                        // when two starting cells share it as a neighbour.
                        if (!b.isRanged)
                        {
                            b.isRanged = true;
                            resultList.Add(new Index(startIndex.row, startIndex.col - 1));
                        }
                    }
                }
            }
            if (startIndex.col + 1 < G.cols)//右
            {
                Bubble b = _grid.Get(new Index(startIndex.row, startIndex.col + 1));
                if (b != null)
                {
                    if (b.type == Bubble.Type.Color58)
                    {
                        if (!b.isRanged)
                        {
                            b.isRanged = true;
                            resultList.Add(new Index(startIndex.row, startIndex.col + 1));
                        }
                    }
                }
            }
            // For an even row the two cells below are (row+1, col) and (row+1, col-1). For an odd
            // row they are (row+1, col) and (row+1, col+1). Both are bounded by `_grid.MaxRow`
            // rather than by G.rows.
            if (startIndex.row % 2 == 0)
            {
                if (startIndex.col < G.cols && startIndex.row + 1 < _grid.MaxRow)//下左
                {
                    Bubble b = _grid.Get(new Index(startIndex.row + 1, startIndex.col));
                    if (b != null)
                    {
                        if (b.type == Bubble.Type.Color55)
                        {
                            if (!b.isRanged)
                            {
                                b.isRanged = true;
                                resultList.Add(new Index(startIndex.row + 1, startIndex.col));
                            }
                        }
                    }
                }
                if (startIndex.col - 1 >= 0 && startIndex.row + 1 < _grid.MaxRow)//下左
                {
                    Bubble b = _grid.Get(new Index(startIndex.row + 1, startIndex.col - 1));
                    if (b != null)
                    {
                        if (b.type == Bubble.Type.Color55)
                        {
                            if (!b.isRanged)
                            {
                                b.isRanged = true;
                                resultList.Add(new Index(startIndex.row + 1, startIndex.col - 1));
                            }
                        }
                    }
                }
            }
            else
            {
                if (startIndex.col < G.cols && startIndex.row + 1 < _grid.MaxRow)//下左
                {
                    Bubble b = _grid.Get(new Index(startIndex.row + 1, startIndex.col));
                    if (b != null)
                    {
                        if (b.type == Bubble.Type.Color55)
                        {
                            if (!b.isRanged)
                            {
                                b.isRanged = true;
                                resultList.Add(new Index(startIndex.row + 1, startIndex.col));
                            }
                        }
                    }
                }
                if (startIndex.col + 1 < G.cols && startIndex.row + 1 < _grid.MaxRow)//下右
                {
                    Bubble b = _grid.Get(new Index(startIndex.row + 1, startIndex.col + 1));
                    if (b != null)
                    {
                        if (b.type == Bubble.Type.Color55)
                        {
                            if (!b.isRanged)
                            {
                                b.isRanged = true;
                                resultList.Add(new Index(startIndex.row + 1, startIndex.col + 1));
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // In isMiddle mode the two cells above are used: (row-1, col-1) and (row-1, col) for
            // even rows, or (row-1, col) and (row-1, col+1) for odd rows. Row 0 yields nothing.
            if (startIndex.row % 2 == 0)
            {
                if (startIndex.col - 1 >= 0 && startIndex.row - 1 >= 0)//上左
                {
                    Bubble b = _grid.Get(new Index(startIndex.row - 1, startIndex.col - 1));
                    if (b != null)
                    {
                        if (b.type == Bubble.Type.Color58)
                        {
                            if (!b.isRanged)
                            {
                                b.isRanged = true;
                                resultList.Add(new Index(startIndex.row - 1, startIndex.col - 1));
                            }
                        }
                    }
                }
                if (startIndex.col >= 0 && startIndex.row - 1 >= 0)//上左
                {
                    Bubble b = _grid.Get(new Index(startIndex.row - 1, startIndex.col));
                    if (b != null)
                    {
                        if (b.type == Bubble.Type.Color58)
                        {
                            if (!b.isRanged)
                            {
                                b.isRanged = true;
                                resultList.Add(new Index(startIndex.row - 1, startIndex.col));
                            }
                        }
                    }
                }
            }
            else
            {
                if (startIndex.col >= 0 && startIndex.row - 1 >= 0)//上左
                {
                    Bubble b = _grid.Get(new Index(startIndex.row - 1, startIndex.col));
                    if (b != null)
                    {
                        if (b.type == Bubble.Type.Color58)
                        {
                            if (!b.isRanged)
                            {
                                b.isRanged = true;
                                resultList.Add(new Index(startIndex.row - 1, startIndex.col));
                            }
                        }
                    }
                }
                if (startIndex.col + 1 < G.cols && startIndex.row - 1 >= 0)//上右
                {
                    Bubble b = _grid.Get(new Index(startIndex.row - 1, startIndex.col + 1));
                    if (b != null)
                    {
                        if (b.type == Bubble.Type.Color58)
                        {
                            if (!b.isRanged)
                            {
                                b.isRanged = true;
                                resultList.Add(new Index(startIndex.row - 1, startIndex.col + 1));
                            }
                        }
                    }
                }
            }
        }
        return resultList;
    }

    /// <summary>
    /// Compares squared distances so no square root is needed. With G.radius = 21, the limit is 84
    /// units and the compared value is 7056.
    /// </summary>
    private bool IsDoubleRangeCloseEnough(Vector3 pos1, Vector3 pos2)
    {
        // Only x and y contribute, so a difference in z never affects the result.
        float _distanceX = (pos1.x - pos2.x);
        float _distanceY = (pos1.y - pos2.y);
        return (_distanceX * _distanceX + _distanceY * _distanceY <= 4 * G.radius * (4 * G.radius));
    }

    /// <summary>
    /// Returns a vertical strip about two cells wide, running from the start row up through as many
    /// as nine rows above it. Color53 bubbles are excluded. Which columns are taken on each row
    /// depends on the parity of both the start row and the current row, so the strip follows the
    /// staggered layout. For example, starting at (5,3) gives (5,3), then (4,3) and (4,4), then
    /// (3,3), and so on up to (0,3) and (0,4).
    /// </summary>
    private List<Index> GetClearobstacles(Index startIndex)
    {
        List<Index> result = new List<Index>();

        // For an even start row, even rows contribute column col, and odd rows contribute col and
        // col-1. For an odd start row, even rows contribute col and col+1, and odd rows contribute
        // col alone.
        if (startIndex.row % 2 == 0)
        {
            // The loop visits at most 10 rows: the start row plus nine above it. It stops as soon
            // as it passes row 0.
            for (int r = startIndex.row; r >= startIndex.row - 9; r--)
            {
                if (r < 0)
                {
                    break;
                }
                if (r % 2 == 0)
                {
                    // Even rows are 11 wide and odd rows 10; a column past 10 is skipped instead of
                    // being looked up.
                    if (startIndex.col < 11)
                    {
                        Bubble b = _grid.Get(new Index(r, startIndex.col));
                        if (b != null)
                        {
                            if (b.type != Bubble.Type.Color53)
                            {
                                result.Add(new Index(r, startIndex.col));
                            }
                        }
                    }
                }
                else
                {
                    if (startIndex.col < 11)
                    {
                        Bubble b = _grid.Get(new Index(r, startIndex.col));
                        if (b != null)
                        {
                            if (b.type != Bubble.Type.Color53)
                            {
                                result.Add(new Index(r, startIndex.col));
                            }
                        }

                    }
                    // On odd rows this adds the cell to the left, which is the other half of the
                    // strip under an even-row column.
                    if (startIndex.col - 1 >= 0 && startIndex.col - 1 < 11)
                    {
                        Bubble b = _grid.Get(new Index(r, startIndex.col - 1));
                        if (b != null)
                        {
                            if (b.type != Bubble.Type.Color53)
                            {
                                result.Add(new Index(r, startIndex.col - 1));
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // This is the same upward sweep as the even case, with the extra column taken to the
            // right on even rows instead of to the left on odd rows.
            for (int r = startIndex.row; r >= startIndex.row - 9; r--)
            {
                if (r < 0)
                {
                    break;
                }
                if (r % 2 == 0)
                {
                    if (startIndex.col < 10)
                    {
                        Bubble b = _grid.Get(new Index(r, startIndex.col));
                        if (b != null)
                        {
                            if (b.type != Bubble.Type.Color53)
                            {
                                result.Add(new Index(r, startIndex.col));
                            }
                        }
                    }
                    // Even rows are 11 wide, so col+1 must stay below 11.
                    if (startIndex.col + 1 < 11)
                    {
                        Bubble b = _grid.Get(new Index(r, startIndex.col + 1));
                        if (b != null)
                        {
                            if (b.type != Bubble.Type.Color53)
                            {
                                result.Add(new Index(r, startIndex.col + 1));
                            }
                        }
                    }
                }
                else
                {
                    if (startIndex.col < 11)
                    {
                        Bubble b = _grid.Get(new Index(r, startIndex.col));
                        if (b != null)
                        {
                            if (b.type != Bubble.Type.Color53)
                            {
                                result.Add(new Index(r, startIndex.col));
                            }
                        }
                    }
                }
            }
        }

        // The strip is passed to `CheckEffectByMoveBall` before being returned, as
        // `GetDoubleRange` does.
        CheckEffectByMoveBall(result);

        return result;
    }

    /// <summary>
    /// Handles each neighbour from `GetRange` by type, then removes the start cell last. Color55,
    /// Color56 and Color57 neighbours are left untouched. Types from Color61 through Color68 start
    /// a `CheckMoveCloud` coroutine. Any other neighbour is expanded through `GetWithChain`, and
    /// that group is checked and removed.
    /// </summary>
    private void GetWithball(Index startIndex)
    {
        List<Index> neighbours = GetRange(startIndex);
        for (int i = 0; i < neighbours.Count; i++)
        {
            // Every neighbour came from `GetRange`, which only returns occupied cells. The null
            // test therefore only matters if an earlier iteration's removal emptied the cell.
            if (_grid.Get(neighbours[i]) == null || _grid.Get(neighbours[i]).type == Bubble.Type.Color55 || _grid.Get(neighbours[i]).type == Bubble.Type.Color56 || _grid.Get(neighbours[i]).type == Bubble.Type.Color57)
            {
                continue;
            }
            else if (_grid.Get(neighbours[i]) == null || ((_grid.Get(neighbours[i]).type >= Bubble.Type.Color61) && (_grid.Get(neighbours[i]).type <= Bubble.Type.Color68)))
            {
                // The Color61–Color68 test relies on the enum's numeric order, inclusive at both
                // ends. Inserting or reordering enum members would change which types reach this
                // branch.
                StartCoroutine(CheckMoveCloud(neighbours[i]));
            }
            else
            {
                // A null result from `GetWithChain` means nothing further is removed for this
                // neighbour.
                List<Index> chainList = GetWithChain(neighbours[i]);
                if (chainList != null)
                {
                    CheckEffectByMoveBall(chainList);
                    RemoveBubbles(chainList, RemoveType.OtherRemoval);
                }
            }
        }
        // The start cell is removed only after all neighbours have been handled, so it is still in
        // the grid while `GetRange` and the neighbour loop run.
        List<Index> startList = new List<Index>();
        startList.Add(startIndex);
        RemoveBubbles(startList, RemoveType.OtherRemoval);
    }

    //彩虹
    private void RainBow(Index startIndex)
    {
        // Deletes the bubble at startIndex directly with `Destroy` and `_grid.Remove`, without
        // going through `RemoveBubbles`. It then clears the shot state. If the cell is empty, only
        // the state is reset.
        Bubble b = _grid.Get(startIndex);

        if (b != null)
        {
            Destroy(b.gameObject);
            _grid.Remove(startIndex);
        }
        _shooter = null;
        _fired = false;
        _firedJudge = false;
    }
    //变色
    private void ChangeColors(Index startIndex)
    {
        // Recolours the target bubble to the shooter's type by swapping its sprite and its type
        // together. Both the bubble at startIndex and `_shooter` must be non-null here, since
        // neither is checked.
        Bubble b = _grid.Get(startIndex);
        SpriteRenderer spriteRenderer = b.GetComponent<SpriteRenderer>();

        spriteRenderer.sprite = getBubbleSprite(_shooter.type);

        b.type = _shooter.type;
    }

    //摧毁周围泡泡
    private void RangeBoom(Index startIndex)
    {
        // Removes the start cell together with its `GetRange` neighbours. Color53 neighbours are
        // excluded only in RoundedFlags.
        List<Index> targets = GetRange(startIndex);

        // Only the neighbours are passed to `CheckEffectByMoveBall`, because the start cell is
        // appended afterwards.
        CheckEffectByMoveBall(targets);

        // Appending the start cell makes it part of the same `RemoveBubbles` call as its
        // neighbours.
        targets.Add(startIndex);
                
        // Only `_shooter` is cleared after this; `_fired` and `_firedJudge` are left as they are,
        // unlike in `RainBow` and the block bombs.
        RemoveBubbles(targets, RemoveType.OtherRemoval);

        _shooter = null;
    }

    //摧毁横排
    private void HorizontalBoom(Index startIndex)
    {
        // Clears the whole row through `Gethorizontal`, including the start cell when it is not
        // Color53.
        List<Index> rowBubbles = Gethorizontal(startIndex);

        CheckEffectByMoveBall(rowBubbles);

        RemoveBubbles(rowBubbles, RemoveType.OtherRemoval);
        _shooter = null;
    }

    //冰块炸弹
    private void IceBlock(Index startIndex, Index startIndex1)
    {
        // Removes whichever of the two given cells hold a bubble, in one `RemoveBubbles` call,
        // then clears the shot state. If both cells are empty, `RemoveBubbles` receives an empty
        // list.
        List<Index> result = new List<Index>();
        Bubble c = _grid.Get(startIndex);
        if (c != null)//当前位置有泡泡--移除泡泡
        {
            result.Add(startIndex);
        }

        Bubble c1 = _grid.Get(startIndex1);
        if (c1 != null)//当前位置有泡泡--移除泡泡
        {
            result.Add(startIndex1);
        }

        RemoveBubbles(result, RemoveType.OtherRemoval);

        _shooter = null;
        _fired = false;
        _firedJudge = false;
    }

    //雪块炸弹
    private void SnowBlock(Index startIndex, Index startIndex1)
    {
        // Lowers the first cell's bubble by one level instead of always removing it. The second
        // cell is removed outright if occupied. For example, `current_level` 2 drops to 1: the
        // bubble stays and its sprite becomes `_bubble_38_0`. At level 1 it drops to 0 and the
        // bubble is removed.
        List<Index> result = new List<Index>();

        Bubble c = _grid.Get(startIndex);
        if (c != null)//当前位置有泡泡--移除泡
        {
            // The decrement happens before the test, so a bubble already at 0 or below goes
            // negative and is removed.
            c.current_level--;
            if (c.current_level <= 0)
            {
                result.Add(startIndex);
            }
            else
            {
                // A surviving bubble only changes sprite; its type is unchanged.
                SpriteRenderer sr = c.gameObject.GetComponent<SpriteRenderer>();
                sr.sprite = _bubble_38_0;
            }
            
        }
        Bubble c1 = _grid.Get(startIndex1);
        if (c1 != null)//当前位置有泡泡--移除泡
        {
            result.Add(startIndex1);
        }

        RemoveBubbles(result, RemoveType.OtherRemoval);
        _shooter = null;
        _fired = false;
        _firedJudge = false;

    }

    //加子弹炸弹
    private void AddShooterBall(Index startIndex, Index startIndex1)
    {
        // Removes whichever of the two given cells are occupied and clears the shot state. A pop
        // label is instantiated only when the first cell holds a bubble.
        List<Index> result = new List<Index>();
        Bubble c = _grid.Get(startIndex);
        if (c != null)//当前位置有泡泡--移除泡
        {
            UILabel myPopNum = Instantiate(popNumPrefab);

            result.Add(startIndex);
        }
        Bubble c1 = _grid.Get(startIndex1);
        if (c1 != null)//当前位置有泡泡--移除泡
        {
            result.Add(startIndex1);
        }

        RemoveBubbles(result, RemoveType.OtherRemoval);
        _shooter = null;
        _fired = false;
        _firedJudge = false;

    }

    //减弹药炸弹
    private void ReduceShooterBall(Index startIndex, Index startIndex1)
    {
        // Removes whichever of the two given cells are occupied, then clears the shot state. When
        // the first cell holds a bubble, a pop label showing "-3" is created.
        List<Index> result = new List<Index>();

        Bubble c = _grid.Get(startIndex);
        if (c != null)//当前位置有泡泡--移除泡
        {
            UILabel myPopNum = Instantiate(popNumPrefab);
            // The label is given its text, but no position or parent is set here.
            myPopNum.text = "-3";
            result.Add(startIndex);
        }
        Bubble c1 = _grid.Get(startIndex1);
        if (c1 != null)//当前位置有泡泡--移除泡
        {
            result.Add(startIndex1);
        }


        RemoveBubbles(result, RemoveType.OtherRemoval);

        _shooter = null;
        _fired = false;
        _firedJudge = false;
    }

    //从右到左冰爆炸
    private void ColdEruptionLeft(Index startIndex)
    {
        // Freezes up to four cells leftwards along the start row, starting with the start cell
        // itself. Existing bubbles are converted by `EditBubbleColdType`, and empty cells get a
        // new cold bubble. Color38, Color53 and Color51 bubbles are left alone. A Color34 or
        // Color35 bubble that is not yet `isRanged` is not frozen but recorded, and it is
        // triggered once after the sweep.
        bool foundBoom = false;
        Index boomIndex = new Index(0, 0);
        Bubble shooter = _grid.Get(startIndex);
        // The effect is spawned at the start bubble's position, so startIndex must hold a bubble.
        GameObject effect = Instantiate(RightToLeftPrefab, shooter.gameObject.transform.position, Quaternion.identity) as GameObject;
        // The effect slides 120 units left over 0.2 s and is destroyed after 0.2 s, matching the
        // tween duration.
        iTween.MoveTo(effect, iTween.Hash("x", effect.transform.position.x - 120, "time", 0.2f));
        Destroy(effect, 0.2f);

        _shooter = null;

        // The loop visits columns col, col-1, col-2 and col-3. For example, a start at column 2
        // visits 2, 1 and 0, then hits -1 and stops.
        for (int i = startIndex.col; i > startIndex.col - 4; i--)
        {
            // Reaching the left edge ends the sweep; a Color34 or Color35 recorded earlier is
            // still triggered below.
            if (i < 0)
            {
                break;
            }
            Bubble b1 = _grid.Get(new Index(startIndex.row, i));
            if (b1 != null)//当前位置有泡泡--变种
            {
                // Bubbles of these three types are neither frozen nor replaced; the sweep simply
                // continues past them.
                if (b1.type != Bubble.Type.Color38 && b1.type != Bubble.Type.Color53 && b1.type != Bubble.Type.Color51)
                {
                    // An already-ranged Color34 or Color35 fails the `isRanged` test and falls
                    // through to be frozen like an ordinary bubble.
                    if (b1.type == Bubble.Type.Color34 || b1.type == Bubble.Type.Color35)
                    {
                        if (!b1.isRanged)
                        {
                            foundBoom = true;
                            boomIndex = new Index(startIndex.row, i);
                            // `continue` skips freezing this bubble. Only the most recent match is
                            // kept, so with several candidates the leftmost one in the sweep is
                            // triggered.
                            continue;
                        }
                    }
                    EditBubbleColdType(b1);
                }
            }
            else//当前位置无泡泡创建新的泡泡
            {
                // Empty cells within the sweep are filled, so the row gains new cold bubbles.
                CreateNewColdBubble(startIndex.row, i);
            }
        }

        // Triggering after the loop means every other cell in the sweep is frozen or filled before
        // `CheckEffectByIndex` runs.
        if (foundBoom)
        {
            CheckEffectByIndex(boomIndex);
        }
    }

    //从左到右冰爆炸
    private void ColdEruptionRight(Index startIndex)
    {
        // This is the rightward mirror of `ColdEruptionLeft`. It covers up to four cells from the
        // start column to the right, with the same type exclusions and the same deferred
        // Color34/Color35 trigger. The effect slides 120 units right.
        bool foundBoom = false;
        Index boomIndex = new Index(0, 0);
        int len = 0;
        Bubble shooter = _grid.Get(startIndex);
        GameObject effect = Instantiate(LeftToRightPrefab, shooter.gameObject.transform.position, Quaternion.identity) as GameObject;
        iTween.MoveTo(effect, iTween.Hash("x", effect.transform.position.x + 120, "time", 0.2f));
        Destroy(effect, 0.2f);

        _shooter = null;

        // For example, a start at (3,8) on an odd row visits columns 8 and 9, then stops because
        // 10 is past that row's last cell.
        for (int i = startIndex.col; i < startIndex.col + 4; i++)
        {
            // The right limit is the row's last cell: column 10 on even rows, 9 on odd rows.
            // The deferred trigger below still runs.
            if (startIndex.row % 2 == 0 && i > 10)
            {
                break;
            }
            if (startIndex.row % 2 != 0 && i > 9)
            {
                break;
            }
            len++;
            Bubble b1 = _grid.Get(new Index(startIndex.row, i));
            if (b1 != null)//当前位置有泡泡--变种
            {
                if (b1.type != Bubble.Type.Color38 && b1.type != Bubble.Type.Color53 && b1.type != Bubble.Type.Color51)
                {
                    if (b1.type == Bubble.Type.Color34 || b1.type == Bubble.Type.Color35)
                    {
                        if (!b1.isRanged)
                        {
                            // Because the sweep moves right, the last recorded match is the
                            // rightmost candidate.
                            foundBoom = true;
                            boomIndex = new Index(startIndex.row, i);
                            continue;
                        }
                    }
                    EditBubbleColdType(b1);
                }
            }
            else
            {
                CreateNewColdBubble(startIndex.row, i);
            }
        }
        // At most one deferred bubble is triggered, even when the sweep met more than one.
        if (foundBoom)
        {
            CheckEffectByIndex(boomIndex);
        }
    }

    //左下冰加弹药炸弹
    private void ColdEruptionLeftOblique(Index startIndex)
    {
        // Freezes four cells running up and to the left from the start cell. The column offsets
        // change with row parity so the line follows the staggered layout. Unlike the horizontal
        // sweeps, no types are excluded: every occupied cell that is not a pending Color34/Color35
        // is passed to `EditBubbleColdType`. The last pending bubble found, meaning the highest
        // one reached, is triggered after all four cells.
        int row = 0;
        int col = 0;
        int colNum = 0;
        bool foundBoom = false;
        Index boomIndex = new Index(0, 0);
        // Even rows hold 11 columns and odd rows 10. colNum is the width of the rows beside the
        // start row; the start cell of an even row is checked against its own width. Rows above
        // row 0 are outside the grid and are skipped.
        if (startIndex.row % 2 == 0)
        {
            colNum = 10;
        }
        else
        {
            colNum = 11;
        }
        Bubble shooter = _grid.Get(startIndex);
        // The effect spawns at the start bubble, moves 80 units left and 160 up over 0.2 s, and is
        // destroyed at 0.2 s.
        GameObject effect = Instantiate(RightToLeftPrefab2, shooter.gameObject.transform.position, Quaternion.identity) as GameObject;
        iTween.MoveTo(effect, iTween.Hash("x", effect.transform.position.x - 80, "y", effect.transform.position.y + 160, "time", 0.2f));
        Destroy(effect, 0.2f);

        _shooter = null;
        if (startIndex.row % 2 == 0)
        {
            // For an even start row the cells are (r,c), (r-1,c-1), (r-2,c-1) and (r-3,c-2). For
            // example, (6,3) gives (6,3), (5,2), (4,2) and (3,1).
            row = startIndex.row;
            col = startIndex.col;
            if (col < G.cols && col >= 0)//当前位置有泡泡--变种
            {
                Bubble b1 = _grid.Get(new Index(row, col));
                if (b1 != null)
                {
                    if ((b1.type == Bubble.Type.Color34 || b1.type == Bubble.Type.Color35) && !b1.isRanged)
                    {
                        foundBoom = true;
                        boomIndex = new Index(row, col);
                    }
                    else
                    {
                        EditBubbleColdType(b1);
                    }
                }
                else//当前位置无泡泡创建新的泡泡
                {
                    CreateNewColdBubble(row, col);
                }
            }

            // Row r-1 is odd, so its up-left neighbour from an even row sits one column to the
            // left.
            row = startIndex.row - 1;
            col = startIndex.col - 1;
            if (row >= 0 && col < colNum && col >= 0)//当前位置有泡泡-编程
            {
                Bubble b1 = _grid.Get(new Index(row, col));
                if (b1 != null)
                {
                    if ((b1.type == Bubble.Type.Color34 || b1.type == Bubble.Type.Color35) && !b1.isRanged)
                    {
                        foundBoom = true;
                        boomIndex = new Index(row, col);
                    }
                    else
                    {
                        EditBubbleColdType(b1);
                    }
                }
                else
                {
                    CreateNewColdBubble(row, col);
                }
            }

            row = startIndex.row - 2;
            col = startIndex.col - 1;
            if (row >= 0 && col < colNum && col >= 0)//当前位置有泡泡-编程
            {
                Bubble b1 = _grid.Get(new Index(row, col));
                if (b1 != null)
                {
                    if ((b1.type == Bubble.Type.Color34 || b1.type == Bubble.Type.Color35) && !b1.isRanged)
                    {
                        foundBoom = true;
                        boomIndex = new Index(row, col);
                    }
                    else
                    {
                        EditBubbleColdType(b1);
                    }
                }
                else
                {
                    CreateNewColdBubble(row, col);
                }
            }

            row = startIndex.row - 3;
            col = startIndex.col - 2;
            if (row >= 0 && col < colNum && col >= 0)//当前位置有泡泡-编程
            {
                Bubble b1 = _grid.Get(new Index(row, col));
                if (b1 != null)
                {
                    if ((b1.type == Bubble.Type.Color34 || b1.type == Bubble.Type.Color35) && !b1.isRanged)
                    {
                        foundBoom = true;
                        boomIndex = new Index(row, col);
                    }
                    else
                    {
                        EditBubbleColdType(b1);
                    }
                }
                else
                {
                    CreateNewColdBubble(row, col);
                }
            }
        }
        else
        {
            // For an odd start row the cells are (r,c), (r-1,c), (r-2,c-1) and (r-3,c-1). For
            // example, (5,3) gives (5,3), (4,3), (3,2) and (2,2). Here the start cell is checked
            // against colNum 11.
            row = startIndex.row;
            col = startIndex.col;
            if (col < colNum && col >= 0)//当前位置有泡泡--变种
            {
                Bubble b1 = _grid.Get(new Index(row, col));
                if (b1 != null)
                {
                    if ((b1.type == Bubble.Type.Color34 || b1.type == Bubble.Type.Color35) && !b1.isRanged)
                    {
                        foundBoom = true;
                        boomIndex = new Index(row, col);
                    }
                    else
                    {
                        EditBubbleColdType(b1);
                    }
                }
                else//当前位置无泡泡创建新的泡泡
                {
                    CreateNewColdBubble(row, col);
                }
            }

            // From an odd row, the up-left neighbour in the even row above keeps the same column,
            // matching the upper neighbours `GetRange` uses for odd rows.
            row = startIndex.row - 1;
            col = startIndex.col;
            if (row >= 0 && col < colNum && col >= 0)//当前位置有泡泡-编程
            {
                Bubble b1 = _grid.Get(new Index(row, col));
                if (b1 != null)
                {
                    if ((b1.type == Bubble.Type.Color34 || b1.type == Bubble.Type.Color35) && !b1.isRanged)
                    {
                        foundBoom = true;
                        boomIndex = new Index(row, col);
                    }
                    else
                    {
                        EditBubbleColdType(b1);
                    }
                }
                else
                {
                    CreateNewColdBubble(row, col);
                }
            }

            row = startIndex.row - 2;
            col = startIndex.col - 1;
            if (row >= 0 && col < colNum && col >= 0)//当前位置有泡泡-编程
            {
                Bubble b1 = _grid.Get(new Index(row, col));
                if (b1 != null)
                {
                    if ((b1.type == Bubble.Type.Color34 || b1.type == Bubble.Type.Color35) && !b1.isRanged)
                    {
                        foundBoom = true;
                        boomIndex = new Index(row, col);
                    }
                    else
                    {
                        EditBubbleColdType(b1);
                    }
                }
                else
                {
                    CreateNewColdBubble(row, col);
                }
            }

            row = startIndex.row - 3;
            col = startIndex.col - 1;
            if (row >= 0 && col < colNum && col >= 0)//当前位置有泡泡-编程
            {
                Bubble b1 = _grid.Get(new Index(row, col));
                if (b1 != null)
                {
                    if ((b1.type == Bubble.Type.Color34 || b1.type == Bubble.Type.Color35) && !b1.isRanged)
                    {
                        foundBoom = true;
                        boomIndex = new Index(row, col);
                    }
                    else
                    {
                        EditBubbleColdType(b1);
                    }
                }
                else
                {
                    CreateNewColdBubble(row, col);
                }
            }
        }
        // The trigger runs only after all four cells have been frozen or filled. A cell clipped
        // off by the row or column bounds is simply skipped, and the trigger still runs.
        if (foundBoom)
        {
            CheckEffectByIndex(boomIndex);
        }
        _shooter = null;
    }
}
