/*
 * Runs the town menu: it keeps scroll position across scene loads, asks the native app whether a
 * scene is unlocked, and then opens it, downloads it, or shows a panel. Start resets the town's
 * shared flags, plays music and calls InitLock. The native reply arrives asynchronously in
 * nativeCallbackFunc, which finds this object by name. A tap goes through getUnlockTypeFunc, which
 * sends an unlockType request. The reply carries no scene id, so sceneFlag holds the pending scene
 * between the request and nativeCallbackFunc, which then calls showEnterBtn. The static sceneValue
 * and svContentX outlive scene loads so the menu can scroll back to where the player left.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
public class EnterSceneController : MonoBehaviour
{
    /// <summary>
    /// A nonzero value at Start means a scene was chosen before this load, so the saved scroll X is
    /// restored. Start then sets it back to 0.
    /// </summary>
    public static int sceneValue = 0;
    public GameObject touchImg;
    public GameObject clickGO;
    public GameObject mobileGO;
    public GameObject noNetGO;
    public GameObject netErrorGO;
    public GameObject userPanelGO;
    public GameObject spaceTipGO;
    public GameObject noDownloadGO;
    /// <summary>
    /// Becomes true only after the player accepts downloading over carrier data in confirmDownload.
    /// Start clears it.
    /// </summary>
    public static bool mobileDownload = false;

    public bool isNativeEnter = false;   //是否是Native进入的场景
    public bool needDownload;   //该场景是否是第三方请求资源
    public GameObject downloadorPayPanel;   //下载/付款   超市 考古 付费面板
    public GameObject supermarketLock;  //超市锁
    public GameObject kaoguLock;    //考古锁
    /// <summary>
    /// Start plays the AudioSource only while this static equals 1.
    /// </summary>
    public static int enterFlag = 1;

    /// <summary>
    /// The scene id of the current request. Native replies in nativeCallbackFunc act on it because
    /// most replies do not repeat the id.
    /// </summary>
    private int sceneFlag = 1;
    private float timer = 0f;

    public AudioSource audio;
    public static float svContentX = 0f;
    private float current_progress;

    void Start()
    {
        UnitySingleton<SoundManager>.Instance.PlaySceneSound("townaudio", "i_homme_bkg", 1, true);
        mobileDownload = false;

        sceneFlag = 1;
        audio = GetComponent<AudioSource>();
        timer = 0.5f;
        // Restores the scroll content to the X saved in showEnterBtn or statisticsFunc before the
        // previous scene was opened.
        if (EnterSceneController.sceneValue != 0)
        {
            transform.parent.localPosition = new Vector3(EnterSceneController.svContentX, transform.parent.localPosition.y, transform.parent.localPosition.z);
        }
        // Cleared so a later Start with no new selection does not restore a stale position.
        EnterSceneController.sceneValue = 0;
        //小镇重置回初始状态
        WorkRoomController.isBack = false;
        WorkRoomController.iceFlag = false;
        WorkRoomController.groundFlag = false;
        WorkRoomController.desertFlag = false;
        WorkRoomController.seaFlag = false;
        SpaceControlManager.taskCount = 0;
        SpaceControlManager.taskID = 0;

        if (EnterSceneController.enterFlag == 1)
        {
            audio.Play();
        }

        // Requests the lock state of every town scene. The answer comes back later as a
        // callBackSceneStatus message.
        InitLock();
    }

    /// <summary>
    /// Handles the answer to the carrier-data prompt that netCheckFunc shows. true records consent
    /// and opens TownLoading; false only hides the prompt.
    /// </summary>
    public void confirmDownload(bool tof)
    {
        touchImg.SetActive(false);
        mobileGO.SetActive(false);
        if (tof)
        {
            EnterSceneController.mobileDownload = true;
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownLoading", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });

        }
        else
        {
            EnterSceneController.mobileDownload = false;
            Debug.Log("取消下载");
        }
    }

    //显示准备进入场景
    public void showEnterBtn(int sceneV)
    {
        // Saved before leaving so the next Start of this menu can scroll back here.
        EnterSceneController.svContentX = transform.parent.localPosition.x;
        isNativeEnter = false;
        sceneFlag = sceneV;
        EnterSceneController.sceneValue = sceneV;
        clickGO.GetComponent<AudioSource>().Play();
        //现进入场景看文件夹 存在的话就再看zip文件 
        string sceneName = "cakescene";
        if (sceneV == 1)
        {
            sceneName = "cookscene";
        }
        else if (sceneV == 2)
        {
            sceneName = "teethscene";
        }
        else if (sceneV == 3)
        {
            sceneName = "firescene";
        }
        else if (sceneV == 4)
        {
            sceneName = "cakescene";
        }
        else if (sceneV == 5)
        {
            sceneName = "policescene";
        }
        else if (sceneV == 6)
        {
            sceneName = "supermarketscene";
        }
        else if (sceneV == 7)
        {
            sceneName = "kaoguscene";
        }
        else if (sceneV == 8)
        {
            sceneName = "outerspacescene";
        }
        else
        {
            sceneName = "CartoonBox";
            NativeManager.StatisticFunc("SceneBegin", sceneName); //场景开始
        }

        // Only 0 opens the native cartoon box. Other values outside 1 to 8 still reach the folder
        // check under the name CartoonBox.
        if (sceneV == 0)
        {//进入动画屋
            callJavaFunc();
            touchImg.SetActive(true);
        }
        else if (System.IO.Directory.Exists(Application.persistentDataPath + "/" + sceneName + "/") && !System.IO.File.Exists(Application.persistentDataPath + "/" + sceneName + ".zip"))
        {
            touchImg.SetActive(true);
            Application.LoadLevel("LoadingScene");
        }
        else
        {
            Debug.Log("下载场景");
            // Only Wi-Fi (2) starts the download at once. On carrier data (3), netCheckFunc has
            // already shown the prompt, and the choice arrives in confirmDownload. With no network
            // (1), the no-network tip is shown.
            if (netCheckFunc() == 2)
            {
                Debug.Log("---------------wifi 进入loading");
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownLoading", () =>
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                });

            }
            else
            {
                Debug.Log("非wifi。。。");

            }
        }
    }

    //call the java function
    public void callJavaFunc()
    {
        // Stops every sound before control passes to the native cartoon box. BeCallFunc restarts
        // the music when the native side returns.
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android, asks the current Unity activity to run openCartoonBox. Other platforms
            // only fall through.
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("openCartoonBox", "lyx");

                }
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

        }
        else
        {
            Debug.Log("unity");
        }
    }

    //call the c# function
    public void BeCallFunc(string _content)
    {
        Debug.Log("yeah!call back success!" + _content);
        touchImg.SetActive(false);
        //锁的状态刷新
        InitLock();
        UnitySingleton<SoundManager>.Instance.PlaySceneSound("townaudio", "i_homme_bkg", 1, true);
    }

    //判断网络
    private int netCheckFunc()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("--------------------没网络");
            mobileGO.SetActive(false);
            noNetGO.SetActive(true);
            return 1;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            Debug.Log("--------------------wifi");
            return 2;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("--------------------移动网络");
            touchImg.SetActive(true);
            noNetGO.SetActive(false);
            mobileGO.SetActive(true);
            return 3;
        }
        else
        {
            return 0;
        }
    }

    //隐藏提示页面
    public void tipHideFunc()
    {
        touchImg.SetActive(false);
        noNetGO.SetActive(false);
    }

    //进入场景安卓的使用
    public void getUnlockTypeFunc(int sceneV)
    {
        EnterSceneController.svContentX = transform.parent.localPosition.x;
        isNativeEnter = false;
        sceneFlag = sceneV;
        EnterSceneController.sceneValue = sceneV;

        string sceneName = "";
        if (sceneV == 1)
        {
            sceneName = "CookScene";
        }
        else if (sceneV == 2)
        {
            sceneName = "TeethScene";
        }
        else if (sceneV == 3)
        {
            sceneName = "FireScene";
        }
        else if (sceneV == 4)
        {
            sceneName = "CakeScene";
        }
        else if (sceneV == 5)
        {
            sceneName = "PoliceScene";
        }
        else if (sceneV == 6)
        {
            sceneName = "SupermarketScene";
        }
        else if (sceneV == 7)
        {
            sceneName = "KaoguScene";
        }
        else if (sceneV == 8)
        {
            sceneName = "OuterSpaceScene";
        }
        else
        {
            sceneName = "CartoonBox";
        }
        // Unlike showEnterBtn, this reports SceneBegin for every sceneV, not only CartoonBox.
        NativeManager.StatisticFunc("SceneBegin", sceneName); //场景开始

        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // For sceneV 6 this sends {"type":"unlockType","data":{"id":6}}. The reply
                    // lands in nativeCallbackFunc, which reads the id from sceneFlag.
                    JsonData json = new JsonData();
                    json["type"] = "unlockType";
                    json["data"] = new JsonData();
                    json["data"]["id"] = (int)sceneV;
                    string jsonStr = json.ToJson();
                    jo.Call("callApp", jsonStr);
                }
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            JsonData json = new JsonData();
            json["type"] = "unlockType";
            json["data"] = new JsonData();
            json["data"]["id"] = (int)sceneV;
            string jsonStr = json.ToJson();
        }
        else
        {
            // Outside Android and iPhone there is no native side, so the scene opens without an
            // unlock check.
            showEnterBtn(sceneV);
        }
    }

    //有权限时 取消验证按钮
    public void hasLoginFunc()
    {
        isNativeEnter = false;
        EnterSceneController.sceneValue = 0;
        userPanelGO.GetComponent<ParentLockManager>().lockType = 2;
        userPanelGO.GetComponent<ParentLockManager>().sceneId = sceneFlag;
        userPanelGO.GetComponent<ParentLockManager>().userCenterFunc();
    }
    public void hasShareFunc()
    {
        isNativeEnter = false;
        EnterSceneController.sceneValue = 0;
        userPanelGO.GetComponent<ParentLockManager>().lockType = 4;
        userPanelGO.GetComponent<ParentLockManager>().userCenterFunc();
    }

    /// <summary>
    /// Receives every native message for this object. It dispatches on "type", and for unlockType
    /// on data.type as well. In the login, share and download/pay cases, state 0 means the scene
    /// may open, state 1 shows a panel instead, and any other state does nothing.
    /// </summary>
    public void nativeCallbackFunc(string content)
    {
        JsonData json = (JsonData)JsonMapper.ToObject(content);
        if ("unlockType".Equals((string)json["type"]))
        {
            if ("ok".Equals((string)json["data"]["type"]))
            {
                showEnterBtn(sceneFlag);
            }
            else if ("login".Equals((string)json["data"]["type"]))
            {
                if ((int)json["data"]["state"] == 0)
                {
                    showEnterBtn(sceneFlag);
                }
                else if (1 == (int)json["data"]["state"])
                {
                    // Music stops and the parent-lock panel moves to pos1 with the login image.
                    // lockType 3 and sceneId tell ParentLockManager what the panel is for.
                    audio.Stop();
                    userPanelGO.SetActive(true);
                    userPanelGO.GetComponent<ParentLockManager>().allParentGO.transform.localPosition = userPanelGO.GetComponent<ParentLockManager>().pos1.transform.localPosition;
                    userPanelGO.GetComponent<ParentLockManager>().numParentGO.transform.localPosition = userPanelGO.GetComponent<ParentLockManager>().numPos1.transform.localPosition;
                    userPanelGO.GetComponent<ParentLockManager>().loginImg.SetActive(true);
                    userPanelGO.GetComponent<ParentLockManager>().icon1.SetActive(true);
                    userPanelGO.GetComponent<ParentLockManager>().lockType = 3;
                    userPanelGO.GetComponent<ParentLockManager>().sceneId = sceneFlag;
                }
            }
            else if ("share".Equals((string)json["data"]["type"]))
            {
                if ((int)json["data"]["state"] == 0)
                {
                    showEnterBtn(sceneFlag);
                }
                else if (1 == (int)json["data"]["state"])
                {
                    // Same as the login case, but uses pos2, the share image and lockType 5.
                    audio.Stop();
                    userPanelGO.SetActive(true);
                    userPanelGO.GetComponent<ParentLockManager>().allParentGO.transform.localPosition = userPanelGO.GetComponent<ParentLockManager>().pos2.transform.localPosition;
                    userPanelGO.GetComponent<ParentLockManager>().numParentGO.transform.localPosition = userPanelGO.GetComponent<ParentLockManager>().numPos2.transform.localPosition;
                    userPanelGO.GetComponent<ParentLockManager>().shareImg.SetActive(true);
                    userPanelGO.GetComponent<ParentLockManager>().icon2.SetActive(true);
                    userPanelGO.GetComponent<ParentLockManager>().lockType = 5;
                    userPanelGO.GetComponent<ParentLockManager>().sceneId = sceneFlag;
                }
            }
            else if ("townDownloadorPay".Equals((string)json["data"]["type"]))
            {
                if ((int)json["data"]["state"] == 0)
                {
                    // Only the supermarket (6) and dig (7) scenes have lock icons, so only those
                    // are hidden before entering.
                    if (sceneFlag == 6)
                    {
                        supermarketLock.SetActive(false);
                    }
                    else if (sceneFlag == 7)
                    {
                        kaoguLock.SetActive(false);
                    }
                    showEnterBtn(sceneFlag);
                }
                else if (1 == (int)json["data"]["state"])
                {
                    audio.Stop();
                    downloadorPayPanel.SetActive(true);
                    // The panel receives the adUrl string that the native reply carries.
                    downloadorPayPanel.GetComponent<DownloadorPayPanel>().Init((string)json["data"]["adUrl"]);
                }
            }
            else if ("callBackSceneStatus".Equals((string)json["data"]["type"]))
            {
                // allStatus is a list of {sceneId, lockStatus}. Entries for scenes other than 6
                // and 7 are ignored. Example:
                // [{"sceneId":6,"lockStatus":0},{"sceneId":7,"lockStatus":2}] hides the
                // supermarket lock and shows the dig lock, because any nonzero status shows it.
                for (var i = 0; i < json["data"]["allStatus"].Count; i++)
                {
                    if (6 == (int)json["data"]["allStatus"][i]["sceneId"])
                    {
                        if ((int)json["data"]["allStatus"][i]["lockStatus"] == 0)
                        {
                            supermarketLock.SetActive(false);
                        }
                        else
                        {
                            supermarketLock.SetActive(true);
                        }
                    }
                    else if (7 == (int)json["data"]["allStatus"][i]["sceneId"])
                    {
                        if ((int)json["data"]["allStatus"][i]["lockStatus"] == 0)
                        {
                            kaoguLock.SetActive(false);
                        }
                        else
                        {
                            kaoguLock.SetActive(true);
                        }
                    }
                }
            }
        }
        else if ("openScene".Equals((string)json["type"]))
        {
            Debug.Log("---------openScene");
            isNativeEnter = true;
            // Here "data" is the scene id itself, not an object. openScene goes straight to
            // showEnterBtn, skipping the unlock request.
            sceneFlag = (int)json["data"];
            showEnterBtn(sceneFlag);
        }
        else if ("openSceneFromUserCenter".Equals((string)json["type"]))
        {//解锁场景
            isNativeEnter = true;
            Debug.Log("---------EnterScene");
            sceneFlag = (int)json["data"];
            // Unlike openScene, this path asks the native app for unlock permission first.
            getUnlockTypeFunc(sceneFlag);
        }
    }

    //进入 家长中心
    public void userCenterFunc()
    {
        NativeManager.StatisticFunc("UserCenter", "click"); //家长中心点击

        isNativeEnter = false;
        sceneFlag = 1;
        EnterSceneController.sceneValue = 0;
        audio.Stop();
        touchImg.SetActive(true);

        userPanelGO.SetActive(true);
        userPanelGO.GetComponent<ParentLockManager>().allParentGO.transform.localPosition = userPanelGO.GetComponent<ParentLockManager>().pos1.transform.localPosition;
        userPanelGO.GetComponent<ParentLockManager>().numParentGO.transform.localPosition = userPanelGO.GetComponent<ParentLockManager>().numPos1.transform.localPosition;
        userPanelGO.GetComponent<ParentLockManager>().parentImg.SetActive(true);
        userPanelGO.GetComponent<ParentLockManager>().icon1.SetActive(true);

        userPanelGO.GetComponent<ParentLockManager>().lockType = 1;
    }

    //退出统计
    public void statisticsFunc(string str)
    {
        NativeManager.StatisticFunc("SceneBegin", str); //场景开始

        isNativeEnter = false;
        sceneFlag = 1;
        EnterSceneController.sceneValue = 0;
        if (str.Equals("OuterSpaceScene"))
        {//进入外太空打碎玻璃游戏
            EnterSceneController.sceneValue = 8;
            EnterSceneController.svContentX = transform.parent.localPosition.x;

            Debug.Log(EnterSceneController.svContentX);
            Application.LoadLevel("LoadingScene");
        }
        else
        {//返回国学主界面
            Application.LoadLevel("EnglishMenuScene");
        }
    }

    //访问场景解锁状态
    public void InitLock()
    {
        JsonData json = new JsonData();
        json["type"] = "getTownSceneStatus";
        json["goName"] = gameObject.name;
        json["funcName"] = "nativeCallbackFunc";
        string jsonStr = json.ToJson();
        Debug.Log(jsonStr);
        NativeManager.callNativeFunc(jsonStr);
    }

    public void hideSpaceTip()
    {
        spaceTipGO.SetActive(false);
    }

    private int version = 1;
    private string current_assetname = "";
}
