using System;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The town of jobs (issue 11): the menu, the fitting room and the eight jobs, entered from
/// TownSceneManager's buttons. The scenes are built with only what the scripts look up.</summary>
public class TownTests : TestKit
{
    public TownTests()
    {
        StandIn.Scenes["TownMenu"] = () => { Cam(); Add<TownSceneManager>("Menu", Obj("Content"), 12); };
        StandIn.Scenes["TownLoading"] = () => Add<TownLoadingScene>("Loading");
        StandIn.Scenes["TownFitting"] = BuildFitting;
        GameObject cloth = StandIn.Prefab("ClothGO");
        Obj("cloth", Obj("Cloth", cloth, typeof(Image), typeof(ClothMoveController)), typeof(SpriteRenderer));
    }

    // ---- helpers ----

    static GameObject Obj(string name, GameObject parent = null, params Type[] types)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    T Add<T>(string name, GameObject parent = null, int items = 0) where T : Component
    {
        T c = Obj(name, parent, typeof(AudioSource)).AddComponent<T>();
        Fill(c, items);
        return c;
    }

    static void Cam()
    {
        Obj("Camera", null, typeof(Camera)).tag = "MainCamera";
    }

    /// <summary>A hint finger as FingerMoveController needs it.</summary>
    FingerMoveController Finger(GameObject go)
    {
        go.AddComponent<SpriteRenderer>();
        FingerMoveController f = go.AddComponent<FingerMoveController>();
        Fill(f);
        return f;
    }

    static T Find<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));

    static GameObject Go(string name) => GameObject.Find(name);

    static string Current => StandIn.LoadedScenes.Last();

    static Collision2D Coll(GameObject other)
    {
        Collision2D c = new Collision2D();
        typeof(Collision2D).GetField("other", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, other);
        return c;
    }

    static PointerEventData Ptr() => new PointerEventData();

    /// <summary>The player drags item onto target and lets go there.</summary>
    static void DragOnto(GameObject item, GameObject target)
    {
        item.SendMessage("OnPointerDown", Ptr());
        item.SendMessage("OnDrag", Ptr());
        item.SendMessage("OnCollisionEnter2D", Coll(target));
        item.SendMessage("OnPointerUp", Ptr());
    }

    /// <summary>From the town menu's job button through the loading scene into the fitting room.</summary>
    void OpenJob(int sec)
    {
        Enter(8);
        Click(Find<TownSceneManager>().sceneBtns[sec - 1]);
        Run(4f);
    }

    /// <summary>Dresses in the job's clothes and cap; the job's first scene then opens.</summary>
    void Dress(int sec)
    {
        Run(1.2f);
        DragOnto(Go("ClothGO" + sec), Go("VelvaviaGO"));
        Run(1.2f);
        DragOnto(Go("CapGO" + sec), Go("VelvaviaGO"));
        Run(1.5f);
    }

    /// <summary>Makes go the hidden honour screen HonorManager needs.</summary>
    GameObject Honor(GameObject go)
    {
        go.SetActive(false);
        Obj("Honor", go, typeof(SkeletonRenderer)).SetActive(false);
        Fill(go.AddComponent<HonorManager>());
        return go;
    }

    /// <summary>The honour shows the job's skin and, a second later, its Home and Restart buttons.</summary>
    HonorManager AssertHonour(string skin)
    {
        Run(2.5f);
        HonorManager honor = Find<HonorManager>();
        Assert.Equal(skin, honor.transform.Find("Honor").GetComponent<SkeletonRenderer>().Skeleton.SkinName);
        Assert.True(honor.home.gameObject.activeSelf && honor.restart.gameObject.activeSelf);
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
        GameObject velvavia = Obj("VelvaviaGO", Obj("VelvaviaParent", canvas), typeof(AudioSource), typeof(SkeletonAnimation), typeof(SkinManager));
        VelvaviaController vc = velvavia.AddComponent<VelvaviaController>();
        Fill(vc);
        vc.clothSV.AddComponent<SVMoveController>();
        vc.CapSV.AddComponent<SVMoveController>();
        Finger(vc.finger);
    }

    // ---- menu and fitting room ----

    [Fact]
    public void TheFittingRoomRefusesTheWrongOutfitAndTheRightOneOpensTheJob()
    {
        OpenJob(3);
        Assert.Equal(new[] { "TownMenu", "TownLoading", "TownFitting" }, StandIn.LoadedScenes.Skip(StandIn.LoadedScenes.Count - 3));
        Run(1.2f);
        VelvaviaController velvavia = Find<VelvaviaController>();
        Assert.True(velvavia.clothSV.activeSelf);
        string wrong = Enumerable.Range(1, 7).Select(i => "ClothGO" + i).First(n => n != "ClothGO3" && Go(n) != null);
        DragOnto(Go(wrong), velvavia.gameObject);
        Run(3f);
        Assert.Equal(1, velvavia.changeFlag);
        Assert.Equal("TownFitting", Current);
        Dress(3);
        Assert.Equal("TownCake", Current);
    }

    [Fact]
    public void HomeFromTheTownMenuReturnsToThePhoneApp()
    {
        Enter(8);
        Click(Find<TownSceneManager>().homeBtn);
        Run(1f);
        Assert.Single(Sent("get_unity_quit"));
    }

    // ---- the jobs ----

    [Fact]
    public void MarketJobFillsTwoShelvesChecksOutAndEndsInTheHonour()
    {
        StandIn.Scenes["TownMarket1"] = () =>
        {
            Cam();
            GameObject canvas = Obj("MarketCanvas");
            Obj("PutTrueGO", canvas, typeof(AudioSource));
            GameObject shelf = Obj("ShelfPosGO", canvas);
            for (int i = 0; i < 6; i++) Obj("SlotGO", shelf);
            Obj("GoodsPosGO", canvas);
            GoodsShelfManager m = Add<GoodsShelfManager>("BGGO", canvas);
            Fill(m.clerkGO.AddComponent<ClerkController>());
            m.clerkGO.transform.position = new Vector3(-1, 0, 0);
            Finger(m.finger);
        };
        Prefab<SupermarketSVController>("GoodsSV");
        GameObject image = Obj("Image", StandIn.Prefab("GoodsGO"), typeof(Image), typeof(GoodsMoveController), typeof(GoodsScaleController));
        Obj("firstImg", image, typeof(Image));
        Obj("finalImg", image, typeof(Image));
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

        OpenJob(1);
        Dress(1);
        for (int store = 1; store <= 2; store++)
        {
            Assert.Equal("TownMarket1", Current);
            Run(1.5f);
            var goods = Go("GoodsSV").GetComponentsInChildren<GoodsMoveController>().Where(g => g.tag == GoodsShelfManager.shelfNum).ToList();
            var slots = Go("ShelfPosGO").GetComponentsInChildren<Transform>().Where(t => t.name == "SlotGO").ToList();
            Assert.Equal(6, goods.Count);
            for (int i = 0; i < 6; i++) DragOnto(goods[i].gameObject, slots[i].gameObject);
            Run(2.5f);
        }
        Assert.Equal("TownMarket2", Current);
        Run(1.5f);
        foreach (GoodsCheckController g in Go("CheckCanvas").GetComponentsInChildren<GoodsCheckController>()) DragOnto(g.gameObject, Go("GoodsBoardGO"));
        Run(0.5f);
        Assert.Equal(3, CheckManager.checkCount);
        AssertHonour("zuijiadianyuan");
    }
}
