/*
 * Round-trips Recorder's two text formats: a list of add and move steps, and a board pattern of
 * black and white stones. Each is written out and read back.
 */
using System.Linq;
using ElbeMex.ChessBoard.Example;
using UnityEngine;
using Xunit;

public class RecorderTests
{
    static Vector2Int V(int x, int y) => new Vector2Int(x, y);

    [Fact]
    public void AStepsStringReadsBackAsTheSameStepsOldestFirst()
    {
        var recorder = new Recorder();
        recorder.AddAdd(V(7, 7));
        recorder.AddAdd(V(8, 8), true);
        recorder.AddMove(V(7, 7), V(7, 10));
        recorder.AddMove(V(0, 0), V(0, 4));
        recorder.AddAdd(V(14, 14));

        string text = recorder.OutputStepsString();
        // A new Recorder reads the text, so nothing rests on the writer's state. The true flag on
        // the second add leaves no trace in the read-back steps.
        var steps = new Recorder().InputStepsString(text);

        Assert.Equal(new[] { "落子至(7, 7)", "落子至(8, 8)", "(7, 7)移动至(7, 10)", "(0, 0)移动至(0, 4)", "落子至(14, 14)" }, steps.Select(s => s.ToString()));
        Assert.Equal(V(14, 14), recorder.LastStep.to);
        // Undo returns the newest step, and with earlier steps left, HasLastStep stays true.
        Assert.True(recorder.Undo().to == V(14, 14) && recorder.HasLastStep);
    }

    [Fact]
    public void APatternStringReadsBackAsTheSameStones()
    {
        var board = new GomokuChessboard(15, 15, () => new ElbeMex.ChessBoard.Grid<GoPiece>());
        board.Add(new GoPiece(true), V(3, 4));
        board.Add(new GoPiece(true), V(10, 2));
        board.Add(new GoPiece(false), V(5, 5));
        var recorder = new Recorder();

        var pattern = recorder.InputPatternString(recorder.OutputPatternString(Pattern.ChessboardToPattern(board)));

        // Stones keep their colour and the order in which they were placed.
        Assert.Equal(new[] { V(3, 4), V(10, 2) }, pattern.blackPosition);
        Assert.Equal(new[] { V(5, 5) }, pattern.whitePosition);
        Assert.Equal(3, pattern.PiecesCount);
    }
}
