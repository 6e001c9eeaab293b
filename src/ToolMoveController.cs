/*
 * Lets the player drag a tool with the pointer. On release, a ToolActionController either moves
 * the tool into a bag or returns it to where it was first picked up. OnPointerDown claims the
 * shared OneTouchController.isTouch flag so only one drag runs at a time, records positions and
 * reparents the tool. OnDrag moves the tool by the pointer's world-space delta, and 2D collisions
 * with a bag set putFlag. OnPointerUp releases the flag and acts on putFlag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToolMoveController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{

    public bool isTrueTool;    //拖动的工具是有用的否

    private bool _isTouch;     //判定点击操作

    /// <summary>
    /// True only while a true tool being dragged touches a bag collider; every collision enter and
    /// exit resets it to false.
    /// </summary>
    private bool putFlag;

    private Vector3 _position; //本地坐标
    private Transform _parent; //parent

    //工具盒本地坐标
    private Transform _Tparent;
    private Vector3 _Tposition;

    private Vector3 toolVec3;
    private Vector3 toolPos;

    //拖动前位置坐标
    private Vector3 startPos;
    private Transform startParent;
    private Vector3 startLocalPos;
    /// <summary>
    /// Makes startPos, startLocalPos and startParent hold the state from the first pick-up only, so
    /// a tool dragged several times still returns to its original spot.
    /// </summary>
    private bool startPosFlag;




    // Use this for initialization
    void Start()
    {
        _isTouch = false;

        putFlag = false;

        startPosFlag = false;
    }


    /// <summary>
    /// 帧间点击检查
    /// </summary>
    /// <param name="data"></param>
    public void OnPointerUp(PointerEventData data)
    {

        if (_isTouch)
        {
            // Gives the single-touch token back so another tool can be picked up.
            OneTouchController.isTouch = true;
            _isTouch = false;

            GameObject.Find("ReleaseGO").GetComponent<AudioSource>().Play();

            //是否执行放入工具箱操作
            if (putFlag)
            {
                GameObject.Find("ToolTrueGO").GetComponent<AudioSource>().Play();

                //停用此脚本，自动启用挂载ToolActionController脚本
                transform.SetParent(_Tparent);
                // bagPos is the bag's world position recorded during the collision;
                // ToolActionController uses it as the target once moveToBagFlag is set.
                transform.GetComponent<ToolActionController>()._bagPos = bagPos;
                transform.GetComponent<ToolActionController>().moveToBagFlag = true;
                Destroy(transform.GetComponent<ToolMoveController>());
            }
            else
            {
                if (!isTrueTool)
                {
                    GameObject.Find("ToolFalseGO").GetComponent<AudioSource>().Play();
                }
                // Hands over the first pick-up's parent and positions; moveBackFlag starts the
                // return, for true and false tools alike.
                transform.GetComponent<ToolActionController>()._parent = startParent;
                transform.GetComponent<ToolActionController>()._minPos = startPos;
                transform.GetComponent<ToolActionController>()._position = startLocalPos;
                transform.GetComponent<ToolActionController>().moveBackFlag = true;
            }
        }
    }



    public void OnPointerDown(PointerEventData data)
    {
        // If another drag holds the shared flag, _isTouch stays false, and this press, its drag
        // and its release all do nothing.
        if (OneTouchController.isTouch)
        {
            OneTouchController.isTouch = false;

            //设置操作标志
            _isTouch = true;

            //记录初始位置和父类信息
            _position = transform.localPosition;
            _parent = transform.parent;

            //记录拖动前屏幕位置信息
            toolVec3 = Camera.main.ScreenToWorldPoint(data.position);

            GameObject.Find("PickGO").GetComponent<AudioSource>().Play();

            //记录拖动前状态坐标
            if (!startPosFlag)
            {
                startPosFlag = true;

                startPos = transform.position;
                startLocalPos = transform.localPosition;
                startParent = transform.parent;
            }

            // toolPos follows the tool's world position. OnDrag adds each pointer delta to it
            // instead of snapping the pivot to the pointer, so the grab offset is kept.
            toolPos = transform.position;

            //置于顶层
            transform.SetParent(GameObject.Find("MoveGO").transform.parent);
        }
    }


    public void OnDrag(PointerEventData data)
    {
        if (_isTouch)
        {

            // For example, if the pointer moves from world (1,1) to (1.5,0.8), the offset is
            // (0.5,-0.2) and the tool shifts by exactly that.
            Vector3 offsetVec3 = Camera.main.ScreenToWorldPoint(data.position) - toolVec3;

            toolVec3 = Camera.main.ScreenToWorldPoint(data.position);
            toolPos = toolPos + offsetVec3;

            transform.position = toolPos;

        }


    }

    private Vector3 bagPos;

    void OnCollisionEnter2D(Collision2D coll)
    {
        putFlag = false;
        // Only a true tool that is being dragged opens the bag and sets putFlag; any other contact
        // leaves putFlag false.
        if (isTrueTool && _isTouch)
        {
            putFlag = true;
            _Tparent = coll.gameObject.transform.parent;
            _Tposition = coll.gameObject.transform.localPosition - new Vector3(300, -300, 0);
            bagPos = coll.gameObject.transform.position;
            coll.gameObject.transform.Find("ToolBagImgOpen").gameObject.SetActive(true);
            coll.gameObject.transform.Find("ToolBagImgClose").gameObject.SetActive(false);
        }
    }

    public void OnCollisionStay2D(Collision2D coll)
    {
        if (isTrueTool && _isTouch)
        {
            putFlag = true;
            _Tparent = coll.gameObject.transform.parent;
            _Tposition = coll.gameObject.transform.localPosition - new Vector3(300, -300, 0);
            bagPos = coll.gameObject.transform.position;
            coll.gameObject.transform.Find("ToolBagImgOpen").gameObject.SetActive(true);
            coll.gameObject.transform.Find("ToolBagImgClose").gameObject.SetActive(false);
        }
    }

    public void OnCollisionExit2D(Collision2D coll)
    {
        // Runs for any collider the tool leaves, and expects that object to have children named
        // ToolBagImgOpen and ToolBagImgClose.
        putFlag = false;
        coll.gameObject.transform.Find("ToolBagImgOpen").gameObject.SetActive(false);
        coll.gameObject.transform.Find("ToolBagImgClose").gameObject.SetActive(true);
    }


}
