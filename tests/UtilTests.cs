/*
 * Checks small helpers: MathUtil's chances and random picks, ResolutionCheck's orientation and
 * aspect, CopyText, and the conversions on OperationOverride.Box. The random checks repeat each
 * call hundreds of times and assert only bounds and frequencies.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeMex;
using ElbeMex.Note;
using UnityEngine;
using Xunit;

public class UtilTests
{
    [Fact]
    public void PercentsAndWeightedDrawsStayWithinTheirBounds()
    {
        Assert.False(Enumerable.Range(0, 200).Any(_ => MathUtil.Percent(0)));
        Assert.True(Enumerable.Range(0, 200).All(_ => MathUtil.Percent(100)));
        Assert.Equal(7, MathUtil.GetRandomValue(7));
        Assert.Contains(MathUtil.GetRandomValue("a", "b"), new[] { "a", "b" });
        int call = 0;
        // 2.5 is (1 + 2 + 3 + 4) / 4, the mean of four calls of the counting function.
        Assert.Equal(2.5f, MathUtil.PercentCalcualate(() => ++call, 4));

        // Keys are weights: with 10 against 30, both values show up in 400 draws and the heavier
        // one shows up more often.
        var weighted = new Dictionary<int, string> { { 10, "rare" }, { 30, "common" } };
        var draws = Enumerable.Range(0, 400).Select(_ => MathUtil.GetRandomValueByPercent(weighted)).ToList();
        Assert.Equal(new[] { "common", "rare" }, draws.Distinct().OrderBy(d => d));
        Assert.True(draws.Count(d => d == "common") > draws.Count(d => d == "rare"));
        Assert.Equal("only", MathUtil.GetRandomValueByPercent(new Dictionary<int, string> { { 5, "only" } }));
    }

    [Fact]
    public void TheAspectIsTheLongerSideOverTheShorterAndASquareIsPortrait()
    {
        Screen.SetResolution(1920, 1080, true);
        Assert.True(ResolutionCheck.IsLandScape());
        Assert.Equal(1920f / 1080, ResolutionCheck.GetAspect(), 4);
        Screen.SetResolution(1080, 1920, true);
        Assert.False(ResolutionCheck.IsLandScape());
        // The aspect is the longer side over the shorter either way, about 1.7778, compared to
        // four places.
        Assert.Equal(1920f / 1080, ResolutionCheck.GetAspect(), 4);
        Screen.SetResolution(800, 800, true);
        Assert.False(ResolutionCheck.IsLandScape());
        // Screen is shared static state, so the test restores 1920 by 1080 at the end.
        Screen.SetResolution(1920, 1080, true);
    }

    [Fact]
    public void CopyTextPutsTheTextOnTheClipboard()
    {
        CommonUtil.CopyText("复制的文字");
        Assert.Equal("复制的文字", GUIUtility.systemCopyBuffer);
    }

    [Fact]
    public void ABoxTurnsIntoItsVolumeAndAnIntIntoACube()
    {
        // The implicit conversion to int gives the volume, 2 × 3 × 4 = 24; the explicit conversion
        // from int gives a cube.
        int volume = new OperationOverride.Box(2, 3, 4);
        var cube = (OperationOverride.Box)3;
        Assert.Equal(24, volume);
        Assert.Equal((3, 3, 3), (cube.length, cube.width, cube.height));
        Assert.Equal("箱子的长3, 宽3, 高3", cube.ToString());
    }
}
