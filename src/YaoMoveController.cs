/*
 * Lets one piece be dragged from its list onto a matching slot. OneTouchController.isTouch acts as
 * a shared lock: pointer down takes it and pointer up releases it, so only one piece moves at a
 * time. Collisions record whether the piece overlaps the slot whose name equals its original
 * parent's name. Releasing there snaps the piece into the slot and increments
 * YaoSVController.grooveCount; otherwise the piece returns to where it started.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class YaoMoveController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    // Start is called before the first frame update
    void Start()
    {
        putFlag = false;
        _isTouch = false;
    }

    // Update is called once per frame
    void Update()
    {
    }
    private Vector3 _position;
    private Transform _parent, _Tparent;
    private Vector3 _Tposition;
    public void OnPointerUp(PointerEventData data)
    {
        if (_isTouch)
        {
            OneTouchController.isTouch = true;
            _isTouch = false;
            GameObject.Find("ReleaseGO").GetComponent<AudioSource>().Play();
            if (putFlag)
            {
                this.transform.SetParent(_Tparent);
                this.transform.localPosition = _Tposition;
                // Removing this component means the placed piece can no longer be dragged.
                Destroy(this.transform.GetComponent<YaoMoveController>());
                YaoSVController.grooveCount++;
            }
            else
            {
                this.transform.SetParent(_parent);
                this.transform.localPosition = _position;
            }
            
        }
    }

    private Vector3 yaoVec3, yaoPos;

    public void OnPointerDown(PointerEventData data)
    {
        if (OneTouchController.isTouch)
        {
            OneTouchController.isTouch = false;
            _isTouch = true;
            GameObject.Find("PickGO").GetComponent<AudioSource>().Play();
            GameObject.Find("YaoSV").GetComponent<YaoSVController>().finger.SetActive(false);
            _position = this.transform.localPosition;
            _parent = this.transform.parent;
            yaoVec3 = Camera.main.ScreenToWorldPoint(data.position);
            yaoPos = this.transform.position;
            // Reparents to BGImg's parent so the piece leaves the list's hierarchy while it is
            // dragged. Its world position is kept in yaoPos and moved by pointer deltas.
            this.transform.SetParent(GameObject.Find("BGImg").transform.parent);
        }
    }

    public void OnDrag(PointerEventData data)
    {
        if (_isTouch)
        {
            var w = Camera.main.ScreenToWorldPoint(data.position) - yaoVec3;
            yaoVec3 = Camera.main.ScreenToWorldPoint(data.position);
            yaoPos += w;
            this.transform.position = yaoPos;
        }
    }

    private bool putFlag,_isTouch;
    public void OnCollisionEnter2D(Collision2D coll)
    {
        Debug.Log("coll+self:" + coll.gameObject.name + "-" + _parent);
        // YaoSVController renames each slot to "YaoGO" plus a piece number, the same naming the
        // spawned pieces get, so equal names mean the matching slot. _parent is only set on
        // pointer down.
        if (coll.gameObject.name == _parent.name)
        {
            putFlag = true;
            _Tparent = coll.gameObject.transform.parent;
            _Tposition = coll.gameObject.transform.localPosition;
        }
    }
    void OnCollisionExit2D(Collision2D coll)
    {
        Debug.Log("exit----------");
        if (coll.gameObject.name == _parent.name)
        {
            putFlag = false;
        }
    }
}
