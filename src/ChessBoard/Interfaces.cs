using UnityEngine;

namespace ElbeMex.ChessBoard
{
    /// <summary>
    /// Something that knows its cell on a board; ChessBoard sets it on every change.
    /// </summary>
    public interface ILocatable2D
    {
        Vector2Int Position { get; set; }
    }

    /// <summary>
    /// A fixed cell that holds one element at a time.
    /// </summary>
    public interface IGrid<T> : ILocatable2D
    {
        T Element { get; }

        void Input(T t);

        /// <summary>
        /// Returns the element and leaves the cell empty.
        /// </summary>
        T Output();
    }

    public interface IChessUnit
    {
        ILocatable2D Element { get; }
    }

    /// <summary>
    /// Maps a cell to its place on screen.
    /// </summary>
    public interface IVector2Skeleton
    {
        Vector2 GetVector2(Vector2Int pos);
    }

    public delegate Vector2 Vector2Generator(Vector2Int pos);
}
