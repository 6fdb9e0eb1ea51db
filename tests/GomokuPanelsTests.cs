/*
 * Checks the gomoku scene's panels and popups: the exit popup opened by Home, the four help pages
 * and the info popup. A popup prints a mask value beside it. Each test samples the screen once
 * shortly after opening, when that value is still between 0.00 and 0.39, and again after it has
 * reached 0.40. Escape depends on the panel: on the game panel it reopens the exit popup, on the
 * help panel it returns to the start screen, and on the start screen it ends the process.
 */
using Xunit;

/// <summary>Home and its exit popup, the help pages and the info popup, from the gomoku scene.</summary>
public class GomokuPanelsTests
{
    [Fact]
    public void HomeOpensTheExitPopupWhichGoesBackToStartAndEscapeOnTheStartScreenQuits()
    {
        var run = new ExampleRun("gomoku", "click ToLocalMode", "wait 2", "cell 7 7", "click ClickHome", "wait 0.2", "show",
            "wait 0.6", "show", "click Hide", "show", "key Escape", "wait 0.7", "show",
            "click ClickConfirm", "wait 2.5", "show", "key Escape", "wait 1", "show");
        var s = run.Screens;

        // 0.2 s after Home the mask is still fading in, so the pattern accepts any value from 0.00
        // to 0.39.
        Assert.Matches(@"panels: GamePanel \(masks open\) ExitPopup \(mask 0\.[0-3]\d\)", s[0]);
        Assert.Contains("ExitPopup (mask 0.40)", s[1]);
        Assert.Contains("ClickConfirm \"确定\" Hide \"取消\"", s[1]);
        // The trailing newline checks that Hide closed the popup and nothing follows the game
        // panel.
        Assert.Contains("panels: GamePanel (masks open)\n", s[2]);
        Assert.Contains("panels: GamePanel (masks open) ExitPopup (mask 0.40)", s[3]);
        Assert.Contains("panels: StartPanel (masks open)\n", s[4]);
        // Confirming leaves the game; the start screen prints no board.
        Assert.DoesNotContain("board:", s[4]);
        // Escape on the start screen quits, so the last show never runs.
        Assert.Equal(5, s.Length);
    }

    [Fact]
    public void TheHelpPagesTurnOneByOneAndLeadBackToTheStartScreen()
    {
        // The pages go 1, 2, then two clicks to 4, back one to 3, and forward to 4 again, where
        // BackToStart replaces the next-page button.
        var run = new ExampleRun("gomoku", "click ToHelpPage", "wait 2", "show",
            "click ToNextPage", "wait 0.4", "show", "click ToNextPage", "click ToNextPage", "wait 0.4", "show",
            "click ToLastPage", "wait 0.4", "show", "click ToNextPage", "wait 0.4", "click BackToStart", "wait 2.5", "show",
            "click ToHelpPage", "wait 2", "key Escape", "wait 2.5", "show", "quit");
        var s = run.Screens;

        Assert.Contains("panels: HelpPanel (masks open)", s[0]);
        Assert.Contains("pageIndex \"1/4\"", s[0]);
        Assert.Contains("Content/Page1 \"黑白双方轮流落子，四子连成一线者获胜。\" at (0, 0)", s[0]);
        // On page 1 the previous-page button is off; the newline checks that no other button
        // follows.
        Assert.Contains("buttons: ToLastPage \"上一页\" (off) ToNextPage \"下一页\"\n", s[0]);

        Assert.Contains("pageIndex \"2/4\"", s[1]);
        Assert.Contains("Content/Page2 \"落子处周围八格内不能有己方棋子。\" at (0, 0)", s[1]);
        Assert.Contains("buttons: ToLastPage \"上一页\" ToNextPage \"下一页\"\n", s[1]);

        Assert.Contains("pageIndex \"4/4\"", s[2]);
        Assert.Contains("Content/Page4", s[2]);
        Assert.Contains("buttons: ToLastPage \"上一页\" BackToStart \"返回\"\n", s[2]);

        Assert.Contains("pageIndex \"3/4\"", s[3]);
        Assert.Contains("buttons: ToLastPage \"上一页\" ToNextPage \"下一页\"\n", s[3]);

        Assert.Contains("panels: StartPanel (masks open)\n", s[4]);
        // s[5] comes from Escape on the help panel, which returns to the start screen just as
        // BackToStart does.
        Assert.Contains("panels: StartPanel (masks open)\n", s[5]);
    }

    [Fact]
    public void TheInfoPopupOpensOverTheStartScreenAndCloses()
    {
        var run = new ExampleRun("gomoku", "wait 1.5", "click ToInfoPage", "wait 0.2", "show", "wait 0.6", "show", "click Hide", "show", "quit");
        var s = run.Screens;

        // The same fade check as the exit popup: at 0.2 s the mask has not reached 0.40.
        Assert.Matches(@"panels: StartPanel \(masks open\) InfoPopup \(mask 0\.[0-3]\d\)", s[0]);
        Assert.Contains("InfoPopup (mask 0.40)", s[1]);
        Assert.Contains("InfoPopup/txt_Info \"四子棋：四子连线获胜，棋子可以滑动。\"", s[1]);
        Assert.Contains("panels: StartPanel (masks open)\n", s[2]);
    }
}
