/*
 * Runs the activity submenu for the category chosen earlier: buttons open a song video or picture
 * book in a native window, load a Unity scene, or claim a badge. YY_Util.levelName picks both the
 * header sprite and which scene each button loads, while AppConst sec_id, item_id and trial are
 * shared with the native host. Progress flags come from SW_ProgressDataManager, and
 * getBadgeEnabled tracks whether the last button, the badge, is not earned, ready or already
 * claimed. Replies from native windows arrive in callBackFunc, which saves progress and may
 * advance to the next item.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class SubmenuManager : MonoBehaviour
{
    public GameObject[] levelBtns;
    public Image points;
    public AudioSource btnClickAudio;
    /// <summary>
    /// Kind of native window last opened, video or book; callBackFunc reads it to decide how to
    /// treat completion replies.
    /// </summary>
    string nativeName;
    /// <summary>
    /// Badge state set by RefreshProgress and GetBadge: 0 not earned, 1 ready to claim, 2 claimed.
    /// </summary>
    int getBadgeEnabled;

    /// <summary>
    /// Index 0 is the badge's default look, index 1 its earned look.
    /// </summary>
    public Sprite[] badgeIconImages;

    void Start()
    {
        UnitySingleton<SoundManager>.Instance.PlayBackSound(SW_Const.abSound, "bgm_menu");
        for (int i = 0; i < levelBtns.Length; i++)
        {
            Button btn = levelBtns[i].GetComponent<Button>();
            if (btn != null)
            {
                // Local copy so each listener keeps its own 1-based position; SetCurrentScene
                // subtracts one again before EnterScene.
                int index = i + 1;
                btn.onClick.AddListener(() => {
                    SetCurrentScene(index);
                });
            }
        }
        // Hidden until InitSprite's loader delivers the sprite and activates it, so no stale image
        // shows while loading.
        points.gameObject.SetActive(false);
        Init();
    }

    /// <summary>
    /// Turns the level name into a two-digit suffix for a sprite named points01 to points08 in the
    /// SWSubmenu bundle; an unknown name keeps the 01 default. Example: Fruit gives points06.
    /// </summary>
    void Init()
    {
        Debug.Log(YY_Util.levelName);
        string pointsName="01";
        if(YY_Util.levelName == "Number"){
            pointsName = "01";
        }else if(YY_Util.levelName == "Animal"){
            pointsName = "02";
        }else if(YY_Util.levelName == "Color"){
            pointsName = "03";
        }else if(YY_Util.levelName == "Profession"){
            pointsName = "04";
        }else if(YY_Util.levelName == "Body"){
            pointsName = "05";
        }else if(YY_Util.levelName == "Fruit"){
            pointsName = "06";
        }else if(YY_Util.levelName == "Family"){
            pointsName = "07";
        }else if(YY_Util.levelName == "Cloth"){
            pointsName = "08";
        }
        InitSprite("SWSubmenu", "points"+pointsName, points.gameObject);
        RefreshProgress();
    }

    /// <summary>
    /// Shows or hides the Lock child on every button except the last one, then recomputes progress.
    /// </summary>
    void RefreshSecStatus(bool lockEnabled)
    {
        for (int i = 0; i < levelBtns.Length-1; i++)
        {
            levelBtns[i].transform.Find("Lock").gameObject.SetActive(lockEnabled);
        }
        RefreshProgress();
    }

    /// <summary>
    /// When AppConst.trial is "0", counts buttons whose progress entry for the current sec_id is 1,
    /// using 1-based item ids, and turns each button's Flag on or off to match. The badge state is
    /// derived again from that count on every call: five flags make the badge ready (1), more than
    /// five mark it claimed (2). Example with six buttons: flags on the first five give a count of
    /// 5 at i = 4, so state 1; if the badge button's own entry is also 1, the count reaches 6 at i
    /// = 5 and the state becomes 2.
    /// </summary>
    void RefreshProgress()
    {
        if (AppConst.trial.Equals("0"))
        {
            getBadgeEnabled = 0;
            // Reset first so the badge keeps its default sprite unless the count below reaches
            // five.
            levelBtns[levelBtns.Length - 1].GetComponent<Image>().sprite = badgeIconImages[0];
            var flagImages = 0;
            for (int i = 0; i < levelBtns.Length; i++)
            {
                if (SW_ProgressDataManager.GetProgressData(AppConst.sec_id, i + 1) == 1)
                {
                    Debug.Log("----------------"+i);
                    flagImages ++;
                    levelBtns[i].transform.Find("Flag").gameObject.SetActive(true);
                }
                else
                {
                    levelBtns[i].transform.Find("Flag").gameObject.SetActive(false);
                }
                // Checked inside the loop, but the count only rises, so the state after the last
                // button reflects the total.
                if (flagImages == 5)
                {
                    levelBtns[levelBtns.Length - 1].GetComponent<Image>().sprite = badgeIconImages[1];
                    getBadgeEnabled = 1;
                }
                else if(flagImages > 5){
                    levelBtns[levelBtns.Length - 1].GetComponent<Image>().sprite = badgeIconImages[1];
                    getBadgeEnabled = 2;
                }
            }
        }
        else
        {
            // Any other trial value leaves the badge in its default state and hides its flag; the
            // other buttons' flags are left as they were.
            levelBtns[levelBtns.Length - 1].GetComponent<Image>().sprite = badgeIconImages[0];
            getBadgeEnabled = 0;
            levelBtns[levelBtns.Length - 1].transform.Find("Flag").gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Loads resName from bundle abName through a callback, applies it to go's Image at the
    /// sprite's native size, then shows go; an empty result or a non-sprite object leaves go
    /// untouched.
    /// </summary>
    void InitSprite(string abName, string resName, GameObject go)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { resName },
            (objs) => {
                if (objs.Length == 0)
                {
                    return;
                }

                Sprite s = objs[0] as Sprite;
                if (s == null)
                {
                    return;
                }

                // The callback may run after this component is destroyed, for example after a
                // scene change; Unity's overloaded null check is true then, so no work is done on
                // a dead object.
                if (this == null)
                {
                    return;
                }

                go.GetComponent<Image>().sprite = s;
                //set size
                go.GetComponent<Image>().SetNativeSize();
                go.SetActive (true);
            });
    }

    /// <summary>
    /// Stores the 1-based item in AppConst.item_id first, because openNativeWindow sends it to the
    /// host. Only items 2 to 4 send the bplay_item_s1 statistic.
    /// </summary>
    void SetCurrentScene(int index)
    {
        AppConst.item_id = index;
        btnClickAudio.Play();
        if( AppConst.item_id > 1 && AppConst.item_id < 5){
            JsonData json = new JsonData();
            json["sec_id"] = AppConst.sec_id.ToString();
            json["item_id"] = AppConst.item_id.ToString();
            json["trial"] = AppConst.trial;
            NativeManager.TAStatisticFunc("bplay_item_s1", json);
        }
        // EnterScene works with 0-based positions, so item 1 becomes case 0.
        EnterScene(index - 1);
        
    }

    /// <summary>
    /// Every category uses the same layout: case 0 opens the video window, 3 loads CardScene, 4
    /// opens the book window and 5 goes to GetBadge, while the scenes for cases 1 and 2 depend on
    /// the category. A level name matching no branch does nothing.
    /// </summary>
    void EnterScene(int index){
        //Number
        if (YY_Util.levelName == "Number")
        {
            switch (index)
            {
                //儿歌
                case 0:
                    Debug.Log("儿歌");
                    openNativeWindow("video",YY_Util.levelName);
                    break;
                    //认知
                case 1:
                    Debug.Log("认知");
                    YY_Util.LoadScene("SWReadCardScene");
                    break;
                    //游戏
                case 2:
                    Debug.Log("游戏");
                    YY_Util.LoadScene("MonsterScene");
                    break;
                    //卡片
                case 3:
                    Debug.Log("卡片");
                    YY_Util.LoadScene("CardScene");
                    break;
                    ////绘本
                case 4:
                    Debug.Log("绘本");
                    openNativeWindow("book",YY_Util.levelName);
                    break;
                    //勋章
                case 5:
                    Debug.Log("勋章");
                    GetBadge();
                    break;
                default:
                    Debug.Log("认知");
                    break;
            }
        }//Animal
        else if (YY_Util.levelName == "Animal")
        {
            switch (index)
            {
                //儿歌
                case 0:
                    Debug.Log("儿歌");
                    openNativeWindow("video",YY_Util.levelName);
                    break;
                    //认知
                case 1:
                    Debug.Log("认知");
                    YY_Util.LoadScene("SWReadCardScene");
                    break;
                    //游戏
                case 2:
                    Debug.Log("游戏");
                    YY_Util.LoadScene("RunnerScene");
                    break;
                    //卡片
                case 3:
                    Debug.Log("卡片");
                    YY_Util.LoadScene("CardScene");
                    break;
                    ////绘本
                case 4:
                    Debug.Log("绘本");
                    openNativeWindow("book",YY_Util.levelName);
                    break;
                    //勋章
                case 5:
                    Debug.Log("勋章");
                    GetBadge();
                    break;
                default:
                    Debug.Log("认知");
                    break;
            }
        }//Color
        else if (YY_Util.levelName == "Color")
        {
            switch (index)
            {
                //儿歌
                case 0:
                    Debug.Log("儿歌");
                    openNativeWindow("video",YY_Util.levelName);
                    break;
                    //认知
                case 1:
                    Debug.Log("认知");
                    YY_Util.LoadScene("SWReadCardScene");
                    break;
                //游戏
                case 2:
                    Debug.Log("游戏");
                    YY_Util.LoadScene("BridgeScene");
                    break;
                //卡片
                case 3:
                    Debug.Log("卡片");
                    YY_Util.LoadScene("CardScene");
                    break;
                ////绘本
                case 4:
                    Debug.Log("绘本");
                    openNativeWindow("book",YY_Util.levelName);
                    break;
                //勋章
                case 5:
                    Debug.Log("勋章");
                    GetBadge();
                    break;
                default:
                    Debug.Log("认知");
                    break;
            }
        }//Profession
        else if (YY_Util.levelName == "Profession")
        {
            switch (index)
            {
                //儿歌
                case 0:
                    Debug.Log("儿歌");
                    openNativeWindow("video",YY_Util.levelName);
                    break;
                    //认知
                case 1:
                    Debug.Log("认知");
                    YY_Util.LoadScene("SWReadCardScene");
                    break;
                    //游戏
                case 2:
                    Debug.Log("游戏");
                    YY_Util.LoadScene("ProfessionSkinScene");
                    break;
                    //卡片
                case 3:
                    Debug.Log("卡片");
                    YY_Util.LoadScene("CardScene");
                    break;
                    ////绘本
                case 4:
                    Debug.Log("绘本");
                    openNativeWindow("book",YY_Util.levelName);
                    break;
                    //勋章
                case 5:
                    Debug.Log("勋章");
                    GetBadge();
                    break;
                default:
                    Debug.Log("认知");
                    break;
            }
        }//Body
        else if (YY_Util.levelName == "Body")
        {
            switch (index)
            {
                //儿歌
                case 0:
                    Debug.Log("儿歌");
                    openNativeWindow("video",YY_Util.levelName);
                    break;
                    //认知
                case 1:
                    Debug.Log("认知");
                    // Body uses its own scene for case 1 instead of the SWReadCardScene most
                    // categories share.
                    YY_Util.LoadScene("BodyScene");
                    break;
                    //游戏
                case 2:
                    Debug.Log("游戏");
                    YY_Util.LoadScene("RunnerScene");
                    break;
                    //卡片
                case 3:
                    Debug.Log("卡片");
                    YY_Util.LoadScene("CardScene");
                    break;
                    ////绘本
                case 4:
                    Debug.Log("绘本");
                    openNativeWindow("book",YY_Util.levelName);
                    break;
                    //勋章
                case 5:
                    Debug.Log("勋章");
                    GetBadge();
                    break;
                default:
                    Debug.Log("认知");
                    break;
            }
        }//Fruit
        else if (YY_Util.levelName == "Fruit")
        {
            switch (index)
            {
                //儿歌
                case 0:
                    Debug.Log("儿歌");
                    openNativeWindow("video",YY_Util.levelName);
                    break;
                    //认知
                case 1:
                    Debug.Log("认知");
                    YY_Util.LoadScene("SWReadCardScene");
                    break;
                    //游戏
                case 2:
                    Debug.Log("游戏");
                    YY_Util.LoadScene("MonsterScene");
                    break;
                    //卡片
                case 3:
                    Debug.Log("卡片");
                    YY_Util.LoadScene("CardScene");
                    break;
                    ////绘本
                case 4:
                    Debug.Log("绘本");
                    openNativeWindow("book",YY_Util.levelName);
                    break;
                    //勋章
                case 5:
                    Debug.Log("勋章");
                    GetBadge();
                    break;
                default:
                    Debug.Log("认知");
                    break;
            }
        }//Family
        else if (YY_Util.levelName == "Family")
        {
            switch (index)
            {
                //儿歌
                case 0:
                    Debug.Log("儿歌");
                    openNativeWindow("video",YY_Util.levelName);
                    break;
                    //认知
                case 1:
                    Debug.Log("认知");
                    // Family also has its own case 1 scene.
                    YY_Util.LoadScene("FamilyRoleScene");
                    break;
                    //游戏
                case 2:
                    Debug.Log("游戏");
                    YY_Util.LoadScene("BridgeScene");
                    break;
                    //卡片
                case 3:
                    Debug.Log("卡片");
                    YY_Util.LoadScene("CardScene");
                    break;
                    ////绘本
                case 4:
                    Debug.Log("绘本");
                    openNativeWindow("book",YY_Util.levelName);
                    break;
                    //勋章
                case 5:
                    Debug.Log("勋章");
                    GetBadge();
                    break;
                default:
                    Debug.Log("认知");
                    break;
            }
        }else if (YY_Util.levelName == "Cloth")
        {
            switch (index)
            {
                //儿歌
                case 0:
                    Debug.Log("儿歌");
                    openNativeWindow("video",YY_Util.levelName);
                    break;
                    //认知
                case 1:
                    Debug.Log("认知");
                    YY_Util.LoadScene("SWReadCardScene");
                    break;
                    //游戏
                case 2:
                    Debug.Log("游戏");
                    YY_Util.LoadScene("ChangeSkinScene");
                    break;
                    //卡片
                case 3:
                    Debug.Log("卡片");
                    YY_Util.LoadScene("CardScene");
                    break;
                    ////绘本
                case 4:
                    Debug.Log("绘本");
                    openNativeWindow("book",YY_Util.levelName);
                    break;
                    //勋章
                case 5:
                    Debug.Log("勋章");
                    GetBadge();
                    break;
                default:
                    Debug.Log("认知");
                    break;
            }
        }
    }

    /// <summary>
    /// Acts on getBadgeEnabled only when trial is "0". A ready badge (1) is claimed by moving to 2,
    /// saving progress, logging ClickGift, showing the badge panel and recomputing flags. A claimed
    /// badge plays sound_tips2. A badge that is not earned, or any other trial value, plays
    /// sound_tips1.
    /// </summary>
    void GetBadge()
    {

        if (AppConst.trial.Equals("0"))
        {
            if(getBadgeEnabled == 1){
                getBadgeEnabled = 2;
                SW_ProgressDataManager.SetProgressData();
                NativeManager.StatisticFunc("ClickGift", YY_Util.levelName);
                GetBadgeEffect();
                // RefreshProgress derives the state again from the saved flags, so the value 2 set
                // above is confirmed by the count rather than kept blindly.
                RefreshProgress();
            }else if(getBadgeEnabled == 2){
                UnitySingleton<SoundManager>.Instance.PlaySound("SWSound", "sound_tips2",null);
            }else{
                UnitySingleton<SoundManager>.Instance.PlaySound("SWSound", "sound_tips1",null);
            }
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SWSound", "sound_tips1",null);
        }
    }


    void GetBadgeEffect()
    {

        // Opens GetBadgePanel from the SWBadge bundle and calls InitBadge on it once the panel
        // object has been created.
        UnitySingleton<PanelManager>.Instance.OpenPanel("SWBadge", "GetBadgePanel",
        (go) => {
            go.GetComponent<GetBadgeManager>().InitBadge();
        }, 0);
    }


    /// <summary>
    /// Stores func_type for callBackFunc, then sends open_native_window with the current category,
    /// section, item and trial values, naming this object and callBackFunc for the reply.
    /// </summary>
    public void openNativeWindow(string func_type , string subjectId){
        nativeName = func_type;
        // Menu sound stops here; the cb_open_native_window and cb_next_level replies start the
        // menu music again.
        UnitySingleton<SoundManager>.Instance.StopBackSound();
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        JsonData jd = new JsonData
        {
            ["type"] = "open_native_window",
            ["data"] = new JsonData()
        };
        jd["data"]["window_name"] = func_type;
        jd["data"]["cate_id"] = AppConst.cate_id.ToString();
        jd["data"]["sec_id"] = AppConst.sec_id.ToString();
        jd["data"]["item_id"] = AppConst.item_id.ToString();
        jd["data"]["trial"] = AppConst.trial;
        jd["obj_name"] = gameObject.name;
        jd["func_name"] = "callBackFunc";
        string callStr = jd.ToJson();
        Debug.Log("openNativeWindow--------"+callStr);

        NativeManager.callNativeFunc(callStr);
    }

    /// <summary>
    /// Handles replies from the native window; content must contain the text type before parsing.
    /// The type field picks the branch, and inside it nativeName from the last openNativeWindow
    /// call decides between video and book handling.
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
                if ("cb_open_native_window".Equals((string)json["type"]))
                {
                    UnitySingleton<SoundManager>.Instance.PlayBackSound(SW_Const.abSound, "bgm_menu");
                }
                else if ("cb_complete_play".Equals((string)json["type"]))
                {
                    // When trial is "0", a finished video or book saves progress and redraws the
                    // flags, which can make the badge ready.
                    if(nativeName == "video"){
                        //Video
                        if (AppConst.trial.Equals("0"))
                        {
                            SW_ProgressDataManager.SetProgressData();
                            RefreshProgress();
                        }
                    }else if(nativeName == "book"){
                        if (AppConst.trial.Equals("0"))
                        {
                            SW_ProgressDataManager.SetProgressData();
                            RefreshProgress();
                        }
                    }
                }
                else if ("cb_next_level".Equals((string)json["type"]))
                {
                    UnitySingleton<SoundManager>.Instance.PlayBackSound(SW_Const.abSound, "bgm_menu");
                    if (nativeName == "video")
                    {
                        if (AppConst.trial.Equals("0"))
                        {
                            SW_ProgressDataManager.SetProgressData();
                        }
                        // The prefix increment updates AppConst.item_id before the call, so after
                        // the video at item 1 the next item 2 opens, which is EnterScene case 1.
                        // No RefreshProgress runs on this path.
                        SetCurrentScene(AppConst.item_id += 1);
                    }else if(nativeName == "book"){
                        if (AppConst.trial.Equals("0"))
                        {
                            SW_ProgressDataManager.SetProgressData();
                        }
                    }
                }
            }
        }
    }
}
