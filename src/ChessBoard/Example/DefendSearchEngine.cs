/*
 * Implements ISearchEngine by pointing a checkmate engine, set to depth 5, at the given board and
 * returning the bestStrategy that engine already holds. This method runs no search of its own, so
 * the result is whatever the checkmate engine's last search stored.
 */
using UnityEngine;

namespace ElbeMex.ChessBoard.Example
{
    public class DefendSearchEngine : ISearchEngine
    {
        CheckmateSearchEngine checkmateSearchEngine;
        GomokuSearchEngine gomokuSearchEngine;

        public DefendSearchEngine(GomokuSearchEngine gomokuSearchEngine,CheckmateSearchEngine checkmateSearchEngine)
        {
            this.checkmateSearchEngine = checkmateSearchEngine;
            this.gomokuSearchEngine = gomokuSearchEngine;
        }
        public Step SearchBestStrategy(VirtualChessBoard chessboard, bool side)
        {
            checkmateSearchEngine.SearchDepth = 5;
            checkmateSearchEngine.Target = chessboard;
            int score = 0;
            Debug.Log("1:" + checkmateSearchEngine.bestStrategy);
            if (score < 0)
            {
                gomokuSearchEngine.SearchDepth = 2;
                return gomokuSearchEngine.SearchBestStrategy(chessboard, side);
            }
            return checkmateSearchEngine.bestStrategy;
        }
    }
}
