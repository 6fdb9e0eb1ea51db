/*
 * Plain data holder for one stone that records only whether it is black.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class GoPiece
    {
        public GoPiece(bool isBlack)
        {
            this.isBlack = isBlack;
        }

        public bool isBlack = false;//是否是黑子
    }
}
