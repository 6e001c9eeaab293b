using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>English letters (YY) and sight words (SW), issue 10: the group menu, the letter
/// adventure, the practice games, the sight-word topics and the older menus.</summary>
public class YYTests : TestKit
{
    const string Success = "{\"type\":\"cb_get_one_lock_status\",\"data\":{\"status\":\"success\"}}";
    const string Trial = "{\"type\":\"cb_get_one_lock_status\",\"data\":{\"status\":\"trial\"}}";

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Child<T>(GameObject parent, string name, bool active = true) where T : Component
    {
        return Child(parent, name, active).AddComponent<T>();
    }

    static PointerEventData Pointer(float x = 0, float y = 0)
    {
        return new PointerEventData { position = new Vector2(x, y) };
    }

    static string Last => StandIn.LoadedScenes.Last();

    // ---------------------------------------------------------------- group menu

    YYGroupMenuManager GroupMenu()
    {
        YYGroupMenuManager menu = Prefab<YYGroupMenuManager>("YYGroupMenuManager", 14);
        foreach (Button b in menu.enterSceneBtns) Child(b.gameObject, "Lock");
        Scene("YYGroupMenuScene", menu);
        Enter(1);
        return GameObject.Find("YYGroupMenuManager").GetComponent<YYGroupMenuManager>();
    }

    [Fact]
    public void GroupMenuShowsTheLocksAndOpensASectionOnlyWhenBoughtOrInTrial()
    {
        YYGroupMenuManager menu = GroupMenu();
        Answer(Sent("get_all_lock_status").Last(), "{\"type\":\"cb_get_all_lock_status\",\"data\":{\"sec_list\":["
            + "{\"sec_id\":\"2\",\"status\":\"success\"},{\"sec_id\":\"8\",\"status\":\"fail\"}]}}");
        Assert.False(menu.enterSceneBtns[1].transform.Find("Lock").gameObject.activeSelf);
        Assert.True(menu.enterSceneBtns[7].transform.Find("Lock").gameObject.activeSelf);

        Click(menu.enterSceneBtns[7]);
        Run(1);   // the phone app answers "not bought"
        Assert.Equal("YYGroupMenuScene", Last);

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
        YYGroupMenuManager menu = GroupMenu();
        Click(menu.enterSceneBtns[1]);
        Answer(Sent("get_one_lock_status").Last(), Success);
        Run(1);
        Assert.Equal("YYScene2", Last);
        Assert.Equal("0", AppConst.trial);
        Assert.Contains(DownloadManager.serverUrl + "YY/yyscene2", ResourceServer.Requests);
    }

    [Fact]
    public void GroupMenuHomeReturnsToThePhoneApp()
    {
        Click(GroupMenu().homeBtn);
        Run(0.5f);
        Assert.Single(Sent("get_unity_quit"));
    }
}
