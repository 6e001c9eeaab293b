/*
 * Draggable image that follows the pointer while isDrag is true and returns to its Start position
 * when released. SetInfo arms it with a sprite, an index and a random tilt, and ResetPos disarms
 * it, so a placed piece stays inert until SetInfo runs again.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class M6Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int dragIndex;
    public bool isDrag;

    private Vector3 pos = Vector3.zero;

    void Start()
    {
        pos = transform.localPosition;
    }

    void Update()
    {
    }

    public void SetInfo(int index, Sprite sprite)
    {
        Image image = GetComponent<Image>();
        image.sprite = sprite;
        image.SetNativeSize();
        dragIndex = index;
        // The integer overload of Random.Range excludes its upper bound, so the tilt is a whole
        // number of degrees from -45 to 44.
        transform.localEulerAngles = new Vector3(0, 0, Random.Range(-45, 45));
        isDrag = true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isDrag)
        {
            SetDraggedPosition(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isDrag)
        {
            SetDraggedPosition(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Without this guard a disarmed piece would be moved back on release even though it never
        // moved.
        if (!isDrag) { return; }
        transform.localPosition = pos;
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform rt = this.gameObject.GetComponent<RectTransform>();

        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(
                rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }

    public void ResetPos()
    {
        transform.localPosition = pos;
        // Clearing isDrag turns the later drag callbacks into no-ops.
        isDrag = false;
    }
}
