/*
 * Builds and scrolls an endless strip of 24 goods items. Start fills randomIndex with 1 to 24 and
 * requests one GoodsGO prefab per slot. Each loaded item draws a number without repeats; the
 * number sets the item's tag and the names of its first and final sprites. The item stays at zero
 * scale until its final sprite is set. Update slides the content left while moveFlag is true, and
 * GoodsMoveController clears and restores that flag around each drag. Each time the content passes
 * -220, it snaps back to 0 and every item moves one slot left, with the front item wrapped to the
 * end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 超市主界面
/// </summary>
public class SupermarketSVController : MonoBehaviour
{
    /// <summary>
    /// Items in on-screen order; Update rotates the list to keep index 0 as the leftmost item.
    /// </summary>
    public List<GameObject> items = new List<GameObject>();
    public GameObject svContent;
    /// <summary>
    /// Numbers not yet drawn; finalIndex holds the drawn ones in draw order.
    /// </summary>
    public List<int> randomIndex = new List<int>();
    public List<int> finalIndex = new List<int>();
    public bool moveFlag;
    private float mSpeed = 1.5f;
    // Start is called before the first frame update
    void Start()
    {
        moveFlag = true;
        Debug.Log("---------" + svContent.transform.localPosition.x+","+ svContent.transform.position.x);

        for (int i = 1; i <25; i++)
        {
            randomIndex.Add(i);
        }

        addGoods();
    }

    // Update is called once per frame
    void Update()
    {
        if(moveFlag)
        {
            // Slots are 225 wide, so after about one slot of travel the content resets instead of
            // scrolling on.
            if (svContent.transform.localPosition.x > -220f)
            {
                svContent.transform.Translate(Vector3.left * Time.deltaTime * mSpeed);
            }
            else
            {
                svContent.transform.localPosition = new Vector3(0, 0, 0);
                for (int i = 0; i < items.Count; i++)
                {
                    if (i == 0)
                    {
                        // Example with 24 items: items[0] moves to x 112.5 + 225 × 23 = 5287.5,
                        // items[1] to 112.5 and items[2] to 337.5; the list is then rotated to
                        // match.
                        items[i].transform.localPosition = new Vector3(112.5f + 225 * (items.Count - 1), -100, 0);
                    }
                    else
                    {
                        items[i].transform.localPosition = new Vector3(112.5f + 225 * (i - 1), -100, 0);

                        Debug.Log("vitem.x:" + items[i] +items[i].transform.localPosition.x);
                    }
                }
                GameObject  nItem = items[0];
                items.Remove(nItem);
                items.Add(nItem);
            }
        }

    }

/// <summary>
/// 动态创建商品
/// </summary>
    public void addGoods()
    {
        for (int i =1; i <25; i++)
        {
            // Slot i sits at x 112.5 + 225 × (i − 1), so item 1 is at 112.5 and item 24 at 5287.5;
            // i is passed through to AddGoodsImage.
            InitPrefab(TownSceneNameManager.GetBundleName(), "GoodsGO", svContent.transform, new Vector3(112.5f + 225 * (i - 1), -100, 0), Vector3.one, i, null, "GoodsGO" + i, AddGoodsImage);

            
        }
        for (int i = 0; i < items.Count; i++)
        {
            Debug.Log("items.x:" + items[i].transform.localPosition.x);
        }
    }

    private void AddGoodsImage(GameObject go, int i)
    {
        items.Add(go);
        // Hidden until the final sprite loads, when InitSprite restores scale 1 through goParent.
        go.transform.localScale = Vector3.zero;


        // Drawing from randomIndex and removing the drawn value gives each item a distinct number
        // from 1 to 24.
        int randIndex=Random.Range(0, randomIndex.Count);

        int randNum=randomIndex[randIndex];
        randomIndex.Remove(randNum);
        finalIndex.Add(randNum);

        Transform imageTran = go.transform.Find("Image");
        // finalIndex[i - 1] is this item's number when callbacks arrive in order of i. Numbers
        // 1–6, 7–12, 13–18 and 19–24 map to four tags, six items each.
        if (finalIndex[i - 1] <= 6)
        {
            imageTran.tag = "1003";
        }
        else if (finalIndex[i - 1] <= 12)
        {
            imageTran.tag = "1001";
        }
        else if (finalIndex[i - 1] <= 18)
        {
            imageTran.tag = "1002";
        }
        else if (finalIndex[i - 1] <= 24)
        {
            imageTran.tag = "1004";
        }
        string ssp1;
        // Pads to four digits: 7 gives wujian_0007 and 15 gives wujian_0015.
        if (finalIndex[i - 1] < 10)
        {
            ssp1 = "wujian_000" + finalIndex[i - 1];
        }
        else
        {
            ssp1 = "wujian_00" + finalIndex[i - 1];
        }
        Transform firstImgTran = imageTran.transform.Find("firstImg");
        InitSprite(TownSceneNameManager.GetBundleName(), ssp1, firstImgTran.gameObject);

        //final_0001
        string ssp2;
        if (finalIndex[i - 1] < 10)
        {
            ssp2 = "final_000" + finalIndex[i - 1];
        }
        else
        {
            ssp2 = "final_00" + finalIndex[i - 1];
        }
        Transform finalImgTran = imageTran.transform.Find("finalImg");
        // Only this call passes the item, so its scale is restored after the final sprite and not
        // after the first one.
        InitSprite(TownSceneNameManager.GetBundleName(), ssp2, finalImgTran.gameObject,go);

    }

    private void InitSprite(string abName, string assetName, GameObject go,GameObject goParent=null)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { assetName }, (objs) =>
        {
            if (objs.Length == 0) return;
            //创建对象
            Sprite _go = objs[0] as Sprite;
            if (_go == null) return;
            //防止界面关闭  出现空引用报错
            if (this == null) return;
            go.GetComponent<Image>().sprite = _go;
            go.GetComponent<Image>().SetNativeSize();

            if (goParent!=null)
            {
                goParent.transform.localScale = Vector3.one;
            }
        });
    }

    private void InitPrefab(string abName, string assetName, Transform parentTran, Vector3 goLocalPos, Vector3 goLocalScale, int actionParam, GameObject go = null, string goName = null, System.Action<GameObject,int> callback = null)
    {
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(abName, assetName, (objs) =>
        {
            if (objs.Length == 0) return;
            GameObject _go = objs[0] as GameObject;
            if (_go == null) return;
            //防止界面关闭  出现空引用报错
            if (this == null) return;
            go = GameObject.Instantiate(_go);
            go.transform.SetParent(parentTran);
            go.transform.localPosition = goLocalPos;
            go.transform.localScale = goLocalScale;
            if (goName != null) go.name = goName;
            if (callback != null) callback(go, actionParam);
        });
    }

}
