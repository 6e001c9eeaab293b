/*
 * Takes dragged GoldDrag items into six fixed slots with the values 1, 1, 1, 2, 5 and 10, which
 * goldInfoList keeps in the same order as btnList. A drop fills the first free slot with a
 * matching value, shows that slot's button, plays a short Spine animation there and then reports
 * the value through OnPlaceGold. Clicking a filled button, or calling ActiceImg(false), frees the
 * slot and hands its value back through OnShowGold.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SlotGold : MonoBehaviour, IDropHandler
{
    /// <summary>
    /// One slot: index holds the slot's value, not its position, and active marks the slot as
    /// filled.
    /// </summary>
    public class GoldInfo
    {
        public int index;
        public bool active;

        public GoldInfo(int mIndex, bool mActive)
        {
            index = mIndex;
            active = mActive;
        }
    }

    public delegate void ShowGold(int price);
    public ShowGold OnShowGold;

    public delegate void PlaceGold(int price);
    public PlaceGold OnPlaceGold;

    //当前金币值
    public int price = 0;

    //金币回收展示按钮
    public List<Button> btnList;
    //金币回收按钮
    public GameObject img;

    private bool isIn = false;
    private bool isHideNum1 = false;
    //金币回收按钮集合
    public List<GameObject> imgList;
    private List<GoldInfo> goldInfoList = new List<GoldInfo>();

    public SkeletonGraphic skeletonGraphic;

    #region Initialized
    void Start()
    {
        // The order must match btnList, since the same i indexes both lists.
        goldInfoList.Add(new GoldInfo(1, false));
        goldInfoList.Add(new GoldInfo(1, false));
        goldInfoList.Add(new GoldInfo(1, false));
        goldInfoList.Add(new GoldInfo(2, false));
        goldInfoList.Add(new GoldInfo(5, false));
        goldInfoList.Add(new GoldInfo(10, false));
        skeletonGraphic.gameObject.SetActive(false);
    }

    void Update()
    {
    }
    #endregion

    public void ActiceImg(bool active)
    {
        // Every call clears the hide flag, so SetHideNum1 has to be called again afterwards to
        // keep value-1 items hidden.
        isHideNum1 = false;
        if (!active)
        {
            // When hiding, each filled slot first returns its value through OnShowGold and is
            // marked free.
            for (int i = 0; i < goldInfoList.Count; i++)
            {
                if (goldInfoList[i].active)
                {
                    if (OnShowGold != null)
                    {
                        OnShowGold(goldInfoList[i].index);
                    }
                    goldInfoList[i].active = false;
                }
            }
        }

        for (int i = 0; i < imgList.Count; i++)
        {
            imgList[i].SetActive(active);
        }
        for (int i = 0; i < btnList.Count; i++)
        {
            // All buttons are hidden here, both when the images are shown and when they are
            // hidden.
            btnList[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// index is a slot position from 0 to 5, and obj is the button to hide.
    /// </summary>
    public void OnClickBtn(GameObject obj, int index)
    {
        obj.SetActive(false);
        if (OnShowGold != null)
        {
            OnShowGold(goldInfoList[index].index);
        }
        goldInfoList[index].active = false;
    }

    public void ClickGold(int index)
    {
        btnList[index].gameObject.SetActive(false);
        if (OnShowGold != null)
        {
            OnShowGold(goldInfoList[index].index);
        }
        goldInfoList[index].active = false;
    }


    public void OnDrop(PointerEventData eventData)
    {
        GoldDrag goldDrag = eventData.pointerDrag.GetComponent<GoldDrag>();
        for (int i = 0; i < goldInfoList.Count; i++)
        {
            GoldInfo goldInfo = goldInfoList[i];
            // If no free slot has the same value, the drop changes nothing.
            if (goldInfo.index == goldDrag.price && goldInfo.active == false)
            {
                goldInfo.active = true;
                btnList[i].gameObject.SetActive(true);

                skeletonGraphic.transform.position = btnList[i].gameObject.transform.position;
                skeletonGraphic.gameObject.SetActive(true);

                // Track 1 plays "stand" once, and its completion handler hides the skeleton again.
                skeletonGraphic.AnimationState.SetAnimation(1, "stand", false).Complete += delegate(TrackEntry trackEntry)
                {
                    skeletonGraphic.gameObject.SetActive(false);
                };
                goldDrag.ResetPos();
                eventData.pointerDrag.SetActive(false);

                // For value 1 the dragged item is shown again at once unless isHideNum1 is set, so
                // it can still be dropped on the other value-1 slots.
                if (goldInfo.index == 1)
                {
                    if (isHideNum1)
                    {
                        eventData.pointerDrag.SetActive(false);
                    }
                    else
                    {
                        eventData.pointerDrag.SetActive(true);
                    }
                }

                if (OnPlaceGold != null)
                {
                    OnPlaceGold(goldInfo.index);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Sets whether a dropped value-1 item stays hidden. ActiceImg clears this flag.
    /// </summary>
    public void SetHideNum1(bool active)
    {
        isHideNum1 = active;
    }
}
