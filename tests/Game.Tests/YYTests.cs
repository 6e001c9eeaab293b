/*
 * Drives the English letter and sight-word screens end to end through TestKit. Each test registers
 * dormant prefabs and scenes built from them, enters from the host's start scene, answers the
 * phone app's messages and runs frames. It then checks the loaded scenes, saved progress, sent
 * messages and panel state. The helpers build the object trees the game scripts look up by name
 * (Lock, Flag, Front, Step0 and so on), so renaming a child in a helper breaks every test that
 * uses it. A scene must be registered before the click or OpenScene that loads it. After loading,
 * tests look up the scene's copy by name, because the dormant prefab never runs Awake or takes
 * clicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>English letters (YY) and sight words (SW): the group menu, the letter
/// adventure, the practice games, the sight-word topics and the older menus.</summary>
public class YYTests : TestKit
{
    /// <summary>
    /// Whole reply bodies for get_one_lock_status, passed to Answer. Success opens a section as
    /// bought and Trial opens it in trial mode.
    /// </summary>
    const string Success = "{\"type\":\"cb_get_one_lock_status\",\"data\":{\"status\":\"success\"}}";
    const string Trial = "{\"type\":\"cb_get_one_lock_status\",\"data\":{\"status\":\"trial\"}}";

    /// <summary>
    /// Same as TestKit.Child but also sets the active state, so a child can start hidden (a Flag, a
    /// progress Step, a garment) for the game to switch on and a test to check through activeSelf.
    /// </summary>
    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Puts a new T on a new child, such as the Image a script reads a sprite from. The component
    /// lives on the child, not on parent.
    /// </summary>
    static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    /// <summary>
    /// A bare pointer event with only its position set, for calling OnPointerDown, OnPointerUp and
    /// OnDrag directly without an EventSystem.
    /// </summary>
    static PointerEventData Pointer(float x = 0, float y = 0)
    {
        return new PointerEventData { position = new Vector2(x, y) };
    }

    /// <summary>
    /// Name of the most recently loaded scene. Last() throws if no scene has loaded yet, so read it
    /// only after Enter.
    /// </summary>
    static string Last => StandIn.LoadedScenes.Last();

    // ---------------------------------------------------------------- group menu

    YYGroupMenuManager GroupMenu()
    {
        // Fourteen filled entries give one button per section, and tests click enterSceneBtns[sec
        // - 1], so section 9 is index 8.
        YYGroupMenuManager menu = Prefab<YYGroupMenuManager>("YYGroupMenuManager", 14);
        // The menu shows or hides each button's Lock child from the phone app's lock list.
        foreach (Button b in menu.enterSceneBtns) Child(b.gameObject, "Lock");
        Scene("YYGroupMenuScene", menu);
        Enter(1);
        // Returns the scene copy, which received Awake and the lock answers, not the prefab
        // returned by Prefab.
        return GameObject.Find("YYGroupMenuManager").GetComponent<YYGroupMenuManager>();
    }

    [Fact]
    public void GroupMenuShowsTheLocksAndOpensASectionOnlyWhenBoughtOrInTrial()
    {
        YYGroupMenuManager menu = GroupMenu();
        // Section 2 is bought and section 8 is not, so by the sec_id - 1 rule their buttons are
        // indices 1 and 7.
        Answer(Sent("get_all_lock_status").Last(), "{\"type\":\"cb_get_all_lock_status\",\"data\":{\"sec_list\":["
            + "{\"sec_id\":\"2\",\"status\":\"success\"},{\"sec_id\":\"8\",\"status\":\"fail\"}]}}");
        Assert.False(menu.enterSceneBtns[1].transform.Find("Lock").gameObject.activeSelf);
        Assert.True(menu.enterSceneBtns[7].transform.Find("Lock").gameObject.activeSelf);

        Click(menu.enterSceneBtns[7]);
        Run(1);   // the phone app answers "not bought"
        Assert.Equal("YYGroupMenuScene", Last);

        // The second click on the same locked section is answered with Trial, which must open it
        // with AppConst.trial "1" and fetch the topic bundle.
        Click(menu.enterSceneBtns[7]);
        Answer(Sent("get_one_lock_status").Last(), Trial);
        Run(1);
        Assert.Equal("SubmenuScene", Last);
        Assert.Equal(("1", "Animal"), (AppConst.trial, YY_Util.levelName));
        Assert.Contains(DownloadManager.serverUrl + "YY/swanimal", ResourceServer.Requests);
    }

    [Fact]
    public void ABoughtLetterSectionFetchesItsSceneThenOpensIt()
    {
        // Section 2 is button index 1. Success must set trial to "0" and fetch the scene bundle
        // before YYScene2 loads.
        Click(GroupMenu().enterSceneBtns[1]);
        Answer(Sent("get_one_lock_status").Last(), Success);
        Run(1);
        Assert.Equal("YYScene2", Last);
        Assert.Equal("0", AppConst.trial);
        Assert.Contains(DownloadManager.serverUrl + "YY/yyscene2", ResourceServer.Requests);
    }

    [Fact]
    public void GroupMenuHomeReturnsToThePhoneApp()
    {
        // Run(0.5f) is 30 frames, enough for home to send exactly one get_unity_quit.
        Click(GroupMenu().homeBtn);
        Run(0.5f);
        Assert.Single(Sent("get_unity_quit"));
    }

    // ---------------------------------------------------------------- sight-word topics

    /// <summary>A scene with a Canvas (where panels open; world units are 100 of its own, as on the
    /// phone) holding a copy of each dormant object.</summary>
    static void CanvasScene(string name, params Component[] objects)
    {
        // Registers the builder only. The Canvas and copies are made afresh on every load, so a
        // reload starts from the dormant objects again.
        StandIn.Scenes[name] = () =>
        {
            // The tag is what TestKit.Panel uses to find the Canvas.
            GameObject canvas = new GameObject("Canvas") { tag = "Canvas" };
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            canvas.transform.localScale = Vector3.one * 0.01f;
            // Instantiate names a copy with a "(Clone)" suffix. Setting the name back lets
            // GameObject.Find and the game find the object under the prefab's name.
            foreach (Component c in objects) Object.Instantiate(c.gameObject, canvas.transform).name = c.gameObject.name;
        };
    }

    /// <summary>Five steps under a ProgressBarManager.</summary>
    static GameObject Bar(Component owner, string field)
    {
        // Reads the public GameObject field by name. If Fill already put a child there, that child
        // is reused; otherwise a new child named after the field is made.
        var f = owner.GetType().GetField(field);
        GameObject bar = (GameObject)f.GetValue(owner) ?? Child(owner.gameObject, field);
        bar.AddComponent<ProgressBarManager>();
        // The five steps start hidden, so Lit reads 0 until the game lights them.
        for (int i = 0; i < 5; i++) Child(bar, "Step" + i, false);
        // Writes the bar back for the case where the field was still null.
        f.SetValue(owner, bar);
        return bar;
    }

    /// <summary>
    /// Counts only direct children that are active, so after three rounds it reads 3. The bar
    /// itself and deeper children are not counted.
    /// </summary>
    static int Lit(GameObject bar) => bar.GetComponentsInChildren<Transform>().Count(t => t.parent == bar.transform && t.gameObject.activeSelf);

    /// <summary>
    /// Stays null until a game opens the balance panel under the Canvas.
    /// </summary>
    SW_BalanceManager Balance() => Panel("BalancePanel")?.GetComponent<SW_BalanceManager>();

    /// <summary>Enters the topic section sec (7 Number ... 14 Cloth) from the group menu, bought or in
    /// trial, and returns its topic menu.</summary>
    SubmenuManager Submenu(int sec, string status = Success)
    {
        // Registers the balance prefab that the topic games open at their end.
        Prefab<SW_BalanceManager>("BalancePanel");
        // Six entries: five step buttons plus the badge button at index 5.
        SubmenuManager sub = Prefab<SubmenuManager>("SubmenuManager", 6);
        foreach (GameObject b in sub.levelBtns)
        {
            // Each button needs an Image (the badge icon is read from it), a Button for clicks, a
            // Lock and a hidden Flag for finished steps.
            b.AddComponent<Image>();
            b.AddComponent<Button>();
            Child(b, "Lock");
            Child(b, "Flag", false);
        }
        CanvasScene("SubmenuScene", sub);
        // Reaches the topic menu as a player does: group menu, the section's button, then the lock
        // answer given as status.
        Click(GroupMenu().enterSceneBtns[sec - 1]);
        Answer(Sent("get_one_lock_status").Last(), status);
        Run(1);
        return GameObject.Find("SubmenuManager").GetComponent<SubmenuManager>();
    }

    [Fact]
    public void TopicMenuShowsTheFlagsAndGivesTheBadgeAfterFive()
    {
        // Saves items 1 to 5 of section 9 before the menu loads, so five flags show and the sixth
        // button carries the badge.
        AppConst.sec_id = 9;
        for (AppConst.item_id = 1; AppConst.item_id <= 5; AppConst.item_id++) SW_ProgressDataManager.SetProgressData();
        GetBadgeManager badge = Prefab<GetBadgeManager>("GetBadgePanel");
        Child<Image>(badge.gameObject, "Cheer");
        SubmenuManager sub = Submenu(9);
        Assert.Equal(new[] { true, true, true, true, true, false }, sub.levelBtns.Select(b => b.transform.Find("Flag").gameObject.activeSelf));
        GameObject badgeBtn = sub.levelBtns[5];
        // Compares by reference with the filled entry at index 1 of badgeIconImages.
        Assert.Same(sub.badgeIconImages[1], badgeBtn.GetComponent<Image>().sprite);

        Click(badgeBtn);
        Run(0.5f);
        // Clicking the badge must save item 6 of section 9 and show the Color badge on the cheer
        // image.
        Assert.Equal(1, SW_ProgressDataManager.GetProgressData(9, 6));
        Assert.Equal("badge_Color", Panel("GetBadgePanel").transform.Find("Cheer").GetComponent<Image>().sprite.name);
        Assert.True(badgeBtn.transform.Find("Flag").gameObject.activeSelf);
    }

    [Fact]
    public void InTrialTheTopicMenuShowsNoFlagsAndGivesNoBadge()
    {
        AppConst.sec_id = 9;
        // The same five items saved as in the bought case, but the trial answer must hide every
        // flag, leave item 6 unsaved and open no badge panel.
        for (AppConst.item_id = 1; AppConst.item_id <= 5; AppConst.item_id++) SW_ProgressDataManager.SetProgressData();
        SubmenuManager sub = Submenu(9, Trial);
        Assert.All(sub.levelBtns, b => Assert.False(b.transform.Find("Flag").gameObject.activeSelf));
        Click(sub.levelBtns[5]);
        Run(0.5f);
        Assert.Equal(0, SW_ProgressDataManager.GetProgressData(9, 6));
        Assert.Null(Panel("GetBadgePanel"));
    }

    [Fact]
    public void AFinishedSongCountsAndItsNextOpensTheReadingStep()
    {
        // The first button of section 12 opens the song as a native video window instead of
        // loading a scene.
        Click(Submenu(12).levelBtns[0]);
        JsonData video = Sent("open_native_window").Last();
        Assert.Equal(("video", "Fruit"), ((string)video["data"]["window_name"], YY_Util.levelName));
        // The cb_next_level reply must count the song as done and move to item 2, the read-card
        // scene.
        Answer(video, "{\"type\":\"cb_next_level\"}");
        Run(1);
        Assert.Equal(1, SW_ProgressDataManager.GetProgressData(12, 1));
        Assert.Equal(("SWReadCardScene", 2), (Last, AppConst.item_id));
    }

    [Fact]
    public void ReadCardsShowsEveryWordThenTheBalanceSavesAndGoesOn()
    {
        // The manager sits beside a SightWordsCardInfo on one object. Bar runs before Fill so
        // progressBar keeps the bar with its five steps, because Fill only fills fields that are
        // still null.
        SWReadCardManager read = StandIn.Prefab("SWReadCardManager").AddComponent<SightWordsCardInfo>().gameObject.AddComponent<SWReadCardManager>();
        Bar(read, "progressBar");
        Fill(read);
        // The card child made by Fill gets the Image the game shows words on.
        read.card.AddComponent<Image>();
        CanvasScene("SWReadCardScene", read);
        Click(Submenu(9).levelBtns[1]);
        Run(1);
        Assert.Equal("SWReadCardScene", Last);
        // Reads the bar from the scene copy, since the prefab's bar never lights.
        GameObject bar = GameObject.Find("SWReadCardManager").GetComponent<SWReadCardManager>().progressBar;
        // After 30 s (1800 frames) some cards have been shown but the balance is not open yet. At
        // 50 s all five steps are lit and item 2 is saved.
        Run(30);
        Assert.InRange(Lit(bar), 1, 4);
        Assert.Null(Balance());
        Run(20);
        Assert.Equal(5, Lit(bar));
        Assert.Equal(1, SW_ProgressDataManager.GetProgressData(9, 2));
        // Next from item 2 moves to item 3, the bridge scene.
        Balance().Next();
        Run(1);
        Assert.Equal(("BridgeScene", 3), (Last, AppConst.item_id));
    }

    /// <summary>The player drags the picture onto the spot: the scene's drag script (not in src/)
    /// opens the collision check and the physics engine reports the touch.</summary>
    static void Drop(GameObject picture, GameObject spot)
    {
        // Moves the picture first so its position matches the spot when the collision is reported.
        picture.transform.position = spot.transform.position;
        // Opens the static gate the game checks before it accepts a collision.
        YYStaticManager.collideEnabled = true;
        spot.GetComponent<SW_CollisionDetectionManager>().OnCollisionStay2D(StandIn.Collision(picture));
    }

    [Fact]
    public void BridgeGameBuildsFiveBridgesThenTheBalance()
    {
        // Four bridges and four select items from Fill. The bridges are 500 units apart in x and
        // the items sit 500 below them.
        BridgeSceneManager bridge = Prefab<BridgeSceneManager>("BridgeSceneManager", 4);
        for (int i = 0; i < 4; i++)
        {
            bridge.selectItems[i].transform.localPosition = new Vector3(i * 500, -500, 0);
            GameObject g = bridge.bridgeGOs[i];
            g.transform.localPosition = new Vector3(i * 500, 0, 0);
            g.AddComponent<Image>();
            // Each bridge needs an Image, a DOTweenAnimation, a Text holding its word and a
            // ColiderImg child.
            g.AddComponent<DOTweenAnimation>();
            Child<Text>(g, "Text");
            Child<Image>(g, "ColiderImg");
        }
        // The Picture child of each select item is what gets dropped, matched by name against a
        // bridge's word.
        foreach (GameObject g in bridge.selectItems) Child<Image>(g, "Picture");
        Bar(bridge, "progressBar");
        CanvasScene("BridgeScene", bridge);
        Click(Submenu(9).levelBtns[2]);
        Run(1);
        bridge = GameObject.Find("BridgeSceneManager").GetComponent<BridgeSceneManager>();
        // Each of five rounds drops a wrong picture on bridge 0, which must leave its collision
        // script in place, then the matching picture on every bridge. After 300 frames one more
        // step must be lit.
        for (int round = 0; round < 5; round++)
        {
            GameObject plank = bridge.bridgeGOs[0];
            // Any picture whose name differs from bridge 0's word serves as the wrong one.
            GameObject wrong = bridge.selectItems.Select(i => i.transform.GetChild(0).gameObject).First(p => p.name != plank.transform.Find("Text").GetComponent<Text>().text);
            Drop(wrong, plank);
            Assert.NotNull(plank.GetComponent<SW_CollisionDetectionManager>());
            foreach (GameObject g in bridge.bridgeGOs)
            {
                string word = g.transform.Find("Text").GetComponent<Text>().text;
                Drop(bridge.selectItems.Select(i => i.transform.GetChild(0).gameObject).First(p => p.name == word), g);
            }
            Run(5);
            Assert.Equal(round + 1, Lit(bridge.progressBar));
        }
        Assert.Equal(1, SW_ProgressDataManager.GetProgressData(9, 3));
        Assert.NotNull(Balance());
    }

    [Fact]
    public void FamilyRolesFiveRightCardsThenTheBalance()
    {
        // Four roles and four select items. Only the first two roles get four RoleItems, each with
        // a ColiderImg and Tape/Text.
        FamilyRoleManager family = Prefab<FamilyRoleManager>("FamilyRoleManager", 4);
        foreach (GameObject role in family.roleGOs.Take(2))
            for (int i = 1; i <= 4; i++)
            {
                GameObject item = Child(role, "RoleItem" + i);
                Child<Image>(item, "ColiderImg");
                Child<Text>(Child(item, "Tape"), "Text");
            }
        foreach (GameObject g in family.selectItems) g.AddComponent<Image>();
        Bar(family, "progressBar");
        CanvasScene("FamilyRoleScene", family);
        Click(Submenu(13).levelBtns[1]);
        Run(1);
        family = GameObject.Find("FamilyRoleManager").GetComponent<FamilyRoleManager>();
        for (int round = 0; round < 5; round++)
        {
            // Single throws unless the first active role holds exactly one collision script, which
            // is the spot of this round.
            Transform spot = family.roleGOs.First(r => r.activeSelf).GetComponentsInChildren<SW_CollisionDetectionManager>().Single().transform;
            string word = spot.Find("Tape/Text").GetComponent<Text>().text;
            // Wrong card first, then the card named by the spot's word. The shown ColiderImg
            // confirms the match.
            Drop(family.selectItems.First(i => i.name != word), spot.gameObject);
            Drop(family.selectItems.First(i => i.name == word), spot.gameObject);
            Assert.True(spot.Find("ColiderImg").gameObject.activeSelf);
            // Waits 90 frames before the next round.
            Run(1.5f);
        }
        Assert.Equal(5, Lit(family.progressBar));
        Assert.Equal(1, SW_ProgressDataManager.GetProgressData(13, 2));
        Balance().Next();
        Run(1);
        // Next after family roles (item 2 of section 13) leads to BridgeScene.
        Assert.Equal("BridgeScene", Last);
    }

    ChangeSkinLevelManager ChangeSkin()
    {
        // Dress-up level with two characters. Each has its own hidden chest of eight garment
        // buttons and eight hidden garment children with the same names.
        ChangeSkinLevelManager level = StandIn.Prefab("ChangeSkinLevelManager").AddComponent<ChangeSkinLevelManager>();
        string[] clothes = { "bag", "coat", "dress", "gloves", "hat", "shoes", "trousers", "underwear" };
        foreach (string name in new[] { "blh", "nnt" })
        {
            GameObject who = Child(level.gameObject, name);
            // The characters go into the public fields named blh and nnt, set by reflection.
            typeof(ChangeSkinLevelManager).GetField(name).SetValue(level, who);
            who.AddComponent<VelvaviaAnimationManager>().skeletonGraphic = Child<Spine.Unity.SkeletonGraphic>(who, "Spine");
            ChangeSkinManager csm = who.AddComponent<ChangeSkinManager>();
            // The chest hangs under the level rather than the character and starts hidden.
            csm.clothesChest = Child(level.gameObject, who.name + "Chest", false);
            foreach (string c in clothes)
            {
                Child<Button>(csm.clothesChest, c);
                Child(who, c, false);
            }
        }
        // The first character's manager starts as the current one.
        level.csm = level.blh.GetComponent<ChangeSkinManager>();
        // Runs after the manual wiring, so it fills only what is still null.
        Fill(level);
        Bar(level, "progressBar");
        Child(level.gameObject, "Finger");
        CanvasScene("ChangeSkinScene", level);
        return level;
    }

    void DressFive()
    {
        // Works on the loaded copy. The word of each round is cardInfo.cardInfoList at the current
        // selectedIndex.
        ChangeSkinLevelManager level = GameObject.Find("ChangeSkinLevelManager").GetComponent<ChangeSkinLevelManager>();
        for (int round = 0; round < 5; round++)
        {
            string word = level.cardInfo.cardInfoList[level.csm.selectedIndex];
            // Clicks an active garment other than the word first, then the right one. The right
            // garment must then be shown on the character.
            Click(level.csm.clothesChest.transform.Cast<Transform>().First(c => c.name != word && c.gameObject.activeSelf).gameObject);
            Click(level.csm.clothesChest.transform.Find(word).gameObject);
            Assert.True(level.csm.transform.Find(word).gameObject.activeSelf);
            Run(1.5f);
        }
        // Two more seconds for the balance to open after the fifth round.
        Run(2);
    }

    [Fact]
    public void ChangeSkinDressesFiveGarmentsThenTheBalance()
    {
        ChangeSkinLevelManager level = ChangeSkin();
        Click(Submenu(14).levelBtns[2]);
        Run(1);
        DressFive();
        Assert.Equal(5, Lit(GameObject.Find("progressBar")));
        Assert.Equal(1, SW_ProgressDataManager.GetProgressData(14, 3));
        // Restart must reload ChangeSkinScene and keep item 3.
        Balance().Restart();
        Run(1);
        Assert.Equal(("ChangeSkinScene", 3), (Last, AppConst.item_id));
    }

    [Fact]
    public void CardGameFindsFiveWordsThenTheBalanceOpensTheBookWhichCountsWhenPlayed()
    {
        // Fill with 3 gives three card pickers, each with a Front Image and a Back child.
        CardClickManager cards = StandIn.Prefab("CardClickManager").AddComponent<SightWordsCardInfo>().gameObject.AddComponent<CardClickManager>();
        Fill(cards, 3);
        foreach (Button b in cards.cardPickers)
        {
            Child<Image>(b.gameObject, "Front");
            Child(b.gameObject, "Back");
        }
        Bar(cards, "progressBar");
        CanvasScene("CardScene", cards);
        Click(Submenu(9).levelBtns[3]);
        Run(1);
        cards = GameObject.Find("CardClickManager").GetComponent<CardClickManager>();
        for (int round = 0; round < 5; round++)
        {
            // Four seconds for the round to deal. The right card's Front sprite is "study_card"
            // plus the shown word.
            Run(4);
            Button right = cards.cardPickers.First(b => b.transform.Find("Front").GetComponent<Image>().sprite.name == "study_card" + cards.wordText.text);
            // Only round 0 tries a wrong card first, and the bar must stay at 0 after it.
            if (round == 0)
            {
                Click(cards.cardPickers.First(b => b != right));
                Run(3.5f);
                Assert.Equal(0, Lit(cards.progressBar));
            }
            Click(right);
            Run(3);
            Assert.Equal(round + 1, Lit(cards.progressBar));
        }
        Assert.Equal(1, SW_ProgressDataManager.GetProgressData(9, 4));
        Balance().Next();
        // Next from item 4 opens the book as a native window for item 5.
        JsonData book = Sent("open_native_window").Last();
        Assert.Equal(("book", 5), ((string)book["data"]["window_name"], (int)book["data"]["item_id"]));
        // cb_complete_play must save item 5 at once, with no frames run. cb_open_native_window
        // then returns to the topic menu.
        Answer(book, "{\"type\":\"cb_complete_play\"}");
        Assert.Equal(1, SW_ProgressDataManager.GetProgressData(9, 5));
        Answer(book, "{\"type\":\"cb_open_native_window\"}");
        Run(1);
        Assert.Equal("SubmenuScene", Last);
    }

    [Fact]
    public void InTrialNeitherTheGameNorTheBookSavesProgress()
    {
        ChangeSkin();
        Click(Submenu(14, Trial).levelBtns[2]);
        Run(1);
        DressFive();
        // Sends the book's completion reply straight to the balance object. In trial this must not
        // save progress either.
        Balance().gameObject.SendMessage("callBackFunc", "{\"type\":\"cb_complete_play\"}");
        Assert.Equal(0, SW_ProgressDataManager.GetProgressData(14, 3));
    }

    // ---------------------------------------------------------------- the letter adventure

    static GameObject Piece(GameObject parent, string name, float x)
    {
        // A piece placed at x, with a collider and the scale, rotate and move scripts the game
        // animates.
        GameObject go = Child(parent, name);
        go.transform.localPosition = new Vector3(x, 0, 0);
        go.AddComponent<BoxCollider2D>();
        go.AddComponent<GOScaleManager>();
        go.AddComponent<GORotateManager>();
        go.AddComponent<GOMoveManager>();
        return go;
    }

    /// <summary>The art of one letter: the pictures to find, the letter that wobbles, and one stroke
    /// to trace (a horizontal fill 400 wide with two pieces on it).</summary>
    static void LetterArt(string letter)
    {
        // Registers prefabs named after the letter, for C: LetterC, LetterGOClickC_1 and _2, the
        // hidden LetterGOC_1 and _2, and WriteLetterC.
        GameObject big = StandIn.Prefab("Letter" + letter);
        foreach (string half in new[] { "LetterBig", "LetterSmall" })
        {
            GameObject h = Child(big, half);
            h.AddComponent<LetterRotateByPointManager>();
            // Points at x -100 and 100 for the rotate script on each half.
            Child(h, "LeftPoint").transform.localPosition = new Vector3(-100, 0, 0);
            Child(h, "RightPoint").transform.localPosition = new Vector3(100, 0, 0);
        }
        for (int type = 1; type <= 2; type++)
        {
            GameObject click = StandIn.Prefab("LetterGOClick" + letter + "_" + type);
            // Two click pieces, at x 0 and 200.
            for (int i = 0; i < 2; i++) Piece(click, "GO" + i, i * 200).AddComponent<LetterGOClickController>();
            StandIn.Prefab("LetterGO" + letter + "_" + type).SetActive(false);
        }
        // The stroke tree: C/Shadow/Line1 and C/Write/Write1, the latter with Finger,
        // WriteCollider and Slider children.
        GameObject one = Child(StandIn.Prefab("WriteLetter" + letter), letter);
        Child(Child(one, "Shadow"), "Line1", false);
        GameObject stroke = Child(Child(one, "Write"), "Write1", false);
        Image fill = stroke.AddComponent<Image>();
        fill.fillMethod = Image.FillMethod.Horizontal;
        fill.rectTransform.sizeDelta = new Vector2(400, 400);
        Child(stroke, "Finger");
        Child<SpriteRenderer>(stroke, "WriteCollider");
        GameObject slider = Child(stroke, "Slider");
        // The slider starts at -200, the left edge of the 400-wide fill.
        slider.transform.localPosition = new Vector3(-200, 0, 0);
        slider.AddComponent<BoxCollider2D>();
        slider.AddComponent<LetterWriteController>();
        for (int type = 1; type <= 2; type++)
        {
            // For types 1 and 2, a hidden Path1 with P1 at -100 and P2 at 100.
            GameObject path = Child(Child(one, "LetterGO" + type, false), "Path1", false);
            Piece(path, "P1", -100);
            Piece(path, "P2", 100);
        }
    }

    /// <summary>Registers scene "YYScene" + n (the objects the adventure looks up) and the prefabs it
    /// loads, with the art of the given letters.</summary>
    void AdventureScene(int n, params string[] letters)
    {
        foreach (string l in letters) LetterArt(l);
        GameObject egg = StandIn.Prefab("Egg");
        GameObject letterGO = Child(egg, "Letter", false);
        letterGO.AddComponent<LetterSpineController>();
        // The egg holds a hidden Letter with spine and trail scripts (trail filled with 3
        // entries), a shell with seven hidden crack stages, and two hidden halves.
        Fill(letterGO.AddComponent<TrailManager>(), 3);
        GameObject shell = Child(egg, "EggGO");
        shell.AddComponent<Image>();
        shell.AddComponent<LetterEggManager>();
        GameObject crack = Child(shell, "Crack");
        for (int i = 1; i <= 7; i++) Child(crack, "Crack" + i, false);
        Child<Image>(egg, "EggHalf1", false);
        Child<Image>(egg, "EggHalf2", false);
        StandIn.Prefab("VoiceGO").AddComponent<AudioSource>();
        Fill(Assets("VoiceGO").AddComponent<YYVoiceManager>());
        Child<Image>(StandIn.Prefab("Medal"), "Image");
        Assets("Medal").AddComponent<Image>();
        EndPanelManager end = Prefab<EndPanelManager>("EndPanel");
        end.light.AddComponent<GORotateManager>();
        Child<Image>(end.gameObject, "Honor");

        RockerManager rocker = Prefab<RockerManager>("Rocker");
        // The scene-change image starts fully transparent.
        rocker.sceneChangeImage.AddComponent<CanvasGroup>().alpha = 0;
        rocker.velvaviaPos2.transform.localPosition = new Vector3(300, 0, 0);
        Child(rocker.Velvavia, "Act");
        VelvaviaPrinceController prince = rocker.Velvavia.AddComponent<VelvaviaPrinceController>();
        Fill(prince);
        (prince.normal, prince.walk) = ("normal", "walk");
        StandIn.Prefab("RockerBefore").AddComponent<AudioSource>();
        LittleEnglishFindLetterManager game = Assets("RockerBefore").AddComponent<LittleEnglishFindLetterManager>();
        // Fill leaves sceneCount as set, since it only fills object fields.
        game.sceneCount = n;
        Fill(game);
        // The three panels get their managers. The card panel's four cards are named Card1 to
        // Card4, each with Front and Back.
        game.FindLetterPannel.AddComponent<FindLetterGOManager>();
        game.LetterCardPannel.AddComponent<AudioSource>();
        LetterCardManager cards = game.LetterCardPannel.AddComponent<LetterCardManager>();
        Fill(cards, 4);
        for (int i = 0; i < 4; i++)
        {
            cards.cardBtns[i].name = "Card" + (i + 1);
            Child<Image>(cards.cardBtns[i].gameObject, "Front");
            Child(cards.cardBtns[i].gameObject, "Back");
        }
        game.WriteLetterPannel.AddComponent<AudioSource>();
        game.WriteLetterPannel.AddComponent<LetterWriteManager>();
        // All three panels start hidden.
        foreach (GameObject panel in new[] { game.FindLetterPannel, game.LetterCardPannel, game.WriteLetterPannel }) panel.SetActive(false);
        GameObject honor = StandIn.Prefab("HonorCollection");
        for (int i = 1; i <= 5; i++) Child<Image>(honor, "Medal" + i).transform.localPosition = new Vector3(i * 100, 400, 0);
        StandIn.Prefab("FindEggPos");
        // Camera, rocker, game, honor collection and egg position all sit under the Canvas of
        // YYScene n.
        CanvasScene("YYScene" + n, MainCamera(), rocker, game, honor.transform, Assets("FindEggPos").transform);
    }

    static Camera MainCamera()
    {
        // The MainCamera tag lets Camera.main find it.
        GameObject camera = StandIn.Prefab("Main Camera");
        camera.tag = "MainCamera";
        return camera.AddComponent<Camera>();
    }

    /// <summary>
    /// Fetches an object registered by StandIn.Prefab, so components can be added to that same
    /// dormant object.
    /// </summary>
    static GameObject Assets(string name) => (GameObject)StandIn.Assets[name];

    /// <summary>
    /// Looked up anew on every read, so it always returns the loaded copy.
    /// </summary>
    static LittleEnglishFindLetterManager Game => GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>();

    /// <summary>Plays one egg as the player does: crack it, record the word, find the pictures, pick
    /// the card of the word, trace the letter.</summary>
    void PlayEgg()
    {
        // Six seconds for the egg to appear, then eight taps of 30 frames each, after which the
        // Letter must be active.
        Run(6);
        LetterEggManager egg = Game.eggAllGO.transform.Find("EggGO").GetComponent<LetterEggManager>();
        for (int tap = 0; tap < 8; tap++)
        {
            egg.OnPointerDown(Pointer());
            Run(0.5f);
        }
        Assert.True(Game.eggAllGO.transform.Find("Letter").gameObject.activeSelf);
        Run(3);
        // After the record permission reply, 16 s pass before the find panel is used.
        Answer(Sent("get_record_permission").Last(), "{\"type\":\"cb_get_record_permission\"}");
        Run(16);

        Transform find = Game.FindLetterPannel.transform;
        // ToList copies the children first, so clicks that change the hierarchy do not disturb the
        // loop.
        foreach (Transform go in find.Find("LetterGOClick").Cast<Transform>().ToList())
            go.GetComponent<LetterGOClickController>().OnPointerDown(Pointer());
        Run(6);

        LetterCardManager cards = Game.LetterCardPannel.GetComponent<LetterCardManager>();
        // The card panel's word must equal the static goName.
        Assert.Equal(LittleEnglishFindLetterManager.goName, cards.wordText.text);
        Run(4);
        // The right card is the one whose Front sprite is "card_" plus the word.
        Click(cards.cardBtns.First(b => b.transform.Find("Front").GetComponent<Image>().sprite.name == "card_" + cards.wordText.text));
        Run(6);

        Trace();
        Run(2);
    }

    /// <summary>Drags the stroke's slider along the stroke (the physics engine reports it touching
    /// the letter and then leaving it at the end).</summary>
    static void Trace()
    {
        // Uses the one LetterWriteController in the scene.
        LetterWriteController slider = Object.FindObjectOfType(typeof(LetterWriteController)) as LetterWriteController;
        GameObject bounds = slider.transform.parent.Find("WriteCollider").gameObject;
        Vector3 at = slider.transform.position;
        // Presses at the slider's own position and drags 4 units right, then reports a stay and an
        // exit on WriteCollider.
        slider.OnPointerDown(Pointer(at.x, at.y));
        slider.OnDrag(Pointer(at.x + 4, at.y));
        slider.OnCollisionStay2D(StandIn.Collision(bounds));
        slider.OnCollisionExit2D(StandIn.Collision(bounds));
    }

    /// <summary>Opens the adventure scene n of section sec as the group menu does, with saved eggs.</summary>
    void StartAdventure(int n, int savedEggs)
    {
        // Enter loads the start scene first. The section and item are then set before
        // SetProgressDataByItemID saves savedEggs, which the test reads back (2, then 3 after one
        // egg).
        Enter(1);
        AppConst.sec_id = n;
        AppConst.item_id = 1;
        YYProgressDataManager.SetProgressDataByItemID(savedEggs);
        // Opens the scene through the same loader singleton, and three frames later moves the
        // rocker Right.
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYScene" + n, null);
        Frames(3);
        GameObject.Find("Rocker").GetComponent<RockerManager>().leftOrRight("Right");
    }

    [Fact]
    public void LetterAdventureSavesEachEggAndTheBadgeThenItsEndPanelAsksForTheNextSection()
    {
        // Letters C and D for two eggs. The badge is first saved with sec_id 11 to check it stays
        // apart from section 1's eggs.
        AdventureScene(1, "C", "D");
        AppConst.sec_id = 11;
        YYProgressDataManager.SetBadgeDataBySceneID();
        StartAdventure(1, 2);
        PlayEgg();
        // Two saved eggs plus the one just played.
        Assert.Equal(3, YYProgressDataManager.GetProgressDataByItemID());
        Run(2);
        Transform honor = GameObject.Find("HonorCollection").transform;
        Assert.Null(honor.Find("Medal3"));
        Assert.Equal("medal_C01", honor.Find("Medal(Clone)").GetComponent<Image>().sprite.name);
        PlayEgg();
        Run(3);
        // Section 1's eggs and section 11's badge are kept apart.
        Assert.Equal((0, 1, 1), (YYProgressDataManager.GetProgressDataByItemID(1, 1), PlayerPrefs.GetInt("YY1"), PlayerPrefs.GetInt("YY11")));
        // One play_record message per egg played.
        Assert.Equal(2, Sent("play_record").Count);
        EndPanelManager end = GameObject.Find("EndPanel").GetComponent<EndPanelManager>();
        Assert.Equal("xunzhang_letter1_1", end.transform.Find("Honor").GetComponent<Image>().sprite.name);

        end.Next();
        JsonData ask = Sent("get_one_lock_status").Last();
        // Next from section 1 asks about section 2. Success must open YYScene2 and set sec_id to
        // 2.
        Assert.Equal("2", (string)ask["data"]["sec_id"]);
        Answer(ask, Success);
        Run(1);
        Assert.Equal(("YYScene2", 2), (Last, AppConst.sec_id));
    }

    [Fact]
    public void TheLastSectionsEndPanelAsksForTheFirstAndRestartsItsOwnScene()
    {
        // Section 6 with four saved eggs, so one more egg finishes it.
        AdventureScene(6, "Z");
        StartAdventure(6, 4);
        PlayEgg();
        Run(3);
        Assert.Equal(1, PlayerPrefs.GetInt("YY6"));
        Assert.Equal("medal_Z01", GameObject.Find("HonorCollection").transform.Find("Medal(Clone)").GetComponent<Image>().sprite.name);
        EndPanelManager end = GameObject.Find("EndPanel").GetComponent<EndPanelManager>();
        end.Next();
        // From the last section, Next asks about section 1.
        Assert.Equal("1", (string)Sent("get_one_lock_status").Last()["data"]["sec_id"]);
        Frames(2);   // the phone app answers "not bought": the panel stays
        end.Restart();
        Run(1);
        // Restart must load YYScene6 again and keep sec_id 6.
        Assert.Equal(new[] { "YYScene6", "YYScene6" }, StandIn.LoadedScenes.TakeLast(2));
        Assert.Equal(6, AppConst.sec_id);
    }

    // ---------------------------------------------------------------- practice

    PricticeMenuManager PracticeMenu()
    {
        // Registers the practice menu scene and the honor panel prefab that the practice games
        // open.
        CanvasScene("YYPricticeMenuScene", Prefab<PricticeMenuManager>("PricticeMenuManager"));
        PricticeHonorManager honor = Prefab<PricticeHonorManager>("PricticePanel");
        honor.light.AddComponent<GORotateManager>();
        Click(GroupMenu().practiceBtn);
        Run(1);
        return GameObject.Find("PricticeMenuManager").GetComponent<PricticeMenuManager>();
    }

    [Fact]
    public void LetterWritingTracesTheChosenLetterToItsHonorPanel()
    {
        CanvasScene("YYWriteMenuScene", Prefab<WriteMenuManager>("WriteMenuManager"));
        LetterArt("C");
        GameObject pannel = StandIn.Prefab("WriteLetterPannel");
        pannel.AddComponent<AudioSource>();
        pannel.AddComponent<LetterWriteManager>();
        CanvasScene("YYWriteScene", MainCamera(), pannel.transform);
        // EnterScene(1) opens the write menu. enterScene(3) must ask the lock with prac_id "1",
        // and the statistics must report item_id "1_3".
        PracticeMenu().EnterScene(1);
        Run(1);
        GameObject.Find("WriteMenuManager").GetComponent<WriteMenuManager>().enterScene(3);
        JsonData ask = Sent("get_one_lock_status").Last();
        Assert.Equal("1", (string)ask["data"]["prac_id"]);
        Answer(ask, Success);
        Run(1);
        Assert.Equal("YYWriteScene", Last);
        // The letter C bundle must be fetched before YYWriteScene loads.
        Assert.Contains(DownloadManager.serverUrl + "YY/c", ResourceServer.Requests);
        Trace();
        Run(1);
        Assert.NotNull(Panel("PricticePanel"));
        Assert.Equal("1_3", (string)Sent("ta_statistics").Last(m => (string)m["data"]["ta_key"] == "bplay_write")["data"]["ta_value"]["item_id"]);
    }

    [Fact]
    public void CardListeningScoresRightAndWrongPicksToItsHonorPanel()
    {
        // Six card menu buttons, CardBtn1 to CardBtn6. Each has a Lock child and an Animator on
        // the button itself, the Lock's parent.
        for (int i = 1; i <= 6; i++) Child(StandIn.Prefab("CardBtn" + i), "Lock").transform.parent.gameObject.AddComponent<Animator>();
        GameObject cardMenu = Prefab<CardMenuManager>("CardMenuManager").gameObject;
        // The card menu scene holds the manager and the six buttons.
        CanvasScene("YYCardMenuScene", new[] { cardMenu.transform }.Concat(Enumerable.Range(1, 6).Select(i => Assets("CardBtn" + i).transform)).ToArray());
        StandIn.Prefab("CardPracticeManager").AddComponent<AudioSource>();
        CardPracticeManager practice = Assets("CardPracticeManager").AddComponent<CardPracticeManager>();
        Fill(practice, 4);
        for (int i = 0; i < 4; i++)
        {
            practice.cardBtns[i].name = "Card" + (i + 1);
            Child<Image>(practice.cardBtns[i].gameObject, "Front");
            Child(practice.cardBtns[i].gameObject, "Back");
        }
        CanvasScene("YYCardScene", practice);
        PracticeMenu().EnterScene(2);
        Run(1);
        GameObject.Find("CardMenuManager").GetComponent<CardMenuManager>().cardClickFunc(2);
        Answer(Sent("get_one_lock_status").Last(), Success);
        Run(1);
        Assert.Equal("YYCardScene", Last);
        practice = GameObject.Find("CardPracticeManager").GetComponent<CardPracticeManager>();
        // Eight rounds: rounds 0 and 1 pick a wrong card and rounds 2 to 7 the right one, so the
        // scores must read "06" and "02".
        for (int round = 0; round < 8; round++)
        {
            Run(4);
            Func<Button, bool> right = b => b.transform.Find("Front").GetComponent<Image>().sprite.name == "card_" + practice.wordText.text;
            Click(practice.cardBtns.First(b => right(b) == (round > 1)));
            Run(3);
        }
        Assert.Equal(("06", "02"), (practice.trueScore.text, practice.falseScore.text));
        Assert.NotNull(Panel("PricticePanel"));
    }

    // ---------------------------------------------------------------- the older menus

    /// <summary>Opens the older main menu as the Back buttons do, with its two subjects' scenes:
    /// YYMenuScene (phonics, with its badge shelf and a pay pop-up) and SightWordsMenu.</summary>
    YYMainMenuManager OlderMenus()
    {
        // Two menu buttons: index 0 opens phonics (YYMenuScene) and index 1 opens the sight words.
        CanvasScene("YYMainMenuScene", Prefab<YYMainMenuManager>("YYMainMenuManager", 2));
        HonorPanelController honor = Prefab<HonorPanelController>("HonorPanel");
        foreach (string shelf in new[] { "Game", "Listen" })
        {
            // Game and Listen shelves, each holding Honor1 to Honor6 Images.
            GameObject s = Child(honor.gameObject, shelf);
            for (int i = 1; i <= 6; i++) Child<Image>(s, "Honor" + i);
        }
        GameObject pay = StandIn.Prefab("PayPopup");
        Child<Yingyu_PayManager>(pay, "BG");
        // An 800-wide bar set to the Pay lock type.
        Yingyu_LeftMoveUnlockManager bar = Child<Yingyu_LeftMoveUnlockManager>(pay, "Bar");
        bar.lockType = "Pay";
        bar.GetComponent<RectTransform>().sizeDelta = new Vector2(800, 100);
        Yingyu_MenuManager phonics = Prefab<Yingyu_MenuManager>("BGGO");
        phonics.Icon.AddComponent<Button>();
        CanvasScene("YYMenuScene", phonics, honor, pay.transform);

        SightWordMenuManager sw = Prefab<SightWordMenuManager>("SightWordMenuManager", 8);
        // Eight topic items, each with a Lock.
        for (int i = 0; i < 8; i++) Child(Child(sw.contentGO, "Item" + i), "Lock");
        SW_HonorPanelController swHonor = Prefab<SW_HonorPanelController>("SW_HonorPanel");
        swHonor.bggo.AddComponent<Button>();
        GameObject badges = Child(swHonor.gameObject, "Badge");
        // One badge Image per topic, named "Badge" plus the topic.
        foreach (string topic in new[] { "Number", "Animal", "Color", "Profession", "Body", "Fruit", "Family", "Cloth" })
            Child<Image>(badges, "Badge" + topic);
        CanvasScene("SightWordsMenu", sw, swHonor, StandIn.Prefab("BtnClickAudio").AddComponent<AudioSource>());

        Enter(1);
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYMainMenuScene", null);
        Run(0.5f);
        return GameObject.Find("YYMainMenuManager").GetComponent<YYMainMenuManager>();
    }

    [Fact]
    public void ParentalGateOpensTheUserCentreOnlyForTheRightProduct()
    {
        // Gate prefab with a BG child, opened later by userCenterFunc.
        Yingyu_LockManager gate = Prefab<Yingyu_LockManager>("LockPanel");
        Child(gate.gameObject, "BG");
        Click(OlderMenus().menuBtns[0]);
        Run(1);
        GameObject.Find("BGGO").GetComponent<Yingyu_MenuManager>().userCenterFunc();
        Run(0.5f);
        gate = Panel("LockPanel").GetComponent<Yingyu_LockManager>();
        // The answer is the product of the two shown factors, typed as two digits. For 6 and 7
        // (42), typing 43 as 4 then 3 must be refused and leave "?".
        int product = int.Parse(gate.text1.text) * int.Parse(gate.text2.text);
        gate.setAnswer((product + 1) / 10 % 10);
        gate.setAnswer((product + 1) % 10);
        Run(0.5f);
        Assert.Empty(Sent("open_native_window"));
        Assert.Equal("?", gate.answerText.text);
        // Re-reads the factors, which may have changed after the wrong answer. For 42, typing 4
        // then 2 must open openUserCenter and close the gate.
        product = int.Parse(gate.text1.text) * int.Parse(gate.text2.text);
        gate.setAnswer(product / 10);
        gate.setAnswer(product % 10);
        Run(0.5f);
        Assert.Equal("openUserCenter", (string)Sent("open_native_window").Single()["data"]["window_name"]);
        Assert.Null(Panel("LockPanel"));
    }

    [Fact]
    public void PayPopUpSendsPayAndRereadsTheLocksWhenPaid()
    {
        Click(OlderMenus().menuBtns[0]);
        Run(1);
        AppConst.sec_id = 4;
        // Counts the lock reads so far; paying must add exactly one.
        int locks = Sent("get_all_lock_status").Count;
        Yingyu_LeftMoveUnlockManager bar = GameObject.Find("Bar").GetComponent<Yingyu_LeftMoveUnlockManager>();
        // Press at x 5 and release at x 0, a 5-unit leftward drag on the bar.
        bar.OnPointerDown(Pointer(5, 0));
        bar.OnPointerUp(Pointer(0, 0));
        JsonData pay = Sent("pay").Single();
        // With sec_id 4, the pay message must carry this product id.
        Assert.Equal("com.selrizo.phonics.small2", (string)pay["data"]["pid"]);
        Answer(pay, "{\"type\":\"payCallBack\"}");
        // Two frames after payCallBack, the locks must be read again and the pop-up gone.
        Frames(2);
        Assert.Equal(locks + 1, Sent("get_all_lock_status").Count);
        Assert.Null(GameObject.Find("PayPopup"));
    }

    [Fact]
    public void HonorShelvesShowTheEarnedBadgesInColour()
    {
        // Saves phonics section 2 as earned and sight-word item 5 with sec_id 2 before the menus
        // load.
        PlayerPrefs.SetInt("YY2", 1);
        (AppConst.sec_id, AppConst.item_id) = (2, 5);
        SW_ProgressDataManager.SetProgressData();
        Click(OlderMenus().menuBtns[0]);
        Run(1);
        Transform honor = GameObject.Find("HonorPanel").transform;
        // Answers bookHonor with 1.
        Answer(Sent("bookHonor").Last(), "{\"type\":\"callBackBookHonor\",\"data\":1}");
        Run(0.5f);
        Func<Transform, string, string> sprite = (t, path) => t.Find(path).GetComponent<Image>().sprite?.name;
        // Only Honor2 on the Game shelf gets a sprite, and on the Listen shelf only Honor1.
        // Unearned slots read null.
        Assert.Equal(new[] { null, "xunzhang_letter2_1", null }, new[] { 1, 2, 3 }.Select(i => sprite(honor, "Game/Honor" + i)));
        Assert.Equal(new[] { "xunzhang_moerduo1", null }, new[] { 1, 2 }.Select(i => sprite(honor, "Listen/Honor" + i)));

        // Back to the main menu, then into the sight-word menu to open its badge shelf.
        GameObject.Find("BGGO").GetComponent<Yingyu_MenuManager>().Back();
        Run(1);
        Click(GameObject.Find("YYMainMenuManager").GetComponent<YYMainMenuManager>().menuBtns[1]);
        Run(1);
        Transform swHonor = GameObject.Find("SW_HonorPanel").transform;
        Click(swHonor.GetComponent<SW_HonorPanelController>().bggo);
        Run(1);
        // Number and Animal must show their gray sprites while Color shows in colour.
        Assert.Equal(new[] { "badge_Number_gray", "badge_Animal_gray", "badge_Color" }, new[] { "Number", "Animal", "Color" }.Select(t => sprite(swHonor, "Badge/Badge" + t)));
    }
}
