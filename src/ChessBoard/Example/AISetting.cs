/*
 * Plain value holder for three search depths (series checkmate, enemy checkmate and general
 * search), all set together by its constructor.
 */
namespace ElbeMex.ChessBoard.Example
{
    public struct AISetting
    {
        public int seriesCheckmateSearchDepth;
        public int enemyCheckmateSearchDepth;
        public int searchDepth;

        public AISetting(int seriesCheckmateSearchDepth, int enemyCheckmateSearchDepth, int searchDepth)
        {
            this.seriesCheckmateSearchDepth = seriesCheckmateSearchDepth;
            this.enemyCheckmateSearchDepth = enemyCheckmateSearchDepth;
            this.searchDepth = searchDepth;
        }
    }
}
