/*
 * Drags a UI toy image under the pointer and snaps it back to its start position when released.
 * Start records the home position. SetSprite assigns the picture and the selfTag that ToyDrop
 * compares against. Every drag start also calls SoundManager.ResetTime before moving the toy.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ToyDrap : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    public Image image;
    private Vector3 sourePos;

    /// <summary>
    /// ToyDrop compares this tag to decide whether the toy belongs in a slot. It is set through
    /// SetSprite.
    /// </summary>
    public int selfTag { get; set; }
    void Start()
    {
        sourePos = transform.localPosition;
    }
    void Update()
    {

    }

    public void SetSprite(Sprite sprite, int tag)
    {
        image.sprite = sprite;
        image.SetNativeSize();
        selfTag = tag;

    }

    public void ResetPosition()
    {

        transform.localPosition = sourePos;


    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        UnitySingleton<SoundManager>.Instance.ResetTime();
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
