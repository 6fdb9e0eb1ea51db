/*
 * Maps cell coordinates to positions on an evenly spaced rectangular grid centred on center.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard
{
    public class RectV2Skeleton : IVector2Skeleton
    {
        public int width;
        public int height;
        public float spaceX;
        public float spaceY;
        public Vector2 center = Vector2.zero;

        public RectV2Skeleton(int width, int height, float spaceX, float spaceY)
        {
            this.width = width;
            this.height = height;
            this.spaceX = spaceX;
            this.spaceY = spaceY;
        }

        public RectV2Skeleton(int width, int height, float spaceX, float spaceY, Vector2 center) : this(width, height, spaceX, spaceY)
        {
            this.center = center;
        }

        public Vector2 GetVector2(Vector2Int pos)
        {
            // With width 15 and spaceX 2, x = 0 gives (0-7)*2 = -14 and x = 14 gives 14. With
            // width 4 and spacing 1, x = 0 gives -1.5.
            return center + new Vector2((pos.x - (width - 1) / 2f) * spaceX,
             (pos.y - (height - 1) / 2f) * spaceY);
        }
    }
}
