/*
 * Event name constants, each a string equal to its own field name, so the code that raises an
 * event and the code that listens for it can share one key instead of typing the literal twice.
 */
namespace ElbeMex
{
    public static class Events
    {
        public static readonly string CantAdd = "CantAdd";
        public static readonly string CantMove = "CantMove";
        public static readonly string PrepareMove = "PrepareMove";
        public static readonly string NewGame = "NewGame";
        public static readonly string NextTurn = "NextTurn";
        public static readonly string PointerEnter = "PointerEnter";
        public static readonly string PointerExit = "PointerExit";
        public static readonly string PointerUp = "PointerUp";
        public static readonly string PointerDown = "PointerDown";
        public static readonly string GameOver = "GameOver";
        public static readonly string Popup = "Popup";

        public static readonly string Undo = "Undo";
    }
}
