/*
 * Lets a UI image be dragged under the pointer and then snapped back to where it stood when
 * SetImage last ran. SetImage must run first, because it shows the object and records the home
 * position that OnEndDrag and ResetPos restore. The drop target reads dragIndex and the image's
 * sprite to decide whether the item matches.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
public class LogicDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    Vector3 pos = Vector3.zero;
    public Image image;
    public GameObject shadaw;

    public int dragIndex;

    void Start()
    {

    }
    void Update()
    {

    }

    public void SetImage(int index, Sprite sprite)
    {
        image.sprite = sprite;
        image.SetNativeSize();

        // The home position is captured here, when a picture is assigned, so it is whatever
        // position the object holds at that moment.
        pos = transform.localPosition;

        dragIndex = index;
        gameObject.SetActive(true);
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        shadaw.SetActive(false);
        // Moving the object to last sibling draws it above its siblings while it follows the
        // pointer.
        transform.SetAsLastSibling();
        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.localPosition = pos;
        shadaw.SetActive(true);
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        var rt = gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // The screen point is projected onto this rect's plane using the press camera. If the
        // projection fails, the object keeps its current position for that event.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }

    public void ResetPos()
    {
        transform.localPosition = pos;
    }
}
