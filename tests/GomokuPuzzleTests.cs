/*
 * Covers puzzles: playing puzzle 7 in puzzle mode against the AI, saving and rewriting a puzzle
 * asset from the board editor, and loading assets directly with Puzzle.Load. The editor test
 * writes 1.asset under the repository root found by ExampleRun.Root and deletes it at the end. The
 * direct-load test expects that puzzle 1 does not exist, so the two tests depend on each other
 * through that file. The direct-load test sets the current directory to the root before it loads
 * anything.
 */
using System.IO;
using System.Linq;
using ElbeMex.ChessBoard.Example;
using UnityEngine;
using Xunit;

public class GomokuPuzzleTests
{
    static Vector2Int V(int x, int y) => new Vector2Int(x, y);

    [Fact]
    public void PuzzleModePlaysPuzzleSevenAgainstTheAIAndCountsTheTurnsLeft()
    {
        // Black slides (8, 12) to (8, 7), joining (6, 7) and (7, 7); after an undo the same slide
        // is replayed, the AI answers, and black then slides (9, 1) up to (9, 7) to make four.
        var run = new ExampleRun("gomoku", "click ToPuzzleMode", "wait 2", "show",
            "cell 8 12", "cell 8 7", "wait 3", "show", "click ClickUndo", "wait 0.5", "show",
            "cell 8 12", "cell 8 7", "wait 3", "cell 9 1", "cell 9 7", "wait 2", "show", "quit");
        var s = run.Screens;

        Assert.Contains("txt_ModeTip \"残局模式\"", s[0]);
        Assert.Equal("XX", "" + ExampleRun.Stone(s[0], 6, 7) + ExampleRun.Stone(s[0], 7, 7));
        Assert.Equal("XXXOOO", "" + ExampleRun.Stone(s[0], 8, 12) + ExampleRun.Stone(s[0], 5, 2) + ExampleRun.Stone(s[0], 9, 1)
            + ExampleRun.Stone(s[0], 3, 3) + ExampleRun.Stone(s[0], 11, 11) + ExampleRun.Stone(s[0], 12, 4));
        // Each of the player's moves takes one off this count: 3, then 2, then 1.
        Assert.Contains("turns left: 3", s[0]);
        // Puzzle mode prints no AI level arrows.
        Assert.DoesNotContain("LowerAILevel", s[0]);

        // The player slid in a third stone; the AI, at Hard, blocked one of the two threats.
        Assert.Equal('X', ExampleRun.Stone(s[1], 8, 7));
        // Splitting on 'O' and subtracting one counts the white stones: three from the puzzle plus
        // the AI's reply.
        Assert.Equal(4, ExampleRun.Stones(s[1]).Split('O').Length - 1);
        Assert.Contains("turns left: 2", s[1]);

        // Undo takes back both the slide and the AI's answer, restoring the puzzle's stones and
        // its count of three.
        Assert.Equal(ExampleRun.Stones(s[0]), ExampleRun.Stones(s[2]));
        Assert.Contains("turns left: 3", s[2]);

        Assert.Contains("win (6, 7) (7, 7) (8, 7) (9, 7);", s[3]);
        Assert.Contains("turns left: 1", s[3]);
        Assert.Contains("TODO:玩家赢", run.Output);
    }

    /// <summary>Runs in this class, beside the test that finds no puzzle 1, and deletes the puzzle it makes.</summary>
    [Fact]
    public void TheEditorSavesTheBoardAsANewPuzzleAndWritesALoadedOneBack()
    {
        string file = Path.Combine(ExampleRun.Root, "Assets/Resources/Puzzle/1.asset");
        // The test needs puzzle 1 to be absent beforehand, the same state the loading test checks.
        Assert.False(File.Exists(file));
        try
        {
            // In edit mode the black brush places (7, 7) and (8, 7), W switches to the white brush
            // for (3, 3), and the toggles and inputs set the remaining fields before AddPuzzle
            // saves the puzzle.
            ExampleRun.Local("activate btn_Mode", "click btn_Mode", "cell 7 7", "cell 8 7", "key W", "cell 3 3",
                "click tog_IsPlayerBlack", "click tog_TurnCount2", "type input_Difficulty 3", "type input_Description 两子连线", "click AddPuzzle");
            string added = File.ReadAllText(file);
            // The asset lists the black positions before the white ones, each in the order it was
            // placed.
            Assert.Contains("  m_Name: 1\n  pattern:\n    blackPosition:\n    - {x: 7, y: 7}\n    - {x: 8, y: 7}\n    whitePosition:\n    - {x: 3, y: 3}\n", added);
            Assert.Contains("  isPlayerBlack: 1\n  leftTurnCount: 2\n  difficulty: 3\n  description: 两子连线", added);

            // A second run loads puzzle 1, adds a black stone at (10, 10), changes the turn count,
            // difficulty and description, and writes them back to 1.asset.
            var written = ExampleRun.Local("activate btn_Mode", "click btn_Mode", "select PuzzleList 1", "click ClickLoad", "show", "cell 10 10",
                "click tog_TurnCount3", "type input_Difficulty 4", "type input_Description 三子", "click ClickWrite");
            // Screens[0] is taken right after the load, before (10, 10) is placed, so it holds
            // only the three saved stones.
            Assert.Equal("XXO", "" + ExampleRun.Stone(written.Screens[0], 7, 7) + ExampleRun.Stone(written.Screens[0], 8, 7) + ExampleRun.Stone(written.Screens[0], 3, 3));
            Assert.Equal(3, ExampleRun.Stones(written.Screens[0]).Count(c => c != '.'));
            Assert.Contains("  isPlayerBlack: 0\n  leftTurnCount: 3\n  difficulty: 4\n  description: 三子", File.ReadAllText(file));

            var loaded = ExampleRun.Local("activate btn_Mode", "click btn_Mode", "select PuzzleList 1", "click ClickLoad", "show");
            // A third run loads the rewritten puzzle and finds the stone added at (10, 10) as a
            // fourth stone.
            Assert.Equal('X', ExampleRun.Stone(loaded.Screens[0], 10, 10));
            Assert.Equal(4, ExampleRun.Stones(loaded.Screens[0]).Count(c => c != '.'));
        }
        finally
        {
            // Deleting in the finally block keeps a failed assertion from leaving puzzle 1 behind
            // for the loading test.
            File.Delete(file);
        }
    }

    [Fact]
    public void APuzzleAssetLoadsWithEveryFieldAndAMissingOneGivesNull()
    {
        // Puzzle.Load is called only after the working directory is the repository root.
        Directory.SetCurrentDirectory(ExampleRun.Root);

        var puzzle = Puzzle.Load(7);
        Assert.Equal("7", puzzle.name);
        Assert.Equal(new[] { V(6, 7), V(7, 7), V(8, 12), V(5, 2), V(9, 1) }, puzzle.pattern.blackPosition);
        Assert.Equal(new[] { V(3, 3), V(11, 11), V(12, 4) }, puzzle.pattern.whitePosition);
        // The only hint is (8, 7), the cell the puzzle-mode test slides (8, 12) into.
        Assert.Equal(new[] { V(8, 7) }, puzzle.HintPositions);
        Assert.True(puzzle.isPlayerBlack);
        Assert.Equal((3, 2), (puzzle.leftTurnCount, puzzle.difficulty));
        Assert.Equal("滑入一子，形成两处四连的威胁", puzzle.description);

        // A missing asset gives null, not an exception; this relies on puzzle 1 being absent.
        Assert.Null(Puzzle.Load(1));
    }
}
