/*
 * Plays a one-shot pulse on an item's scale when scaleFlag is set. Each frame the scale grows by
 * 0.07 until its x reaches _scale, then shrinks by 0.07 until it is 1.0 or less. If isGood is set,
 * the code then loads a StarGO prefab and places it at the item's position.
 */
using UnityEngine;

/// <summary>
/// 商品缩放脚本
/// </summary>
public class GoodsScaleController : MonoBehaviour
{
    public bool scaleFlag;
    public float _scale;///缩放规范值
    public bool isGood;
    bool scaleFlag1;
    bool showStar;
    // Start is called before the first frame update
    void Start()
    {
        scaleFlag1 = false;
        // Start overwrites any inspector value with 1.1.
        _scale = 1.1f;
        showStar = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (scaleFlag)
        {
            if (transform.localScale.x < _scale)
            {
                // Steps are per frame, not per second. From the 0.6 scale GoodsMoveController
                // sets, eight steps reach about 1.16, then three shrinking steps end near 0.95
                // rather than exactly 1.
                transform.localScale +=new Vector3(0.07f,0.07f,0.07f);
            }
            else
            {
                scaleFlag = false;
                scaleFlag1 = true;

            }
        }


        if (scaleFlag1)
        {
            if (transform.localScale.x > 1.0f)
            {
                transform.localScale -= new Vector3(0.07f, 0.07f, 0.07f);
            }
            else
            {
                scaleFlag1 = false;
                if (isGood)
                {
                    showStar = true;
                }
            }
        }
        if (showStar)
        {
            // Cleared at once so only one star is requested per pulse.
            showStar = false;
            // The star is parented to this item, and the callback aligns its world x and y with
            // the item while keeping its own z.
            InitPrefab(TownSceneNameManager.GetBundleName(), "StarGO", transform, new Vector3(transform.position.x, transform.position.y, 0), Vector3.one, null, null, (obj, objLocalPos, objLocalScale) =>
            {
                obj.transform.position = new Vector3(transform.position.x, transform.position.y, obj.transform.position.z);
                // The callback's third parameter carries goLocalScale, so the star's scale is set
                // from the scale vector passed in.
                obj.transform.localScale = objLocalScale;
                return;
            });

        }
    }

    private void InitPrefab(string abName, string assetName, Transform parentTran, Vector3 goLocalPos, Vector3 goLocalScale, GameObject go = null, string goName = null, System.Action<GameObject, Vector3, Vector3> callback = null)
    {
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(abName, assetName, (objs) =>
        {
            if (objs.Length == 0) return;
            //创建对象
            GameObject _go = objs[0] as GameObject;
            if (_go == null) return;
            //防止界面关闭  出现空引用报错
            if (this == null) return;
            // goLocalPos and goLocalScale are not applied here; they are only handed to the
            // callback.
            go = GameObject.Instantiate(_go);
            go.transform.SetParent(parentTran);
            if (goName != null) go.name = goName;
            if (callback != null) callback(go, goLocalPos, goLocalScale);
        });
    }
}
