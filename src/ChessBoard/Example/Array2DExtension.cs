/*
 * Visits the items of an Array2D in a square spiral outward from a centre cell, handing each item
 * and its x and y to a callback. One overload starts at the array's own centre and includes it.
 * The other starts at a given point, skips that point, and also halts when a predicate rejects a
 * position.
 */
using UnityEngine;
using System;

namespace ElbeMex.ChessBoard.Example
{
    /// <summary>
    /// 二维数组的拓展类
    /// </summary>
    public static class Array2DExtension
    {
        /// <summary>
        /// 以二维数组中心为中心进行遍历,例如用来添加初始网格
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="array2D"></param>
        /// <param name="action">对数组项的操作</param>
        public static void CenterForeach<T>(this Array2D<T> array2D, Action<T,int,int> action)
        {
            //以数组中心为起点
            Vector2Int pos = array2D.Center;

            //每次往方向偏移的格子数量
            int count = 1;

            //方向选择标准：0-右，1-下，2-左，3-上
            int direction = 0;

            //执行起始项操作
            action.Invoke(array2D[pos],pos.x,pos.y);

            //向四个方向拓展到范围内,中心向外扩散
            while (array2D.isWithinRange(pos))
            {

                // Each pass of the while loop walks one leg of the spiral. The variable count
                // grows after every odd direction, so the legs run 1,1,2,2,3,3 and so on. For a
                // 3x3 array started at (1,1), that is the centre plus legs of 1,1,2,2, then 2
                // cells of the next leg of 3 before a step leaves the array, for 9 cells in all.
                for (int i = 0; i < count; i++)
                {
                    pos = pos.Adjacent(direction);
                    //如果超出范围则，停止循环
                    if (array2D.isWithinRange(pos) == false)
                        break;
                    // The walk ends at the first step outside the array. The inner break leaves
                    // pos out of range, so the while test then fails.
                    action.Invoke(array2D[pos],pos.x,pos.y);
                }

                //方向偏移次数添加
                if (direction % 2 == 1)
                    count++;

                //更新方向
                direction = (direction + 1) % 4;
            }
        }

        /// <summary>
        /// Walks the same spiral but starts from the given center and never passes the center
        /// itself to action. It also stops at the first position where stopFlag returns false, so
        /// if the center fails either test nothing is visited.
        /// </summary>
        public static void CenterForeach<T>(this Array2D<T> array2D, Action<T, int, int> action, Vector2Int center, Predicate<Vector2Int> stopFlag)
        {
            //以数组中心为起点
            Vector2Int pos = center;

            //每次往方向偏移的格子数量
            int count = 1;

            //方向选择标准：0-右，1-下，2-左，3-上
            int direction = 0;

            //向四个方向拓展到范围内,中心向外扩散
            while (array2D.isWithinRange(pos) && stopFlag(pos) )
            {

                for (int i = 0; i < count; i++)
                {
                    pos = pos.Adjacent(direction);
                    //如果超出范围则，停止循环
                    if (array2D.isWithinRange(pos) == false || stopFlag(pos) == false)
                        break;
                    action.Invoke(array2D[pos], pos.x, pos.y);
                }

                //方向偏移次数添加
                if (direction % 2 == 1)
                    count++;

                //更新方向
                direction = (direction + 1) % 4;
            }
        }
    }
}
