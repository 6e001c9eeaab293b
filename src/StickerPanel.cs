/*
 * Runs a sticker round. SetStickerInfo gives the StickerDrap items their sprites and clears every
 * StickerDrop. A drop on a target locks all dragging and shows an eraser and an Erasure area over
 * that target, and the eraser follows the held mouse while isPlace is set. When Erasure reports
 * completion, two Spine animations play on the filled target and dragging is unlocked. The third
 * finished sticker fires OnStickerComplete; before that, a prompt sound plays instead.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class StickerPanel : MonoBehaviour
{
    public delegate void StickerComplete();
    public StickerComplete OnStickerComplete;
    public DOTweenAnimation moveAnim;
    public List<StickerDrap> drapList;
    public List<StickerDrop> dropList;
    public GameObject eraser;
    private Vector3 eraserPos;
    public Erasure erasure;
    /// <summary>
    /// Number of stickers finished since the last SetStickerInfo. The round ends at 3.
    /// </summary>
    private int placeNum = 0;
    /// <summary>
    /// True from a drop until its erasing completes; Update moves the eraser only while it is set.
    /// </summary>
    private bool isPlace = false;
    /// <summary>
    /// The target being worked on. OnErasureComplete reads it to play its animations.
    /// </summary>
    private StickerDrop placeStickerDrop;
    private Camera camera;

    #region Initialized
    void Start()
    {
        for (int i = 0; i < drapList.Count; i++)
        {
            drapList[i].OnShowSelectBox = OnSelectBox;
        }
        for (int i = 0; i < dropList.Count; i++)
        {
            dropList[i].OnPlaceComplete = OnPlaceComplete;
        }
        erasure.OnErasureComplete = OnErasureComplete;
        erasure.gameObject.SetActive(false);
        erasure.InitColor();
        eraserPos = eraser.transform.position;
        // The camera is found by the object name "Main Camera".
        camera = GameObject.Find("Main Camera").GetComponent<Camera>();

    }

    void Update()
    {
        // The eraser moves only while the left button is held, and stays put once it is released.
        if (Input.GetMouseButton(0))
        {
            if (isPlace)
            {
                eraser.SetActive(true);
                RectTransform dragPos = eraser.GetComponent<RectTransform>();

                Vector3 globalMousePos;
                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(dragPos, Input.mousePosition, camera, out globalMousePos))
                {
                    dragPos.position = globalMousePos;
                }
            }
        }
    }
    #endregion

    private void OnErasureComplete()
    {
        erasure.gameObject.SetActive(false);
        eraser.SetActive(false);
        isPlace = false;
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "tear" }, SoundType.Scene, false, null);

        // "open_p" replaces the looping "stand" on track 1. When it ends, the second skeleton
        // plays "stand" once and hides, and only then are drags unlocked and the count raised.
        placeStickerDrop.skeletonGraphic.AnimationState.SetAnimation(1, "open_p", false).Complete += delegate(Spine.TrackEntry trackEntry)
        {
            placeStickerDrop.SkeletonGraphic1.gameObject.SetActive(true);
            placeStickerDrop.SkeletonGraphic1.AnimationState.SetAnimation(1, "stand", false).Complete += delegate (Spine.TrackEntry trackEntry1)
            {
                placeStickerDrop.SkeletonGraphic1.gameObject.SetActive(false);
                for (int i = 0; i < drapList.Count; i++)
                {
                    drapList[i].isDarg = true;
                }
                placeNum += 1;
                if (placeNum == 3)
                {
                    if (OnStickerComplete != null)
                    {
                        OnStickerComplete();
                    }
                }
                else
                {
                    
                    SoundManager.Instance.PlaySound("SXSounds", new string[] { "l07_q01" }, SoundType.Scene, true, null);
                }
            };
            return;

        };

       
    }

    private void OnPlaceComplete(StickerDrop stickerDrop)
    {
        for (int i = 0; i < drapList.Count; i++)
        {
            // All drags are locked, so no second sticker can be placed while this one is being
            // erased.
            drapList[i].isDarg = false;
        }

        SoundManager.Instance.PlaySound("SXSounds", new string[] { "l07_q02" }, SoundType.Scene, true, null);
        eraser.transform.position = eraserPos;
        eraser.SetActive(true);
        placeStickerDrop = stickerDrop;
        Vector3 pos = stickerDrop.transform.position;
        isPlace = true;
        // z is set to 0, so the Erasure sits at the target's x and y on that plane.
        erasure.transform.position = new Vector3(pos.x, pos.y, 0);
        erasure.Reset();
        erasure.gameObject.SetActive(true);

        // Hides the outline on every target that is still empty.
        OnSelectBox(false);
    }

    private void OnSelectBox(bool active)
    {
        for (int i = 0; i < dropList.Count; i++)
        {
            dropList[i].ShowSelectBox(active);
        }
    }

    public void SetStickerInfo(List<Sprite> spriteList)
    {
        erasure.gameObject.SetActive(false);
        eraser.SetActive(false);
        isPlace = false;
        for (int i = 0; i < drapList.Count; i++)
        {
            drapList[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < dropList.Count; i++)
        {
            dropList[i].isIn = false;
            dropList[i].image.gameObject.SetActive(false);
        }
        placeNum = 0;
        // Sprites are given to drapList in order, so spriteList must not be longer than drapList.
        // Any extra drag items keep their old sprite.
        for (int i = 0; i < spriteList.Count; i++)
        {
            drapList[i].SetSprite(spriteList[i]);
        }
        moveAnim.DORestart();
    }
}
