/*
 * Builds a board whose cells are IGrid containers created once by the factory; elements move into
 * and out of those cells through Input and Output, while the cells themselves stay in place. These
 * methods raise the Element events instead of the Grid events, and they neither save to the undo
 * stack nor change Position.
 */
using System;
using System.Linq;
using UnityEngine;

namespace ElbeMex.ChessBoard
{
    public class GridChessBoard<T> : ChessBoard<IGrid<T>>
    {

        public event Action<Vector2Int, Vector2Int> ElementHasMoved;
        public event Action<T, Vector2Int> ElementHasRemoved;
        public event Action<T, Vector2Int> ElementHasAdded;

        public GridChessBoard(int width, int height, Func<IGrid<T>> defaultT) : base(width, height, defaultT)
        {
        }

        public GridChessBoard(int width, int height, Func<int, int, IGrid<T>> defaultT) : base(width, height, defaultT)
        {
        }

        /// <summary>
        /// 添加棋子到坐标
        /// </summary>
        /// <param name="t"></param>
        /// <param name="to"></param>
        public virtual void Add(T t, Vector2Int to)
        {
            // Input replaces whatever element the cell held; the replaced element is not saved.
            this[to].Input(t);
            ElementHasAdded?.Invoke(t, to);
        }

        /// <summary>
        /// 移除存在的指定坐标棋子
        /// </summary>
        public T Remove(Vector2Int from)
        {
            T original = this[from].Output();
            ElementHasRemoved?.Invoke(original, from);
            return original;
        }

        /// <summary>
        /// 移动棋子到新的坐标
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public override void Move(Vector2Int from, Vector2Int to)
        {
            // Output empties the source before Input fills the target, so when from equals to the
            // element ends up back in place. Unlike the base Move, this skips range checks and
            // does not raise GridHasMoved or GridHasChanged.
            this[to].Input(this[from].Output());
            ElementHasMoved?.Invoke(from, to);
        }

        /// <summary>
        /// 清空所有元素
        /// </summary>
        public virtual void ClearElements()
        {
            // Empties every cell but keeps the cells, and raises no events.
            Foreach(t => t.Output());
        }
    }
}
