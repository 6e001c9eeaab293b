/*
 * Lets a sticker be dragged while isDarg is set. At drag start it enlarges, shows its background
 * and asks through OnShowSelectBox for the drop outlines to appear. While dragged it follows the
 * pointer, and at drag end it snaps back to the position recorded in Start and hides the outlines
 * again. A StickerDrop target takes its sprite when the drop succeeds.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StickerDrap : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public delegate void ShowSelectBox(bool active);
    public ShowSelectBox OnShowSelectBox;
    public Image image;
    public Image bgImg;
    /// <summary>
    /// Start position captured in Start and restored by ResetPosition.
    /// </summary>
    private Vector3 sourePos;
    /// <summary>
    /// StickerPanel clears this while a placed sticker is being erased. While it is false, all
    /// three drag callbacks return at once.
    /// </summary>
    public bool isDarg = true;

    #region Initialized
    void Start ()
    {
        image = GetComponent<Image>();
        sourePos = transform.localPosition;
    }
    
    void Update ()
    {
    }
    #endregion

    public void SetSprite(Sprite sprite)
    {
        bgImg.gameObject.SetActive(false);
        image.sprite = sprite;
    }

    public void ResetPosition()
    {
        transform.localPosition = sourePos;
        image.transform.localScale = new Vector3(1, 1, 1);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isDarg == false)
        {
            return;
        }
        SetDraggedPosition(eventData);
        bgImg.gameObject.SetActive(true);
        // x and y are scaled by 1.5 during the drag, and ResetPosition sets them back to 1.
        image.transform.localScale = new Vector3(1.5f, 1.5f, 1);

        OnShowSelectBox(true);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isDarg == false)
        {
            return;
        }
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isDarg == false)
        {
            return;
        }
        bgImg.gameObject.SetActive(false);
        ResetPosition();
        if (OnShowSelectBox != null)
        {
            OnShowSelectBox(false);
        }
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform dragPos = base.gameObject.GetComponent<RectTransform>();

        Vector3 globalMousePos;
        // Converts the screen point onto the plane of this RectTransform using the press camera.
        // If the conversion fails, the sticker keeps its last position.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(dragPos, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            dragPos.position = globalMousePos;
        }
    }
}
