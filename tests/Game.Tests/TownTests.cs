/*
 * Plays the town's jobs end to end through TestKit. Each test registers scene builders in
 * StandIn.Scenes that create only the objects and components the game's scripts look up by name.
 * It then drives the game with Enter, button clicks, hand-sent pointer and collision messages and
 * runs of frames. It asserts on the current scene, static counters and the messages sent to the
 * phone app. Most job tests follow one order: OpenJob through the menu and loading scene, Dress in
 * the fitting room, play the job's scenes, then AssertHonour on the final screen. The last group
 * opens single scenes with Open to check rules the jobs rest on.
 */
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The town of jobs: the menu, the fitting room and the eight jobs, entered from
/// TownSceneManager's buttons. The scenes are built with only what the scripts look up.</summary>
public class TownTests : TestKit
{
    /// <summary>
    /// Runs after the TestKit constructor has reset StandIn and the statics, so the scenes
    /// registered here survive into the test. Every test therefore has the menu, loading and
    /// fitting scenes plus the ClothGO prefab, and each test registers the job scenes it needs on
    /// top.
    /// </summary>
    public TownTests()
    {
        // The 12 passed to Add makes Fill give every empty list or null array of TownSceneManager
        // 12 entries. That covers sceneBtns, which the tests index up to 7, the eighth button.
        StandIn.Scenes["TownMenu"] = () => { Cam(); Add<TownSceneManager>("Menu", Obj("Content"), 12); };
        StandIn.Scenes["TownLoading"] = () => Add<TownLoadingScene>("Loading");
        StandIn.Scenes["TownFitting"] = BuildFitting;
        // The ClothGO prefab gets a child Cloth with Image and ClothMoveController and, under
        // that, a child cloth with a SpriteRenderer.
        GameObject cloth = StandIn.Prefab("ClothGO");
        Obj("cloth", Obj("Cloth", cloth, typeof(Image), typeof(ClothMoveController)), typeof(SpriteRenderer));
    }

    // ---- helpers ----

    static GameObject Obj(string name, GameObject parent = null, params Type[] types)
    {
        // Creates an active object named name. The parent is optional, and the components are
        // added in the order given.
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    T Add<T>(string name, GameObject parent = null, int items = 0) where T : Component
    {
        // Every object made through Add gets an AudioSource next to T. Fill then gives T's null
        // Inspector fields child objects named after the fields, which the builders reach as
        // c.field or find by that field name.
        T c = Obj(name, parent, typeof(AudioSource)).AddComponent<T>();
        Fill(c, items);
        return c;
    }

    static void Cam()
    {
        // Tagged MainCamera so Camera.main finds it; the meteor scene reads Camera.main right
        // after calling Cam.
        Obj("Camera", null, typeof(Camera)).tag = "MainCamera";
    }

    /// <summary>A hint finger as FingerMoveController needs it.</summary>
    FingerMoveController Finger(GameObject go)
    {
        // The SpriteRenderer is added before FingerMoveController, and Fill runs after it, so the
        // finger's own Inspector fields are filled too.
        go.AddComponent<SpriteRenderer>();
        FingerMoveController f = go.AddComponent<FingerMoveController>();
        Fill(f);
        return f;
    }

    /// <summary>
    /// FindObjectOfType sees only active objects and gives null when none exists, so a hidden or
    /// missing object surfaces as null here.
    /// </summary>
    static T Find<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

    /// <summary>
    /// GameObject.Find also sees only active objects, so Go(name) == null means the object is
    /// destroyed or hidden.
    /// </summary>
    static GameObject Go(string name) => GameObject.Find(name);

    /// <summary>
    /// The last scene StandIn has loaded; Until polls it to wait for scene changes the game makes
    /// on its own.
    /// </summary>
    static string Current => StandIn.LoadedScenes.Last();

    /// <summary>
    /// A fresh blank event for each call, so no position or state carries over between sends.
    /// </summary>
    static PointerEventData Ptr() => new PointerEventData();

    /// <summary>The player drags item onto target and lets go there.</summary>
    static void DragOnto(GameObject item, GameObject target)
    {
        // The messages follow a real drag: press, move, touch the target, release. SendMessage
        // reaches every component on item that has the method, so all the controllers on one
        // object hear each step.
        item.SendMessage("OnPointerDown", Ptr());
        item.SendMessage("OnDrag", Ptr());
        item.SendMessage("OnCollisionEnter2D", StandIn.Collision(target));
        item.SendMessage("OnPointerUp", Ptr());
    }

    /// <summary>Runs frames until cond holds, at most that many seconds.</summary>
    void Until(Func<bool> cond, float seconds)
    {
        // Checks cond before each frame, so no frame runs when it already holds. seconds * 60 caps
        // the wait; for example, 10f allows at most 600 frames. It does not fail on timeout, so
        // the callers assert afterwards.
        for (int i = 0; i < seconds * 60 && !cond(); i++) Frames(1);
    }

    /// <summary>From the town menu's job button through the loading scene into the fitting room.</summary>
    void OpenJob(int sec)
    {
        // Category 8 brings up TownMenu. sec is the 1-based job number, so sec 3 clicks
        // sceneBtns[2]. Run(4f) is 240 frames, enough to pass TownLoading and reach TownFitting.
        Enter(8);
        Click(Find<TownSceneManager>().sceneBtns[sec - 1]);
        Run(4f);
    }

    /// <summary>Dresses in the job's clothes and cap; the job's first scene then opens.</summary>
    void Dress(int sec)
    {
        // The item names carry the job number; for example, Dress(4) drags ClothGO4 and then
        // CapGO4, both onto VelvaviaGO. The pauses of 1.2 s and 1.5 s let each change play out
        // before the next step.
        Run(1.2f);
        DragOnto(Go("ClothGO" + sec), Go("VelvaviaGO"));
        Run(1.2f);
        DragOnto(Go("CapGO" + sec), Go("VelvaviaGO"));
        Run(1.5f);
    }

    /// <summary>Makes go the hidden honour screen HonorManager needs.</summary>
    GameObject Honor(GameObject go)
    {
        // The screen and its Honor child start hidden. AssertHonour later finds HonorManager with
        // FindObjectOfType, which sees only active objects, so that find succeeds only once the
        // game has shown the screen.
        go.SetActive(false);
        Obj("Honor", go, typeof(SkeletonRenderer)).SetActive(false);
        Fill(go.AddComponent<HonorManager>());
        return go;
    }

    /// <summary>The honour shows the job's skin and, a second later, its Home and Restart buttons.</summary>
    HonorManager AssertHonour(string skin)
    {
        // 2.5 s is 150 frames, covering the second before the Home and Restart buttons are
        // expected to appear.
        Run(2.5f);
        HonorManager honor = Find<HonorManager>();
        // The skin is read from the SkeletonRenderer on the Honor child made by Honor.
        Assert.Equal(skin, honor.transform.Find("Honor").GetComponent<SkeletonRenderer>().Skeleton.SkinName);
        Assert.True(honor.home.gameObject.activeSelf && honor.restart.gameObject.activeSelf);
        // Each job's honour is expected to have sent a ta_statistics message carrying this key.
        Assert.Contains(Sent("ta_statistics"), m => (string)m["data"]["ta_key"] == "bplay_item_s5");
        return honor;
    }

    void BuildFitting()
    {
        Cam();
        GameObject canvas = Obj("FittingCanvas");
        Obj("PickGO", canvas, typeof(AudioSource));
        Obj("ReleaseGO", canvas, typeof(AudioSource));
        Add<FittingBtnManager>("FittingBtnManager", canvas);
        // VelvaviaGO is the drop target for every Dress and fitting-room drag. It carries the
        // Spine animation and SkinManager next to its controller.
        GameObject velvavia = Obj("VelvaviaGO", Obj("VelvaviaParent", canvas), typeof(AudioSource), typeof(SkeletonAnimation), typeof(SkinManager));
        VelvaviaController vc = velvavia.AddComponent<VelvaviaController>();
        // Fill must run before the next lines. It creates clothSV, CapSV and finger as children,
        // and they would be null without it.
        Fill(vc);
        vc.clothSV.AddComponent<SVMoveController>();
        vc.CapSV.AddComponent<SVMoveController>();
        Finger(vc.finger);
    }

    // ---- menu and fitting room ----

    [Fact]
    public void TheFittingRoomRefusesTheWrongOutfitAndTheRightOneOpensTheJob()
    {
        // Job 3 is the one whose correct outfit opens TownCake, the scene asserted at the end.
        OpenJob(3);
        // Compares only the last three loaded scenes, so the start scene and anything loaded
        // before the menu are ignored.
        Assert.Equal(new[] { "TownMenu", "TownLoading", "TownFitting" }, StandIn.LoadedScenes.Skip(StandIn.LoadedScenes.Count - 3));
        Run(1.2f);
        VelvaviaController velvavia = Find<VelvaviaController>();
        foreach (string kind in new[] { "ClothGO", "CapGO" })
        {
            Assert.True((kind == "ClothGO" ? velvavia.clothSV : velvavia.CapSV).activeSelf);
            // Picks the lowest-numbered item of the same kind that is active and is not job 3's.
            // First throws if there is no such item.
            string wrong = Enumerable.Range(1, 7).Select(i => kind + i).First(n => n != kind + "3" && Go(n) != null);
            DragOnto(Go(wrong), velvavia.gameObject);
            Run(3f);
            // After a refused cloth changeFlag reads 1. After a refused cap, with the right cloth
            // already on, it reads 2. In both cases the scene stays TownFitting.
            Assert.Equal(kind == "ClothGO" ? 1 : 2, velvavia.changeFlag);
            Assert.Equal("TownFitting", Current);
            DragOnto(Go(kind + "3"), velvavia.gameObject);
            Run(1.5f);
        }
        // The right cloth and then the right cap for job 3 lead straight to TownCake.
        Assert.Equal("TownCake", Current);
    }

    [Fact]
    public void HomeFromTheTownMenuReturnsToThePhoneApp()
    {
        // Leaving from the menu must send exactly one get_unity_quit message to the phone app.
        Enter(8);
        Click(Find<TownSceneManager>().homeBtn);
        Run(1f);
        Assert.Single(Sent("get_unity_quit"));
    }

    // ---- the jobs ----

    void BuildMarket1()
    {
        StandIn.Scenes["TownMarket1"] = () =>
        {
            Cam();
            GameObject canvas = Obj("MarketCanvas");
            Obj("PutTrueGO", canvas, typeof(AudioSource));
            GameObject shelf = Obj("ShelfPosGO", canvas);
            // Six slots on the shelf, matching the six goods the market test expects for each
            // shelf.
            for (int i = 0; i < 6; i++) Obj("SlotGO", shelf);
            Obj("GoodsPosGO", canvas);
            GoodsShelfManager m = Add<GoodsShelfManager>("BGGO", canvas);
            Fill(m.clerkGO.AddComponent<ClerkController>());
            m.zspGO.AddComponent<Image>();
            m.clerkGO.transform.position = new Vector3(-1, 0, 0);
            Finger(m.finger);
        };
        // GoodsSV and GoodsGO are registered as prefabs. The Image child of GoodsGO carries the
        // move and scale controllers, with firstImg and finalImg beneath it.
        Prefab<SupermarketSVController>("GoodsSV");
        GameObject image = Obj("Image", StandIn.Prefab("GoodsGO"), typeof(Image), typeof(GoodsMoveController), typeof(GoodsScaleController));
        Obj("firstImg", image, typeof(Image));
        Obj("finalImg", image, typeof(Image));
    }

    [Fact]
    public void MarketJobFillsTwoShelvesChecksOutAndEndsInTheHonour()
    {
        BuildMarket1();
        StandIn.Scenes["TownMarket2"] = () =>
        {
            Cam();
            GameObject canvas = Obj("CheckCanvas");
            Obj("PutTrueGO", canvas, typeof(AudioSource));
            Obj("GoodsBoardGO", canvas);
            CheckManager m = Add<CheckManager>("BGGO", canvas);
            Finger(m.finger);
            Honor(m.honorGO);
            for (int i = 0; i < 3; i++)
            {
                GoodsCheckController g = Add<GoodsCheckController>("Goods", canvas);
                g.numGO.AddComponent<Image>();
                g.gameObject.AddComponent<BoxCollider2D>();
            }
        };

        // Job 1 opens the market: two rounds in TownMarket1, then the checkout in TownMarket2.
        OpenJob(1);
        Dress(1);
        for (int store = 1; store <= 2; store++)
        {
            Assert.Equal("TownMarket1", Current);
            Run(1.5f);
            // Only goods whose tag equals the static GoodsShelfManager.shelfNum belong on the
            // current shelf. The belt can hold others, as
            // AGoodOfAnotherShelfGoesBackToTheBeltAndIsNotCounted shows.
            var goods = Go("GoodsSV").GetComponentsInChildren<GoodsMoveController>().Where(g => g.tag == GoodsShelfManager.shelfNum).ToList();
            var slots = Go("ShelfPosGO").GetComponentsInChildren<Transform>().Where(t => t.name == "SlotGO").ToList();
            Assert.Equal(6, goods.Count);
            // Good i is dropped on slot i, so each of the six slots receives one good.
            for (int i = 0; i < 6; i++) DragOnto(goods[i].gameObject, slots[i].gameObject);
            Run(2.5f);
        }
        Assert.Equal("TownMarket2", Current);
        Run(1.5f);
        // Each of the three goods is dragged onto GoodsBoardGO. checkCount is a static that
        // TestKit restores before every test, so it must count exactly these three.
        foreach (GoodsCheckController g in Go("CheckCanvas").GetComponentsInChildren<GoodsCheckController>()) DragOnto(g.gameObject, Go("GoodsBoardGO"));
        Run(0.5f);
        Assert.Equal(3, CheckManager.checkCount);
        AssertHonour("zuijiadianyuan");
    }

    [Fact]
    public void CookJobPicksADishCutsItThreeTimesFriesItAndEndsInTheHonour()
    {
        // The dish prefab has a child CaiImg carrying CookMoveController, which is the part the
        // player drags.
        GameObject caiGO = StandIn.Prefab("CaiGO");
        Obj("CaiImg", caiGO, typeof(Image), typeof(CookMoveController));
        StandIn.Scenes["TownCook1"] = () =>
        {
            Cam();
            GameObject canvas = Obj("CookCanvas");
            Obj("BGImg", canvas);
            Fill(Obj("CookGO", canvas).AddComponent<CookController>());
            // ShowDialog sits on a child named GameObject under CookGO, and its filled finger gets
            // the hint setup.
            Finger(Add<ShowDialog>("GameObject", Go("CookGO")).finger);
            Obj("DishGO", canvas);
        };
        // Two of the three pieces to cut come from these prefabs; the first piece is built into
        // the scene.
        foreach (string name in new[] { "Cai2_1", "Cai2_2" }) StandIn.Prefab(name).AddComponent<Image>().gameObject.AddComponent<CutUpController>();
        StandIn.Scenes["TownCook2"] = () =>
        {
            Cam();
            // A canvas scales its pixels down to world units, which the pieces' slide moves in.
            GameObject canvas = Obj("CutCanvas");
            KnifeRayController k = Add<KnifeRayController>("Board", canvas);
            // Renamed so Go("Cai1_1") finds this piece by the name the cutting loop uses.
            k.cai1.name = "Cai1_1";
            k.cai1.AddComponent<Image>();
            k.cai1.AddComponent<CutUpController>();
            k.knifeGO.AddComponent<BoxCollider2D>();
            Finger(k.finger);
            canvas.transform.localScale = Vector3.one * 0.01f;
        };
        StandIn.Scenes["TownCook3"] = () =>
        {
            Cam();
            GameObject canvas = Obj("OvenCanvas");
            CookOvenController oven = Add<CookOvenController>("OvenGO", canvas);
            Obj("ChaocaiGO", oven.gameObject, typeof(AudioSource));
            oven.tiaoliaoGO.AddComponent<SVMoveController>();
            oven.ovenBtnGO.AddComponent<AudioSource>();
            oven.fireAudioGO.AddComponent<AudioSource>();
            Finger(oven.finger);
            GuochanMoveController g = Obj("GuochanGO", canvas).AddComponent<GuochanMoveController>();
            // The spatula is built with Obj, not Add, so Fill never runs on it, and its fields are
            // linked here by hand.
            g.ovenGO = oven.gameObject;
            Obj("GCImg", g.gameObject);
            Obj("GCAct", g.gameObject);
            g.bar = Obj("Bar", Obj("BarBG", canvas), typeof(Image));
            g.panziGO = Obj("PanziGO", canvas);
        };
        StandIn.Scenes["TownCook4"] = () =>
        {
            Cam();
            GameObject canvas = Obj("EatCanvas");
            Obj("EatGO", canvas, typeof(AudioSource));
            EatFoodController e = Add<EatFoodController>("PlateGO", canvas);
            e.gameObject.AddComponent<Image>();
            Obj("YanGO", e.gameObject);
            Fill(e.customGO.AddComponent<CustomEatController>());
            Honor(e.honorGO);
        };

        OpenJob(2);
        Dress(2);
        Assert.Equal("TownCook1", Current);
        Run(0.5f);
        // The CaiImg under the object named CaiGO4 is dropped on DishGO, and cookIndex is then
        // expected to be 4.
        DragOnto(Go("CaiGO4").transform.Find("CaiImg").gameObject, Go("DishGO"));
        Run(3f);
        Assert.Equal(4, ShowDialog.cookIndex);
        Assert.Equal("TownCook2", Current);
        KnifeRayController knife = Find<KnifeRayController>();
        // One cut per piece: press the knife, report its collider entering the piece's trigger,
        // release. 3 s (180 frames) pass before each cut.
        foreach (string piece in new[] { "Cai1_1", "Cai2_1", "Cai2_2" })
        {
            Run(3f);
            knife.OnPointerDown(Ptr());
            Go(piece).GetComponent<CutUpController>().OnTriggerEnter2D(knife.knifeGO.GetComponent<Collider2D>());
            knife.OnPointerUp(Ptr());
        }
        Run(5f);
        // The circle must be showing before BtnClick(2), which is expected to open TownCook3.
        Assert.True(knife.circle.activeSelf);
        knife.BtnClick(2);
        Run(0.5f);
        Assert.Equal("TownCook3", Current);
        // act2Func is called directly, without a button.
        Find<CookOvenController>().act2Func();
        Run(2f);
        GameObject spatula = Go("GuochanGO");
        spatula.SendMessage("OnPointerDown", Ptr());
        spatula.SendMessage("OnCollisionEnter2D", StandIn.Collision(Go("OvenGO")));
        // Keeps the spatula in contact one frame at a time until BarBG is gone. The cap is 300
        // frames (5 s), so the loop ends even if the bar never finishes.
        for (int i = 0; i < 300 && Go("BarBG") != null; i++)
        {
            spatula.SendMessage("OnCollisionStay2D", StandIn.Collision(Go("OvenGO")));
            Frames(1);
        }
        Run(2f);
        Assert.True(Find<CookOvenController>().circle.activeSelf);
        // panziClick is only expected to work once the oven's circle shows, which the assertion
        // above checks.
        spatula.GetComponent<GuochanMoveController>().panziClick();
        Run(0.5f);
        Assert.Equal("TownCook4", Current);
        Run(1f);
        // One press on the plate, then 9 s (540 frames) for the customer to eat before the honour.
        Find<EatFoodController>().OnPointerDown(Ptr());
        Run(9f);
        AssertHonour("velvaviadachu");
    }

    [Fact]
    public void CakeJobBuildsTheCakeInFiveStagesAndEndsInTheHonour()
    {
        // The cake prefab carries both the move and scale controllers, with a cakeImg child.
        GameObject cake = StandIn.Prefab("CakeGO");
        cake.AddComponent<CakeMoveController>();
        cake.AddComponent<GoodsScaleController>();
        Obj("cakeImg", cake, typeof(Image));
        StandIn.Scenes["TownCake"] = () =>
        {
            Cam();
            GameObject canvas = Obj("CakeCanvas");
            foreach (string name in new[] { "PutGO", "EnableTouchGO", "GOPos3", "GOPos4", "CakeGOPos", "CakeGO5" }) Obj(name, canvas, typeof(AudioSource));
            CakeManager m = Add<CakeManager>("BGGO", canvas);
            m.cakeSV.AddComponent<SVMoveController>();
            m.cakeBoard.AddComponent<SVMoveController>();
            Finger(m.finger);
            // Shadow groups CakeGO3 (8 shadows) and CakeGO4 (4 shadows) start hidden and are
            // listed in shaderList1. For each shadow CakeGOt_i a board child caket_i is made.
            foreach (int type in new[] { 3, 4 })
            {
                GameObject shadows = Obj("CakeGO" + type, canvas);
                shadows.SetActive(false);
                m.shaderList1.Add(shadows);
                for (int i = 1; i <= (type == 3 ? 8 : 4); i++)
                {
                    Obj("CakeGO" + type + "_" + i, shadows, typeof(Image)).SetActive(false);
                    Obj("cake" + type + "_" + i, m.cakeBoard);
                }
            }
            CakeShelfController shelf = Add<CakeShelfController>("CakeShelf", canvas);
            // Links the shelf to the manager's object; the honour hangs on the shelf's honorGO.
            shelf.bgGO = m.gameObject;
            Honor(shelf.honorGO);
        };

        OpenJob(3);
        Dress(3);
        Assert.Equal("TownCake", Current);
        // Looks up cakes under the object found by name. svContent and cakeBoard are children that
        // Fill named after fields.
        Func<string, CakeMoveController[]> cakes = where => Go(where).GetComponentsInChildren<CakeMoveController>();
        Run(1.5f);
        // Drags whatever cake is first in svContent onto CakeGOPos, twice, with 3 s between.
        foreach (string onto in new[] { "CakeGOPos", "CakeGOPos" })
        {
            DragOnto(cakes("svContent")[0].gameObject, Go(onto));
            Run(3f);
        }
        foreach (int type in new[] { 3, 4 })
        {
            CakeMoveController[] pieces = cakes("cakeBoard");
            Assert.Equal(type == 3 ? 8 : 4, pieces.Length);
            // Pieces are matched to shadows by their order under cakeBoard, so piece i goes onto
            // shadow i + 1. The count check comes first so that a wrong count fails clearly.
            for (int i = 0; i < pieces.Length; i++) DragOnto(pieces[i].gameObject, Go("CakeGO" + type + "_" + (i + 1)));
            Run(2f);
        }
        // The last cake goes onto CakeGO5, which then leads to the honour.
        DragOnto(cakes("svContent")[0].gameObject, Go("CakeGO5"));
        Run(3f);
        AssertHonour("dangaoshi");
    }

    [Fact]
    public void FireJobDrivesOutPutsOutThreeHousesAndEndsInTheHonour()
    {
        // TownFireBegin needs no camera or canvas, only the engine and its three wheels. Run(11f),
        // 660 frames, waits out the drive into TownFireMan.
        StandIn.Scenes["TownFireBegin"] = () =>
        {
            GameObject engine = Obj("FireEngine", null, typeof(FireEngineController));
            foreach (string wheel in new[] { "FrontWheel", "MidWheel", "BehindWheel" }) Obj(wheel, engine);
        };
        // PeopleGO1 to PeopleGO3 are prefabs with a filled FirePeopleController and an
        // AudioSource.
        for (int i = 1; i <= 3; i++)
        {
            GameObject people = StandIn.Prefab("PeopleGO" + i);
            people.AddComponent<AudioSource>();
            Fill(people.AddComponent<FirePeopleController>());
        }
        StandIn.Scenes["TownFireMan"] = () =>
        {
            Cam();
            GameObject canvas = Obj("FireCanvas");
            Obj("SafeGO", canvas, typeof(AudioSource));
            FireController fire = Add<FireController>("BGGO", canvas);
            for (int i = 1; i <= 5; i++) Obj("FirePeopleGO" + i, fire.gameObject);
            fire.water.AddComponent<AudioSource>();
            fire.water.AddComponent<OutFireController>();
            Obj("OnfireGO", fire.water, typeof(AudioSource));
            Finger(fire.finger);
            Honor(fire.honorGO);
            Add<FireManController>("FireMan", canvas);
        };

        OpenJob(4);
        Dress(4);
        Assert.Equal("TownFireBegin", Current);
        Run(11f);
        Assert.Equal("TownFireMan", Current);
        Run(1.5f);
        Find<FireManController>().OnPointerClick(Ptr());
        Run(2.5f);
        GameObject water = Find<OutFireController>().gameObject;
        // A house is the parent of a FirePeopleController. Three are expected, though BGGO has
        // five FirePeopleGO children.
        var houses = Go("BGGO").GetComponentsInChildren<FirePeopleController>().Select(p => p.transform.parent).ToList();
        Assert.Equal(3, houses.Count);
        foreach (Transform house in houses)
        {
            for (int n = 0; n < 2; n++)
            {
                Run(0.2f);
                // Each house is doused twice. The flame is looked up again each time as the first
                // child whose name starts with Fire.
                GameObject flame = house.Cast<Transform>().First(t => t.name.StartsWith("Fire")).gameObject;
                water.SendMessage("OnCollisionEnter2D", StandIn.Collision(flame));
                // Contact is kept until the flame is destroyed, which makes Unity's == null hold,
                // or until 130 frames have passed.
                for (int f = 0; f < 130 && flame != null; f++)
                {
                    water.SendMessage("OnCollisionStay2D", StandIn.Collision(flame));
                    Frames(1);
                }
            }
        }
        Run(3f);
        // The Home button on the fire honour is expected to return to TownMenu.
        Click(AssertHonour("xiaofangyingxiong").home);
        Run(0.5f);
        Assert.Equal("TownMenu", Current);
    }

    [Fact]
    public void PoliceJobCatchesThreeThievesAndEndsInTheHonour()
    {
        StandIn.Scenes["TownPolice"] = () =>
        {
            Cam();
            GameObject canvas = Obj("PoliceCanvas");
            BGController bg = Add<BGController>("BG", canvas);
            GameObject thief = Obj("thiefGO", bg.gameObject);
            Fill(thief.AddComponent<AnimtionController>());
            Obj("fight", thief);
            Obj("policeWalk", thief);
            Obj("policeGO", bg.gameObject, typeof(AudioSource));
            // The car is moved to the scene root before the canvas is scaled to 0.01, so its world
            // x, asserted below, is not scaled.
            bg.car.transform.SetParent(null);
            bg.car.AddComponent<AudioSource>();
            foreach (string part in new[] { "frontwheel", "rearwheel", "light" }) Obj(part, bg.car);
            Obj("lightfx", bg.car.transform.Find("light").gameObject);
            // tagGO1 to tagGO3 stand for the three thieves; catching the n-th thief is expected to
            // remove tagGOn.
            for (int i = 1; i <= 3; i++) Obj("tagGO" + i, bg.thiefTag);
            Honor(bg.honerGO);
            canvas.transform.localScale = Vector3.one * 0.01f;
        };

        OpenJob(5);
        Dress(5);
        Assert.Equal("TownPolice", Current);
        BGController police = Find<BGController>();
        Run(0.5f);
        // The player drives along the street towards the thief and then catches him.
        police.BtnRightDown();
        Run(1f);
        police.BtnRightUp();
        Assert.True(police.car.transform.position.x > 0.4f);
        for (int n = 1; n <= 3; n++)
        {
            // Until allows up to 60 s (3600 frames) for the tag to go; the assertion after it
            // fails if it stays.
            police.CatchThief();
            Until(() => police.thiefTag.transform.Find("tagGO" + n) == null, 60f);
            Assert.Null(police.thiefTag.transform.Find("tagGO" + n));
        }
        // Restart on the police honour is expected to go back to TownFitting, not the menu.
        Click(AssertHonour("youxiujingcha").restart);
        Run(0.5f);
        Assert.Equal("TownFitting", Current);
    }

    /// <summary>Holds item on target for that many seconds of contact, as the physics would report it.</summary>
    void Hold(GameObject item, GameObject target, float seconds)
    {
        // One enter and then a stay message every frame. For example, 2.2 s gives 132 stays, each
        // followed by one frame.
        item.SendMessage("OnCollisionEnter2D", StandIn.Collision(target));
        for (int f = 0; f < seconds * 60; f++)
        {
            item.SendMessage("OnCollisionStay2D", StandIn.Collision(target));
            Frames(1);
        }
    }

    [Fact]
    public void TeethJobRinsesBrushesFillsTheMedicinesAndOpensTheLastScene()
    {
        StandIn.Scenes["TownTeethDoctor1"] = () =>
        {
            Cam();
            GameObject canvas = Obj("TeethCanvas");
            Obj("UpPos", canvas);
            Obj("DownPos", canvas);
            PropMoveController rinse = Add<PropMoveController>("RinseGO", canvas);
            rinse.transform.position = rinse.handGO.transform.position = new Vector3(6, 0, 0);
            Obj("WaterGO", rinse.gameObject);
            Obj("DieGO", rinse.gameObject, typeof(AudioSource));
            rinse.bgGO.AddComponent<AudioSource>();
            // These filled children are moved from under RinseGO to the canvas so they do not go
            // with it when RinseGO is destroyed, which the test later asserts.
            foreach (GameObject go in new[] { rinse.finger, rinse.handGO, rinse.upGO, rinse.downGO, rinse.bgGO }) go.transform.SetParent(canvas.transform);
            Finger(rinse.finger);
            for (int i = 0; i < 6; i++) Fill(Obj("GermGO", canvas, typeof(BoxCollider2D)).AddComponent<GreenFlyController>());
            BrushMoveController brush = Obj("BrushGO", canvas).AddComponent<BrushMoveController>();
            brush.bgGO = rinse.bgGO;
            brush.finger = rinse.finger;
            brush.handGO = Obj("BrushHandGO", canvas);
            brush.transform.position = brush.handGO.transform.position = new Vector3(6, 0, 0);
            // dirtCount 2 matches the two DirtGO children placed under upGO and downGO.
            brush.dirtCount = 2;
            rinse.brushGO = brush.gameObject;
            Obj("DirtGO", rinse.upGO);
            Obj("DirtGO", rinse.downGO);
            // Both start hidden. The brush step finds them with Go, which sees only active
            // objects, so they must have been shown by then.
            rinse.upGO.SetActive(false);
            rinse.downGO.SetActive(false);
        };
        GameObject yao = StandIn.Prefab("Yao");
        Obj("YaoImg", yao, typeof(Image), typeof(YaoMoveController));
        StandIn.Scenes["TownTeethDoctor2"] = () =>
        {
            Cam();
            GameObject canvas = Obj("YaoCanvas");
            Obj("BGImg", canvas, typeof(AudioSource));
            Obj("PickGO", canvas, typeof(AudioSource));
            Obj("ReleaseGO", canvas, typeof(AudioSource));
            YaoSVController sv = Add<YaoSVController>("YaoSV", canvas);
            for (int i = 1; i <= 6; i++) Obj("GrooveGO" + i, sv.boardGO, typeof(Image));
            Finger(sv.finger);
        };

        OpenJob(6);
        Dress(6);
        Assert.Equal("TownTeethDoctor1", Current);
        Run(5f);
        GameObject rinser = Go("RinseGO");
        rinser.SendMessage("OnPointerDown", Ptr());
        // The rinser stays pressed while it is held on each of the six germs for 132 frames.
        foreach (GreenFlyController germ in Go("TeethCanvas").GetComponentsInChildren<GreenFlyController>()) Hold(rinser, germ.gameObject, 2.2f);
        rinser.SendMessage("OnPointerUp", Ptr());
        Run(4f);
        Assert.Null(Go("RinseGO"));
        Assert.Empty(Go("TeethCanvas").GetComponentsInChildren<GreenFlyController>());
        Run(3f);
        GameObject brush = Go("BrushGO");
        // _brushFlag on the hint finger shows the brush stage has begun.
        Assert.True(Find<FingerMoveController>()._brushFlag);
        brush.SendMessage("OnPointerDown", Ptr());
        foreach (string spot in new[] { "upGO", "downGO" }) Hold(brush, Go(spot).transform.Find("DirtGO").gameObject, 2.2f);
        brush.SendMessage("OnPointerUp", Ptr());
        Run(3f);
        Assert.Equal("TownTeethDoctor2", Current);
        Run(1f);
        // ToList copies the grooves first, so drags that change the hierarchy do not disturb the
        // loop. Each groove's piece is found under the content child with the same name.
        foreach (Transform groove in Go("boardGO").transform.Cast<Transform>().ToList())
        {
            GameObject piece = Go("content").transform.Find(groove.name).Find("YaoImg").gameObject;
            DragOnto(piece, groove.gameObject);
        }
        Run(1.5f);
        Assert.Equal("TownTeethDoctor4", Current);
    }

    void BuildLab()
    {
        Cam();
        GameObject canvas = Obj("LabCanvas");
        foreach (string name in new[] { "BagImg", "PickGO", "ReleaseGO", "ToolTrueGO", "ToolFalseGO" }) Obj(name, canvas, typeof(AudioSource));
        GameObject bag = Obj("BagBox", canvas);
        Obj("ToolBagImgOpen", bag);
        Obj("ToolBagImgClose", bag);
        Obj("MoveGO", canvas);
        WorkRoomController lab = Add<WorkRoomController>("BGImg", canvas);
        // Renamed so the scripts find it as BoshiGO.
        lab.boshiGO.name = "BoshiGO";
        Obj("Button", lab.boshiGO, typeof(AudioSource));
        Fill(lab.boshiGO.AddComponent<BoshiController>());
        Fill(lab.belehuGO.AddComponent<KaoGUVelvaviaController>());
        lab.belehuGO.transform.localPosition = new Vector3(600, 0, 0);
        // Four site buttons, each with a Circle child. The test numbers them through nextScene:
        // Ice 1, Ground 2, Desert 3, Sea 4.
        foreach (string site in new[] { "IceBtn", "GroundBtn", "DesertBtn", "SeaBtn" }) Obj("Circle", Obj(site, lab.mapGO));
        foreach (GameObject hidden in new[] { lab.mapGO, lab.circleGO1, lab.circleGO2 }) hidden.SetActive(false);
        Honor(lab.honorGO);
        lab.toolCanvas.name = "ToolCanvas";
        lab.toolCanvas.SetActive(false);
        ToolChoiceController tools = Add<ToolChoiceController>("ToolBGImg", lab.toolCanvas);
        tools.bgImg = lab.gameObject;
        tools.listImg.name = "ListImg";
        for (int i = 1; i <= 4; i++) Obj("GouGO", Obj("ListGO" + i, tools.listImg, typeof(Image)));
        // Ten tools in boxGO; the job test drags only those whose isTrueTool is set.
        for (int i = 1; i <= 10; i++) Obj("ToolGO" + i, tools.boxGO, typeof(Image), typeof(ToolMoveController), typeof(ToolActionController));
    }

    void BuildDigSite()
    {
        Cam();
        GameObject canvas = Obj("SiteCanvas");
        foreach (string name in new[] { "StoneCleanGO", "StoneCatchGO" }) Obj(name, canvas, typeof(AudioSource));
        GameObject barrel = Obj("BarrelGO", canvas);
        Obj("BarrelCloseGO", barrel);
        Obj("BarrelOpenGO", barrel);
        GameObject table = Obj("CleanTableGO", canvas);
        for (int i = 0; i < 3; i++) Obj("StoneGO", table, typeof(BoxCollider2D), typeof(StoneActionController));
        // The manager's handGO is the hand hint. TheHandHintWaitsForTheTweezers checks that it
        // starts hidden.
        Finger(Add<CleanBoneManager>("BGGO", canvas).handGO);
        GameObject tweezers = Obj("NieziGO", canvas, typeof(NieziMoveController));
        foreach (string name in new[] { "NieziOpenGO", "NieziCloseGO", "StonePosGO" }) Obj(name, tweezers);
    }

    void BuildSea()
    {
        Cam();
        GameObject canvas = Obj("SeaCanvas");
        GameObject sea = Obj("SeaGO", canvas);
        foreach (string name in new[] { "ShouhuiGO", "ShenchangGO", "CatchTrueGO", "CatchFalseGO" }) Obj(name, sea, typeof(AudioSource));
        GameObject line = Obj("LineGO", sea);
        line.transform.localScale = new Vector3(2f, 0.1f, 1f);
        Obj("GouziPos", line);
        GameObject hook = Obj("GouziGO", sea, typeof(BoxCollider2D), typeof(GouziController));
        foreach (string name in new[] { "GouziOpenGO", "GouziCloseGO", "CatchPosGO" }) Obj(name, hook);
        // The sea game and the boat share one circle object.
        SeaGame game = sea.AddComponent<SeaGame>();
        game.circleGO1 = Obj("CircleGO", canvas);
        game.circleGO1.SetActive(false);
        BoneBoatController boat = Add<BoneBoatController>("VelvaviaGO", canvas);
        boat.circleGO = game.circleGO1;
        // Five bones, each with a polygon collider for the hook to hit.
        for (int i = 0; i < 5; i++) Obj("BoneGO", canvas, typeof(PolygonCollider2D), typeof(SeaBoneController));
    }

    [Fact]
    public void DinosaurJobPacksTheToolsDigsAtTheFourSitesAndEndsInTheHonour()
    {
        StandIn.Scenes["TownDinosaur1"] = BuildLab;
        foreach (string site in new[] { "TownIce", "TownGround", "TownDesert" }) StandIn.Scenes[site] = BuildDigSite;
        StandIn.Scenes["TownSea"] = BuildSea;

        OpenJob(7);
        Dress(7);
        Assert.Equal("TownDinosaur1", Current);
        WorkRoomController lab = Find<WorkRoomController>();
        // Waits up to 20 s for the first circle before clicking it to open the tool choice.
        Until(() => lab.circleGO1.activeSelf, 20f);
        lab.onClickFunc();
        Run(0.5f);

        foreach (ToolMoveController tool in Go("boxGO").GetComponentsInChildren<ToolMoveController>().Where(t => t.isTrueTool).ToList())
        {
            DragOnto(tool.gameObject, Go("BagBox"));
            Run(2f);
        }
        Until(() => lab.circleGO2.activeSelf, 30f);
        lab.onJuanzhouClickFunc();
        // Sites are visited in array order. nextScene takes the 1-based position; for example,
        // TownDesert is 3.
        foreach (string site in new[] { "TownIce", "TownGround", "TownDesert", "TownSea" })
        {
            Assert.True(lab.mapGO.activeSelf);
            lab.nextScene(Array.IndexOf(new[] { "TownIce", "TownGround", "TownDesert", "TownSea" }, site) + 1);
            Run(5f);
            Assert.Equal(site, Current);
            if (site == "TownSea")
            {
                SeaGame sea = Find<SeaGame>();
                foreach (SeaBoneController bone in Go("SeaCanvas").GetComponentsInChildren<SeaBoneController>())
                {
                    // The hook is only sent out again once the game is back in STOP.
                    Until(() => sea.GameState == state.STOP, 5f);
                    sea.catchFuc();
                    Run(0.3f);
                    bone.gameObject.SendMessage("OnCollisionEnter2D", StandIn.Collision(Go("GouziGO")));
                    Run(1f);
                }
            }
            else
            {
                GameObject tweezers = Go("NieziGO");
                foreach (Transform stone in Go("CleanTableGO").transform.Cast<Transform>().ToList())
                {
                    tweezers.SendMessage("OnPointerDown", Ptr());
                    tweezers.SendMessage("OnCollisionEnter2D", StandIn.Collision(stone.gameObject));
                    tweezers.SendMessage("OnCollisionEnter2D", StandIn.Collision(Go("BarrelGO")));
                    tweezers.SendMessage("OnPointerUp", Ptr());
                    Run(1f);
                }
            }
            // Each site leads back to TownDinosaur1, which is loaded again, so lab is looked up
            // anew. It then waits for the map or, after the fourth site, the honour.
            Until(() => Current == "TownDinosaur1", 10f);
            lab = Find<WorkRoomController>();
            Until(() => lab.mapGO.activeSelf || lab.honorGO.activeSelf, 15f);
        }
        // BonePuzzleCount is a static, restored by TestKit before each test, so it counts exactly
        // the four sites played here.
        Assert.Equal(4, BonePuzzleManager.BonePuzzleCount);
        AssertHonour("kaguxuejia");
    }

    // ---- the space job ----

    static readonly string[] SpaceTasks = { "SpacePlantScene", "SpacePirateScene", "SpaceMineralScene" };

    void BuildSpace()
    {
        StandIn.Scenes["TownSpaceControl"] = () =>
        {
            Cam();
            // The 3 gives taskList three entries, each of which gets TV and people children and
            // starts hidden.
            SpaceControlManager control = Add<SpaceControlManager>("ControlGO", Obj("ControlCanvas"), 3);
            control.velvaviaGO.AddComponent<SkeletonGraphic>();
            control.circleGO.SetActive(false);
            foreach (GameObject task in control.taskList)
            {
                task.AddComponent<SpaceControlTVController>();
                Obj("TVBG", task, typeof(SpaceControlTVController));
                Obj("PeopleGO", Obj("PeopleBG", task), typeof(SkeletonGraphic));
                task.SetActive(false);
            }
        };
        StandIn.Scenes["TownSpaceCloth"] = () =>
        {
            Cam();
            GameObject ui = Obj("UICanvas");
            Obj("PickGO", ui, typeof(AudioSource));
            Obj("ReleaseGO", ui, typeof(AudioSource));
            Obj("Finger", ui);
            // Four clothing items, each in its own slot with YijiaGO2 beside it and YijiaGO1 under
            // the item.
            foreach (string item in new[] { "ClothGO1", "HatGO1", "GloveGO1", "ShoesGO1" })
            {
                GameObject slot = Obj(item + "Slot", ui);
                Obj("YijiaGO2", slot);
                Obj("YijiaGO1", Obj(item, slot, typeof(SpaceClothMoveController)));
            }
            GameObject canvas = Obj("VelvaviaCanvas");
            GameObject velvavia = Obj("VelvaviaGO", canvas, typeof(AudioSource), typeof(SpaceVelvaviaManager));
            Fill(velvavia.AddComponent<SpaceClothManager>());
            canvas.transform.localScale = Vector3.one * 0.01f;
        };
        StandIn.Scenes["TownSpaceRocketPuzzle"] = () =>
        {
            Cam();
            GameObject rocketCanvas = Obj("RocketCanvas");
            GameObject rocketAll = Obj("RocketAllGO", rocketCanvas);
            Obj("RocketFireGO", rocketAll);
            rocketCanvas.AddComponent<SpaceRocketManager>().rocketGO = rocketAll;
            rocketCanvas.transform.localScale = Vector3.one * 0.01f;
            SpaceRocketPuzzleManager puzzle = Add<SpaceRocketPuzzleManager>("PuzzleGO", Obj("PuzzleCanvas"));
            puzzle.rocketAllGO = rocketAll;
            puzzle.rocketSV.AddComponent<SVMoveController>();
            puzzle.numGO.AddComponent<Image>();
            puzzle.rocketGO.AddComponent<SpaceRokectDrawController>();
            Obj("RocketPart", puzzle.rocketGO, typeof(RawImage), typeof(SpaceRocketColorController));
            // These parts of the puzzle start hidden; PlaySpaceTask waits for circleGO and checks
            // okBtn.
            foreach (GameObject hidden in new[] { puzzle.rocketGO, puzzle.okBtn, puzzle.numGO, puzzle.circleGO, puzzle.colorSV }) hidden.SetActive(false);
        };
        StandIn.Scenes["TownSpaceRocketMeteor"] = () =>
        {
            Cam();
            Go("Camera").AddComponent<ShakeCamera>();
            GameObject canvas = Obj("FlyCanvas");
            Obj("BoomGO", canvas, typeof(AudioSource));
            SpaceRocketFlyController fly = Add<SpaceRocketFlyController>("FlyGO", canvas);
            fly.rocketGO.name = "RocketGO";
            fly.progressGO.AddComponent<Image>().fillAmount = 0;
            fly.meteorGO.AddComponent<Image>();
            SpaceRocketFlyMeteor meteor = fly.meteorGO.AddComponent<SpaceRocketFlyMeteor>();
            // Reads the camera made by Cam just above.
            meteor.mainCamera = Camera.main;
            meteor.redEffect = Obj("RedGO", canvas, typeof(Image), typeof(PlayerDamageAnim));
        };
        // Six plant prefabs, each with StartGO, a hidden EndGO holding FruitGO, and BlingStar.
        foreach (string plant in new[] { "CMGO", "DJGO", "NGGO", "PGGO", "QZGO", "XHSGO" })
        {
            GameObject prefab = StandIn.Prefab(plant);
            Obj("StartGO", prefab, typeof(Image));
            Obj("FruitGO", Obj("EndGO", prefab));
            Obj("BlingStar", prefab);
            prefab.transform.Find("EndGO").gameObject.SetActive(false);
        }
        StandIn.Scenes["SpacePlantScene"] = () =>
        {
            Cam();
            GameObject canvas = Obj("PlantCanvas");
            foreach (string name in new[] { "SashuiGO", "PickGO" }) Obj(name, canvas, typeof(AudioSource));
            Fill(Obj("KettleGO", canvas).AddComponent<SpaceToolController>());
            GameObject box = Obj("BoxGO", canvas);
            Obj("BoxCloseGO", box);
            Obj("BoxOpenGO", box);
            SpacePlantManager plants = Add<SpacePlantManager>("BGGO", canvas);
            foreach (GameObject pot in new[] { plants.plantGO1, plants.plantGO2, plants.plantGO3 }) pot.AddComponent<SpacePlantController>();
        };
        StandIn.Scenes["SpacePirateScene"] = () =>
        {
            Cam();
            GameObject canvas = Obj("PirateCanvas");
            foreach (string name in new[] { "ClickGO", "TrueGO", "FalseGO" }) Obj(name, canvas, typeof(AudioSource));
            Fill(Obj("ChuiziGO", canvas).AddComponent<SpaceToolController>());
            // The 6 gives mouseList six entries, one for each CatchGO1 to CatchGO6.
            SpacePirateManager pirates = Add<SpacePirateManager>("BGGO3", canvas, 6);
            foreach (GameObject figure in new[] { pirates.mouseGO, pirates.peopleGO })
            {
                SpacePirateController c = figure.AddComponent<SpacePirateController>();
                Fill(c);
                c.upPos = 200;
                figure.SetActive(false);
            }
            // clickIdx is 1-based: hammer i hits mouseList[i - 1] in PlaySpaceTask.
            for (int i = 1; i <= 6; i++) Obj("CatchGO" + i, canvas).AddComponent<SpacePirateCatchController>().clickIdx = i;
            canvas.transform.localScale = Vector3.one * 0.01f;
        };
        StandIn.Scenes["SpaceMineralScene"] = () =>
        {
            Cam();
            GameObject canvas = Obj("MineralCanvas");
            foreach (string name in new[] { "ClickGO", "TrueGO", "FalseGO" }) Obj(name, canvas, typeof(AudioSource));
            Obj("StarGO", canvas, typeof(ParticleSystem));
            Fill(Obj("ChanziGO", canvas).AddComponent<SpaceToolController>());
            GameObject bag = Obj("BagGO", canvas);
            Obj("BagCloseGO", bag);
            Obj("BagOpenGO", bag);
            for (int i = 1; i <= 8; i++)
            {
                GameObject spot = Obj("KSGO" + i, canvas, typeof(SpaceMineralDigController));
                Obj("UpGO", spot, typeof(Image));
                Obj("DownGO", spot).SetActive(false);
                Obj("KSGO", spot, typeof(Image), typeof(SpaceMineralFoundAction)).SetActive(false);
            }
            Add<SpaceMineralManager>("BGGO", canvas);
        };
        StandIn.Scenes["TownSpaceFlag"] = () =>
        {
            Cam();
            GameObject canvas = Obj("FlagCanvas");
            foreach (string name in new[] { "BGGO", "PickGO", "ReleaseGO" }) Obj(name, canvas, typeof(AudioSource));
            Obj("FlagGO", canvas);
            Obj("Flag", canvas, typeof(SpaceFlagMoveController));
            SpaceFlagSVManager flag = Add<SpaceFlagSVManager>("FlagSV", canvas);
            Honor(flag.honorGO);
        };
    }

    /// <summary>Plays one space task from the control room to the flag planted on the rocket's
    /// return; gives the task scene played.</summary>
    string PlaySpaceTask()
    {
        SpaceControlManager control = Find<SpaceControlManager>();
        Until(() => control.circleGO.activeSelf, 10f);
        control.openTaskBtn();
        Until(() => Current == "TownSpaceCloth", 10f);
        Run(1.5f);
        foreach (string item in new[] { "ClothGO1", "HatGO1", "GloveGO1", "ShoesGO1" })
        {
            DragOnto(Go(item), Go("VelvaviaGO"));
            Run(0.2f);
        }
        Until(() => Current == "TownSpaceRocketPuzzle", 5f);
        SpaceRocketPuzzleManager puzzle = Find<SpaceRocketPuzzleManager>();
        // puzzleCountFUnc is called four times before the circle is expected to show.
        for (int i = 0; i < 4; i++) puzzle.puzzleCountFUnc();
        Until(() => puzzle.circleGO.activeSelf, 5f);
        // The paint tap is placed at RocketPart's position, and okBtn must show after it.
        PointerEventData paint = new PointerEventData { position = Go("RocketPart").transform.position };
        puzzle.rocketGO.GetComponent<SpaceRokectDrawController>().OnPointerDown(paint);
        Assert.True(puzzle.okBtn.activeSelf);
        puzzle.configDraw();
        Until(() => Current == "TownSpaceRocketMeteor", 20f);
        SpaceRocketFlyController fly = Find<SpaceRocketFlyController>();
        Run(1.5f);
        fly.BtnLeftDown();
        Run(0.5f);
        fly.BtnLeftUp();
        Run(2.5f);
        // The meteor with isShoot set is made to hit the rocket. RedGO's alpha is expected between
        // 0.5 and 1 a tenth of a second later.
        Go("FlyCanvas").GetComponentsInChildren<SpaceRocketFlyMeteor>().First(m => m.isShoot).OnCollisionEnter2D(StandIn.Collision(fly.rocketGO));
        Run(0.1f);
        Assert.InRange(Go("RedGO").GetComponent<Image>().color.a, 0.5f, 1f);
        // The flight ends in one of the three task scenes, and that scene is what the method
        // returns.
        Until(() => SpaceTasks.Contains(Current), 30f);
        string task = Current;
        Run(1.5f);
        if (task == "SpacePlantScene")
        {
            SpacePlantController[] pots = Go("PlantCanvas").GetComponentsInChildren<SpacePlantController>();
            // Five rounds of tapping every pot, 0.2 s apart.
            for (int tap = 0; tap < 5; tap++)
            {
                foreach (SpacePlantController pot in pots)
                {
                    pot.OnPointerDown(Ptr());
                    pot.OnPointerUp(Ptr());
                }
                Run(0.2f);
            }
        }
        else if (task == "SpacePirateScene")
        {
            SpacePirateManager pirates = Find<SpacePirateManager>();
            SpacePirateCatchController[] hammers = Go("PirateCanvas").GetComponentsInChildren<SpacePirateCatchController>();
            // Up to 3600 frames (60 s), stopping once mouseCount reaches 6.
            for (int f = 0; f < 60 * 60 && pirates.mouseCount < 6; f++)
            {
                foreach (SpacePirateCatchController hammer in hammers)
                {
                    Transform pirate = pirates.mouseList[hammer.clickIdx - 1].transform.Find("MouseGO");
                    // A hammer only strikes when its pirate is up, above y 120, and still in the
                    // Normal state.
                    if (pirate != null && pirate.localPosition.y > 120 && pirate.GetComponent<SpacePirateController>().mstate == MouseStates.Normal)
                        hammer.OnPointerDown(Ptr());
                }
                Frames(1);
            }
        }
        else
        {
            foreach (SpaceMineralDigController spot in Go("MineralCanvas").GetComponentsInChildren<SpaceMineralDigController>())
            {
                // Eight spots, each tapped six times.
                for (int tap = 0; tap < 6; tap++)
                {
                    spot.OnPointerDown(Ptr());
                    spot.OnPointerUp(Ptr());
                }
            }
        }
        Until(() => Current == "TownSpaceFlag", 10f);
        Run(1.5f);
        DragOnto(Go("Flag"), Go("FlagGO"));
        // Ends when the game returns to the control room for another task, or when honorGO is
        // found after the last task.
        Until(() => Current == "TownSpaceControl" || Go("honorGO") != null, 10f);
        return task;
    }

    [Theory]
    [InlineData("SpacePlantScene")]
    [InlineData("SpacePirateScene")]
    [InlineData("SpaceMineralScene")]
    public void SpaceJobFlysOutForTwoTasksAndEndsInTheHonour(string firstTask)
    {
        BuildSpace();
        Enter(8);
        // The control room picks the task; the player goes home and back until it is the one wanted.
        for (int i = 0; i < 20; i++)
        {
            Click(Find<TownSceneManager>().sceneBtns[7]);
            Run(4f);
            Assert.Equal("TownSpaceControl", Current);
            if (SpaceTasks[SpaceControlManager.taskID - 1] == firstTask) break;
            Find<SpaceControlManager>().homeFunc();
            Run(0.5f);
        }
        Assert.Equal(firstTask, PlaySpaceTask());
        Assert.Equal("TownSpaceControl", Current);
        // The second task must differ from the first.
        Assert.NotEqual(firstTask, PlaySpaceTask());
        // After the second task the clothing and rocket scenes' objects must be gone.
        Assert.Null(Go("VelvaviaGO"));
        Assert.Null(Go("RocketCanvas"));
        Click(AssertHonour("yuhangyuan").restart);
        Run(0.5f);
        Assert.Equal("TownSpaceControl", Current);
        // Restart is expected to reset the static taskCount to 0.
        Assert.Equal(0, SpaceControlManager.taskCount);
    }

    // ---- rules the jobs rest on ----

    /// <summary>Opens a scene of the town as the game's scripts do, without the way there.</summary>
    void Open(string scene, Action state = null)
    {
        // The state action runs after the town is entered and before the scene opens, so static
        // flags it sets are in place when the scene's scripts start.
        Enter(8);
        state?.Invoke();
        UnitySingleton<LoadSceneManager>.Instance.OpenScene(scene, null);
        Run(0.2f);
    }

    [Fact]
    public void AGoodOfAnotherShelfGoesBackToTheBeltAndIsNotCounted()
    {
        BuildMarket1();
        Open("TownMarket1");
        Run(1.5f);
        // Takes the first good whose tag differs from the current shelf number.
        GoodsMoveController good = Go("GoodsSV").GetComponentsInChildren<GoodsMoveController>().First(g => g.tag != GoodsShelfManager.shelfNum);
        Transform belt = good.transform.parent;
        DragOnto(good.gameObject, Go("SlotGO"));
        Run(0.5f);
        Assert.Equal(belt, good.transform.parent);
        // Unity's == makes this check that the good was not destroyed.
        Assert.True(good != null);
        Assert.Equal(0, GoodsShelfManager.trueCount);
    }

    [Fact]
    public void TheHandHintWaitsForTheTweezersAndAStoneLetGoOffTheBarrelGoesBack()
    {
        StandIn.Scenes["TownIce"] = BuildDigSite;
        Open("TownIce");
        CleanBoneManager site = Find<CleanBoneManager>();
        // The hand hint starts hidden and is expected to appear within 1.5 s.
        Assert.False(site.handGO.activeSelf);
        Run(1.5f);
        Assert.True(site.handGO.activeSelf);
        GameObject tweezers = Go("NieziGO"), stone = Go("StoneGO");
        tweezers.SendMessage("OnPointerDown", Ptr());
        tweezers.SendMessage("OnCollisionEnter2D", StandIn.Collision(stone));
        tweezers.SendMessage("OnPointerUp", Ptr());
        Run(1f);
        Assert.False(site.handGO.activeSelf);
        // The stone, let go without touching the barrel, is back on CleanTableGO and is not
        // counted.
        Assert.Equal("CleanTableGO", stone.transform.parent.name);
        Assert.Equal(0, site.stoneCount);
        Assert.Equal("TownIce", Current);
    }

    [Fact]
    public void AnEmptyHookReelsBackAndAFakeBoneIsNotCounted()
    {
        StandIn.Scenes["TownSea"] = () =>
        {
            BuildSea();
            // A fake bone, ObstacleGO2 under FakeGO, is added to the usual sea scene.
            Fill(Obj("ObstacleGO2", Obj("FakeGO", Go("SeaCanvas")), typeof(BoxCollider2D)).AddComponent<SeaObstacleController>());
        };
        Open("TownSea");
        Run(1.5f);
        SeaGame sea = Find<SeaGame>();
        GouziController hook = Find<GouziController>();
        sea.catchFuc();
        Run(0.2f);
        // The first catch, which hits nothing, is expected to put the game in SHENCHANG and later
        // return it to STOP.
        Assert.Equal(state.SHENCHANG, sea.GameState);
        Until(() => sea.GameState == state.STOP, 20f);
        Assert.Equal(state.STOP, sea.GameState);
        sea.catchFuc();
        Run(0.2f);
        // The fake bone reports touching the hook. isCatch is set at once, then cleared once the
        // hook is back, with nothing counted.
        Go("ObstacleGO2").SendMessage("OnCollisionEnter2D", StandIn.Collision(hook.gameObject));
        Assert.True(hook.isCatch);
        Until(() => sea.GameState == state.STOP, 20f);
        Run(0.1f);
        Assert.False(hook.isCatch);
        Assert.Equal(0, sea.boneCount);
        Assert.Equal(0, Find<BoneBoatController>().audioStep);
        Assert.Equal("TownSea", Current);
    }

    [Fact]
    public void TheMapDoesNotOpenASiteAlreadyDug()
    {
        StandIn.Scenes["TownDinosaur1"] = BuildLab;
        // isBack and iceFlag are set before the lab opens, so the ice site counts as already dug.
        Open("TownDinosaur1", () => WorkRoomController.isBack = WorkRoomController.iceFlag = true);
        WorkRoomController lab = Find<WorkRoomController>();
        Until(() => lab.mapGO.activeSelf, 15f);
        // The ice button's Circle must stay hidden, and nextScene(1) must leave the scene
        // unchanged while nextScene(2) opens TownGround.
        Assert.False(lab.mapGO.transform.Find("IceBtn/Circle").gameObject.activeSelf);
        lab.nextScene(1);
        Run(4f);
        Assert.Equal("TownDinosaur1", Current);
        lab.nextScene(2);
        Run(4f);
        Assert.Equal("TownGround", Current);
    }
}
