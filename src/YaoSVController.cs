/*
 * Runs a matching scene: twelve pieces are spawned into a scrolling content panel, and six board
 * slots get random, distinct piece images. Pieces placed by YaoMoveController raise the static
 * grooveCount, and at 6 the next scene loads after one second. The up and down buttons change the
 * page, and Update slides the content toward that page's target y. Sprites and prefabs load
 * asynchronously from ResourceManager, so their setup runs in callbacks.
 */
using Garrovan;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YaoSVController : MonoBehaviour
{

    public GameObject content;
    private int contentCount;
    private int page = 1;
    private float contentOffsetY = 7.2f;
    private float mSpeed = 20f;

    private List<int> imgList;
    public GameObject boardGO;
    public GameObject finger;
    public GameObject enableTouch;

    /// <summary>
    /// Static so that YaoMoveController can increment it without a reference. It outlives the
    /// scene, which is why Start and the load step reset it.
    /// </summary>
    public static int grooveCount;
    private float timer;
    private int pageCount;
    private bool yaoUpFlag;
    private bool yaoDownFlag;
    /// <summary>
    /// Content y at page 1; page p targets contentBenginY + (p − 1) × contentOffsetY.
    /// </summary>
    private float contentBenginY;
    private bool showFinger;
    private AudioSource audio;
    // Start is called before the first frame update
    void Start()
    {
        NativeManager.StatisticFunc("SceneStep3", "TeethScene");

        JsonData data = new JsonData();
        data["sec_id"] = AppConst.sec_id.ToString();
        data["item_id"] = AppConst.item_id.ToString();
        data["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s3", data);

        page = 1;
        contentBenginY = content.transform.localPosition.y;
        // One page is the height of the content's parent rect, so each page step scrolls by one
        // full view.
        contentOffsetY = content.transform.parent.GetComponent<RectTransform>().rect.height;
        contentCount = (int)(Mathf.Ceil(12/3f));
        grooveCount = 0;
        timer = 1;
        imgList = new List<int>();
        page = 1;
        // 12 pieces at 3 per page give ceil(4.0) = 4 pages, the upper bound for DownBtn.
        pageCount = (int)Mathf.Ceil(12 / 3f);
        showFinger = true;
        audio = UnityEngine.GameObject.Find("BGImg").transform.GetComponent<AudioSource>();
        addGO();
        changeImg();
    }

    // Update is called once per frame
    void Update()
    {
        // Shows the finger hint after the background clip has stopped; clearing showFinger makes
        // this run only once.
        if(!audio.isPlaying && showFinger)
        {
            showFinger = false;
            enableTouch.SetActive(false);
            finger.SetActive(true);
            finger.GetComponent<FingerMoveController>().moveReset();
            finger.GetComponent<FingerMoveController>()._moveFlag = true;
        }
        if (grooveCount == 6)
        {
            // This branch runs every frame, counting down 1 second before loading. Resetting
            // grooveCount first keeps the load from being requested again.
            enableTouch.SetActive(true);
            timer -= Time.deltaTime;
            if(timer<0)
            {
                grooveCount = 0;
                UnitySingleton<LoadSceneManager>.Instance.OpenScene(
                    "TownTeethDoctor4",
                    () =>
                    {
                        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                    });
            }
        }
        if (yaoUpFlag)
        {
            // Moves down at 20 units per second until it is within 0.5 above the target, then
            // snaps exactly onto it; for example, going from page 2 to page 1 ends at
            // contentBenginY.
            if (content.transform.localPosition.y > contentBenginY + (page - 1) * contentOffsetY + 0.5f)
            {
                content.transform.Translate(Vector3.down * Time.deltaTime * mSpeed);
            }
            else
            {
                yaoUpFlag = false;
                content.transform.localPosition = new Vector3(content.transform.localPosition.x, contentBenginY + (page - 1) * contentOffsetY, content.transform.localPosition.z);
            }
        }
        if (yaoDownFlag)
        {
            // Mirror of the branch above: going from page 1 to page 2 rises until within 0.5 below
            // contentBenginY + contentOffsetY, then snaps.
            if (content.transform.localPosition.y < contentBenginY + (page - 1) * contentOffsetY - 0.5f)
            {
                content.transform.Translate(Vector3.up * Time.deltaTime * mSpeed);
            }
            else
            {
                yaoDownFlag = false;
                content.transform.localPosition = new Vector3(
                    content.transform.localPosition.x, 
                    contentBenginY + (page - 1) * contentOffsetY,
                    content.transform.localPosition.z);
            }
        }
        
    }

    public void BtnClick(string idx)
    {
        if (idx == "home")
        {
            NativeManager.StatisticFunc("BackClick", "progress3");
            UnitySingleton<LoadSceneManager>.Instance.OpenScene(
            "TownMenu",
            () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            });
        }
        else if (idx == "UpBtn")
        {
            // Keeps page within 1..pageCount; setting one flag clears the other so only one slide
            // runs.
            if (page > 1)
            {
                page--;
                yaoUpFlag = true;
                yaoDownFlag = false;
            }
        }
        else if (idx == "DownBtn")
        {
            if (page < pageCount)
            {
                page++;
                yaoDownFlag = true;
                yaoUpFlag = false;
            }
        }
    }

    public void addGO()
    {
        for (int i = 0; i < 12; i++)
        {
            // Pieces sit 240 apart, from local y -110 (i = 0) to 2530 (i = 11). The index goes
            // through InitPrefab as goIndex because, if the callback runs after the loop, the
            // shared loop variable i would read 12.
            InitPrefab(TownSceneNameManager.GetBundleName(), "Yao", content.transform, new Vector3(119, -110 + 240 * i, 0), Vector3.one, i, null, "YaoGO" + (i + 1), (go, goIndex) =>
            {
                InitSprite(TownSceneNameManager.GetBundleName(), "yao1_" + (goIndex + 1), go.transform.Find("YaoImg").gameObject);
            });
        }
    }

    public void changeImg()
    {
        imgList = new List<int>();
        for (int i = 1; i < 13; i++)
        {
            imgList.Add(i);
        }
        for (int i = 1; i < 7; i++)
        {
            Debug.Log(imgList.Count);
            // Drawing from the pool and removing the chosen number gives six distinct numbers.
            // Each slot GrooveGOi is renamed "YaoGO" + n to match piece n's name in
            // YaoMoveController, and gets sprite "yao2_" + n.
            int randomIndex = UnityEngine.Random.Range(0, imgList.Count);

            Transform GrooveGO = boardGO.transform.Find("GrooveGO" + i);
            Debug.Log(GrooveGO.name + imgList[randomIndex]);
            GrooveGO.name = "YaoGO" + imgList[randomIndex];
            InitSprite(TownSceneNameManager.GetBundleName(), "yao2_" + imgList[randomIndex], GrooveGO.gameObject);
            imgList.RemoveAt(randomIndex);
        }
    }

    //-------------------------------------------------------------------------
    private void InitSprite(string abName, string assetName, GameObject go)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(
            abName,
            new string[] { assetName },
            delegate (Object[] objs)
            {
                if (objs.Length == 0)
                {
                    return;
                }

                var sprite = objs[0] as Sprite;
                if (sprite == null)
                {
                    return;
                }

                // Unity's == on a destroyed object returns true, so the callback does nothing if
                // this controller was destroyed before the load finished.
                if (this == null)
                {
                    return;
                }

                go.GetComponent<Image>().sprite = sprite;
                go.GetComponent<Image>().SetNativeSize();
            });
    }

    private void InitPrefab(string abName, string assetName, Transform parentTran,  Vector3 goLocalPos, Vector3 goLocalScale, int actionParam, GameObject go = null, string goName = null, System.Action<GameObject, int> callback = null)
    {
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(
            abName,
            assetName,
            delegate (Object[] objs)
            {
                if (objs.Length == 0)
                {
                    return;
                }

                var prefab = objs[0] as GameObject;
                if (prefab == null)
                {
                    return;
                }

                if (this == null)
                {
                    return;
                }

                go = Instantiate(prefab);
                go.transform.SetParent(parentTran);
                go.transform.localPosition = goLocalPos;
                go.transform.localScale = goLocalScale;
                if (goName != null)
                {
                    go.name = goName;
                }
                // Runs after placement, so the callback sees the final parent, position, scale and
                // name, plus the index passed as actionParam.
                if (callback != null)
                {
                    callback.Invoke(go, actionParam);
                }
            });
    }
}
