/*
 * Keeps a lightweight copy of a Gomoku position for evaluation. LoadVirtualChessboard copies
 * stones in, Add, Remove, Move and DoStep change them, and CheckIfWin tests for four in a row
 * through one cell. ScanStrategy marks cells for one side by nearness to stones. ScanShape walks
 * every row, column and diagonal through the LinearScan state machine, counting run shapes per
 * color and collecting critical empty cells, and GetScore turns these into totalScore. Index 0 is
 * always black and 1 white. ScanStrategy must run before GetScore, and ScanShape before
 * CreateCriticalPath.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class VirtualChessBoard:ChessBoard<VirtualGrid>
    {
        public int[] ExScore;
        /// <summary>
        /// Per-color total. ScanShape zeroes it, JudgeContinousType adds each run's score, GetScore
        /// adds the weighted counts and strategy terms, and CheckIfWin adds 10000 on a win.
        /// </summary>
        public int[] totalScore;
        /// <summary>
        /// Run-shape counts per color. ScanShape resets them by casting 0 to 6 to ContinousType, so
        /// these seven keys need to be exactly the values 0 through 6.
        /// </summary>
        public Dictionary<ContinousType, int>[] Shapes;
        /// <summary>
        /// Empty cells beside or inside runs, found by AddCriticalPos during ScanShape; each
        /// position appears at most once per list.
        /// </summary>
        public List<CriticalPos> BlackCriticalPosList;
        public List<CriticalPos> WhiteCriticalPosList;
        /// <summary>
        /// Filled by CreateCriticalPath; the same cell can appear more than once.
        /// </summary>
        public List<Vector2Int> CriticalPathPos;
        /// <summary>
        /// Side (true = black) last passed to ScanStrategy; GetScore applies its strategy bonus and
        /// edge penalty only to this side.
        /// </summary>
        public bool strategyPlayer;

        public VirtualChessBoard(int width, int height) : this(width, height, () => new VirtualGrid())
        {
        }

        public VirtualChessBoard(int width, int height, Func<VirtualGrid> defaultT) : base(width, height, defaultT)
        {
            ExScore = new[] { 0, 0 };
            totalScore = new[] { 0, 0 };
            Shapes = new[]
            {
                new Dictionary<ContinousType, int>()
                {
                    { ContinousType.DiscreteFour, 0 },
                    { ContinousType.Four, 0 },
                    { ContinousType.ActiveThree, 0 },
                    { ContinousType.DormantThree, 0 },
                    { ContinousType.DeadThree, 0 },
                    { ContinousType.ActiveTwo, 0 },
                    { ContinousType.DormantTwo, 0 },
                },
                new Dictionary<ContinousType, int>()
                {
                    { ContinousType.DiscreteFour, 0 },
                    { ContinousType.Four, 0 },
                    { ContinousType.ActiveThree, 0 },
                    { ContinousType.DormantThree, 0 },
                    { ContinousType.DeadThree, 0 },
                    { ContinousType.ActiveTwo, 0 },
                    { ContinousType.DormantTwo, 0 },
                },
            };
            BlackCriticalPosList = new List<CriticalPos>(8);
            WhiteCriticalPosList = new List<CriticalPos>(8);
            CriticalPathPos = new List<Vector2Int>(16);
            // Open-end slots for the run being scanned; Vector2Int.zero marks an unused slot.
            emptyPos = new[] { Vector2Int.zero, Vector2Int.zero };
        }

        /// <summary>
        /// Copies only stone color, cell by cell: no Element means Empty, otherwise isBlack
        /// decides. Strategy fields are left as they were. The source is indexed with this board's
        /// coordinates, so it must be at least this size.
        /// </summary>
        public void LoadVirtualChessboard(GomokuChessboard chessboard)
        {
            Foreach((g, x, y) =>
            {
                if (chessboard[x, y].Element == null)
                {
                    g.type = GridType.Empty;
                }
                else
                {
                    if (chessboard[x, y].Element.isBlack)
                    {
                        g.type = GridType.Black;
                    }
                    else
                    {
                        g.type = GridType.White;
                    }
                }
            });
        }


        /// <summary>
        /// Overwrites the cell with the given color whether or not it held a stone.
        /// </summary>
        public void Add(bool isBlack, Vector2Int pos)
        {
            this[pos].Add(isBlack);
        }

        /// <summary>
        /// Returns the color that was taken off, or Empty when the cell had nothing, so that Move
        /// can carry the color to another cell.
        /// </summary>
        public GridType Remove(Vector2Int pos)
        {
            if (this[pos].type == GridType.Empty)
            {
                return GridType.Empty;
            }

            bool isBlack = this[pos].type == GridType.Black;
            this[pos].type = GridType.Empty;
            return isBlack ? GridType.Black : GridType.White;
        }

        /// <summary>
        /// An empty source does nothing; otherwise the stone keeps its color and overwrites
        /// whatever is at the destination.
        /// </summary>
        public override void Move(Vector2Int from, Vector2Int to)
        {
            if (this[from].type == GridType.Empty)
            {
                return;
            }

            Add(Remove(from) == GridType.Black, to);
        }

        /// <summary>
        /// For a move step isBlack is ignored, because the color comes from step.from; for a
        /// placement step.from is not read.
        /// </summary>
        public void DoStep(bool isBlack, Step step)
        {
            if (step.isMove)
            {
                Move(step.from, step.to);
            }
            else
            {
                Add(isBlack, step.to);
            }
        }

        /// <summary>
        /// Run length that counts as a win in CheckIfWin and that settles a run early in
        /// LinearScan.
        /// </summary>
        private const int winCount = 4;

        /// <summary>
        /// Checks the seven cells from offset -3 to +3 through pos along each of the four lines,
        /// looking for four of the player's stones back to back. Off-board cells are skipped
        /// without resetting the count; they only lie at the window ends. Example: black at x = 3,
        /// 4, 5 and 6 in one row with pos at x = 5 reaches count 4 at offset +1, adds 10000 to
        /// totalScore[0] and returns true. An empty pos returns false.
        /// </summary>
        public bool CheckIfWin(Vector2Int pos)
        {
            if (this[pos].type == GridType.Empty)
            {
                return false;
            }

            GridType player = this[pos].type;
            int playerIndex = player == GridType.Black ? 0 : 1;
            int count = 0;
            for (int i = -winCount + 1; i < winCount; i++)
            {
                if (isWithinRange(pos + new Vector2Int(i, 0)))
                {
                    if (this[pos + new Vector2Int(i, 0)].type == player)
                    {
                        count++;
                        if (count >= winCount)
                        {
                            totalScore[playerIndex] += 10000;
                            return true;
                        }
                    }
                    else
                    {
                        count = 0;
                    }
                }
            }

            count = 0;
            for (int i = -winCount + 1; i < winCount; i++)
            {
                if (isWithinRange(pos + new Vector2Int(0, i)))
                {
                    if (this[pos + new Vector2Int(0, i)].type == player)
                    {
                        count++;
                        if (count >= winCount)
                        {
                            totalScore[playerIndex] += 10000;
                            return true;
                        }
                    }
                    else
                    {
                        count = 0;
                    }
                }
            }

            count = 0;
            for (int i = -winCount + 1; i < winCount; i++)
            {
                if (isWithinRange(pos + new Vector2Int(i, i)))
                {
                    if (this[pos + new Vector2Int(i, i)].type == player)
                    {
                        count++;
                        if (count >= winCount)
                        {
                            totalScore[playerIndex] += 10000;
                            return true;
                        }
                    }
                    else
                    {
                        count = 0;
                    }
                }
            }

            count = 0;
            for (int i = -winCount + 1; i < winCount; i++)
            {
                if (isWithinRange(pos + new Vector2Int(i, -i)))
                {
                    if (this[pos + new Vector2Int(i, -i)].type == player)
                    {
                        count++;
                        if (count >= winCount)
                        {
                            totalScore[playerIndex] += 10000;
                            return true;
                        }
                    }
                    else
                    {
                        count = 0;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// An empty cell picked out by ScanShape, with one flag per direction in the order up,
        /// left, down, right. CreateCriticalPath walks Adjacent(d) for each set flag d, so this
        /// order is read against Adjacent's numbering.
        /// </summary>
        public struct CriticalPos
        {
            public Vector2Int position;
            public bool[] direction;

            public CriticalPos(Vector2Int position, bool up, bool left, bool down, bool right)
            {
                this.position = position;
                direction = new[] { up, left, down, right };
            }
        }

        /// <summary>
        /// Builds CriticalPathPos for side (true = black) from that side's critical cells. From
        /// each still-empty critical cell it steps along each flagged direction over empty cells.
        /// If the walk meets one of the side's own stones within 15 steps, the empty cells passed
        /// are added and then the critical cell itself; meeting an opponent stone or the edge adds
        /// nothing. Example: two empty cells and then an own stone adds those two cells, then the
        /// critical cell.
        /// </summary>
        public void CreateCriticalPath(bool side)
        {
            CriticalPathPos.Clear();
            var list = side ? BlackCriticalPosList : WhiteCriticalPosList;
            if (list.Count <= 0)
            {
                return;
            }

            var player = side ? GridType.Black : GridType.White;
            for (int i = 0; i < list.Count; i++)
            {
                // A zero position ends the walk, matching the zero sentinel used during the scan.
                if (list[i].position == Vector2Int.zero)
                {
                    break;
                }

                // A critical cell that has been filled since the scan is skipped.
                if (this[list[i].position].type != GridType.Empty)
                {
                    continue;
                }

                bool added = false;
                for (int d = 0; d < 4; d++)
                {
                    if (list[i].direction[d])
                    {
                        int length = 0;
                        var checkPos = list[i].position;
                        for (int l = 0; l < 15; l++)
                        {
                            checkPos = checkPos.Adjacent(d);
                            if (isWithinRange(checkPos) == false)
                            {
                                break;
                            }

                            if (this[checkPos].type == GridType.Empty)
                            {
                                length++;
                            }
                            else if (this[checkPos].type == player)
                            {
                                added = true;
                                checkPos = list[i].position;
                                for (int x = 0; x < length; x++)
                                {
                                    checkPos = checkPos.Adjacent(d);
                                    CriticalPathPos.Add(checkPos);
                                }

                                break;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }

                if (added)
                {
                    CriticalPathPos.Add(list[i].position);
                }
            }
        }
        
        /// <summary>
        /// Stores the side for GetScore and marks every cell in three passes. Afterwards, stones
        /// and empty cells touching an own stone (diagonals included) are Unreach. Other empty
        /// cells within the 5x5 square of an own stone, or touching an opponent stone, are CanAdd,
        /// and the rest are OutOfRange. The third pass then turns some Unreach cells into CanMove.
        /// </summary>
        public void ScanStrategy(bool isBlack)
        {
            strategyPlayer = isBlack;
            // Pass 1 sets every cell to OutOfRange and resets its reachable slots with SetNegaOne.
            Foreach(g =>
            {
                g.strategyType = StrategyType.OutOfRange;
                for (int i = 0; i < 4; i++)
                {
                    g.reachablePosition[i].SetNegaOne();
                }
            });

            // Pass 2 makes every stone's own cell Unreach. Unreach overwrites any mark while
            // CanAdd only replaces OutOfRange, so the result does not depend on the order in which
            // stones are visited.
            Foreach((g) =>
            {
                if (g.type == GridType.Empty)
                {
                    return;
                }

                g.strategyType = StrategyType.Unreach;
                if (isBlack ? g.type == GridType.Black : g.type == GridType.White)
                {
                    // Own stone: its 5x5 square gets CanAdd first, then its 3x3 square is forced
                    // to Unreach, leaving a CanAdd ring two cells out.
                    for (int i = -2; i <= 2; i++)
                    {
                        for (int j = -2; j <= 2; j++)
                        {
                            Vector2Int target = g.Position + new Vector2Int(i, j);
                            if (isWithinRange(target))
                            {
                                this[target].OverrideStrategy(StrategyType.CanAdd);
                            }
                        }
                    }

                    for (int i = -1; i <= 1; i++)
                    {
                        for (int j = -1; j <= 1; j++)
                        {
                            Vector2Int target = g.Position + new Vector2Int(i, j);
                            if (isWithinRange(target))
                            {
                                this[target].OverrideStrategy(StrategyType.Unreach);
                            }
                        }
                    }
                }
                else
                {
                    // Opponent stone: only the 3x3 square around it gets CanAdd, and only where
                    // nothing was set yet.
                    for (int i = -1; i <= 1; i++)
                    {
                        for (int j = -1; j <= 1; j++)
                        {
                            Vector2Int target = g.Position + new Vector2Int(i, j);
                            if (isWithinRange(target))
                            {
                                this[target].OverrideStrategy(StrategyType.CanAdd);
                            }
                        }
                    }
                }
            });
            // Pass 3: from each own stone, walk each Adjacent direction over empty cells until the
            // edge or the first stone. An Unreach or CanMove cell on the way becomes CanMove and
            // records the stone in its reachable slots; CanAdd and OutOfRange cells are passed
            // over unchanged.
            Foreach(g =>
            {
                if (g.type == GridType.Empty)
                {
                    return;
                }

                if (isBlack ? g.type == GridType.Black : g.type == GridType.White)
                {
                    for (int d = 0; d < 4; d++)
                    {
                        Vector2Int checkPos = g.Position;
                        for (int i = 0; i < 15; i++)
                        {
                            checkPos = checkPos.Adjacent(d);
                            if (!isWithinRange(checkPos) || !this[checkPos].IsEmpty)
                            {
                                break;
                            }

                            this[checkPos].OverrideStrategy(g.Position);
                        }
                    }
                }
            });

            // When (7,7) is still OutOfRange it becomes CanAdd; on an empty board that is the only
            // CanAdd cell.
            if (this[7, 7].strategyType == StrategyType.OutOfRange)
            {
                this[7, 7].OverrideStrategy(StrategyType.CanAdd);
            }
        }

        /// <summary>
        /// ScanShape has to come first, because it zeroes totalScore and rebuilds the counts that
        /// GetScore reads.
        /// </summary>
        public void ScanSocre()
        {
            ScanShape();
            GetScore();
        }

        /// <summary>
        /// Resets the counts, totalScore and both critical lists, then feeds each line cell by cell
        /// into LinearScan. Each line starts with ResetScan and ends with JudgeContinousType, so a
        /// run touching the edge is still counted. Callers pass currentPos itself, because
        /// LinearScan stores currentPos as the previous cell.
        /// </summary>
        public void ScanShape()
        {
            //清空棋型统计
            for (int index = 0; index < 7; index++)
            {
                Shapes[0][(ContinousType)index] = 0;
                Shapes[1][(ContinousType)index] = 0;
            }
            totalScore[0] = totalScore[1] = 0;
            
            //扫描横向
            BlackCriticalPosList.Clear();
            WhiteCriticalPosList.Clear();
            continousLineType = LineType.Horizontal;
            for (int y = 0; y < Height; y++)
            {
                ResetScan();
                currentPos = new Vector2Int(0, y);
                for (int x = 0; x < Width; x++)
                {
                    LinearScan(currentPos.x, currentPos.y);
                    currentPos += new Vector2Int(1, 0);
                }

                JudgeContinousType();
            }

            //扫描纵向
            continousLineType = LineType.Vertical;
            for (int x = 0; x < Width; x++)
            {
                ResetScan();
                currentPos = new Vector2Int(x, 0);
                for (int y = 0; y < Height; y++)
                {
                    LinearScan(currentPos.x, currentPos.y);
                    currentPos += new Vector2Int(0, 1);
                }

                JudgeContinousType();
            }

            //扫描倾斜线
            continousLineType = LineType.Diagonal;
            //左上到右下(上3)
            for (int y = 3; y < Width; y++)
            {
                // The diagonal passes bound both axes with Width, so they treat the board as
                // square, and they skip lines shorter than four cells. This pass walks lines of
                // constant x + y starting on row 0 and stepping (-1, +1). For y = 3 it visits
                // (3,0), (2,1), (1,2) and finally (0,3).
                ResetScan();
                currentPos = new Vector2Int(y, 0);
                for (int x = 0; x < y; x++)
                {
                    LinearScan(currentPos.x, currentPos.y);
                    currentPos += new Vector2Int(-1, 1);
                }

                // The loop moves past the last cell without scanning it, so this call covers the
                // line's end cell; the other diagonal passes do the same.
                LinearScan(currentPos.x, currentPos.y);
                JudgeContinousType();
            }

            //左上到右下(下11)
            for (int x = 1; x < Width - 3; x++)
            {
                // Lines of constant x + y from the right column at row x down to (x, Width - 1).
                // Starting at 1 leaves the longest line to the previous pass, and stopping at
                // Width - 4 keeps at least four cells.
                ResetScan();
                currentPos = new Vector2Int(Width - 1, x);
                for (int y = 0; y < Width - x - 1; y++)
                {
                    LinearScan(currentPos.x, currentPos.y);
                    currentPos += new Vector2Int(-1, 1);
                }

                LinearScan(currentPos.x, currentPos.y);
                JudgeContinousType();
            }

            //右上到左下(上3)
            for (int x = 0; x < Width - 3; x++)
            {
                // Lines of constant x - y starting on row 0 at column x and stepping (+1, +1) to
                // the right column.
                ResetScan();
                currentPos = new Vector2Int(x, 0); //左上
                for (int y = 0; y < Width - x - 1; y++)
                {
                    LinearScan(currentPos.x, currentPos.y);
                    currentPos += new Vector2Int(1, 1);
                }

                LinearScan(currentPos.x, currentPos.y);
                JudgeContinousType();
            }

            //右上到左下(下11)
            for (int x = 1; x < Width - 3; x++)
            {
                // Lines of constant y - x starting on column 0 at row x; starting at 1 avoids
                // scanning the main diagonal twice.
                ResetScan();
                currentPos = new Vector2Int(0, x); //左上
                for (int y = 0; y < Width - x - 1; y++)
                {
                    LinearScan(currentPos.x, currentPos.y);
                    currentPos += new Vector2Int(1, 1);
                }

                LinearScan(currentPos.x, currentPos.y);
                JudgeContinousType();
            }
        }

        /// <summary>
        /// Adds the weighted shape counts on top of the per-run scores that JudgeContinousType
        /// already added. Example: one black active three gives 500 during the scan and another 500
        /// here, so 1000 before the strategy terms.
        /// </summary>
        public void GetScore()
        {
            foreach (var kvp in Shapes[0])
            {
                switch (kvp.Key)
                {
                    case ContinousType.DiscreteFour:
                        totalScore[0] += 200 * kvp.Value;
                        break;
                    case ContinousType.Four:
                        totalScore[0] += 10000 * kvp.Value;
                        break;
                    case ContinousType.ActiveThree:
                        totalScore[0] += 500 * kvp.Value;
                        break;
                    case ContinousType.DormantThree:
                        totalScore[0] += 200 * kvp.Value;
                        break;
                    case ContinousType.DeadThree:
                        totalScore[0] += 10 * kvp.Value;
                        break;
                    case ContinousType.ActiveTwo:
                        totalScore[0] += 30 * kvp.Value;
                        break;
                    case ContinousType.DormantTwo:
                        totalScore[0] += 5 * kvp.Value;
                        break;
                }
            }

            foreach (var kvp in Shapes[1])
            {
                switch (kvp.Key)
                {
                    case ContinousType.DiscreteFour:
                        totalScore[1] += 200 * kvp.Value;
                        break;
                    case ContinousType.Four:
                        totalScore[1] += 10000 * kvp.Value;
                        break;
                    case ContinousType.ActiveThree:
                        totalScore[1] += 500 * kvp.Value;
                        break;
                    case ContinousType.DormantThree:
                        totalScore[1] += 200 * kvp.Value;
                        break;
                    case ContinousType.DeadThree:
                        totalScore[1] += 10 * kvp.Value;
                        break;
                    case ContinousType.ActiveTwo:
                        totalScore[1] += 30 * kvp.Value;
                        break;
                    case ContinousType.DormantTwo:
                        totalScore[1] += 5 * kvp.Value;
                        break;
                }
            }

            // Only the strategy side gains 3 per CanMove cell and loses 1 per Unreach cell; stone
            // cells are Unreach after ScanStrategy. It also loses 10 per step that each of its
            // stones lies below 3 or above 11 on each axis. Example: a stone at (0, 13) costs (3 -
            // 0) * 10 + (13 - 11) * 10 = 50.
            int playerIndex = strategyPlayer ? 0 : 1;
            GridType player = strategyPlayer ? GridType.Black : GridType.White;

            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    if (this[x, y].strategyType == StrategyType.CanMove)
                    {
                        totalScore[playerIndex] += 3;
                    }
                    else if (this[x, y].strategyType == StrategyType.Unreach)
                    {
                        totalScore[playerIndex] -= 1;
                    }

                    if (this[x, y].type == player)
                    {
                        if (x < 3)
                        {
                            totalScore[playerIndex] -= (3 - x) * 10;
                        }
                        else if (x > 11)
                        {
                            totalScore[playerIndex] -= (x - 11) * 10;
                        }

                        if (y < 3)
                        {
                            totalScore[playerIndex] -= (3 - y) * 10;
                        }
                        else if (y > 11)
                        {
                            totalScore[playerIndex] -= (y - 11) * 10;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses which direction flags AddCriticalPos gives a critical cell.
        /// </summary>
        private enum LineType
        {
            Horizontal, //水平
            Vertical, //垂直
            Diagonal, //斜线
        }

        /// <summary>
        /// Scan cursor shared by LinearScan, JudgeContinousType and AddCriticalPos for the line
        /// being walked. continousCount counts the run's stones across gaps. continousType is Block
        /// at line start, Empty between runs, and otherwise the run's color. emptyCount counts the
        /// open ends held in emptyPos, disconnetCount counts gaps (the first is at disconnetPos),
        /// and lastPos is the previous cell.
        /// </summary>
        int continousCount;
        GridType continousType;
        int emptyCount;
        int disconnetCount;
        public Vector2Int disconnetPos;
        public Vector2Int[] emptyPos;
        LineType continousLineType;
        Vector2Int lastPos;
        Vector2Int currentPos;

        /// <summary>
        /// Advances the run state machine by one cell. From Block or Empty a stone starts a run,
        /// with an open end recorded only when the previous cell was empty. Inside a run, two empty
        /// cells in a row settle it, and an empty cell after a stone becomes an open end. Example:
        /// black at x = 3 to 5 with empty cells at 2 and 6 settles an ActiveThree at x = 6, with
        /// critical cells (2, y) and (6, y).
        /// </summary>
        private void LinearScan(int x, int y)
        {
            if (!isWithinRange(new Vector2Int(x, y)))
            {
                Debug.LogError("超出边界！" + x + y);
            }

            if (continousType == GridType.Block)
            {
                if (this[x, y].type == GridType.Empty)
                {
                    lastPos = new Vector2Int(x, y);
                    continousType = GridType.Empty;
                    return;
                }
                else
                {
                    continousType = this[x, y].type;
                    continousCount = 1;
                    emptyCount = 0;
                    disconnetCount = 0;
                }
            }
            else if (continousType == GridType.Empty)
            {
                if (this[x, y].type != GridType.Empty)
                {
                    continousType = this[x, y].type;
                    continousCount = 1;
                    emptyCount = 1;
                    emptyPos[0] = lastPos;
                    disconnetCount = 0;
                }
            }
            else
            {
                if (this[x, y].type == GridType.Empty)
                {
                    //如果上一个格子是空
                    if (this[lastPos].type == GridType.Empty)
                    {
                        //结算之前的连续
                        JudgeContinousType();
                        continousType = GridType.Empty;
                        lastPos = currentPos;
                        return;
                    }
                    else
                    {
                        // The empty cell after a stone is a provisional open end; if a same-color
                        // stone follows, the next branch turns it into a gap instead.
                        emptyPos[emptyCount] = new Vector2Int(x, y);
                        emptyCount++;
                        // Three or more stones with both ends open settle as soon as the second
                        // end is seen; shorter runs keep scanning so that a later stone can bridge
                        // the gap.
                        if (emptyCount >= 2 && continousCount >= 3)
                        {
                            JudgeContinousType();
                            continousType = GridType.Empty;
                        }
                    }
                }
                else if (this[x, y].type == continousType)
                {
                    continousCount++;
                    // A stone right after an empty square turns that empty square into a gap
                    // inside the run. A second gap settles the run, with its first gap, without
                    // the newest stone, which starts a new run after that second gap.
                    if (this[lastPos].type == GridType.Empty)
                    {
                        emptyCount--;
                        if (disconnetCount == 0)
                            disconnetPos = emptyPos[emptyCount];
                        disconnetCount++;
                        emptyPos[emptyCount] = Vector2Int.zero;
                        if (disconnetCount >= 2)
                        {
                            continousCount--;
                            JudgeContinousType();
                            continousType = this[x, y].type;
                            continousCount = 1;
                            emptyCount = 1;
                            emptyPos[0] = lastPos;
                            disconnetCount = 0;
                        }
                    }

                    // Reaching winCount stones settles the run at once and returns to the Empty
                    // state, so any further stones in the line begin a new run.
                    if (continousCount >= winCount)
                    {
                        JudgeContinousType();
                        continousType = GridType.Empty;
                    }
                }
                else
                {
                    // An opponent stone settles the old run, and the new run starts with no open
                    // end behind it.
                    JudgeContinousType();
                    continousType = this[x, y].type;
                    continousCount = 1;
                    emptyCount = 0;
                    disconnetCount = 0;
                }
            }

            lastPos = currentPos;
        }

        /// <summary>
        /// Puts the cursor in the line-start Block state. emptyPos and disconnetPos are left to
        /// JudgeContinousType, which clears them after each settled run.
        /// </summary>
        private void ResetScan()
        {
            lastPos = Vector2Int.zero;
            continousCount = 0;
            continousType = GridType.Block;
            emptyCount = 0;
            disconnetCount = 0;
        }

        /// <summary>
        /// Classifies the finished run, counts it in Shapes, records its critical cells, adds its
        /// score and clears the open-end and gap slots; in Empty or Block nothing changes. Four or
        /// more: a gap gives DiscreteFour (300), otherwise Four (10000). Three: a gap gives
        /// DormantThree (200), two open ends ActiveThree (500), one open end DormantThree (200),
        /// none DeadThree (10). Two: both ends open and no gap gives ActiveTwo (30); a gap or one
        /// open end gives DormantTwo (5). Shorter runs score 0.
        /// </summary>
        private int JudgeContinousType()
        {
            if (continousType == GridType.Empty || continousType == GridType.Block)
            {
                return 0;
            }

            int score = 0;
            int index = continousType == GridType.Black ? 0 : 1;
            if (continousCount >= 4)
            {
                if (disconnetCount > 0)
                {
                    score = 300;
                    Shapes[index][ContinousType.DiscreteFour]++;
                    // AddCriticalPos index 0 is a gap, 1 the open end before the run in scan
                    // order, and 2 the open end after it.
                    AddCriticalPos(0, disconnetPos);
                }
                else
                {
                    score = 10000;
                    Shapes[index][ContinousType.Four]++;
                }
            }
            else if (continousCount >= 3)
            {
                if (disconnetCount > 0)
                {
                    score = 200;
                    Shapes[index][ContinousType.DormantThree]++;
                    AddCriticalPos(0, disconnetPos);
                }
                else if (emptyCount >= 2)
                {
                    score = 500;
                    Shapes[index][ContinousType.ActiveThree]++;
                    AddCriticalPos(1, emptyPos[0]);
                    AddCriticalPos(2, emptyPos[1]);
                }
                else if (emptyCount >= 1)
                {
                    score = 200;
                    Shapes[index][ContinousType.DormantThree]++;
                    // With one open end, an empty previous cell means the run was settled after
                    // its trailing end, so that end lies after the run (index 2); otherwise it
                    // lies before (index 1).
                    if (this[lastPos].type == GridType.Empty)
                    {
                        AddCriticalPos(2, emptyPos[0]);
                    }
                    else
                    {
                        AddCriticalPos(1, emptyPos[0]);
                    }
                }
                else
                {
                    score = 10;
                    Shapes[index][ContinousType.DeadThree]++;
                }
            }
            else if (continousCount >= 2)
            {
                if (disconnetCount == 0 && emptyCount >= 2)
                {
                    score = 30;
                    Shapes[index][ContinousType.ActiveTwo]++;
                }
                else if (disconnetCount == 1 || emptyCount >= 1)
                {
                    score = 5;
                    Shapes[index][ContinousType.DormantTwo]++;
                }
            }

            //这里进行分数的统一结算
            emptyPos[0] = Vector2Int.zero;
            emptyPos[1] = Vector2Int.zero;
            disconnetPos = Vector2Int.zero;
            totalScore[index] += score;
            return score;
        }

        /// <summary>
        /// Files pos in the list for the current run's color, with flags chosen by line type and
        /// index. Diagonal keeps all four flags. Horizontal keeps only up and down for a gap, drops
        /// right for index 1 and drops left for index 2. Vertical keeps only left and right for a
        /// gap, drops up for index 1 and drops down for index 2. A position already listed is
        /// overwritten with the newest flags rather than combined, and Vector2Int.zero is ignored.
        /// </summary>
        private void AddCriticalPos(int index, Vector2Int pos)
        {
            if (pos == Vector2Int.zero)
            {
                return;
            }

            var posList = continousType == GridType.Black ? BlackCriticalPosList : WhiteCriticalPosList;
            int hasIndex = posList.FindIndex(c => c.position == pos);
            if (hasIndex >= 0)
            {
                if (continousLineType == LineType.Diagonal)
                {
                    posList[hasIndex] = new CriticalPos(pos, true, true, true, true);
                }
                else if (continousLineType == LineType.Horizontal)
                {
                    if (index == 0)
                    {
                        posList[hasIndex] = new CriticalPos(pos, true, false, true, false);
                    }
                    else if (index == 1)
                    {
                        posList[hasIndex] = new CriticalPos(pos, true, true, true, false);
                    }
                    else if (index == 2)
                    {
                        posList[hasIndex] = new CriticalPos(pos, true, false, true, true);
                    }
                }
                else
                {
                    if (index == 0)
                    {
                        posList[hasIndex] = new CriticalPos(pos, false, true, false, true);
                    }
                    else if (index == 1)
                    {
                        posList[hasIndex] = new CriticalPos(pos, false, true, true, true);
                    }
                    else if (index == 2)
                    {
                        posList[hasIndex] = new CriticalPos(pos, true, true, false, true);
                    }
                }
            }
            else
            {
                if (continousLineType == LineType.Diagonal)
                {
                    posList.Add(new CriticalPos(pos, true, true, true, true));
                }
                else if (continousLineType == LineType.Horizontal)
                {
                    if (index == 0)
                    {
                        posList.Add(new CriticalPos(pos, true, false, true, false));
                    }
                    else if (index == 1)
                    {
                        posList.Add(new CriticalPos(pos, true, true, true, false));
                    }
                    else if (index == 2)
                    {
                        posList.Add(new CriticalPos(pos, true, false, true, true));
                    }
                }
                else
                {
                    if (index == 0)
                    {
                        posList.Add(new CriticalPos(pos, false, true, false, true));
                    }
                    else if (index == 1)
                    {
                        posList.Add(new CriticalPos(pos, false, true, true, true));
                    }
                    else if (index == 2)
                    {
                        posList.Add(new CriticalPos(pos, true, true, false, true));
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when any cell along the four Adjacent directions from pos, up to 15 steps
        /// or the edge, holds a stone of side (true = black). The walk does not stop at empty cells
        /// or other stones.
        /// </summary>
        public bool HasReachablePos(Vector2Int pos, bool side)
        {
            for (int i = 0; i < 4; i++)
            {
                var initialPos = pos;
                for (int j = 0; j < 15; j++)
                {
                    initialPos = initialPos.Adjacent(i);
                    if (!isWithinRange(initialPos))
                    {
                        break;
                    }

                    if (this[initialPos].type == (side ? GridType.Black : GridType.White))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the key from a reset Zobrist by adding every stone with its color and position,
        /// then returns zobrist.boardID; empty cells add nothing.
        /// </summary>
        public long GetBoardID(Zobrist zobrist)
        {
            zobrist.Reset();
            Foreach(g =>
            {
                if (g.type == GridType.Black)
                {
                    zobrist.Add(true, g.Position);
                }
                else if (g.type == GridType.White)
                {
                    zobrist.Add(false, g.Position);
                }
            });

            return zobrist.boardID;
        }
    }
}
