/*
 * Exercises three games by building their panels in code and replying to the phone app's lock
 * questions. RegisterPT and RegisterRZK create Prefab objects with the children each panel looks
 * up, and Scene registers whole scenes under a name. OpenPicture, Scatter, Slots, DragTo and Solve
 * then walk a jigsaw from the theme list to a finished picture. Lock questions are taken from Sent
 * as get_one_lock_status or get_all_lock_status messages and answered through Answer, while Frames
 * and StandIn.Run let openings and moves finish before the asserts.
 */
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>The jigsaw (PT, cate 10), the cognition cards (RZK, cate 11) and XZYYS's panels (cate 6).</summary>
public class PTRZKTests : TestKit
{
    /// <summary>
    /// A reply to a single lock question that unlocks the item; it answers the question asked for
    /// picture 3 and later.
    /// </summary>
    const string Success = "{\"type\":\"cb_get_one_lock_status\",\"data\":{\"status\":\"success\"}}";

    // The jigsaw's panels with what they look up: frames "Puzzle<n>" of n images, slot rows
    // "Drops_<n>" of n PuzzleDrop, tag buttons "TagBtn<n>" with a highlight as second child.
    void RegisterPT()
    {
        Prefab<ThemePanel>("ThemePanel", 4);
        foreach (var b in Prefab<ScenePanel>("ScenePanel", 12).btnList) b.gameObject.AddComponent<Image>();
        var p = Prefab<PT.PuzzlePanel>("PuzzlePanel");
        p.puzzleDrag.gameObject.AddComponent<Image>();
        // The drag template stays inactive, so GetComponentsInChildren, which skips inactive
        // objects by default, finds only the scattered pieces.
        p.puzzleDrag.gameObject.SetActive(false);
        // One index is shared by puzzleList, dropList and tagBtnList: 0 is 4 pieces, 1 is 6, 2 is
        // 9, 3 is 16, which is why tagBtnList[2] later pairs with Slots(p, 9).
        foreach (int n in new[] { 4, 6, 9, 16 })
        {
            var frame = Child(p.gameObject, "Puzzle" + n);
            frame.AddComponent<Image>();
            var drops = Child(p.gameObject, "Drops_" + n);
            var tag = Child(p.gameObject, "TagBtn" + n);
            Child(tag, "Bg");
            Child(tag, "Selected");
            for (int i = 0; i < n; i++)
            {
                // Piece i of a frame and Drop i of its row share a number; Solve relies on
                // pieces[i] belonging in slots[i].
                Child(frame, "Piece" + i).AddComponent<Image>();
                Child(drops, "Drop" + i).AddComponent<PT.PuzzleDrop>();
            }
            p.puzzleList.Add(frame);
            p.dropList.Add(drops);
            p.tagBtnList.Add(tag.AddComponent<Button>());
        }
        Prefab<PT.EndPanel>("EndPanel");
    }

    // From the theme list to a picture, the phone app answering the locks (not bought unless said).
    PT.PuzzlePanel OpenPicture(int theme, int picture, bool bought = false)
    {
        RegisterPT();
        Enter(10);
        Click(Panel("ThemePanel").GetComponent<ThemePanel>().btnList[theme - 1]);
        Frames(3);
        // Marks section 1 bought, in reply to the all-locks question sent when the theme was
        // opened.
        if (bought) Answer(Sent("get_all_lock_status").Last(), "{\"type\":\"cb_get_all_lock_status\",\"data\":{\"sec_list\":[{\"sec_id\":\"1\",\"status\":\"success\"}]}}");
        Click(Panel("ScenePanel").GetComponent<ScenePanel>().btnList[picture - 1]);
        Frames(3);
        // Pictures 1 and 2 open without asking, so only later ones need the single-lock reply.
        if (picture > 2) Answer(Sent("get_one_lock_status").Last(), Success);
        Frames(3);
        return Panel("PuzzlePanel").GetComponent<PT.PuzzlePanel>();
    }

    // Go, then the pieces in the order they came out.
    static PT.PuzzleDrag[] Scatter(PT.PuzzlePanel p)
    {
        Click(p.goBtn);
        StandIn.Run(1);
        return p.GetComponentsInChildren<PT.PuzzleDrag>();
    }

    static PT.PuzzleDrop[] Slots(PT.PuzzlePanel p, int n = 4)
    {
        return p.transform.Find("Drops_" + n).GetComponentsInChildren<PT.PuzzleDrop>();
    }

    // A drag as the event system sends it; the end of the drag reaches only a piece still shown.
    static void DragTo(PT.PuzzleDrag piece, PT.PuzzleDrop slot)
    {
        // The pointer sits at the slot's world position, which the stub's RectTransformUtility
        // also takes as a screen point, so the drop lands on that slot.
        var e = new PointerEventData { pointerDrag = piece.gameObject, position = slot.transform.position };
        piece.OnBeginDrag(e);
        piece.OnDrag(e);
        slot.OnDrop(e);
        // A piece its slot accepts is hidden at once, so OnEndDrag reaches only a refused piece.
        if (piece.gameObject.activeInHierarchy) piece.OnEndDrag(e);
    }

    void Solve(PT.PuzzlePanel p)
    {
        var pieces = Scatter(p);
        var slots = Slots(p);
        for (int i = 0; i < pieces.Length; i++) DragTo(pieces[i], slots[i]);
        Frames(3);
    }

    [Fact]
    public void PT_AFreePictureSolvedPieceByPieceEndsOnTheEndPanelAndNextOpensTheNextPicture()
    {
        var p = OpenPicture(1, 1);
        Assert.Equal("pic1", p.puzzle.sprite.name);
        var pieces = Scatter(p);
        var slots = Slots(p);
        Assert.Equal(4, pieces.Length);
        // Each frame image starts transparent (alpha 0) and turns opaque once its piece is
        // accepted; EndPanel must not appear before the fourth drop.
        for (int i = 0; i < 4; i++)
        {
            var image = p.puzzleList[0].transform.GetChild(i).GetComponent<Image>();
            Assert.Equal(0f, image.color.a);
            Assert.Null(Panel("EndPanel"));
            DragTo(pieces[i], slots[i]);
            Assert.False(pieces[i].gameObject.activeSelf);
            Assert.Equal(1f, image.color.a);
        }
        Frames(3);
        // Finishing sends a statistic message whose data.s1 is "Endpuzzle".
        Assert.Contains(Sent("statistic"), m => (string)m["data"]["s1"] == "Endpuzzle");
        Click(Panel("EndPanel").GetComponent<PT.EndPanel>().nextBtn);
        Frames(3);
        Assert.Null(Panel("EndPanel"));
        // Next keeps the same PuzzlePanel, now showing pic2, with the go button shown again.
        Assert.Equal("pic2", p.puzzle.sprite.name);
        Assert.True(p.goBtn.gameObject.activeSelf);
    }

    [Fact]
    public void PT_ALockedPictureStaysShutUnpaidAndOpensOnSuccess()
    {
        RegisterPT();
        Enter(10);
        Click(Panel("ThemePanel").GetComponent<ThemePanel>().btnList[0]);
        Frames(3);
        Click(Panel("ScenePanel").GetComponent<ScenePanel>().btnList[2]);
        Frames(3);
        var ask = Sent("get_one_lock_status").Single();
        // The third scene button asks about item 3 and opens nothing until the success reply,
        // which opens pic3 and closes ScenePanel.
        Assert.Equal("3", (string)ask["data"]["item_id"]);
        Assert.Null(Panel("PuzzlePanel"));
        Answer(ask, Success);
        Frames(3);
        Assert.Equal("pic3", Panel("PuzzlePanel").GetComponent<PT.PuzzlePanel>().puzzle.sprite.name);
        Assert.Null(Panel("ScenePanel"));
    }

    // Unpaid play stops after picture 2; bought play goes on to the theme's last picture (10 in theme 2).
    [Theory]
    [InlineData(false, 1, 2, null)]
    [InlineData(true, 1, 2, "pic3")]
    [InlineData(true, 2, 10, null)]
    public void PT_NextGoesBackToThePicturesAfterPicture2UnpaidOrAfterTheLastPicture(bool bought, int theme, int picture, string next)
    {
        var p = OpenPicture(theme, picture, bought);
        Solve(p);
        Click(Panel("EndPanel").GetComponent<PT.EndPanel>().nextBtn);
        Frames(3);
        if (next == null)
        {
            Assert.Null(Panel("PuzzlePanel"));
            Assert.NotNull(Panel("ScenePanel"));
        }
        else Assert.Equal(next, p.puzzle.sprite.name);
    }

    [Fact]
    public void PT_HomeReturnsToThePhoneApp()
    {
        RegisterPT();
        Enter(10);
        Click(Panel("ThemePanel").GetComponent<ThemePanel>().returnBtn);
        Frames(2);
        Assert.Single(Sent("get_unity_quit"));
        Assert.Null(Panel("ThemePanel"));
    }

    [Fact]
    public void PT_AWrongPieceIsNotTakenAndGoesBackToWhereItWasScattered()
    {
        var p = OpenPicture(1, 1);
        var pieces = Scatter(p);
        var slots = Slots(p);
        // Position and scale are recorded so the refused piece can be compared with where it was
        // scattered.
        var place = pieces[0].transform.localPosition;
        var scale = pieces[0].transform.localScale;
        DragTo(pieces[0], slots[1]);
        // Half a second lets the piece go back; position may differ by less than 0.01, and scale
        // must match exactly.
        StandIn.Run(0.5f);
        Assert.True(pieces[0].gameObject.activeSelf);
        Assert.True(Vector3.Distance(place, pieces[0].transform.localPosition) < 0.01f);
        Assert.Equal(scale, pieces[0].transform.localScale);
        Assert.Equal(0f, p.puzzleList[0].transform.GetChild(1).GetComponent<Image>().color.a);
        // The other three pieces go in correctly, but with piece 0 still out, no EndPanel may
        // appear.
        DragTo(pieces[1], slots[1]);
        DragTo(pieces[2], slots[2]);
        DragTo(pieces[3], slots[3]);
        Frames(3);
        Assert.Null(Panel("EndPanel"));
    }

    [Fact]
    public void PT_ChangingThePieceCountWhilePlayingWaitsForYesThenShowsTheNewFrameWhole()
    {
        var p = OpenPicture(1, 1);
        Scatter(p);
        // tagBtnList[2] is the 9-piece frame; with pieces out, the change waits on changePanel and
        // the 4-piece frame stays shown.
        Click(p.tagBtnList[2]);
        Assert.True(p.changePanel.activeSelf);
        Assert.True(p.puzzleList[0].activeSelf);
        // Yes hides changePanel and frame 0, shows frame 2 fully opaque with every 9-slot drop
        // active, and removes the scattered pieces; the next Go scatters 9.
        Click(p.yesBtn);
        Frames(2);
        Assert.False(p.changePanel.activeSelf);
        Assert.False(p.puzzleList[0].activeSelf);
        Assert.True(p.puzzleList[2].activeSelf);
        Assert.All(Slots(p, 9), s => Assert.True(s.gameObject.activeInHierarchy));
        Assert.All(p.puzzleList[2].GetComponentsInChildren<Image>(), i => Assert.Equal(1f, i.color.a));
        Assert.Empty(p.GetComponentsInChildren<PT.PuzzleDrag>());
        Assert.Equal(9, Scatter(p).Length);
    }

    // The card menu with its twelve sections (each with its lock) and the gift album.
    void RegisterRZK()
    {
        var menu = Prefab<CardCongMenu>("CardCongMenu", 12);
        foreach (var b in menu.items) Child(b.gameObject, "Lock");
        var gift = Prefab<CardCongGift>("CardCongGift");
        foreach (var item in new[] { gift.grayItem, gift.yellowItem })
        {
            item.AddComponent<Button>();
            Child(item, "Image").AddComponent<Image>();
        }
        gift.backBtn.AddComponent<Button>();
        gift.tip.AddComponent<Button>();
        Child(gift.tip, "Button").AddComponent<Button>();
        Scene("CardCongMenu", menu);
        Scene("CardCongGift", gift);
    }

    /// <summary>
    /// As a property it finds the menu by name on every use instead of keeping an object from an
    /// earlier load.
    /// </summary>
    static CardCongMenu Menu => GameObject.Find("CardCongMenu").GetComponent<CardCongMenu>();

    [Fact]
    public void RZK_ASectionOpensTheCardGameOnlyWhenThePhoneAppAllowsIt()
    {
        RegisterRZK();
        Enter(11);
        // items[4] is section 5: the question carries sec_id "5", and the menu scene stays loaded
        // until the reply comes.
        Click(Menu.items[4]);
        Frames(4);
        var ask = Sent("get_one_lock_status").Single();
        Assert.Equal("5", (string)ask["data"]["sec_id"]);
        Assert.Equal("CardCongMenu", StandIn.LoadedScenes.Last());
        // A "trial" status is enough to load CardCongGame, and it sets AppConst.trial to "1".
        Answer(ask, "{\"type\":\"cb_get_one_lock_status\",\"data\":{\"status\":\"trial\"}}");
        Frames(3);
        Assert.Equal("CardCongGame", StandIn.LoadedScenes.Last());
        Assert.Equal("1", AppConst.trial);
    }

    [Fact]
    public void RZK_TheGiftAlbumShowsTheEarnedGifts()
    {
        RegisterRZK();
        // Only gift 3 is saved as earned: of the album's 30 items, item3 shows "gift_3" and item4,
        // with no saved key, shows "gift_4_2".
        PlayerPrefs.SetString("RZKGift3", "true");
        Enter(11);
        Click(Menu.giftBtn);
        Frames(6);
        var album = GameObject.Find("CardCongGift").GetComponent<CardCongGift>().svContent;
        Assert.Equal(30, album.childCount);
        Assert.Equal("gift_3", album.Find("item3/Image").GetComponent<Image>().sprite.name);
        Assert.Equal("gift_4_2", album.Find("item4/Image").GetComponent<Image>().sprite.name);
    }

    [Fact]
    public void RZK_HomeReturnsToThePhoneApp()
    {
        RegisterRZK();
        Enter(11);
        Click(Menu.homeBtn);
        Frames(3);
        Assert.Single(Sent("get_unity_quit"));
        Assert.Equal("MainScene", StandIn.LoadedScenes.Last());
    }

    [Fact]
    public void RZK_TheIndexStartsItsMusicAgainWhenThePhoneAppsWindowCloses()
    {
        // The index scene is registered and loaded by hand after Enter(11); its video button asks
        // the phone app for a window, and the close reply must restart the "background" clip.
        Scene("CardCongIndex", Prefab<CardCongIndex>("CardCongIndex"));
        Enter(11);
        UnityEngine.SceneManagement.SceneManager.LoadScene("CardCongIndex");
        Frames(2);
        Click(GameObject.Find("CardCongIndex").GetComponent<CardCongIndex>().videoBtn);
        Answer(Sent("open_native_window").Single(), "{\"type\":\"cb_open_native_window\"}");
        Frames(2);
        Assert.Contains(UnitySingleton<SoundManager>.Instance.GetComponentsInChildren<AudioSource>(), s => s.isPlaying && s.clip.name == "background");
    }

    // The gift tip asks for the next section, 12 wrapping to 1; a refused section still opens the game.
    [Fact]
    public void RZK_TheGiftTipAsksTheNextSectionAfterTwelveTheFirst()
    {
        RegisterRZK();
        Enter(11);
        Click(Menu.giftBtn);
        Frames(6);
        // sec_id is set to 12 just before the tip is tapped; the question carries sec_id "1", and
        // without any answer the game still loads and leaves sec_id between 1 and 4.
        AppConst.sec_id = 12;
        Click(GameObject.Find("CardCongGift").GetComponent<CardCongGift>().tip.transform.Find("Button").gameObject);
        Assert.Equal("1", (string)Sent("get_one_lock_status").Single()["data"]["sec_id"]);
        Frames(3);
        Assert.Equal("CardCongGame", StandIn.LoadedScenes.Last());
        Assert.InRange(AppConst.sec_id, 1, 4);
    }

    // The game panel "ShapePanel" lives in an unwritten prefab: its blank placeholder stands for it.
    T OpenOverGamePanel<T>(string name) where T : Component
    {
        T opened = null;
        // The tests expect the panel to appear under its name with "Panel" added ("Pause" becomes
        // PausePanel); the callback keeps its component once the two frames have run.
        UnitySingleton<PanelManager>.Instance.OpenPanel(name, go => opened = go.GetComponent<T>());
        Frames(2);
        return opened;
    }

    [Fact]
    public void XZYYS_PauseStopsTimeAndHomeClosesTheGamePanel()
    {
        Prefab<PausePanel>("PausePanel");
        Enter(6);
        UnitySingleton<PanelManager>.Instance.OpenPanel("Shape", go => { });
        Frames(2);
        var pause = OpenOverGamePanel<PausePanel>("Pause");
        // The open pause panel stops time; Continue sets timeScale back to 1 and closes only the
        // pause panel.
        Assert.Equal(0f, Time.timeScale);
        Click(pause.continueBtn);
        Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Panel("PausePanel"));
        Assert.NotNull(Panel("ShapePanel"));
        pause = OpenOverGamePanel<PausePanel>("Pause");
        bool home = false;
        // Home runs OnHome, restores timeScale 1 and closes both panels, leaving the
        // ShapeListPanel that Enter(6) opened.
        pause.OnHome = () => home = true;
        Click(pause.homeBtn);
        Frames(1);
        Assert.True(home);
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Panel("PausePanel"));
        Assert.Null(Panel("ShapePanel"));
        Assert.NotNull(Panel("ShapeListPanel"));
    }

    [Fact]
    public void XZYYS_TheEndPanelsHomeAndContinueCallTheirHandlers()
    {
        Prefab<XZYYS.EndPanel>("EndPanel");
        Enter(6);
        UnitySingleton<PanelManager>.Instance.OpenPanel("Shape", go => { });
        Frames(2);
        string called = "";
        var end = OpenOverGamePanel<XZYYS.EndPanel>("End");
        // Each handler is set after its panel opens; Continue closes only EndPanel, Home closes it
        // and the game panel, and the string records the order in which the handlers ran.
        end.OnContinue = () => called += "continue ";
        Click(end.continueBtn);
        Frames(1);
        Assert.Null(Panel("EndPanel"));
        Assert.NotNull(Panel("ShapePanel"));
        end = OpenOverGamePanel<XZYYS.EndPanel>("End");
        end.OnHome = () => called += "home";
        Click(end.homeBtn);
        Frames(1);
        Assert.Equal("continue home", called);
        Assert.Null(Panel("EndPanel"));
        Assert.Null(Panel("ShapePanel"));
    }
}
