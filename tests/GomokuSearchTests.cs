using System.Linq;
using ElbeMex.ChessBoard.Example;
using UnityEngine;
using Xunit;

/// <summary>The AI's board scans and search engines, by direct calls.</summary>
public class GomokuSearchTests
{
    static Vector2Int V(int x, int y) => new Vector2Int(x, y);

    static VirtualChessBoard Board(params (int x, int y, bool black)[] stones)
    {
        var board = new VirtualChessBoard(15, 15);
        foreach (var s in stones) board.Add(s.black, V(s.x, s.y));
        return board;
    }

    [Fact]
    public void TheScansReadEachLineToItsEndKeepARunsInnerGapAndSlidesFromTheCorner()
    {
        // A broken four at the start of the row does not cut the scan short of white's open three.
        var row = Board((0, 5, true), (1, 5, true), (3, 5, true), (4, 5, true), (11, 5, false), (12, 5, false), (13, 5, false));
        row.ScanShape();
        Assert.Equal(1, row.Shapes[0][ContinousType.DiscreteFour]);
        Assert.Equal(1, row.Shapes[1][ContinousType.ActiveThree]);

        // X X _ X _ X: the three's critical square is its own gap, not the second one.
        var gaps = Board((0, 5, true), (1, 5, true), (3, 5, true), (5, 5, true));
        gaps.ScanShape();
        Assert.Equal(new[] { V(2, 5) }, gaps.BlackCriticalPosList.Select(c => c.position));

        var corner = Board((0, 0, true), (0, 3, true));
        corner.ScanStrategy(true);
        Assert.Equal(new[] { V(0, 0), V(0, 3) }, corner[0, 2].reachablePosition.Take(2));
    }

    [Fact]
    public void ASearchLeavesTheBoardAndTheUnlimitedPlacementsAsItFoundThem()
    {
        // One candidate at the root: it is played, named best and taken back.
        var single = new GomokuSearchEngine(2) { Target = Board((7, 7, true)) };
        single.limitedPos[2] = new[] { V(8, 8) };
        Assert.Equal(V(8, 8), single.SearchBestStrategy(false).to);
        Assert.True(single.Target[8, 8].IsEmpty);

        // A full board has no candidate at all.
        var full = new GomokuSearchEngine(1) { Target = new VirtualChessBoard(15, 15) };
        full.Target.Foreach(g => g.Add((g.Position.x + 2 * g.Position.y) % 4 < 2));
        full.SearchBestStrategy(true);
        Assert.Equal(GridType.Black, full.Target[0, 0].type);

        // White may place anywhere once: beside its own stone as well as beside black's.
        var unlimited = new GomokuSearchEngine(1) { Target = Board((7, 7, true), (3, 3, false)) };
        unlimited.unlimitedChangeCount[1] = 1;
        unlimited.SearchBestStrategy(false);
        Assert.Equal(1, unlimited.unlimitedChangeCount[1]);
    }

    [Fact]
    public void ARootStepThatWinsScoresAsAWinAndAThreatCountsForTheSideThatMade()
    {
        // Black slides (8,8) down to (8,5): four in a row.
        var checkmate = new CheckmateSearchEngine(2) { Target = Board((5, 5, true), (6, 5, true), (7, 5, true), (8, 8, true)) };
        Assert.Contains(checkmate.SearchAllStrategy(true), s => s.isMove && s.from == V(8, 8) && s.to == V(8, 5));

        // Sliding (7,8) down to (7,5) makes an open three that (8,8) can finish: good for black.
        var search = new GomokuSearchEngine(1) { Target = Board((5, 5, true), (6, 5, true), (7, 8, true), (8, 8, true)) };
        Assert.Empty(search.SearchAllStrategy(true, (step, score) => score <= -8000));
    }
}
