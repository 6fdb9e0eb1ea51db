/*
 * Provides Vector2Int helpers for board code: the (-1,-1) "no position" marker, unit steps and
 * neighbours by Direction, cells within a radius, axis and Manhattan distances, a
 * straight-stepping path between cells, and a same-row-or-column test.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ElbeMex.ChessBoard
{
    public static class Vector2IntExtension
    {
        /// <summary>
        /// Sets (-1,-1), the same marker ChessBoard.Remove uses for a piece off the board.
        /// </summary>
        public static void SetNegaOne(this ref Vector2Int origin)
        {
            origin = new Vector2Int(-1, -1);
        }

        public static bool IsNegaOne(this Vector2Int origin) => origin.x == -1 && origin.y == -1;

        public static Vector2Int Left(this Vector2Int origin, int distance = 1) => origin + new Vector2Int(-distance, 0);
        public static Vector2Int Right(this Vector2Int origin, int distance = 1) => origin + new Vector2Int(distance, 0);
        public static Vector2Int Up(this Vector2Int origin, int distance = 1) => origin + new Vector2Int(0, distance);
        public static Vector2Int Down(this Vector2Int origin, int distance = 1) => origin + new Vector2Int(0, -distance);
        /// <summary>
        /// 临近格子
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="direction"></param>
        /// <returns>临近格子的坐标</returns>
        public static Vector2Int Adjacent(this Vector2Int origin, Direction direction)
        {
            // A value outside the eight listed directions returns origin unchanged.
            return direction switch
            {
                Direction.Up => origin.Up(),
                Direction.Left => origin.Left(),
                Direction.Down => origin.Down(),
                Direction.Right => origin.Right(),
                Direction.LeftUp => origin + new Vector2Int(-1, 1),
                Direction.LeftDown => origin + new Vector2Int(-1, -1),
                Direction.RightUp => origin + new Vector2Int(1, 1),
                Direction.RightDown => origin + new Vector2Int(1, -1),
                _ => origin
            };
        }
        /// <summary>
        /// 临近格子
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="directionID"></param>
        /// <returns>临近格子的坐标</returns>
        public static Vector2Int Adjacent(this Vector2Int origin, int directionID) => origin.Adjacent((Direction)directionID);

        /// <summary>
        /// Returns null for a negative radius. Radius 0 gives an empty array, 1 gives the four side
        /// cells, and 1.5 gives all eight, since a diagonal has length √2 ≈ 1.414. Only
        /// whole-number offsets up to floor(within) are checked.
        /// </summary>
        public static Vector2Int[] GetAdjacents(this Vector2Int origin, float within)
        {
            if (within < 0)
                return null;
            List<Vector2Int> adjacents = new List<Vector2Int>();
            int maxBound = Mathf.FloorToInt(within);
            // Every other cell whose offset from origin is at most within long.
            for (int x = -maxBound; x <= maxBound; x++)
                for (int y = -maxBound; y <= maxBound; y++)
                    if ((x != 0 || y != 0) && new Vector2Int(x, y).magnitude <= within)
                        adjacents.Add(origin + new Vector2Int(x, y));
            return adjacents.ToArray();
        }

        /// <summary>
        /// This is the Manhattan distance, for example (0,0) to (2,1) gives 3.
        /// </summary>
        public static int RectDistance(this Vector2Int origin, Vector2Int other) => Mathf.Abs(origin.x - other.x) + Mathf.Abs(origin.y - other.y);

        public static int XDistance(this Vector2Int origin, Vector2Int other) => Mathf.Abs(origin.x - other.x);

        public static int YDistance(this Vector2Int origin, Vector2Int other) => Mathf.Abs(origin.y - other.y);

        //返回直接到达另一个点的中间位置(不包含另一个点)
        public static Vector2Int[] GetPath(this Vector2Int origin, Vector2Int other)
        {
            if (origin == other)
                return null;
            // The length is the Manhattan distance minus one because other is excluded, so
            // neighbouring cells give an empty array.
            var path = new Vector2Int[origin.RectDistance(other) - 1];
            var current = origin;
            for (int i = 0; i < path.Length; i++)
            {
                // Each step moves along x until x matches and then along y. For example, (0,0) to
                // (2,1) gives [(1,0),(2,0)].
                if (current.x > other.x)
                    current.x--;
                else if (current.x < other.x)
                    current.x++;
                else if (current.y > other.y)
                    current.y--;
                else if (current.y < other.y)
                    current.y++;
                path[i] = current;
            }
            return path;
        }

        /// <summary>
        /// 判断是否是直线
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public static bool IsOnLine(this Vector2Int origin, Vector2Int other) => origin.x == other.x || origin.y == other.y;
    }
}
