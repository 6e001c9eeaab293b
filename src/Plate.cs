/*
 * A draggable plate holding one doughnut variant whose child images are fries. SetNum picks or
 * creates the variant for a number and gives its children distinct random sprites; dragging moves
 * the plate with the pointer and snaps it back on release. EatFries, called by the drop target,
 * starts a chain: each child stretches and rises, FriesMove waits for all of them, the doughnut
 * flies up and jumps to the target, and DelayedMove drops the children one by one. Finally it
 * destroys the doughnut and reports selfNum through OnDoughnutComplete.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class Plate : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void DoughnutComplete(int num);

    public DoughnutComplete OnDoughnutComplete = null;

    //炸薯条精灵
    public List<Sprite> list;

    public List<GameObject> doughnutList;

    public int selfNum = 0;

    private List<GameObject> friesImgList = new List<GameObject>();

    public SkeletonGraphic skeletonGraphic;

    public GameObject group;

    //原始位置
    private Vector3 sourePos;

    private GameObject eatObj;

    private Vector3 moveTarget;

    private bool isMove;

    //移动个数
    private int moveNum;
    //炸薯条个数
    private int objCount;

    void Awake()
    {
        // Captures the home spot on activation, so SetNum called before Start uses it.
        sourePos = transform.localPosition;
    }

    // Use this for initialization
    void Start()
    {
        // SetNum and drag end both snap back to this position.
        sourePos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetNum(int num)
    {
        selfNum = num;
        transform.localPosition = sourePos;
        skeletonGraphic.gameObject.SetActive(true);

        // Every variant under group is hidden first, so only the one for num shows.
        int count = group.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            group.transform.GetChild(i).gameObject.SetActive(false);
        }

        // An existing "Doughnut"+num child is reused; otherwise doughnutList[num - 1] is cloned
        // under that name, so num 1 uses the first prefab. After DelayedMove destroys a doughnut,
        // the next SetNum with that number clones it again.
        Transform tt = group.transform.Find("Doughnut" + num);
        if (tt != null)
        {
            eatObj = tt.gameObject;
            eatObj.SetActive(true);
        }
        else
        {
            GameObject obj = UnityEngine.Object.Instantiate(doughnutList[num - 1], group.transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = new Vector3(1, 1, 1);
            obj.name = "Doughnut" + num;
            obj.SetActive(true);
            eatObj = obj;
        }

        friesImgList.Clear();
        int childCount = eatObj.transform.childCount;
        List<int> numList = new List<int>();
        for (int i = 0; i < childCount; i++)
        {
            GameObject targetImg = eatObj.transform.GetChild(i).gameObject;
            // Indices are drawn without repeats from 0 to 4, since Range excludes the max. A
            // doughnut can therefore have at most five children, and list needs five sprites.
            int index = GetNum(numList, 0, 5);
            numList.Add(index);
            targetImg.GetComponent<Image>().sprite = list[index];
            friesImgList.Add(targetImg);
        }
    }

    private int GetNum(List<int> list, int min, int max)
    {
        int index = UnityEngine.Random.Range(min, max);
        while (list.Contains(index))
        {
            index = UnityEngine.Random.Range(min, max);
        }
        return index;
    }

    public void EatFries(Vector3 target)
    {
        moveTarget = target;

        // objCount and moveNum track the per-child tweens; each one calls FriesMove when it ends.
        int count = eatObj.transform.childCount;
        objCount = count;
        moveNum = 0;
        skeletonGraphic.AnimationState.SetAnimation(1, "jump", false);
        for (int i = 0; i < count; i++)
        {
            GameObject obj = eatObj.transform.GetChild(i).gameObject;
            obj.GetComponent<RectTransform>().sizeDelta = new Vector2(239f, 500f);
            obj.transform.DOScaleX(0.5f, 0.1f);
            obj.transform.DOLocalMove(new Vector3(0, 500, 0), 0.1f).OnComplete(FriesMove);
        }
    }

    private void FriesMove()
    {
        moveNum++;
        // Only the last child tween to finish starts the flight; with no children the chain stops
        // here.
        if (moveNum == objCount)
        {
            eatObj.transform.DOLocalMoveY(1500, 1).OnComplete(() =>
            {
                eatObj.transform.position = moveTarget;

                StartCoroutine(DelayedMove());
            });
        }

    }

    private IEnumerator DelayedMove()
    {
        int count = eatObj.transform.childCount;
        for (int i = 0; i < count; i++)
        {
            GameObject obj = eatObj.transform.GetChild(i).gameObject;
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "Eat_Doughnut" }, SoundType.Operate, false, null);
            // Each child drops over 0.2 s with a sound and is hidden after that wait, so n
            // children take about 0.2·n seconds.
            obj.transform.DOLocalMoveY(-1000, 0.2f);
            yield return new WaitForSeconds(0.2f);
            obj.SetActive(false);
        }

        // The callback fires after Destroy is requested; eatObj keeps pointing at the destroyed
        // object until the next SetNum.
        UnityEngine.Object.Destroy(eatObj);

        if (OnDoughnutComplete != null)
            OnDoughnutComplete(selfNum);
    }


    #region 拖动相关
    public void OnBeginDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
        // Release always snaps back to the stored home spot, whether or not a drop target used the
        // plate.
        transform.localPosition = sourePos;
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform rt = this.gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // Turns the pointer's screen point into a world point on the plate's plane; if that fails
        // the plate stays put.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }
    #endregion
}
