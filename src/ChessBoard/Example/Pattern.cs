/*
 * Serializable snapshot of a board as two lists of stone positions, one per colour. LoadChessboard
 * walks every cell and sorts each stone into its list, and ChessboardToPattern wraps that in a new
 * object. The controller's LoadPattern places the lists back on a fresh board.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace ElbeMex.ChessBoard.Example
{
    [Serializable]

    public class Pattern
    {
        public List<Vector2Int> blackPosition;

        public List<Vector2Int> whitePosition;

        public int PiecesCount { get { return blackPosition.Count + whitePosition.Count; } }

        public Pattern()
        {
            blackPosition = new List<Vector2Int>();
            whitePosition = new List<Vector2Int>();
        }

        public void LoadChessboard(GomokuChessboard chessboard)
        {
            // New lists rather than Clear, so lists handed out from an earlier snapshot are not
            // altered.
            blackPosition = new List<Vector2Int>();
            whitePosition = new List<Vector2Int>();
            chessboard.Foreach(g =>
            {
                if (g.Element != null)
                {
                    if (g.Element.isBlack)
                        blackPosition.Add(g.Position);
                    else
                        whitePosition.Add(g.Position);
                }
            });
        }
        
        public static Pattern ChessboardToPattern(GomokuChessboard chessboard)
        {
            Pattern newPattern = new Pattern();
            newPattern.LoadChessboard(chessboard);
            return newPattern;
        }
    }
}
