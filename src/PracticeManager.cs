/*
 * Chooses which practice panel and background sprite to show by matching Pinyin_Const.levelName
 * against fixed groups of letters, and sends entry statistics. The activated panel later calls
 * EndPanel, which logs the step-5 event and opens the balance panel. A levelName outside every
 * group leaves all panels inactive. Three of the groups also add UIScalerManager to the Canvas
 * before enabling their panel.
 */
using DG.Tweening;
using LitJson;
using UnityEngine;

/// <summary>
/// 练习管理器
/// </summary>
public class PracticeManager : MonoBehaviour
{
    /// <summary>
    /// Indexed 0 to 8 by the branches in Start, so it needs at least nine entries. bgSprites needs
    /// at least three.
    /// </summary>
    public GameObject[] panels;
    public Sprite[] bgSprites;
    public GameObject bgGO;

    private void Start()
    {
        #region JS
        // Reports entry into this step, keyed by the current item id.
        NativeManager.StatisticFunc("Step4", AppConst.item_id.ToString());
        #endregion
        ShuShuFunc("bplay_item_s4");
        // The first matching group decides both the background (bgSprites index 0, 1 or 2) and the
        // panel index. Only "a" and "i" use background 1.
        if (Pinyin_Const.levelName == "a" || Pinyin_Const.levelName == "i")
        {
            bgGO.GetComponent<SpriteRenderer>().sprite = bgSprites[1];
            panels[1].SetActive(true);
        }
        else if (Pinyin_Const.levelName == "o" || Pinyin_Const.levelName == "u" || Pinyin_Const.levelName == "ei" || Pinyin_Const.levelName == "iu" || Pinyin_Const.levelName == "in")
        {
            //初始化Panel
            bgGO.GetComponent<SpriteRenderer>().sprite = bgSprites[2];
            panels[2].SetActive(true);
        }
        else if (Pinyin_Const.levelName == "e" || Pinyin_Const.levelName == "v" || Pinyin_Const.levelName == "ing" || Pinyin_Const.levelName == "ou")
        {
            //初始化Panel
            GameObject.Find("Canvas").AddComponent<UIScalerManager>();
            bgGO.GetComponent<SpriteRenderer>().sprite = bgSprites[0];
            panels[0].SetActive(true);
        }
        else if (Pinyin_Const.levelName == "b" || Pinyin_Const.levelName == "k" || Pinyin_Const.levelName == "zh" || Pinyin_Const.levelName == "ai" || Pinyin_Const.levelName == "vn")
        {
            //初始化Panel
            bgGO.GetComponent<SpriteRenderer>().sprite = bgSprites[0];
            // Background 0 here with panel 4. The panel index does not follow the background
            // index.
            panels[4].SetActive(true);
        }
        else if (Pinyin_Const.levelName == "p" || Pinyin_Const.levelName == "h" || Pinyin_Const.levelName == "x" || Pinyin_Const.levelName == "ch" || Pinyin_Const.levelName == "z" || Pinyin_Const.levelName == "y" || Pinyin_Const.levelName == "er" || Pinyin_Const.levelName == "an" || Pinyin_Const.levelName == "ang")
        {
            //初始化Panel
            bgGO.GetComponent<SpriteRenderer>().sprite = bgSprites[2];
            panels[3].SetActive(true);
        }
        else if (Pinyin_Const.levelName == "f" || Pinyin_Const.levelName == "l" || Pinyin_Const.levelName == "w" || Pinyin_Const.levelName == "ao" || Pinyin_Const.levelName == "ve" || Pinyin_Const.levelName == "ong")
        {
            GameObject.Find("Canvas").AddComponent<UIScalerManager>();
            bgGO.GetComponent<SpriteRenderer>().sprite = bgSprites[2];
            panels[6].SetActive(true);
        }
        else if (Pinyin_Const.levelName == "d" || Pinyin_Const.levelName == "g" || Pinyin_Const.levelName == "r" || Pinyin_Const.levelName == "s" || Pinyin_Const.levelName == "en")
        {
            GameObject.Find("Canvas").AddComponent<UIScalerManager>();
            bgGO.GetComponent<SpriteRenderer>().sprite = bgSprites[2];
            panels[5].SetActive(true);
        }
        else if (Pinyin_Const.levelName == "t" || Pinyin_Const.levelName == "q" || Pinyin_Const.levelName == "ui" || Pinyin_Const.levelName == "ie" || Pinyin_Const.levelName == "un" || Pinyin_Const.levelName == "eng")
        {
            //初始化Panel
            bgGO.GetComponent<SpriteRenderer>().sprite = bgSprites[2];
            panels[7].SetActive(true);
        }
        else if (Pinyin_Const.levelName == "m" || Pinyin_Const.levelName == "n" || Pinyin_Const.levelName == "j" || Pinyin_Const.levelName == "sh" || Pinyin_Const.levelName == "c")
        {
            //初始化Panel
            bgGO.GetComponent<SpriteRenderer>().sprite = bgSprites[0];
            panels[8].SetActive(true);
          
        }
    }

    /// <summary>
    /// Sends the named event with sec_id and item_id as strings and the trial flag unchanged.
    /// </summary>
    private void ShuShuFunc(string stepName)
    {
        JsonData jsonData = new JsonData();
        jsonData["sec_id"] = AppConst.sec_id.ToString();
        jsonData["item_id"] = AppConst.item_id.ToString();
        jsonData["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc(stepName, jsonData);
    }

    /// <summary>
    /// 结算界面
    /// </summary>
    public void EndPanel()
    {
        Debug.Log("EndPanel");
        ShuShuFunc("bplay_item_s5");
        // Opens the BalancePanel prefab from the PYPrefabs bundle with no callback.
        UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "BalancePanel", null);
    }
}
