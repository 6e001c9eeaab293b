/*
 * Runs one supermarket round: it picks a shelf type, loads the sign sprite, shelf prefab and goods
 * strip, walks the clerk in and then hands control to the player. Static fields carry state across
 * scene loads. GoodsMoveController reads shelfNum to judge drops and raises trueCount for each
 * correct placement. numFlag keeps the next round from repeating the same shelf, and
 * supermarketFlag tracks which of two markets is playing. Update drives the clerk's walk and, once
 * trueCount is 6, the closing clip. AudioCallBack runs after each clip started through audioPlay
 * and loads the next scene once the round is done.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 货架界面管理脚本
/// </summary>
public class GoodsShelfManager : MonoBehaviour
{
    public GameObject clerkGO;
    public GameObject clerkEndPos;
    public GameObject zspGO;
    public GameObject finger;
    /// <summary>
    /// Shelf tag of the current round, compared with each item's tag.
    /// </summary>
    public static string shelfNum = "1001";
    public static int trueCount = 0;
    /// <summary>
    /// Shelf choice of the previous round; it is static so Init can avoid repeating it after a
    /// scene reload.
    /// </summary>
    public static int numFlag = 0;
    string clipname = "Audio/";
    /// <summary>
    /// Starts at 1; AudioCallBack switches it between 1 and 2, and homeBtn resets it to 1.
    /// </summary>
    public static int supermarketFlag = 1;///判断是第几家超市
    public GameObject enableTouch;
    AudioSource audio;
    /// <summary>
    /// Serves as a one-shot marker: it is decremented once when the round ends, so the closing clip
    /// is not replayed on later frames.
    /// </summary>
    float loadTimer;
    /// <summary>
    /// Keeps the next scene from being opened twice.
    /// </summary>
    bool changeSceneFlag;
    // Start is called before the first frame update
    void Start()
    {
        UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_cake_bkg", 1.0f, true);
        if (supermarketFlag == 2)
        {
            NativeManager.StatisticFunc("SceneStep3", "SupermarketScene");
            LitJson.JsonData data = new LitJson.JsonData(); data["sec_id"] = AppConst.sec_id.ToString(); data["item_id"] = AppConst.item_id.ToString(); data["trial"] = AppConst.trial; NativeManager.TAStatisticFunc("bplay_item_s3", data);
        }
        else
        {
            LitJson.JsonData data = new LitJson.JsonData(); data["sec_id"] = AppConst.sec_id.ToString(); data["item_id"] = AppConst.item_id.ToString(); data["trial"] = AppConst.trial; NativeManager.TAStatisticFunc("bplay_item_s2", data);
        }
        loadTimer = 5f;
        // Static, so it must be reset here or a count left from an earlier round would carry over.
        trueCount = 0;
        changeSceneFlag = true;
        audio = GetComponent<AudioSource>();
        enableTouch.SetActive(true);
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        // Six matches the six items per shelf tag that SupermarketSVController assigns.
        if(trueCount==6)
        {
            if(loadTimer==5f)
            { 
                if (supermarketFlag == 1)
                {
                    audioPlay("Audio/chaoshi_done_1");//播放最后一句声音
                    enableTouch.SetActive(true);
                }
                else
                {
                    // The integer overload excludes the upper bound, so this picks clip 2, 3 or 4.
                    int rannum = Random.Range(2, 5);
                    audioPlay("Audio/chaoshi_done_" + rannum);
                    enableTouch.SetActive(true);
                }
                clerkGO.GetComponent<ClerkController>().setAnimationFunc(2);
                loadTimer -= Time.deltaTime;
            }
        }
        // Moves the clerk right at 3 units per second until it is within 0.5 of the end marker;
        // aniFlag 1 means walking.
        if(clerkGO.transform.position.x< clerkEndPos.transform.position.x - 0.5f) 
        {
            clerkGO.transform.Translate(Vector3.right * Time.deltaTime * 3);
            clerkGO.GetComponent<ClerkController>().aniFlag = 1;
        }
        else
        {
            // On arrival aniFlag steps from 1 to 2 once, which starts the welcome clip. It steps
            // from 2 to 3 once that clip stops, and then enableTouch is hidden and the finger hint
            // starts. The return keeps both steps out of the same frame.
            if (clerkGO.GetComponent<ClerkController>().aniFlag==1)
            {
                clerkGO.GetComponent<ClerkController>().aniFlag = 2;
                clerkGO.GetComponent<ClerkController>().setAnimationFunc(1);
                audioPlay(clipname);
                Debug.Log("--------------enter-------");
                return;
            }
            if (clerkGO.GetComponent<ClerkController>().aniFlag == 2&&!audio.isPlaying)
            {
                clerkGO.GetComponent<ClerkController>().aniFlag = 3;
                enableTouch.SetActive(false);
                finger.SetActive(true);
                finger.GetComponent<FingerMoveController>().moveReset();
                finger.GetComponent<FingerMoveController>()._moveFlag = true;
            }
            
        }
    }

    private void Init()
    {
        GameObject ShelfPosGO = transform.parent.Find("ShelfPosGO").gameObject;
        GameObject GoodsPosGO = transform.parent.Find("GoodsPosGO").gameObject;
        Vector3 pos = GoodsPosGO.transform.localPosition;
        Vector3 pos1 = new Vector3(0,0,0);

        // Random.Range(1, 5) yields 1 to 4, and the loop redraws until the result differs from the
        // previous round's numFlag.
        int numFlag1 = Random.Range(1, 5);
        while (numFlag == numFlag1)
        {
            numFlag1 = Random.Range(1, 5);
            
        }
        numFlag = numFlag1;

        clipname = "Audio/";
        if (numFlag1 == 1)
        {
            shelfNum = "1001";
            clipname = "Audio/chaoshi_daily_welcome";
        }
        if (numFlag1 == 2)
        {
            shelfNum = "1002";
            clipname = "Audio/chaoshi_shengxian_welcome";
        }
        if (numFlag1 == 3)
        {
            shelfNum = "1003";
            clipname = "Audio/chaoshi_fruit_welcome";
        }
        if (numFlag1 == 4)
        {
            shelfNum= "1004";
            // Only shelf 4 gets an offset for its prefab.
            pos1 = new Vector3(-20, -70, 0);
            clipname = "Audio/chaoshi_shucai_welcome";
        }

            UnitySingleton<ResourceManager>.Instance.LoadSprite(TownSceneNameManager.GetBundleName(), new string[] { "zsp_0" + (numFlag1) }, (objs) =>
            {
                if (objs.Length == 0) return;
                //创建对象
                Sprite _go = objs[0] as Sprite;
                if (_go == null) return;
                //防止界面关闭  出现空引用报错
                if (this == null) return;
                zspGO.GetComponent<Image>().sprite = _go;
                zspGO.GetComponent<Image>().SetNativeSize();
                
            });
        //ShelfGO
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(TownSceneNameManager.GetBundleName(), "ShelfGO" + (numFlag1), (objs) =>
        {
            if (objs.Length == 0) return;
            //创建对象
            GameObject _go = objs[0] as GameObject;
            if (_go == null) return;
            //防止界面关闭  出现空引用报错
            if (this == null) return;
            GameObject go = GameObject.Instantiate(_go);
            go.transform.SetParent(transform.parent.Find("ShelfPosGO"));
            go.transform.localPosition = Vector3.zero+pos1;
            go.transform.localScale = Vector3.one;
            go.name = "ShelfGO";
        });
            //GoodsSV
            UnitySingleton<ResourceManager>.Instance.LoadPrefab(TownSceneNameManager.GetBundleName(), "GoodsSV", (objs) =>
            {
                if (objs.Length == 0) return;
                //创建对象
                GameObject _go = objs[0] as GameObject;
                if (_go == null) return;
                //防止界面关闭  出现空引用报错
                if (this == null) return;
                GameObject go = GameObject.Instantiate(_go);
                go.transform.SetParent(transform.parent.Find("GoodsPosGO"));
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.name = "GoodsSV";

            // enableTouch moves under the goods strip and 300 units lower in local space. It stays
            // active until the clerk finishes the welcome clip.
            enableTouch.transform.parent = go.transform;
            enableTouch.transform.localPosition-=new Vector3(0,300,0);
            });
    }
    /// <summary>
    /// 声音播放
    /// </summary>
    /// <param name="clipname"></param>
    public void audioPlay(string clipname)
    {
        // Only the text after the last '/' is used as the asset name, so "Audio/chaoshi_done_1"
        // plays "chaoshi_done_1".
        string assetName = clipname.Substring(clipname.LastIndexOf("/") + 1);
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), assetName, audio, AudioCallBack);
    }
    private void AudioCallBack()
    {
        //防止界面关闭  出现空引用报错
        if (this == null) return;
        // Runs after every clip but acts only when the round is complete; resetting trueCount
        // stops Update from reacting to the finished round again.
        if (trueCount==6)
        {
            Debug.Log("跳转下一个场景");
            trueCount = 0;
            //一家超市商品选择完毕，跳转到下一家超市
            if (supermarketFlag == 1)
            {
                // After the first market the flag becomes 2 and TownMarket1 loads; after the
                // second it returns to 1 and TownMarket2 loads.
                if(changeSceneFlag)
                {
                    changeSceneFlag = false;
                    supermarketFlag++;

                    UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMarket1", delegate
                    {
                        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                    });
                    return;
                }
            }
            else
            {
                if (changeSceneFlag)
                {
                    changeSceneFlag = false;
                    supermarketFlag = 1;
                    UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMarket2", delegate
                    {
                        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                    });
                    return;
                }
            }
        }
    }

    public void homeBtn()
    {
        if (supermarketFlag == 1)
        {
            NativeManager.StatisticFunc("BackClick", "progress2");
        }
        else
        {
            NativeManager.StatisticFunc("BackClick", "progress3");
        }
        // Leaving for the menu restarts at the first market.
        supermarketFlag = 1;
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", delegate
        {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        });
    }
}
