/*
 * Drives the gomoku scene's game against the AI through ExampleRun and checks the screens each
 * "show" printed, in order, together with the whole console output. Each test runs its full
 * command script before any assertion, then reads the screens by index, so adding or removing a
 * "show" shifts every later index. The waits are sized so that a screen lands either while the AI
 * is still thinking or after it has answered.
 */
using System.Linq;
using Xunit;

/// <summary>The game against the AI, from the gomoku scene.</summary>
public class GomokuAITests
{
    [Fact]
    public void TheAIAnswersAtTheChosenLevelTakesTheSideToMoveAndUndoTakesBackItsAnswerToo()
    {
        // The three raises take the level from the lowest to the highest, and the three lowers
        // bring it back, so each level's label and the disabled arrow at each end appear on a
        // screen.
        var run = new ExampleRun("gomoku", "click ToAIMode", "wait 2", "show",
            "click HigherAILevel", "show", "click HigherAILevel", "show", "click HigherAILevel", "show",
            "click LowerAILevel", "click LowerAILevel", "click LowerAILevel", "show",
            "cell 7 7", "wait 0.1", "show", "wait 3", "show", "click ClickUndo", "show",
            "click SwitchPlayer", "wait 1.5", "show", "quit");
        var s = run.Screens;

        Assert.Contains("txt_ModeTip \"人机模式\"", s[0]);
        Assert.Contains("txt_CurrentLevel \"简单\"", s[0]);
        // At the lowest level only the lower arrow is marked (off); at the highest level, in s[3],
        // only the higher arrow is.
        Assert.Contains("LowerAILevel \"<\" (off) HigherAILevel \">\" CopyStepsString", s[0]);
        Assert.Contains("txt_CurrentLevel \"中等\"", s[1]);
        Assert.Contains("LowerAILevel \"<\" HigherAILevel \">\" CopyStepsString", s[1]);
        Assert.Contains("txt_CurrentLevel \"困难\"", s[2]);
        Assert.Contains("txt_CurrentLevel \"大师\"", s[3]);
        Assert.Contains("LowerAILevel \"<\" HigherAILevel \">\" (off) CopyStepsString", s[3]);
        Assert.Contains("txt_CurrentLevel \"简单\"", s[4]);

        // s[5] is printed 0.1 s after the player's stone at (7, 7), while the AI is still
        // thinking; s[6], taken 3 s later, holds its single white answer.
        Assert.Contains("TurnTip/Text \"AI正在思考…\"", s[5]);
        Assert.Equal(1, ExampleRun.Stones(s[6]).Count(c => c == 'O'));
        Assert.Contains("TurnTip/Text \"玩家回合\"", s[6]);
        Assert.Contains("AI执行：", run.Output);

        // Undo takes back the AI's answer along with the player's stone, leaving all 225 cells of
        // the 15 by 15 board empty.
        Assert.Equal(new string('.', 225), ExampleRun.Stones(s[7]));

        // The AI now plays black: on an empty board it takes the centre.
        Assert.Equal('X', ExampleRun.Stone(s[8], 7, 7));
        Assert.Contains("TurnTip/Text \"玩家回合\"", s[8]);
    }

    [Fact]
    public void TheStopButtonShowsAfterTenSecondsOfThoughtAndMakesTheAIPlayItsBestMoveSoFar()
    {
        // A spread-out middle game that takes the Master AI well over a minute to search.
        var run = new ExampleRun("gomoku", "click ToAIMode", "wait 2", "type input_Record ALYUm8t1z/8gTaq7Yjc=", "click InputPuzzleString",
            "click HigherAILevel", "click HigherAILevel", "click HigherAILevel", "cell 13 3", "wait 8", "show", "wait 6", "show",
            "click btn_StopThinking", "wait 1", "show", "quit");
        var s = run.Screens;

        // At 8 s the stop button is not shown yet; by 14 s it is, and the board has not changed,
        // so the AI is still searching.
        Assert.DoesNotContain("btn_StopThinking", s[0]);
        Assert.Contains("buttons: btn_StopThinking \"停止思考\"", s[1]);
        Assert.Equal(ExampleRun.Stones(s[0]), ExampleRun.Stones(s[1]));
        Assert.DoesNotContain("btn_StopThinking", s[2]);
        Assert.Equal(6, ExampleRun.Stones(s[0]).Count(c => c == 'O'));
        Assert.Contains("AI执行：", run.Output);
        // After the stop the AI has moved, so the board no longer matches s[1].
        Assert.NotEqual(ExampleRun.Stones(s[1]), ExampleRun.Stones(s[2]));
    }

    [Fact]
    public void StoppedWhileItsCheckmateSearchesRunTheAIWaitsForItsMainSearchsFirstMove()
    {
        // Here the Master AI's checkmate searches take about 20 s before the main search starts.
        var run = new ExampleRun("gomoku", "click ToAIMode", "wait 2", "type input_Record AKBlqTd0gGFR/zJkmmCQXTSD", "click InputPuzzleString",
            "click HigherAILevel", "click HigherAILevel", "click HigherAILevel", "cell 4 3", "wait 13", "click btn_StopThinking", "wait 1", "show",
            "wait 25", "show", "quit");
        var s = run.Screens;

        // The stop at 13 s does not end the turn: 1 s later the AI is still thinking, and the
        // player's turn comes back only within the next 25 s.
        Assert.Contains("TurnTip/Text \"AI正在思考…\"", s[0]);
        Assert.Contains("TurnTip/Text \"玩家回合\"", s[1]);
        Assert.Contains("敌方必胜手", run.Output);
        Assert.True(run.Output.IndexOf("敌方必胜手") < run.Output.IndexOf("AI执行："));
    }
}
