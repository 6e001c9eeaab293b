/*
 * Drags a UI image that carries a number and returns it to its start when the drag ends. Start
 * records the home position, and SetInfo assigns the sprite and number. ResetPosition reactivates
 * the object, moves it home and applies a 1.5 scale. The drop target compares num and hides the
 * object on a match.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
public class TimeDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    Vector3 sourePos = Vector3.zero;
    /// <summary>
    /// The image is fetched in SetInfo rather than Start, so SetInfo works even when it runs before
    /// Start.
    /// </summary>
    Image image;
    public int num;
    void Start()
    {

        sourePos = transform.localPosition;
    }
    void Update()
    {

    }

    public void SetInfo(Sprite sprite, int timeNum)
    {
        image = GetComponent<Image>();
        image.sprite = sprite;
        image.SetNativeSize();
        num = timeNum;
        // A zero sourePos counts as not yet recorded, so the reset is skipped when SetInfo runs
        // before Start. An object whose real home is the origin is skipped as well.
        if (sourePos != Vector3.zero)
        {
            ResetPosition();
        }

    }

    public void ResetPosition()
    {
        gameObject.SetActive(true);
        transform.localPosition = sourePos;
        transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);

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
        ResetPosition();
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        var rt = gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }
}
