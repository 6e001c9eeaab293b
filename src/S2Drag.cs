/*
 * A draggable weighted item with a swappable Spine skeleton. While isDrag is set it follows the
 * pointer, and it always snaps back to the position stored by SetPosition when the drag ends.
 * S2Drop reads its weight and skeleton and locks or unlocks it through ResetVector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class S2Drag : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Spine.Unity.SkeletonGraphic skeletonGraphic;
    public bool isIn;
    private Vector3 vector = Vector3.zero;
    public bool isDrag = true;

    //重量
    public int weight;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Swaps in new skeleton data, re-enables dragging and takes the current local position as
    /// home, so move the item into place before calling this.
    /// </summary>
    public void SetSkeletonGraphic(Spine.Unity.SkeletonDataAsset skeletonDataAsset,int w)
    {
        skeletonGraphic.skeletonDataAsset = skeletonDataAsset;
        skeletonGraphic.Initialize(true);
        weight = w;
        isDrag = true;
        SetPosition();
    }

    public void SetPosition()
    {
        vector = transform.localPosition;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isDrag)
        {
            return;
        }

        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!isDrag)
        {
            return;
        }

        SetDraggedPosition(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        // Runs even when isDrag is false, so a locked item still returns home.
        transform.localPosition = vector;
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        var rt = gameObject.GetComponent<RectTransform>();
        var pos = Vector3.zero;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out pos))
        {
            rt.position = pos;
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void ResetVector(bool drag=false)
    {
        isDrag = drag;
        transform.localPosition = vector;
    }
}
