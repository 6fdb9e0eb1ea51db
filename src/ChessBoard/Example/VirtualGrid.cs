/*
 * Holds one cell of VirtualChessBoard: its stone color, plus the strategy mark and reachable-stone
 * slots that ScanStrategy writes through the two OverrideStrategy overloads.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class VirtualGrid : ILocatable2D
    {
        public GridType type;
        public Vector2Int Position { get; set; }

        public int adjacentPieceCount;
        public int[] movableCount = new int[4];
        public int TotalMovableCount => movableCount[0] + movableCount[1] + movableCount[2] + movableCount[3];
        public Vector2Int[] reachablePosition = new Vector2Int[4];
        public bool hasSearched;
        public StrategyType strategyType;

        /// <summary>
        /// Precedence: Unreach overwrites any mark, CanAdd only replaces OutOfRange, CanMove only
        /// replaces Unreach, and any other value changes nothing.
        /// </summary>
        public void OverrideStrategy(StrategyType type)
        {
            if (type == StrategyType.Unreach)
            {
                strategyType = type;
            }
            else if (type == StrategyType.CanAdd)
            {
                if (strategyType == StrategyType.OutOfRange)
                {
                    strategyType = type;
                }
            }
            else if (type == StrategyType.CanMove)
            {
                if (strategyType == StrategyType.Unreach)
                {
                    strategyType = type;
                }
            }
        }

        /// <summary>
        /// Only a cell already Unreach or CanMove becomes CanMove and stores the stone that reaches
        /// it, so OutOfRange and CanAdd cells stay as they are.
        /// </summary>
        public void OverrideStrategy(Vector2Int canMovePos)
        {
            if (strategyType == StrategyType.Unreach || strategyType == StrategyType.CanMove)
            {
                strategyType = StrategyType.CanMove;
                AddReachablePos(canMovePos);
            }
        }

        /// <summary>
        /// Stores the piece in the first empty (-1,-1) slot. Once all four are used, further
        /// pieces are dropped.
        /// </summary>
        public void AddReachablePos(Vector2Int canMovePos)
        {
            for (int i = 0; i < 4; i++)
            {
                if (reachablePosition[i].IsNegaOne())
                {
                    reachablePosition[i] = canMovePos;
                    return;
                }
            }
        }

        public bool IsEmpty => type == GridType.Empty;

        /// <summary>
        /// Sets the color even when the cell already holds a stone.
        /// </summary>
        public void Add(bool isBlack)
        {
            type = isBlack ? GridType.Black : GridType.White;
        }
    }
}
