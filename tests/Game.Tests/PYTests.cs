/*
 * Drives the pinyin menus, levels and practice games end to end under xUnit, playing them through
 * the components' own handlers. Each test first registers scene builders through PyScene and
 * prefabs through Prefab, then calls Enter(5) and opens or clicks its way into a scene. It plays
 * that scene through pointer handlers, SendMessage collision calls and Answer replies to messages
 * the game sent with Sent. Level, Practice and Pick chain the common paths: start one level from
 * its level menu, walk from the menu through the card scene into a game, and answer tap panels by
 * reading their private fields through reflection. Results are read from saved PlayerPrefs keys,
 * the active stars under GameProgressBar and the last name in StandIn.LoadedScenes.
 */
using System;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Pinyin: the menus, the lesson, the four games and the practice path, played as the
/// phone app and the child do.</summary>
public class PYTests : TestKit
{
    // ---- the scenes' objects, as the scripts look them up ----

    /// <summary>Registers a pinyin scene: a tagged Canvas, the main camera, the "AudioClip" source, a
    /// five-star "GameProgressBar" and copies of the given dormant objects under the Canvas.</summary>
    static void PyScene(string name, params Component[] objects)
    {
        // The lambda is stored under the scene name rather than run now, so these objects are
        // built only when that scene loads. Each load of a name, such as PYRSXL or PYCandy opened
        // twice in later tests, calls the builder again.
        StandIn.Scenes[name] = () =>
        {
            var canvas = new GameObject("Canvas");
            canvas.tag = "Canvas";
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            // A camera canvas: 100 of its units make one world unit.
            canvas.transform.localScale = Vector3.one * 0.01f;
            new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            new GameObject("AudioClip").AddComponent<AudioSource>();
            var bar = new GameObject("GameProgressBar").AddComponent<GameProgressBar>();
            // The bar gets five inactive children, Star0 to Star4; Stars counts the ones a game
            // switches on, so a score reads as 0 to 5.
            for (int i = 0; i < 5; i++) Child(bar.gameObject, "Star" + i).SetActive(false);
            // Instantiate appends "(Clone)" to a copy's name, so each copy is renamed back to its
            // source's name and lookups by name still match.
            foreach (Component c in objects) Object.Instantiate(c.gameObject, canvas.transform).name = c.gameObject.name;
        };
    }

    /// <summary>
    /// FindObjectOfType returns null while no active object of that type is loaded, which is why
    /// callers wrap it in Until before using the result.
    /// </summary>
    static T Live<T>() where T : Component => (T)Object.FindObjectOfType(typeof(T));

    /// <summary>
    /// This is null before any scene has loaded, since LastOrDefault on an empty sequence gives the
    /// default.
    /// </summary>
    static string LastScene => StandIn.LoadedScenes.LastOrDefault();

    /// <summary>
    /// A Transform enumerates its children through the non-generic IEnumerable, hence the Cast.
    /// activeSelf counts a star even while the bar's own parents are inactive.
    /// </summary>
    static int Stars => GameObject.Find("GameProgressBar").transform.Cast<Transform>().Count(t => t.gameObject.activeSelf);

    /// <summary>Runs frames until done holds (at most that many seconds) and asserts it.</summary>
    void Until(Func<bool> done, float seconds = 40)
    {
        // The budget is 60 calls of Frames() per second, so the default 40 seconds allows 2400
        // calls and Until(..., 10) allows 600. done is checked before each call, so a condition
        // that already holds costs no frames. The assertion below calls done once more, so a
        // predicate with side effects, as in the balloon test, acts one extra time.
        for (int i = 0; i < seconds * 60 && !done(); i++) Frames();
        Assert.True(done());
    }

    static void Open(string scene) => UnitySingleton<LoadSceneManager>.Instance.OpenScene(scene, null);

    /// <summary>
    /// GetField with NonPublic does not return private fields declared on a base class, so the loop
    /// climbs BaseType until it finds the name. It returns null when no class in the chain has it.
    /// A caller that unboxes the result to int or bool then throws NullReferenceException, while a
    /// cast to string gives null.
    /// </summary>
    static object Field(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f.GetValue(target);
        }
        return null;
    }

    /// <summary>Enters pinyin and starts level index of section sec from its level menu, as the child does.</summary>
    void Level(int sec, int index)
    {
        // The level menu is built with the section's level count from WordListInfo, so
        // levelBtns[index] exists for any level of that section.
        LevelMenu(WordListInfo.GetLevelList(sec).Count);
        BalancePanel();
        Enter(5);
        AppConst.sec_id = sec;
        // Saved progress p unlocks level buttons 0 to p, as the level menu test shows: no progress
        // leaves only index 0 open, and progress 1 opens index 1 but not 2. Setting it to index
        // therefore makes exactly the wanted level clickable.
        PlayerPrefs.SetInt("Level" + sec, index);
        Open("PYLevelMenu");
        Until(() => Live<Pinyin_LevelMenuManager>() != null);
        Click(Live<Pinyin_LevelMenuManager>().levelBtns[index]);
        // The level menu stays the last scene until the click loads the level's own scene, which
        // the calling test then asserts by name.
        Until(() => LastScene != "PYLevelMenu");
    }

    /// <summary>The level ended in the results panel, which raised the section's progress past it.</summary>
    void EndsInBalancePanel(int sec, int index)
    {
        Until(() => Panel("BalancePanel") != null);
        // The two extra frames come after the panel is found and before progress is read. Example:
        // Level(1, 6) ends with "Level1" equal to 7.
        Frames(2);
        Assert.Equal(index + 1, PlayerPrefs.GetInt("Level" + sec));
    }

    /// <summary>What the physics engine would report: a collision of other with receiver.</summary>
    static void Touch(GameObject receiver, string message, GameObject other)
    {
        // SendMessage calls the named method on every component of receiver, passing the
        // Collision2D built by StandIn.Collision for other. No physics step is involved, so tests
        // choose the order of enter and exit calls themselves.
        receiver.SendMessage(message, StandIn.Collision(other));
    }

    /// <summary>
    /// Builds a reply with no escaping, so type and status must not contain quotes or backslashes.
    /// Json("cb_get_one_lock_status", "trial") yields
    /// {"type":"cb_get_one_lock_status","data":{"status":"trial"}}.
    /// </summary>
    static string Json(string type, string status) => "{\"type\":\"" + type + "\",\"data\":{\"status\":\"" + status + "\"}}";

    /// <summary>The results panel every level ends in (PYPrefabs/BalancePanel), with the Home sound source.</summary>
    BalanceManager BalancePanel()
    {
        var balance = Prefab<BalanceManager>("BalancePanel");
        // The panel's Home child gets an AudioSource of its own, matching the Home object in
        // HomeGoesBackOneMenu.
        Child(balance.gameObject, "Home").AddComponent<AudioSource>();
        return balance;
    }

    void Menu()
    {
        var menu = Prefab<PinyinMenu>("PinyinMenu", 3);
        // Each section button gets a "Lock" child.
        foreach (Button b in menu.btnList) Child(b.gameObject, "Lock");
        PyScene("PYMenu", menu);
    }

    void LevelMenu(int levels)
    {
        var menu = Prefab<Pinyin_LevelMenuManager>("LevelMenu", levels);
        foreach (Button b in menu.levelBtns)
        {
            // Each level button gets a clickable "CheckBtn" and a "Lock" child; the level menu
            // test taps CheckBtn on a locked level.
            Child(b.gameObject, "CheckBtn").AddComponent<Button>();
            Child(b.gameObject, "Lock");
        }
        PyScene("PYLevelMenu", menu);
    }

    // ---- jobs ----

    [Fact]
    public void AMenuSectionOpensItsLevelMenuOnlyWhenThePhoneAppSaysBoughtOrTrial()
    {
        Menu();
        LevelMenu(8);
        Enter(5);
        // btnList[1] asks about section 2, as the sec_id in the request below shows.
        Click(Live<PinyinMenu>().btnList[1]);
        // Run(2) gives the game time to act on the unanswered request, and the menu must still be
        // the last scene after it.
        Run(2);
        // The phone app stand-in answered "not bought": the section stays shut.
        JsonData ask = Sent("get_one_lock_status").Single();
        Assert.Equal("2", (string)ask["data"]["sec_id"]);
        Assert.Equal("PYMenu", LastScene);

        // The same request is answered again, now with "trial", which opens the level menu and
        // records trial as "1".
        Answer(ask, Json("cb_get_one_lock_status", "trial"));
        Until(() => LastScene == "PYLevelMenu");
        Assert.Equal("1", AppConst.trial);
        Assert.Equal(2, AppConst.sec_id);
    }

    [Fact]
    public void TheLevelMenuOpensOnlyReachedLevelsAndABalancePanelOpensTheNext()
    {
        LevelMenu(8);
        BalancePanel();
        // PYRSXL is registered with only the common scene objects, enough to check which scene
        // loads and which level name is set.
        PyScene("PYRSXL");
        Enter(5);
        AppConst.sec_id = 1;
        Open("PYLevelMenu");
        Until(() => Live<Pinyin_LevelMenuManager>() != null);
        var menu = Live<Pinyin_LevelMenuManager>();
        // Level 2 is above the saved progress (none): locked, its cover only says "not yet".
        Assert.False(menu.levelBtns[1].interactable);
        // Tapping a locked level's CheckBtn must not load anything.
        Click(menu.levelBtns[1].transform.Find("CheckBtn").gameObject);
        Run(1);
        Assert.Equal("PYLevelMenu", LastScene);

        Click(menu.levelBtns[0]);
        Until(() => LastScene == "PYRSXL");
        // Level index 0 of section 1 is named "a", and index 1 is "o".
        Assert.Equal("a", Pinyin_Const.levelName);

        // Opening the results panel by itself raises Level1 from unset to 1 once a frame or two
        // has passed.
        UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "BalancePanel");
        Until(() => Panel("BalancePanel") != null);
        Frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("Level1"));
        Panel("BalancePanel").GetComponent<BalanceManager>().Next();
        // Next reloads PYRSXL for the following level, so the scene appears twice in the load
        // list; item_id counts from 1 and becomes 2.
        Until(() => StandIn.LoadedScenes.Count(s => s == "PYRSXL") == 2);
        Assert.Equal("o", Pinyin_Const.levelName);
        Assert.Equal(2, AppConst.item_id);

        Open("PYLevelMenu");
        Until(() => LastScene == "PYLevelMenu" && Live<Pinyin_LevelMenuManager>() != null);
        Frames(2);
        menu = Live<Pinyin_LevelMenuManager>();
        // With progress now 1, level index 1 is open and index 2 stays locked.
        Assert.True(menu.levelBtns[1].interactable);
        Assert.False(menu.levelBtns[2].interactable);
    }

    [Fact]
    public void DollSteeredByTheRockerCatchesTheNamedDollFiveTimes()
    {
        var doll = Prefab<DollPanel>("DollPanel", 4);
        // Grip3 is moved under Grip and the catch point under Grip3, so the catch point's world
        // position follows the grip the rocker steers.
        doll.Grip3.transform.SetParent(doll.Grip.transform);
        doll.catchPosGO.transform.SetParent(doll.Grip3.transform);
        Child(doll.Grip3, "CatchAnimation").AddComponent<Spine.Unity.SkeletonGraphic>();
        doll.guideBtn.AddComponent<Spine.Unity.SkeletonGraphic>();
        doll.rocker.AddComponent<Image>();
        doll.rocker.AddComponent<Rocker>();
        doll.rocker.SetActive(false);
        doll.dollLight.AddComponent<Button>();
        for (int i = 0; i < 4; i++)
        {
            doll.selectDoll[i].AddComponent<Image>();
            doll.selectDoll[i].AddComponent<Rigidbody2D>();
            // The four dolls sit at local x = -450, -150, 150 and 450, all at y = -300.
            doll.selectDoll[i].transform.localPosition = new Vector3(-450 + 300 * i, -300, 0);
        }
        Child(doll.gameObject, "Home").AddComponent<AudioSource>();
        Child(doll.gameObject, "DollEndPos");
        PyScene("PYDoll", doll);
        // Index 6 is the seventh level of section 1, and its scene must be PYDoll.
        Level(1, 6);
        Assert.Equal("PYDoll", LastScene);
        DollPanel live = Live<DollPanel>();
        // The rocker starts inactive, so play begins once the game switches it on.
        Until(() => live.rocker.activeSelf);
        Frames(2);
        Rocker rocker = live.rocker.GetComponent<Rocker>();
        for (int round = 0; round < 5; round++)
        {
            // The named doll is the one whose name has no picture variant digit.
            Until(() => live.selectDoll.Count(d => !char.IsDigit(d.name.Last()) && d.transform.localScale == Vector3.one) == 1);
            // Positions are compared in world space, the same space as the catch point's position.
            float target = live.selectDoll.Single(d => !char.IsDigit(d.name.Last())).transform.position.x;
            float x = live.catchPosGO.transform.position.x;
            // The drag ends 10 units left of the press point when the target is left of the catch
            // point, and 10 units right otherwise. Only the side is chosen here; the test then
            // waits up to 10 seconds for the catch point to come within 1 unit of the target.
            rocker.OnPointerDown(new PointerEventData { position = new Vector2(100, 0) });
            rocker.OnDrag(new PointerEventData { position = new Vector2(target < x ? 90 : 110, 0) });
            Until(() => Mathf.Abs(live.catchPosGO.transform.position.x - target) < 1f, 10);
            // Releasing must stop the catch point, so its x must not change over the next three
            // frames.
            rocker.OnPointerUp(new PointerEventData());
            float stopped = live.catchPosGO.transform.position.x;
            Frames(3);
            Assert.Equal(stopped, live.catchPosGO.transform.position.x);
            Click(live.confirmBtn);
            // Each confirmed catch switches on one star, so round r ends at r + 1 stars.
            Until(() => Stars == round + 1, 10);
            Run(1.5f);
        }
        EndsInBalancePanel(1, 6);
    }

    /// <summary>Starts the Puzzle level of section 1: four pieces, four slots named by their piece's number.</summary>
    void Puzzle()
    {
        var puzzle = Prefab<PuzzleManager>("PuzzleManager", 4);
        puzzle.puzzleBG.AddComponent<Image>();
        puzzle.puzzleGO.AddComponent<Image>();
        puzzle.puzzleGO.AddComponent<PuzzleDrag>();
        for (int i = 0; i < 4; i++)
        {
            // The slots become Pos1 to Pos4, so a slot's last character matches the last character
            // of its piece's name.
            puzzle.posGOs[i].name = "Pos" + (i + 1);
            puzzle.posGOs[i].AddComponent<PuzzleCheck>();
        }
        PyScene("PYPuzzle", puzzle);
        // Index 7 of section 1 is the puzzle level.
        Level(1, 7);
    }

    [Fact]
    public void PuzzleFitsFourPiecesIntoEachOfFivePictures()
    {
        Puzzle();
        Assert.Equal("PYPuzzle", LastScene);
        var live = Live<PuzzleManager>();
        for (int round = 0; round < 5; round++)
        {
            // A new picture is ready once four pieces are in the select panel.
            Until(() => live.selectPanel.GetComponentsInChildren<PuzzleDrag>().Length == 4);
            foreach (PuzzleDrag piece in live.selectPanel.GetComponentsInChildren<PuzzleDrag>())
            {
                // Single throws unless exactly one slot ends in the piece's last character.
                GameObject slot = live.posGOs.Single(p => p.name.Last() == piece.name.Last());
                piece.OnBeginDrag(new PointerEventData { position = piece.transform.position });
                piece.OnDrag(new PointerEventData { position = slot.transform.position });
                // The collision is reported between OnDrag and OnEndDrag.
                // APuzzlePieceFitsOnlyItsOwnSlot shows that an exit reported before the drag ends
                // leaves the piece unplaced.
                Touch(slot, "OnCollisionEnter2D", piece.gameObject);
                piece.OnEndDrag(new PointerEventData { position = slot.transform.position });
            }
            // Each finished picture adds a star, so five pictures give five.
            Until(() => Stars == round + 1, 5);
        }
        EndsInBalancePanel(1, 7);
    }

    [Fact]
    public void LineJoinsEachPictureToItsPinyinForFiveRounds()
    {
        var line = Prefab<LinePanel>("LinePanel", 2);
        line.target.AddComponent<LineRenderer>();
        foreach (Button b in line.imageList) Child(b.gameObject, "Image").AddComponent<Image>();
        foreach (Button b in line.wordList) Child(b.gameObject, "Word").AddComponent<Image>();
        // All buttons start at zero scale; each round waits for the game to bring them all to
        // scale one.
        foreach (Button b in line.imageList.Concat(line.wordList)) b.transform.localScale = Vector3.zero;
        PyScene("PYLine", line);
        Level(2, 8);
        Assert.Equal("PYLine", LastScene);
        var live = Live<LinePanel>();
        for (int round = 0; round < 5; round++)
        {
            Until(() => live.imageList.Concat(live.wordList).All(b => b.transform.localScale == Vector3.one));
            // A copy is iterated, so clicks that change imageList during the loop do not break the
            // enumeration.
            foreach (Button picture in live.imageList.ToList())
            {
                Click(picture);
                // A picture's matching pinyin button has the same name, and 1.2 seconds pass after
                // each pair.
                Click(live.wordList.Single(w => w.name == picture.name));
                Run(1.2f);
            }
            Assert.Equal(round + 1, Stars);
            // The test shrinks the buttons itself, so the next round's wait only passes once the
            // game shows them again.
            foreach (Button b in live.imageList.Concat(live.wordList)) b.transform.localScale = Vector3.zero;
        }
        EndsInBalancePanel(2, 8);
    }

    [Fact]
    public void CandyCatchesTheCandyOfTheBasketsPinyinForFiveLevels()
    {
        var candy = Prefab<Pinyin_CandyManager>("CandyManager");
        // itemTotalCount is set to 2, and the pool below holds the candy prefab as its only item.
        candy.itemTotalCount = 2;
        Child(candy.basket.gameObject, "Text").AddComponent<Text>();
        Child(Child(candy.basket.gameObject, "BasketFront"), "Image").AddComponent<Image>();
        candy.basket.gameObject.AddComponent<BoxCollider2D>();
        var item = Prefab<Pinyin_CandyGOController>("Candy", 5);
        item.gameObject.AddComponent<Image>();
        item.gameObject.AddComponent<BoxCollider2D>();
        Child(item.gameObject, "Text").AddComponent<Text>();
        Child(item.gameObject, "Image").AddComponent<Image>();
        var pool = Prefab<ItemsPool>("ItemsPool");
        pool.itemObjs = new[] { item.gameObject };
        PyScene("PYCandy", candy, pool);
        Level(2, 9);
        Assert.Equal("PYCandy", LastScene);
        var live = Live<Pinyin_CandyManager>();
        for (int level = 0; level < 5; level++)
        {
            // The basket's Text shows the wanted pinyin, and a candy carrying it is named with
            // that same text.
            string pinyin = live.basket.Find("Text").GetComponent<Text>().text;
            GameObject falling = null;
            // The assignment inside the predicate keeps the candy found, so the trigger below hits
            // the one that matched. Up to 15 seconds are allowed for it to appear.
            Until(() => (falling = live.itemsParent.Cast<Transform>().Select(t => t.gameObject)
                .FirstOrDefault(g => g.activeSelf && g.name == pinyin)) != null, 15);
            // This reports the candy entering the basket's trigger, passing the basket's collider
            // as the argument.
            falling.SendMessage("OnTriggerEnter2D", live.basket.GetComponent<Collider2D>());
            Until(() => Stars == level + 1, 5);
            Run(1.5f);
        }
        EndsInBalancePanel(2, 9);
    }

    /// <summary>
    /// Unboxes the private clickEnabled field, so a component without that field throws
    /// NullReferenceException here.
    /// </summary>
    static bool Enabled(Component c) => (bool)Field(c, "clickEnabled");

    /// <summary>Picks the right answer of a tap-to-answer practice panel for its rounds.</summary>
    void Pick(Pinyin_Pra_Click panel, int rounds)
    {
        for (int round = 0; round < rounds; round++)
        {
            // The private level counts rounds from 0, so the test only clicks once the panel has
            // reached this round and accepts taps.
            Until(() => Enabled(panel) && (int)Field(panel, "level") == round);
            string answer = (string)Field(panel, "answer");
            // The right button is the first whose Text child equals the panel's private answer
            // string.
            Click(panel.selectBtns.First(b => b.transform.Find("Text").GetComponent<Text>().text == answer));
            Frames();
        }
    }

    /// <summary>
    /// Returns the same object so a call can keep building on it, as the shoot test adds an
    /// AudioSource.
    /// </summary>
    static GameObject Spine(GameObject go)
    {
        go.AddComponent<Spine.Unity.SkeletonGraphic>();
        return go;
    }

    [Fact]
    public void TheLessonGoesThroughItsFiveStagesToTheBalancePanel()
    {
        // PYRSXL: the progress bar and the five stages' parents, switched on one by one.
        GameObject progress = StandIn.Prefab("ProgressBar");
        GameObject steps = Child(progress, "ProgressPanel");
        for (int i = 0; i < 5; i++) Child(steps, "Step" + i).AddComponent<Button>();
        var rsxl = Prefab<RSXLManager>("RSXLManager");
        // The five stage parents are Stage0 to Stage4, all inactive at first; the scene switches
        // them on in turn.
        rsxl.parents = Enumerable.Range(0, 5).Select(i => Child(rsxl.gameObject, "Stage" + i).transform).ToArray();
        foreach (Transform t in rsxl.parents) t.gameObject.SetActive(false);
        // The child keeps the name "KnowManger" as written.
        var know = Child(rsxl.parents[0].gameObject, "KnowManger").AddComponent<KnowManager>();
        know.panelParent = Child(know.gameObject, "Panels").transform;
        know.knowWordPanel = Child(rsxl.parents[0].gameObject, "KnowWordPanel");
        know.knowWordPanel.SetActive(false);
        var words = know.knowWordPanel.AddComponent<KnowWordPanel>();
        Fill(words);
        foreach (GameObject go in new[] { words.word, words.card1, words.card2 }) { go.AddComponent<Image>(); go.AddComponent<ItemAnimation>(); }
        Child(rsxl.parents[1].gameObject, "TongManager").AddComponent<Pinyin_TongManager>().panels = Child(rsxl.parents[1].gameObject, "Panels").transform;
        Child(rsxl.parents[4].gameObject, "PracticeManager").AddComponent<Pinyin_PracticeManager>().panels = Child(rsxl.parents[4].gameObject, "Panels").transform;
        PyScene("PYRSXL", rsxl, progress.transform);

        // 1 Know ("v": the egg), 2 Tone ("v" is the sixth pinyin: the spiders), 3 Read, 4 Write, 5 Practice
        // ("v": the storage boxes, then the fireworks).
        var egg = Prefab<ClickEggPanel>("ClickEggPanel", 3);
        egg.eggBtn.gameObject.AddComponent<Image>();
        egg.eggBtn.gameObject.AddComponent<ItemAnimation>();
        var tone = Prefab<Pinyin_Tong>("SpiderPanel", 4);
        foreach (Button b in tone.clickBtns)
        {
            Spine(b.gameObject);
            Child(b.gameObject, "Image").AddComponent<Image>();
            // Each tone button is moved under its own holder, named "Holder" plus the button's
            // name.
            b.transform.SetParent(Child(tone.gameObject, "Holder" + b.name).transform);
        }
        Spine(tone.trueEffect);
        var read = Prefab<Read>("ReadPanel");
        read.word.AddComponent<Image>();
        var write = StandIn.Prefab("WritePanel");
        var writer = Child(write, "WriteManager").AddComponent<WriteManager>();
        Fill(writer, 3);
        writer.bgGO.AddComponent<Image>();
        // The path Word_v/Step1/Write/Stroke1 is the one the writing stage reads for "v"; the
        // stroke starts inactive.
        GameObject stroke = Child(Child(Child(StandIn.Prefab("Word_v"), "Step1"), "Write"), "Stroke1");
        stroke.SetActive(false);
        GameObject thing = Child(Child(stroke, "Objects"), "object1");
        thing.AddComponent<Image>();
        thing.AddComponent<BoxCollider2D>();
        thing.AddComponent<GOScaleAnimation>();
        thing.AddComponent<GOMoveAnimaton>();
        var fill = Child(stroke, "Fill").AddComponent<Image>();
        fill.fillMethod = Image.FillMethod.Vertical;
        Child(fill.gameObject, "Collider").AddComponent<PolygonCollider2D>();
        var spline = Child(stroke, "GuideSpline").AddComponent<FluffyUnderware.Curvy.CurvyUISpline>();
        Child(spline.gameObject, "P0");
        // The guide spline runs from P0 at the origin to P1 200 units down, so At(tf) below maps
        // tf in 0..1 onto it. For example, At(0.2) is local (0, -40).
        Child(spline.gameObject, "P1").transform.localPosition = new Vector3(0, -200, 0);
        GameObject guide = Child(spline.gameObject, "Guide");
        guide.AddComponent<Image>();
        guide.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
        guide.AddComponent<FluffyUnderware.Curvy.Controllers.SplineController>();
        guide.AddComponent<WriteGuide>();
        var storage = Prefab<Pinyin_StoragePanel>("StoragePanel", 3);
        foreach (Button b in storage.selectBtns)
            foreach (string part in new[] { "Text", "Item", "Image" })
                if (part == "Text") Child(b.gameObject, part).AddComponent<Text>(); else Child(b.gameObject, part).AddComponent<Image>();
        foreach (GameObject end in storage.endPosGOs) end.AddComponent<Image>();
        var fireworks = Prefab<Pinyin_FireWorksPanel>("FireWorksPanel", 4);
        fireworks.praType = 2;
        Spine(fireworks.trueEffect);
        foreach (GameObject f in fireworks.fireworks) Spine(f);
        foreach (Button b in fireworks.selectBtns) { Child(b.gameObject, "Text").AddComponent<Text>(); Child(b.gameObject, "Image").AddComponent<Image>(); }

        Level(1, 5);
        Assert.Equal("PYRSXL", LastScene);
        Until(() => Live<ClickEggPanel>() != null);
        Frames(2);
        // The egg is tapped three times, with 0.4 seconds after each tap.
        for (int i = 0; i < 3; i++)
        {
            Click(Live<ClickEggPanel>().eggBtn);
            Run(0.4f);
        }

        Until(() => Live<Pinyin_Tong>() != null);
        var tones = Live<Pinyin_Tong>();
        foreach (Button animal in tones.clickBtns)
        {
            // Each spider is tapped only once the panel accepts taps again after the one before.
            Until(() => Enabled(tones));
            Click(animal);
            Frames();
        }

        Until(() => Sent("get_record_permission").Count == 1);
        // The permission reply carries empty data; after it the game must send play_record once
        // and start_record once.
        Answer(Sent("get_record_permission")[0], "{\"type\":\"cb_get_record_permission\",\"data\":{}}");
        Until(() => Sent("play_record").Count == 1);
        Assert.Single(Sent("start_record"));

        Until(() => Live<WriteGuide>() != null);
        Frames(2);
        var guideLive = Live<WriteGuide>();
        Transform splineLive = guideLive.transform.parent;
        // The guide first touches the fill's collider.
        Touch(guideLive.gameObject, "OnCollisionEnter2D", splineLive.parent.Find("Fill/Collider").gameObject);
        Vector2 At(float tf) => splineLive.TransformPoint(new Vector3(0, -200 * tf, 0));
        // Drawing through the stroke's picture sends it off.
        GameObject picture = splineLive.parent.Find("Objects/object1").gameObject;
        Touch(guideLive.gameObject, "OnCollisionEnter2D", picture);
        // After 1.1 seconds the touched picture must be inactive.
        Run(1.1f);
        Assert.False(picture.activeSelf);
        guideLive.OnBeginDrag(new PointerEventData { position = At(0) });
        // The drag follows the spline in five steps, tf = 0.2, 0.4, 0.6, 0.8 and 1.0, ending at
        // P1.
        for (int i = 1; i <= 5; i++) guideLive.OnDrag(new PointerEventData { position = At(i * 0.2f) });

        Until(() => Live<Pinyin_StoragePanel>() != null);
        Pick(Live<Pinyin_StoragePanel>(), 3);
        // The wait allows 60 seconds, since the storage panel's rounds come first.
        Until(() => Live<Pinyin_FireWorksPanel>() != null, 60);
        Pick(Live<Pinyin_FireWorksPanel>(), 4);
        EndsInBalancePanel(1, 5);
    }

    // ---- the practice path ----

    /// <summary>From the pinyin menu's practice button to the practice menu's lesson button (1 to 16),
    /// bought, through the card scene (flip the cards, drag each of its words' letters home) to its game scene.</summary>
    void Practice(int lesson, int words, string game, params Component[] gameObjects)
    {
        Menu();
        var lianxi = Prefab<Pinyin_LianxiMenu>("LianxiMenu", 6);
        // Each lesson button gets a "Mask" child; the y, s and z buttons together form the lesson
        // list that lesson indexes.
        foreach (Button b in lianxi.yButtons.Concat(lianxi.sButtons).Concat(lianxi.zButtons)) Child(b.gameObject, "Mask");
        PyScene("PYLianxiMenu", lianxi);
        var cards = Prefab<Pinyin_LianxiCardScene>("CardScene");
        cards.cardGO.AddComponent<Image>();
        Child(cards.cardGO, "Front").AddComponent<Image>();
        Child(cards.cardGO, "Image");
        PyScene("PYPracticeScene", cards);
        // For each word in lists 1 to 10 there are two prefabs, Word_<word>1 and Word_<word>2.
        // Each holds targets L0 and L1 at y = 200 and 100 by 100 draggable pieces L0 and L1 at y =
        // -200, both at x = 0 and 150.
        foreach (string word in Enumerable.Range(1, 10).SelectMany(WordListInfo.GetWordList))
            for (int k = 1; k <= 2; k++)
            {
                GameObject prefab = StandIn.Prefab("Word_" + word + k);
                GameObject targets = Child(prefab, "TargetWord"), pieces = Child(prefab, "DragWord");
                for (int i = 0; i < 2; i++)
                {
                    Child(targets, "L" + i).AddComponent<Image>().transform.localPosition = new Vector3(150 * i, 200, 0);
                    GameObject piece = Child(pieces, "L" + i);
                    piece.AddComponent<Image>().rectTransform.sizeDelta = new Vector2(100, 100);
                    piece.transform.localPosition = new Vector3(150 * i, -200, 0);
                    piece.AddComponent<PracticeSceneDrag>();
                }
            }
        PyScene(game, gameObjects);
        // Both results panels are prepared: train, candy and sea end in LianBalancePanel, while
        // shoot and whac-a-mole end in BalancePanel.
        var lianBalance = Prefab<BalanceManager>("LianBalancePanel");
        Child(lianBalance.gameObject, "Home").AddComponent<AudioSource>();
        BalancePanel();

        Enter(5);
        Frames(2);
        Click(Live<PinyinMenu>().practiceBtn);
        Until(() => Live<Pinyin_LianxiMenu>() != null);
        Frames(2);
        var choice = Live<Pinyin_LianxiMenu>();
        // lesson counts from 1, so lesson 13 clicks the thirteenth button of the joined list.
        Click(choice.yButtons.Concat(choice.sButtons).Concat(choice.zButtons).ElementAt(lesson - 1));
        Run(1);
        Assert.Equal("PYLianxiMenu", LastScene);
        // Until this "success" reply, the practice menu stays the last scene; answering the latest
        // request opens the card scene.
        Answer(Sent("get_one_lock_status").Last(), Json("cb_get_one_lock_status", "success"));
        Until(() => LastScene == "PYPracticeScene");

        // The cards show themselves; then each of the lesson's words is built by dragging its letters.
        int built = 0;
        while (true)
        {
            // Each pass waits up to 60 seconds for a word to build or for the game scene to load,
            // which ends the loop.
            Until(() => LastScene != "PYPracticeScene" || GameObject.Find("DragWord") != null, 60);
            if (LastScene != "PYPracticeScene") break;
            Frames(2);
            Transform dragWord = GameObject.Find("DragWord").transform, targetWord = GameObject.Find("TargetWord").transform;
            // Each piece is dragged to the TargetWord child with the same name, such as L0 to L0.
            foreach (PracticeSceneDrag piece in dragWord.GetComponentsInChildren<PracticeSceneDrag>())
            {
                Vector2 home = targetWord.Find(piece.name).position;
                piece.OnBeginDrag(new PointerEventData { position = piece.transform.position });
                piece.OnDrag(new PointerEventData { position = home });
                piece.OnEndDrag(new PointerEventData { position = home });
            }
            built++;
            // A word counts once; the loop waits for its DragWord to go before looking for the
            // next one.
            Until(() => GameObject.Find("DragWord") == null, 5);
        }
        // Example: Practice(1, 3, ...) expects three words built before the train scene loads.
        Assert.Equal(words, built);
        Assert.Equal(game, LastScene);
        // A bought lesson leaves trial at "0".
        Assert.Equal("0", AppConst.trial);
        Frames(2);
    }

    /// <summary>The game gave its five stars and ended in its results panel.</summary>
    void EndsInPanel(string panel)
    {
        Until(() => Panel(panel) != null);
        Assert.Equal(5, Stars);
    }

    [Fact]
    public void PracticeTrainAfterTheCardSceneTakesFiveRightCarriages()
    {
        var train = Prefab<Pinyin_LianxiTrain>("Train", 5);
        Spine(train.train);
        Spine(train.trueEffect);
        foreach (GameObject p in train.peoples) Spine(p);
        foreach (GameObject q in train.quesWords)
            for (int i = 1; i <= 3; i++) Child(Child(q, "Word" + i), "Image").AddComponent<Image>();
        foreach (Button b in train.selectBtns) { Child(b.gameObject, "Text").AddComponent<Text>(); Child(b.gameObject, "Image").AddComponent<Image>(); }
        // Lesson 1 builds three words and then opens PYLianxiTrain.
        Practice(1, 3, "PYLianxiTrain", train);
        Pick(Live<Pinyin_LianxiTrain>(), 5);
        EndsInPanel("LianBalancePanel");
    }

    [Fact]
    public void PracticeCandyTakesFiveRightCandies()
    {
        var candy = Prefab<Pinyin_LianxiCandy>("Candy", 5);
        Spine(candy.trueEffect);
        foreach (GameObject q in candy.quesWords) Child(q, "Image").AddComponent<Image>();
        foreach (Button b in candy.selectBtns)
        {
            b.gameObject.AddComponent<Image>();
            Child(b.gameObject, "Text").AddComponent<Text>();
            Child(b.gameObject, "Image").AddComponent<Image>();
        }
        // Lesson 2 builds three words and then opens PYLianxiCandy.
        Practice(2, 3, "PYLianxiCandy", candy);
        Pick(Live<Pinyin_LianxiCandy>(), 5);
        EndsInPanel("LianBalancePanel");
    }

    [Fact]
    public void PracticeSeaCatchesFiveRightFish()
    {
        var sea = Prefab<Pinyin_LianxiSea>("Sea", 3);
        GameObject cannon = Child(sea.gameObject, "Cannon");
        sea.pao.transform.SetParent(cannon.transform);
        sea.bubble.transform.SetParent(cannon.transform);
        Spine(sea.bubble);
        // The cannon starts at local x = -900, and a catch ends at local y = 500.
        sea.startPos.transform.localPosition = new Vector3(-900, 0, 0);
        sea.catchEndPos.transform.localPosition = new Vector3(0, 500, 0);
        foreach (GameObject q in sea.quesWords) Child(q, "Image").AddComponent<Image>();
        foreach (Button b in sea.selectBtns)
        {
            Spine(b.gameObject);
            Child(b.gameObject, "Text").AddComponent<Text>();
            Child(b.gameObject, "Image").AddComponent<Image>();
        }
        // Lesson 3 builds four words and then opens PYLianxiSea.
        Practice(3, 4, "PYLianxiSea", sea);
        Pick(Live<Pinyin_LianxiSea>(), 5);
        EndsInPanel("LianBalancePanel");
    }

    [Fact]
    public void PracticeShootHitsFiveRightTargets()
    {
        var shoot = Prefab<Pinyin_LianxiShoot>("Shoot", 4);
        Spine(shoot.Monster).AddComponent<AudioSource>();
        shoot.fruit.AddComponent<Image>();
        foreach (Button b in shoot.selectBtns)
        {
            Child(b.gameObject, "Text").AddComponent<Text>();
            Child(b.gameObject, "Word").AddComponent<Image>();
            Child(b.gameObject, "ShootArrow");
        }
        // Lesson 13 builds four words and then opens PYShoot, which ends in BalancePanel rather
        // than LianBalancePanel.
        Practice(13, 4, "PYShoot", shoot);
        Pick(Live<Pinyin_LianxiShoot>(), 5);
        EndsInPanel("BalancePanel");
    }

    [Fact]
    public void PracticeWhacAMoleHitsFiveRightMoles()
    {
        var whac = Prefab<WhacAMoleManager>("WhacAMoleManager", 4);
        // Each hole gets a ClickMouse whose clickIdx is its index in mousePosList.
        for (int i = 0; i < 4; i++) whac.mousePosList[i].gameObject.AddComponent<ClickMouse>().clickIdx = i;
        Child(whac.mouse, "Word").AddComponent<Image>();
        Spine(Child(whac.mouse, "Mouse"));
        Spine(Child(whac.hammer, "Hammer"));
        // Lesson 14 builds four words and then opens PYWhacAMole.
        Practice(14, 4, "PYWhacAMole", whac);
        // Statistics already sent while reaching the game are skipped, so the check below sees
        // only those sent during play.
        int told = Sent("ta_statistics").Count;
        var live = Live<WhacAMoleManager>();
        for (int hit = 0; hit < 5; hit++)
        {
            // Waiting for Stars == hit keeps a round from starting before the previous hit has
            // been scored.
            Until(() => live.clickEnabled && live.targetWord.sprite != null && Stars == hit);
            // The target picture's sprite name, minus its "dds_" prefix, is the pinyin that the
            // right mole's name carries.
            string pinyin = live.targetWord.sprite.name.Substring("dds_".Length);
            Until(() => live.mousePosList.Any(p => p.childCount > 0 && p.GetChild(0).name == pinyin));
            Transform hole = live.mousePosList.First(p => p.childCount > 0 && p.GetChild(0).name == pinyin);
            // The hole whose first child has that name is pressed at its own position.
            hole.GetComponent<ClickMouse>().OnPointerDown(new PointerEventData { position = hole.position });
            Until(() => Stars == hit + 1, 10);
        }
        EndsInPanel("BalancePanel");
        // The phone app hears the steps of hits one to three and the last hit.
        Assert.Equal(new[] { "bplay_item_s2", "bplay_item_s3", "bplay_item_s4", "bplay_item_s5" },
            Sent("ta_statistics").Skip(told).Take(4).Select(m => (string)m["data"]["ta_key"]));
    }

    // ---- rules and branches the jobs rest on ----

    [Fact]
    public void TheBalancePanelReplaysALevelAndAfterASectionsLastLevelOrThePhoneAppsBackCallGoesToTheLevelMenu()
    {
        BalancePanel();
        LevelMenu(10);
        PyScene("PYCandy");
        Enter(5);
        AppConst.sec_id = 2;
        // With levelName "Candy" in section 2, the panel treats the scene as the candy level. That
        // level is index 9, as in the candy test, so progress becomes 10.
        Pinyin_Const.levelName = "Candy";
        Open("PYCandy");
        Until(() => LastScene == "PYCandy");
        Frames(2);
        UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "BalancePanel");
        Until(() => Panel("BalancePanel") != null);
        Frames(2);
        Assert.Equal(10, PlayerPrefs.GetInt("Level2"));
        // Restart loads the same scene again, so PYCandy appears twice.
        Panel("BalancePanel").GetComponent<BalanceManager>().Restart();
        Until(() => StandIn.LoadedScenes.Count(n => n == "PYCandy") == 2);

        UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "BalancePanel");
        Until(() => Panel("BalancePanel") != null);
        // A callBackUnity message with data 3 leads to the level menu and saves the values
        // asserted below.
        Panel("BalancePanel").SendMessage("callBackFunc", "{\"type\":\"callBackUnity\",\"data\":3}");
        Until(() => LastScene == "PYLevelMenu");
        Assert.Equal(3, PlayerPrefs.GetInt("PicktureBookStar"));
        Assert.Equal(5, PlayerPrefs.GetInt("CandyLevel"));

        Open("PYCandy");
        Until(() => LastScene == "PYCandy");
        UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "BalancePanel");
        Until(() => Panel("BalancePanel") != null);
        Frames(2);
        // The candy level is the last of section 2's ten levels, so Next goes back to the level
        // menu and leaves levelName unchanged.
        Panel("BalancePanel").GetComponent<BalanceManager>().Next();
        Until(() => LastScene == "PYLevelMenu");
        Assert.Equal("Candy", Pinyin_Const.levelName);
    }

    [Fact]
    public void SectionElevensLevelsOpenTheirPracticeOnlyWhenThePhoneAppSaysBoughtOrTrial()
    {
        LevelMenu(5);
        PyScene("PYPracticeScene");
        Enter(5);
        AppConst.sec_id = 11;
        Open("PYLevelMenu");
        Until(() => Live<Pinyin_LevelMenuManager>() != null);
        Frames(2);
        // levelBtns[2] is the third level, so the request carries item_id "3".
        Click(Live<Pinyin_LevelMenuManager>().levelBtns[2]);
        Frames(2);
        JsonData ask = Sent("getOneSceneStatus").Single();
        Assert.Equal("3", (string)ask["data"]["item_id"]);
        // A "fail" reply leaves the level menu open; the same request is then answered "success".
        Answer(ask, Json("callBackOneSceneStatus", "fail"));
        Run(1);
        Assert.Equal("PYLevelMenu", LastScene);
        Answer(ask, Json("callBackOneSceneStatus", "success"));
        // Success opens the practice scene with trial at "0".
        Until(() => LastScene == "PYPracticeScene");
        Assert.Equal("0", AppConst.trial);
    }

    [Theory]
    [InlineData("PYLianxiMenu", "PYMenu")]
    [InlineData("PYShoot", "PYLianxiMenu")]
    [InlineData("PYDoll", "PYLevelMenu")]
    public void HomeGoesBackOneMenu(string from, string to)
    {
        GameObject home = StandIn.Prefab("Home");
        home.AddComponent<AudioSource>();
        home.AddComponent<HomeManger>();
        PyScene(from, home.transform);
        Enter(5);
        Open(from);
        Until(() => LastScene == from);
        Frames(2);
        // Back must load the scene given as to: the practice menu returns to the pinyin menu, a
        // practice game to the practice menu, and a level to the level menu.
        Live<HomeManger>().Back();
        Until(() => LastScene == to);
    }

    [Fact]
    public void TheUserCentreOpensOnlyForTheRightProduct()
    {
        Menu();
        var gate = Prefab<Pinyin_LockManager>("LockPanel");
        Child(gate.gameObject, "BG");
        Enter(5);
        Frames(2);
        Live<PinyinMenu>().UserCenterFunc();
        Until(() => Panel("LockPanel") != null);
        Frames(2);
        var live = Panel("LockPanel").GetComponent<Pinyin_LockManager>();
        // The question is read from the panel's two texts, and the answer is their product.
        int product = int.Parse(live.text1.text) * int.Parse(live.text2.text);
        // The wrong answer is the product plus one, or 98 when the product is 99, so it stays at
        // most two digits. For example, 7 × 8 = 56 gives 57.
        int wrong = product == 99 ? 98 : product + 1;
        // Digits are entered tens first: 57 is sent as 5 and then 7, and a product below 10 sends
        // 0 first.
        live.setAnswer(wrong / 10);
        live.setAnswer(wrong % 10);
        Run(1);
        Assert.Empty(Sent("open_native_window"));
        // A wrong answer opens no window and shows "?" again.
        Assert.Equal("?", live.answerText.text);
        // The texts are read again, so the right answer matches whatever question the panel shows
        // now.
        product = int.Parse(live.text1.text) * int.Parse(live.text2.text);
        live.setAnswer(product / 10);
        live.setAnswer(product % 10);
        Run(1);
        Assert.Equal("user_center", (string)Sent("open_native_window").Single()["data"]["window_name"]);
        // The right answer sends a request for the user_center window and closes the panel.
        Assert.Null(Panel("LockPanel"));
    }

    [Fact]
    public void APuzzlePieceFitsOnlyItsOwnSlot()
    {
        Puzzle();
        var live = Live<PuzzleManager>();
        Until(() => live.selectPanel.GetComponentsInChildren<PuzzleDrag>().Length == 4);
        PuzzleDrag piece = live.selectPanel.GetComponentsInChildren<PuzzleDrag>().First();
        Vector3 start = piece.transform.localPosition;
        // The wrong slot is the first whose last character differs from the piece's.
        GameObject other = live.posGOs.First(p => p.name.Last() != piece.name.Last());
        GameObject own = live.posGOs.Single(p => p.name.Last() == piece.name.Last());
        piece.OnBeginDrag(new PointerEventData { position = piece.transform.position });
        piece.OnDrag(new PointerEventData { position = other.transform.position });
        Touch(other, "OnCollisionEnter2D", piece.gameObject);
        // Passing over its own slot and off again does not count either.
        Touch(own, "OnCollisionEnter2D", piece.gameObject);
        Touch(own, "OnCollisionExit2D", piece.gameObject);
        piece.OnEndDrag(new PointerEventData { position = other.transform.position });
        Run(0.5f);
        // Dropped over the wrong slot after leaving its own, the piece must return to its starting
        // local position. It must stay draggable, and the private puzzleCount must stay 0.
        Assert.Equal(start, piece.transform.localPosition);
        Assert.NotNull(piece.GetComponent<PuzzleDrag>());
        Assert.Equal(0, (int)Field(live, "puzzleCount"));
    }

    [Fact]
    public void TheBalloonsOfTheKnowStageEndInTheWordPanelOnceTheLastIsTapped()
    {
        var know = Prefab<KnowManager>("KnowManger");
        know.knowWordPanel.SetActive(false);
        PyScene("PYRSXL", know);
        var balloons = Prefab<Pinyin_BalloonPanel>("BalloonPanel");
        // Five balloons are set as the total, and the pool holds the balloon prefab as its only
        // item.
        balloons.itemTotalCount = 5;
        balloons.gameObject.AddComponent<AudioSource>();
        var item = Prefab<Pinyin_Item>("Balloon");
        item.gameObject.AddComponent<Image>();
        item.gameObject.AddComponent<Button>();
        balloons.gameObject.AddComponent<ItemsPool>().itemObjs = new[] { item.gameObject };
        // Index 0 of section 1 starts the lesson scene, whose first stage shows the balloons.
        Level(1, 0);
        var live = Live<KnowManager>();
        Until(() => Live<Pinyin_BalloonPanel>() != null);
        Transform sky = Live<Pinyin_BalloonPanel>().itemsParent;
        int tapped = 0;
        Until(() =>
        {
            // Every frame, each active balloon at full scale is tapped; the list is copied first,
            // since taps can change the sky's children.
            foreach (Transform b in sky.Cast<Transform>().Where(b => b.gameObject.activeSelf && b.localScale == Vector3.one).ToList())
            {
                Click(b.gameObject);
                tapped++;
            }
            return live.knowWordPanel.activeSelf;
        });
        // tapped counts the taps from every call of the predicate, including the final call made
        // by Until's assertion.
        Assert.Equal(6, tapped);
    }
}
