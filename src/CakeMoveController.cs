/*
 * Lets the player drag one cake piece and drop it onto the slot that matches the current stage in
 * CakeManager.cakeCount. OneTouchController.isTouch acts as a shared lock, so only one piece can
 * be picked up at a time. Collision callbacks record a drop target and set putFlag. On release,
 * the piece either snaps to that target or returns to where it came from. A successful drop
 * advances the stage through CakeShelfController.isTrue once the stage's quota of pieces is
 * placed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// 创建时间：2017年12月25日
/// 文件描述：蛋糕移动控制
public class CakeMoveController : MonoBehaviour , IDragHandler, IPointerUpHandler, IPointerDownHandler {
    private Vector3 _position;
    private Vector3 cakeVec3;
    private Vector3 cakePos;
    private Transform _parent;
    private Transform _Tparent;
    private Vector3 _Tposition;
    private string _collName;
    /// <summary>
    /// True only on the piece that took the shared touch lock, so drag and release events on other
    /// pieces are ignored.
    /// </summary>
    private bool _isTouch;
    private GameObject collGO;
    /// <summary>
    /// Set while the piece overlaps a valid target for the current stage. It decides whether a
    /// release places the piece or sends it back.
    /// </summary>
    private bool putFlag;
    private GameObject bgGO;
    private GameObject _cakeShelfGO;

    void Start () {
        bgGO = GameObject.Find("BGGO").gameObject;
        _cakeShelfGO = GameObject.Find("CakeShelf").gameObject;
        _isTouch = false;
    }
	
	void Update () {
		
	}

    public void OnPointerUp(PointerEventData data)
    {
        if (_isTouch)
        {
            // The shared lock is released first, so another piece can be picked up whatever the
            // outcome of this drop.
            OneTouchController.isTouch = true;
            _isTouch = false;
            if (putFlag)
            {
                GameObject.Find("PutGO").GetComponent<AudioSource>().Play();
                // The piece takes the target's parent and local position, which puts it exactly
                // where the slot or shadow was.
                transform.SetParent(_Tparent);
                transform.localPosition = _Tposition;
                transform.GetComponent<GoodsScaleController>().scaleFlag = true;

                // Stages 1 and 2 need one drop each before the shelf advances. Stage 2 also
                // destroys the slot it filled. Removing this component fixes the placed piece in
                // place.
                if (CakeManager.cakeCount == 1)
                {
                    Destroy(transform.GetComponent<CakeMoveController>());
                    _cakeShelfGO.GetComponent<CakeShelfController>().isTrue();
                }
                else if (CakeManager.cakeCount == 2)
                {
                    Destroy(collGO);
                    Destroy(transform.GetComponent<CakeMoveController>());
                    _cakeShelfGO.GetComponent<CakeShelfController>().isTrue();
                }
                else if (CakeManager.cakeCount == 3)
                {
                    // Stage 3 needs eight drops and stage 4 needs four. Each drop destroys its
                    // shadow and raises typeCount, and the shelf is notified only when the quota
                    // is reached. typeCount is then reset for the next stage.
                    Destroy(collGO);
                    CakeManager.typeCount += 1;
                    Destroy(transform.GetComponent<CakeMoveController>());
                    if (CakeManager.typeCount == 8)
                    {
                        CakeManager.typeCount = 0;
                        _cakeShelfGO.GetComponent<CakeShelfController>().isTrue();
                    }
                }
                else if (CakeManager.cakeCount == 4)
                {
                    Destroy(collGO);
                    CakeManager.typeCount += 1;
                    Destroy(transform.GetComponent<CakeMoveController>());
                    if (CakeManager.typeCount == 4)
                    {
                        CakeManager.typeCount = 0;
                        _cakeShelfGO.GetComponent<CakeShelfController>().isTrue();
                    }
                }
                else
                {
                    // The final stage resets cakeCount to 0 before notifying the shelf, so isTrue
                    // takes its closing branch. This component is kept on the piece here.
                    Destroy(collGO);
                    Debug.Log("蛋糕完成了");
                    CakeManager.cakeCount = 0;
                    _cakeShelfGO.GetComponent<CakeShelfController>().isTrue();
                }
            }
            else
            {
                // Without a valid target, the piece returns to the parent and position it had when
                // it was picked up.
                transform.SetParent(_parent);
                transform.localPosition = _position;
            }
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        // Only the first piece touched while the lock is free responds, and it takes the lock
        // until it is released.
        if(OneTouchController.isTouch == true)
        {
            OneTouchController.isTouch = false;

            _isTouch = true;
            bgGO.GetComponent<CakeManager>().finger.SetActive(false);
            _position = transform.localPosition;
            _parent = transform.parent;
            cakeVec3 = Camera.main.ScreenToWorldPoint(data.position);
            cakePos = transform.position;
            // The piece moves under the background's parent while it is dragged, so it is no
            // longer inside the scroll content or the board.
            transform.SetParent(GameObject.Find("BGGO").transform.parent);
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (_isTouch)
        {
            // Each drag event moves the piece by the world-space change since the last event, so
            // the grab offset stays constant. For example, a pointer moving from x 1.0 to 1.3
            // moves the piece by 0.3.
            Vector3 moveVec3 = Camera.main.ScreenToWorldPoint(data.position) - cakeVec3;
            cakeVec3 = Camera.main.ScreenToWorldPoint(data.position);
            cakePos = cakePos + moveVec3;
            transform.position = cakePos;
        }
    }

    public void OnCollisionEnter2D(Collision2D coll)
    {
        // The valid target depends on the stage: CakeGOPos for stages 1 and 2, a child of CakeGO3
        // or CakeGO4 for stages 3 and 4, and CakeGO5 for stage 5. The last target entered wins.
        if(CakeManager.cakeCount == 1 || CakeManager.cakeCount == 2)
        {
            if(coll.gameObject.name == "CakeGOPos")
            {
                collGO = coll.gameObject;
                putFlag = true;
                _Tposition = coll.gameObject.transform.localPosition;
                _Tparent = coll.gameObject.transform.parent;
                _collName = coll.gameObject.name;
            }
        }
        else if(CakeManager.cakeCount == 3)
        {
            if(coll.gameObject.transform.parent.name == "CakeGO3")
            {
                Debug.Log("-----------裱花");
                collGO = coll.gameObject;
                putFlag = true;
                _Tposition = coll.gameObject.transform.localPosition;
                // The first shadow in the group is placed under GOPos3, and the other shadows go
                // to their group's parent.
                if(coll.gameObject.transform.name == "CakeGO3_1")
                {
                    _Tparent = GameObject.Find("GOPos3").transform;
                }
                else
                {
                    _Tparent = coll.gameObject.transform.parent.parent;
                }
                _collName = coll.gameObject.name;
            }
        }
        else if(CakeManager.cakeCount == 4)
        {
            if (coll.gameObject.transform.parent.name == "CakeGO4")
            {
                collGO = coll.gameObject;
                putFlag = true;
                _Tposition = coll.gameObject.transform.localPosition;
                if (coll.gameObject.transform.name == "CakeGO4_1")
                {
                    _Tparent = GameObject.Find("GOPos4").transform;
                }
                else
                {
                    _Tparent = coll.gameObject.transform.parent.parent;
                }
                _collName = coll.gameObject.name;
            }
        }
        else if(CakeManager.cakeCount == 5)
        {
            if (coll.gameObject.name == "CakeGO5")
            {
                collGO = coll.gameObject;
                putFlag = true;
                _Tposition = coll.gameObject.transform.localPosition;
                _Tparent = coll.gameObject.transform.parent;
                _collName = coll.gameObject.name;
            }
        }
    }

    public void OnCollisionExit2D(Collision2D coll)
    {
        if(CakeManager.cakeCount == 1 || CakeManager.cakeCount == 2)
        {
            if(coll.gameObject.name == "CakeGOPos")
            {
                putFlag = false;
            }
        }
        else if(CakeManager.cakeCount == 3)
        {
            // In stages 3 and 4, putFlag is cleared only when leaving the shadow last recorded, so
            // crossing a neighbouring shadow does not cancel a valid overlap.
            if(coll.gameObject.transform.parent.name == "CakeGO3" && coll.gameObject.name == _collName)
            {
                putFlag = false;
            }
        }
        else if(CakeManager.cakeCount == 4)
        {
            if (coll.gameObject.transform.parent.name == "CakeGO4" && coll.gameObject.name == _collName)
            {
                putFlag = false;
            }
        }
        else if(CakeManager.cakeCount == 5)
        {
            if (coll.gameObject.name == "CakeGO5")
            {
                putFlag = false;
            }
        }
    }
}
