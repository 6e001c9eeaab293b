/*
 * Forwards Unity's EventSystem drag and drop callbacks to C# events, passing this GameObject and
 * the event data. Events with no subscribers are skipped. Get returns the existing component or
 * adds one, so callers can subscribe without creating duplicates.
 */
using UnityEngine.EventSystems;
using UnityEngine;

internal class UGUIDragHandler : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IDropHandler
{
    public event PointerEvetCallBackFunc onBeginDrag;
    public event PointerEvetCallBackFunc onDrag;
    public event PointerEvetCallBackFunc onEndDrag;
    public event PointerEvetCallBackFunc onDrop;

    /// <summary>
    /// target is always the object this handler sits on, not the object under the pointer.
    /// </summary>
    public delegate void PointerEvetCallBackFunc(GameObject target, PointerEventData eventData);

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null)
        {
            onBeginDrag.Invoke(this.gameObject, eventData);
        }
    }


    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null)
        {
            onDrag.Invoke(this.gameObject, eventData);
        }
    }


    public void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag != null)
        {
            onEndDrag.Invoke(this.gameObject, eventData);
        }
    }


    /// <summary>
    /// The EventSystem sends a drop to the object the pointer is over when another object's drag
    /// ends, so this reports drops onto this object.
    /// </summary>
    public void OnDrop(PointerEventData eventData)
    {
        if (onDrop != null)
        {
            onDrop.Invoke(this.gameObject, eventData);
        }
    }


    /// <summary>
    /// Reuses an existing component, so repeated Get calls share one handler and their subscribers
    /// add up on it.
    /// </summary>
    public static UGUIDragHandler Get(GameObject go)
    {
        UGUIDragHandler handler = go.GetComponent<UGUIDragHandler>();
        if (handler == null)
        {
            handler = go.AddComponent<UGUIDragHandler>();
        }
        return handler;
    }

    public static UGUIDragHandler Get(Transform tran)
    {
        // Transform overload that forwards to the GameObject version.
        return Get(tran.gameObject);
    }

}
