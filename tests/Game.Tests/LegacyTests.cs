/*
 * Tests of the maths app's menu, pay bar, parental gate, counting practice, balloon and bath
 * games, and of the older town and jigsaw zip loaders. Each test builds its scene from prefabs
 * with the TestKit helpers and registers it with Scene. It then loads the scene and steps frames
 * (Frames) or game seconds (Run). It checks what is on screen, which scenes have loaded
 * (StandIn.LoadedScenes), and the messages sent to the phone app (Sent), whose replies it feeds
 * back with Answer. Downloads are served by replacing StandIn.Web with a function from URL to
 * bytes, where null means not found, often wrapping the function installed before.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The older apps: the maths app (MainUI, balloons, bath counting) and the older town loader.</summary>
public class LegacyTests : TestKit
{
    // The maths app's menu (scene MainLevel) with its 12 levels, Lock1..Lock12 frames, the gate and pay prefabs.
    MainUI MathApp()
    {
        // The second argument sizes the prefab's lists: the loop below names twelve level buttons,
        // and Practice later trims a ten-entry list to three.
        MainUI ui = Prefab<MainUI>("MainPanel", 12);
        Fill(ui.loading);
        for (int i = 0; i < 12; i++)
        {
            // Level buttons are named Level1..Level12, matching the scene Level3 the pay test
            // expects, and the Lock frames are looked up by these names further down.
            ui.levelBtnList[i].name = "Level" + (i + 1);
            new GameObject("Lock" + (i + 1)).transform.SetParent(ui.lockFrame.transform);
        }
        new GameObject("BG").transform.SetParent(Prefab<LockManager>("LockPanel").transform);
        // The pay prefab's parts are later reached by path, such as Box/Text and Box/PayBtn, so
        // Box has to stay directly under PayPanel.
        GameObject pay = StandIn.Prefab("PayPanel");
        new GameObject("Bg").transform.SetParent(pay.transform);
        Transform box = new GameObject("Box").transform;
        box.SetParent(pay.transform);
        foreach (string n in new[] { "Price", "Text", "ShareBtn", "PayBtn" }) new GameObject(n).transform.SetParent(box);
        box.Find("Text").gameObject.AddComponent<Text>();
        box.Find("ShareBtn").gameObject.AddComponent<Button>();
        box.Find("ShareBtn").gameObject.AddComponent<MoveUnlock>();
        box.Find("PayBtn").gameObject.AddComponent<RightMoveUnlockManager>();
        // The scene bundle the menu waits for before it takes taps.
        Func<string, byte[]> server = StandIn.Web;
        // Only URLs ending in the scene bundle path are answered here, one byte being enough to
        // count as found; other URLs still go to the server installed before.
        StandIn.Web = url => url.EndsWith("!/assets/scene.unity3d") ? new byte[1] : server(url);
        Scene("MainLevel", ui);
        Application.LoadLevel("MainLevel");
        // The load runs on the next frame; the extra frames let the new scene's scripts start.
        Frames(3);
        // Returns the panel the scene built, found by name, not the prefab given to Scene.
        return GameObject.Find("MainPanel").GetComponent<MainUI>();
    }

    [Fact]
    public void TheMathAppSaysInitAndALockedLevelStaysShutUntilThePhoneAppSaysPaid()
    {
        MainUI ui = MathApp();
        // Loading the menu sends exactly one init message, naming CallBackInit as the function to
        // answer.
        Assert.Equal("CallBackInit", (string)Sent("init").Single()["funcName"]);
        // In the reply a 1 locks a level (LevelLock3 shows Lock3) and a 0 leaves it open (Lock1
        // stays hidden).
        Answer(Sent("LevelLock").Single(), "{\"type\":\"LevelLock\",\"result\":[{\"LevelLock1\":0},{\"LevelLock2\":0},{\"LevelLock3\":1}]}");
        Assert.True(ui.lockFrame.transform.Find("Lock3").gameObject.activeSelf);
        Assert.False(ui.lockFrame.transform.Find("Lock1").gameObject.activeSelf);
        Assert.Same(ui.defaultList[2], ui.numList[2].sprite);

        Click(ui.levelBtnList[2]);
        // Level numbers sent to the phone app are 1-based: the third button (index 2) asks for
        // scenceId 3.
        Assert.Equal(3, (int)Sent("getLevelStatus").Single()["data"]["scenceId"]);
        // Status 2 keeps the level shut and puts up the pay panel, whose text shows payNum 30, not
        // the price 6.
        Answer(Sent("getLevelStatus")[0], "{\"type\":\"getLevelStatus\",\"result\":2,\"price\":6,\"payNum\":30}");
        Frames(3);
        Assert.DoesNotContain("Level3", StandIn.LoadedScenes);
        GameObject payGO = GameObject.Find("PayGO");
        Assert.Equal("30", payGO.transform.Find("Box/Text").GetComponent<Text>().text);

        // The swipe on the pay bar asks the phone app to pay; its answer 0 opens the level.
        var swipe = payGO.transform.Find("Box/PayBtn").GetComponent<RightMoveUnlockManager>();
        // A press and a release 400 pixels to the right make the swipe; one frame later the pay
        // panel is gone and one pay message is out.
        swipe.OnPointerDown(new PointerEventData());
        swipe.OnPointerUp(new PointerEventData { position = new Vector2(400, 0) });
        Frames(1);
        Assert.True(payGO == null);
        // The reply carries type getLevelStatus with result 0, and that opens Level3 two frames
        // later.
        Answer(Sent("pay").Single(), "{\"type\":\"getLevelStatus\",\"result\":0}");
        Frames(2);
        Assert.Equal("Level3", StandIn.LoadedScenes.Last());
    }

    [Fact]
    public void TheParentalGateOpensTheUserCentreOnlyForTheRightProduct()
    {
        MainUI ui = MathApp();
        StandIn.Platform = RuntimePlatform.IPhonePlayer;
        Click(ui.userBtn);
        Frames(2);
        LockManager gate = GameObject.Find("LockGO").GetComponent<LockManager>();
        // The answer is entered as two digits, tens first: for 3 x 4 = 12 the wrong try enters 1
        // then 3 (13); a product of 81 uses 80 instead.
        int product = int.Parse(gate.text1.text) * int.Parse(gate.text2.text);
        int wrong = product == 81 ? 80 : product + 1;
        gate.setAnswer(wrong / 10);
        gate.setAnswer(wrong % 10);
        Run(0.5f);
        // A wrong answer resets the shown answer to ? and leaves the gate up.
        Assert.Equal("?", gate.answerText.text);
        Assert.True(gate != null);

        // Off Android the phone app hears nothing; it listens again once the gate is up.
        StandIn.Platform = RuntimePlatform.Android;
        Assert.Empty(Sent("userCenter"));
        // The factors are read again, so the right answer is found whether or not the wrong try
        // changed the question.
        product = int.Parse(gate.text1.text) * int.Parse(gate.text2.text);
        gate.setAnswer(product / 10);
        gate.setAnswer(product % 10);
        Run(0.5f);
        // The right answer sends one userCenter message and destroys the gate, which then compares
        // equal to null.
        Assert.Equal("CallBackUserCenter", (string)Sent("userCenter").Single()["funcName"]);
        Assert.True(gate == null);
    }

    // The counting practice (PracticePanel from the menu): ten fruits, three choices of two digit images each.
    PracticePanel Practice()
    {
        PracticePanel p = Prefab<PracticePanel>("PracticePanel", 10);
        // The prefab gives ten entries; dropping the last seven leaves the three choices this test
        // expects.
        p.selectBtnList.RemoveRange(3, 7);
        p.selectNumList.RemoveRange(3, 7);
        for (int i = 0; i < 10; i++) Child(p.imgGrid, "Fruit" + i).AddComponent<Image>();
        // Anim is added first so that Num becomes child 1, the row the tests read as the question.
        Child(p.slotObj, "Anim").AddComponent<Spine.Unity.SkeletonGraphic>();
        GameObject target = Child(p.slotObj, "Num");
        foreach (GameObject row in p.selectNumList.Append(target))
            for (int d = 0; d < 2; d++) Child(row, "Digit" + d).AddComponent<Image>();
        p.endObj.SetActive(false);
        // Opens the practice from a fresh maths menu; the panel is then found in the loaded scene.
        Click(MathApp().practiceBtn);
        Frames(2);
        return (PracticePanel)Object.FindObjectOfType(typeof(PracticePanel));
    }

    // The digits a row of digit images shows, as the player reads them.
    static string Shown(GameObject row)
    {
        // Joins the sprite names in child order, so two rows read the same only when they show the
        // same images in the same order.
        return string.Concat(row.GetComponentsInChildren<Image>().Select(i => i.sprite.name));
    }

    [Fact]
    public void APracticeRoundTakesOneAnswerEvenWhenAWrongButtonIsTappedTwice()
    {
        PracticePanel p = Practice();
        // The score text counts rounds and starts at 1/10.
        Assert.Equal("1/10", p.scoreText.text);
        string target = Shown(p.slotObj.transform.GetChild(1).gameObject);
        Button wrong = p.selectBtnList[Enumerable.Range(0, 3).First(i => Shown(p.selectNumList[i]) != target)];
        // Two taps on the same wrong choice move the count on by one round only.
        Click(wrong);
        Click(wrong);
        Run(1.5f);
        Assert.Equal("2/10", p.scoreText.text);
        // The next round takes its right answer as before.
        target = Shown(p.slotObj.transform.GetChild(1).gameObject);
        // Picks the choice whose row reads the same as the question row.
        Click(p.selectBtnList[Enumerable.Range(0, 3).First(i => Shown(p.selectNumList[i]) == target)]);
        Run(3);
        Assert.Equal("3/10", p.scoreText.text);
    }

    // The balloon game's panel (scene Game_Balloon) with balloon, bomb and time item prefabs.
    BalloonPanel BalloonGame(int time)
    {
        BalloonPanel panel = Prefab<BalloonPanel>("BalloonPanel");
        // The cast below gives each prefab the type at its index, so this list's order has to
        // follow Item.ItemType: balloon, bomb, time.
        panel.itemList = new List<Item> { Prefab<ItemBalloon>("ItemBalloon", 10), Prefab<ItemBomb>("ItemBomb"), Prefab<ItemTime>("ItemTime") };
        for (int i = 0; i < 3; i++)
        {
            panel.itemList[i].gameObject.AddComponent<Button>();
            panel.itemList[i].itemType = (Item.ItemType)i;
        }
        Fill(panel.endPanel);
        panel.endPanel.gameObject.SetActive(false);
        panel.endPanel.homeBtn.gameObject.SetActive(false);
        panel.flashing.SetActive(false);
        // The tests parse the score counter as a number, so it starts at 0; time is the round's
        // length in seconds.
        panel.numText.text = "0";
        panel.time = time;
        Scene("Game_Balloon", panel);
        Application.LoadLevel("Game_Balloon");
        Frames(2);
        return GameObject.Find("BalloonPanel").GetComponent<BalloonPanel>();
    }

    [Fact]
    public void ABalloonRoundPopsBalloonsBombsAndTimeItemsAndKeepsTheBestScore()
    {
        // Items are drawn at random; a fixed seed plays the same round, with bombs and time items, every time.
        UnityEngine.Random.InitState(3);
        // A saved best of 2, which the round's final score then has to replace (checked after the
        // loop).
        PlayerPrefs.SetInt("Score", 2);
        BalloonPanel panel = BalloonGame(20);
        int score = 0, bombs = 0, times = 0;
        var tapped = new HashSet<Item>();
        Func<List<Item>> untapped = () => panel.parent.GetComponentsInChildren<Item>().Where(i => !tapped.Contains(i)).ToList();
        // At most 400 steps of a quarter second, 100 game seconds, beyond the 20-second round; the
        // loop leaves as soon as the end panel shows.
        for (int n = 0; n < 400; n++)
        {
            Run(0.25f);
            List<Item> ready = untapped();
            Frames(1);
            if (panel.endPanel.gameObject.activeSelf) break;
            // Up to two balloons not yet tapped are tapped per step, each adding one point.
            foreach (Item item in ready.Where(i => i.itemType == Item.ItemType.Balloon).Take(2))
            {
                tapped.Add(item);
                Click(item.gameObject);
                Assert.Equal(++score, int.Parse(panel.numText.text));
            }
            Item special = ready.FirstOrDefault(i => i.itemType != Item.ItemType.Balloon);
            if (special == null) continue;
            // A bomb pops every item on screen, each counting as if tapped.
            List<Item> swept = special.itemType == Item.ItemType.Bomb ? untapped() : new List<Item> { special };
            tapped.UnionWith(swept);
            int time = panel.time;
            Click(special.gameObject);
            // Worked case: a bomb that sweeps three balloons and one time item adds 3 points and 5
            // seconds; a time item on its own adds just 5 seconds.
            score += swept.Count(i => i.itemType == Item.ItemType.Balloon);
            Assert.Equal(score, int.Parse(panel.numText.text));
            Assert.Equal(time + 5 * swept.Count(i => i.itemType == Item.ItemType.Time), panel.time);
            if (special.itemType == Item.ItemType.Bomb) bombs++; else times++;
        }
        Assert.True(bombs > 0 && times > 0);
        // The wait grows with the score, 2.5 seconds for 30 points, before the saved best and the
        // end panel's best are checked.
        Run(score / 60f + 2);
        Assert.Equal(score, PlayerPrefs.GetInt("Score"));
        Assert.Equal(score.ToString(), panel.endPanel.num2Text.text);
        // Popped items went back through the pool, which keeps its five of each.
        Assert.Equal(15, ObjectPoolManager.Instance.transform.childCount);
        // The home button returns to the menu scene.
        Click(panel.endPanel.homeBtn);
        Frames(2);
        Assert.Equal("MainLevel", StandIn.LoadedScenes.Last());
    }

    [Fact]
    public void ARoundWithNoBalloonPoppedStillEndsOnTheEndPanelWithZero()
    {
        BalloonPanel panel = BalloonGame(2);
        // An empty counter is the case here: with nothing popped, the end panel and its home
        // button must still come up once the 2-second round is over.
        panel.numText.text = "";
        Run(6);
        Assert.True(panel.endPanel.gameObject.activeSelf);
        Assert.True(panel.endPanel.homeBtn.gameObject.activeSelf);
    }

    [Fact]
    public void ARoundBelowTheBestLeavesTheSavedScore()
    {
        PlayerPrefs.SetInt("Score", 5);
        BalloonEndPanel end = BalloonGame(60).endPanel;
        // A score of 3 under a best of 5: the panel shows both, and the saved best stays 5.
        end.SetCurNum(3);
        end.gameObject.SetActive(true);
        Run(2);
        Assert.Equal("3", end.num1Text.text);
        Assert.Equal("5", end.num2Text.text);
        Assert.True(end.homeBtn.gameObject.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("Score"));
    }

    // The bath scene: Level1Previous with its duck and ship, five numbered seats on the ship.
    Level1Previous Bath()
    {
        Level1Previous bath = Prefab<Level1Previous>("Level1Previous");
        Fill(bath.duck, 5);
        Fill(bath.ship, 5);
        Fill(bath.ship.duck, 5);
        for (int i = 0; i < 5; i++)
        {
            Fill(bath.ship.dropList[i]);
            // Each seat's index is its number, which the bath test matches against a duck's num.
            bath.ship.dropList[i].index = i;
        }
        foreach (GameObject go in new[] { bath.bathtub, bath.sponge, bath.towel, bath.water, bath.duck.gameObject, bath.ship.gameObject }) go.SetActive(false);
        // The tests drive this copy, not the prefab.
        return Object.Instantiate(bath);
    }

    static void DragOnto(Duck duck, DuckDrop seat)
    {
        var ev = new PointerEventData { pointerDrag = duck.gameObject };
        duck.OnBeginDrag(ev);
        seat.OnDrop(ev);
        // OnEndDrag is skipped for a duck the seat took, since seated ducks go inactive (the bath
        // test drops them from its waiting list the same way).
        if (duck.gameObject.activeSelf) duck.OnEndDrag(ev);
    }

    [Fact]
    public void TheBathCountingGameSendsTheDucksAwayInOrderThenFillsNineShips()
    {
        Level1Previous bath = Bath();
        Run(11);
        // Only cloned ducks count, not the template duck.
        Duck[] ducks = bath.GetComponentsInChildren<Duck>().Where(d => d.name.EndsWith("(Clone)")).ToArray();
        Assert.Equal(5, ducks.Length);
        foreach (Duck duck in ducks)
        {
            // Ducks are tapped in child order, each given 2.5 seconds to leave.
            duck.OnPointerClick(new PointerEventData());
            Run(2.5f);
        }
        Run(1);
        for (int n = 0; n < 9; n++)
        {
            // The newest ship is the last clone among the bath's children.
            Ship ship = bath.transform.Cast<Transform>().Select(t => t.GetComponent<Ship>()).Last(s => s != null && s.name.EndsWith("(Clone)"));
            Run(8);
            List<Duck> waiting = ship.duckPanel.GetComponentsInChildren<Duck>().ToList();
            bool balloons = ship.numImg.gameObject.activeSelf;
            // A ship with a number takes that many ducks anywhere; a full one lacks only given numbers.
            IEnumerable<DuckDrop> seats = balloons ? ship.dropList.Take(ship.numList.IndexOf(ship.numImg.sprite) + 1) : ship.dropList.Where(s => !s.isAboard);
            foreach (DuckDrop seat in seats.ToList())
            {
                DragOnto(balloons ? waiting[0] : waiting.First(d => d.num == seat.index), seat);
                Assert.True(seat.isIn);
                // Seated ducks go inactive and drop out of the waiting list.
                waiting = waiting.Where(d => d.gameObject.activeSelf).ToList();
            }
            // After 14 seconds the filled ship has left and been destroyed.
            Run(14);
            Assert.True(ship == null);
            // The progress bar grows a tenth per ship: 0.2 after the first, 0.9 after the eighth;
            // after the ninth the menu loads instead.
            if (n < 8) Assert.Equal(0.1f * (n + 2), bath.scrollbar.size, 3);
        }
        Assert.Equal("MainLevel", StandIn.LoadedScenes.Last());
    }

    [Fact]
    public void ADuckTappedOutOfTurnStaysAndAFullShipsSeatTakesOnlyItsNumber()
    {
        Level1Previous bath = Bath();
        Run(11);
        // The duck with num 2 is tapped out of turn, and its height is unchanged 3 seconds later.
        Duck third = bath.GetComponentsInChildren<Duck>().Single(d => d.name.EndsWith("(Clone)") && d.num == 2);
        Vector3 place = third.transform.localPosition;
        third.OnPointerClick(new PointerEventData());
        Run(3);
        Assert.Equal(place.y, third.transform.localPosition.y);

        Ship ship = Object.Instantiate(bath.ship, bath.transform);
        ship.gameObject.SetActive(true);
        ship.SetInfo(4, new List<int> { 1 }, isBalloon: false);
        Run(8);
        Duck[] ducks = ship.duckPanel.GetComponentsInChildren<Duck>();
        // ducks[3] is turned away at seat 1 and at seat 3 and stays active; seat 1 then takes
        // ducks[1] with a right result.
        DragOnto(ducks[3], ship.dropList[1]);
        DragOnto(ducks[3], ship.dropList[3]);
        Assert.False(ship.dropList[1].isIn);
        Assert.True(ducks[3].gameObject.activeSelf);
        DragOnto(ducks[1], ship.dropList[1]);
        Assert.True(ship.dropList[1].isIn && ship.dropList[1].result);
    }

    /// <summary>
    /// The only zip the space scene is fetched from; TownMenu sends every res1.example URL to the
    /// test's zip function.
    /// </summary>
    const string SpaceZip = "https://res1.example/com.selrizo.VelvaviaTown.a/scene/outerspacescene.zip";

    // The older town's menu (EnterSceneController under its scroll content) and its LoadingScene.
    EnterSceneController TownMenu(Func<string, byte[]> zips)
    {
        LoadingSceneController loader = Prefab<LoadingSceneController>("LoadingSceneController");
        loader.loadingBar.AddComponent<Image>();
        loader.wifiTip.SetActive(false);
        loader.netTip.SetActive(false);
        Scene("LoadingScene", loader);
        Func<string, byte[]> server = StandIn.Web;
        // URLs under res1.example go to the test's zip function; any other still reaches the
        // server installed before.
        StandIn.Web = url => url.StartsWith("https://res1.example/") ? zips(url) : server(url);
        GameObject content = StandIn.Prefab("Content");
        var menu = new GameObject("EnterSceneGO");
        menu.transform.SetParent(content.transform);
        menu.AddComponent<AudioSource>();
        Fill(menu.AddComponent<EnterSceneController>());
        // The parental gate sits on the menu's user panel and gets the menu back through menuGO.
        var gate = menu.GetComponent<EnterSceneController>().userPanelGO.AddComponent<ParentLockManager>();
        gate.menuGO = menu;
        Fill(gate);
        // Instantiating the Content prefab puts the menu into the scene; the menu returned is
        // found by name there.
        Object.Instantiate(content);
        Frames(2);
        return GameObject.Find("EnterSceneGO").GetComponent<EnterSceneController>();
    }

    bool Opens(string scene)
    {
        // Polls one frame at a time against real time for up to ten seconds, since download and
        // unzip need not finish within a set number of frames; returns false on timeout.
        return SpinWait.SpinUntil(() => { Frames(1); return StandIn.LoadedScenes.Last() == scene; }, 10000);
    }

    static byte[] Zip(string entry)
    {
        var bytes = new MemoryStream();
        // ToArray is read after the using block: disposing the zip stream finishes the archive,
        // and MemoryStream.ToArray still works on a closed stream.
        using (var zip = new ZipOutputStream(bytes))
        {
            zip.PutNextEntry(new ZipEntry(entry));
            zip.Write(new byte[] { 1, 2, 3 }, 0, 3);
        }
        return bytes.ToArray();
    }

    [Fact]
    public void TheTownLoaderFetchesASceneZipUnzipsItAndOpensTheScene()
    {
        var asked = new List<string>();
        TownMenu(url => { asked.Add(url); return url == SpaceZip ? Zip("spacebundle") : null; }).statisticsFunc("OuterSpaceScene");
        Assert.True(Opens("TownSpaceControl"));
        // Exactly one request is made, for the zip.
        Assert.Equal(new[] { SpaceZip }, asked);
        string folder = Application.persistentDataPath + "/outerspacescene/";
        // The entry is unzipped into a folder named after the scene in lower case, and the zip
        // itself is removed afterwards.
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(folder + "spacebundle"));
        Assert.False(File.Exists(Application.persistentDataPath + "/outerspacescene.zip"));
        Assert.Contains(Sent("um_statistics"), m => (string)m["data"]["params1"] == "DownloadComplete");
    }

    [Fact]
    public void AFailedDownloadShowsTheNetTipAndAnUnzippedSceneOpensWithoutAsking()
    {
        var asked = new List<string>();
        TownMenu(url => { asked.Add(url); return null; }).statisticsFunc("OuterSpaceScene");
        Run(2);
        // With every answer null, the loader shows netTip and stays on LoadingScene.
        Assert.True(GameObject.Find("LoadingSceneController").GetComponent<LoadingSceneController>().netTip.activeSelf);
        Assert.Equal("LoadingScene", StandIn.LoadedScenes.Last());

        // An existing outerspacescene folder is enough: reloading LoadingScene opens the scene
        // with no second download.
        Directory.CreateDirectory(Application.persistentDataPath + "/outerspacescene/");
        Application.LoadLevel("LoadingScene");
        Run(3);
        Assert.Equal("TownSpaceControl", StandIn.LoadedScenes.Last());
        Assert.Single(asked);
    }

    [Fact]
    public void ALoginLockedTownSceneAsksTheParentGateBeforeTheLogin()
    {
        EnterSceneController menu = TownMenu(url => null);
        // unlockType is asked with the scene's id 3; the reply of type login with state 1 puts up
        // the gate with its login image.
        menu.getUnlockTypeFunc(3);
        Assert.Equal(3, (int)Sent("unlockType").Single()["data"]["id"]);
        menu.nativeCallbackFunc("{\"type\":\"unlockType\",\"data\":{\"type\":\"login\",\"state\":1}}");
        var gate = menu.userPanelGO.GetComponent<ParentLockManager>();
        Assert.True(gate.gameObject.activeSelf && gate.loginImg.activeSelf);
        int product = int.Parse(gate.text1.text) * int.Parse(gate.text2.text);
        int wrong = product == 81 ? 80 : product + 1;
        gate.setAnswer(wrong / 10);
        gate.setAnswer(wrong % 10);
        Run(0.5f);
        // A wrong answer sends no login.
        Assert.Empty(Sent("login"));
        product = int.Parse(gate.text1.text) * int.Parse(gate.text2.text);
        gate.setAnswer(product / 10);
        gate.setAnswer(product % 10);
        Run(0.5f);
        // The right one sends login for scene 3 with nativeCallbackFunc to call back, hides the
        // gate and loads no scene.
        Assert.Equal(3, (int)Sent("login").Single()["data"]["sceneId"]);
        Assert.Equal("nativeCallbackFunc", (string)Sent("login")[0]["funcName"]);
        Assert.False(gate.gameObject.activeSelf);
        Assert.DoesNotContain("LoadingScene", StandIn.LoadedScenes);
    }

    [Fact]
    public void TheJigsawButtonFetchesItsZipAndUnzipsItBesideIt()
    {
        // Only this exact URL, double slash included, is answered; every other request gets null.
        StandIn.Web = url => url == "https://res1.kidsapp.example/com.kidsapp.jigsawpuzzle/asset//package1_puzzle3.zip" ? Zip("piece1") : null;
        DownLoadFile loader = Prefab<DownLoadFile>("DownLoadFile");
        loader.btnGO.AddComponent<Image>();
        loader.gameObject.AddComponent<SharpZip>();
        loader = Object.Instantiate(loader);
        loader.BtnClick();
        Frames(3);
        // Three frames after the click the button's fill is full, the zip stays at the top of
        // persistentDataPath, and its entry is unzipped into a folder named after the zip.
        Assert.Equal(1, loader.btnGO.GetComponent<Image>().fillAmount);
        Assert.True(File.Exists(Application.persistentDataPath + "/package1_puzzle3.zip"));
        Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Application.persistentDataPath + "/package1_puzzle3/piece1"));
    }
}
