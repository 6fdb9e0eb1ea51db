/*
 * Tests for the audio manager, the UI manager's panel registry, delayed panel callbacks and the
 * paging scroll view, all run against the Unity runtime imitation. Each test first calls
 * UnityRuntime.Clear so that objects, resources and log text from earlier tests are gone. It then
 * registers the assets it needs with Resources.Register and checks log output captured by
 * UnityRuntime.Logged. Scenes are built inside Host.LoadScene. The tests expect setup such as
 * panel registration to see the fields that the lambda assigns after AddComponent.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeMex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one at a time, so these tests never share the global
/// runtime with another test running in parallel.
/// </summary>
[Collection("unity runtime")]
public class AudioAndPanelTests
{
    [Fact]
    public void AudioManagerPlaysSoundsAndMusicOnTheirOwnSources()
    {
        UnityRuntime.Clear();
        Resources.Register("Audio/L5Ding", AudioClip.Create("L5Ding", 1, 1, 44100, false));
        Resources.Register("Music/L5Song", AudioClip.Create("L5Song", 1, 1, 44100, false));
        var audio = AudioManager.Instance;

        // PlaySound takes a bare name and finds the clip registered under Audio/, while PlayMusic
        // takes the full resource path; each play logs one line with the clip name.
        Assert.Equal("[audio] L5Ding\n[audio] L5Song\n", UnityRuntime.Logged(() =>
        {
            audio.PlaySound("L5Ding");
            audio.PlayMusic("Music/L5Song", true);
        }));
        audio.MusicVolume = 0.25f;
        audio.SoundVolume = 0.5f;
        Assert.Equal((0.25f, 0.5f), (audio.MusicVolume, audio.SoundVolume));
        Assert.NotNull(Object.FindObjectOfType<AudioListener>());

        audio.SoundOff();
        // Turning sound off leaves music on, and a sound played while it is off logs nothing.
        Assert.Equal((false, true), (audio.IsSoundOn, audio.IsMusicOn));
        Assert.Equal("", UnityRuntime.Logged(() => audio.PlaySound("L5Ding")));
        audio.SoundOn();
        Assert.Equal("[audio] L5Ding\n", UnityRuntime.Logged(() => audio.PlaySound("L5Ding")));

        var sources = audio.GetComponents<AudioSource>();
        // Exactly one source holds the music clip, and the true passed to PlayMusic made it loop.
        var music = sources.Single(s => s.clip != null && s.clip.name == "L5Song");
        Assert.True(music.loop);
        audio.MusicOff();
        Assert.Equal((false, false), (audio.IsMusicOn, music.isPlaying));
        audio.MusicOn();
        Assert.Equal((true, true), (audio.IsMusicOn, music.isPlaying));
        audio.PauseMusic();
        Assert.False(music.isPlaying);
        audio.ResumeMusic();
        Assert.True(music.isPlaying);
        audio.StopMusic();
        Assert.False(music.isPlaying);

        // Disabled and enabled again, it adds no more sources.
        audio.gameObject.SetActive(false);
        audio.gameObject.SetActive(true);
        Assert.Equal(2, audio.GetComponents<AudioSource>().Length);
    }

    /// <summary>
    /// Records each show and hide together with whether its object was active at that moment, which
    /// shows whether the manager switched the object before or after calling the panel.
    /// </summary>
    class Page : UIPanel
    {
        public List<string> calls = new List<string>();
        public override void ShowPanel(UIData data) => calls.Add("show " + gameObject.activeSelf);
        public override void HidePanel() => calls.Add("hide " + gameObject.activeSelf);
    }

    class OtherPage : Page { }

    static GameObject Panel<T>(string name) where T : UIPanel
    {
        var go = new GameObject(name);
        go.AddComponent<T>();
        return go;
    }

    [Fact]
    public void UIManagerShowsHidesAndFindsPanelsByType()
    {
        UnityRuntime.Clear();
        var manager = new GameObject("UIManager");
        string log = "";
        Host.LoadScene(() =>
        {
            var ui = manager.AddComponent<UIManager>();
            // Plain carries no UIPanel, so only two of these three objects become panels; all of
            // them start inactive.
            ui.PanelGOList = new List<GameObject> { Panel<Page>("Page"), Panel<OtherPage>("Other"), new GameObject("Plain") };
            ui.PanelGOList.ForEach(p => p.SetActive(false));
        });
        var uiManager = manager.GetComponent<UIManager>();

        uiManager.ShowPanel<OtherPage>();
        var other = uiManager.GetPanel<OtherPage>();
        Assert.Equal(new[] { "show True" }, other.calls);
        uiManager.HidePanel<OtherPage>();
        // HidePanel<T> deactivated the object before calling HidePanel, hence False, while
        // ShowPanel<T> had activated it first.
        Assert.Equal(new[] { "show True", "hide False" }, other.calls);

        // The first panel that is a Page wins: the Page itself, before OtherPage.
        uiManager.ShowPanel<Page>();
        Assert.Equal("Page", uiManager.GetPanel<Page>().name);
        log = UnityRuntime.Logged(() => uiManager.HideAll());
        // HideAll, unlike HidePanel<T>, calls the panel's HidePanel while the object is still
        // active and deactivates it afterwards.
        Assert.Equal("hide True", uiManager.GetPanel<Page>().calls.Last());
        Assert.False(uiManager.GetPanel<Page>().gameObject.activeSelf);
        Assert.Contains("Page (AudioAndPanelTests+Page)", log);
        Assert.Equal(2, uiManager.Panels.Count);
        // Asking for a type with no registered panel logs the not-found message.
        Assert.Contains("未找到UIPanel：", UnityRuntime.Logged(() => uiManager.ShowPanel<ElbeMex.ChessBoard.Example.GamePanel>()));

        Resources.Register("L6UI/A", Panel<Page>("A"));
        Resources.Register("L6UI/B", new GameObject("B"));
        // Every resource under L6UI is loaded and only those carrying a UIPanel are kept; the
        // panels registered earlier are no longer listed afterwards.
        uiManager.RegisterFromAssetPath("L6UI");
        Assert.Equal(new[] { "A" }, uiManager.Panels.Select(p => p.name));
    }

    [Fact]
    public void UIManagerLogsWhatHasNoPanel()
    {
        UnityRuntime.Clear();
        string log = UnityRuntime.Logged(() => Host.LoadScene(() =>
            new GameObject("UIManager").AddComponent<UIManager>().PanelGOList = new List<GameObject> { new GameObject("Plain") }));
        Assert.Contains("Warning: Plain (UnityEngine.GameObject)物体上没有挂载没有UIPanel", log);
    }

    [Fact]
    public void ADelayRunsAfterItsTimeUnlessThePanelIsHiddenFirst()
    {
        UnityRuntime.Clear();
        var kept = new GameObject("Kept").AddComponent<Page>();
        var hidden = new GameObject("Hidden").AddComponent<Page>();
        var ran = new List<string>();
        kept.Delay(0.2f, () => ran.Add("kept"));
        hidden.Delay(0.2f, () => ran.Add("hidden"));
        // Run advances simulated time: 0.1 s falls short of the 0.2 s delay, and the later 0.3 s
        // brings the total to 0.4 s. Hiding the panel in between drops its pending delay.
        UnityRuntime.Run(0.1f);
        Assert.Empty(ran);
        hidden.Hide();
        UnityRuntime.Run(0.3f);
        Assert.Equal(new[] { "kept" }, ran);
        Assert.Equal("hide True", hidden.calls.Single());
    }

    [Fact]
    public void TheScrollViewPagesOneCellAndItsSpacingAtATime()
    {
        UnityRuntime.Clear();
        var pages = new List<int>();
        SlideScrollView view = null;
        Host.LoadScene(() =>
        {
            var go = new GameObject("View", typeof(RectTransform));
            var content = new GameObject("Content", typeof(RectTransform), typeof(HorizontalLayoutGroup));
            content.transform.SetParent(go.transform);
            content.GetComponent<HorizontalLayoutGroup>().spacing = 20;
            view = go.AddComponent<SlideScrollView>();
            // Adding the view also gave the object a ScrollRect, which is pointed at the content
            // here.
            go.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
            view.horizontalLayoutGroup = content.GetComponent<HorizontalLayoutGroup>();
            view.cellLength = 200;
            view.totalItemNum = 3;
            view.onPageIndexChanged.AddListener(pages.Add);
        });
        var contentTransform = view.GetComponent<ScrollRect>().content;

        // Each page is cellLength plus spacing, 200 + 20 = 220 wide. With three items, the third
        // call finds no page after index 2, so the content ends at -2 × 220 = -440.
        view.ToNextPage();
        view.ToNextPage();
        view.ToNextPage();
        UnityRuntime.Run(0.3f);
        Assert.Equal(-440, contentTransform.localPosition.x, 3);

        Input.mousePosition = new Vector3(100, 0);
        // Null event data works because the drag distance comes from Input.mousePosition; moving
        // right by 300 goes back one page, to -220.
        view.OnBeginDrag(null);
        Input.mousePosition = new Vector3(400, 0);
        view.OnEndDrag(null);
        UnityRuntime.Run(0.3f);
        Assert.Equal(-220, contentTransform.localPosition.x, 3);

        view.ToLastPage();
        view.ToLastPage();
        view.OnBeginDrag(null);
        view.OnEndDrag(null);
        // Init returns the content to 0 wherever the drags left it.
        view.Init();
        Assert.Equal(0, contentTransform.localPosition.x, 3);
        Assert.Equal(new[] { 0, 1, 2, 1, 0, 0 }, pages);
    }
}
