using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A coin of the pay panel (Level11), worth price. While it is dragged the drop box shows; let go
/// anywhere but in the box, it goes back home.
/// </summary>
public class GoldDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void ShowBox(bool active);
    public ShowBox OnShowBox;

    //金币面值
    public int price;

    /// <summary>
    /// Home position and parent, captured in Start; a coin GoldDrop has taken has another parent
    /// and stays where it was placed.
    /// </summary>
    private Vector3 sourePos;
    private Transform sourceParent;

    void Start()
    {
        sourePos = transform.localPosition;
        sourceParent = transform.parent;
    }

    void Update()
    {
    }

    public void ResetPos()
    {
        transform.localPosition = sourePos;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (transform.parent != sourceParent)
            return;
        SetDraggedPosition(eventData);
        if (OnShowBox != null)
            OnShowBox(true);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (transform.parent != sourceParent)
            return;
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (OnShowBox != null)
            OnShowBox(false);
        if (transform.parent != sourceParent)
            return;
        ResetPos();
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }
}
