/*
 * Plays the maths section through its own UI, from the level list to each level's EndPanel. Each
 * test builds the game's prefab components with Build, enters the section, opens a panel, then
 * steps frames and time while it clicks, replays drag events and reads progressImg.fillAmount.
 * Open builds the level and EndPanel prefabs before Enter(4), because the panels are built from
 * them. TapRounds plays the tap-a-choice levels, DragTo replays one drag, and Field reads private
 * game state to learn each round's right answer after the round has settled. The list tests check
 * which buttons show as locked and which messages Sent records, and use Answer to reply to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Maths (SX): the level list and every level, played from its opening to its EndPanel.</summary>
public class SXTests : TestKit
{
    // ---------- shared helpers ----------

    /// <summary>A prefab holding a T; it and every game component under it are filled as the
    /// Inspector would (lists get items entries); then setup completes it (components it adds are
    /// filled in turn).</summary>
    T Build<T>(string name, int items, Action<T> setup = null) where T : Component
    {
        // The new T is the root. Every later fill pass walks this component's hierarchy, including
        // inactive children.
        T c = StandIn.Prefab(name).AddComponent<T>();
        // Holds the components that are already filled. The repeating loop below then fills each
        // one once, and a pass that finds nothing new can end it; without the set, more would stay
        // true forever.
        var done = new HashSet<Component>();
        Action fill = () =>
        {
            // Repeats whole passes while the last one filled something, so that components added
            // during Fill are picked up by the next pass.
            for (bool more = true; more;)
            {
                more = false;
                foreach (var m in c.GetComponentsInChildren<MonoBehaviour>(true))
                    if (m.GetType().Assembly == typeof(Launch).Assembly && done.Add(m)) { Fill(m, items); more = true; }
            }
        };
        // The first fill gives setup populated lists to trim or adjust.
        fill();
        setup?.Invoke(c);
        // The second fill reaches only components that setup added, because the ones filled before
        // are already in done.
        fill();
        return c;
    }

    /// <summary>
    /// Reuses a component the object already has, so repeated setup calls don't stack duplicates.
    /// </summary>
    static T Add<T>(GameObject go) where T : Component => go.GetComponent<T>() ?? go.AddComponent<T>();

    /// <summary>A child named name, with a T, under parent.</summary>
    static T Sub<T>(Component parent, string name) where T : Component => Add<T>(Child(parent.gameObject, name));

    /// <summary>A private field of the game, read as the player would read the screen.</summary>
    static V Field<V>(object o, string field)
    {
        // Walks up the base types because GetField with NonPublic does not return private fields
        // declared on a base class. Those are found only by asking the declaring type itself.
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            // The cast must match the field's type exactly; a boxed int can't be unboxed as a
            // float, for example, and the cast then throws.
            if (f != null) return (V)f.GetValue(o);
        }
        // Reached only when no type in the chain declares a field of that name.
        throw new MissingFieldException(field);
    }

    /// <summary>The EndPanel prefab: one bubble (a Button with its "SkeletonGraphic") and one spot.</summary>
    void EndPrefab()
    {
        // With items set to 1, each list on the end panel gets a single entry, hence one bubble
        // and one spot.
        var end = Build<EndPanel>("EndPanel", 1);
        // The Button goes on bubbleObj, and a child named "SkeletonGraphic" holding a
        // SkeletonGraphic is created under it.
        Sub<SkeletonGraphic>(end.bubbleObj.AddComponent<Button>(), "SkeletonGraphic");
        // beginPos and endPos get one position each, to match the single bubble.
        end.beginPos = new List<Vector3> { Vector3.zero };
        end.endPos = new List<Vector3> { Vector3.one };
    }

    /// <summary>Builds the level's prefab, enters maths and opens the level as the list does
    /// (PanelManager.OpenPanel of its name); a scene camera named "Main Camera" is there.</summary>
    T Open<T>(string name, int items, Action<T> setup = null, int totalLv = 5) where T : SXBasePanel
    {
        // curLv and totalLv are set before the caller's setup, so that setup can override them.
        // fillAmount is then reset to 0 so that every progress assertion starts from empty; with
        // five rounds, each step is 0.2.
        Build<T>(name + "Panel", items, p => { p.curLv = 1; p.totalLv = totalLv; setup?.Invoke(p); }).progressImg.fillAmount = 0;
        EndPrefab();
        // Entered only after both prefabs exist, so the section is built from them.
        Enter(4);
        new GameObject("Main Camera").AddComponent<Camera>();
        // The open callback is left empty. The two frames that follow let the panel finish opening
        // before it is looked up by its "<name>Panel" name.
        UnitySingleton<PanelManager>.Instance.OpenPanel(name, go => { });
        Frames(2);
        return Panel(name + "Panel").GetComponent<T>();
    }

    /// <summary>
    /// True while an object named EndPanel can be found. Restart relies on it turning false.
    /// </summary>
    static bool Ended => Panel("EndPanel") != null;

    /// <summary>Waits for the end's buttons and taps Restart.</summary>
    void Restart()
    {
        // The end's buttons are not shown at once; the test of the shared end checks that
        // returnMain starts hidden.
        Run(9);
        Click(Panel("EndPanel").GetComponent<EndPanel>().returnMain);
        Frames(2);
        // Restart must close the end panel as well as replay the level.
        Assert.False(Ended);
    }

    /// <summary>Runs frames until cond holds (at most max seconds) and asserts it.</summary>
    void Until(Func<bool> cond, float max = 30)
    {
        // Makes at most max * 60 calls to Frames, stopping early once cond holds; max 30 allows up
        // to 1800. cond is checked once more in the assertion, so a timeout fails the test rather
        // than passing silently.
        for (int i = 0; i < max * 60 && !cond(); i++) Frames();
        Assert.True(cond());
    }

    /// <summary>The player's drag of item onto target, as the event system calls it: begin, drag,
    /// drop on the target, then end on the item while it is still there.</summary>
    static void DragTo(Component item, Component target)
    {
        // pointerDrag names the item, so the target's drop handler can find what is dropped. The
        // position is the target's world position.
        var e = new PointerEventData { pointerDrag = item.gameObject, position = target.transform.position };
        GameObject go = item.gameObject;
        // The begin and drag handlers are optional (?.), but the target must have an IDropHandler;
        // without one, GetComponent returns null and the call throws.
        go.GetComponent<IBeginDragHandler>()?.OnBeginDrag(e);
        go.GetComponent<IDragHandler>()?.OnDrag(e);
        target.GetComponent<IDropHandler>().OnDrop(e);
        // Unity's == reports a destroyed object as null. A drop that destroys or hides the item
        // therefore gets no end call, and the drop's result is not undone.
        if (go != null && go.activeInHierarchy) go.GetComponent<IEndDragHandler>()?.OnEndDrag(e);
    }

    /// <summary>A level whose rounds are a tap on one of buttons: each round a wrong tap leaves
    /// the progress as it is, then the right one moves it on; after the last round EndPanel opens.
    /// Each round starts settle seconds after the last one.</summary>
    void TapRounds(SXBasePanel p, Func<int> right, IList<GameObject> buttons, float settle = 4, int rounds = 5, bool toEnd = true)
    {
        for (int r = 0; r < rounds; r++)
        {
            // The right index is read only after the wait, because the round picks its answer
            // while it starts.
            Run(settle);
            int k = right();
            float fill = p.progressImg.fillAmount;
            // The wrong button is the one after the right one, wrapping round; with 3 buttons and
            // k = 2 it taps button 0. This needs at least two buttons.
            Click(buttons[(k + 1) % buttons.Count]);
            // The 1.5 s wait lets any reaction to the wrong tap play out before the check that
            // progress did not move.
            Run(1.5f);
            Assert.Equal(fill, p.progressImg.fillAmount);
            Click(buttons[k]);
            // Waits rather than asserting at once, since the progress may rise only after the
            // reaction to the right tap.
            Until(() => p.progressImg.fillAmount > fill);
        }
        // With toEnd false, the caller can follow on with a second phase of rounds, as SmallLevel2
        // and MiddleLevel7 do.
        if (toEnd) Until(() => Ended);
    }

    /// <summary>
    /// TapRounds takes GameObjects, so Button or other component lists are mapped to their objects
    /// first.
    /// </summary>
    static List<GameObject> Objects<C>(IEnumerable<C> list) where C : Component => list.Select(c => c.gameObject).ToList();

    /// <summary>Makes each object a button showing a picture in its child 0.</summary>
    static void PictureButtons(IEnumerable<GameObject> list)
    {
        // Add returns the object's Button, which becomes the parent of a new child "img" holding
        // an Image.
        foreach (var o in list) Sub<Image>(Add<Button>(o), "img");
    }

    // ---------- the list ----------

    /// <summary>Enters maths with the list prefab: eight levels a band, each button with its open
    /// and its locked look.</summary>
    SmallListPanel List()
    {
        // items 8 gives each of the four band lists eight buttons.
        var list = Build<SmallListPanel>("SmallListPanel", 8);
        foreach (var b in list.smallList.Concat(list.middleList).Concat(list.bigList).Concat(list.synthesizeList))
        {
            // The order matters: Locked reads child index 1, which is "close" when the button had
            // no children before these two were added.
            Child(b.gameObject, "open");
            Child(b.gameObject, "close");
        }
        // The list prefab must exist before entering, since the section opens on it.
        Enter(4);
        return Panel("SmallListPanel").GetComponent<SmallListPanel>();
    }

    /// <summary>
    /// A button counts as locked when its "close" look (child 1) is active. activeSelf ignores the
    /// parents' state.
    /// </summary>
    static bool Locked(Button b) => b.transform.GetChild(1).gameObject.activeSelf;

    [Fact]
    public void TheFirstTwoSmallLevelsOpenWithoutAsking()
    {
        // The lists are zero-based, so smallList[1] is the second small level and smallList[2] is
        // the third.
        var list = List();
        Assert.False(Locked(list.smallList[1]));
        Assert.True(Locked(list.smallList[2]));
        Click(list.smallList[1]);
        Frames(3);
        // The small levels' panels use the lower-case name "smalllevel", as the Open calls below
        // do too.
        Assert.NotNull(Panel("smalllevel2Panel"));
        Assert.Null(Panel("SmallListPanel"));
        // Opening an open level sends no lock query.
        Assert.Empty(Sent("get_one_lock_status"));
    }

    [Theory]
    [InlineData("success")]
    [InlineData("trial")]
    public void ALockedLevelAsksThePhoneAppAndOpensOnlyWhenBoughtOrOnTrial(string status)
    {
        Click(List().middleList[0]);
        Frames(3);
        // Exactly one query must be sent for the locked level, and the test then answers that same
        // message.
        var ask = Assert.Single(Sent("get_one_lock_status"));
        // Band ids count from 1 and the middle band is the second, so "2". middleList[0] is item
        // "1".
        Assert.Equal("2", (string)ask["data"]["sec_id"]);
        Assert.Equal("1", (string)ask["data"]["item_id"]);
        // The phone app stand-in has answered "not bought": it stays shut.
        Assert.Null(Panel("MiddleLevel1Panel"));
        Assert.NotNull(Panel("SmallListPanel"));
        // Either reply, "success" or "trial", must open the level.
        Answer(ask, "{\"data\":{\"status\":\"" + status + "\"}}");
        Frames(3);
        Assert.NotNull(Panel("MiddleLevel1Panel"));
        Assert.Null(Panel("SmallListPanel"));
    }

    [Fact]
    public void ABoughtBandOpensWithoutAskingAndOnlyThatBand()
    {
        var list = List();
        // The reply lists one status per band, in the bands' order. The third entry, "success",
        // unlocks the big band; no entry is given for the synthesis band, and it stays locked.
        Answer(Sent("get_all_lock_status")[0], "{\"data\":{\"sec_list\":[{\"status\":\"fail\"},{\"status\":\"fail\"},{\"status\":\"success\"}]}}");
        Assert.False(Locked(list.bigList[7]));
        Assert.True(Locked(list.synthesizeList[0]));
        Click(list.synthesizeList[0]);
        Frames(3);
        // The locked synthesis level sends exactly one query. Clicking the bought big level
        // afterwards must not add a second one, which the repeated Single checks.
        Assert.Single(Sent("get_one_lock_status"));
        Click(list.bigList[7]);
        Frames(3);
        Assert.Single(Sent("get_one_lock_status"));
        // bigList[7] is the eighth big level, so its panel is BigLevel8Panel.
        Assert.NotNull(Panel("BigLevel8Panel"));
    }

    [Fact]
    public void ReturnGoesBackToThePhoneApp()
    {
        Click(List().returnBtn);
        Frames(2);
        // Returning from the list sends exactly one get_unity_quit and closes the list.
        Assert.Single(Sent("get_unity_quit"));
        Assert.Null(Panel("SmallListPanel"));
    }

    // ---------- the shared end ----------

    MiddleLevel8Panel Middle8() => Open<MiddleLevel8Panel>("MiddleLevel8", 8, p =>
    {
        // Keeps the first 3 of the 8 filled choices (5 are removed from index 3) and turns each
        // into a picture button.
        p.selectObjList.RemoveRange(3, 5);
        PictureButtons(p.selectObjList);
    });

    [Fact]
    public void TheEndsRestartPlaysTheLevelAgainAndItsNextGoesBackToTheList()
    {
        var lv = Middle8();
        // One right tap on a five-round level must give 1/5 = 0.2.
        Click(lv.selectObjList[Field<int>(lv, "selectIndex")]);
        Assert.Equal(0.2f, lv.progressImg.fillAmount);
        // Calls ShowEndPanel directly, so the end is reached without playing every round.
        lv.ShowEndPanel(lv.gameObject.name, 8, "SmallList");
        Frames(2);
        // Right after opening, the restart button is still hidden. This is why Restart waits
        // first.
        Assert.False(Panel("EndPanel").GetComponent<EndPanel>().returnMain.gameObject.activeSelf);
        Restart();
        // Restarting resets both the shown progress and the private round count, and the same
        // level panel stays open.
        Assert.Equal(0, lv.progressImg.fillAmount);
        Assert.Equal(0, Field<int>(lv, "completeNum"));
        Assert.NotNull(Panel("MiddleLevel8Panel"));

        lv.ShowEndPanel(lv.gameObject.name, 8, "SmallList");
        Run(9);
        // Next closes the level and the end, and opens the list again.
        Click(Panel("EndPanel").GetComponent<EndPanel>().enterNextLevel);
        Frames(3);
        Assert.NotNull(Panel("SmallListPanel"));
        Assert.Null(Panel("MiddleLevel8Panel"));
        Assert.False(Ended);
    }

    [Fact]
    public void ALevelsReturnGoesBackToTheList()
    {
        Click(Middle8().returnBtn);
        Frames(3);
        Assert.NotNull(Panel("SmallListPanel"));
        Assert.Null(Panel("MiddleLevel8Panel"));
    }

    // ---------- small levels ----------

    [Fact]
    public void SmallLevel1_AnimalsGoOnTheirColouredBoxes()
    {
        var lv = Open<SmallLevel1Panel>("smalllevel1", 5, p =>
        {
            for (int i = 0; i < 5; i++)
            {
                // Each box gets an "img" Image child, and each colour is moved under its own
                // "color" + i child.
                Sub<Image>(p.boxList[i].transform, "img");
                p.colorList[i].transform.SetParent(Child(p.gameObject, "color" + i).transform);
                // Each animal gets a SkeletonGraphic and an S1Drag and is named "SkeletonGraphic"
                // + i.
                p.animalList[i].name = "SkeletonGraphic" + i;
                Add<SkeletonGraphic>(p.animalList[i]);
                Add<S1Drag>(p.animalList[i]);
            }
        });
        // Waits for the first animal to become draggable.
        Run(5.1f);
        for (int r = 0; r < 5; r++)
        {
            // Single requires exactly one animal to be draggable at a time; it is the one this
            // round asks about.
            var animal = lv.animalList.Select(a => a.GetComponent<S1Drag>()).Single(d => d.isDrag);
            // Any drop with another mIndex is wrong. The animal must stay draggable and the fill
            // stays at r/5.
            var wrong = lv.dropList.First(d => d.mIndex != animal.mIndex);
            DragTo(animal, wrong);
            Assert.True(animal.isDrag);
            Assert.Equal(r / 5f, lv.progressImg.fillAmount);
            // The matching drop ends the drag and adds one fifth; for r = 2, the fill goes from
            // 0.4 to 0.6.
            DragTo(animal, lv.dropList.Single(d => d.mIndex == animal.mIndex));
            Assert.False(animal.isDrag);
            Assert.Equal((r + 1) / 5f, lv.progressImg.fillAmount);
            // Waits for the next animal, except after the fifth round, when the end is awaited
            // instead.
            if (r < 4) Until(() => lv.animalList.Any(a => a.GetComponent<S1Drag>().isDrag));
        }
        Until(() => Ended);
    }

    [Fact]
    public void SmallLevel2_TapTheHeavierThenSeatTheLighterFirst()
    {
        var lv = Open<SmallLevel2Panel>("smalllevel2", 5, p =>
        {
            // Non-generic IList lets one loop trim lists of different element types. Each list is
            // cut to its first 2 entries.
            foreach (var l in new System.Collections.IList[] { p.animalList, p.boxList, p.dragList, p.dropList }) while (l.Count > 2) l.RemoveAt(2);
            p.animalList.ForEach(a => { Add<SkeletonGraphic>(a); Add<Button>(a); });
            for (int i = 0; i < 2; i++)
            {
                // The two seats get index 1 and 2. Each seat's skeleton also gets a
                // BoneFollowerGraphic.
                p.dropList[i].index = i + 1;
                Add<BoneFollowerGraphic>(p.dropList[i].skeletonGraphic.gameObject);
            }
        });
        // An animal's weight is where its skeleton asset sits in animalAssetList; the later the
        // asset, the heavier the animal.
        Func<int, int> weight = i => lv.animalAssetList.IndexOf(lv.animalList[i].GetComponent<SkeletonGraphic>().skeletonDataAsset);
        // The first two rounds are taps on the heavier animal. toEnd is false because three drag
        // rounds follow.
        TapRounds(lv, () => weight(0) > weight(1) ? 0 : 1, lv.animalList, 1.2f, 2, false);
        for (int r = 2; r < 5; r++)
        {
            Run(2.5f);
            // byWeight[0] is the lighter animal and byWeight[1] the heavier one.
            var byWeight = lv.dragList.OrderBy(d => d.weight).ToList();
            // The heavier animal on seat 0 is the wrong order, so the fill must stay at r/5.
            DragTo(byWeight[1], lv.dropList[0]);
            DragTo(byWeight[0], lv.dropList[1]);
            Run(1.5f);
            Assert.Equal(r / 5f, lv.progressImg.fillAmount);
            // The lighter animal on seat 0 and the heavier on seat 1 is the right order, so the
            // fill must reach (r + 1)/5.
            DragTo(byWeight[0], lv.dropList[0]);
            DragTo(byWeight[1], lv.dropList[1]);
            Assert.Equal((r + 1) / 5f, lv.progressImg.fillAmount);
        }
        Until(() => Ended);
        // Restart goes back to the tapping rounds: the animals show again, the seats' animals and boxes don't.
        Restart();
        // After Restart the tap animals are shown again, and the drag animals and boxes are
        // hidden.
        Assert.All(lv.animalList, a => Assert.True(a.activeSelf));
        Assert.All(lv.dragList, d => Assert.False(d.gameObject.activeSelf));
        Assert.All(lv.boxList, b => Assert.False(b.activeSelf));
    }

    [Fact]
    public void SmallLevel3_TapTheAnimalWithMoreFruit()
    {
        var lv = Open<SmallLevel3Panel>("smalllevel3", 10, p =>
        {
            // Keeps two animals, one per tray.
            p.animalList.RemoveRange(2, 8);
            p.animalList.ForEach(a => { Add<SkeletonGraphic>(a); Add<Button>(a); });
        });
        // The fruit count is the number of active images in a tray. Tray 1 wins only with strictly
        // more fruit; a tie counts animal 1 as right.
        Func<List<Image>, int> fruit = l => l.Count(i => i.gameObject.activeSelf);
        TapRounds(lv, () => fruit(lv.tray1List) > fruit(lv.tray2List) ? 0 : 1, lv.animalList, 9);
    }

    [Fact]
    public void SmallLevel4_TapTheBiggerAnimal()
    {
        var lv = Open<SmallLevel4Panel>("smalllevel4", 6);
        // Size is the index of the stage's skeleton asset in animalList; the larger index counts
        // as the bigger animal.
        Func<StageInfo, int> size = s => lv.animalList.IndexOf(s.skeletonGraphic.skeletonDataAsset);
        TapRounds(lv, () => size(lv.stageInfo1) > size(lv.stageInfo2) ? 0 : 1, Objects(new[] { lv.stageInfo1.button, lv.stageInfo2.button }), 2.5f);
    }

    [Fact]
    public void SmallLevel5_BreakTheNamedBall()
    {
        var lv = Open<SmallLevel5Panel>("smalllevel5", 5);
        // randList holds, per round, an index into itemList; completeNum counts the rounds done,
        // so after two rounds randList[2] names the ball.
        SkeletonDataAsset named() => lv.itemList[Field<List<int>>(lv, "randList")[Field<int>(lv, "completeNum")]];
        // The right button is the ball whose skeleton shows the named asset. TapRounds reads this
        // after each settle, so every round gets its own answer.
        TapRounds(lv, () => lv.ballList.FindIndex(b => b.itemSG.skeletonDataAsset == named()), Objects(lv.ballList.Select(b => b.button)), 6);
    }

    [Fact]
    public void SmallLevel6_CountTheFruit()
    {
        var lv = Open<SmallLevel6Panel>("smalllevel6", 6, p =>
        {
            // Keeps 3 number buttons; the level's private selectIndex is the right one.
            p.numList.RemoveRange(3, 3);
            PictureButtons(p.numList);
        });
        TapRounds(lv, () => Field<int>(lv, "selectIndex"), lv.numList, 6);
    }

    [Fact]
    public void SmallLevel7_DropTheBallsOfBothNumbers()
    {
        // Keeps 2 drops.
        var lv = Open<SmallLevel7Panel>("smalllevel7", 10, p => p.dropList.RemoveRange(2, 8));
        for (int r = 0; r < 5; r++)
        {
            // The first round needs a shorter wait than the later ones.
            Run(r == 0 ? 1.5f : 9);
            float fill = lv.progressImg.fillAmount;
            // Drags lv.drag onto the only active drop until the fill moves, with at most 10 drags
            // a round. Single fails if none or several drops are active.
            for (int n = 0; n < 10 && lv.progressImg.fillAmount == fill; n++)
                DragTo(lv.drag, lv.dropList.Single(d => d.gameObject.activeSelf));
            Assert.Equal((r + 1) / 5f, lv.progressImg.fillAmount);
        }
        Until(() => Ended);
    }

    [Fact]
    public void SmallLevel8_StepAlongTheNumberLine()
    {
        var lv = Open<SmallLevel8Panel>("smalllevel8", 10, p =>
        {
            // Keeps 3 of the 10 number buttons.
            p.numList.RemoveRange(3, 7);
            PictureButtons(p.numList);
        });
        TapRounds(lv, () => Field<int>(lv, "selectIndex"), lv.numList, 12);
    }

    // ---------- middle levels ----------

    /// <summary>Makes each object a button with a Number of its own.</summary>
    static void NumberButtons(IEnumerable<GameObject> list)
    {
        // Add reuses any Button or Number the object already has.
        foreach (var o in list) { Add<Button>(o); Add<Number>(o); }
    }

    [Fact]
    public void MiddleLevel1_TapTheMissingNumber()
    {
        var lv = Open<MiddleLevel1Panel>("MiddleLevel1", 10, p =>
        {
            // The three lists are trimmed alike to 3 entries each, and each symbolImg gets an
            // Image.
            p.numObjList.RemoveRange(3, 7);
            p.mlNumList.RemoveRange(3, 7);
            p.numList.RemoveRange(3, 7);
            p.mlNumList.ForEach(n => Add<Image>(n.symbolImg));
            NumberButtons(p.numList);
        });
        TapRounds(lv, () => Field<int>(lv, "selectIndex"), lv.numList, 4);
    }

    [Fact]
    public void MiddleLevel2_TapWhatIsLeftOfTheApples()
    {
        var lv = Open<MiddleLevel2Panel>("MiddleLevel2", 10, p =>
        {
            p.selectObjList.RemoveRange(3, 7);
            PictureButtons(p.selectObjList);
        });
        TapRounds(lv, () => Field<int>(lv, "selectIndex"), lv.selectObjList, 3);
    }

    [Fact]
    public void MiddleLevel3_ShootTheSum()
    {
        var lv = Open<MiddleLevel3Panel>("MiddleLevel3", 12, p =>
        {
            // Keeps 3 shoot buttons and their numbers; the private resultIndex is the right one.
            p.numBtnList.RemoveRange(3, 9);
            p.numberList.RemoveRange(3, 9);
        });
        TapRounds(lv, () => Field<int>(lv, "resultIndex"), Objects(lv.numBtnList), 2.5f);
    }

    [Fact]
    public void MiddleLevel4_DragThePicturesIntoTheLogicGrid()
    {
        // The three stages' grids are 2×2, 3×2 and 3×3.
        int[] rows = { 2, 3, 3 }, cols = { 2, 2, 3 };
        var lv = Open<LogicLevelPanel>("MiddleLevel4", 9, p =>
        {
            p.frameList.RemoveRange(3, 6);
            var infos = new[] { p.logicSpr1List, p.logicSpr2List, p.logicSpr3List };
            var images = new[] { p.logicImg1List, p.logicImg2List, p.logicImg3List };
            var drags = new[] { p.logicDrag1List, p.logicDrag2List, p.logicDrag3List };
            var drops = new[] { p.logicDrop1List, p.logicDrop2List, p.logicDrop3List };
            for (int t = 0; t < 3; t++)
            {
                // Keeps the first rows[t] of the 9 filled entries.
                infos[t].RemoveRange(rows[t], 9 - rows[t]);
                images[t].RemoveRange(rows[t], 9 - rows[t]);
                images[t].ForEach(i => { i.horizontalImg.RemoveRange(cols[t], 9 - cols[t]); i.resultImg.RemoveRange(cols[t], 9 - cols[t]); });
                // Keeps one drop per cell: 4, 6 and 9.
                drops[t].RemoveRange(rows[t] * cols[t], 9 - rows[t] * cols[t]);
                // given is 1, 2 and 3, so the drags kept are 4 − 1 = 3, 6 − 2 = 4 and 9 − 3 = 6.
                int given = t == 0 ? 1 : t + 1;
                drags[t].RemoveRange(rows[t] * cols[t] - given, 9 - rows[t] * cols[t] + given);
                for (int r = 0; r < rows[t]; r++)
                    for (int k = 0; k < 9; k++) infos[t][r].resultList[k].name = t + "-" + r + "-" + k;
            }
        });
        var stages = new[] { lv.logicDrag1List, lv.logicDrag2List, lv.logicDrag3List };
        var dropsOf = new[] { lv.logicDrop1List, lv.logicDrop2List, lv.logicDrop3List };
        float[] fills = { 0.2f, 0.6f, 1 };
        for (int t = 0; t < 3; t++)
        {
            var first = stages[t][0];
            // The chosen drop differs from the picture both in index and in the name of the sprite
            // it expects, so it matches neither way. The picture must stay active.
            DragTo(first, dropsOf[t].First(d => d.dropIndex != first.dragIndex && d.dragName != first.image.sprite.name));
            Run(1.2f);
            Assert.True(first.gameObject.activeSelf);
            // Iterates over a copy of the list. Each right drop hides its picture, and the stage's
            // fill must not be reached before its last one.
            foreach (var d in stages[t].ToList())
            {
                Assert.NotEqual(fills[t], lv.progressImg.fillAmount);
                DragTo(d, dropsOf[t].Single(x => x.dropIndex == d.dragIndex));
                Assert.False(d.gameObject.activeSelf);
                Run(1.2f);
            }
            // Stages end at 0.2, 0.6 and 1.
            Assert.Equal(fills[t], lv.progressImg.fillAmount);
        }
        Until(() => Ended);
    }

    [Fact]
    public void MiddleLevel5_SortThePicturesIntoSeasons()
    {
        var lv = Open<MiddleLevel5Panel>("MiddleLevel5", 20, p =>
        {
            // Every list is cut to the four seasons.
            foreach (var l in new System.Collections.IList[] { p.seasonList, p.p1_4DropList, p.p5DropList, p.dragList, p.fontImgList }) while (l.Count > 4) l.RemoveAt(4);
        });
        for (int r = 0; r < 4; r++)
        {
            Run(1.2f);
            // The hole is the first drop whose picture is hidden. The picture with a different
            // dragIndex is refused there, and the fill stays at r/5.
            int hole = lv.p1_4DropList.FindIndex(d => !d.image.gameObject.activeSelf);
            DragTo(lv.dragList.First(d => d.dragIndex != hole), lv.p1_4DropList[hole]);
            Assert.Equal(r / 5f, lv.progressImg.fillAmount);
            DragTo(lv.dragList.Single(d => d.dragIndex == hole), lv.p1_4DropList[hole]);
            Until(() => lv.progressImg.fillAmount == (r + 1) / 5f);
        }
        Run(1.2f);
        // In the last part, each picture goes to the p5 drop of the same index, in order, which
        // brings the fill to 1.
        for (int i = 0; i < 4; i++) DragTo(lv.dragList.Single(d => d.dragIndex == i), lv.p5DropList[i]);
        Assert.Equal(1, lv.progressImg.fillAmount);
        Until(() => Ended);
    }

    [Fact]
    public void MiddleLevel6_FeedTheNamedShape()
    {
        var lv = Open<MiddleLevel6Panel>("MiddleLevel6", 8, p =>
        {
            // Keeps 4 shapes, each with an Image.
            p.dragList.RemoveRange(4, 4);
            p.dragList.ForEach(d => Add<Image>(d.gameObject));
        });
        for (int r = 0; r < 5; r++)
        {
            Run(1.5f);
            // The shape the drop wants is the drop's private dropIndex, read again each round.
            int need = Field<int>(lv.drop, "dropIndex");
            DragTo(lv.dragList.First(d => d.dragIndex != need), lv.drop);
            Assert.Equal(r / 5f, lv.progressImg.fillAmount);
            DragTo(lv.dragList.Single(d => d.dragIndex == need), lv.drop);
            Until(() => lv.progressImg.fillAmount == (r + 1) / 5f);
        }
        Until(() => Ended);
    }

    [Fact]
    public void MiddleLevel7_ReadTheClock()
    {
        var lv = Open<MiddleLevel7Panel>("MiddleLevel7", 8, p =>
        {
            // Keeps 4 picture choices for the first part.
            p.selectObjList.RemoveRange(4, 4);
            PictureButtons(p.selectObjList);
        });
        // Three rounds pick among the pictures with toEnd false, then two rounds on the two
        // buttons, five in all.
        TapRounds(lv, () => Field<int>(lv, "selectIndex"), lv.selectObjList, 1.5f, 3, false);
        // In the second part selectIndex is 1 or 2, so subtracting 1 gives the index into the two
        // buttons.
        TapRounds(lv, () => Field<int>(lv, "selectIndex") - 1, Objects(new[] { lv.selectBtn1, lv.selectBtn2 }), 1.5f, 2);
    }

    [Fact]
    public void MiddleLevel8_TapTheShapesResult()
    {
        var lv = Middle8();
        TapRounds(lv, () => Field<int>(lv, "selectIndex"), lv.selectObjList, 1.5f);
        // The progress is reported to the phone app in steps.
        Assert.Equal(new[] { "bplay_item_s2", "bplay_item_s3", "bplay_item_s4", "bplay_item_s5" },
            Sent("ta_statistics").Select(m => (string)m["data"]["ta_key"]).Where(k => k.StartsWith("bplay_item")));
    }

    [Fact]
    public void MiddleLevel8_ADoubleTapOnTheResultCountsOnceAndTheLevelEnds()
    {
        var lv = Middle8();
        for (int r = 0; r < 5; r++)
        {
            Run(1.5f);
            var right = lv.selectObjList[Field<int>(lv, "selectIndex")];
            // A second click on the same right choice must not add progress; the fill stays
            // exactly (r + 1)/5.
            Click(right);
            Click(right);
            Assert.Equal((r + 1) / 5f, lv.progressImg.fillAmount);
        }
        Until(() => Ended);
    }

    // ---------- big levels ----------

    [Fact]
    public void BigLevel1_CountTheBeads()
    {
        var lv = Open<BigLevel1Panel>("BigLevel1", 10, p =>
        {
            // Keeps 3 number buttons, and moves the bead under a "beads" child.
            p.numObjList.RemoveRange(3, 7);
            NumberButtons(p.numObjList);
            p.bead.transform.SetParent(Child(p.gameObject, "beads").transform);
        });
        TapRounds(lv, () => Field<int>(lv, "selectIndex"), lv.numObjList, 1.5f);
    }

    [Fact]
    public void BigLevel2_TapTheNextInTheSequence()
    {
        var lv = Open<BigLevel2Panel>("BigLevel2", 10, p =>
        {
            // Both lists keep 3 entries.
            p.bl2NumList.RemoveRange(3, 7);
            p.numList.RemoveRange(3, 7);
            NumberButtons(p.numList);
        });
        TapRounds(lv, () => Field<int>(lv, "selectIndex"), lv.numList, 3.5f);
    }

    [Fact]
    public void BigLevel8_TapTheResultOfTheSum()
    {
        var lv = Open<BigLevel8Panel>("BigLevel8", 12, p =>
        {
            // Keeps 5 number images, each with a "num" child holding a Number.
            p.numImgList.RemoveRange(5, 7);
            p.numImgList.ForEach(i => Sub<Number>(i, "num"));
            p.numBtnList.RemoveRange(3, 9);
            // Keeps 3 buttons; each gets an Image and a "num" Number child and is moved under the
            // frame.
            p.numBtnList.ForEach(b => { Add<Image>(b.gameObject); Sub<Number>(b, "num"); b.transform.SetParent(p.frame.transform); });
        });
        TapRounds(lv, () => Field<int>(lv, "resultIndex"), Objects(lv.numBtnList), 2.5f);
    }

    // ---------- synthesis levels ----------

    /// <summary>Opens a synthesis level; its opening animation then ends (the prefab's animation
    /// event calls StartAnimComplete).</summary>
    T OpenLevel<T>(string name, int items, Action<T> setup = null, int totalLv = 5) where T : SXBasePanel
    {
        // The one-second wait lets the level get going before StartAnimComplete is called
        // directly.
        var lv = Open(name, items, setup, totalLv);
        Run(1);
        lv.StartAnimComplete();
        return lv;
    }

    [Fact]
    public void Level2_TrainAndPlaneNumbers()
    {
        var lv = OpenLevel<Level2>("Level2", 5, p =>
        {
            foreach (Vehicle v in new Vehicle[] { p.train, p.plane })
            {
                // Each vehicle's lists are cut to 3 entries.
                foreach (var l in new System.Collections.IList[] { v.btnSprite, v.btnList, v.dropList, v.effectList }) while (l.Count > 3) l.RemoveAt(3);
                // The five drag numbers are 6 to 10.
                for (int i = 0; i < 5; i++) v.dragList[i].num = 6 + i;
            }
        });
        for (int r = 0; r < 5; r++)
        {
            // The train plays rounds 0, 2 and 4, and the plane plays rounds 1 and 3.
            Vehicle v = r % 2 == 0 ? (Vehicle)lv.train : lv.plane;
            Until(() => v.moveComplete);
            float fill = lv.progressImg.fillAmount;
            if (r < 2)
            {
                var nums = Field<List<int>>(v, "curNumList");
                // The right button is the one whose index holds needClickNum in curNumList. A
                // wrong tap leaves moveComplete set, and the right one clears it.
                int k = nums.IndexOf(Field<int>(v, "needClickNum"));
                Click(v.btnList[(k + 1) % 3]);
                Assert.True(v.moveComplete);
                Click(v.btnList[k]);
                Assert.False(v.moveComplete);
            }
            else
            {
                Run(1.2f);
                // The open drops are the ones not yet filled. A wrong number must leave the first
                // of them empty.
                var open = v.dropList.Where(d => !d.isIn).ToList();
                DragTo(v.dragList.First(d => d.num != open[0].num), open[0]);
                Assert.False(open[0].isIn);
                foreach (var d in open) DragTo(v.dragList.Single(g => g.num == d.num), d);
            }
            // A finished round does not move the fill at once; the test then waits for it to rise.
            Assert.Equal(fill, lv.progressImg.fillAmount);
            Until(() => lv.progressImg.fillAmount > fill);
        }
        Until(() => Ended);
    }

    [Fact]
    public void Level3_FeedThePigTheSums()
    {
        var lv = OpenLevel<Level3>("Level3", 5, p =>
        {
            // Keeps 3 plates and 3 fries boxes.
            p.doughnut.plateList.RemoveRange(3, 2);
            p.fries.friesBoxList.RemoveRange(3, 2);
            foreach (var plate in p.doughnut.plateList)
                foreach (var food in plate.doughnutList)
                {
                    // Each doughnut gets three "piece" Image children and starts hidden.
                    for (int i = 0; i < 3; i++) Sub<Image>(food.transform, "piece" + i);
                    food.SetActive(false);
                }
        });
        for (int r = 1; r <= 5; r++)
        {
            Run(1.5f);
            float fill = lv.progressImg.fillAmount;
            // The pig's wanted numbers are copied, so the feeding loop walks a fixed list.
            var need = new List<int>(Field<List<int>>(lv.pig, "list"));
            // Odd rounds use doughnut plates, and even rounds use the fries boxes' transforms.
            var items = r % 2 == 1 ? lv.doughnut.plateList.Select(x => (Component)x).ToList() : Objects(lv.fries.friesBoxList).Select(x => (Component)x.transform).ToList();
            Func<Component, int> num = c => c is Plate pl ? pl.selfNum : c.GetComponent<FriesBox>().selfNum;
            // Any item whose number the pig doesn't want is fed first and must not move the fill.
            DragTo(items.First(c => !need.Contains(num(c))), lv.pig);
            Run(1.2f);
            foreach (int n in need)
            {
                Assert.Equal(fill, lv.progressImg.fillAmount);
                var item = items.First(c => num(c) == n && c.gameObject.activeSelf);
                DragTo(item, lv.pig);
                // A used plate is dropped from the choices. Boxes are picked by being active
                // instead.
                if (item is Plate) items.Remove(item);
                // Waits for the pig to finish eating before the next feed.
                Until(() => !Field<bool>(lv.pig, "isEat"));
            }
            Until(() => lv.progressImg.fillAmount > fill);
        }
        Until(() => Ended);
    }

    [Fact]
    public void Level4_DragTigersToMakeTheSum()
    {
        var lv = OpenLevel<Level4>("Level4", 10, p =>
        {
            // Keeps 6 tigers.
            p.tigerDragList.RemoveRange(6, 4);
            p.tigerDragList.ForEach(t => Add<TigerDrag>(t));
            Add<DG.Tweening.DOTweenAnimation>(p.cameraImage);
        });
        for (int r = 0; r < 5; r++)
        {
            float fill = lv.progressImg.fillAmount;
            // The drags needed are the drop's private need minus have, so the fill must stay put
            // until the last of them.
            int n = Field<int>(lv.tigerDrop, "need") - Field<int>(lv.tigerDrop, "have");
            for (int i = 0; i < n; i++)
            {
                Assert.Equal(fill, lv.progressImg.fillAmount);
                DragTo(lv.tigerDragList.First(t => t.activeSelf).transform, lv.tigerDrop);
            }
            Assert.True(lv.progressImg.fillAmount > fill);
            Run(1);
            // CameraMoveComplete is called directly to finish the round's camera move.
            lv.CameraMoveComplete();
            Run(4.5f);
        }
        // Asserted directly, not awaited: the 4.5-second wait in the last round must be enough for
        // the end.
        Assert.True(Ended);
    }

    [Fact]
    public void Level5_FishTheSum()
    {
        var lv = OpenLevel<Level5>("Level5", 10, p =>
        {
            // Keeps 5 fish.
            p.fishList.RemoveRange(5, 5);
            Add<DG.Tweening.DOTweenAnimation>(p.moveFishImg.gameObject);
            Add<DG.Tweening.DOTweenPath>(p.moveFishImg.gameObject);
        });
        for (int r = 0; r < 5; r++)
        {
            Run(1.5f);
            float fill = lv.progressImg.fillAmount;
            var fish = lv.fishList.Where(f => f.gameObject.activeSelf).ToList();
            // needNum is read again at each click. A wrong fish must leave the fill unchanged
            // after 3.5 seconds.
            Click(fish.First(f => f.selfNum != Field<int>(lv, "needNum")).button);
            Run(3.5f);
            Assert.Equal(fill, lv.progressImg.fillAmount);
            Click(fish.Single(f => f.selfNum == Field<int>(lv, "needNum")).button);
            Until(() => lv.progressImg.fillAmount > fill);
        }
        Until(() => Ended);
    }

    [Fact]
    public void Level6_HitTheHamsterWithTheDifference()
    {
        // Keeps 7 of the 10 hamsters.
        var lv = OpenLevel<Level6>("Level6", 10, p => p.pigList.RemoveRange(7, 3));
        for (int r = 0; r < 5; r++)
        {
            Run(1);
            float fill = lv.progressImg.fillAmount;
            var up = lv.pigList.Where(h => h.gameObject.activeSelf).ToList();
            // Exactly three hamsters must be up each round, and only one of them has the private
            // isRight set.
            Assert.Equal(3, up.Count);
            // The click handler is called directly, with an empty event.
            up.First(h => !Field<bool>(h, "isRight")).OnPointerClick(new PointerEventData());
            Run(1.5f);
            Assert.Equal(fill, lv.progressImg.fillAmount);
            up.Single(h => Field<bool>(h, "isRight")).OnPointerClick(new PointerEventData());
            Until(() => lv.progressImg.fillAmount > fill);
        }
        Until(() => Ended);
    }

    [Fact]
    public void Level7_CatchDollsOfTheLitColourThenRubTheirStickersFree()
    {
        var lv = OpenLevel<Level7>("Level7", 6, p =>
        {
            // Keeps 4 doll buttons, 2 lights, and 3 sticker drags and drops.
            p.dollMachine.dollBtnList.RemoveRange(4, 2);
            p.dollMachine.dollBtnList.ForEach(b => Add<Image>(b.gameObject));
            p.dollMachine.lightList.RemoveRange(2, 4);
            p.stickerPanel.drapList.RemoveRange(3, 3);
            p.stickerPanel.drapList.ForEach(d => Add<Image>(d.gameObject));
            p.stickerPanel.dropList.RemoveRange(3, 3);
            // The sticker panel starts hidden, so catching goes on until the level shows it.
            p.stickerPanel.gameObject.SetActive(false);
        }, 2);
        var dm = lv.dollMachine;
        // The caught dolls are kept by colour; their total count is what a catch changes.
        var caught = Field<Dictionary<int, List<int>>>(lv, "randColorIndexDic");
        for (int page = 1; page <= 2; page++)
        {
            while (!lv.stickerPanel.gameObject.activeSelf)
            {
                int key = Field<int>(dm, "lightKey"), count = caught.Sum(c => c.Value.Count);
                var slots = Field<List<int>>(dm, "slotDollList");
                // Negative slots are skipped. A doll's colour is its id divided by 3, so doll 4
                // has colour 1; a doll of another colour than the lit key must not be counted.
                int wrong = slots.FindIndex(d => d >= 0 && d / 3 != key);
                if (wrong >= 0)
                {
                    Click(dm.dollBtnList[wrong]);
                    Run(2.7f);
                    Assert.Equal(count, caught.Sum(c => c.Value.Count));
                }
                // Catching a doll of the lit colour must add exactly one.
                Click(dm.dollBtnList[slots.FindIndex(d => d >= 0 && d / 3 == key)]);
                Run(2.2f);
                Assert.Equal(count + 1, caught.Sum(c => c.Value.Count));
            }
            Frames(2);
            var sticker = lv.stickerPanel;
            for (int i = 0; i < 3; i++)
            {
                // Dropping each sticker shows its erasure.
                DragTo(sticker.drapList[i], sticker.dropList[i]);
                Assert.True(sticker.erasure.gameObject.activeSelf);
                Vector3 at = sticker.erasure.transform.position;
                // Presses the mouse at the erasure, and one frame there must not be enough to rub
                // it away.
                StandIn.MouseButton = true;
                StandIn.MousePosition = at;
                Frames();
                Assert.True(sticker.erasure.gameObject.activeSelf);
                // Sweeps offsets −50 to 50 in steps of 20, six by six positions, up to 36 frames.
                // The outer loop stops once the erasure is gone; the inner one finishes its column
                // first.
                for (int x = -50; x <= 50 && sticker.erasure.gameObject.activeSelf; x += 20)
                    for (int y = -50; y <= 50; y += 20)
                    {
                        StandIn.MousePosition = at + new Vector3(x, y);
                        Frames();
                    }
                StandIn.MouseButton = false;
                Assert.False(sticker.erasure.gameObject.activeSelf);
                Run(2.2f);
            }
            // Page 1 gives 0.5 and page 2 gives 1.
            Assert.Equal(page / 2f, lv.progressImg.fillAmount);
        }
        Until(() => Ended);
    }

    [Fact]
    public void Level8_FitTheToysIntoTheirShadows()
    {
        var lv = OpenLevel<Level8>("Level8", 8, p =>
        {
            // Keeps 6 toys and 3 shadows; the toyInfo tags are set to 0 to 7, and a "Target" child
            // is added.
            p.toyDrap.RemoveRange(6, 2);
            p.toyDrop.RemoveRange(3, 5);
            for (int i = 0; i < 8; i++) p.toyInfo[i].tag = i;
            Child(p.gameObject, "Target");
        });
        // The rounds need 3, 4, 6, 9 and 12 placements.
        int[] need = { 3, 4, 6, 9, 12 };
        for (int r = 0; r < 5; r++)
        {
            float fill = lv.progressImg.fillAmount;
            for (int n = 0; n < need[r]; n++)
            {
                Assert.Equal(fill, lv.progressImg.fillAmount);
                // Fills the first shadow that is still shown. The toy to use is the one with the
                // shadow's private selfTag.
                var shadow = lv.toyDrop.First(d => d.shadow.gameObject.activeSelf);
                int tag = Field<int>(shadow, "selfTag");
                if (n == 0)
                {
                    // Only the first placement of a round tries a toy with another tag, and its
                    // shadow must stay shown.
                    DragTo(lv.toyDrap.First(t => t.gameObject.activeSelf && t.selfTag != tag), shadow);
                    Run(1.2f);
                    Assert.True(shadow.shadow.gameObject.activeSelf);
                }
                DragTo(lv.toyDrap.First(t => t.gameObject.activeSelf && t.selfTag == tag), shadow);
                Run(1.2f);
            }
            Assert.True(lv.progressImg.fillAmount > fill);
            Run(1.2f);
        }
        Until(() => Ended);
    }

    [Fact]
    public void Level9_TheRabbitCrossesOnStumpsThatKeepThePattern()
    {
        var lv = OpenLevel<Level9>("Level9", 6, p =>
        {
            p.shapeList.RemoveRange(3, 3);
            p.downStumpList.ForEach(d => d.isClick = true);
        });
        bool wrongDone = false;
        while (!Ended)
        {
            float fill = lv.progressImg.fillAmount;
            int hole = lv.topStumpList.FindIndex(t => !t.gameObject.activeSelf);
            // The hole is the first hidden top stump. With no hole, the test waits up to 60
            // seconds for the fill to rise or the end to appear; otherwise it waits for an active
            // down stump that has finished moving.
            Until(() => hole < 0 ? lv.progressImg.fillAmount > fill || Ended
                : lv.downStumpList.Any(d => d.gameObject.activeSelf && Field<bool>(d, "moveComplete")), 60);
            if (hole < 0) continue;
            int shape = Field<List<int>>(lv, "curRandList")[hole];
            var offer = lv.downStumpList.Where(d => d.gameObject.activeSelf && Field<bool>(d, "moveComplete")).ToList();
            // While wrongDone is false, !wrongDone is true, so this picks a stump that does not
            // match; afterwards it picks a matching one. If none is offered, it waits a second and
            // looks again.
            var pick = offer.FirstOrDefault(d => (d.selfIndex == shape) != !wrongDone);
            if (pick == null) { Run(1); continue; }
            Click(pick.button);
            if (!wrongDone)
            {
                wrongDone = true;
                // After the single wrong pick, the fill and the empty hole must stay as they were.
                Run(5.5f);
                Assert.Equal(fill, lv.progressImg.fillAmount);
                Assert.False(lv.topStumpList[hole].gameObject.activeSelf);
            }
            else Run(1.5f);
        }
        Assert.Equal(1, lv.progressImg.fillAmount);
    }

    [Fact]
    public void Level11_ShopThenPayWithCoins()
    {
        var lv = OpenLevel<Level11>("Level11", 12, p =>
        {
            Add<DG.Tweening.DOTweenAnimation>(p.shopPanel.gameObject);
            Add<DG.Tweening.DOTweenAnimation>(p.payPanel.gameObject);
            // The shop gets three target positions.
            p.shopPanel.tragetList = new List<Vector3> { new Vector3(-300, 0), new Vector3(0, 0), new Vector3(300, 0) };
            var pay = p.payPanel;
            pay.tNumList.RemoveRange(2, 10);
            pay.cNumList.RemoveRange(2, 10);
            pay.goldDragList.RemoveRange(4, 8);
            // The coins are worth 1, 2, 5 and 10, and are placed under goldPanel.
            int[] coins = { 1, 2, 5, 10 };
            for (int i = 0; i < 4; i++)
            {
                pay.goldDragList[i].price = coins[i];
                pay.goldDragList[i].transform.SetParent(pay.goldPanel.transform);
            }
            pay.slotGold.btnList.RemoveRange(6, 6);
        });
        var shop = lv.shopPanel;
        var payPanel = lv.payPanel;
        for (int r = 1; r <= 5; r++)
        {
            Run(1.2f);
            float fill = lv.progressImg.fillAmount;
            // Buys the three cheapest tools each round.
            foreach (var tool in shop.toolList.OrderBy(t => t.priceNum).Take(3).ToList()) Click(tool.button);
            Run(1.2f);
            // PayMoveComplete is called directly; needGold then holds the amount owed.
            payPanel.PayMoveComplete();
            int owed = Field<int>(payPanel, "needGold");
            // Rounds 1 to 3 pay into goldDrop, and rounds 4 and 5 into slotGold.
            Component target = r <= 3 ? payPanel.goldDrop : payPanel.slotGold;
            // Only round 1 tries a coin larger than what is left.
            bool tried = r > 1;
            while (Field<int>(payPanel, "curGold") < owed)
            {
                int paid = Field<int>(payPanel, "curGold");
                if (!tried && owed - paid < 10)
                {
                    // A coin more than what is left is not taken.
                    tried = true;
                    DragTo(payPanel.goldDragList.Single(g => g.price == 10), target);
                    Assert.Equal(paid, Field<int>(payPanel, "curGold"));
                }
                // Pays greedily with the largest active coin that still fits. Owing 17, it drops
                // 10, 5 and 2; in round 1, owing 8, the 10 is tried and refused first, then 5, 2
                // and 1.
                var coin = payPanel.goldDragList.Where(g => g.price <= owed - paid && g.gameObject.activeSelf).OrderBy(g => -g.price).First();
                DragTo(coin, target);
                Frames();
            }
            Assert.Equal(owed, Field<int>(payPanel, "curGold"));
            Assert.Equal(fill, lv.progressImg.fillAmount);
            Until(() => lv.progressImg.fillAmount > fill);
        }
        Until(() => Ended);
    }

    [Fact]
    public void Level12_CompleteTheClockThenSetTheTimes()
    {
        var lv = OpenLevel<Level12>("Level12", 12, p =>
        {
            // The clock numbers are 1 to 12, and four draggable numbers are kept.
            for (int i = 0; i < 12; i++) p.numList[i].num = i + 1;
            p.numDragList.RemoveRange(4, 8);
            p.numDragList.ForEach(d => Add<Image>(d.gameObject));
            // The hands are set to minute 12 and hour 3.
            p.minuteDrop.num = 12;
            p.hourDrop.num = 3;
            p.minuteDrag.num = 12;
            p.hourDrag.num = 3;
            p.minuteDrop.isIn = p.hourDrop.isIn = false;
            Add<Rotate>(p.rotClock);
            // targetList gets four positions 100 apart.
            p.targetList = Enumerable.Range(0, 4).Select(i => new Vector3(i * 100, 0)).ToList();
            // The angle for hour h is (450 − 30h) mod 360, measured from the right; 3 gives 0, 12
            // gives 90 and 6 gives 270.
            p.timeNumList = Enumerable.Range(1, 12).Select(h => (450 - h * 30) % 360).ToList();
        });
        // Exactly four clock numbers start empty. A wrong number must leave the first of them
        // empty.
        var drops = lv.numList.Where(d => !d.isIn).ToList();
        Assert.Equal(4, drops.Count);
        DragTo(lv.numDragList.First(d => d.num != drops[0].num), drops[0]);
        Assert.False(drops[0].isIn);
        foreach (var drop in drops) DragTo(lv.numDragList.Single(d => d.num == drop.num), drop);
        DragTo(lv.minuteDrag, lv.minuteDrop);
        // The minute hand alone must not move the fill; the hour hand must.
        Assert.Equal(0, lv.progressImg.fillAmount);
        DragTo(lv.hourDrag, lv.hourDrop);
        Until(() => lv.progressImg.fillAmount > 0);
        var rotate = lv.rotClock.GetComponent<Rotate>();
        for (int r = 2; r <= 5; r++)
        {
            Until(() => lv.rotClock.activeInHierarchy, 10);
            Run(0.5f);
            float fill = lv.progressImg.fillAmount;
            // timeNum counts hours from 1, so timeNum − 1 indexes the angle list.
            float right = lv.timeNumList[Field<int>(lv, "timeNum") - 1];
            foreach (float angle in new[] { right + 90, right })
            {
                // The pointer is placed 100 units from the clock's centre at the angle. The first
                // try, 90 degrees off, must leave the fill unchanged.
                var e = new PointerEventData { position = rotate.transform.position + Quaternion.Euler(0, 0, angle) * Vector3.right * 100 };
                rotate.OnBeginDrag(e);
                rotate.OnDrag(e);
                rotate.OnEndDrag(e);
                Run(0.5f);
                if (angle != right) Assert.Equal(fill, lv.progressImg.fillAmount);
            }
            Until(() => lv.progressImg.fillAmount > fill);
        }
        Until(() => Ended);
    }
}
