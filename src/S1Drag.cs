/*
 * A draggable item that follows the pointer while isDrag is set and hides a linked object during
 * the drag. SetInfo must run first, because it stores the linked object and the home position that
 * a released drag snaps back to. An S1Drop target can lock the item by clearing isDrag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class S1Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int mIndex;
    private GameObject mObj = null;
    private Vector3 pos = Vector3.zero;

    public bool isDrag = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetInfo(int index, GameObject obj)
    {
        mIndex = index;
        mObj = obj;
        // Stores the home position that OnEndDrag returns to.
        pos = transform.localPosition;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isDrag)
        {
            return;
        }

        SetDraggedPosition(eventData);
        mObj.SetActive(false);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDrag)
        {
            return;
        }

        SetDraggedPosition(eventData);
        mObj.SetActive(false);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        if (!isDrag)
        {
            return;
        }

        // The EventSystem sends the drop before the end of the drag. A matching S1Drop has already
        // cleared isDrag, so that item returns early and stays in its box, and its linked object
        // stays hidden.
        transform.localPosition = pos;
        mObj.SetActive(true);
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        var rt = gameObject.GetComponent<RectTransform>();
        var pos = Vector3.zero;
        // Moves the item only when the screen point maps onto the RectTransform's plane.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out pos))
        {
            rt.position = pos;
        }
    }

    /// <summary>
    /// 动画
    /// </summary>
    public void Animator()
    {
        var sg = GetComponent<Spine.Unity.SkeletonGraphic>();
        // Plays "drive" once on track 1 and then loops "stand" on the same track.
        sg.AnimationState.SetAnimation(1, "drive", false).Complete += delegate (Spine.TrackEntry trackEntry)
        {
            sg.AnimationState.SetAnimation(1, "stand", true);
        };
    }
}
