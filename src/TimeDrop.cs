/*
 * Drop slot that accepts a TimeDrag only when the slot is still empty and the item's num equals
 * this slot's num. isIn marks a filled slot. Show sets it together with the image's visibility,
 * and a successful drop sets it, shows the image and hides both the dragged item and the optional
 * box. OnPlaceComplete reports true on a match and false on a mismatch.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
public class TimeDrop : MonoBehaviour, IDropHandler
{

    public delegate void PlaceComplete(bool success);
    public PlaceComplete OnPlaceComplete;

    public Image image;
    public Image box;
    public bool isIn = true;
    public int num;
    void Start()
    {
    }
    void Update()
    {

    }
    public void Show(bool active)
    {
        isIn = active;
        image.gameObject.SetActive(active);
    }

    public void OnDrop(PointerEventData eventData)
    {

        // A filled slot ignores drops without firing the callback.
        if (isIn)
        {
            return;
        }
        // Expects the dragged object to carry a TimeDrag component.
        if (eventData.pointerDrag.GetComponent<TimeDrag>().num == num)
        {
            isIn = true;
            image.gameObject.SetActive(true);
            eventData.pointerDrag.SetActive(false);
            if (box != null)
            {
                box.gameObject.SetActive(false);
            }
            if (OnPlaceComplete != null)
            {
                OnPlaceComplete(true);

            }
        }
        else
        {
            if (OnPlaceComplete != null)
            {
                OnPlaceComplete(false);
            }
        }

    }
}
