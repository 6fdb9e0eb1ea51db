/*
 * Tests for the board framework's data types: the 2D array, board searches over the four edge
 * neighbours, unit events, skeletons that map cells to positions, Zobrist keys and the Vector2Int
 * grid helpers. They touch no Unity runtime state, so they need no collection or Clear.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeMex.ChessBoard;
using UnityEngine;
using Xunit;

public class BoardFrameworkTests
{
    static Vector2Int V(int x, int y) => new Vector2Int(x, y);

    [Fact]
    public void AnArrayVisitsItsItemsWithTheirPositions()
    {
        var array = new Array2D<int>(3, 2, (x, y) => x * 10 + y);
        var seen = new List<string>();
        array.Foreach((item, x, y) => seen.Add($"{x}{y}:{item}"));
        var positions = new List<Vector2Int>();
        array.Foreach(p => positions.Add(p));

        // Foreach walks x in the outer loop and y in the inner one, passing each item with its
        // position.
        Assert.Equal(new[] { "00:0", "01:1", "10:10", "11:11", "20:20", "21:21" }, seen);
        Assert.Equal(6, positions.Distinct().Count());
        Assert.Equal(new[] { 0, 1, 10, 11, 20, 21 }, array.ToArray());
        // Reading outside the 3-by-2 range gives the default 0, but writing there throws.
        Assert.Equal(0, array[3, 0]);
        Assert.False(array.isWithinRange(V(0, 2)));
        Assert.Equal(V(1, 0), array.Center);
        Assert.Throws<System.IndexOutOfRangeException>(() => array[3, 0] = 1);
    }

    [Fact]
    public void AreasPathsAndConnectionsFollowTheFourEdgeNeighbours()
    {
        // An L of stones from (0,0) up to (0,2) and right to (2,2); (2,0) stands apart.
        var board = new ChessBoard<Unit>(4, 4);
        foreach (var p in new[] { V(0, 0), V(0, 1), V(0, 2), V(1, 2), V(2, 2), V(2, 0) }) board.Add(new Unit(), p);
        System.Predicate<Unit> stone = u => u != null;

        Assert.Equal(5, board.GetArea(V(0, 0), stone).Length);
        Assert.Empty(board.GetArea(V(3, 3), stone));
        // The path runs from the target back to the start, both ends included, and is empty when
        // no chain of stones links them.
        Assert.Equal(new[] { V(2, 2), V(1, 2), V(0, 2), V(0, 1), V(0, 0) }, board.GetPath(V(0, 0), V(2, 2), stone));
        Assert.Empty(board.GetPath(V(0, 0), V(2, 0), stone));
        Assert.True(board.IsConnected(V(2, 2), V(0, 0), stone));
        Assert.False(board.IsConnected(V(0, 0), V(2, 0), stone));
        // On a 4-by-4 board the centre is (1.5, 1.5), so cell (0, 3) sits at (0 - 1.5, 3 - 1.5).
        Assert.Equal(new Vector2(-1.5f, 1.5f), board.GetRelativePosition(0, 3));
        Assert.Same(board[V(0, 1)], board[V(0, 0), ElbeMex.Direction.Up]);
        Assert.Null(board[V(0, 0), ElbeMex.Direction.Left]);
    }

    [Fact]
    public void AUnitTellsOfMovesBeforeTakingThemAndOfItsRemoval()
    {
        var unit = new Unit();
        var heard = new List<string>();
        unit.onPositionChanged += p => heard.Add(p + " from " + unit.Position);
        unit.onRemoved += () => heard.Add("removed at " + unit.Position);
        var board = new ChessBoard<Unit>(5, 5);
        board.Add(unit, V(1, 1));
        board.Move(V(1, 1), V(1, 3));
        board.Remove(V(1, 3));

        // onPositionChanged hears the new position while Position still holds the old one,
        // starting from (0, 0). onRemoved runs at the last position, which the unit keeps.
        Assert.Equal(new[] { "(1, 1) from (0, 0)", "(1, 3) from (1, 1)", "removed at (1, 3)" }, heard);
        Assert.True(unit.Position == V(1, 3));
    }

    [Fact]
    public void SkeletonsPlaceCellsAroundTheirCentre()
    {
        var rect = new RectV2Skeleton(3, 5, 2, 10, new Vector2(100, 0));
        // The arguments read as 3 by 5 cells, each 2 wide and 10 high, with the middle cell (1, 2)
        // at (100, 0). Cell (0, 0) is then (100 - 2, 0 - 2 × 10) = (98, -20).
        Assert.Equal(new Vector2(98, -20), rect.GetVector2(V(0, 0)));
        Assert.Equal(new Vector2(100, 0), rect.GetVector2(V(1, 2)));
        var custom = new Vector2Skeleton(p => new Vector2(p.x * 3, -p.y));
        Assert.Equal(new Vector2(6, -4), custom.GetVector2(V(2, 4)));
    }

    [Fact]
    public void AZobristKeyComesBackToZeroWhenEveryPieceIsTakenAgain()
    {
        var zobrist = new Zobrist(15, 15, 7);
        zobrist.Add(true, 3, 4);
        long black = zobrist.boardID;
        zobrist.Add(false, V(5, 5));
        Assert.NotEqual(black, zobrist.boardID);
        zobrist.Add(false, 5, 5);
        // Add toggles a piece in or out, so adding the same colour at the same cell again restores
        // the previous key, and taking every piece out gives 0. Tables built with the same
        // arguments agree, and the colour changes the key.
        Assert.Equal(black, zobrist.boardID);
        zobrist.Add(true, V(3, 4));
        Assert.Equal(0, zobrist.boardID);

        var same = new Zobrist(15, 15, 7);
        same.Add(true, 3, 4);
        Assert.Equal(black, same.boardID);
        var white = new Zobrist(15, 15, 7);
        white.Add(false, 3, 4);
        Assert.NotEqual(black, white.boardID);
    }

    [Fact]
    public void GridExtensionsFindNeighboursDistancesAndStraightPaths()
    {
        // The counts follow straight-line distance: 4 cells at 1, 4 diagonals at about 1.41, then
        // 4 more at 2. A negative distance gives null.
        Assert.Equal(new[] { V(4, 5), V(5, 4), V(5, 6), V(6, 5) }, V(5, 5).GetAdjacents(1));
        Assert.Equal(8, V(5, 5).GetAdjacents(1.5f).Length);
        Assert.Equal(12, V(5, 5).GetAdjacents(2).Length);
        Assert.Null(V(5, 5).GetAdjacents(-1));

        var position = V(2, 3);
        position.SetNegaOne();
        Assert.True(position.IsNegaOne());

        Assert.Equal((3, 4, 7), (V(1, 5).XDistance(V(4, 1)), V(1, 5).YDistance(V(4, 1)), V(1, 5).RectDistance(V(4, 1))));
        Assert.Equal(4, V(4, 1).YDistance(V(1, 5)));
        // The path lists the cells strictly between the two ends, x first then y; neighbours give
        // an empty path and the same cell gives null.
        Assert.Equal(new[] { V(1, 1), V(2, 1), V(2, 2) }, V(0, 1).GetPath(V(2, 3)));
        Assert.Empty(V(0, 0).GetPath(V(0, 1)));
        Assert.Null(V(0, 0).GetPath(V(0, 0)));
        Assert.Equal(V(4, 6), V(5, 5).Adjacent(ElbeMex.Direction.LeftUp));
        Assert.True(V(2, 9).IsOnLine(V(2, 0)));
    }
}
