/*
 * Drives the game through the TestKit helpers and checks what it leaves behind. Enter and
 * EnterRoute start a subject or a deep link, Run advances play by a span of seconds and Frames by
 * a count of frames, and Click presses a control. Results are read from the last scene in
 * StandIn.LoadedScenes, from Panel lookups by name, from Sent (the messages sent to the phone
 * app), from ResourceServer.Requests and from files under Util.DataPath. StandIn.Web can be
 * replaced by a function that gives each URL's bytes, or null, to script the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game's core and the start, driven as the phone app and the player do.</summary>
public class CoreTests : TestKit
{
    [Theory]
    [InlineData(1, "YYGroupMenuScene", true)]
    [InlineData(3, "SZ_ListPanel", false)]
    [InlineData(4, "SmallListPanel", false)]
    [InlineData(5, "PYMenu", true)]
    [InlineData(6, "ShapeListPanel", false)]
    [InlineData(8, "TownMenu", true)]
    [InlineData(10, "ThemePanel", false)]
    [InlineData(11, "CardCongMenu", true)]
    public void EnteringASubjectReachesItsFirstPanelOrScene(int cate, string first, bool isScene)
    {
        // Cates 1, 5, 8 and 11 are checked as the last scene loaded; the others must open a panel
        // found by its name.
        Enter(cate);
        if (isScene) Assert.Equal(first, StandIn.LoadedScenes.Last());
        else Assert.NotNull(Panel(first));
    }

    [Fact]
    public void ADeepLinkFetchesTheLevelWithProgressThenOpensIt()
    {
        EnterRoute(4, 3);
        // Exactly one request: serverUrl plus the section folder and the lower-case bundle name,
        // while the panel that opens is named "smalllevel3Panel"; the same relative path must then
        // exist under Util.DataPath.
        Assert.Equal(new[] { DownloadManager.serverUrl + "SX/smalllevel3panel" }, ResourceServer.Requests);
        Assert.True(File.Exists(Util.DataPath + "SX/smalllevel3panel"));
        Assert.Equal("正在下载（1/1m)", UnitySingleton<ResLoadingManager>.Instance.promptText.text);
        Assert.NotNull(Panel("smalllevel3Panel"));
    }

    [Fact]
    public void CancellingAStuckDownloadReturnsToThePhoneApp()
    {
        // The server gives the first of the letter section's bundles and then fails.
        StandIn.Web = url => url.EndsWith("/a") ? new byte[1] : null;
        EnterRoute(1, 1);
        // After 3.5 seconds with the download unfinished, the cancel button must be showing.
        Run(3.5f);
        var cancel = UnitySingleton<ResLoadingManager>.Instance.cancelBtn;
        Assert.True(cancel.gameObject.activeInHierarchy);
        Click(cancel);
        Run(1);
        // Cancelling sends exactly one quit message and goes back to MainScene.
        Assert.Single(Sent("get_unity_quit"));
        Assert.Equal("MainScene", StandIn.LoadedScenes.Last());
    }

    [Theory]
    [InlineData(4, "SmallListPanel")]
    [InlineData(5, null)]
    public void ASubjectsReturnEndsInUnityQuit(int cate, string closes)
    {
        Enter(cate);
        UnitySingleton<GameManager>.Instance.Return(cate);
        Run(0.5f);
        Assert.Single(Sent("get_unity_quit"));
        // A panel subject (4) must close its list panel and a scene subject (5) must load
        // MainScene; each sends exactly one quit message.
        if (closes != null) Assert.Null(Panel(closes));
        else Assert.Equal("MainScene", StandIn.LoadedScenes.Last());
    }

    [Fact]
    public void ReturnToMainFromTheJigsawClosesItsThemes()
    {
        Enter(10);
        // GameType.Main is passed here rather than the subject's own cate, yet one quit is still
        // sent and ThemePanel still closes.
        UnitySingleton<GameManager>.Instance.Return(GameType.Main);
        Run(0.5f);
        Assert.Single(Sent("get_unity_quit"));
        Assert.Null(Panel("ThemePanel"));
    }

    [Fact]
    public void ASoundListCallsBackAfterItsLastClipAndNotBefore()
    {
        bool done = false;
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new[] { "s01_begin", "c5_01" }, SoundType.Scene, false, () => done = true);
        // The two clips must together take longer than 1.9 seconds and at most 2.2, so the
        // callback is still false at 1.9 and true by 2.2, proving it waits for the second clip.
        Run(1.9f);
        Assert.False(done);
        Run(0.3f);
        Assert.True(done);
    }

    [Fact]
    public void APromptIsHeardAgainOnlyWhileThePlayerIsIdle()
    {
        var sound = UnitySingleton<SoundManager>.Instance;
        Func<bool> playing = () => sound.GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying);
        sound.PlaySound("SXSounds", new[] { "s02_q01" }, SoundType.Scene, true, null);
        // The 1.2 seconds let the prompt clip finish, so the player has been idle for repeatTime
        // minus 1; ResetTime restarts that count, another repeatTime minus 1 stays silent, and
        // only the next 1.2 seconds cross repeatTime and replay the prompt (with a repeatTime of
        // 5: idle 4, reset, silent 4, replay after 5.2).
        Run(1.2f + sound.repeatTime - 1);
        sound.ResetTime();
        Run(sound.repeatTime - 1);
        Assert.False(playing());
        Run(1.2f);
        Assert.True(playing());
        // A clip that does not repeat replaces the prompt: after it and a full repeatTime, nothing
        // may be playing.
        sound.PlaySound("SXSounds", new[] { "s02_right" }, SoundType.Scene, false, null);
        Run(1.2f + sound.repeatTime);
        Assert.False(playing());
    }

    [Fact]
    public void ABundleAlreadyThereIsNotFetchedAgain()
    {
        var progress = new List<string>();
        for (int i = 0; i < 2; i++)
        {
            UnitySingleton<DownloadManager>.Instance.Download("SX", new List<string> { "smalllevel1panel" }, (cur, total) => progress.Add(cur + "/" + total));
            Frames(2);
        }
        // The first call reports 0/1 before the fetch and 1/1 after it; the second finds the file
        // already there and reports 1/1 at once, with no second request.
        Assert.Equal(new[] { "0/1", "1/1", "1/1" }, progress);
        Assert.Single(ResourceServer.Requests);
    }

    [Fact]
    public void RandomNeverGivesAnExcludedValue()
    {
        for (int i = 0; i < 20; i++)
        {
            // From 0, 1, 2 with 0 and 2 excluded only 1 is left, so the upper bound is expected to
            // be exclusive; twenty rounds make a lucky pass unlikely.
            Assert.Equal(1, Util.Random(0, 3, new List<int> { 0, 2 }));
            Assert.Equal(2, Util.Random(1, 3, 1));
            // The grid of (0..1, 0..1) minus three points leaves only (1, 1).
            Assert.Equal(new Vector2(1, 1), Util.Random(0, 2, new List<Vector2> { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 0) }));
        }
    }

    [Fact]
    public void EveryPinyinItemHasItsLevelAndEveryPinyinItsBundle()
    {
        // The 79 items are the ten sections' levels, each once.
        var levels = new HashSet<int>();
        for (int index = 1; index <= 79; index++)
        {
            // Each flat index sets AppConst.sec_id and item_id; sec_id * 100 + item_id gives each
            // pair its own key (section 3, item 7 is 307), so 79 distinct keys mean no level is
            // reached twice.
            PYGetValue.SetPYClassValue(index);
            Assert.InRange(AppConst.item_id, 1, WordListInfo.GetLevelList(AppConst.sec_id).Count);
            levels.Add(AppConst.sec_id * 100 + AppConst.item_id);
        }
        Assert.Equal(79, levels.Count);
        Assert.Equal(79, Enumerable.Range(1, 10).Sum(sec => WordListInfo.GetLevelList(sec).Count));
        AppConst.cate_id = 5;
        // AppConst.sec_id is itself the loop counter, with cate_id set to 5 first, since
        // GetBundleList takes no arguments.
        for (AppConst.sec_id = 1; AppConst.sec_id <= 10; AppConst.sec_id++)
        {
            List<string> bundles = GetYYDownloadBundleList.GetBundleList();
            // Each level's bundle is "py" plus its lower-case name, so a level "Ba" must appear as
            // "pyba".
            foreach (string level in WordListInfo.GetLevelList(AppConst.sec_id)) Assert.Contains("py" + level.ToLower(), bundles);
        }
    }

    [Fact]
    public void TheHostShowsTheDeepLinksDownloadThenOpensTheLevel()
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured while Program.Main runs, and restored in finally so an
        // exception in Main does not leave later tests writing into this buffer.
        Console.SetOut(output);
        try { Program.Main(new[] { "--route", "4", "3", "--time", "1" }); }
        finally { Console.SetOut(console); }
        string text = output.ToString();
        int fetched = text.IndexOf("server: " + DownloadManager.serverUrl + "SX/smalllevel3panel");
        // The range needs the server line found (index 0 or more) and no later than the panel
        // line; a missing panel line gives -1 and fails the check.
        Assert.InRange(fetched, 0, text.IndexOf("panel: smalllevel3Panel"));
    }
}
