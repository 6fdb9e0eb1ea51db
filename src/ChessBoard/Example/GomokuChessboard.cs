/*
 * Holds a board of GoPiece stones, sized by the caller, along with the rules the controller checks
 * before changing it. A stone may be placed only on an empty, in-range cell with no same-coloured
 * stone among its eight neighbours. A stone moves along a straight, unobstructed line, and a win
 * is a run of winCount same-coloured stones through the last-played cell. GetGridState is the
 * shared primitive: it turns off-board cells into Empty, so the scans below can step past the
 * edge.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace ElbeMex.ChessBoard.Example
{
    public class GomokuChessboard : GridChessBoard<GoPiece>
    {
        /// <summary>
        /// Length of a winning run; with the default of 4, four in a row wins. It also sizes the
        /// array that GetWinPosition returns.
        /// </summary>
        public int winCount = 4;
        public GomokuChessboard(int width, int height, Func<IGrid<GoPiece>> defaultT) : base(width, height, defaultT)
        {
        }

        /// <summary>
        /// Checks the four lines through pos in the order horizontal, vertical, diagonal,
        /// anti-diagonal. It returns the cells of the first run of winCount stones matching the
        /// colour at pos, or null if there is none.
        /// </summary>
        public Vector2Int[] GetWinPosition(Vector2Int pos)
        {
            Vector2Int[] winPositions = new Vector2Int[winCount];
            // pos must hold a stone, because Element is read here without a null check.
            GridState current = (this[pos].Element.isBlack ? GridState.Black : GridState.White);

            int count = 0;

            // The window spans winCount-1 cells on each side of pos, so any run of winCount inside
            // it covers pos. With winCount 4 the offsets are -3 to 3; stones at offsets -1, 0, 1
            // and 2 make count reach 4 at i = 2.
            for (int i = -winCount + 1; i < winCount; i++)
            {
                if (GetGridState(pos + new Vector2Int(i, 0)) == current)
                {
                    count++;
                    if (count >= winCount)
                    {
                        for (int j = 0; j < count; j++)
                        {
                            // Fills the array backwards from the cell that completed the run; for
                            // that example the offsets are 2, 1, 0, -1. The check fires at exactly
                            // winCount, so the loop writes winCount entries and fits the array.
                            winPositions[j] = pos + new Vector2Int(i - j, 0);
                        }
                        return winPositions;
                    }
                }
                else
                {
                    count = 0;
                }
            }
            // Reset so that a run counted along the previous line does not carry into this one.
            count = 0;
            for (int i = -winCount + 1; i < winCount; i++)
            {
                if (GetGridState(pos + new Vector2Int(0, i)) == current)
                {
                    count++;
                    if (count >= winCount)
                    {
                        for (int j = 0; j < count; j++)
                        {
                            winPositions[j] = pos + new Vector2Int(0, i - j);
                        }
                        return winPositions;
                    }
                }
                else
                {
                    count = 0;
                }
            }
            count = 0;
            for (int i = -winCount + 1; i < winCount; i++)
            {
                if (GetGridState(pos + new Vector2Int(i, i)) == current)
                {
                    count++;
                    if (count >= winCount)
                    {
                        for (int j = 0; j < count; j++)
                        {
                            winPositions[j] = pos + new Vector2Int(i - j, i - j);
                        }
                        return winPositions;
                    }
                }
                else
                {
                    count = 0;
                }
            }
            count = 0;
            for (int i = -winCount + 1; i < winCount; i++)
            {
                if (GetGridState(pos + new Vector2Int(i, -i)) == current)
                {
                    count++;
                    if (count >= winCount)
                    {
                        for (int j = 0; j < count; j++)
                        {
                            // On the anti-diagonal the x and y offsets have opposite signs, so
                            // each written cell is pos + (k, -k) with k = i - j.
                            winPositions[j] = pos + new Vector2Int(i - j, j - i);
                        }
                        return winPositions;
                    }
                }
                else
                {
                    count = 0;
                }
            }

            return null;
        }

        /// <summary>
        /// Cells off the board read as Empty, so callers can probe past the edges without their own
        /// range checks.
        /// </summary>
        public GridState GetGridState(Vector2Int pos)
        {
            if (isWithinRange(pos) == false || this[pos].Element == null)
            {
                return GridState.Empty;
            }
            else
            {
                if (this[pos].Element.isBlack)
                    return GridState.Black;
                else
                    return GridState.White;
            }
        }

        /// <summary>
        /// Placement rule for a side. Example: a black stone at (5,5) makes every cell from (4,4)
        /// to (6,6) unavailable to black but leaves them open to white.
        /// </summary>
        public bool CanAdd(bool isBlack,Vector2Int pos)
        {
            if((isWithinRange(pos) == false || GetGridState(pos) != GridState.Empty))
                return false;
            Vector2Int temp;
            //周围8格中不能有同色的
            for (int i = 0; i < 8; i++)
            {
                temp = pos.Adjacent(i);
                if (isWithinRange(temp))
                {
                    if (isBlack && GetGridState(temp) == GridState.Black )
                    {
                        return false;
                    }
                    if (!isBlack && GetGridState(temp) == GridState.White)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        //移动位置移动方法判定：两点之间有直线路径,经过的所有点都无棋子
        public bool CanMove(Vector2Int from,Vector2Int to)
        {
            //是否在直线上
            if (from.IsOnLine(to) == false)
                return false;
            //路径位置是否都无点
            foreach(Vector2Int pos in from.GetPath(to))
            {
                // Every cell that GetPath yields between the two points must be empty; a single
                // occupied cell rejects the move.
                if (GetGridState(pos) != GridState.Empty)
                    return false;
            }
            return true;
        }

        //棋子移动后的可移动位置
        public Vector2Int[] GetCanMovePos(Vector2Int pos)
        {
            // Casts four rays from pos, in the order up, left, down, right, adding empty cells
            // until the first stone or the board edge. Diagonals are not included, and a piece
            // walled in on all four sides gets an empty array.
            List<Vector2Int> canMovePos = new List<Vector2Int>();
            Vector2Int temp = pos;
            while (true)
            {
                temp = temp.Up();
                if (isWithinRange(temp) == false || GetGridState(temp) != GridState.Empty)
                    break;
                else
                    canMovePos.Add(temp);
            }
            temp = pos;
            while (true)
            {
                temp = temp.Left();
                if (isWithinRange(temp) == false || GetGridState(temp) != GridState.Empty)
                    break;
                else
                    canMovePos.Add(temp);
            }
            temp = pos;
            while (true)
            {
                temp = temp.Down();
                if (isWithinRange(temp) == false || GetGridState(temp) != GridState.Empty)
                    break;
                else
                    canMovePos.Add(temp);
            }
            temp = pos;
            while (true)
            {
                temp = temp.Right();
                if (isWithinRange(temp) == false || GetGridState(temp) != GridState.Empty)
                    break;
                else
                    canMovePos.Add(temp);
            }
            return canMovePos.ToArray();
        }
    }
}
