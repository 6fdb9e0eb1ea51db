using Xunit;

/// <summary>The library's example scene: arrow, drags, tooltip, mesh and event notes.</summary>
public class LibrarySceneTests
{
    [Fact]
    public void TheLibrarySceneSetsItsArrowDragsShowsItsTooltipJittersItsMeshAndInvokesItsEvent()
    {
        var run = new ExampleRun("library", "show", "wait 0.2", "show",
            "drag Dragable 500 200", "drag DragableUI 50 60", "hover ShowWhenPointOn", "show", "hover Dragable", "show",
            "rightclick", "wait 0.1", "click UnityActionNote", "wait 0.1", "quit");
        var s = run.Screens;

        Assert.Contains("arrow Arrow from (100.00, 100.00, 0.00) to (400.00, 500.00, 0.00): turned 53.1, line 500.0 long at 250.0, head at 499.8, colour RGBA(1.000, 0.000, 0.000, 1.000)", s[0]);
        Assert.Contains("Dragable at (100.00, 100.00, 5.00)", s[0]);
        Assert.Contains("DragableUI at (300.00, 300.00, 0.00)", s[0]);
        Assert.Contains("ShowWhenPointOn: Tooltip hidden", s[0]);
        Assert.Contains("(-0.50, -0.50, 0.00)\n(0.50, -0.50, 0.00)", run.Output);
        Assert.NotEqual(Line(s[0], "MeshNote"), Line(s[1], "MeshNote"));

        Assert.Contains("Dragable at (500.00, 200.00, 5.00)", s[2]);
        Assert.Contains("DragableUI at (50.00, 60.00, 0.00)", s[2]);
        Assert.Contains("ShowWhenPointOn: Tooltip shown", s[2]);
        Assert.Contains("text ShowWhenPointOn/Tooltip \"提示\"", s[2]);
        Assert.Contains("ShowWhenPointOn: Tooltip hidden", s[3]);

        // Each left click (the drags press it too) runs both listeners; after the right click
        // only the persistent one is left.
        Assert.Contains("永久消息数量：1\n第一个永久消息：PersistentPrint，注册者是：UnityActionNote (ElbeMex.Note.UnityActionNote)", run.Output);
        Assert.Equal(3, run.Count("永久消息接收者收到：当前时间："));
        Assert.Equal(2, run.Count("临时消息接收者收到："));
        Assert.Contains("已移除所有监听者", run.Output);
    }

    static string Line(string screen, string start) => System.Array.Find(screen.Split('\n'), l => l.StartsWith(start));
}
