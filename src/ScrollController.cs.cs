/*
 * Runs a horizontal carousel over the children of content. The selected child is at full scale and
 * the others are at 0.7. Start picks the first selection from the English type and may pull the
 * first child out of the carousel. InitItem then snaps the scales and the position. While
 * dragging, OnDrag moves content, clamps it between the first and last slot, and updates curIndex
 * and the child scales from their world x. OnEndDrag starts two coroutines that ease content to
 * the curIndex slot and ease the scales, and InitItem snaps both exactly at the end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Static, so every instance shares one value; Start overwrites it and each drag updates it.
    /// </summary>
    public static int curIndex = 2;
    public GameObject content;//Content
    private bool dragEnabled = true;
    private float startPosX;
    private float dragSpeed;
    private int itemX=1224;
    private int childCount;
    private Vector3 normalScale = new Vector3(0.7f, 0.7f, 0.7f);
    List<float> deltaXList = new List<float>();

    public float resetPosSpeed = 1000;
    public float resetScaleSpeed = 0.8f;
    public float moveTime = 0.2f;


	void Start () {
        if (Yingyu_Const.englishType == Yingyu_Const.EnglishType.Phonics)
        {
            curIndex = 2;        
        }
        else
        {
            // Outside Phonics the first child is moved under the Canvas and hidden, so it leaves
            // the carousel. This must happen before childCount is read below so the count excludes
            // it.
            curIndex = 1;
            Transform child = content.transform.GetChild(0);
            child.parent = GameObject.Find("Canvas").transform;
            child.gameObject.SetActive(false);
        }
        dragSpeed = 1;
        childCount = content.transform.childCount;
        Debug.Log("-------------" + childCount);
        Debug.Log("-------------" + content.transform.GetChild(0).name);
        startPosX = 492;

        InitItem();
	}

    void InitItem()
    {
        for (int i = 0; i < childCount; i++)
        {
            if (curIndex == i)
            {
                content.transform.GetChild(i).localScale = Vector3.one;
            }
            else
            {
                content.transform.GetChild(i).localScale = normalScale;
            }
        }
        // Slot i sits at x = -i * itemX + startPosX; for example curIndex 2 gives -2 * 1224 + 492
        // = -1956.
        Vector3 pos = new Vector3(-curIndex * itemX + startPosX, 0, 0);
        Debug.Log(pos);
        Debug.Log(content.transform.localPosition);
        content.transform.localPosition = pos;
    } 

    public void OnBeginDrag(PointerEventData data)
    {
        if (dragEnabled == false)
            return;
        float deltaX = data.delta.x;
    }

    public void OnDrag(PointerEventData data)
    {
        if (dragEnabled == false)
            return;
        deltaXList.Add(data.delta.x);
        // Sub-pixel deltas are still recorded, but they neither move content nor rescale children.
        if (Mathf.Abs(data.delta.x) < 1)
            return;
        content.transform.localPosition += new Vector3(dragSpeed * data.delta.x, 0, 0);

        // Keeps content between slot 0 (x = startPosX) and the last slot (x = -(childCount - 1) *
        // itemX + startPosX).
        if (content.transform.localPosition.x > startPosX)
        {
            content.transform.localPosition = new Vector3(startPosX, 0, 0);
        }
        if (content.transform.localPosition.x < (-(childCount - 1)) * itemX + startPosX)
        {
            content.transform.localPosition = new Vector3((-(childCount - 1)) * itemX + startPosX, 0, 0);
        }
        // The int cast happens before the division, so the result truncates; x = -1000 gives 1492
        // / 1224 = 1. The loop below may replace this estimate.
        curIndex = (int)(-(content.transform.localPosition.x - startPosX)) / itemX;
        if (curIndex < 0)
        {
            curIndex = 0;
        }
        if (curIndex > childCount - 1)
        {
            curIndex = childCount - 1;
        }
        // Scales each child from its world x: posX 4.6 gives 1 - 4.6 / 46 = 0.9, falling to about
        // 0.76 near ±11.04. Dragging right, a child with posX in (-9.66, 0) becomes curIndex;
        // dragging left, a child in (0, 9.66) does. When several children match, the highest index
        // wins.
        for (int i = 0; i < childCount; i++)
        {
            float posX = content.transform.GetChild(i).position.x;
            Debug.Log(posX);

            if (data.delta.x > 0)
            {
                if ( posX > 0 && posX < 11.04f)
                {
                    float scaleFactor1 = 1 - posX / 46f;
                    Debug.Log(i + "ChangeScale---------->" + scaleFactor1);
                    content.transform.GetChild(i).localScale = new Vector3(scaleFactor1, scaleFactor1, scaleFactor1);
                }
                else if (posX > -11.04f && posX < 0)
                {
                    float scaleFactor2 = 1 + posX / 46f;
                    Debug.Log(i + "ChangeScale---------->" + scaleFactor2);
                    content.transform.GetChild(i).localScale = new Vector3(scaleFactor2, scaleFactor2, scaleFactor2);
                    if (posX > -9.66f)
                    {
                        curIndex = i;
                    }
                }
            }
            else if (data.delta.x < 0)
            {
                if (posX > 0 && posX < 11.04f)
                {
                    float scaleFactor1 = 1 - posX / 46f;
                    Debug.Log(i + "ChangeScale---------->" + scaleFactor1);
                    content.transform.GetChild(i).localScale = new Vector3(scaleFactor1, scaleFactor1, scaleFactor1);
                    if (posX < 9.66f)
                    {
                        curIndex = i;
                    }
                }
                else if (posX > -11.04f && posX < 0)
                {
                    float scaleFactor2 = 1 + posX / 46f;
                    Debug.Log(i + "ChangeScale---------->" + scaleFactor2);
                    content.transform.GetChild(i).localScale = new Vector3(scaleFactor2, scaleFactor2, scaleFactor2);

                }
                else if (posX == -11.04f || posX == 11.04f)
                {
                    content.transform.GetChild(i).localScale = normalScale;
                }
                else if (posX == 0)
                {
                    content.transform.GetChild(i).localScale = Vector3.one;
                }
            }
           
        }
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (dragEnabled == false)
            return;
        StartCoroutine("ResetPos");
        StartCoroutine("ResetScale");
    }

   IEnumerator ResetPos()
   {
        // New drags are blocked until the snap ends. Speed is distance / moveTime, so any snap
        // takes about moveTime; 612 units with moveTime 0.2 gives 3060 units per second.
        dragEnabled = false;
       Vector3 targetPos = new Vector3(-curIndex * itemX + startPosX, 0, 0);
       resetPosSpeed = Vector3.Distance(content.transform.localPosition, targetPos) / moveTime;

       while (Vector3.Distance(content.transform.localPosition, targetPos)>0.01f)
       {
           content.transform.localPosition = Vector3.MoveTowards(content.transform.localPosition, targetPos, Time.deltaTime * resetPosSpeed);
           yield return null;
       }
       StopCoroutine("ResetPos");
       dragEnabled = true;
   }

   IEnumerator ResetScale()
   {
       // Eases the other children toward 0.7 and child curIndex toward 1 at resetScaleSpeed per
       // second, stopping once child curIndex is within 0.01 of one; from 0.7 at 0.8 per second
       // that takes about 0.375 s.
       while (Vector3.Distance(content.transform.GetChild(curIndex).localScale, new Vector3(1, 1, 1)) > 0.01f)
       {
           for (int i = 0; i < curIndex; i++)
           {
               content.transform.GetChild(i).transform.localScale = Vector3.MoveTowards(content.transform.GetChild(i).transform.localScale, normalScale, resetScaleSpeed * Time.deltaTime);
           }
           for (int i = curIndex + 1; i < childCount; i++)
           {
               content.transform.GetChild(i).transform.localScale = Vector3.MoveTowards(content.transform.GetChild(i).transform.localScale, normalScale, resetScaleSpeed * Time.deltaTime);
           }
           content.transform.GetChild(curIndex).transform.localScale = Vector3.MoveTowards(content.transform.GetChild(curIndex).transform.localScale, new Vector3(1, 1, 1), resetScaleSpeed*Time.deltaTime);
           yield return null;
       }
       InitItem();
       StopCoroutine("ResetScale");
   }

}
