/*
 * Lets the player drag the basket sideways between two marker transforms. Each drag event applies
 * only the x change since the last pointer position, clamps it to the markers, and moves
 * basketBack to the same spot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Pinyin_CandyBasketController : MonoBehaviour, IDragHandler, IBeginDragHandler
{
    public Transform basketBack;
    public Transform leftPos;
    public Transform rightPos;

    private Vector3 dragPos;

    public void OnBeginDrag(PointerEventData data)
    {
        dragPos = Camera.main.ScreenToWorldPoint(data.position);
    }

    public void OnDrag(PointerEventData data)
    {
        // Takes the change since the last event and then updates dragPos, so each event measures
        // from the previous one.
        Vector3 subDrag = Camera.main.ScreenToWorldPoint(data.position) - dragPos;
        dragPos = Camera.main.ScreenToWorldPoint(data.position);

        // Clamps the move: with markers at 0 and 10, a basket at 9.5 dragged by +1 would reach
        // 10.5, so it snaps to 10.
        if (this.transform.position.x + subDrag.x >= leftPos.position.x && this.transform.position.x + subDrag.x <= rightPos.position.x)
        {
            this.transform.position = this.transform.position + new Vector3(subDrag.x, 0, 0);
            basketBack.position = this.transform.position;
        }
        else if (this.transform.position.x + subDrag.x < leftPos.position.x)
        {
            this.transform.position = new Vector3(leftPos.position.x, this.transform.position.y, this.transform.position.z);
            basketBack.position = this.transform.position;
        }
        else if (this.transform.position.x + subDrag.x > rightPos.position.x)
        {
            this.transform.position = new Vector3(rightPos.position.x, this.transform.position.y, this.transform.position.z);
            basketBack.position = this.transform.position;
        }
    }
}
