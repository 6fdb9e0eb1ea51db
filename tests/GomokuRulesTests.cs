/*
 * Checks GomokuChessboard's rules directly on a 15 by 15 board built from (x, y, black) entries:
 * the four cells of a win in each line direction, the placement rule and how far a stone slides.
 * Board places each stone with Add. The win cases show that Add accepts stones next to their own
 * colour, so a setup can hold stones that play would not allow.
 */
using System.Linq;
using ElbeMex.ChessBoard;
using ElbeMex.ChessBoard.Example;
using UnityEngine;
using Xunit;

public class GomokuRulesTests
{
    static Vector2Int V(int x, int y) => new Vector2Int(x, y);

    static GomokuChessboard Board(params (int x, int y, bool black)[] stones)
    {
        var board = new GomokuChessboard(15, 15, () => new Grid<GoPiece>());
        foreach (var s in stones) board.Add(new GoPiece(s.black), V(s.x, s.y));
        return board;
    }

    [Fact]
    public void FourInARowWinsInEveryLineAndThreeDoNot()
    {
        var row = Board((3, 5, true), (4, 5, true), (5, 5, true), (6, 5, true));
        // The four cells come back ordered from the largest x to the smallest, whichever of them
        // is passed in.
        Assert.Equal(new[] { V(6, 5), V(5, 5), V(4, 5), V(3, 5) }, row.GetWinPosition(V(4, 5)));

        var column = Board((2, 0, false), (2, 1, false), (2, 2, false), (2, 3, false));
        Assert.Equal(4, column.GetWinPosition(V(2, 0)).Length);

        var diagonal = Board((1, 1, true), (2, 2, true), (3, 3, true), (4, 4, true));
        Assert.NotNull(diagonal.GetWinPosition(V(4, 4)));

        var antiDiagonal = Board((7, 7, true), (8, 6, true), (9, 5, true), (10, 4, true));
        Assert.Equal(new[] { V(10, 4), V(9, 5), V(8, 6), V(7, 7) }, antiDiagonal.GetWinPosition(V(8, 6)));

        var broken = Board((3, 5, true), (4, 5, true), (5, 5, false), (6, 5, true), (7, 5, true));
        // White's (5, 5) splits the black row into two pairs, so there is no win.
        Assert.Null(broken.GetWinPosition(V(4, 5)));
    }

    [Fact]
    public void APlacementNeedsAnEmptyCellOnTheBoardWithNoNeighbourOfItsColour()
    {
        var board = Board((7, 7, true), (0, 0, false));
        // (8, 8) and (7, 6) touch black's (7, 7), diagonally and straight, so black may not place
        // there; white may, since only a stone of one's own colour bars a cell.
        Assert.False(board.CanAdd(true, V(8, 8)));
        Assert.False(board.CanAdd(true, V(7, 6)));
        Assert.True(board.CanAdd(false, V(8, 8)));
        Assert.True(board.CanAdd(true, V(9, 7)));
        Assert.False(board.CanAdd(false, V(7, 7)));
        // (15, 3) is off the 0–14 board; (1, 0) touches white's (0, 0), so it is closed to white
        // but open to black.
        Assert.False(board.CanAdd(false, V(15, 3)));
        Assert.False(board.CanAdd(false, V(1, 0)));
        Assert.True(board.CanAdd(true, V(1, 0)));
    }

    [Fact]
    public void AStoneSlidesInAStraightLineUntilAStoneOrTheEdge()
    {
        var board = Board((2, 2, true), (2, 5, false), (0, 2, true));
        // (2, 4) stops short of white's (2, 5), so a slide may end before the blocking stone; (2,
        // 6) lies past it, and (3, 3) is diagonal.
        Assert.True(board.CanMove(V(2, 2), V(2, 4)));
        Assert.False(board.CanMove(V(2, 2), V(2, 6)));
        Assert.False(board.CanMove(V(2, 2), V(3, 3)));

        var targets = board.GetCanMovePos(V(2, 2));
        // Targets come up, left, down, then right, nearest first: two up to white's (2, 5), one
        // left to black's (0, 2), two down to the edge, and then twelve right to x = 14.
        Assert.Equal(new[] { V(2, 3), V(2, 4), V(1, 2), V(2, 1), V(2, 0) }, targets.Take(5));
        Assert.Equal(5 + 12, targets.Length);
    }
}
