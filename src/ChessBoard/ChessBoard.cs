/*
 * Stores locatable pieces in a two-dimensional board built on Array2D and keeps each piece's
 * Position in step with the cell that holds it. Add, Remove and Move change cells and raise the
 * matching event. Each of those three events also raises GridHasChanged, through handlers that
 * every constructor wires up in InitEvent. A piece that is overwritten or removed is pushed onto a
 * stack so it can be fetched back later. GetArea, GetPath and IsConnected run recursive
 * depth-first searches over neighbouring cells whose pieces pass a predicate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace ElbeMex.ChessBoard
{
    public class ChessBoard<T> : Array2D<T> where T : ILocatable2D
    {
        public event Action GridHasChanged;
        public event Action<Vector2Int, Vector2Int> GridHasMoved;
        public event Action<T, Vector2Int> GridHasRemoved;
        public event Action<T, Vector2Int> GridHasAdded;

        /// <summary>
        /// Reading this property pops the stack, so each read consumes the saved piece; on an empty
        /// stack it returns default.
        /// </summary>
        public T lastTakenElement => saveColumn.Count > 0 ? saveColumn.Pop() : default(T);

        /// <summary>
        /// 存放撤回所需的数据
        /// </summary>
        private Stack<T> saveColumn = new Stack<T>();

        /// <summary>
        /// The two constructors without a factory leave Position unset, since the cells start
        /// without pieces.
        /// </summary>
        public ChessBoard() : base()
        {
            InitEvent();
        }

        public ChessBoard(int width, int height) : base(width, height)
        {
            InitEvent();
        }

        public ChessBoard(int width, int height, Func<T> defaultT) : base(width, height, defaultT)
        {
            InitEvent();
            InitElementPosition();
        }

        public ChessBoard(int width, int height, Func<int, int, T> defaultT) : base(width, height, defaultT)
        {
            InitEvent();
            InitElementPosition();
        }

        /// <summary>
        /// Looks at the cell one step from the given cell in the given direction. Any direction
        /// other than the four listed returns default.
        /// </summary>
        public T this[Vector2Int vector2Int, Direction direction]
        {
            get
            {
                return direction switch
                {
                    Direction.Up => this[vector2Int + new Vector2Int(0, 1)],
                    Direction.Left => this[vector2Int + new Vector2Int(-1, 0)],
                    Direction.Down => this[vector2Int + new Vector2Int(0, -1)],
                    Direction.Right => this[vector2Int + new Vector2Int(1, 0)],
                    _ => default(T),
                };
            }
        }

        /// <summary>
        /// These handlers are added before any outside subscriber, so GridHasChanged fires ahead of
        /// later handlers on the specific event. They also mean GridHasMoved is never null.
        /// </summary>
        private void InitEvent()
        {
            GridHasMoved += (a, b) => { GridHasChanged?.Invoke(); };
            GridHasRemoved += (a, b) => { GridHasChanged?.Invoke(); };
            GridHasAdded += (a, b) => { GridHasChanged?.Invoke(); };
        }

        /// <summary>
        /// 初始化棋子的位置属性
        /// </summary>
        public void InitElementPosition()
        {
            // Sets each piece's Position from its coordinates, for example the piece in cell (3,4)
            // gets (3,4).
            Foreach((t, x, y) => t.Position = new Vector2Int(x, y));
        }

        /// <summary>
        /// 添加棋子到坐标,可以覆盖
        /// </summary>
        /// <param name="t"></param>
        /// <param name="to"></param>
        public virtual void Add(T t, Vector2Int to)
        {
            // A null piece is ignored and raises no event.
            if (t == null)
                return;
            // The piece being overwritten is saved for undo; its own Position is left unchanged.
            if (this[to] != null)
                SaveElement(this[to]);

            t.Position = to;
            this[to] = t;
            GridHasAdded?.Invoke(t, to);
        }

        /// <summary>
        /// 移除存在的指定坐标棋子
        /// </summary>
        public virtual T Remove(Vector2Int from)
        {
            if (this[from] != null)
            {
                var original = this[from];
                var temp = this[from];
                // (-1,-1) marks a piece as off the board; Unit's setter treats that value as
                // removal and raises onRemoved.
                temp.Position = new Vector2Int(-1, -1);
                this[from] = default(T);

                SaveElement(original);

                GridHasRemoved?.Invoke(original, from);
                return original;
            }
            // An empty cell returns default and raises no event.
            return default(T);
        }

        /// <summary>
        /// 移动棋子到新的坐标,将不会触发移除和覆盖事件
        /// </summary>
        /// <param name="fromX"></param>
        /// <param name="fromY"></param>
        /// <param name="toX"></param>
        /// <param name="toY"></param>
        public void Move(int fromX, int fromY,
            int toX, int toY) => Move(new Vector2Int(fromX, fromY), new Vector2Int(toX, toY));

        /// <summary>
        /// 移动棋子到新的坐标
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        public virtual void Move(Vector2Int from, Vector2Int to)
        {
            // Does nothing if the source cell is empty or the target is off the board.
            if (this[from] == null)
                return;
            if (!isWithinRange(to))
                return;
            if (this[to] != null)
                SaveElement(this[to]);

            var moving = this[from];
            moving.Position = to;
            this[to] = this[from];
            this[from] = default(T);

            // No null check is needed because InitEvent always subscribes a handler.
            GridHasMoved.Invoke(from, to);
        }

        /// <summary>
        /// 储存指定的棋子
        /// </summary>
        /// <param name="t"></param>
        public void SaveElement(T t)
        {
            saveColumn.Push(t);
        }

        /// <summary>
        /// 取出最近储存的棋子
        /// </summary>
        /// <returns></returns>
        public T GetSavedElement()
        {
            // Unlike lastTakenElement, popping an empty Stack throws InvalidOperationException.
            return saveColumn.Pop();
        }

        public Vector2 GetRelativePosition(Vector2Int vector2Int)
        {
            return GetRelativePosition(vector2Int.x, vector2Int.y);
        }

        public Vector2 GetRelativePosition(int x, int y)
        {
            // Gives the offset from the board centre in cell units. With Width 15, (15-1)/2 = 7,
            // so x = 7 maps to 0. With Width 4 the centre is 1.5, so x = 0 maps to -1.5.
            return new Vector2(x - (Width - 1) / 2f, y - (Height - 1) / 2f);
        }

        /// <summary>
        /// 取得待定棋子所在的连通区域
        /// </summary>
        /// <param name="start"></param>
        /// <param name="match">比较函数,接受棋子作为参数</param>
        /// <returns></returns>
        public Vector2Int[] GetArea(Vector2Int start, Predicate<T> match)
        {
            // The list is both the visited set and the result. Only cells that are in range and
            // pass match get added, and the search stops at any cell that fails.
            List<Vector2Int> list = new List<Vector2Int>();
            GetNewAreaElement(start, match, list);
            return list.ToArray();
        }

        private void GetNewAreaElement(Vector2Int start, Predicate<T> match, List<Vector2Int> checkedElements)
        {
            if (checkedElements.IndexOf(start) >= 0)
                return;
            var element = this[start];
            if (!isWithinRange(start))
                return;
            if (!match.Invoke(element))
                return;
            checkedElements.Add(start);
            // Recurses into the cells for Direction values 0 to 3.
            for (int i = 0; i < 4; i++)
                GetNewAreaElement(start.Adjacent(i), match, checkedElements);
        }

        /// <summary>
        /// 取得连接两点的棋子的路径
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="match">比较函数,接受棋子作为参数</param>
        /// <returns></returns>
        public Vector2Int[] GetPath(Vector2Int start, Vector2Int end, Predicate<T> match)
        {
            // Returns an empty array when no path is found. This is a depth-first search, so the
            // path is the first one found and not necessarily the shortest.
            List<Vector2Int> list = new List<Vector2Int>();
            GetNewPathElement(start, end, match, list, new List<Vector2Int>());
            return list.ToArray();
        }

        private bool GetNewPathElement(Vector2Int start, Vector2Int end, Predicate<T> match, List<Vector2Int> result, List<Vector2Int> checkedElements)
        {
            if (checkedElements.IndexOf(start) >= 0)
                return false;
            var element = this[start];
            if (!isWithinRange(start))
                return false;
            if (!match.Invoke(element))
                return false;
            if (start == end)
            {
                // The end cell is added first and each earlier cell is appended as the recursion
                // unwinds, so the array runs from end back to start. For example, start (0,0) to
                // end (0,2) through (0,1) gives [(0,2),(0,1),(0,0)].
                result.Add(start);
                return true;
            }
            // Cells in failed branches stay marked, so no cell is explored twice in one search.
            checkedElements.Add(start);
            for (int i = 0; i < 4; i++)
                if (GetNewPathElement(start.Adjacent(i), end, match, result, checkedElements))
                {
                    result.Add(start);
                    return true;
                }
            return false;
        }

        /// <summary>
        /// 判断棋子是否为连通 
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="match">比较函数,接受棋子作为参数</param>
        /// <returns></returns>
        public bool IsConnected(Vector2Int start, Vector2Int end, Predicate<T> match)
        {
            // Uses the same traversal as GetPath but only reports whether end is reached. Start
            // must itself pass match, even when start equals end.
            return GetNewConnectedElement(start, end, match, new List<Vector2Int>());
        }

        private bool GetNewConnectedElement(Vector2Int start, Vector2Int end, Predicate<T> match, List<Vector2Int> checkedElements)
        {
            if (checkedElements.IndexOf(start) >= 0)
                return false;
            var element = this[start];
            if (!isWithinRange(start))
                return false;
            if (!match.Invoke(element))
                return false;
            if (start == end)
                return true;
            checkedElements.Add(start);
            for (int i = 0; i < 4; i++)
                if (GetNewConnectedElement(start.Adjacent(i), end, match, checkedElements))
                    return true;
            return false;
        }
    }
}
