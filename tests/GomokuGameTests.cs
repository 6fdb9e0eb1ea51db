/*
 * Plays the two-player mode through ExampleRun.Local, which enters local mode, waits, runs the
 * given commands and then quits. It checks the printed screens, the stone letters read from them
 * and the count of logged lines. The tests cover the start screen's animation and the rule that
 * bars a stone next to its own colour. They also cover white's one unrestricted placement,
 * sliding, four-in-a-row wins, undo and restart, and the sound each action logs. Cell commands
 * take (x, y) in the same order Stone reads them.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The two-player game, started from the gomoku scene and played by its commands.</summary>
public class GomokuGameTests
{
    [Fact]
    public void TheStartScreenSlidesItsTitlesInAndOpensItsMasks()
    {
        // At 0.3 s the masks are still closed and the third title has not reached its place; by
        // 1.8 s both have happened.
        var run = new ExampleRun("gomoku", "wait 0.3", "show", "wait 1.5", "show", "quit");

        Assert.Contains("panels: StartPanel (masks closed)", run.Screens[0]);
        Assert.DoesNotContain("\"棋\" at (225, 0)", run.Screens[0]);
        Assert.Contains("panels: StartPanel (masks open)", run.Screens[1]);
        Assert.Contains("StartPanel/Title0 \"四\" at (-225, 0)", run.Screens[1]);
        Assert.Contains("StartPanel/Title1 \"子\" at (0, 0)", run.Screens[1]);
        Assert.Contains("StartPanel/Title2 \"棋\" at (225, 0)", run.Screens[1]);
        Assert.Contains("buttons: ToLocalMode \"双人模式\" ToAIMode \"人机模式\"", run.Screens[1]);
    }

    [Fact]
    public void PlayersTakeTurnsNoStoneBesideItsOwnColourAndWhiteHasOneUnlimitedPlacement()
    {
        // Black takes (7, 7) and white takes (3, 3); black's (8, 8) is refused because it touches
        // (7, 7) diagonally, so the turn stays with black.
        var run = ExampleRun.Local("cell 7 7", "cell 3 3", "cell 8 8", "show",
            "cell 10 10", "show", "cell 3 4", "cell 12 12", "cell 4 4", "show",
            "click ClickRestart", "cell 7 7", "cell 3 3", "cell 10 10", "cell 1 1", "cell 12 12", "cell 3 4", "show");
        var s = run.Screens;

        Assert.Contains("panels: GamePanel (masks open)", s[0]);
        Assert.Contains("txt_ModeTip \"双人模式\"", s[0]);
        Assert.Equal(('X', 'O', '.'), (ExampleRun.Stone(s[0], 7, 7), ExampleRun.Stone(s[0], 3, 3), ExampleRun.Stone(s[0], 8, 8)));
        Assert.Contains("txt_Child \"无法在此处落子！\"", s[0]);
        Assert.Contains("TurnTip/Text \"玩家回合\"", s[0]);

        // After black's (10, 10), white has its unlimited turn: (3, 4), next to white's own (3,
        // 3), is accepted, and the later (4, 4) is refused because the unlimited placement has
        // been spent.
        Assert.Contains("TurnTip/Text \"玩家回合（无限制回合）\"", s[1]);
        Assert.Equal(('O', '.'), (ExampleRun.Stone(s[2], 3, 4), ExampleRun.Stone(s[2], 4, 4)));
        Assert.Contains("txt_Child \"无法在此处落子！\"", s[2]);

        // Unused, the unlimited placement is gone at turn 5.
        Assert.Equal(('O', 'X', '.'), (ExampleRun.Stone(s[3], 1, 1), ExampleRun.Stone(s[3], 12, 12), ExampleRun.Stone(s[3], 3, 4)));
        // After the restart, white spends turn 4 at (1, 1), away from its own stone, so at its
        // next turn (3, 4), next to (3, 3), is refused.
        Assert.Contains("txt_Child \"无法在此处落子！\"", s[3]);
    }

    [Fact]
    public void AClickOnOnesOwnStoneShowsItsTargetsAndAClickOnATargetSlidesItThere()
    {
        // Clicking black's own (7, 7) selects it instead of placing a stone; (7, 10) is one of its
        // targets, so black then slides there.
        var run = ExampleRun.Local("cell 7 7", "cell 3 3", "cell 7 7", "show",
            "cell 7 10", "wait 0.5", "show",
            "cell 3 3", "cell 9 9", "show");
        var s = run.Screens;

        string targets = Regex.Match(s[0], "target ([^;]*);").Groups[1].Value;
        // 28 targets: the stone slides only in the four straight directions, and each of them is 7
        // empty cells long from the centre of this board.
        Assert.Equal(28, Regex.Matches(targets, @"\(").Count);
        Assert.Contains("(7, 14)", targets);
        Assert.Contains("(0, 7)", targets);
        Assert.Contains("hover blue (7, 7)", s[0]);
        Assert.Contains("txt_Child \"移动棋子\"", s[0]);

        // The slide empties (7, 7), and the screen marks both where the stone came from and the
        // last move.
        Assert.Equal(('.', 'X'), (ExampleRun.Stone(s[1], 7, 7), ExampleRun.Stone(s[1], 7, 10)));
        Assert.Contains("moved-from (7, 7)", s[1]);
        Assert.Contains("last (7, 10)", s[1]);

        // With white's (3, 3) selected, (9, 9) is not on one of its four lines, so the click is
        // refused with an error sound instead of being taken as a placement; the board is
        // unchanged and the targets are gone.
        Assert.Equal(ExampleRun.Stones(s[1]), ExampleRun.Stones(s[2]));
        Assert.DoesNotContain("target", s[2]);
        Assert.Equal(1, run.Count("[audio] Error"));
    }

    [Fact]
    public void FourInARowWinsBlinksAndEndsTheGame()
    {
        // Black places (2, 5) and (4, 5), slides (3, 8) down to (3, 5) and (5, 8) down to (5, 5),
        // completing row 5; each white stone is kept apart from the other white stones.
        var run = ExampleRun.Local("cell 2 5", "cell 10 12", "cell 4 5", "cell 12 12", "cell 3 8", "cell 10 10",
            "cell 3 8", "cell 3 5", "cell 12 10", "cell 5 8", "cell 14 14", "cell 5 8", "cell 5 5",
            "wait 0.35", "show", "wait 1.5", "show", "cell 0 0", "cell 13 2", "show", "click ClickRestart", "wait 0.5", "hover 7 7", "show");
        var s = run.Screens;

        Assert.Contains("TurnTip/Text \"黑棋获胜\"", s[1]);
        Assert.Contains("win (2, 5) (3, 5) (4, 5) (5, 5);", s[1]);
        Assert.Contains("win", s[0]);
        // Clicks made after the game has ended change nothing on the board.
        Assert.Equal(ExampleRun.Stones(s[1]), ExampleRun.Stones(s[2]));
        // The presses after the game ended leave no held-down hints for the next game's hovers.
        Assert.Contains("tips: hover black (7, 7);", s[3]);
    }

    [Fact]
    public void UndoTakesBackTheLastStepAndRestartStartsANewGame()
    {
        // Black places (7, 7), white places (3, 3) and black slides (7, 7) to (7, 10); the first
        // undo takes back the slide and the second takes back white's placement.
        var run = ExampleRun.Local("cell 7 7", "cell 3 3", "cell 7 7", "cell 7 10", "wait 0.5", "click ClickUndo", "wait 0.5", "show",
            "click ClickUndo", "show", "click ClickRestart", "show");
        var s = run.Screens;

        Assert.Equal(('X', '.', 'O'), (ExampleRun.Stone(s[0], 7, 7), ExampleRun.Stone(s[0], 7, 10), ExampleRun.Stone(s[0], 3, 3)));
        Assert.Equal(2, run.Count("返回到上一步\n"));
        Assert.Contains("last (3, 3)", s[0]);

        Assert.Equal('.', ExampleRun.Stone(s[1], 3, 3));
        Assert.Contains("last (7, 7)", s[1]);

        Assert.Equal(new string('.', 225), ExampleRun.Stones(s[2]));
        Assert.Contains("TurnTip/Text \"玩家回合\"", s[2]);
        Assert.Contains("text PlayerTip/txt_Child \"新一局游戏\"", s[2]);
        Assert.Equal(2, run.Count("新一局游戏\n"));
    }

    [Fact]
    public void EachActionPlaysItsSound()
    {
        var run = ExampleRun.Local("cell 7 7", "cell 3 3", "cell 7 7", "cell 7 10", "cell 3 3", "cell 9 9", "click ClickUndo", "click ClickRestart");

        var sounds = Regex.Matches(run.Output, @"\[audio\] (\w+)").Cast<Match>().Select(m => m.Groups[1].Value);
        // Selecting one's own stone plays no sound; the list is compared whole, so each sound must
        // occur exactly this many times and in this order.
        Assert.Equal(new[] { "Button", "Add", "Add", "Move", "Error", "Error", "Restart" }, sounds);
    }
}
