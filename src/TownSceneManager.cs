/*
 * Runs the town menu. Each button gets an id from 1 to sceneBtns.Length. Ids below 9 open a town
 * scene through TownLoading. Ids from 9 to Length-1 switch to a subject and load MainScene. Id
 * Length opens the native video list. With 13 buttons: 1–8 are town scenes, 9 is English, 10
 * pinyin, 11 math, 12 characters and 13 video. The static svContentX and isFirstEnter keep the
 * scroll position across reloads. Native windows reply by name to NativeCallBackFunc.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using UnityEngine.SceneManagement;

public class TownSceneManager : MonoBehaviour
{
    public Button[] sceneBtns;
    public Button homeBtn;
    public Button userBtn;
    public static float svContentX = 0f;
    public static bool isFirstEnter = true;
    /// <summary>
    /// Starts at 1. TownBGMoveController slides the background while it is 1 and then increments
    /// it.
    /// </summary>
    public static int enterFlag = 1;
    // Use this for initialization
    void Start()
    {
        AppConst.cate_id = AppConst.cate_blhxz;
        UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_homme_bkg", 1, true);
        // Static state from other controllers survives their scenes, so it is cleared on every
        // town entry.
        WorkRoomController.isBack = false;
        WorkRoomController.iceFlag = false;
        WorkRoomController.groundFlag = false;
        WorkRoomController.desertFlag = false;
        WorkRoomController.seaFlag = false;
        BonePuzzleManager.BonePuzzleCount = 0;
        SpaceControlManager.taskCount = 0;

        Init();
    }

    private void Init()
    {
        AppConst.cate_id = AppConst.cate_blhxz;
        AppConst.trial = "0";
        for (int i = 0; i < sceneBtns.Length; i++)
        {
            // Each lambda captures its own copy. Capturing i directly would send every button
            // sceneBtns.Length as its id.
            int sceneId = i + 1;
            sceneBtns[i].onClick.AddListener(() => EnterScene(sceneId));
        }

        homeBtn.onClick.AddListener(Home);
        userBtn.onClick.AddListener(UserCenter);
        // On first entry the layout stays as authored. Later entries restore the X saved by
        // EnterScene. Home sets the flag back to true.
        if (!isFirstEnter)
        {
            transform.parent.localPosition = new Vector3(svContentX, transform.parent.localPosition.y, transform.parent.localPosition.z);
        }
        else
        {
            isFirstEnter = false;
        }
    }

    private void EnterScene(int sceneId)
    {
        // Saved so the next Init can scroll back to this button.
        svContentX = transform.parent.localPosition.x;
        AppConst.sec_id = sceneId;
        if (AppConst.sec_id < 9)
        {
            AppConst.cate_id = AppConst.cate_blhxz;
            Util.ResType = "BTown";
            JsonData json = new JsonData();
            json["sec_id"] = AppConst.sec_id;
            NativeManager.TAStatisticFunc("bplay_sec", json);
            UnitySingleton<ResLoadingManager>.Instance.ShowLoadingImg();
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownLoading", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            });
        }
        else if (AppConst.sec_id <= sceneBtns.Length - 1) //小镇以外的场景
        {
            if (AppConst.sec_id == 9) //跳转英语
            {
                AppConst.cate_id = 1;
                Util.SubjectType = Util.Subject.YY;
                JsonData json = new JsonData();
                json["cate_id"] = AppConst.cate_id.ToString();
                NativeManager.TAStatisticFunc("bplay_cate", json);
            }
            else if (AppConst.sec_id == 10) //跳转拼音
            {
                AppConst.cate_id = AppConst.cate_py;
                Util.SubjectType = Util.Subject.PY;
                JsonData json = new JsonData();
                json["cate_id"] = AppConst.cate_id.ToString();
                NativeManager.TAStatisticFunc("bplay_cate", json);
            }
            else if (AppConst.sec_id == 11) //跳转数学
            {
                AppConst.cate_id = AppConst.cate_sx;
                Util.SubjectType = Util.Subject.SX;
                JsonData json = new JsonData();
                json["cate_id"] = AppConst.cate_id.ToString();
                NativeManager.TAStatisticFunc("bplay_cate", json);
            }
            else //熟字  !!! 之后若增加  目前 除了小镇、拼音、数学、英语以外 默认跳转熟字
            {
                AppConst.cate_id = AppConst.cate_sz;
                Util.SubjectType = Util.Subject.SZ;
                JsonData json = new JsonData();
                json["cate_id"] = AppConst.cate_id.ToString();
                NativeManager.TAStatisticFunc("bplay_cate", json);
            }
            SceneManager.LoadSceneAsync("MainScene").completed += (AsyncOperation a) =>
            {

            };
        }
        else
        {
            Video();
        }
    }

    /// <summary>
    /// Stops the music while the native window is open. NativeCallBackFunc restarts it when the
    /// window reports cb_open_native_window. The method name passed as a string must keep matching.
    /// </summary>
    private void UserCenter(){
        UnitySingleton<SoundManager>.Instance.StopSceneSound();
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["window_name"] = "user_center";
        dict["cate_id"] = AppConst.cate_id.ToString();
        NativeManager.NativeFunc("open_native_window",gameObject.name,"NativeCallBackFunc", dict);
    }

    private void Video()
    {
        // Shares NativeCallBackFunc with UserCenter, so closing the video list also restarts the
        // town music.
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict["window_name"] = "video_list";
        dict["cate_id"] = AppConst.cate_id.ToString();
        NativeManager.NativeFunc("open_native_window", gameObject.name, "NativeCallBackFunc", dict);
    }

    private void Home()
    {
        // Reset so the next town entry starts from the default scroll position.
        isFirstEnter = true;
        UnitySingleton<GameManager>.Instance.Return(AppConst.cate_blhxz);
    }

    private void NativeCallBackFunc(string content)
    {
        // Only content containing "type" is parsed, so null or unrelated strings are ignored
        // without reaching JsonMapper.
        if (content != null && content.Contains("type"))
        {
            JsonData json = (JsonData)JsonMapper.ToObject(content);
            if (json != null)
            {
                if ("cb_open_native_window".Equals((string)json["type"]))
                {
                UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_homme_bkg", 1, true);
                }
            }
        }
    }
}
