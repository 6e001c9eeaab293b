/*
 * Drives the character-learning list screen: a horizontal scroll of item buttons, each of which
 * opens a frame of word buttons, with lock overlays and learned marks filled in from native
 * replies. Start wires every button and then asks the native side for lock and progress state
 * through name-addressed callbacks (CallBackLockState, CallbackGetLearnProgress). It draws from
 * current values first and redraws when the replies arrive. Selection index and scroll offset live
 * in SZ_Util statics, so when the lock reply comes back SetScrollPos restores the scroll and
 * reopens the last chosen item. Item index i covers words i*10+1 to i*10+10, and each run of ten
 * items forms one section whose lock flag is lockState[i/10].
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
public class SZ_ListPanel : MonoBehaviour
{
    public Button returnBtn;
    public Button userBtn;
    public Button videoBtn;
    public Button copybookBtn;
    public Button frameClose;
    public Button reviewBtn;
    public Button introduceBtn;
    public Button closeIntroduceBtn;
    public Button pbBtn;

    public Toggle seeWords;
    public List<GameObject> itemList;
    public GameObject frameObj;
    public List<GameObject> wordsList;
    public List<Sprite> haveLearnSprList;
    public GameObject tipsObj;
    public GameObject introduceObj;
    public TextAsset textAsset;
    /// <summary>
    /// Static, so the welcome sound plays only on the first Start after launch or after the return
    /// button clears it; rebuilding the panel from other screens keeps it true.
    /// </summary>
    static bool isFirst;
    private void Awake()
    {
        // The word table is loaded before any item can open, since OnClickItem reads each word's
        // text from CSVManager; scrollRect is found here because Start and SetScrollPos both use
        // it.
        UnitySingleton<CSVManager>.Instance.LoadCSV(textAsset);
        scrollRect = gameObject.transform.Find("Scroll View").GetComponent<ScrollRect>();
    }
    void Start()
    {

        if (!isFirst)
        {
            isFirst = true;
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "welcome_shizi" }, SoundType.Scene);
        }
        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        // Every scroll move is stored in SZ_Util, so SetScrollPos can put a rebuilt list back at
        // the same offset.
        scrollRect.onValueChanged.AddListener((Vector2 v2) =>
        {
            SZ_Util.sz_ScrollRectX = v2.x;
        });
        UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();
        // Clearing the set lets practice panels send their start statistics again, since
        // SZ_Practice sends only when its key is missing from it.
        SZ_Util.SZProgress.Clear();
        UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_main");
        for (int i = 0; i < itemList.Count; i++)
        {
            // A fresh copy is captured per iteration; capturing i itself would hand every listener
            // the final loop value, itemList.Count.
            int index = i;
            itemList[index].GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickItem(index);
            });
        }

        for (int i = 0; i < wordsList.Count; i++)
        {
            int index = i;
            wordsList[index].GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickWords(index);
            });
        }

        frameClose.onClick.AddListener(() =>
        {
            // Shrinks the frame content to zero in 0.25 s and only then hides the frame;
            // OnClickItem reactivates it and scales it back to 1.
            frameObj.transform.GetChild(0).DOScale(new Vector3(0, 0), 0.25f).OnComplete(() =>
            {
                frameObj.SetActive(false);
            });
        });
        copybookBtn.onClick.AddListener(() =>
        {
            // Resetting the selection to -1 keeps SetScrollPos from reopening the word frame when
            // the list is rebuilt; the review, return, user and video actions do the same before
            // leaving.
            SZ_Util.sz_SelectIndex = -1;
            // This panel destroys itself only in the open callback, once the next panel exists.
            UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_Copybook", (go) =>
            {
                Destroy(this.gameObject);
            });
        });
        reviewBtn.onClick.AddListener(() =>
        {
            SZ_Util.sz_SelectIndex = -1;
            UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ReviewList", (go) =>
            {
                Destroy(gameObject);
            }, 0, false);
        });
        returnBtn.onClick.AddListener(() =>
        {
            SZ_Util.sz_SelectIndex = -1;
            // Return also forgets the scroll offset and re-arms the welcome sound for the next
            // visit.
            SZ_Util.sz_ScrollRectX = 0;
            isFirst = false;
            UnitySingleton<GameManager>.Instance.Return(AppConst.cate_sz);
        });
        seeWords.onValueChanged.AddListener((bool active) =>
        {
            // The toggle state is applied to the first grandchild of every item.
            for (int i = 0; i < itemList.Count; i++)
            {
                itemList[i].transform.GetChild(0).GetChild(0).gameObject.SetActive(active);
            }
        });
        userBtn.onClick.AddListener(OnClickUser);
        videoBtn.onClick.AddListener(OnClickVideo);

        // Both requests are answered later through native callbacks; LockState and LearnState draw
        // right away from the default lockState (all false) and current SZ_Util progress, then run
        // again when the replies come in.
        GetLockState();
        GetLearnProgress();
        LockState();
        LearnState();
        introduceBtn.onClick.AddListener(OnClickIntroduce);
        closeIntroduceBtn.onClick.AddListener(() => { introduceObj.SetActive(false); });
        // The button is hidden but still gets its listener, so activating it is all that is needed
        // to make it work.
        pbBtn.gameObject.SetActive(false);
        pbBtn.onClick.AddListener(() =>
        {
            UnitySingleton<PanelManager>.Instance.OpenPanel("PBList", (objPanel) =>
              {
                  Destroy(gameObject);
              });
        });

    }
    void OnClickIntroduce()
    {
        introduceObj.SetActive(true);
    }
    void Update()
    {

    }
    ScrollRect scrollRect;
    /// <summary>
    /// Runs after every lock reply, so lockState is fresh by the time a previously selected item is
    /// reopened through OnClickItem and its lock check.
    /// </summary>
    public void SetScrollPos()
    {
        scrollRect.horizontalNormalizedPosition = SZ_Util.sz_ScrollRectX;
        if (SZ_Util.sz_SelectIndex > -1)
        {
            OnClickItem(SZ_Util.sz_SelectIndex);
        }
    }
    /// <summary>
    /// Number just before the open item's first word: word button k maps to word wordsGroup + k +
    /// 1.
    /// </summary>
    int wordsGroup;
    void OnClickItem(int index)
    {
        SZ_Util.sz_SelectIndex = index;
        // Integer division picks the section: index 23 gives wordsGroup 230, SceneId 230 / 100 + 1
        // = 3 and ItemId 23 % 10 + 1 = 4; CeilToInt receives an already whole number.
        wordsGroup = index * 10;
        SZ_Util.SceneId = Mathf.CeilToInt(wordsGroup / 100) + 1;
        SZ_Util.ItemId = index % 10 + 1;
        // Item 0 skips both the in-production and lock checks.
        if (index > 0)
        {
            // Items from 50 onward only show a tip; lockState holds five flags, one per ten items.
            if (index >= 50)
            {
                StartCoroutine(ShowTips("小朋友不要着急哦，内容还在制作中", "inproduction"));
                return;
            }
            // 开始锁
            if (!lockState[Mathf.CeilToInt(wordsGroup / 100)])
            {
                // A locked section does not open; the native side is asked about this item and
                // answers through OnClickItemLock. The selection is cleared first, so the lock
                // refresh after a successful reply does not reopen the item through SetScrollPos.
                UnitySingleton<SoundManager>.Instance.StopSceneSound();
                SZ_Util.sz_SelectIndex = -1;
                string funcName = "get_one_lock_status";
                string objName = gameObject.name;
                string callBackName = "OnClickItemLock";
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("cate_id", "3");
                dic.Add("sec_id", SZ_Util.SceneId.ToString());
                dic.Add("item_id", SZ_Util.ItemId.ToString());
                NativeManager.NativeFunc(funcName, objName, callBackName, dic);
                return;
            }
            // 结束锁
        }
        // Progress is read at the section's first word (wordsGroup + 1, e.g. 231 for index 23) and
        // compared with the item's place in its section: index 23 needs 3 * 10 + 1 = 31 <= have +
        // 1, so have must reach 30.
        int have = SZ_Util.GetLearn(wordsGroup + 1);

        if (index % 10 * 10 + 1 > have + 1)
        {
            StartCoroutine(ShowTips("小朋友，你还没有学到这里哦！", "no_enter"));
            return;
        }
        // Kept for UpdateLearnState, which swaps this item's sprite once its last word is
        // finished.
        upateGroupObj = itemList[index];
        int learn = SZ_Util.GetLearn(index * 10 + 1);
        frameObj.SetActive(true);
        frameObj.transform.GetChild(0).DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack);
        for (int i = 1; i < wordsList.Count + 1; i++)
        {
            string wordsText = UnitySingleton<CSVManager>.Instance.GetWordsInfo(index * 10 + i, "Text");
            wordsList[i - 1].transform.GetChild(0).GetComponent<Text>().text = wordsText;
            Debug.Log("learn:" + learn + " index:" + (index * 10 + i));
            // Word n = index * 10 + i is marked once learn reaches n % 100, with 0 treated as 100:
            // for index 23, i = 5 gives 235, marked at learn >= 35; for index 9, i = 10 gives 100,
            // marked at learn >= 100.
            if ((index * 10 + i) % 100 == 0)
            {
                wordsList[i - 1].transform.GetChild(1).gameObject.SetActive(learn >= 100);
            }
            else
            {
                wordsList[i - 1].transform.GetChild(1).gameObject.SetActive(learn >= (index * 10 + i) % 100);
            }

        }
    }
    /// <summary>
    /// Native reply to the item lock query; "success" only refreshes lockState and opens nothing,
    /// so the item opens on the next tap once its section reads as unlocked.
    /// </summary>
    public void OnClickItemLock(string content)
    {
        if (!string.IsNullOrEmpty(content))
        {
            string state = (string)LitJson.JsonMapper.ToObject(content)["data"]["status"];

            if (state.Equals("success"))
            {
                GetLockState();
            }
        }
    }
    /// <summary>
    /// Word 1 opens at once with no download or checks. Other words are gated by progress; section
    /// positions below 5 download and open freely, and the rest wait for a native lock query
    /// answered by OnClickWordsLock.
    /// </summary>
    void OnClickWords(int index)
    {
        SZ_Util.SelectWords = wordsGroup + index + 1;
        if (SZ_Util.SelectWords == 1)
        {
            updateWordsObj = wordsList[index];
            UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ZI",
             (go) =>
             {
                 Destroy(gameObject);
             });
            return;
        }
        int have = SZ_Util.GetLearn(wordsGroup + 1);
        // Section position: word 237 gives 37 and opens only when have >= 36, so at most one word
        // past the recorded progress is reachable.
        int currentIndex = SZ_Util.SelectWords % 100;
        Debug.LogError("have:" + have + "cur:" + currentIndex);
        //学习完成第一个汉字显示
        if (currentIndex > have + 1)
        {
            StartCoroutine(ShowTips("小朋友，你还没有学到这里哦！", "no_enter"));
            return;
        }
        // Positions 0 to 4 pass, so words 1 to 4 of a section and each hundredth word (100, 200,
        // ...) download and open without a lock query.
        if (currentIndex < 5)
        {
            updateWordsObj = wordsList[index];
            // Only this word's resources are downloaded, keyed by its number; every progress
            // report sets ResLoadingManager.complete to a handler that opens SZ_ZI and destroys
            // this list.
            UnitySingleton<DownloadManager>.Instance.Download("SZ", new List<string> { (SZ_Util.SelectWords).ToString() }, (cur, total) =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                {
                    UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ZI",
                    (go) =>
                    {
                        Destroy(gameObject);
                    });
                };
            });
            return;
        }
        // The remaining words need a native lock check, which sends the section and item ids set
        // by OnClickItem, not the word number; scene sound stops first.
        UnitySingleton<SoundManager>.Instance.StopSceneSound();
        // 开始锁
        string funcName = "get_one_lock_status";
        string objName = gameObject.name;
        string callBackName = "OnClickWordsLock";
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("cate_id", "3");
        dic.Add("sec_id", SZ_Util.SceneId.ToString());
        dic.Add("item_id", SZ_Util.ItemId.ToString());
        NativeManager.NativeFunc(funcName, objName, callBackName, dic);
        // 结束锁
    }
    /// <summary>
    /// Both "success" and "trial" open the word, and "trial" also sets SZ_Util.Trial. The button is
    /// recovered as SelectWords - wordsGroup - 1, which reverses the numbering in OnClickWords, so
    /// wordsGroup must stay the same between query and reply.
    /// </summary>
    public void OnClickWordsLock(string content)
    {
        if (!string.IsNullOrEmpty(content))
        {
            string state = (string)LitJson.JsonMapper.ToObject(content)["data"]["status"];
            if (state.Equals("trial"))
            {
                SZ_Util.Trial = true;
            }
            if (state.Equals("success") || state.Equals("trial"))
            {
                GetLockState();
                updateWordsObj = wordsList[SZ_Util.SelectWords - wordsGroup - 1];
                UnitySingleton<DownloadManager>.Instance.Download("SZ", new List<string> { (SZ_Util.SelectWords).ToString() }, (cur, total) =>
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                    UnitySingleton<ResLoadingManager>.Instance.complete = () =>
                    {
                        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ZI",
                        (go) =>
                        {
                            Destroy(gameObject);
                        });
                    };
                });
            }
        }
    }
    /// <summary>
    /// An item is marked learned when its section's progress, rounded down to tens, passes the
    /// item's start in that section: item 12 reads GetLearn(121), where 30 gives 30 &gt; 20 and is
    /// marked, while 25 gives 20 &gt; 20 and is not. The sprite is haveLearnSprList[i / 10], one
    /// per section; unmarked items keep their current sprite.
    /// </summary>
    void LearnState()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (SZ_Util.GetLearn(i*10+1)/10*10 > i*10%100)
            {
                itemList[i].transform.GetChild(0).GetComponent<Image>().sprite = haveLearnSprList[Mathf.CeilToInt(i / 10)];
            }
        }
    }
    GameObject updateWordsObj;
    GameObject upateGroupObj;
    /// <summary>
    /// Needs updateWordsObj from OnClickWords and upateGroupObj from OnClickItem to be set. A word
    /// number ending in 0 is the item's last word, so the item also gets its section's learned
    /// sprite.
    /// </summary>
    public void UpdateLearnState()
    {
        updateWordsObj.transform.GetChild(1).gameObject.SetActive(true);
        if (SZ_Util.SelectWords % 10 == 0)
        {
            upateGroupObj.transform.GetChild(0).GetComponent<Image>().sprite = haveLearnSprList[Mathf.CeilToInt(wordsGroup / 100)];
        }
    }
    /// <summary>
    /// 获取学习进度
    /// </summary>
    void GetLearnProgress()
    {
        // Local progress comes from PlayerPrefs keys H_1 to H_5, one per section, and stays 0 when
        // a key is absent; it is sent as hz1 to hz5 in a get_progress request, and the reply is
        // routed by object and method name to CallbackGetLearnProgress.
        int[] learnIndex = new int[5];
        for (int i = 1; i <= 5; i++)
        {
            if (PlayerPrefs.HasKey("H_" + i))
            {
                learnIndex[i - 1] = PlayerPrefs.GetInt("H_" + i);
            }
        }
        JsonData data = new JsonData();
        data["type"] = "get_progress";
        data["obj_name"] = this.gameObject.name;
        data["func_name"] = "CallbackGetLearnProgress";
        data["data"] = new JsonData();
        data["data"]["cate_id"] = "3";
        data["data"]["progress"] = new JsonData();
        for (int i = 0; i < 5; i++)
        {
            data["data"]["progress"]["hz" + (i + 1)] = new JsonData();
            data["data"]["progress"]["hz" + (i + 1)] = learnIndex[i];
        }
        string json = data.ToJson();
        Debug.Log(json);
        NativeManager.callNativeFunc(json);
    }
    /// <summary>
    /// 回调 获取学习进度
    /// </summary>
    /// <param name="content"></param>
    public void CallbackGetLearnProgress(string content)
    {
        if (!string.IsNullOrEmpty(content))
        {
            JsonData data = LitJson.JsonMapper.ToObject(content);

            if (data != null)
            {
                // hz1 to hz5 fill SZ_Util.LearnDic keys 1 to 5; each must arrive as a numeric
                // string, because the value is cast to string and passed to int.Parse before
                // LearnState redraws.
                for (int i = 1; i < 6; i++)
                {
                    SZ_Util.LearnDic[i] = int.Parse((string)data["data"]["progress"]["hz" + i]);
                }
                LearnState();
            }
        }
    }

    /// <summary>
    /// 默认列表解锁状态
    /// </summary>
    List<bool> lockState = new List<bool>() { false, false, false, false, false};
    /// <summary>
    /// Item 0 never shows a lock overlay; every other item shows child 1 while its section flag is
    /// false, e.g. items 10 to 19 follow lockState[1].
    /// </summary>
    void LockState()
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (i > 0)
            {
                itemList[i].transform.GetChild(1).gameObject.SetActive(!lockState[Mathf.CeilToInt(i / 10)]);
            }

        }

    }


    /// <summary>
    /// Shows a tip and its voice line for three seconds; as a coroutine on this panel, it stops if
    /// the panel is destroyed.
    /// </summary>
    IEnumerator ShowTips(string text, string sound)
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { sound }, SoundType.Operate);
        tipsObj.transform.GetChild(0).GetComponent<Text>().text = text;
        tipsObj.SetActive(true);
        yield return new WaitForSeconds(3);
        tipsObj.SetActive(false);
    }

    /// <summary>
    /// 获取课时以及课时下汉字解锁状态
    /// </summary>
    void GetLockState()
    {
        string funcName = "get_all_lock_status";
        string objName = gameObject.name;
        string callBackName = "CallBackLockState";
        Dictionary<string, string> dic = new Dictionary<string, string> { { "cate_id", "3" } };
        NativeManager.NativeFunc(funcName, objName, callBackName, dic);
    }
    /// <summary>
    /// 设置模块课时解锁状态
    /// </summary>
    /// <param name="content"></param>
    void CallBackLockState(string content)
    {
        // sec_list entries map to lockState by position, so sections must arrive in order;
        // "success" unlocks and any other status locks. After the redraw, SetScrollPos restores
        // scroll and selection now that lock data is known.
        if (content != null)
        {
            JsonData data = LitJson.JsonMapper.ToObject(content);
            if (data != null)
            {
                for (int i = 0; i < data["data"]["sec_list"].Count; i++)
                {
                    if (((string)data["data"]["sec_list"][i]["status"]) == "success")
                    {
                        lockState[i] = true;
                    }
                    else
                    {
                        lockState[i] = false;
                    }
                }
                LockState();
                SetScrollPos();
            }
        }
    }
    /// <summary>
    /// Background music stops while the native user center is open; CallBackUserCenter restarts it
    /// and re-requests locks and progress.
    /// </summary>
    void OnClickUser()
    {
        SZ_Util.sz_SelectIndex = -1;
        UnitySingleton<SoundManager>.Instance.StopBackSound();
        string funcName = "open_native_window";
        string objName = gameObject.name;
        string callBackName = "CallBackUserCenter";
        Dictionary<string, string> dic = new Dictionary<string, string> { { "window_name", "user_center" } };
        NativeManager.NativeFunc(funcName, objName, callBackName, dic);

    }
    void CallBackUserCenter(string content)
    {
        if (null != content)
        {
            UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_main");
            GetLockState();
            GetLearnProgress();

        }
    }

    /// <summary>
    /// Shares CallBackUserCenter as its return handler, so closing the video list also restores
    /// music and re-requests state.
    /// </summary>
    void OnClickVideo()
    {
        SZ_Util.sz_SelectIndex = -1;
        UnitySingleton<SoundManager>.Instance.StopBackSound();
        string funcName = "open_native_window";
        string objName = gameObject.name;
        string callBackName = "CallBackUserCenter";
        Dictionary<string, string> dic = new Dictionary<string, string> { { "window_name", "video_list" }, { "cate_id", "3" } };
        NativeManager.NativeFunc(funcName, objName, callBackName, dic);
    }
    void Buy()
    {

    }


    /// <summary>
    /// Once the animation panel exists, it is told to start its skeleton with the SZ_ZI name.
    /// </summary>
    void OpenZIPanel()
    {
        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_Anim",
               (go) =>
               {
                   go.GetComponent<SZ_AnimPanel>().StartSkeleton("SZ_ZI");
               }
               );
    }
    /// <summary>
    /// Releases the asset bundle looked up by this GameObject's name whenever the panel is
    /// destroyed by navigation.
    /// </summary>
    private void OnDestroy()
    {
        UnitySingleton<ResourceManager>.Instance.UnloadAssetBundle(gameObject.name, false);
        Util.ClearMemory();
    }
    IEnumerator GetWebFiles()
    {
        //用WWW实现从某一URL获取网页，将完成并发回数据才进行下一步
        WWW www = new WWW("https://wenku.baidu.com/view/31b5f9bbfc4ffe473268ab87.html");
        //等待，知道www.isDone
        yield return www;
        if (www.isDone)
        {
            Debug.Log(www.text);
            Debug.Log("1:" + www.error);
            string[] temp = www.text.Split('\n')[0].Split('|');
            try
            {
                Debug.Log(temp[2]);
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Data);
            }
        }
        else
        {
            Debug.Log("2" + www.error);
        }
    }
    void DestroySelf(GameObject go)
    {
        Destroy(gameObject);
    }
}
