/*
 * Lets a checkout item be dragged and then either returned or dropped onto the counter. A
 * pointer-down claims the shared OneTouchController.isTouch flag, saves the item's parent and
 * local position, and lifts the item under BGGO's parent. Drags then move it by world-space
 * pointer deltas. A collision while the item is carried clears backFlag. After that, pointer-up
 * moves the item under GoodsBoardGO, removes its collider, raises CheckManager.checkCount and
 * loads a number sprite into numGO. Without such a collision, pointer-up restores the saved parent
 * and position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 结账商品控制脚本
/// </summary>
public class GoodsCheckController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    //判断归位0，归到不同地点为商品归位1
    public bool backFlag=true;
    /// <summary>
    /// Local position under the original parent, restored by putBack.
    /// </summary>
    Vector3 _position;
    /// <summary>
    /// World-space pointer position from the previous event; each drag measures its delta from it.
    /// </summary>
    Vector3 vec3;
    /// <summary>
    /// Accumulated world position of the item while it is dragged.
    /// </summary>
    Vector3 pos;
    bool _isTouch;
    Transform _parent;
    /// <summary>
    /// True only between a pointer-down and the first collision or pointer-up, so collisions while
    /// the item rests are ignored.
    /// </summary>
    public bool putFlag;
    public GameObject numGO;
    GameObject bgGO;
    // Start is called before the first frame update
    void Start()
    {
        bgGO = GameObject.Find("BGGO");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (_isTouch)
        {
            // Releases the shared single-touch flag so another item can be grabbed.
            OneTouchController.isTouch = true;
            _isTouch = false;
            putFlag = false;
            if (backFlag)
            {
                putBack();
            }else
            {
                GameObject.Find("PutTrueGO").GetComponent<AudioSource>().Play();
                //放在收银台上------------------放在收银台上音效
                transform.SetParent(GameObject.Find("GoodsBoardGO").transform);

                // With the collider gone, the placed item takes part in no further collisions.
                Destroy(transform.GetComponent<BoxCollider2D>());
                // The count is raised before the sprite name is built, so a count of 1 after the
                // increment asks for the name ending in 2.
                CheckManager.checkCount++;
                //显示数字
                InitSprite(TownSceneNameManager.GetBundleName(), "sy_shuzi_000" + (CheckManager.checkCount + 1), numGO);
            }

        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (OneTouchController.isTouch)
        {
            OneTouchController.isTouch = false;
            _isTouch = true;
            Debug.Log("DOWN");
            bgGO.GetComponent<CheckManager>().finger.SetActive(false);
            _position = transform.localPosition;
            vec3 = Camera.main.ScreenToWorldPoint(data.position);
            pos = transform.position;
            _parent = transform.parent;
            // Reparenting while held lets the item leave its container; _parent is saved first so
            // putBack can restore it.
            transform.SetParent(GameObject.Find("BGGO").transform.parent);
            putFlag = true;

        }
    }
    public void OnDrag(PointerEventData data)
    {
        if (_isTouch)
        {
            var vPos = Camera.main.ScreenToWorldPoint(data.position) - vec3;
            vec3 = Camera.main.ScreenToWorldPoint(data.position);
            pos += vPos;
            transform.GetComponent<RectTransform>().position = pos;
        }
    }
    public void putBack()
    {

        transform.SetParent(_parent);
        transform.localPosition = _position;

    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        if (putFlag)
        {
            putFlag = false;
            Debug.Log("coll.gameObject.name" + coll.gameObject.name);
            Debug.Log("结账成功");
            
            backFlag = false;

        }
    }
    /// <summary>
    /// 初始化显示数字
    /// </summary>
    /// <param name="abName"></param>
    /// <param name="assetName"></param>
    private void InitSprite(string abName, string assetName, GameObject go)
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
            // Removing this component once the sprite is set ends drag handling for the placed
            // item.
            Destroy(transform.GetComponent<GoodsCheckController>());
        });
    }
}
