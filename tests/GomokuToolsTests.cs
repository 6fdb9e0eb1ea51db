/*
 * Exercises the board editor, the two record strings, the keyboard debug tools and the per-side
 * player options, all from local mode through ExampleRun. Board reads several cells of one screen
 * into a single string, so one assert can compare a group of stones. The record test runs the
 * example twice: the first run copies its strings, which are logged after 已复制文本：. The second run
 * types them into input_Record.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The board editor, the record strings, the debug tools and the player options.</summary>
public class GomokuToolsTests
{
    static string Board(string screen, params (int x, int y)[] cells) =>
        string.Concat(cells.Select(c => ExampleRun.Stone(screen, c.x, c.y)));

    [Fact]
    public void TheEditorPlacesAndRemovesStonesWithItsBrushesAndReshapesTheBoard()
    {
        // Before btn_Mode is activated the editor is hidden; in edit mode W switches the brush
        // from black to white, and ChangeEditOption0 selects the empty brush, which clears stones.
        var run = ExampleRun.Local("show", "activate btn_Mode", "click btn_Mode", "hover 7 7", "show",
            "cell 7 7", "cell 8 7", "key W", "hover 3 3", "show",
            "cell 3 3", "click ChangeEditOption0", "hover 8 7", "show",
            "cell 8 7", "hover 3 3", "rightclick", "key B", "key Space", "wait 0", "show",
            "click ClickMove0", "click ClickHorizontalFlip", "click ClickVerticalFlip", "click ClickReverse", "show",
            "click ClickLoad", "show", "click ClickReturn", "show", "cell 7 14", "click ClickMove0", "show",
            "click btn_Mode", "cell 0 0", "show");
        var s = run.Screens;

        Assert.DoesNotContain("btn_Mode", s[0]);
        Assert.DoesNotContain("ChangeEditOption", s[0]);

        Assert.Contains("btn_Mode \"切换至游戏模式\"", s[1]);
        // #FFEA04 follows the name of whichever brush is selected.
        Assert.Contains("ChangeEditOption0 \"空\" ChangeEditOption1 \"黑\" #FFEA04 ChangeEditOption2 \"白\" ClickLoad", s[1]);
        Assert.Contains("PuzzleList=0 \"0\"", s[1]);
        Assert.Contains("hover black (7, 7)", s[1]);

        // Stones go down beside their own colour: the editor skips the game's rules.
        Assert.Equal("XX", Board(s[2], (7, 7), (8, 7)));
        Assert.Contains("hover white (3, 3)", s[2]);

        Assert.Equal('O', ExampleRun.Stone(s[3], 3, 3));
        Assert.Contains("ChangeEditOption0 \"空\" #FFEA04", s[3]);
        // With the empty brush selected, the hover shows a delete, and (8, 7) is cleared next.
        Assert.Contains("hover delete (8, 7)", s[3]);

        // Only (7, 7) is left after the delete brush on (8, 7) and the right click at (3, 3); by
        // this point the white brush is the selected one.
        Assert.Equal("X..", Board(s[4], (7, 7), (8, 7), (3, 3)));
        Assert.Contains("ChangeEditOption2 \"白\" #FFEA04", s[4]);

        // Up to (7, 8), flipped top to bottom to (7, 6), left to right stays, then the colours swap.
        Assert.Equal("O", Board(s[5], (7, 6)));
        Assert.Equal(1, ExampleRun.Stones(s[5]).Count(c => c != '.'));

        // ClickLoad replaces the edited board with puzzle 0, the entry selected in the list;
        // ClickReturn then restores the board as it was before the load.
        Assert.Equal("XXXO", Board(s[6], (6, 6), (8, 6), (9, 10), (7, 9)));
        Assert.Contains("已加载关卡0", run.Output);
        Assert.Equal(ExampleRun.Stones(s[5]), ExampleRun.Stones(s[7]));
        // A move that would take a stone off the board moves none.
        Assert.Equal("OO", Board(s[8], (7, 6), (7, 14)));
        Assert.Equal(2, ExampleRun.Stones(s[8]).Count(c => c != '.'));

        // Back in game mode, the button offers edit mode and the brushes are gone; black moves
        // next, and (0, 0) becomes the last move.
        Assert.Contains("btn_Mode \"切换至编辑模式\"", s[9]);
        Assert.DoesNotContain("ChangeEditOption", s[9]);
        Assert.Equal('X', ExampleRun.Stone(s[9], 0, 0));
        Assert.Contains("last (0, 0)", s[9]);
    }

    [Fact]
    public void ACopiedStepsStringReplaysTheGameAndACopiedPuzzleStringGivesTheSameBoard()
    {
        // Black places (7, 7), white places (3, 3), black places (10, 10), and white slides (3, 3)
        // to (3, 6); copied[0] is the steps string and copied[1] the puzzle string, in the order
        // they were clicked.
        var first = ExampleRun.Local("cell 7 7", "cell 3 3", "cell 10 10", "cell 3 3", "cell 3 6", "wait 0.5",
            "click CopyStepsString", "click CopyPuzzleString", "show");
        var copied = Regex.Matches(first.Output, "已复制文本：(\\S+)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray();

        var second = ExampleRun.Local("type input_Record " + copied[0], "click InputRecord", "wait 0.5", "show",
            "click ClickRestart", "type input_Record " + copied[1], "click InputPuzzleString", "show");

        Assert.Equal("XOX", Board(first.Screens[0], (7, 7), (3, 6), (10, 10)));
        Assert.Equal(ExampleRun.Stones(first.Screens[0]), ExampleRun.Stones(second.Screens[0]));
        // The steps replay reproduces the slide itself, so the moved-from marker appears as it did
        // in the first run.
        Assert.Contains("moved-from (3, 3)", second.Screens[0]);
        Assert.Equal(ExampleRun.Stones(first.Screens[0]), ExampleRun.Stones(second.Screens[1]));
    }

    [Fact]
    public void TheDebugToolsLogShapesColourStrategiesAndSearchOnAThread()
    {
        // Black: an open three in row 7 with sliders at (8, 2) and, in the second board, (9, 2).
        var run = ExampleRun.Local("type input_Record AG9wcSb/MLA=", "click InputPuzzleString", "key O", "key W", "wait 0", "show", "wait 0.1", "show",
            "key S", "wait 4", "key D", "wait 3",
            "type input_Record AG9wcSf/MLA=", "click InputPuzzleString", "key C", "key T",
            "type input_Record ALYUm8t1z/8gTaq7Yjc=", "click InputPuzzleString", "key S", "wait 0.5", "key P", "wait 2");
        var s = run.Screens;

        Assert.Contains("黑方 ActiveThree数量：1", run.Output);
        // (5, 7) and (9, 7) are the open cells at both ends of black's three in row 7.
        Assert.Contains("黑方致命点(5, 7)", run.Output);
        Assert.Contains("黑方致命点(9, 7)", run.Output);

        // W paints white's strategy while the key is down: stones and white's own neighbours
        // Unreach (red), its slides CanMove (blue), open cells CanAdd (green), the rest black.
        Assert.Contains("cell colours:", s[0]);
        Assert.Contains("  7 K K K K K G R R R G K K K K K\n", s[0]);
        Assert.Contains("  3 K G B R B G K G G G K K K K K\n", s[0]);
        // s[1] is printed 0.1 s later, after W has been released, so the colours are gone.
        Assert.DoesNotContain("cell colours:", s[1]);

        Assert.Contains("必胜策略：(8, 2)移动至(8, 6)", run.Output);
        Assert.Contains("防手：", run.Output);
        Assert.Contains("得分：0", run.Output);

        Assert.Contains("黑致命点：(9, 7)(TrueFalseTrueTrue)", run.Output);
        Assert.Contains("黑：(9, 3)", run.Output);

        // 搜索终止, together with a single 搜索完毕, means one search ran to its end and another was
        // stopped before finishing.
        Assert.Contains("搜索终止", run.Output);
        Assert.Single(Regex.Matches(run.Output, "搜索完毕"));
        Assert.DoesNotContain("Error", run.Output);
    }

    [Fact]
    public void ChoosingTheAIForTheSideToMoveMakesItPlay()
    {
        // With the AI playing black, it opens at (7, 7); the player's white (3, 3) draws a second
        // black stone within 3 s.
        var run = ExampleRun.Local("select BlackPlayer 1", "wait 2", "cell 3 3", "wait 3", "show",
            "select BlackPlayer 0", "select AILevel 3", "cell 0 14", "cell 14 0", "wait 1", "show");
        var s = run.Screens;

        Assert.Equal('X', ExampleRun.Stone(s[0], 7, 7));
        Assert.Equal(2, ExampleRun.Stones(s[0]).Count(c => c == 'X'));
        Assert.Equal('O', ExampleRun.Stone(s[0], 3, 3));
        Assert.Contains("BlackPlayer=1 \"AI\"", s[0]);

        // Black is a player again: white, then black, move by hand and nobody answers.
        Assert.Equal("OX", Board(s[1], (0, 14), (14, 0)));
        // Exactly the two stones placed by hand are added, so no AI move followed either of them.
        Assert.Equal(ExampleRun.Stones(s[0]).Count(c => c != '.') + 2, ExampleRun.Stones(s[1]).Count(c => c != '.'));
        Assert.Contains("BlackPlayer=0 \"玩家\" WhitePlayer=0 \"玩家\" AILevel=3 \"大师\"", s[1]);
    }
}
