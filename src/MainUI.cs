/*
 * Runs the level-select screen: wires its buttons, shows a lock overlay and sprite per level, and
 * on first entry loads a cached asset bundle behind a loading screen. When GameInstance.IsPlatform
 * is true, most actions become JSON messages sent through NativeManager.callNativeFunc, which name
 * this GameObject and usually a callback method that later receives the native reply as a JSON
 * string. Entering a level takes two steps: OnClickLevel asks for the level's status and
 * CallBackEnterLevel loads the scene or opens a pay panel. The isClick flag blocks level and game
 * taps while such a request or the first load is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using SDK;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class MainUI : MonoBehaviour
{
    public AudioClip bgClip;
    /// <summary>
    /// Sprite shown on each level number while that level is locked; indexed in step with numList
    /// and openList, so entry i belongs to level i+1.
    /// </summary>
    public List<Sprite> defaultList;
    /// <summary>
    /// Sprite shown on each level number once that level is open, with the same indexing as
    /// defaultList.
    /// </summary>
    public List<Sprite> openList;
    public List<Image> numList;
    /// <summary>
    /// Each button's name is passed to OnClickLevel, which loads the scene of that name and parses
    /// the text after its first five characters as the level id.
    /// </summary>
    public List<Button> levelBtnList;
    public Button userBtn;
    public Button shareBtn;
    
    
    public Button gameBtn;
    public Button practiceBtn;
    public Scrollbar scrollbar;
    /// <summary>
    /// Name of the level last requested, kept so that replies arriving later in CallBackEnterLevel,
    /// NativeCallBackShareLevel and Statistic know which scene to use.
    /// </summary>
    private string clickLevel;
    
    // 小电视
    public Button tvBtn;
    
    //灯
    public Button lightBtn;
    public List<GameObject> lightList;
    /// <summary>
    /// True while the light is switched on; flipped by OnClickLight.
    /// </summary>
    private bool lightState;
    public SkeletonGraphic lightSkeletonGraphic;
    public GameObject starObj;
    public GameObject lightObj;

    //Content
    public GameObject content;

    /// <summary>
    /// Parent of the overlays Lock1, Lock2 and so on, looked up by name; overlay Lock(i+1) belongs
    /// to numList[i].
    /// </summary>
    public GameObject lockFrame;
    
    //加载界面
    public Loading loading;

    private bool isMove;
    /// <summary>
    /// Gate for level and game taps: set while a level status request or the first bundle load is
    /// pending, cleared by CallBackEnterLevel or at the end of LoadScene.
    /// </summary>
    private bool isClick;
    AsyncOperation ao;
    private void Start()
    {
        
        Debug.Log(gameObject.name);
        
        
        if (GameInstance.Instance.IsPlatform)
        {
            // Handshake with the native side, whose reply is expected at CallBackInit on this
            // object; the lock-state request is sent right after it.
            JsonData jsonData = new JsonData();
            jsonData["type"] = "init";
            jsonData["goName"] = gameObject.name;
            jsonData["funcName"] = "CallBackInit";
            string sendStr = jsonData.ToJson();
            Debug.Log(sendStr);
            NativeManager.callNativeFunc(sendStr);
            LockState();
        }

        // When IsPlatform is false every level is treated as open: all twelve overlays are hidden
        // and the open sprites shown, so lockFrame needs children Lock1 to Lock12 and numList and
        // openList need at least twelve entries.
        if (!GameInstance.Instance.IsPlatform)
        {
            for (int i = 0; i < 12; i++)
            {
                lockFrame.transform.Find("Lock" + (i + 1)).gameObject.SetActive(Convert.ToBoolean(0));
                numList[i].sprite = openList[i];
                numList[i].SetNativeSize();
            }
        }
        
        
        
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        for (var i = 0; i < levelBtnList.Count; i++)
        {
            levelBtnList[i].interactable = false;
            levelBtnList[i].interactable = true;
            // Copy the name per iteration: a for loop shares one variable across iterations, so
            // capturing i instead would leave it equal to levelBtnList.Count by the time any
            // listener runs.
            var tempName = levelBtnList[i].name;
            levelBtnList[i].onClick.AddListener(delegate { OnClickLevel(tempName); });
        }
        gameBtn.onClick.AddListener(OnClickGame);
        userBtn.onClick.AddListener(OnClickUser);
        tvBtn.onClick.AddListener(OnClickTV);
        practiceBtn.onClick.AddListener(OnClickPractice);
        
        // A level name left in GameInstance is entered straight away, going through the same
        // status check as a tap.
        if (GameInstance.Instance.NextLevelName != null)
        {
            OnClickLevel(GameInstance.Instance.NextLevelName);
        }
        // First entry only: if GameInstance.GetVersion differs from the version field, the bundle
        // cache is cleared, the new version stored and the loading screen shown while LoadScene
        // fetches a fresh copy; otherwise the bundle loads without it. isClick stays true until
        // LoadScene ends.
        if (GameInstance.Instance.IsFirst)
        {
            if (GameInstance.Instance.GetVersion() != version)
            {
                loading.gameObject.SetActive(true);
                Caching.ClearCache();
                PlayerPrefs.SetString("Version",version.ToString());
            }
            else
            {
                loading.gameObject.SetActive(false);
            }
            
            isClick = true;
            StartCoroutine(LoadScene());
            GameInstance.Instance.IsFirst = false;
        }
        else
        {
            loading.gameObject.SetActive(false);
        }
        
    }
    
    string version = "2018/8/6";
    /// <summary>
    /// Base URL of StreamingAssets for each platform: on iOS the Raw folder inside the app, on
    /// Android the assets folder inside the APK addressed as a jar URL, elsewhere the project's
    /// StreamingAssets folder as a plain path.
    /// </summary>
    public string AppContentPath()
    {
        string path = string.Empty;
        switch (Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                path = "file://" + Application.dataPath + "/Raw/";
                break;
            case RuntimePlatform.Android:
                path = "jar:file://" + Application.dataPath + "!/assets/";
                break;
            default:
                path = Application.dataPath + "/StreamingAssets/";
                break;
        }
        return path;
    }
    
    /// <summary>
    /// Downloads scene.unity3d into the cache, or reads it from there. Taps are re-enabled once
    /// the load has finished, whether or not it reports an error.
    /// </summary>
    IEnumerator LoadScene()
    {
        // Version 0 makes the cache reuse any stored copy, so a changed bundle is only fetched
        // again after the cache clear done in Start.
        WWW www2 = WWW.LoadFromCacheOrDownload(AppContentPath() + "scene.unity3d", 0);
        loading.StartLoading();
        yield return www2;
        if (www2.error == null)
        {
            // Complete is only called when the loading screen was made visible in Start, that is
            // after a version change.
            if (loading.gameObject.activeSelf)
            {
                loading.Complete();
            }
            isClick = false;
            AssetBundle bundle = www2.assetBundle;
            www2.Dispose();
        }
        else
        {
            Debug.Log(www2.error);
            loading.gameObject.SetActive(false);
            isClick = false;
            www2.Dispose();
        }
    }

    

    void Update()
    {
        if(ao != null)
        {
            
        }
    }


    
    /// <summary>
    /// Asks the native side which levels are locked; the answer arrives at CallBackLevelLock. Sent
    /// after init and again after a userCenter reply.
    /// </summary>
    private void LockState()
    {
        JsonData jsonData = new JsonData();
        jsonData["type"] = "LevelLock";
        jsonData["goName"] = gameObject.name;
        jsonData["funcName"] = "CallBackLevelLock";
        string sendStr = jsonData.ToJson();
        NativeManager.callNativeFunc(sendStr);
    }

    /// <summary>
    /// The reply carries a result array where entry i holds key LevelLock(i+1), nonzero meaning
    /// locked. For example result [{LevelLock1:0},{LevelLock2:1}] shows level 1 with its open
    /// sprite and level 2 covered by Lock2 with its default sprite. Replies without the text type
    /// are ignored.
    /// </summary>
    public void CallBackLevelLock(string content)
    {
        if(content != null && content.Contains("type"))
        { 
            var jsonData = JsonMapper.ToObject(content);  //类型转换成JsonData  
            if (jsonData != null)
            {
                Debug.Log("Json");
                if ("LevelLock".Equals((string)jsonData["type"]))
                {
                    for (int i = 0; i < jsonData["result"].Count; i++)
                    {
                        // The explicit int cast on JsonData requires the value to be stored as an
                        // integer in the JSON.
                        int isLock = (int)jsonData["result"][i]["LevelLock"+(i+1)];
                        lockFrame.transform.Find("Lock"+(i+1)).gameObject.SetActive(Convert.ToBoolean(isLock));
                        
                        if (Convert.ToBoolean(isLock))
                        {
                            numList[i].sprite = defaultList[i];
                            numList[i].SetNativeSize();
                        }
                        else
                        {
                            numList[i].sprite = openList[i];
                            numList[i].SetNativeSize();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts the balloon game scene, unless a level request or the first bundle load is still
    /// pending.
    /// </summary>
    private void OnClickGame()
    {
        if (isClick)
        {
            return;
        }
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        ao = SceneManager.LoadSceneAsync("Game_Balloon");
        ao.completed += Complete;
    }

    void Complete(AsyncOperation asyncOperation)
    {
        
    }
    /// <summary>
    /// Asks the native side to play video; the reply at CallBackPlayVideo sends a VideoCenter
    /// statistic event.
    /// </summary>
    private void OnClickTV()
    {
        if (isMove)
        {
            return;
        }
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        JsonData jsonData = new JsonData();
        jsonData["type"] = "playVideo";
        jsonData["goName"] = gameObject.name;
        jsonData["funcName"] = "CallBackPlayVideo";
        string sendStr = jsonData.ToJson();
        NativeManager.callNativeFunc(sendStr);
    }

    /// <summary>
    /// Opens the practice panel as a sibling of this screen; with stretched anchors the zero
    /// sizeDelta makes it cover the parent exactly.
    /// </summary>
    private void OnClickPractice()
    {
        
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        GameObject practice = Instantiate(Resources.Load("PracticePanel")) as GameObject;
        practice.transform.SetParent(gameObject.transform.parent);
        practice.transform.localPosition = Vector3.zero;
        practice.transform.localScale = new Vector3(1,1,1);
        practice.GetComponent<RectTransform>().sizeDelta = new Vector2(0,0);
    }
    

    /// <summary>
    /// The reply content is ignored; only the statistic event is sent.
    /// </summary>
    public void CallBackPlayVideo(string content)
    {
        if (GameInstance.Instance.IsPlatform)
        {
            JsonData jsonData = new JsonData();
            jsonData["type"] = "statistic";
            jsonData["goName"] = gameObject.name;
            JsonData data = new JsonData();
            jsonData["data"] = data;
            data["s1"] = "VideoCenter";
            string sendStr = jsonData.ToJson();
            Debug.Log("statistic--------" + sendStr);
            NativeManager.callNativeFunc(sendStr);
        }
    }

    /// <summary>
    /// Toggles the light: switching on plays stand_dark once on track 1 and shows the star and
    /// light objects; switching off loops stand and hides them. On a platform build each toggle
    /// also sends a Light statistic event.
    /// </summary>
    private void OnClickLight()
    {
        if (isMove)
        {
            return;
        }
        UnitySingleton<SoundManager>.Instance.PlayOperateSound("开灯关灯");
        if (lightState)
        {
            lightState = false;
            lightSkeletonGraphic.AnimationState.SetAnimation(1,"stand",true);
            starObj.SetActive(false);
            lightObj.SetActive(false);
        }
        else
        {
            lightSkeletonGraphic.AnimationState.SetAnimation(1,"stand_dark",false).Complete += delegate(TrackEntry entry){};
            lightState = true;
            starObj.SetActive(true);
            lightObj.SetActive(true);
        }
        if (GameInstance.Instance.IsPlatform)
        {
            JsonData jsonData = new JsonData();
            jsonData["type"] = "statistic";
            jsonData["goName"] = gameObject.name;
            JsonData data = new JsonData();
            jsonData["data"] = data;
            data["s1"] = "Light";
            string sendStr = jsonData.ToJson();
            Debug.Log("statistic--------" + sendStr);
            NativeManager.callNativeFunc(sendStr);
        }
    }

    /// <summary>
    /// Sends a share request with an empty scene value; the reply is only logged by
    /// NativeCallBackShare.
    /// </summary>
    private void OnClickShare()
    {
        JsonData jsonData = new JsonData();
        jsonData["type"] = "share";
        jsonData["goName"] = gameObject.name;
        jsonData["funcName"] = "NativeCallBackShare";
        JsonData data = new JsonData();
        jsonData["data"] = data;
        data["scence"] = "";
        string sendStr = jsonData.ToJson();
        Debug.Log("Share----------" + sendStr);
        NativeManager.callNativeFunc(sendStr);
        
    }

    void NativeCallBackShare(string content)
    {
        Debug.Log("分享："+content);
    }
    
    /// <summary>
    /// Android goes straight to the user center; other platforms first open LockPanel, whose
    /// LockManager calls UserCenterFunc through OnUserCenter.
    /// </summary>
    private void OnClickUser()
    {
        if (isMove)
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            UserCenterFunc();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            var lockObj =
                Instantiate(Resources.Load("LockPanel") as GameObject, Vector3.zero, transform.rotation, transform);
            lockObj.transform.localPosition = Vector3.zero;
            lockObj.name = "LockGO";
            lockObj.GetComponent<LockManager>().OnUserCenter = delegate { UserCenterFunc(); };
        }
        else
        {
            var lockObj =
                Instantiate(Resources.Load("LockPanel") as GameObject, Vector3.zero, transform.rotation, transform);
            lockObj.transform.localPosition = Vector3.zero;
            lockObj.name = "LockGO";
            lockObj.GetComponent<LockManager>().OnUserCenter = delegate { UserCenterFunc(); };
        }
    }

    /// <summary>
    /// Opens the native user center; its reply comes back at CallBackUserCenter.
    /// </summary>
    public void UserCenterFunc()
    {
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        JsonData jsonData = new JsonData();
        jsonData["type"] = "userCenter";
        jsonData["goName"] = gameObject.name;
        jsonData["funcName"] = "CallBackUserCenter";
        string sendStr = jsonData.ToJson();
        Debug.Log(sendStr);
        NativeManager.callNativeFunc(sendStr);
    }

    /// <summary>
    /// A userCenter reply triggers LockState again so the overlays reflect any change in which
    /// levels are locked.
    /// </summary>
    private void CallBackUserCenter(string content)
    {
        Debug.Log("CallBack------------" + content);
        if(content != null && content.Contains("type"))
        {
            var jsonData = JsonMapper.ToObject(content);  //类型转换成JsonData  
            if (jsonData != null)
            {
                Debug.Log("Json");
                if ("userCenter".Equals((string)jsonData["type"]))
                {
                    LockState();
                }
            }
        }
    }
    
    /// <summary>
    /// On a platform build the scene is not loaded here: the level id goes to the native side and
    /// CallBackEnterLevel decides. Otherwise the scene loads at once and isClick stays set, so
    /// further taps are ignored while leaving.
    /// </summary>
    public void OnClickLevel(string name)
    {
        if (isClick)
        {
            return;
        }
        clickLevel = name;
        isClick = true;
        if (GameInstance.Instance.IsPlatform)
        {
            JsonData jsonData = new JsonData();
            jsonData["type"] = "getLevelStatus";
            jsonData["goName"] = gameObject.name;
            jsonData["funcName"] = "CallBackEnterLevel";
            JsonData date = new JsonData();
            jsonData["data"] = date;
            // The level id is the button name after its first five characters, so a name like
            // Level3 sends 3; int.Parse throws if that remainder is not a number.
            date["scenceId"] = int.Parse(name.Substring(5));
            string sendStr = jsonData.ToJson();
            Debug.Log(sendStr);
            NativeManager.callNativeFunc(sendStr);
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.StopAllSound();
            ao = SceneManager.LoadSceneAsync(clickLevel);
            Statistic();
        }
    }

    /// <summary>
    /// Handles getLevelStatus replies and is also the callback for shareUnlock and pay requests.
    /// Result 0 logs a statistic and loads clickLevel; result 2 plays a sound and opens PayPanel;
    /// any other result only logs. isClick is cleared first so the user can tap again whatever the
    /// outcome.
    /// </summary>
    private void CallBackEnterLevel(string content)
    {
        isClick = false;
        Debug.Log("CallBack------------" + content);
        if(content != null && content.Contains("type"))
        {
            var jsonData = JsonMapper.ToObject(content);  //类型转换成JsonData  
            if (jsonData != null)
            {
                Debug.Log("Json");
                if ("getLevelStatus".Equals((string)jsonData["type"]))
                {
                    if ((int)jsonData["result"] == 0)
                    {
                        Debug.Log("可以进入场景");
                        Statistic();
                        UnitySingleton<SoundManager>.Instance.StopAllSound();
                        ao = SceneManager.LoadSceneAsync(clickLevel);
                    }
                    else if (2 == (int)jsonData["result"])
                    {
                        UnitySingleton<SoundManager>.Instance.PlayOperateSound("need_parent");
                        int price = (int)jsonData["price"];
                        int payNum = (int)jsonData["payNum"];
                        Debug.Log("不可以进入场景");
                        // PayPanel is expected to hold, under its second child, objects named
                        // Price, Text and ShareBtn. All children of Price are hidden and Text
                        // shows payNum.
                        var payObj =
                            Instantiate(Resources.Load("PayPanel") as GameObject, Vector3.zero, transform.rotation,
                                transform);
                        payObj.transform.localPosition = Vector3.zero;
                        
                        payObj.name = "PayGO";
                        GameObject price_Go = payObj.transform.GetChild(1).Find("Price").gameObject;
                        for (int i = 0; i < price_Go.transform.childCount; i++)
                        {
                            GameObject childGo = price_Go.transform.GetChild(i).gameObject;
                            childGo.SetActive(false);
                        }
                        
                        var tempText = payObj.transform.GetChild(1).Find("Text").gameObject.GetComponent<Text>();
                        tempText.text = payNum.ToString();
                        
                        Button shareBtn = payObj.transform.GetChild(1).Find("ShareBtn").GetComponent<Button>();
                        if (shareBtn != null)
                        {
                            if (1 == (int) jsonData["result"])
                            {
                                shareBtn.gameObject.SetActive(true);
                                shareBtn.GetComponent<MoveUnlock>().OnMoveHandler = delegate { OnClickShareLevel(); };
                            }
                            else
                            {
                                shareBtn.gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        Debug.Log("网络错误！！！");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Requests unlocking clickLevel by sharing; the reply goes to CallBackEnterLevel, so the level
    /// loads only if it comes back as a getLevelStatus reply with result 0.
    /// </summary>
    void OnClickShareLevel()
    {
        JsonData jsonData = new JsonData();
        jsonData["type"] = "shareUnlock";
        jsonData["goName"] = gameObject.name;
        jsonData["funcName"] = "CallBackEnterLevel";
        JsonData date = new JsonData();
        jsonData["data"] = date;
        date["scenceId"] = int.Parse(clickLevel.Substring(5));
        string sendStr = jsonData.ToJson();
        Debug.Log("Share----------" + sendStr);
        NativeManager.callNativeFunc(sendStr);
    }

    /// <summary>
    /// Loads clickLevel when a shareLevel reply reports result 1; other replies are ignored.
    /// </summary>
    public void NativeCallBackShareLevel(string content)
    {
        if (content != null && content.Contains("type"))
        {
            var jsonData = JsonMapper.ToObject(content);  //类型转换成JsonData  
            if (jsonData != null)
            {
                Debug.Log("Json");
                if ("shareLevel".Equals((string) jsonData["type"]))
                {
                    if (1 == (int) jsonData["result"])
                    {
                        UnitySingleton<SoundManager>.Instance.StopAllSound();
                        ao = SceneManager.LoadSceneAsync(clickLevel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends a pay request whose reply is handled by CallBackEnterLevel like a level status check.
    /// </summary>
    public void Pay()
    {
        JsonData jsonData = new JsonData();
        jsonData["type"] = "pay";
        jsonData["goName"] = gameObject.name;
        jsonData["funcName"] = "CallBackEnterLevel";
        string sendStr = jsonData.ToJson();
        Debug.Log("Right----------" + sendStr);
        NativeManager.callNativeFunc(sendStr);
    }
    /// <summary>
    /// Reports entry into clickLevel as a MathPlay event with the level id text in s2, for example
    /// 3 for a level named Level3.
    /// </summary>
    private void Statistic()
    {
        JsonData jsonData = new JsonData();
        jsonData["type"] = "statistic";
        jsonData["goName"] = gameObject.name;
        JsonData data = new JsonData();
        jsonData["data"] = data;
        data["s1"] = "MathPlay";
        data["s2"] = clickLevel.Substring(5);
        string sendStr = jsonData.ToJson();
        Debug.Log("statistic--------" + sendStr);
        NativeManager.callNativeFunc(sendStr);
    }
}
