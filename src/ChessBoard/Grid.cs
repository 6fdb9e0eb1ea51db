/*
 * Holds at most one element in a locatable cell; Output hands the element back and resets the cell
 * to default.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard
{
    public class Grid<T> : IGrid<T>, ILocatable2D
    {
        public T Element { get; private set; }

        public Vector2Int Position { get; set; }

        public void Input(T t)
        {
            Element = t;
        }

        public T Output()
        {
            var temp = Element;
            Element = default(T);
            return temp;
        }
    }
}
