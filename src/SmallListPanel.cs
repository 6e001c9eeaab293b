/*
 * A Unity menu panel that shows four groups of level buttons (small, middle, big, synthesize) and
 * decides whether each level opens or must be bought. Each click stores the group and item in
 * SX_Util and keeps the level name in onClickLevelStr. Unlocked levels go to OnClickLevel; locked
 * ones go to Buy, which asks the native side for that item's status and answers through
 * OnClickLock. Lock state for all groups comes from the native side in CallBackLockState, which
 * fills buyList and redraws the open or closed icons. Static fields keep the scroll position and
 * the welcome-sound flag after this panel is destroyed on entering a level.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class SmallListPanel : MonoBehaviour
{
    public List<Button> smallList;
    public List<Button> middleList;
    public List<Button> bigList;
    public List<Button> synthesizeList;

    public List<Toggle> toggleList;

    public Button returnBtn;

    public Button userBtn;
    public Button videoBtn;

    public GameObject introduceObj;
    public Button introduceBtn;
    public Button introduceCloseBtn;

    public Text fpsText;


    public ScrollRect scrollRect;

    /// <summary>
    /// One flag per group in list order: 0 small, 1 middle, 2 big, 3 synthesize. All start false,
    /// so only the default-open buttons are usable until the native reply arrives.
    /// </summary>
    private List<bool> buyList = new List<bool>() { false, false, false, false };
    bool isClick = false;

    private string onClickLevelStr;
    /// <summary>
    /// Static so the position survives the panel being destroyed and rebuilt. It is reset to 0 only
    /// in OnClickReturn.
    /// </summary>
    public static float sx_ScrollRectX = 0;
    /// <summary>
    /// Static, so the welcome sound plays once per visit and not on every rebuild. OnClickReturn
    /// clears it so it plays again next time.
    /// </summary>
    private static bool isFirst;

    private void Start()
    {
        UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();

        if (!isFirst)
        {
            isFirst = true;
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "math_welcome"}, SoundType.Scene);
        }

        returnBtn.onClick.AddListener(OnClickReturn);
        userBtn.onClick.AddListener(OnClickUser);
        videoBtn.onClick.AddListener(OnClickVideo);
        for (int i = 0; i < smallList.Count; i++)
        {
            // Copied per iteration so each lambda keeps its own 1-based index. For example, the
            // third button gets 3.
            var index = i + 1;
            smallList[i].onClick.AddListener(() =>
            {
                SX_Util.SceneId = 1;
                SX_Util.ItemId = index;
                // Remembered because the purchase path opens the level later from OnClickLock.
                // OnClickLevel's completion handler also opens the panel by this name.
                onClickLevelStr = "smalllevel" + index;
                // The first two small levels are free. Index 1 or 2 opens directly, while index 3
                // and above need buyList[0].
                if(index<3 || buyList[0])
                    OnClickLevel("smalllevel" + index);
                else
                {
                    // Buy sends the SceneId and ItemId set just above, so those must be assigned
                    // before this call.
                    Buy();
                }
            });
        }

        for (int i = 0; i < middleList.Count; i++)
        {
            var index = i + 1;
            middleList[i].onClick.AddListener(() =>
            {
                SX_Util.SceneId = 2;
                SX_Util.ItemId = index;
                onClickLevelStr = "MiddleLevel" + index;
                if (buyList[1])
                    OnClickLevel("middlelevel" + index);
                else
                {
                    Buy();
                }
            });
        }
        for (int i = 0; i < bigList.Count; i++)
        {
            var index = i + 1;
            bigList[i].onClick.AddListener(() =>
            {
                SX_Util.SceneId = 3;
                SX_Util.ItemId = index;
                onClickLevelStr = "BigLevel" + index;
                if (buyList[2])
                    OnClickLevel("biglevel" + index);
                else
                {
                    Buy();
                }
            });
        }

        for (int i = 0; i < synthesizeList.Count; i++)
        {
            var index = i + 1;
            synthesizeList[i].onClick.AddListener(() =>
            {
                SX_Util.SceneId = 4;
                SX_Util.ItemId = index;
                onClickLevelStr = "Level" + index;
                if (buyList[3])
                    OnClickLevel("level" + index);
                else
                {
                    Buy();
                }
            });
        }

        // Draws a first state before the native reply arrives. The small group shows its first 2
        // buttons as open.
        LockState(smallList, buyList[0], 2);
        LockState(middleList, buyList[1]);
        LockState(bigList, buyList[2]);
        LockState(synthesizeList, buyList[3]);

        // Asynchronous: this object's name and the callback method name go to the native bridge,
        // and the result arrives in CallBackLockState.
        GetLockState();

        // Stores the horizontal position on every scroll so SetScrollPos can restore it when the
        // panel is created again.
        scrollRect.onValueChanged.AddListener((Vector2 v2) =>
        {
            sx_ScrollRectX = v2.x;
        });
        SetScrollPos();
        introduceBtn.onClick.AddListener(()=> {
            introduceObj.SetActive(true);
        });

        introduceCloseBtn.onClick.AddListener(() => {
            introduceObj.SetActive(false);
        });

        UnitySingleton<SoundManager>.Instance.PlayBackSound("SXSounds", "BGM");

    }

    public void SetScrollPos()
    {
        scrollRect.horizontalNormalizedPosition = sx_ScrollRectX;
    }

    private void Update()
    {

    }
    /// <summary>
    /// Each button needs its open indicator as child 0 and its closed indicator as child 1. Buttons
    /// with index below defaultOpen are always shown open. For example, with defaultOpen 2, buttons
    /// 0 and 1 are open even when lockState is false.
    /// </summary>
    private void LockState(List<Button> list, bool lockState, int defaultOpen = 0)
    {
        for (int i = 0; i < list.Count; i++)
        {
            var open = list[i].transform.GetChild(0).gameObject;
            var close = list[i].transform.GetChild(1).gameObject;

            if (i < defaultOpen || lockState)
            {
                open.SetActive(true);
                close.SetActive(false);
            }
            else
            {
                open.SetActive(false);
                close.SetActive(true);
            }

        }
    }

    private void OnClickReturn()
    {
        // Clears the static state so the next visit starts scrolled to the left and plays the
        // welcome sound.
        sx_ScrollRectX = 0;
        isFirst = false;
        UnitySingleton<GameManager>.Instance.Return(AppConst.cate_sx);
    }

    void GetLockState()
    {
        string _func = "get_all_lock_status";
        // The GameObject name tells the native side which object should receive the callback.
        string _obj = name;
        string _callback = "CallBackLockState";
        Dictionary<string, string> _parames = new Dictionary<string, string>();
        _parames.Add("cate_id", "4");
        NativeManager.NativeFunc(_func, _obj, _callback, _parames);
    }

    private void CallBackLockState(string content)
    {
        if (content == null)
            return;
        var data = JsonMapper.ToObject(content);
        if (data == null)
            return;
        // Entry i of sec_list sets buyList[i]. Only the status "success" unlocks a group, and any
        // other value locks it again.
        var list = data["data"]["sec_list"];
        for (int i = 0; i < list.Count; i++)
        {
            if ((string)list[i]["status"] == "success")
            {
                buyList[i] = true;
            }
            else
            {
                buyList[i] = false;
            }

        }

        // Redraws every group with the flags just received, using the same defaults as Start.
        LockState(smallList, buyList[0], 2);
        LockState(middleList, buyList[1]);
        LockState(bigList, buyList[2]);
        LockState(synthesizeList, buyList[3]);
    }
    private void OnClickUser()
    {
        UnitySingleton<SoundManager>.Instance.StopBackSound();
        string _func = "open_native_window";
        string _obj = name;
        string _callback = "CallBackUserCenter";

        Dictionary<string, string> _parames = new Dictionary<string, string>();
        _parames.Add("window_name", "user_center");

        NativeManager.NativeFunc(_func, _obj, _callback, _parames);
    }

    void OnUserCenter()
    {
    }
    /// <summary>
    /// Any non-null reply restarts the music and asks for lock state again, since purchases may
    /// have changed while the native window was open.
    /// </summary>
    void CallBackUserCenter(string content)
    {
        if (content != null)
        {
            UnitySingleton<SoundManager>.Instance.PlayBackSound("SXSounds", "BGM");
            GetLockState();
        }
    }

    void OnClickVideo()
    {
        UnitySingleton<SoundManager>.Instance.StopBackSound();
        string _func = "open_native_window";
        string _obj = name;
        string _callback = "CallBackUserCenter";

        Dictionary<string, string> _parames = new Dictionary<string, string>();
        _parames.Add("window_name", "video_list");
        _parames.Add("cate_id", "4");

        NativeManager.NativeFunc(_func, _obj, _callback, _parames);
    }

    private void Buy()
    {
        // Stops the scene sound before the native purchase flow takes over.
        UnitySingleton<SoundManager>.Instance.StopSceneSound();
        string _func = "get_one_lock_status";
        string _obj = name;
        string _callback = "OnClickLock";

        Dictionary<string, string> _parames = new Dictionary<string, string>();
        _parames.Add("cate_id", "4");
        _parames.Add("sec_id", SX_Util.SceneId.ToString());
        _parames.Add("item_id", SX_Util.ItemId.ToString());

        NativeManager.NativeFunc(_func, _obj, _callback, _parames);

    }

    public void OnClickLock(string content)
    {
        Debug.Log("get_one_lock_status------------------------:" + content);
        if (!string.IsNullOrEmpty(content))
        {
            var data = JsonMapper.ToObject(content);

            var t = (string)data["data"]["status"];
            // A "trial" status also lets the level open. Lock state is refreshed, then the
            // remembered onClickLevelStr is opened.
            if (t.Equals("success") || t.Equals("trial"))
            {
                GetLockState();
                OnClickLevel(onClickLevelStr);
            }

        }
    }

    /// <summary>
    /// 进入业务界面
    /// </summary>
    private void OnClickLevel(string panelName)
    {
        Debug.Log("panelName----------------:" + panelName);
        // Downloads the bundle named panelName plus "panel". Every progress report updates the
        // loader and sets its complete handler again. That handler opens the panel named by
        // onClickLevelStr, not panelName.
        UnitySingleton<DownloadManager>.Instance.Download("SX", new List<string>() { panelName + "panel" }, (float cur, float total) =>
        {
            UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
            UnitySingleton<ResLoadingManager>.Instance.complete = () =>
            {
                UnitySingleton<PanelManager>.Instance.OpenPanel(onClickLevelStr, (go) =>
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage();
                    // Destroying this panel runs OnDestroy, which frees memory and unloads this
                    // panel's bundle.
                    Destroy(gameObject);
                }, 0, true);
            };
        }, false);
    }

    private void OnDestroy()
    {
        Util.ClearMemory();
        // The bundle is unloaded by this GameObject's name, so the object name must match its
        // asset bundle name.
        UnitySingleton<ResourceManager>.Instance.UnloadAssetBundle(this.gameObject.name);
    }
}
