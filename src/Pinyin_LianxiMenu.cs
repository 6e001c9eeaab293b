/*
 * Drives the practice menu. Tab buttons switch panels, and the item buttons in three groups are
 * numbered from 1 onwards across the groups. Every item starts masked until native code reports
 * its lock status. Clicking an item sets the static sceneLevel, levelType and gameType that the
 * card scene reads, then asks native code for that item's lock status. The reply arrives at
 * NativeCallBackFunc, which sets AppConst.trial and either opens the practice scene or downloads
 * its bundles first. btnType is static, so the chosen tab is restored when the menu starts again.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class Pinyin_LianxiMenu : MonoBehaviour {
    /// <summary>
    /// Set only by EnterScene and read by Pinyin_LianxiCardScene: sceneLevel picks the word list,
    /// levelType which part of it is used, and gameType the scene opened after the drag phase.
    /// </summary>
    public static int sceneLevel;
    public static int levelType;
    public static int gameType;
    public Button[] buttons;
    public GameObject[] panels;

    public Button[] yButtons;
    public Button[] sButtons;
    public Button[] zButtons;
    public static int btnType;
    /// <summary>
    /// Number of the last item clicked; DownloadRes uses it to choose which bundles to download.
    /// </summary>
    int allBtnIndex;
    // Use this for initialization
    void Start () {
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        UnitySingleton<SoundManager>.Instance.PlayBackSound(Pinyin_Const.abName+ Pinyin_Const.abSound, "bgm_menu");
        Init();
        InitLock();
    }

    void Init()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            // Copied into a local so each listener captures its own value; a for loop variable is
            // shared, so capturing i would give every listener the final value.
            int btnIndex = i;
            buttons[i].onClick.AddListener(() => {
                ClickSelectPanel(btnIndex);
            });
            // The first tab is shown here, but ClickSelectPanel(btnType) at the end replaces this
            // with the saved tab.
            if(i==0)
            {
                buttons[i].interactable = false;
                panels[i].SetActive(true);
            }else
            {
                buttons[i].interactable = true;
                panels[i].SetActive(false);
            }
        }

        for (int i = 0; i < yButtons.Length; i++)
        {
            int btnIndex = i+1;
            yButtons[i].onClick.AddListener(() => {
                EnterScene(btnIndex);
            });
        }

        for (int i = 0; i < sButtons.Length; i++)
        {
            // Numbers run on across groups: with six yButtons and six sButtons, sButtons[0] is
            // item 7 and zButtons[0] is item 13.
            int btnIndex = yButtons.Length + i+1;
            sButtons[i].onClick.AddListener(() => {
                EnterScene(btnIndex);
            });
        }

        for (int i = 0; i < zButtons.Length; i++)
        {
            int btnIndex = yButtons.Length + sButtons.Length+i+1;
            zButtons[i].onClick.AddListener(() => {
                EnterScene(btnIndex);
            });
        }
        ClickSelectPanel(btnType);
    }

    public void InitLock()
    {
        // Every item is masked first, and only a success status in the native reply uncovers it,
        // so items stay masked if no reply comes.
        for (int i = 0; i < yButtons.Length; i++)
        {
            yButtons[i].transform.Find("Mask").gameObject.SetActive(true);
        }

        for (int i = 0; i < sButtons.Length; i++)
        {
            sButtons[i].transform.Find("Mask").gameObject.SetActive(true);
        }

        for (int i = 0; i < zButtons.Length; i++)
        {
            zButtons[i].transform.Find("Mask").gameObject.SetActive(true);
        }

        // obj_name and func_name name this GameObject and NativeCallBackFunc, where the reply is
        // handled.
        JsonData jd = new JsonData();
        jd["type"] = "get_all_lock_status";
        jd["obj_name"] = gameObject.name;
        jd["func_name"] = "NativeCallBackFunc";
        JsonData jdResult = new JsonData();
        jdResult["cate_id"] = AppConst.cate_id.ToString();
        jd["data"] = jdResult;
        string result = jd.ToJson();
        Debug.Log(result);
        NativeManager.callNativeFunc(result);
    }

    void ClickSelectPanel(int btnIndex)
    {
        Debug.Log(btnIndex);
        // Stored in the static so the tab survives scene changes.
        btnType = btnIndex;
        for (int i = 0; i < buttons.Length; i++)
        {
            if(i==btnIndex)
            {
                // Tab n plays guide_lianxi(n+1); tab 0 plays guide_lianxi1.
                UnitySingleton<SoundManager>.Instance.PlaySound(Pinyin_Const.abName + Pinyin_Const.abSound, new string[] { "guide_lianxi" + (btnIndex + 1) }, SoundType.Effect);
                buttons[i].interactable = false;
                panels[i].SetActive(true);
            }else
            {
                buttons[i].interactable = true;
                panels[i].SetActive(false);
            }
        }
    }

    void EnterScene(int index)
    {
        Debug.Log(index);
        allBtnIndex = index;
        // item_id is the button number, which the card scene's statistics events report. An index
        // outside 1 to 16 leaves the three statics at their previous values.
        AppConst.item_id = index;
        // Items 1 to 12 pair levels 1 to 6 as levelType 1, then 2. Items 13 to 16 are levels 7 to
        // 10 with levelType 1 only, where the card scene uses the whole word list.
        switch (index)  
        {
            case 1:
                sceneLevel = 1;
                levelType = 1;
                gameType = 1;
                break;
            case 2:
                sceneLevel = 1;
                levelType = 2;
                gameType = 2;
                break;
            case 3:
                sceneLevel = 5;
                levelType = 1;
                gameType = 3;
                break;
            case 4:
                sceneLevel = 5;
                levelType = 2;
                gameType = 1;
                break;
            case 5:
                sceneLevel = 6;
                levelType = 1;
                gameType = 2;
                break;
            case 6:
                sceneLevel = 6;
                levelType = 2;
                gameType = 3;
                break;
            case 7:
                sceneLevel = 2;
                levelType = 1;
                gameType = 1;
                break;
            case 8:
                sceneLevel = 2;
                levelType = 2;
                gameType = 2;
                break;
            case 9:
                sceneLevel = 3;
                levelType = 1;
                gameType = 3;
                break;
            case 10:
                sceneLevel = 3;
                levelType = 2;
                gameType = 1;
                break;
            case 11:
                sceneLevel = 4;
                levelType = 1;
                gameType = 2;
                break;
            case 12:
                sceneLevel = 4;
                levelType = 2;
                gameType = 3;
                break;
            case 13:
                sceneLevel = 7;
                levelType = 1;
                gameType = 4;
                break;
            case 14:
                sceneLevel = 8;
                levelType = 1;
                gameType = 5;
                break;
            case 15:
                sceneLevel = 9;
                levelType = 1;
                gameType = 4;
                break;
            case 16:
                sceneLevel = 10;
                levelType = 1;
                gameType = 5;
                break;
        }

        JsonData jd = new JsonData();
        jd["type"] = "get_one_lock_status";
        jd["obj_name"] = gameObject.name;
        jd["func_name"] = "NativeCallBackFunc";
        JsonData jdResult = new JsonData();
        jdResult["cate_id"] = AppConst.cate_id.ToString();
        jdResult["sec_id"] = AppConst.sec_id.ToString();
        // The lock status is asked for by sceneLevel rather than by button number, so both items
        // of one level share a status.
        jdResult["item_id"] = sceneLevel.ToString();
        jd["data"] = jdResult;
        string result = jd.ToJson();
        Debug.Log(result);
        NativeManager.callNativeFunc(result);
    }

    void NativeCallBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);
        // The Contains check skips parsing for content with no "type" text in it.
        if (content != null && content.Contains("type"))
        {
            JsonData jdCallBack = JsonMapper.ToObject(content);
            if (jdCallBack != null)
            {
                Debug.Log("Json");
                if ("cb_open_native_window".Equals((string)jdCallBack["type"]))
                {
                    UnitySingleton<SoundManager>.Instance.PlayBackSound(Pinyin_Const.abName + Pinyin_Const.abSound, "bgm_menu");
                }else if("cb_get_all_lock_status".Equals((string)jdCallBack["type"]))
                {
                    ResetLockStatus(jdCallBack["data"]["sec_list"]);
                }
                else if ("cb_get_one_lock_status".Equals((string)jdCallBack["type"]))
                {
                    // Only success or trial enters the scene, storing trial as 0 or 1 for the
                    // statistics events; any other status leaves the menu as it is.
                    if (jdCallBack["data"]["status"].Equals("success"))
                    {
                        AppConst.trial = "0";
                        DownloadRes();
                    }
                    else if (jdCallBack["data"]["status"].Equals("trial"))
                    {
                        AppConst.trial = "1";
                        DownloadRes();
                    }
                }
            }
        }
    }

    void DownloadRes()
    {
        // With HaveDownloadTips the scene opens at once; otherwise the bundles for the clicked
        // item are downloaded first.
        if (UnitySingleton<GameManager>.Instance.GetResloadingTypeByPName(Pinyin_Const.abName) == ResLoadingType.HaveDownloadTips)
        {
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYPracticeScene", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        }
        else
        {
            UnitySingleton<DownloadManager>.Instance.Download(Pinyin_Const.abName, GetYYDownloadBundleList.GetPracticeBundleList(allBtnIndex), (cur, total) =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);

                // The completion handler is reassigned on each progress report; the practice scene
                // opens when ResLoadingManager invokes it.
                UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                {
                    Debug.Log("下载完成 进入场景");
                    UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYPracticeScene", () =>
                    {
                        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                    });
                };
            }, false);
        }
    }

    void ResetLockStatus(JsonData statusList)
    {
        for (int i = 0; i < statusList.Count; i++)
        {
            int index = 0;
            // An unparsable sec_id leaves index 0, which matches no case, so that entry changes
            // nothing.
            int.TryParse((string)statusList[i]["sec_id"],out index);
            // success uncovers a section's items and any other status covers them again. Sections
            // 1, 5 and 6 map to pairs of yButtons, 2 to 4 to pairs of sButtons, and 7 to 10 to one
            // zButton each. With six yButtons and six sButtons this matches the sceneLevel that
            // EnterScene sets for those items.
            if(((string)statusList[i]["status"]).Equals("success")) 
            {
                switch (index)
                {
                    case 1:
                        yButtons[0].transform.Find("Mask").gameObject.SetActive(false);
                        yButtons[1].transform.Find("Mask").gameObject.SetActive(false);
                        break;
                    case 2:
                        sButtons[0].transform.Find("Mask").gameObject.SetActive(false);
                        sButtons[1].transform.Find("Mask").gameObject.SetActive(false);
                        break;
                    case 3:
                        sButtons[2].transform.Find("Mask").gameObject.SetActive(false);
                        sButtons[3].transform.Find("Mask").gameObject.SetActive(false);
                        break;
                    case 4:
                        sButtons[4].transform.Find("Mask").gameObject.SetActive(false);
                        sButtons[5].transform.Find("Mask").gameObject.SetActive(false);
                        break;
                    case 5:
                        yButtons[2].transform.Find("Mask").gameObject.SetActive(false);
                        yButtons[3].transform.Find("Mask").gameObject.SetActive(false);
                        break;
                    case 6:
                        yButtons[4].transform.Find("Mask").gameObject.SetActive(false);
                        yButtons[5].transform.Find("Mask").gameObject.SetActive(false);
                        break;
                    case 7:
                        zButtons[0].transform.Find("Mask").gameObject.SetActive(false);
                        break;
                    case 8:
                        zButtons[1].transform.Find("Mask").gameObject.SetActive(false);
                        break;
                    case 9:
                        zButtons[2].transform.Find("Mask").gameObject.SetActive(false);
                        break;
                    case 10:
                        zButtons[3].transform.Find("Mask").gameObject.SetActive(false);
                        break;
                }
            }else
            {
                switch (index)
                {
                    case 1:
                        yButtons[0].transform.Find("Mask").gameObject.SetActive(true);
                        yButtons[1].transform.Find("Mask").gameObject.SetActive(true);
                        break;
                    case 2:
                        sButtons[0].transform.Find("Mask").gameObject.SetActive(true);
                        sButtons[1].transform.Find("Mask").gameObject.SetActive(true);
                        break;
                    case 3:
                        sButtons[2].transform.Find("Mask").gameObject.SetActive(true);
                        sButtons[3].transform.Find("Mask").gameObject.SetActive(true);
                        break;
                    case 4:
                        sButtons[4].transform.Find("Mask").gameObject.SetActive(true);
                        sButtons[5].transform.Find("Mask").gameObject.SetActive(true);
                        break;
                    case 5:
                        yButtons[2].transform.Find("Mask").gameObject.SetActive(true);
                        yButtons[3].transform.Find("Mask").gameObject.SetActive(true);
                        break;
                    case 6:
                        yButtons[4].transform.Find("Mask").gameObject.SetActive(true);
                        yButtons[5].transform.Find("Mask").gameObject.SetActive(true);
                        break;
                    case 7:
                        zButtons[0].transform.Find("Mask").gameObject.SetActive(true);
                        break;
                    case 8:
                        zButtons[1].transform.Find("Mask").gameObject.SetActive(true);
                        break;
                    case 9:
                        zButtons[2].transform.Find("Mask").gameObject.SetActive(true);
                        break;
                    case 10:
                        zButtons[3].transform.Find("Mask").gameObject.SetActive(true);
                        break;
                }
            }
            
        }
    }
}
