/*
 * Opens the mini-game panel that fits the current pinyin level when the scene starts, after
 * sending two statistics events. Start matches Pinyin_Const.levelName against four hard-coded
 * groups of level names, each tied to one panel prefab. Names outside those groups go to
 * InitGamePanel, which checks four more short lists. InitPanel loads the chosen prefab
 * asynchronously. Only when it arrives is the panel placed under panelParent and the loading image
 * hidden. If a name is in no group or list, no panel is created and the loading image is not
 * hidden here.
 */
using LitJson;
using UnityEngine;

public class KnowManager : MonoBehaviour
{
    public Transform panelParent;
    public GameObject knowWordPanel;

    /// <summary>
    /// Fallback lists used only by InitGamePanel for names that none of the groups in Start
    /// matched; each list leads to the panel of the same kind.
    /// </summary>
    private System.Collections.Generic.List<string> balloonList = new System.Collections.Generic.List<string>() { "zhi", "zi", "wu", "yin" };
    private System.Collections.Generic.List<string> giftList = new System.Collections.Generic.List<string>() { "chi", "ci", "yu", "yun" };
    private System.Collections.Generic.List<string> eggList = new System.Collections.Generic.List<string>() { "shi", "si", "ye", "yuan" };
    private System.Collections.Generic.List<string> hornList = new System.Collections.Generic.List<string>() { "ri", "yi", "yue", "ying" };

    void Start()
    {
        // Reports the start step with item_id before the panel is chosen; ShuShuFunc then sends a
        // second event with section, item and trial fields.
        NativeManager.StatisticFunc("Step1", AppConst.item_id.ToString());
        ShuShuFunc();
        if (Pinyin_Const.levelName == "a" || Pinyin_Const.levelName == "i" || Pinyin_Const.levelName == "b" || Pinyin_Const.levelName == "d" || Pinyin_Const.levelName == "n"
            || Pinyin_Const.levelName == "g" || Pinyin_Const.levelName == "j" || Pinyin_Const.levelName == "zh" || Pinyin_Const.levelName == "r" || Pinyin_Const.levelName == "s"
            || Pinyin_Const.levelName == "ei" || Pinyin_Const.levelName == "iu" || Pinyin_Const.levelName == "in" || Pinyin_Const.levelName == "ang" || Pinyin_Const.levelName == "ing"
            || Pinyin_Const.levelName == "un")
        {
            InitPanel("BalloonPanel");
        }
        else if (Pinyin_Const.levelName == "o" || Pinyin_Const.levelName == "u" || Pinyin_Const.levelName == "p" || Pinyin_Const.levelName == "l" || Pinyin_Const.levelName == "k"
            || Pinyin_Const.levelName == "q" || Pinyin_Const.levelName == "ch" || Pinyin_Const.levelName == "z" || Pinyin_Const.levelName == "y" || Pinyin_Const.levelName == "ui"
            || Pinyin_Const.levelName == "ie")
        {
            InitPanel("GiftPanel");
        }
        else if (Pinyin_Const.levelName == "e" || Pinyin_Const.levelName == "v" || Pinyin_Const.levelName == "m" || Pinyin_Const.levelName == "t" || Pinyin_Const.levelName == "h"
            || Pinyin_Const.levelName == "x" || Pinyin_Const.levelName == "sh" || Pinyin_Const.levelName == "c" || Pinyin_Const.levelName == "w" || Pinyin_Const.levelName == "ao"
            || Pinyin_Const.levelName == "ve" || Pinyin_Const.levelName == "vn" || Pinyin_Const.levelName == "ong")
        {
            InitPanel("ClickEggPanel");
        }
        else if (Pinyin_Const.levelName == "f" || Pinyin_Const.levelName == "ai" || Pinyin_Const.levelName == "ou" || Pinyin_Const.levelName == "er" || Pinyin_Const.levelName == "en"
            || Pinyin_Const.levelName == "eng" || Pinyin_Const.levelName == "an")
        {
            InitPanel("HornPanel");
        }
        else
        {
            InitGamePanel();
        }
    }

    void InitPanel(string panelName)
    {
        // The prefab arrives in a callback, so all placement happens there, possibly a frame or
        // more after Start.
        ResourceManager.Instance.LoadPrefab(panelName, panelName, (objs) =>
        {
            if (objs.Length == 0) return;
            var prefabObj = objs[0] as GameObject;
            if (prefabObj == null) return;
            // Unity's overloaded null check is true once this manager has been destroyed, which
            // stops a late callback from building a panel under a scene that is going away.
            if (this == null) return;
            var panelObj = Instantiate(prefabObj);
            // Resetting local position and scale after parenting makes the panel sit at the
            // parent's origin at unit scale, whatever the prefab stored.
            panelObj.transform.parent = panelParent;
            panelObj.transform.localPosition = Vector3.zero;
            panelObj.transform.localScale = Vector3.one;
            panelObj.name = panelName;

            // Runs only after a panel exists, so the loading image stays up until the panel can be
            // shown.
            ResLoadingManager.Instance.HideLoadingImg();
            ResLoadingManager.Instance.ShowLRImage(true, true);
        });
    }

    void InitGamePanel()
    {
        if (balloonList.Contains(Pinyin_Const.levelName))
        {
            InitPanel("BalloonPanel");
        }
        else if (giftList.Contains(Pinyin_Const.levelName))
        {
            InitPanel("GiftPanel");
        }
        else if (eggList.Contains(Pinyin_Const.levelName))
        {
            InitPanel("ClickEggPanel");
        }
        else if (hornList.Contains(Pinyin_Const.levelName))
        {
            InitPanel("HornPanel");
        }
    }

    public void ShowWordPanel()
    {
        knowWordPanel.SetActive(true);
    }

    void ShuShuFunc()
    {
        JsonData jsonData = new JsonData();
        jsonData["sec_id"] = AppConst.sec_id.ToString();
        jsonData["item_id"] = AppConst.item_id.ToString();
        jsonData["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s1", jsonData);
    }

}
