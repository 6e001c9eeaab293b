/*
 * Builds and drives the cake-making screen: it spawns draggable cake pieces into a paged scroll
 * content or onto a cake board, and reveals the matching outline shadows one at a time. Each
 * addCake or addCake2 call raises the static cakeCount, which serves as the stage number that
 * CakeMoveController and CakeShelfController read to decide where a piece may be dropped and what
 * happens next. Pieces load asynchronously through InitPrefab and InitSprite, and each one lands
 * in items when its prefab callback runs. Update eases the scroll content toward the current page
 * and steps through the shadow reveal that setShaderShow starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

/// <summary>
/// 创建时间：2017年12月25日
/// 文件描述：蛋糕界面
/// </summary>
public class CakeManager : MonoBehaviour {

    public GameObject svContent;        // sv包含的Content
    public GameObject cakeTableGO;      // 蛋糕台
    public GameObject cakeSV;           // 蛋糕SV
    public GameObject cakeBoard;        // 蛋糕钻
    public GameObject finger;           // 手指

    /// <summary>
    /// Every spawned piece is appended here in the order its load callback finishes. removeCake
    /// destroys entries from the front of this list.
    /// </summary>
    public List<GameObject> items = new List<GameObject>();                 // 所有蛋糕
    public List<GameObject> shaderList1 = new List<GameObject>();
    /// <summary>
    /// Start replaces this value with the viewport height, so one page scrolls exactly one
    /// viewport.
    /// </summary>
    private float contentOffsetY = 9.21f;
    private int page = 1;               // 当前页数

    /// <summary>
    /// Static stage counter shared with the drag and shelf controllers. Each addCake or addCake2
    /// call raises it by one, and Start resets it because static values outlive a scene load.
    /// </summary>
    public static int cakeCount;
    /// <summary>
    /// Counts pieces dropped in the current board stage. CakeMoveController raises it and resets it
    /// to zero when the stage is full.
    /// </summary>
    public static int typeCount;
    private bool cakeUpFlag;
    private bool cakeDownFlag;
    private float contentBenginY;
    private float mSpeed;
    private int contentCount;

    /// <summary>
    /// 0 is idle, 1 reveals the eight CakeGO3_ shadows, and 2 reveals the four CakeGO4_ shadows.
    /// Update puts it back to 0 once the reveal finishes.
    /// </summary>
    private int shadowFlag;
    private int shadowCount;
    private float timer;
    private GameObject _cakeShelfGO;

    
    void Start () {

        NativeManager.StatisticFunc("SceneStep3", "CakeScene");

        JsonData statisticsData = new JsonData();
        statisticsData["sec_id"] = AppConst.sec_id.ToString();
        statisticsData["item_id"] = AppConst.item_id.ToString();
        statisticsData["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s2", statisticsData);

        UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_cake_bkg", 1.0f, true);

        cakeCount = 0;
        typeCount = 0;
        mSpeed = 15;
        shadowFlag = 0;
        shadowCount = 0;
        timer = 0.15f;
        // The first page's resting Y is remembered here. Page n rests at this value plus (n - 1)
        // times contentOffsetY.
        contentBenginY = svContent.transform.localPosition.y;
        contentOffsetY = svContent.transform.parent.GetComponent<RectTransform>().rect.height;
        _cakeShelfGO = GameObject.Find("CakeShelf").gameObject;
        // The first stage starts here and raises cakeCount to 1.
        addCake(1, 6);
        
    }
	
	void Update () {
        if (cakeUpFlag)
        {
            // Content moves down until it is within 0.5 units of the target and then snaps onto
            // it, so a large frame step cannot make it oscillate. For example, with a start Y of
            // 0, a page height of 300 and page 1, the content slides from 300 down to 0.5 and then
            // snaps to 0.
            if (svContent.transform.localPosition.y > contentBenginY + (page - 1) * contentOffsetY + 0.5f)
            {
                svContent.transform.Translate(Vector3.down * Time.deltaTime * mSpeed);
            }
            else
            {
                cakeUpFlag = false;
                svContent.transform.localPosition = new Vector3(svContent.transform.localPosition.x, contentBenginY + (page - 1) * contentOffsetY, svContent.transform.localPosition.z);
            }
        }

        if (cakeDownFlag)
        {
            if (svContent.transform.localPosition.y < contentBenginY + (page - 1) * contentOffsetY - 0.5f)
            {
                svContent.transform.Translate(Vector3.up * Time.deltaTime * mSpeed);
            }
            else
            {
                cakeDownFlag = false;
                svContent.transform.localPosition = new Vector3(svContent.transform.localPosition.x, contentBenginY + (page - 1) * contentOffsetY, svContent.transform.localPosition.z);
            }
        }

        // Each 0.15 s tick raises shadowCount before the lookup, so the children appear in order
        // starting at _1. Eight ticks show CakeGO3_1 to CakeGO3_8, and the ninth tick ends the
        // reveal and resets the counter for the next one.
        if (shadowFlag == 1)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                shadowCount += 1;
                timer = 0.15f;
                if (shadowCount < 9)
                {
                    shaderList1[0].transform.Find("CakeGO3_" + shadowCount).gameObject.SetActive(true);
                }
                else
                {
                    shadowCount = 0;
                    shadowFlag = 0;
                }
            }
        }
        else if (shadowFlag == 2)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                shadowCount += 1;
                timer = 0.15f;
                if (shadowCount < 5)
                {
                    shaderList1[1].transform.Find("CakeGO4_" + shadowCount).gameObject.SetActive(true);
                }
                else
                {
                    shadowCount = 0;
                    shadowFlag = 0;
                }
            }
        }
    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    /// <param name="idx">按钮名称</param>
    public void BtnClick(string idx)
    {
        if(idx == "home")
        {
            // Scene loading runs the callback after the menu opens, and the callback hides the
            // loading image.
            NativeManager.StatisticFunc("BackClick", "progress3");

            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", ()=> {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            });
        }

        if(idx == "UpBtn")
        {
            // Page is kept between 1 and contentCount. Only the flag for the matching direction is
            // set, so a scroll already in progress is redirected toward the new page.
            if(page > 1)
            {
                page--;
                cakeUpFlag = true;
                cakeDownFlag = false;
            }
        }
        else if(idx == "DownBtn")
        {
            if (page < contentCount)
            {
                page++;
                cakeUpFlag = false;
                cakeDownFlag = true;
            }
        }
    }

    /// <summary>
    /// 添加蛋糕
    /// </summary>
    /// <param name="type"></param>
    public void addCake(int type, int num)
    {
        // The argument is overwritten, so three cakes are always created, contentCount is 1 and
        // the screen has a single page.
        num = 3;
        contentCount = (int)Mathf.Ceil((float)num / 3);
        // The content goes back to the first page before new cakes are added, so the Update scroll
        // has nothing left to correct.
        svContent.transform.localPosition = new Vector3(svContent.transform.localPosition.x, contentBenginY, svContent.transform.localPosition.z);
        page = 1;

        cakeCount += 1;
        // The pool {0, 1, 2} is drawn from without replacement, so each of the three cakes gets a
        // different image (1 to 3) in random order. For example, draws of 2, 0 and 1 give
        // cake1_0003, cake1_0001 and cake1_0002.
        List<int> tempList = new List<int>();
        for (int i = 0; i < 3; i++)
        {
            tempList.Add(i);
        }
        for (int i = 0; i < num; i++)
        {
            int randomIndex = Random.Range(0, tempList.Count);
            int randomResult = tempList[randomIndex];
            tempList.Remove(randomResult);

            string nameStr;
            Vector3 scale = Vector3.one;
            if (type == 1)
            {
                scale = new Vector3(0.4f, 0.4f, 0.4f);
                nameStr = "cake1_000" + (randomResult + 1);
            }
            else if (type == 2)
            {
                scale = new Vector3(0.4f, 0.4f, 0.4f);
                nameStr = "cake2_000" + (randomResult + 1);
            }
            else
            {
                scale = Vector3.one;
                nameStr = "cake5_000" + (randomResult + 1);
            }

            // Objects are named CakeGO0 to CakeGO2 under the scroll content. The prefab itself
            // keeps unit scale, and only its cakeImg child gets the type's scale.
            InitPrefab(TownSceneNameManager.GetBundleName(), "CakeGO", svContent.transform, Vector3.zero, Vector3.one, "CakeGO" + i, nameStr, scale);
        }        
    }

    /// <summary>
    /// 初始化蛋糕阴影
    /// </summary>
    public void addCake2(int type, int num)
    {
        cakeCount += 1;
        // The upper bound of the integer Random.Range is exclusive, so one variant from 1 to 6 is
        // picked and used by every piece and every shadow in this stage.
        int randomIndex2 = Random.Range(1, 7);
        // The shadow images are set before the pieces spawn, and they stay hidden until
        // setShaderShow starts the reveal.
        if (type == 3)
        {
            for (int i = 1; i < 9; i++)
            {
                GameObject shader = shaderList1[0].transform.Find("CakeGO3_" + i).gameObject;
                InitSprite(TownSceneNameManager.GetBundleName(), "yingyin3_000" + randomIndex2, shader);
            }
        }
        else if (type == 4)
        {
            for (int i = 1; i < 5; i++)
            {
                GameObject shader = shaderList1[1].transform.Find("CakeGO4_" + i).gameObject;
                InitSprite(TownSceneNameManager.GetBundleName(), "yingyin4_000" + randomIndex2, shader);
            }
        }

        for (int i = 0; i < num; i++)
        {
            string nameStr;
            Vector3 scale = Vector3.one;
            if (type == 3)
            {
                scale = Vector3.one;
                nameStr = "cake3_000" + randomIndex2;
            }
            else
            {
                scale = Vector3.one;
                nameStr = "cake4_000" + randomIndex2;
            }
            // Each piece takes its position from a board child named cake{type}_{i+1}, for example
            // cake3_1 to cake3_8 for type 3. Each of those children must exist.
            Vector3 pos = cakeBoard.transform.Find("cake" + type + "_" + (i + 1)).localPosition;
            InitPrefab(TownSceneNameManager.GetBundleName(), "CakeGO", cakeBoard.transform, pos, Vector3.one, "CakeGO" + i, nameStr, scale);
        }
    }

    /// <summary>
    /// 显示蛋糕阴影
    /// </summary>
    /// <param name="index"></param>
    public void setShaderShow(int index)
    {
        if(index == 1)
        {
            // The shadow group is moved under the cake table so it sits with the placed pieces.
            // Setting shadowFlag starts the timed reveal in Update.
            shaderList1[0].SetActive(true);
            shadowFlag = 1;
            shaderList1[0].transform.SetParent(cakeTableGO.transform);
        }
        else if(index == 2)
        {
            shaderList1[1].SetActive(true);
            shadowFlag = 2;
            shaderList1[1].transform.SetParent(cakeTableGO.transform);
        }
    }

    /// <summary>
    /// 移除蛋糕
    /// </summary>
    /// <param name="num">移除数量</param>
    public void removeCake(int num)
    {
        // Walking backward removes the first num entries without shifting the indices still to be
        // visited. The list must hold at least num items.
        for(int i = num - 1; i >= 0; i--)
        {
            GameObject tempGo = items[i];
            Destroy(tempGo);
            items.Remove(tempGo);
        }
    }

    /// <summary>
    /// 蛋糕转移到SV
    /// </summary>
    /// <param name="tof"></param>
    public void changeSVCake(bool tof)
    {
        // The direction flag goes to the SVMoveController on the scroll view, which controls its
        // movement.
        cakeSV.GetComponent<SVMoveController>().leftOrright = tof;
    }

    /// <summary>
    /// 蛋糕转移到Bord
    /// </summary>
    /// <param name="tof"></param>
    public void changeBoardCake(bool tof)
    {
        cakeBoard.GetComponent<SVMoveController>().leftOrright = tof;
    }

    /// <summary>
    /// 初始化预制体
    /// </summary>
    /// <param name="abName"></param>
    /// <param name="assetName"></param>
    /// <param name="parentTran"></param>
    /// <param name="goLocalPos"></param>
    /// <param name="goLocalScale"></param>
    /// <param name="goName"></param>
    /// <param name="imageName"></param>
    /// <param name="imageLocalScale"></param>
    private void InitPrefab(string abName, string assetName, Transform parentTran, Vector3 goLocalPos, Vector3 goLocalScale, 
        string goName, string imageName, Vector3 imageLocalScale)
    {
        // The result is handled in the load callback. Empty results and results that are not
        // GameObjects are ignored.
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(abName, assetName, (UnityEngine.Object[] objs) => {
            if (objs.Length == 0)
            {
                return;
            }
            GameObject prefabObj = objs[0] as GameObject;
            if (prefabObj == null)
            {
                return;
            }
            // Unity's overloaded null check is true once this component has been destroyed, for
            // example after a scene change, so late callbacks do nothing.
            if (this == null)
            {
                return;
            }

            GameObject tempGo = Instantiate(prefabObj);
            tempGo.transform.SetParent(parentTran);
            tempGo.transform.localPosition = goLocalPos;
            tempGo.transform.localScale = goLocalScale;
            tempGo.name = goName;
            items.Add(tempGo);
            // The prefab must contain a child named cakeImg. Its scale is set here and its sprite
            // is loaded separately.
            Transform imageTran = tempGo.transform.Find("cakeImg");
            imageTran.localScale = imageLocalScale;
            InitSprite(abName, imageName, imageTran.gameObject);
        });
    }

    /// <summary>
    /// 初始化单张图片
    /// assetName:图片名称
    /// go:需要添加该图片的GameObject
    /// </summary>
    /// <param name="abName"></param>
    /// <param name="assetName"></param>
    /// <param name="go"></param>
    private void InitSprite(string abName, string assetName, GameObject go)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { assetName }, (UnityEngine.Object[] objs) => {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
            {
                return;
            }
            if (this == null)
            {
                return;
            }

            // SetNativeSize resizes the Image to the loaded sprite's pixel size.
            go.GetComponent<Image>().sprite = sprite;
            go.GetComponent<Image>().SetNativeSize();
        });
    }
}
