/*
 * Runs the library example scene on a script of inputs, then checks the screen captured at each
 * "show" and the printed output. It checks the arrow's geometry, where drags leave objects, the
 * tooltip state, a mesh note that changes over time and how many times each listener fires.
 * ArrowTests builds an Arrow by hand to check that a second SetArrow replaces the first turn.
 */
using ElbeMex;
using UnityEngine;
using Xunit;

/// <summary>The library's example scene: arrow, drags, tooltip, mesh and event notes.</summary>
public class LibrarySceneTests
{
    [Fact]
    public void TheLibrarySceneSetsItsArrowDragsShowsItsTooltipJittersItsMeshAndInvokesItsEvent()
    {
        // Screens holds one entry per "show", in order: s[0] at the start, s[1] 0.2 s later, s[2]
        // after the drags and the first hover, s[3] after hovering off, and s[4] at the end.
        var run = new ExampleRun("library", "show", "wait 0.2", "show",
            "drag Dragable 500 200", "drag DragableUI 50 60", "hover ShowWhenPointOn", "show", "hover Dragable", "show",
            "rightclick", "wait 0.1", "click UnityActionNote", "wait 0.1",
            "click DragableUI", "hover ShowWhenPointOn", "wait 0.1", "click DragableUI", "hover Dragable", "wait 0.1", "show", "quit");
        var s = run.Screens;

        // From (100, 100) to (400, 500) the offset is (300, 400), so the line is 500 long with its
        // midpoint 250 along, and atan2(400, 300) gives 53.1 degrees.
        Assert.Contains("arrow Arrow from (100.00, 100.00, 0.00) to (400.00, 500.00, 0.00): turned 53.1, line 500.0 long at 250.0, head at 499.8, colour RGBA(1.000, 0.000, 0.000, 1.000)", s[0]);
        Assert.Contains("Dragable at (100.00, 100.00, 5.00)", s[0]);
        Assert.Contains("DragableUI at (300.00, 300.00, 0.00)", s[0]);
        Assert.Contains("ShowWhenPointOn: Tooltip hidden", s[0]);
        Assert.Contains("(-0.50, -0.50, 0.00)\n(0.50, -0.50, 0.00)", run.Output);
        // The MeshNote line must differ 0.2 s apart; if neither screen had such a line, both
        // lookups would be null and this would fail.
        Assert.NotEqual(Line(s[0], "MeshNote"), Line(s[1], "MeshNote"));

        Assert.Contains("Dragable at (500.00, 200.00, 5.00)", s[2]);
        Assert.Contains("DragableUI at (50.00, 60.00, 0.00)", s[2]);
        Assert.Contains("ShowWhenPointOn: Tooltip shown", s[2]);
        Assert.Contains("text ShowWhenPointOn/Tooltip \"提示\"", s[2]);
        Assert.Contains("ShowWhenPointOn: Tooltip hidden", s[3]);
        // Picked up by a click, DragableUI follows the pointer and stays where the next click drops it.
        Assert.Contains("DragableUI at (0.00, 0.00, 0.00)", s[4]);

        // Each left click (the drags press it too) runs both listeners; after the right click
        // only the persistent one is left.
        Assert.Contains("永久消息数量：1\n第一个永久消息：PersistentPrint，注册者是：UnityActionNote (ElbeMex.Note.UnityActionNote)", run.Output);
        // Five left clicks reach the persistent listener: two drags, UnityActionNote, and
        // DragableUI twice. Only the two drags come before the right click, which gives two
        // temporary messages.
        Assert.Equal(5, run.Count("永久消息接收者收到：当前时间："));
        Assert.Equal(2, run.Count("临时消息接收者收到："));
        Assert.Contains("已移除所有监听者", run.Output);
    }

    static string Line(string screen, string start) => System.Array.Find(screen.Split('\n'), l => l.StartsWith(start));
}

[Collection("unity runtime")]
public class ArrowTests
{
    [Fact]
    public void ASecondSetArrowPointsTheArrowAtItsNewEndBelowTheStart()
    {
        UnityRuntime.Clear();
        var go = new GameObject("Arrow");
        new GameObject("ArrowHead", typeof(SpriteRenderer)).transform.SetParent(go.transform);
        new GameObject("Line", typeof(SpriteRenderer)).transform.SetParent(go.transform);
        var arrow = go.AddComponent<Arrow>();
        arrow.SetArrow(Vector3.zero, new Vector3(3, 4));
        arrow.SetArrow(Vector3.zero, new Vector3(3, -4));
        // (3, -4) normalised is (0.6, -0.8); had the second turn been added to the first 53.1
        // degrees, right would map to (1, 0).
        Assert.True(go.transform.rotation * Vector3.right == new Vector3(0.6f, -0.8f, 0));
    }
}
