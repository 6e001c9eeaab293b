/*
 * A drop-target character that must be fed every number in its need list. On odd levels it accepts
 * a dragged Plate and waits for the plate's own eating animation before counting the number; on
 * even levels it accepts a FriesBox and counts it at once. A wrong number shakes the dragged item
 * and plays a "wrong" animation. isEat blocks new drops while these animations run, and OnComplete
 * is raised once the list is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using DG.Tweening;

public class Pig : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler
{

    public delegate void Complete();
    public Complete OnComplete = null;

    //动画
    public SkeletonGraphic skeletonGraphic;
    //喂食数
    private int eatNum = 0;
    //难度等级
    private int level;

    public List<GameObject> eatObjList = new List<GameObject>();

    private List<int> list = new List<int>();

    private bool isEat = false;

    // Use this for initialization
    void Start()
    {
        // Range with int bounds excludes the max, so this picks "wait1" or "wait2".
        int index = UnityEngine.Random.Range(1, 3);
        skeletonGraphic.AnimationState.SetAnimation(1, "wait" + index, true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetNeedNumList(List<int> needList,int lv)
    {
        int index = UnityEngine.Random.Range(1, 3);
        skeletonGraphic.AnimationState.SetAnimation(1, "wait" + index, true);
        // The list is kept by reference, so numbers removed as they are eaten also leave the
        // caller's list.
        list = needList;
        level = lv;
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (isEat)
            return;

        // Odd levels take plates, even levels take fries boxes; the other kind, or objects without
        // the component, are ignored.
        if (level%2==1)
        {
            Plate plate = eventData.pointerDrag.GetComponent<Plate>();
            if (plate == null)
                return;

            if (list.Contains(plate.selfNum))
            {
                // isEat stays true until the "eat" animation in OnDoughnutComplete ends. The plate
                // calls OnDoughnutComplete itself once its fries reach eatObjList[4], so that list
                // needs at least five entries.
                isEat = true;
                plate.OnDoughnutComplete = OnDoughnutComplete;
                eatNum = plate.selfNum;
                Debug.Log("正确");

                plate.EatFries(eatObjList[4].transform.position);

                skeletonGraphic.AnimationState.SetAnimation(1, "open_mouth", false);
            }
            else
            {
                Shake(plate.gameObject);

                Debug.Log("错误");
                SoundManager.Instance.PlaySound("SXSounds", new string[] { "error" }, SoundType.Scene, false, null);
                // isEat is released only when "wrong" completes, then the pig returns to a random
                // idle.
                skeletonGraphic.AnimationState.SetAnimation(1, "wrong", false).Complete += (TrackEntry trackEntry) => {
                    isEat = false;
                    int index = UnityEngine.Random.Range(1, 3);
                    skeletonGraphic.AnimationState.SetAnimation(1, "wait" + index, true);
                };
            }
            
            return;
        }
        else
        {
            FriesBox friesBox = eventData.pointerDrag.GetComponent<FriesBox>();
            if (friesBox == null)
                return;

            if (list.Contains(friesBox.selfNum))
            {
                isEat = true;
                // The box is hidden and put back at its source position at once, with no flight
                // animation.
                eventData.pointerDrag.SetActive(false);
                eventData.pointerDrag.transform.localPosition = friesBox.sourePos;

                skeletonGraphic.AnimationState.SetAnimation(1, "open_mouth", false);

                OnDoughnutComplete(friesBox.selfNum);
            }
            else
            {
                Shake(friesBox.gameObject);

                Debug.Log("错误");
                SoundManager.Instance.PlaySound("SXSounds", new string[] { "error" }, SoundType.Scene, false, null);
                skeletonGraphic.AnimationState.SetAnimation(1, "wrong", false).Complete += (TrackEntry trackEntry) => {
                    isEat = false;
                    int index = UnityEngine.Random.Range(1, 3);
                    skeletonGraphic.AnimationState.SetAnimation(1, "wait" + index, true);
                };
            }
            return;
        }
    }

    private void Shake(GameObject gameObject)
    {
        gameObject.transform.DOShakePosition(1, new Vector3(5, 5, 0),10, 90, false, true);
    }

    private void OnDoughnutComplete(int num)
    {
        // Removes one occurrence, so a number listed twice must be fed twice.
        list.Remove(num);
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "Eat_Fries" }, SoundType.Scene, false, null);
        skeletonGraphic.AnimationState.SetAnimation(1, "eat", false).Complete += (TrackEntry entry) => {
            // On the last number a second "eat" plays before isEat clears and OnComplete fires;
            // otherwise the pig idles and accepts the next drop.
            if (list.Count == 0)
            {
                SoundManager.Instance.PlaySound("SXSounds", new string[] { "Eat_Fries" }, SoundType.Scene, false, null);
                skeletonGraphic.AnimationState.SetAnimation(1, "eat", false).Complete += (TrackEntry entry1) => {
                    isEat = false;
                    if (OnComplete != null)
                        OnComplete();
                };
            }
            else
            {
                isEat = false;
                int index = UnityEngine.Random.Range(1, 3);
                skeletonGraphic.AnimationState.SetAnimation(1, "wait" + index, true);
            }
        };
    }


    public void OnPointerEnter(PointerEventData eventData)
    {

    }

    public void OnPointerExit(PointerEventData eventData)
    {

    }

    private IEnumerator DelayEatFries()
    {
        yield return new WaitForSeconds(1);
        for (int i = 0; i < eatNum; i++)
        {
            eatObjList[i].transform.DOLocalMoveY(50, 0.2f).OnComplete(() =>
            {
                eatObjList[i].transform.localPosition = new Vector3(0, 600 + i * 100, 0);
            });
        }
    }
}
