/*
 * Runs the pinyin main menu. It wires the section, practice, introduction and user-centre buttons,
 * and it talks to the native layer through JSON requests that name this object and callBackFunc
 * for the reply. InitLock shows every lock icon and then asks for all lock states, and the reply
 * hides the locks of sections marked "success". Clicking a section stores its 1-based sec_id and
 * asks for that one section's status. A "success" or "trial" reply sets AppConst.trial and opens
 * the level menu, first downloading bundles if needed. Static fields keep the first-entry flag and
 * the scroll position across scene loads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class PinyinMenu : MonoBehaviour
{
    public static bool touchingLock = true;
    public List<Button> btnList = new List<Button>();      //拼音板块按钮
    public Button practiceBtn;//练习按钮
    public AudioSource btnClickAudio;//按钮点击音效
    public Button introductionBtn;
    public Button userBtn;
    public GameObject coursePanel;
    public GameObject courseContent;

    /// <summary>
    /// Static, so the welcome sound plays only on the first entry; BackHome sets it back to true.
    /// </summary>
    public static bool isFirstEnter = true;

    /// <summary>
    /// Static scroll position of the button container, saved before leaving and restored on return.
    /// </summary>
    public static Vector3 contentPos;
    /// <summary>
    /// Starting position of the introduction content, used to reset its scroll when the panel
    /// closes.
    /// </summary>
    private Vector3 courseContentPos;

    void Start()
    {
        UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();
        AppConst.cate_id = AppConst.cate_py;
        if (isFirstEnter)
        {
            isFirstEnter = false;
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "welcome_pinyin" }, SoundType.Operate);
        }
        else
        {
            // On a return visit, restores the button container to where it was when the player
            // left.
            btnList[0].transform.parent.localPosition = contentPos;
        }
        for (int i = 0; i < btnList.Count; i++)
        {
            Button btn = btnList[i];
            if (btn != null)
            {
                // Copying i gives each listener its own value; the first button enters section 1,
                // so section ids are 1-based.
                int targetIndex = i + 1;
                btn.onClick.AddListener(() => EnterScene(targetIndex));
            }
        }
        practiceBtn.onClick.AddListener(EnterPractice);
        introductionBtn.onClick.AddListener(Introduction);
        userBtn.onClick.AddListener(UserCenter);
        courseContentPos = courseContent.transform.localPosition;
        UnitySingleton<SoundManager>.Instance.PlayBackSound("PY" + Pinyin_Const.abSound, "bgm_menu");
        InitLock();
    }

    /// <summary>
    /// Stops both background and other sounds. The cb_open_native_window reply restarts the menu
    /// music and re-queries the locks.
    /// </summary>
    void UserCenter()
    {
        UnitySingleton<SoundManager>.Instance.StopBackSound();
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        JsonData unLockMsg = new JsonData();
        unLockMsg["type"] = "open_native_window";
        unLockMsg["data"] = new JsonData();
        unLockMsg["data"]["window_name"] = "user_center";
        unLockMsg["obj_name"] = this.gameObject.name;
        unLockMsg["func_name"] = "callBackFunc";
        string str = unLockMsg.ToJson();
        Debug.Log("openNativeWindow--------" + str);
        NativeManager.callNativeFunc(str);
    }

    void Introduction()
    {
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        coursePanel.SetActive(true);
    }

    public void CloseIntroduction()
    {
        coursePanel.SetActive(false);
        courseContent.transform.localPosition = courseContentPos;
    }

    private void ShuShuFunc()
    {
        JsonData shuMsg = new JsonData();
        shuMsg["sec_id"] = AppConst.sec_id.ToString();
        NativeManager.TAStatisticFunc("bplay_sec", shuMsg);
    }

    void EnterScene(int index)
    {
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        // Saves the scroll position before the scene changes so that Start can restore it later.
        contentPos = btnList[0].transform.parent.localPosition;
        btnClickAudio.Play();
        AppConst.sec_id = index;
        NativeManager.StatisticFunc("SceneEnter", AppConst.sec_id.ToString());
        ShuShuFunc();
        JsonData unLockMsg = new JsonData();
        // The flow goes on in callBackFunc when the native layer answers with
        // cb_get_one_lock_status.
        unLockMsg["type"] = "get_one_lock_status";
        unLockMsg["obj_name"] = this.gameObject.name;
        unLockMsg["func_name"] = "callBackFunc";
        unLockMsg["data"] = new JsonData();
        unLockMsg["data"]["cate_id"] = AppConst.cate_id.ToString();
        unLockMsg["data"]["sec_id"] = AppConst.sec_id.ToString();
        string str = unLockMsg.ToJson();
        Debug.Log(str);
        NativeManager.callNativeFunc(str);
    }

    void EnterPractice()
    {
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        contentPos = btnList[0].transform.parent.localPosition;
        // Practice takes the id after the last section: with 6 buttons, sec_id becomes 7.
        AppConst.sec_id = btnList.Count + 1;
        ShuShuFunc();
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYLianxiMenu", () =>
        {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        });
    }

    public void InitLock()
    {
        // The loop stops at Count − 1, so with 6 buttons only indices 0–4 get their lock shown;
        // the last button's lock is left as it is.
        for (int i = 0; i < btnList.Count - 1; i++)
        {
            btnList[i].transform.Find("Lock").gameObject.SetActive(true);
        }
        JsonData unLockMsg = new JsonData();
        unLockMsg["type"] = "get_all_lock_status";
        unLockMsg["obj_name"] = this.gameObject.name;
        unLockMsg["func_name"] = "callBackFunc";
        unLockMsg["data"] = new JsonData();
        unLockMsg["data"]["cate_id"] = AppConst.cate_id.ToString();
        string str = unLockMsg.ToJson();
        Debug.Log(str);
        NativeManager.callNativeFunc(str);
    }

    public void UserCenterFunc()
    {
        btnClickAudio.Play();
        UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "LockPanel");
    }

    public void OpenUserCenterFunc()
    {
        UnitySingleton<SoundManager>.Instance.StopSceneSound();
        JsonData unLockMsg = new JsonData();
        unLockMsg["type"] = "open_native_window";
        unLockMsg["data"] = new JsonData();
        unLockMsg["data"]["window_name"] = "user_center";
        unLockMsg["obj_name"] = this.gameObject.name;
        unLockMsg["func_name"] = "callBackFunc";
        string str = unLockMsg.ToJson();
        Debug.Log("openNativeWindow--------" + str);
        NativeManager.callNativeFunc(str);
    }


    /// <summary>
    /// Dispatches native replies by their "type" field. Types it does not recognise are ignored.
    /// </summary>
    private void callBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);
        if (content != null && content.Contains("type"))
        {
            JsonData JD_Msg = JsonMapper.ToObject(content);
            if (JD_Msg != null)
            {
                Debug.Log("Json");
                string type = (string)JD_Msg["type"];
                Debug.Log(type);
                if ("cb_open_native_window".Equals(type))
                {
                    UnitySingleton<SoundManager>.Instance.PlayBackSound("PY" + Pinyin_Const.abSound, "bgm_menu");
                    InitLock();
                }
                else if ("cb_get_all_lock_status".Equals(type))
                {
                    ResetLockStatus(JD_Msg["data"]["sec_list"]);
                }
                else if ("cb_get_one_lock_status".Equals(type))
                {
                    // Only "success" (full access, trial "0") and "trial" (trial "1") go on to
                    // load the section; any other status leaves the menu as it is.
                    if (JD_Msg["data"]["status"].Equals("success"))
                    {
                        AppConst.trial = "0";
                        DownloadRes();
                    }
                    else if (JD_Msg["data"]["status"].Equals("trial"))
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
        // External resources are opened straight away; otherwise the PY bundles are downloaded
        // first, with progress shown.
        if (UnitySingleton<GameManager>.Instance.GetResloadingTypeByPName("PY") == ResLoadingType.External)
        {
            UnitySingleton<ResLoadingManager>.Instance.ShowLoadingImg();
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYLevelMenu", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            });
        }
        else
        {
            UnitySingleton<DownloadManager>.Instance.Download("PY", GetYYDownloadBundleList.GetBundleList(), (cur, total) =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                // The same completion handler is reassigned on every progress report, and
                // ResLoadingManager decides when to call it.
                UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                {
                    UnityEngine.Debug.Log("下载完成 进入场景");
                    UnitySingleton<ResLoadingManager>.Instance.ShowLoadingImg();
                    UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYLevelMenu", () =>
                    {
                        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
                    });
                };
            });
        }
    }

    private void ResetLockStatus(JsonData statusList)
    {
        for (int i = 0; i < statusList.Count; i++)
        {
            int sec_id = 0;
            // Converts the 1-based sec_id text to a button index: "3" becomes index 2.
            int.TryParse((string)statusList[i]["sec_id"], out sec_id);
            sec_id--;
            // Only "success" unlocks a section; every other status shows the lock again.
            if (((string)statusList[i]["status"]).Equals("success"))
            {
                btnList[sec_id].transform.Find("Lock").gameObject.SetActive(false);
            }
            else
            {
                btnList[sec_id].transform.Find("Lock").gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Maps a section index to a store product id. Indices 2–5 give the unit ids one higher than
    /// the index (for example, 2 gives unit3). Every other value, including 1 and −1, gives the
    /// all-units id.
    /// </summary>
    public static string GetPid(int index)
    {
        if (index == 2)
        {
            return "com.selrizo.pinyin.unit3";
        }
        else if (index == 3)
        {
            return "com.selrizo.pinyin.unit4";
        }
        else if (index == 4)
        {
            return "com.selrizo.pinyin.unit5";
        }
        else if (index == 5)
        {
            return "com.selrizo.pinyin.unit6";
        }
        else
        {
            return "com.selrizo.pinyin.all";
        }
    }

    public void BackHome()
    {
        // Resetting the flag means the welcome sound plays again the next time the menu is
        // entered.
        isFirstEnter = true;
        UnitySingleton<GameManager>.Instance.Return(AppConst.cate_py);
    }                                 //返回
}
