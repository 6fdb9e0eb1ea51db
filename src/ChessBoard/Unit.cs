/*
 * Makes a board piece whose Position setter raises events, treating (-1,-1) as a removal signal
 * instead of a position.
 */
using System;
using UnityEngine;

namespace ElbeMex.ChessBoard
{
    /// <summary>
    /// 棋盘单位,具有移动和位置信息
    /// </summary>
    public class Unit : ILocatable2D
    {
        protected Vector2Int position;

        public event Action<Vector2Int> onPositionChanged;
        public event Action onRemoved;

        public Vector2Int Position
        {
            get => position;
            set
            {
                if (value.x == -1 && value.y == -1)
                {
                    // The stored position is kept, so Position still reads the last cell after
                    // removal.
                    onRemoved?.Invoke();
                    return;
                }

                // Listeners run before the field changes, so they can still read the old Position.
                onPositionChanged?.Invoke(value);

                position = value;
            }
        }
    }
}
