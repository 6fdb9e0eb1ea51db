/*
 * Keeps a Zobrist hash of a board: each cell has one random key for black and one for white, and
 * boardID is the XOR of the keys of placed stones. XOR undoes itself, so calling Add again with
 * the same colour and cell removes that stone from the hash. The same seed always builds the same
 * tables.
 */
using System;
using UnityEngine;

namespace ElbeMex.ChessBoard
{
    public class Zobrist
    {
        private Array2D<long> blackRandomInt;
        private Array2D<long> whiteRandomInt;
        public long boardID { get; private set; }
        private System.Random random;
        public int seed;

        public Zobrist(int length, int height) : this(length, height, 0) { }

        public Zobrist(int length, int height, int seed)
        {
            this.seed = seed;
            random = new System.Random(seed);
            // random.Next(int.MaxValue) is below 2^31 - 1. Multiplying by 2147483648 (2^31) and
            // adding a second draw gives a non-negative key below 2^62.
            blackRandomInt = new Array2D<long>(length, height, () => random.Next(int.MaxValue) * 2147483648L + random.Next(int.MaxValue));
            whiteRandomInt = new Array2D<long>(length, height, () => random.Next(int.MaxValue) * 2147483648L + random.Next(int.MaxValue));
        }

        public void Add(bool isBlack, int x, int y)
        {
            if (isBlack)
            {
                boardID ^= blackRandomInt[x, y];
            }
            else
            {
                boardID ^= whiteRandomInt[x, y];
            }
        }

        public void Add(bool isBlack, Vector2Int pos)
        {
            if (isBlack)
            {
                boardID ^= blackRandomInt[pos];
            }
            else
            {
                boardID ^= whiteRandomInt[pos];
            }
        }

        /// <summary>
        /// Only the hash is cleared; the key tables stay the same.
        /// </summary>
        public void Reset()
        {
            boardID = 0;
        }
    }
}
