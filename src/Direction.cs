namespace ElbeMex
{
    /// <summary>
    /// The four edge neighbours come first, as indices 0 to 3, then the four corners.
    /// </summary>
    public enum Direction
    {
        Up,
        Left,
        Down,
        Right,
        LeftUp,
        LeftDown,
        RightUp,
        RightDown
    }
}
