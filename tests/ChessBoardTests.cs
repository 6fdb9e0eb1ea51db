/*
 * Tests for ChessBoard<T> and GridChessBoard<T>: board events, the undo stack of taken pieces,
 * reads and moves outside the board, and cells stamped with their positions.
 */
using System.Collections.Generic;
using ElbeMex.ChessBoard;
using UnityEngine;
using Xunit;

public class ChessBoardTests
{
    static Vector2Int V(int x, int y) => new Vector2Int(x, y);

    [Fact]
    public void AddMoveRemoveRaiseEventsAndKeepTakenPiecesForUndo()
    {
        var board = new ChessBoard<Unit>(5, 5);
        var log = new List<string>();
        board.GridHasAdded += (u, p) => log.Add("add " + p);
        board.GridHasMoved += (a, b) => log.Add("move " + a + b);
        board.GridHasRemoved += (u, p) => log.Add("remove " + p);
        board.GridHasChanged += () => log.Add("changed");

        var first = new Unit();
        var second = new Unit();
        bool removed = false;
        second.onRemoved += () => removed = true;

        board.Add(first, V(1, 1));
        board.Add(second, V(3, 1));
        board.Move(V(1, 1), V(1, 4));
        Assert.Equal(V(1, 4), first.Position);
        Assert.Null(board[1, 1]);
        Assert.Same(first, board[V(1, 4)]);

        Assert.Same(second, board.Remove(V(3, 1)));
        Assert.True(removed);
        Assert.Null(board[3, 1]);
        // Removing from an empty cell gives null and adds nothing to the undo stack.
        Assert.Null(board.Remove(V(3, 1)));

        // A piece that is covered goes onto the undo stack, after the removed one.
        var third = new Unit();
        board.Add(third, V(1, 4));
        // Each read pops the newest taken piece: first, which third covered, then second, then
        // null once the stack is empty.
        Assert.Same(first, board.lastTakenElement);
        Assert.Same(second, board.lastTakenElement);
        Assert.Null(board.lastTakenElement);

        // The board's own GridHasChanged relay was subscribed first, so it runs first.
        Assert.Equal(new[] { "changed", "add (1, 1)", "changed", "add (3, 1)", "changed", "move (1, 1)(1, 4)",
            "changed", "remove (3, 1)", "changed", "add (1, 4)" }, log);
    }

    [Fact]
    public void ReadsOutsideGiveDefaultAndMovesOffTheBoardAreIgnored()
    {
        var board = new ChessBoard<Unit>(3, 3);
        var unit = new Unit();
        board.Add(unit, V(2, 2));
        Assert.Null(board[-1, 0]);
        Assert.Null(board[V(3, 2)]);

        // A move to a cell off the 3-by-3 board leaves the piece where it was, and a move from an
        // empty cell places nothing.
        board.Move(V(2, 2), V(3, 2));
        Assert.Same(unit, board[2, 2]);
        board.Move(V(0, 0), V(1, 1));
        Assert.Null(board[1, 1]);
    }

    [Fact]
    public void BoardsMadeWithAFactoryStampEachCellWithItsPosition()
    {
        var board = new GridChessBoard<string>(4, 3, () => new Grid<string>());
        // The factory's cells are stamped with their positions, and the centre of a 4-by-3 board
        // is (1, 1).
        Assert.Equal(V(3, 2), board[3, 2].Position);
        Assert.Equal(V(1, 1), board.Center);

        board.Add("a", V(0, 0));
        board.Move(V(0, 0), V(2, 1));
        Assert.Null(board[0, 0].Element);
        // Remove hands back the element and leaves the cell in place with a null element.
        Assert.Equal("a", board.Remove(V(2, 1)));
        Assert.Null(board[2, 1].Element);
    }
}
