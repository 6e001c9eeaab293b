/*
 * A single-slot drop target for S2Drag items. A drop hides the item and the placeholder object and
 * shows a copy of the item's skeleton in the slot. A later drop or ResetDrop gives the previous
 * item back, visible and draggable, and OnDropComplete reports the slot index and the item's
 * weight.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class S2Drop : MonoBehaviour,IDropHandler {

    public delegate void DropComplete(int index,int weight);

    public DropComplete OnDropComplete;
    public Spine.Unity.SkeletonGraphic skeletonGraphic;

    public int index;

    public GameObject obj;

    public bool isIn;

    public S2Drag haveDrag;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnDrop(PointerEventData eventData)
    {

        var item = eventData.pointerDrag.GetComponent<S2Drag>();
        if (!item.isDrag)
            return;
        // Filling a slot that is already full first returns the earlier item to its home position
        // and makes it draggable again.
        if (isIn && haveDrag != null)
        {
            haveDrag.gameObject.SetActive(true);
            haveDrag.ResetVector(true);
        }
        obj.SetActive(false);
        item.gameObject.SetActive(false);
        haveDrag = item;
        
        item.isIn = true;
        item.isDrag = false;
        // Locks the hidden item and moves it home, ready to reappear if it is handed back.
        item.ResetVector();
        skeletonGraphic.skeletonDataAsset = item.skeletonGraphic.skeletonDataAsset;
        skeletonGraphic.Initialize(true);
        skeletonGraphic.gameObject.SetActive(true);
        // Re-initialized after the skeleton change so the follower binds to the new skeleton.
        skeletonGraphic.gameObject.GetComponent<Spine.Unity.BoneFollowerGraphic>().Initialize();
        isIn = true;
        if (OnDropComplete != null)
            OnDropComplete(index, item.weight);
    }

    public void ResetDrop()
    {
        // Hands the held item back; clearing isIn afterwards stops a second reset from doing so
        // again.
        if (isIn && haveDrag != null)
        {
            haveDrag.gameObject.SetActive(true);
            haveDrag.ResetVector(true);
        }
        skeletonGraphic.gameObject.SetActive(false);
        obj.SetActive(true);
        isIn = false;
    }
}
