/*
 * Lets a UI element be dragged under the pointer and then snap back. Start records its local
 * position, each drag event moves it onto the pointer, and drag end or ResetPos restores that
 * position. dragIndex is the key a drop target compares against.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class M5Drag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Image image;
    public int dragIndex;

    private Vector3 pos = Vector3.zero;
    void Start()
    {
        // Captured once, so every later reset returns the element to where it sat when Start ran.
        pos = transform.localPosition;
    }

    void Update()
    {
    }

    public void SetInfo(int index, Sprite sprite)
    {
        image.sprite = sprite;
        dragIndex = index;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.localPosition = pos;
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform rt = this.gameObject.GetComponent<RectTransform>();

        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(
                rt, eventData.position, eventData.pressEventCamera, out globalMousePos)) {
            rt.position = globalMousePos;
        }
    }

    public void ResetPos()
    {
        transform.localPosition = pos;
    }
}
