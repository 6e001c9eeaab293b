/*
 * Drop target for one sticker: the first draggable StickerDrap dropped here fills it. The target
 * copies the sprite, hides the dragged object, starts a looping Spine animation and reports itself
 * through OnPlaceComplete. After that, isIn blocks further drops and select-box changes until
 * StickerPanel clears it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;

public class StickerDrop : MonoBehaviour, IDropHandler
{
    public delegate void PlaceComplete(StickerDrop stickerDrop);

    public PlaceComplete OnPlaceComplete;
    public GameObject selectBox;
    public Image image;
    public GameObject mask;
    public bool isIn;

    public SkeletonGraphic skeletonGraphic;
    public SkeletonGraphic SkeletonGraphic1;

    void Start()
    {
        skeletonGraphic.gameObject.SetActive(false);
        SkeletonGraphic1.gameObject.SetActive(false);
    }

    void Update()
    {
    }

    public void OnDrop(PointerEventData eventData)
    {
        StickerDrap stickerDrap = eventData.pointerDrag.GetComponent<StickerDrap>();

        // The drop is refused once the target is filled, or while the sticker's dragging is
        // locked.
        if (isIn == false && stickerDrap.isDarg)
        {
            isIn = true;
            image.sprite = stickerDrap.image.sprite;
            // The source is hidden and sent back to its start position, so it is used up for this
            // round.
            eventData.pointerDrag.SetActive(false);
            stickerDrap.ResetPosition();
            image.gameObject.SetActive(true);
            skeletonGraphic.gameObject.SetActive(true);
            skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);
            selectBox.SetActive(false);
            if (OnPlaceComplete != null)
            {
                OnPlaceComplete(this);
            }
        }
    }

    public void ShowSelectBox(bool isShow)
    {
        if (isIn)
        {
            return;
        }
        selectBox.SetActive(isShow);
    }
}
