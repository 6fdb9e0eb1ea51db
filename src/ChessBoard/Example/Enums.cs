namespace ElbeMex.ChessBoard.Example
{
    /// <summary>
    /// A side of the game: told when its turn comes.
    /// </summary>
    public interface IPlayer
    {
        void BeNotified(bool isBlackTurn);
    }

    public enum GameMode
    {
        Local,
        AI,
        Puzzle
    }

    /// <summary>
    /// What a cell of the game board holds; the editor's options cast 1 and 2.
    /// </summary>
    public enum GridState
    {
        Empty,
        Black = 1,
        White = 2
    }

    /// <summary>
    /// What a cell of the virtual board holds; Block marks the start of a scanned line.
    /// </summary>
    public enum GridType
    {
        Empty,
        Black,
        White,
        Block
    }

    /// <summary>
    /// What the side to move can do on a cell, from ScanStrategy.
    /// </summary>
    public enum StrategyType
    {
        OutOfRange,
        CanAdd,
        CanMove,
        Unreach
    }

    /// <summary>
    /// The shapes ScanShape counts, as 0 to 6.
    /// </summary>
    public enum ContinousType
    {
        DiscreteFour,
        Four,
        ActiveThree,
        DormantThree,
        DeadThree,
        ActiveTwo,
        DormantTwo
    }
}
