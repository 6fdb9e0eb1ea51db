/*
 * Holds asset folder paths; Puzzle is the Puzzle folder under Resource.
 */
namespace ElbeMex.ChessBoard.Example
{
    public static class PathManager
    {
        public static readonly string Resource = "Assets/Resources/";
        public static readonly string Puzzle = Resource + "Puzzle/";
    }
}
