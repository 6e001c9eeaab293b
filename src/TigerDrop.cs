/*
 * Counts TigerDrag characters dropped onto it and shows one Spine figure per counted character.
 * SetNum sets the starting count and the target, and shows that many figures. Each drop increments
 * the count, hides and resets the dragged character and reveals the next figure. When the count
 * reaches the target, OnComplete fires and further drops are ignored until SetNum runs again.
 * AllCamera plays a one-shot picture animation on every figure.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
public class TigerDrop : MonoBehaviour, IDropHandler
{

    public delegate void Complete();
    public Complete OnComplete;

    public List<GameObject> tigerList;
    public List<SkeletonGraphic> skeletonList;

    private int need;
    private int have;

    bool isPlace;
    void Start()
    {
        for (int i = 0; i < skeletonList.Count; i++)
        {
            skeletonList[i].gameObject.SetActive(false);
        }
    }
    void Update()
    {

    }

    public void SetNum(int haveNum, int needNum)
    {
        // Clearing isPlace reopens this target for drops in the new round.
        isPlace = false;
        Debug.Log("需要的值:" + haveNum + needNum);
        have = haveNum;
        need = needNum;
        for (int i = 0; i < skeletonList.Count; i++)
        {
            // Figures with an index below haveNum are shown. For example, haveNum 2 shows figures
            // 0 and 1 and hides the rest.
            if (i < haveNum)
            {
                skeletonList[i].gameObject.SetActive(true);
                SetStandAnim(skeletonList[i]);
            }
            else
            {
                skeletonList[i].gameObject.SetActive(false);

            }
        }

    }

    void SetStandAnim(SkeletonGraphic skeletonGraphic)
    {

        int m_Index = Random.Range(1, 3);
        skeletonGraphic.AnimationState.SetAnimation(1, "stand0" + m_Index, true);

    }

    public void AllCamera()
    {
        for (int i = 0; i < skeletonList.Count; i++)
        {


            skeletonList[i].AnimationState.SetAnimation(1, "picture", false);
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (isPlace)
        {
            return;
        }
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "eliminate" }, SoundType.Scene);
        have++;
        // The dragged character is hidden and sent back to its start, so it receives no further
        // drags while inactive.
        eventData.pointerDrag.SetActive(false);
        eventData.pointerDrag.GetComponent<TigerDrag>().ResetPosition();

        // have has already been incremented, so the figure to reveal is at have - 1. Going from 2
        // to 3 reveals figure 2. Counts beyond the list size reveal nothing.
        if (have <= skeletonList.Count)
        {
            skeletonList[have - 1].gameObject.SetActive(true);
            SetStandAnim(skeletonList[have - 1]);
        }



        // The round completes only on the drop that brings have exactly to need.
        if (have == need)
        {
            isPlace = true;
            Debug.Log("完成一轮");
            if (OnComplete != null)
            {
                OnComplete();
            }
        }

    }
}
