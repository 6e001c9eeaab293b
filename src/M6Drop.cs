/*
 * Drop target that locks after the first M6Drag with a matching index lands on it. It reports
 * every drop made while unlocked through OnDropComplete, passing whether the indices matched;
 * SetInfo sets the index and unlocks it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class M6Drop : MonoBehaviour, IDropHandler
{
    public delegate void DropComplete(bool success);
    public DropComplete OnDropComplete;

    private int dropIndex;
    private bool isIn;
    void Start()
    {

    }

    void Update()
    {

    }

    public void SetInfo( int index)
    {
        dropIndex = index;
        isIn = false;
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (isIn)
        {
            return;
        }
        M6Drag draggableItem = eventData.pointerDrag.GetComponent<M6Drag>();
        if (dropIndex == draggableItem.dragIndex)
        {
            isIn = true;
            draggableItem.gameObject.SetActive(false);
            draggableItem.ResetPos();
        }

        if (OnDropComplete != null)
        {
            // Also called for a wrong drop, with false.
            OnDropComplete(dropIndex == draggableItem.dragIndex);
        }
    }
}
