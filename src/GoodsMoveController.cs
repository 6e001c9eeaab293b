/*
 * Drags a shelf item out of the scrolling goods strip and decides on release whether it lands in a
 * matching slot. Pointer-down claims OneTouchController.isTouch, pauses SupermarketSVController
 * scrolling and hides the finger hint. It also enlarges the item to 1.3 while the item follows
 * world-space pointer deltas. Each collision records the touched object. When this object's tag
 * equals GoodsShelfManager.shelfNum, the collision also stores that object's parent, local
 * position and the object itself as the target slot. On release, putBack either moves the item
 * into that slot and counts it in GoodsShelfManager.trueCount, or may play a hint clip and return
 * the item to its original place.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 一级商品移动脚本
/// </summary>
public class GoodsMoveController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{

    Vector3 _position;
    Vector3 vec3;
    Vector3 pos;
    Transform _parent;

    public GameObject _finalImg;
    public GameObject _firstImg;
    public bool putFlag;
    public bool backFlag;
    bool trueTag;
    /// <summary>
    /// Set while the item touches some collider; the wrong-shelf clip plays only then, so dropping
    /// on empty space is silent.
    /// </summary>
    bool audioFlag;
    Transform _Tparent;
    Vector3 _Tposition;
    GameObject _TGO;
    bool _isTouch;
    GameObject _goodSV;
    GameObject _BGGO;
    /// <summary>
    /// Last object entered; only leaving that same object clears the flags, so exiting an earlier
    /// overlap does not cancel a newer one.
    /// </summary>
    GameObject collGO;
    void Start()
    {
        putFlag = false;
        backFlag = false;
        _isTouch = false;
        trueTag = false;
        audioFlag = false;

        _firstImg = transform.Find("firstImg").gameObject;
        _finalImg = transform.Find("finalImg").gameObject;
        _goodSV = GameObject.Find("GoodsSV");
        _BGGO = GameObject.Find("BGGO");
    }

    void Update()
    {
        

    }



    public void OnPointerUp(PointerEventData data)
    {
        if (_isTouch)
        {
            // Scrolling resumes here and is paused on pointer-down, so the strip stays still while
            // an item is held.
            _goodSV.GetComponent<SupermarketSVController>().moveFlag = true;
            OneTouchController.isTouch = true;
            _isTouch = false;
            // Scale returns to 1 before putBack, which then sets 0.6 on a correct drop.
            transform.localScale = Vector3.one;
            putBack();
        }

    }
    public void OnPointerDown(PointerEventData data)
    {
        if (OneTouchController.isTouch)
        {
            OneTouchController.isTouch = false;
            _goodSV.GetComponent<SupermarketSVController>().moveFlag = false;
            _isTouch = true;
            Debug.Log("DOWN");
            _BGGO.GetComponent<GoodsShelfManager>().finger.GetComponent<FingerMoveController>()._moveFlag = false;
            _BGGO.GetComponent<GoodsShelfManager>().finger.SetActive(false);
            _position = transform.localPosition;
            vec3 = Camera.main.ScreenToWorldPoint(data.position);
            pos = transform.position;
            _parent = transform.parent;
            transform.SetParent(GameObject.Find("BGGO").transform.parent);
            transform.localScale=new Vector3(1.3f,1.3f,1.3f);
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
    /// <summary>
    /// 商品归位
    /// </summary>
    public void putBack()
    {
        if (putFlag)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), "i_chaoshi_right", GameObject.Find("PutTrueGO").GetComponent<AudioSource>(), null);
            //循环中正确
            transform.SetParent(_Tparent);
            transform.localPosition = _Tposition;
            _firstImg.SetActive(false);
            _finalImg.SetActive(true);
            // Destroying this component and the slot object makes the placement final: the item
            // can't be dragged again and the slot can't take a second item.
            Destroy(transform.GetComponent<GoodsMoveController>());
            Destroy(_TGO);
            // Six correct placements make GoodsShelfManager end the round.
            GoodsShelfManager.trueCount++;
            transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            // Starts the grow-and-shrink pulse from the 0.6 scale just set.
            transform.GetComponent<GoodsScaleController>().scaleFlag = true;
            
        }
        else
        {
            string clipname="";
            // Each shelf number selects its own hint clip, which is played only when the item's
            // tag differs from the current shelf.
            if (GoodsShelfManager.shelfNum == "1001")
            {
                clipname = "Audio/chaoshi_wrong_noriyongpin";
            }
            if (GoodsShelfManager.shelfNum == "1002")
            {
                clipname = "Audio/chaoshi_wrong_noshengxian";
            }
            if (GoodsShelfManager.shelfNum == "1003")
            {
                clipname = "Audio/chaoshi_wrong_noshuiguo";
            }
            if (GoodsShelfManager.shelfNum == "1004")
            {
                clipname = "Audio/chaoshi_wrong_noshucai";
            }
            //放错货架时播放提示音
            if (gameObject.tag != GoodsShelfManager.shelfNum&&audioFlag) 
            {
                _BGGO.GetComponent<GoodsShelfManager>().audioPlay(clipname);
            }
            
            transform.SetParent(_parent);
            transform.localPosition = _position;

            
            
        }

    }
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Every new contact first clears putFlag, so touching a non-matching object after a
        // matching one cancels the pending placement.
        putFlag = false;
        audioFlag = true;
        collGO = coll.gameObject;
        if (GoodsShelfManager.shelfNum == gameObject.tag)
        {
            putFlag = true;
            _Tparent = coll.gameObject.transform.parent;
            _Tposition =coll.gameObject.transform.localPosition;
            _TGO = coll.transform.gameObject;
        }


    }
    public void OnCollisionExit2D(Collision2D coll)
    {
        if (coll.gameObject==collGO)
        {
            putFlag = false;
            audioFlag = false;
        }
    }
}
