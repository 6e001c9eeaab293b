/*
 * Drives the category menu: each button picks a category, records it in shared static state, logs
 * statistics and asks the native host whether that category may be opened. Requests go out as JSON
 * strings through NativeManager.callNativeFunc, each naming this GameObject and callBackFunc as
 * the reply target. Replies come back to callBackFunc, which hides lock icons or loads the submenu
 * scene. Start turns on the locks of items 2 to 7 first through InitLock, so those items stay
 * locked until a status reply clears them. GetPid links an item index to the product id used in
 * both directions.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class SightWordMenuManager : MonoBehaviour
{

    public Button[] buttons;
    public AudioClip audioClip;
    public AudioSource btnClickAudio;
    public GameObject contentGO;
    public GameObject outLine;
    public GameObject recommendGO;
    public GameObject Icon;
    public Button activityBtn;
    /// <summary>
    /// Static flags outlive this component; the two Enabled flags decide in ShowRecommendBtn and
    /// ShowActivityBtn whether those buttons appear.
    /// </summary>
    public static bool touchingLock = true;
    public static bool showRecommendEnabled = false;
    public static bool showActivityEnabled = false;
    /// <summary>
    /// Toggle state for ShowOutLine; true means the outline is hidden and the next call will show
    /// it.
    /// </summary>
    bool showOutLine;
    void Start()
    {
        showOutLine = true;
        UnitySingleton<SoundManager>.Instance.PlayBackSound(SW_Const.abSound, "bgm_menu");
        for (int i = 0; i < buttons.Length; i++)
        {
            Button btn = buttons[i];
            if (btn != null)
            {
                // Copied into a local so each lambda captures its own value rather than the shared
                // loop variable; the value passed is the button position plus one.
                int index = i+1;
                btn.onClick.AddListener(() => {
                    SetCurrentScene(index);
                });
            }
        }
        InitLock();
        // Passing null hides the recommend button at start regardless of showRecommendEnabled.
        ShowRecommendBtn(null);
        ShowActivityBtn();
        GetRecommendStatus();
    }

    /// <summary>
    /// Locks items 2 to 7 at once, then asks the host for every lock status of the current cate_id;
    /// the status handling in callBackFunc only ever hides locks, so an item not reported with
    /// status 1 stays locked.
    /// </summary>
    public void InitLock(){
        for(int i = 2;i < 8;i++){
            contentGO.transform.Find("Item" + i).Find("Lock").gameObject.SetActive(true);
        }
        JsonData jd = new JsonData
        {
            ["type"] = "get_all_lock_status",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "callBackFunc",
            ["data"] = new JsonData()
        };
        jd["data"]["cate_id"] = AppConst.cate_id.ToString();
        string callStr = jd.ToJson();
        Debug.Log(callStr);
        NativeManager.callNativeFunc(callStr);

    }

    void GetRecommendStatus()
    {
        JsonData jd = new JsonData
        {
            ["type"] = "open_app_rec",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "callBackFunc",
            ["data"] = new JsonData()
        };
        jd["data"]["cate_id"] = AppConst.cate_id.ToString();

        string callStr = jd.ToJson();
        Debug.Log(callStr);
        NativeManager.callNativeFunc(callStr);
    }

    void ShowRecommendBtn(string iconUrl)
    {
        if (showRecommendEnabled && iconUrl != null)
        {
            recommendGO.SetActive(true);
            recommendGO.GetComponent<SW_RecommendIconManager>().Init(iconUrl);
        }
        else
        {
            recommendGO.SetActive(false);
        }
    }

    void ShowActivityBtn()
    {
        if (showActivityEnabled)
        {
            activityBtn.gameObject.SetActive(true);
        }
        else
        {
            activityBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Maps the index to a level name shared through YY_Util.levelName, with Number for anything
    /// outside 0 to 7; the scene is not loaded here but only when the host's one-scene status reply
    /// reports status 1.
    /// </summary>
    void SetCurrentScene(int index){
        btnClickAudio.Play();
        switch(index){
            case 0 : YY_Util.levelName = "Number";break;
            case 1 : YY_Util.levelName = "Animal";break;
            case 2 : YY_Util.levelName = "Color";break;
            case 3 : YY_Util.levelName = "Profession";break;
            case 4 : YY_Util.levelName = "Body";break;
            case 5 : YY_Util.levelName = "Fruit";break;
            case 6 : YY_Util.levelName = "Family";break;
            case 7 : YY_Util.levelName = "Cloth";break;
            default :YY_Util.levelName = "Number";break;
        }
        AppConst.sec_id = index;
        NativeManager.StatisticFunc("SceneEnter", YY_Util.levelName);

        JsonData jd = new JsonData();
        jd["sec_id"] = AppConst.sec_id.ToString();
        NativeManager.TAStatisticFunc("bplay_sec", jd);

        JsonData jdLock = new JsonData
        {
            ["type"] = "get_one_lock_status",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "callBackFunc",
            ["data"] = new JsonData()
        };
        // GetPid gives indexes 2 to 7 their own ids; any other index gets the all-content id.
        jdLock["data"]["pid"] = GetPid(index);
        jdLock["data"]["cate_id"] = AppConst.cate_id.ToString();
        jdLock["data"]["sec_id"] = AppConst.sec_id;
        string callStr = jdLock.ToJson();
        Debug.Log(callStr);
        NativeManager.callNativeFunc(callStr);
    }
    /// <summary>
    /// Asks the host to download or unlock the content for index; a callBackDownloadStatus reply
    /// with status 1 then loads the submenu scene.
    /// </summary>
    public void DownloadLock(int index){
        JsonData jd = new JsonData
        {
            ["type"] = "downloadLock",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "callBackFunc",
            ["data"] = new JsonData()
        };
        jd["data"]["pid"] = GetPid(index);

        string callStr = jd.ToJson();
        Debug.Log("downloadLock----------"+callStr);
        NativeManager.callNativeFunc(callStr);
    }

    /// <summary>
    /// Handles every host reply; content must contain the text type before it is parsed, and the
    /// type field picks the branch. Each of the four branches also stores the reply's userId in
    /// YYMainMenuManager.userId.
    /// </summary>
    void callBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);
        if (content != null && content.Contains("type"))
        {
            JsonData json = JsonMapper.ToObject(content);
            if (json != null)
            {
                Debug.Log("Json");
                if ("callBackUnity".Equals((string)json["type"]))
                {
                    // Restarts menu music and rebuilds locks from scratch, since InitLock relocks
                    // items 2 to 7 and asks the host again.
                    UnitySingleton<SoundManager>.Instance.PlayBackSound(SW_Const.abSound, "bgm_menu");
                    YYMainMenuManager.userId = (string)json["userId"];
                    InitLock();
                }
                else if ("callBackSceneStatus".Equals((string)json["type"]))
                {
                    Debug.Log(json["data"].ToJson());
                    YYMainMenuManager.userId = (string)json["userId"];

                    // Items 0 and 1 are skipped as free. For each paid item i the reply list is
                    // scanned; status 1 on the item's own pid, or on the all-content pid from
                    // GetPid(9), hides its lock. Example: one entry with the all-content pid and
                    // status 1 unlocks items 2 through 7 in a single pass.
                    for(int i = 0;i < 8;i++){

                        if(i < 2){
                            Debug.Log("Free");
                        }else{
                            for (int j = 0; j < json["data"].Count; j++)
                            {
                                Debug.Log(json["data"][j]["pid"]);
                                if(GetPid(i).Equals((string)json["data"][j]["pid"])){
                                    GameObject lockGO = contentGO.transform.Find("Item" + i).Find("Lock").gameObject;
                                    if(1 == (int)json["data"][j]["status"]){
                                        lockGO.SetActive(false);
                                    }
                                }else if(GetPid(9).Equals((string)json["data"][j]["pid"])){
                                    GameObject allLockGO = contentGO.transform.Find("Item" + i).Find("Lock").gameObject;
                                    if(1 == (int)json["data"][j]["status"]){
                                        allLockGO.SetActive(false);
                                    }
                                }
                            }
                        }
                    }
                }
                else if ("callBackOneSceneStatus".Equals((string)json["type"]))
                {
                    Debug.Log(json["data"].ToJson());
                    YYMainMenuManager.userId = (string)json["userId"];
                    // Status 1 means the chosen category may be entered; any other value only
                    // logs.
                    if (1 == (int)json["data"]["status"])
                    {
                        Debug.Log("可以进入场景");
                        YY_Util.LoadScene("SubmenuScene");
                    }
                    else
                    {
                        Debug.Log("不可以进入场景");
                    }
                }
                else if ("callBackDownloadStatus".Equals((string)json["type"]))
                {
                    YYMainMenuManager.userId = (string)json["userId"];
                    // Here status sits at the top level of the reply, not under data as in the
                    // one-scene reply.
                    if (1 == (int)json["status"])
                    {
                        Debug.Log("可以进入场景");
                        YY_Util.LoadScene("SubmenuScene");
                    }
                    else
                    {
                        Debug.Log("不可以进入场景");
                    }
                    
                }
            }
        }
    }

    /// <summary>
    /// Returns a distinct product id for indexes 2 to 7; every other index, including the 9 used in
    /// callBackFunc, yields the shared all-content id.
    /// </summary>
    public static string GetPid(int index){
        if(index == 2){
            return "com.selrizo.sightwords.colors";
        }else if(index == 3){
            return "com.selrizo.sightwords.jobs";
        }else if(index == 4){
            return "com.selrizo.sightwords.body";
        }else if(index == 5){
            return "com.selrizo.sightwords.fruit";
        }else if(index == 6){
            return "com.selrizo.sightwords.family";
        }else if(index == 7){
            return "com.selrizo.sightwords.clothes";
        }
        return "com.selrizo.sightwords.all";
    }

    /// <summary>
    /// Each call flips the outline between full and zero scale; only the call that shows it sends
    /// the ClickCourse statistic.
    /// </summary>
    public void ShowOutLine(){
        if(showOutLine){
            showOutLine = false;
            outLine.transform.localScale = Vector3.one;
            NativeManager.StatisticFunc("ClickCourse", "Course");
        }else{
            showOutLine = true;
            outLine.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Opens the main menu scene and, once it is open, calls ShowLRImage(false, false).
    /// </summary>
    public void Back(){
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYMainMenuScene", () => {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        });
    }
}
