/*
 * Makes a UI puzzle piece draggable. OnBeginDrag brings the piece to the front at full size, and
 * OnDrag moves it by the pointer's world-space movement. OnEndDrag either tweens the piece back to
 * where Init recorded it or snaps it to the position given through SetisBack. Init must run before
 * any drag so that the return point exists.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class PuzzleDrag: MonoBehaviour, IDragHandler, IEndDragHandler, IBeginDragHandler
{
    private Vector3 dragPos;
    private Vector3 dragStartPos;
    private Quaternion dragStartRotation;
    /// <summary>
    /// Set true in Start; only SetisBack(false, ...) makes the next drop count as correct.
    /// </summary>
    private bool isBack;
    private Vector3 targetPos;
    System.Action callBack;

    // Use this for initialization
    void Start () {
        isBack = true;
    }

    public void Init(System.Action callBack)
    {
        this.callBack = callBack;
        dragStartPos = transform.localPosition;
        dragStartRotation = transform.localRotation;
    }

    //开始拖拽
    public void OnBeginDrag(PointerEventData data)
    {
        SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, "pick", GameObject.Find("AudioClip").GetComponent<AudioSource>(),null);
        // Moving to last sibling draws the piece above the others while dragged.
        transform.SetAsLastSibling();
        //获取位置
        dragPos = Camera.main.ScreenToWorldPoint(data.position);
        transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    //拖拽中
    public void OnDrag(PointerEventData data)
    {
        var currentPos = Camera.main.ScreenToWorldPoint(data.position);

        // 移动量 = 当前位置 - 上一次位置
        var deltaPos = currentPos - dragPos;
        // Storing the new pointer point makes each event move the piece by the step since the
        // previous one, so the grab offset is kept: a pointer going from (1,2) to (1.5,2) moves
        // the piece 0.5 right.
        dragPos = Camera.main.ScreenToWorldPoint(data.position);

        // 更新位置
        transform.position += deltaPos;
    }

    //拖拽结束
    public void OnEndDrag(PointerEventData data)
    {
        if (isBack)
        {
            SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, "loose", GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
            // Restores the half scale and the rotation recorded by Init, then glides back over 0.2
            // s.
            transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            transform.localRotation = dragStartRotation;
            transform.DOLocalMove(dragStartPos, 0.2f).SetEase(Ease.Linear).OnComplete(() =>
            {
            });
            return;
        }
        SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, "correct", GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
        transform.position = targetPos;
        callBack.Invoke();
        // Removing this component stops further drags, so the callback runs once per piece.
        Destroy(gameObject.GetComponent<PuzzleDrag>());
    }

    public void SetisBack(bool back,Vector3 pos)
    {
        isBack = back;
        targetPos = pos;
    }
}
