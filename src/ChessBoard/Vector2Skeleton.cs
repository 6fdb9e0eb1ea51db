/*
 * Maps cell coordinates to positions by calling a replaceable Vector2Generator delegate.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard
{
    public class Vector2Skeleton : IVector2Skeleton
    {
        public Vector2Generator Generator { get; set; }

        public Vector2Skeleton(Vector2Generator generator)
        {
            Generator = generator;
        }

        public Vector2 GetVector2(Vector2Int pos)
        {
            return Generator.Invoke(pos);
        }
    }
}
