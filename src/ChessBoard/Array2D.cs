using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex.ChessBoard
{
    /// <summary>
    /// A width by height array of items, indexed [x, y]. Reading outside it gives default, so a
    /// cell can be read before its range is checked.
    /// </summary>
    public class Array2D<T> : IEnumerable<T>
    {
        private T[,] items;

        public int Width { get; private set; }
        public int Height { get; private set; }

        public Array2D() : this(0, 0)
        {
        }

        public Array2D(int width, int height)
        {
            Width = width;
            Height = height;
            items = new T[width, height];
        }

        public Array2D(int width, int height, Func<T> defaultT) : this(width, height, (x, y) => defaultT())
        {
        }

        public Array2D(int width, int height, Func<int, int, T> defaultT) : this(width, height)
        {
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    items[x, y] = defaultT(x, y);
        }

        public T this[int x, int y]
        {
            get => isWithinRange(new Vector2Int(x, y)) ? items[x, y] : default(T);
            set => items[x, y] = value;
        }

        public T this[Vector2Int position]
        {
            get => this[position.x, position.y];
            set => this[position.x, position.y] = value;
        }

        /// <summary>
        /// The middle cell, (7, 7) on a 15 by 15 array.
        /// </summary>
        public Vector2Int Center => new Vector2Int((Width - 1) / 2, (Height - 1) / 2);

        public bool isWithinRange(Vector2Int position)
        {
            return position.x >= 0 && position.x < Width && position.y >= 0 && position.y < Height;
        }

        public void Foreach(Action<T> action)
        {
            Foreach((t, x, y) => action(t));
        }

        public void Foreach(Action<T, int, int> action)
        {
            for (int x = 0; x < Width; x++)
                for (int y = 0; y < Height; y++)
                    action(items[x, y], x, y);
        }

        /// <summary>
        /// Visits every position, for code that indexes the array itself.
        /// </summary>
        public void Foreach(Action<Vector2Int> action)
        {
            Foreach((t, x, y) => action(new Vector2Int(x, y)));
        }

        public IEnumerator<T> GetEnumerator()
        {
            for (int x = 0; x < Width; x++)
                for (int y = 0; y < Height; y++)
                    yield return items[x, y];
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
