/*
 * A drop target that takes only the S1Drag whose mIndex equals its own. A match is locked and
 * placed under the box transform, and every drop on an active drag reports true or false through
 * OnDropComplete.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class S1Drop : MonoBehaviour, IDropHandler
{
    public delegate void DropCompele(bool result);

    public DropCompele OnDropComplete;

    public int mIndex;
    private Transform boxTransform;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetInfo(int index, Transform tf)
    {
        mIndex = index;
        boxTransform = tf;
    }

    public void OnDrop(PointerEventData eventData)
    {
        bool result = false;
        var drag = eventData.pointerDrag.GetComponent<S1Drag>();
        if (!drag.isDrag)
        {
            return;
        }

        if (drag.mIndex == mIndex)
        {
            // Clearing isDrag makes the item's later OnEndDrag return early, so it doesn't snap
            // back home.
            drag.isDrag = false;
            drag.Animator();
            drag.gameObject.transform.SetParent(boxTransform);
            drag.transform.localPosition = new Vector3(0, 120, 0);
            // As the first child it draws behind the box's other children.
            drag.transform.SetAsFirstSibling();
             result = true;
        }
        else
        {
             result = false;
        }
        if (OnDropComplete != null)
            OnDropComplete(result);
    }
}
