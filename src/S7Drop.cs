/*
 * A container that accepts dropped S7Drag balls until it holds the number set by SetNum. It copies
 * each ball's sprite into its next free slot and raises OnDropComplete once for each accepted
 * drop. Drops beyond the limit play the error sounds only.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class S7Drop : MonoBehaviour, IDropHandler
{
    public delegate void DropComplete();

    public DropComplete OnDropComplete;
    public List<Image> ballList;
    //已有的数量
    private int haveNum;
    //需求的数量
    private int needNum;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Setting a new target also empties the container.
    /// </summary>
    public void SetNum(int num)
    {
        needNum = num;
        Reset();
    }

    public void OnDrop(PointerEventData eventData)
    {
        // With needNum 3, the first three drops fill slots 0 to 2 and the fourth is refused, so
        // ballList needs at least needNum entries.
        if (needNum > haveNum)
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Operate, false);
            // Reads the sprite from the dragged S7Drag, so only those can be dropped here.
            var drag = eventData.pointerDrag.GetComponent<S7Drag>();
            ballList[haveNum].sprite = drag.ballImg.sprite;
            ballList[haveNum].gameObject.SetActive(true);
            haveNum++;
            if (OnDropComplete != null)
                OnDropComplete();
        }
        else
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Operate, false);
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "no" }, SoundType.Scene, false);
        }
    }

    /// <summary>
    /// 重置
    /// </summary>
	public void Reset()
    {
        haveNum = 0;
        for (int i = 0; i < ballList.Count; i++)
        {
            ballList[i].gameObject.SetActive(false);
        }
    }
}
