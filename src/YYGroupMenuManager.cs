/*
 * Drives a menu of section buttons plus buttons that open native windows. Start wires listeners,
 * asks the native layer for all section locks and course statuses, and starts the music. Every
 * reply returns through NativeCallBackFunc, which dispatches on "type". Clicking a section stores
 * AppConst.sec_id and requests its lock status, and a "success" or "trial" reply leads through
 * DownloadRes to EnterScene. The static contentPos carries the scroll position across scene loads
 * so Init can restore it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using Common;
using UnityEngine.Networking;

public class YYGroupMenuManager : MonoBehaviour
{
    public Button[] enterSceneBtns;
    List<Vector3> coursePos = new List<Vector3>();
    public static bool isFirstEnter = true;
    public AudioSource btnClickAudio;
    public Button homeBtn;
    public Button practiceBtn;
    public Button k1Btn;
    public Button atozBtn;
    public Button videoBtn;
    public Button bookBtn;
    public Button userBtn;
    public Button introductionBtn;
    public GameObject svContent;
    public GameObject coursePanel;
    public GameObject courseContent;
    public static Vector3 contentPos;
    Vector3 courseContentPos;
    private readonly Button k1;

    void Start()
    {
        ResLoadingManager.Instance.HideLoadingImg();
        // Saved so CloseIntroduction can put the course content back where it started.
        courseContentPos = courseContent.transform.localPosition;
        Init();
    }
    void Init()
    {
        for (int i = 0; i < enterSceneBtns.Length; i++)
        {
            // A fresh local per iteration, so each lambda keeps its own value rather than the
            // shared loop variable. Indices are 1-based, so enterSceneBtns[0] sends sec_id 1.
            int btnIndex = i + 1;
            enterSceneBtns[i].onClick.AddListener(() =>
            {
                ClickEnterBtn(btnIndex);
            });
        }
        userBtn.onClick.AddListener(UserCenter);
        practiceBtn.onClick.AddListener(EnterPractice);
        homeBtn.onClick.AddListener(BackHome);
        introductionBtn.onClick.AddListener(Introduction);
        k1Btn.onClick.AddListener(K1);
        atozBtn.onClick.AddListener(AtoZ);
        videoBtn.onClick.AddListener(Video);
        bookBtn.onClick.AddListener(Book);
        // Stores the two course-button slots, atozBtn's first. Both buttons stay hidden until a
        // cb_e_course_status reply places the enabled ones into these slots.
        coursePos.Add(atozBtn.transform.localPosition);
        coursePos.Add(k1Btn.transform.localPosition);
        k1Btn.gameObject.SetActive(false);
        atozBtn.gameObject.SetActive(false);
        // The welcome sound plays only on the first entry; later entries restore the scroll
        // position saved before the last scene change. BackHome sets the flag again.
        if (isFirstEnter)
        {
            isFirstEnter = false;
            SoundManager.Instance.PlaySound("YY" + Yingyu_Const.abSound, new string[] { "welcome_yingyu" }, SoundType.Scene, false, null);
        }
        else
        {
            svContent.transform.localPosition = contentPos;
        }
        InitLock();
        InitK1RAZ();
        SoundManager.Instance.PlayBackSound("YY"+Yingyu_Const.abSound, "bgm_general");
    }

    /// <summary>
    /// 按钮点击方法
    /// </summary>
    /// <param name="btnIndex"></param>
    void ClickEnterBtn(int btnIndex)
    {
        SoundManager.Instance.StopAllSound();
        btnClickAudio.Play();
        // Sections numbered below YY_Util.letterClassCount use subject YY, and the rest use SW.
        if (btnIndex < YY_Util.letterClassCount)
        {
            Util.SubjectType = Util.Subject.YY;
        }
        else
        {
            Util.SubjectType = Util.Subject.SW;
        }
        AppConst.sec_id = btnIndex;
        JsonData data = new JsonData();
        data["sec_id"] = AppConst.sec_id;
        NativeManager.TAStatisticFunc("bplay_sec", data);

        Dictionary<string, string> data2 = new Dictionary<string, string>();
        data2["cate_id"] = AppConst.cate_id.ToString();
        data2["sec_id"] = AppConst.sec_id.ToString();
        // The answer comes back to NativeCallBackFunc as cb_get_one_lock_status.
        NativeManager.NativeFunc("get_one_lock_status", gameObject.name, "NativeCallBackFunc", data2);
    }

    /// <summary>
    /// 进入练习方法
    /// </summary>
    void EnterPractice()
    {
        SoundManager.Instance.StopAllSound();
        Util.SubjectType = Util.Subject.YY;
        contentPos = svContent.transform.localPosition;
        // Practice counts as the section after the last button, so ten buttons give sec_id 11.
        AppConst.sec_id = enterSceneBtns.Length + 1;
        JsonData data = new JsonData();
        data["sec_id"] = AppConst.sec_id;
        NativeManager.TAStatisticFunc("bplay_sec", data);
        LoadSceneManager.Instance.OpenScene("YYPricticeMenuScene", () =>
        {
            ResLoadingManager.Instance.ShowLRImage(false, false);
        });
    }

    /// <summary>
    /// 回到主页
    /// </summary>
    void BackHome()
    {
        isFirstEnter = true;
        GameManager.Instance.Return(AppConst.cate_yy);
    }

    void Introduction()
    {
        SoundManager.Instance.StopAllSound();
        coursePanel.SetActive(true);
    }
    void K1()
    {
        OpenNativeWindow("K1");
    }
    void AtoZ()
    {
        OpenNativeWindow("RAZ");
    }
    void UserCenter()
    {
        OpenNativeWindow("user_center");
    }
    void Video()
    {
        OpenNativeWindow("video_list");

    }

    void Book()
    {
        OpenNativeWindow("book_list");

    }

    void OpenNativeWindow(string func_type)
    {
        // Silences all audio while the native window is open; the cb_open_native_window reply
        // restarts the music and refreshes locks and course status.
        SoundManager.Instance.StopBackSound();
        SoundManager.Instance.StopAllSound();
        Dictionary<string, string> data2 = new Dictionary<string, string>();
        data2["window_name"] = func_type;
        data2["cate_id"]= AppConst.cate_id.ToString();
        NativeManager.NativeFunc("open_native_window", gameObject.name, "NativeCallBackFunc", data2);
    }

    public void InitLock()
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["cate_id"] = AppConst.cate_id.ToString();
        NativeManager.NativeFunc("get_all_lock_status", gameObject.name, "NativeCallBackFunc", data);
    }

    void InitK1RAZ()
    {
        NativeManager.NativeFunc("get_e_course_status", gameObject.name, "NativeCallBackFunc", null);
    }

    public void CloseIntroduction()
    {
        courseContent.transform.localPosition = courseContentPos;
        coursePanel.SetActive(false);
    }

    public void NativeCallBackFunc(string content)
    {
        Debug.Log("NativeCallBackFunc------------" + content);

        if (content != null && content.Contains("type"))
        {
            JsonData obj = JsonMapper.ToObject(content);
            if (obj != null)
            {

                if ("cb_open_native_window".Equals((string)obj["type"]))
                {
                    SoundManager.Instance.PlayBackSound("YY"+Yingyu_Const.abSound, "bgm_general");
                    InitLock();
                    InitK1RAZ();
                }
                else if ("cb_get_one_lock_status".Equals((string)obj["type"]))
                {
                    // Only "success" and "trial" lead to DownloadRes, with trial "0" or "1"; any
                    // other status leaves the menu unchanged.
                    if (obj["data"]["status"].Equals("success"))
                    {
                        //set lock_status to success
                        AppConst.trial = "0";
                        DownloadRes();
                    }
                    else if (obj["data"]["status"].Equals("trial"))
                    {
                        //set lock_status to trial
                        AppConst.trial = "1";
                        DownloadRes();
                    }
                }
                else if ("cb_get_all_lock_status".Equals((string)obj["type"]))
                {
                    ResetLockStatus(obj["data"]["sec_list"]);
                }
                else if ("cb_e_course_status".Equals((string)obj["type"]))
                {
                    JsonData list = obj["data"]["course_list"];
                    List<Button> buttonList = new List<Button>();
                    // Enabled courses are collected in reply order and take the coursePos slots in
                    // that order. If only K1 is enabled, k1Btn moves to atozBtn's original
                    // position. Any name other than "K1" is treated as atozBtn.
                    for (int i = 0; i < list.Count; i++)
                    {
                        if (list[i]["status"].Equals("success"))
                        {
                            if (list[i]["name"].Equals("K1"))
                            {
                                buttonList.Add(k1Btn);
                            }
                            else
                            {
                                buttonList.Add(atozBtn);
                            }
                        }
                        else
                        {
                            if (list[i]["name"].Equals("K1"))
                            {
                                k1Btn.gameObject.SetActive(false);
                            }
                            else
                            {
                                atozBtn.gameObject.SetActive(false);
                            }
                        }
                    }

                    for (int i = 0; i < buttonList.Count; i++)
                    {
                        buttonList[i].transform.localPosition = coursePos[i];
                        buttonList[i].gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    void ResetLockStatus(JsonData statusList)
    {
        for (int i = 0; i < statusList.Count; i++)
        {
            int index = 0;
            // sec_id is a 1-based string, so "3" selects enterSceneBtns[2]. "success" hides that
            // button's Lock child, and any other status shows it.
            int.TryParse((string)statusList[i]["sec_id"], out index);
            index--;
            if (((string)statusList[i]["status"]).Equals("success"))
            {
                enterSceneBtns[index].transform.Find("Lock").gameObject.SetActive(false);
            }
            else
            {
                enterSceneBtns[index].transform.Find("Lock").gameObject.SetActive(true);
            }
        }
    }
    void DownloadRes()
    {
        Util.SubjectType = Util.Subject.YY;
        // Without a download, sec_id is compared with letterClassCount to choose the letter scene
        // or the submenu; after a download, the test is sec_id below 7.
        if (GameManager.Instance.GetResloadingTypeByPName("YY") == ResLoadingType.LR)
        {
            Debug.Log("进入场景");
            if (AppConst.sec_id < YY_Util.letterClassCount)
            {
                EnterScene(1);
            }
            else
            {
                EnterScene(2);
            }
        }
        else
        {
            DownloadManager.Instance.Download("YY", GetYYDownloadBundleList.GetBundleList(), (float cur, float total) =>
            {
                ResLoadingManager.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                // complete is reassigned on every progress report, so the latest handler runs when
                // the loader invokes it.
                ResLoadingManager.Instance.complete = () =>
                {
                    Debug.Log("进入场景");
                    if (AppConst.sec_id <7)
                    {
                        EnterScene(1);
                    }
                    else
                    {
                        EnterScene(2);
                    }
                };
            }, false);
        }
    }

    void EnterScene(int enterType)
    {
        // Saved before leaving so that Init restores the scroll position on return.
        contentPos = svContent.transform.localPosition;
        if (enterType == 1)
        {
            LoadSceneManager.Instance.OpenScene("YYScene" + LetterType.getLetterSceneIndex(AppConst.sec_id), () =>
            {
                ResLoadingManager.Instance.ShowLRImage(true, true);
            });
        }
        else
        {
            // Chooses the submenu theme from the offset past the letter sections: offset 0 is
            // Number, 2 is Color, and any offset outside 0–7 falls back to Number.
            switch (AppConst.sec_id - YY_Util.letterClassCount)
            {
                case 0:
                    YY_Util.levelName = "Number";
                    break;
                case 1:
                    YY_Util.levelName = "Animal";
                    break;
                case 2:
                    YY_Util.levelName = "Color";
                    break;
                case 3:
                    YY_Util.levelName = "Profession";
                    break;
                case 4:
                    YY_Util.levelName = "Body";
                    break;
                case 5:
                    YY_Util.levelName = "Fruit";
                    break;
                case 6:
                    YY_Util.levelName = "Family";
                    break;
                case 7:
                    YY_Util.levelName = "Cloth";
                    break;
                default:
                    YY_Util.levelName = "Number";
                    break;
            }
            LoadSceneManager.Instance.OpenScene("SubmenuScene", () =>
            {
                ResLoadingManager.Instance.ShowLRImage(false, false);
            });
        }
    }
}
