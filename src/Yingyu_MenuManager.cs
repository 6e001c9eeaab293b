/*
 * Runs the phonics section menu. Start plays the general music, hides touchImg, wires the
 * recommend icon and requests both the lock statuses and the recommend status. enterScene routes a
 * section id to a scene load, a per-section lock query or a native video window. Every native
 * command names this object's callBackFunc, which dispatches on the reply's "type". touchImg is
 * set to full scale while a native window is open and back to zero when "cb_open_native_window"
 * returns. The static fields and AppConst values written here are read by Yingyu_PayManager and by
 * other scenes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using LitJson;
using UnityEngine.Events;


public class Yingyu_MenuManager : MonoBehaviour
{
    public static bool touchingLock = true;

    /// <summary>
    /// Static; set only by the "recommendStatus" reply and read by ShowRecommendBtn.
    /// </summary>
    public static bool showRecommendEnabled = false;

    private string sourcePath = "";

    public GameObject touchImg;

    public GameObject contentGO;

    public GameObject luckyBagGO;

    public GameObject recommendGO;
    public GameObject Icon;


    void Start()
    {   
        Debug.Log(SceneManager.GetActiveScene().name);
        SoundManager.Instance.PlayBackSound("YY" + Yingyu_Const.abSound, "bgm_general");
        // Scale zero hides touchImg; openNativeWindow sets it to one, and the
        // "cb_open_native_window" reply resets it.
        touchImg.transform.localScale = Vector3.zero;

        Icon.GetComponent<Button>().onClick.AddListener(delegate ()
        {
            EnterRecommendCenter();
        });

        initLock();
        GetRecommendStatus();
    }

    /// <summary>
    /// Public because Yingyu_PayManager calls it after a payment, and callBackFunc calls it again
    /// after a native window closes. Its reply type reaches an empty branch in callBackFunc.
    /// </summary>
    public void initLock() {
        JsonData cmdJson = new JsonData
        {
            ["type"] = "get_all_lock_status",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "callBackFunc",
            ["data"] = new JsonData()
        };

        cmdJson["data"]["cate_id"] = AppConst.cate_id.ToString();
        string cmd = cmdJson.ToJson();
        Debug.Log(cmd);
        NativeManager.callNativeFunc(cmd);
    }

    /// <summary>
    /// Uses type "openNativeWindow" with a "func_type" key, a different shape from the
    /// "open_native_window" command that openNativeWindow builds.
    /// </summary>
    private void EnterRecommendCenter()
    {
        JsonData cmdJson = new JsonData
        {
            ["type"] = "openNativeWindow",
            ["data"] = new JsonData()
        };

        cmdJson["data"]["func_type"] = "openRecommendCenter";
        cmdJson["obj_name"] = gameObject.name;
        cmdJson["func_name"] = "callBackFunc";
        cmdJson["data"]["cate_id"] = AppConst.cate_id.ToString();
        string cmd = cmdJson.ToJson();

        Debug.Log("openRecommendCenter--------" + cmd);
        NativeManager.callNativeFunc(cmd);
    }

    private void GetRecommendStatus()
    {
        JsonData cmdJson = new JsonData
        {
            ["type"] = "recommendStatus",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "callBackFunc",
            ["data"] = new JsonData()
        };

        cmdJson["data"]["cate_id"] = AppConst.cate_id.ToString();
        string cmd = cmdJson.ToJson();
        Debug.Log(cmd);
        NativeManager.callNativeFunc(cmd);
    }

    /// <summary>
    /// The icon appears only when the static flag is set and a URL was given; otherwise it is
    /// hidden.
    /// </summary>
    private void ShowRecommendBtn(string iconUrl)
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

    /// <summary>
    /// A statistic is sent for every id. AppConst.sec_id is written only for positive ids. Ids 1
    /// and 2 load YYLoadingScene directly, and ids above 2 only send a lock query; the scene is not
    /// loaded here. Id 0 opens the "openVideo" native window, and negative ids open the practice
    /// menu. For example, enterScene(4) sets sec_id to 4 and sends get_one_lock_status with sec_id
    /// "4".
    /// </summary>
    public void enterScene(int sceneId)
    {
        NativeManager.StatisticFunc("SceneEnter", "LittleEnglishScene" + sceneId);
        JsonData data = new JsonData();
        data["sec_id"] = sceneId;
        NativeManager.TAStatisticFunc("bplay_sec", data);
        if (sceneId > 0)
        {
            // Stored first, so that the lock query below, openNativeWindow and
            // Yingyu_PayManager.LeftPay all use this section.
            AppConst.sec_id = sceneId;
            if(sceneId > 2)
            {
                JsonData cmdJson = new JsonData
                {
                    ["type"] = "get_one_lock_status",
                    ["obj_name"] = gameObject.name,
                    ["func_name"] = "callBackFunc",
                    ["data"] = new JsonData()
                };

                cmdJson["data"]["cate_id"] = AppConst.cate_id.ToString();
                cmdJson["data"]["sec_id"] = AppConst.sec_id.ToString();
                string cmd = cmdJson.ToJson();
                Debug.Log(cmd);
                NativeManager.callNativeFunc(cmd);
            }
            else
            {
                LoadSceneManager.Instance.OpenScene("YYLoadingScene", () =>
                {
                    ResLoadingManager.Instance.ShowLRImage(true, true);
                });
            }
        }
        else if (sceneId == 0)
        {
            openNativeWindow("openVideo");
        }else
        {
            LoadSceneManager.Instance.OpenScene("YYPricticeMenuScene", () =>
            {
                ResLoadingManager.Instance.ShowLRImage(false, false);
            });
        }
    }

    public void showLuckyPanel()
    {
        PanelManager.Instance.OpenPanel("commonpanel", "LuckyPanel", null );
    }

    public void userCenterFunc()
    {
        NativeManager.StatisticFunc("UserCenter", "click");
        PanelManager.Instance.OpenPanel(Yingyu_Const.abCommonPanel, "LockPanel", null);
    }

    /// <summary>
    /// Stops the scene sound and shows touchImg until the "cb_open_native_window" reply reaches
    /// callBackFunc. The window name, cate_id and sec_id are sent as data.
    /// </summary>
    public void openNativeWindow(string func_type)
    {
        SoundManager.Instance.StopSceneSound();

        touchImg.transform.localScale = Vector3.one;
        JsonData cmdJson = new JsonData
        {
            ["type"] = "open_native_window",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "callBackFunc",
            ["data"] = new JsonData()
        };

        cmdJson["data"]["window_name"] = func_type;
        cmdJson["data"]["cate_id"] = AppConst.cate_id.ToString();
        cmdJson["data"]["sec_id"] = AppConst.sec_id.ToString();
        string cmd = cmdJson.ToJson();
        Debug.Log(cmd);
        NativeManager.callNativeFunc(cmd);
    }

    /// <summary>
    /// Parses only content that contains "type", then compares the type string against each known
    /// reply. Unknown types are only logged.
    /// </summary>
    private void callBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);
        if (content != null)
        {
            if (content.Contains("type"))
            {
                JsonData result = JsonMapper.ToObject(content);
                if (result != null)
                {
                    Debug.Log("Json");
                    if ("cb_open_native_window".Equals((string)result["type"]))
                    {
                        SoundManager.Instance.PlayBackSound("YY" + Yingyu_Const.abSound, "bgm_general");
                        touchImg.transform.localScale = Vector3.zero;
                        initLock();
                        // Requires an object named "HonorPanel" with a HonorPanelController in the
                        // scene.
                        GameObject.Find("HonorPanel").GetComponent<HonorPanelController>().InitBookHonor();
                    }
                    else if ("cb_get_one_lock_status".Equals((string)result["type"]))
                    {
                        // "success" sets trial to "0" and "trial" sets it to "1"; any other status
                        // leaves the previous AppConst.trial.
                        if (result["data"]["status"].Equals("success"))
                        {
                            AppConst.trial = "0";
                        }
                        else if (result["data"]["status"].Equals("trial"))
                        {
                            AppConst.trial = "1";
                        }
                    }
                    else if ("cb_get_all_lock_status".Equals((string)result["type"]))
                    {
                    }else if("checkCampaign".Equals((string)result["type"]))
                    {
                        // The data field is read as an int, and only the value 1 shows the lucky
                        // bag.
                        if(1 == (int)result["data"])
                        {
                            luckyBagGO.SetActive(true);
                        }
                        else
                        {
                            luckyBagGO.SetActive(false);
                        }
                    }else if("recommendStatus".Equals((string)result["type"]))
                    {
                        // Only a status of 1 enables the recommend button. iconUrl is then
                        // converted to a string and passed on.
                        if(1 == (int)result["status"])
                        {
                            showRecommendEnabled = true;
                        }
                        else
                        {
                            showRecommendEnabled = false;
                        }
                        ShowRecommendBtn(result["iconUrl"].ToString());
                    }
                }
            }
        }

    }

    /// <summary>
    /// Loads the sprites and uses the first one. It returns without change when nothing loaded,
    /// when the first object is not a Sprite, or when lockGO is gone by the time the load finishes.
    /// SetNativeSize resizes the Image to the sprite.
    /// </summary>
    private void ResetLockStatus(string abName, string[] assetNames, GameObject lockGO)
    {
        ResourceManager.Instance.LoadSprite(abName, assetNames, delegate (Object[] objs) {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite resultSprite = objs[0] as Sprite;
            if (resultSprite == null)
            {
                return;
            }
            if (lockGO == null)
            {
                return;
            }
            lockGO.GetComponent<Image>().sprite = resultSprite;
            lockGO.GetComponent<Image>().SetNativeSize();
        });
    }
    

    /// <summary>
    /// 获取PID
    /// </summary>
    /// <param name="sceneId"></param>
    /// <returns></returns>
    public static string getPid(int sceneId)
    {
        // Scene ids 3–6 each return their own product id; every other value falls back to one
        // shared id. Yingyu_PayManager passes sec_id, sec_id + 1 or 7. For example, getPid(7) and
        // getPid(1) both return the fallback.
        if (sceneId == 3)
        {
            return "com.selrizo.phonics.small1";
        }
        else if (sceneId == 4)
        {
            return "com.selrizo.phonics.small2";
        }
        else if (sceneId == 5)
        {
            return "com.selrizo.phonics.small3";
        }
        else if (sceneId == 6)
        {
            return "com.selrizo.phonics.small4";
        }
        else
        {
            return "com.selrizo.phonics.all26";
        }
    }


    /// <summary>
    /// Returns to the main menu scene with the left/right images hidden.
    /// </summary>
    public void Back()
    {
        LoadSceneManager.Instance.OpenScene("YYMainMenuScene", ()=>
        {
            ResLoadingManager.Instance.ShowLRImage(false, false);
        });
    }
}
