/*
 * GomokuChessboard subclass whose constructor only forwards width, height and cell factory.
 */
using System;

namespace ElbeMex.ChessBoard.Example
{
    public class DefenseSearchEngine : GomokuChessboard
    {
        public DefenseSearchEngine(int width, int height, Func<IGrid<GoPiece>> defaultT) : base(width, height, defaultT)
        {

        }
    }
}
