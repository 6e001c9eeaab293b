/*
 * Drags a Spine-animated UI character under the pointer and returns it to its start when the drag
 * ends. Start records the home position and picks a random idle animation. A drag switches to the
 * carry animation at full scale, and a reset returns to a random idle at 0.8 scale. OnOperate
 * receives true when a drag begins and false on reset, so a listener can follow the drag state.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class TigerDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void Operate(bool active);
    public Operate OnOperate;

    Vector3 sourePos;

    public SkeletonGraphic skeletonGraphic;

    void Start()
    {
        sourePos = transform.localPosition;
        // The integer Random.Range excludes its upper bound, so this yields 1 or 2 and selects
        // stand01 or stand02.
        int m_Index = Random.Range(1, 3);
        skeletonGraphic.AnimationState.SetAnimation(1, "stand0" + m_Index, true);
    }
    void Update()
    {

    }

    public void Init()
    {

    }

    public void ResetPosition()
    {

        if (OnOperate != null)
        {
            OnOperate(false);
        }
        transform.localPosition = sourePos;
        int m_Index = Random.Range(1, 3);
        skeletonGraphic.AnimationState.SetAnimation(1, "stand0" + m_Index, true);

        // The resting scale is 0.8. OnBeginDrag enlarges the character to 1 while it is carried.
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);

        skeletonGraphic.AnimationState.SetAnimation(1, "carry", true);

        transform.localScale = new Vector3(1f, 1f, 1f);
        if (OnOperate != null)
        {
            OnOperate(true);
        }

    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);

    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // OnOperate(false) fires here and again inside ResetPosition, so listeners receive false
        // twice at each drag end.
        if (OnOperate != null)
        {
            OnOperate(false);
        }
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
