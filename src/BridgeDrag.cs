/*
 * Makes a bridge piece draggable in world space and decides on release whether it snaps onto a
 * target or returns. Init records the start scale, position and rotation and starts the parent's
 * DOTween animation; dragging pauses that animation and brings the parent to the front.
 * BridgeCheck sets the snap state through SetisBack while the piece overlaps its matching target,
 * and OnEndDrag reads it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class BridgeDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    //UI控制脚本
    public BridgePanel bridgeManager;

    private Vector3 dragPos;//拖拽坐标
    private Vector3 dragStartScale;//拖拽开始缩放
    private Vector3 dragStartPos;//拖拽开始坐标
    private Quaternion dragStartRotation;//拖拽开始旋转
    private bool isBack;//是否返回
    private Vector3 targetPos;//目标坐标
    private Transform targetTran;//目标Tran

    void Start() {
        // isBack starts true, so a drop that never touched a matching target sends the piece back.
        isBack = true;
    }

    //初始化拖拽状态
    public void Init() {
        // Init must run before the first failed drop, since the return path restores these
        // recorded values.
        dragStartScale = transform.localScale;
        dragStartPos = transform.localPosition;
        dragStartRotation = transform.localRotation;

        transform.parent.GetComponent<DOTweenAnimation>().DOPlay();
    }

    //-----------拖拽--------------
    public void OnBeginDrag(PointerEventData data) {
        transform.parent.GetComponent<DOTweenAnimation>().DOPause();
        transform.parent.SetAsLastSibling();
        dragPos = Camera.main.ScreenToWorldPoint(data.position);
        transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void OnDrag(PointerEventData data) {
        // The piece moves by the change in the pointer's world point since the last event, so it
        // keeps its offset from the pointer instead of jumping onto it.
        Vector3 target = Camera.main.ScreenToWorldPoint(data.position) - dragPos;
        dragPos = Camera.main.ScreenToWorldPoint(data.position);
        transform.position += target;
    }

    public void OnEndDrag(PointerEventData data) {
        if (isBack) {
            // Random.Range with int arguments excludes the upper bound, so this plays sound_wrong1
            // or sound_wrong2.
            SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_wrong" + Random.Range(1, 3), GameObject.Find("AudioClip").GetComponent<AudioSource>());
            transform.localScale = dragStartScale;
            transform.localRotation = dragStartRotation;
            // The parent animation resumes only after the 0.2 second move back has finished.
            transform.DOLocalMove(dragStartPos, 0.2f).SetEase(Ease.Linear).OnComplete(() => {
                transform.parent.GetComponent<DOTweenAnimation>().DOPlay();
            });
        } else {
            // Removing the target's BridgeCheck and then this component fixes the piece in place;
            // SetBridgeCount on the panel records one more placed piece.
            Destroy(targetTran.GetComponent<BridgeCheck>());
            SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_success1", GameObject.Find("AudioClip").GetComponent<AudioSource>());
            transform.position = targetPos;
            bridgeManager.SetBridgeCount();
            Destroy(gameObject.GetComponent<BridgeDrag>());
        }
    }
    //----------------------------------------

    //设置是否返回
    public void SetisBack(bool back, Vector3 pos, Transform tran) {
        isBack = back;
        targetPos = pos;
        targetTran = tran;
    }
}
