/*
 * Makes a UI piece draggable. Init must supply the target and the callback before a drag ends. A
 * begin drag brings the piece to the front and straightens it, and each drag event moves it by the
 * pointer's world-space delta. On release, a piece within 200 local units snaps to the target,
 * plays its Star animation, calls back and removes this component. Otherwise it shrinks, turns and
 * glides back to where it started.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using Spine.Unity;

public class YYPuzzleMgr : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler {
    private Vector3 dragPos;
    private Vector3 dragStartPos;
    private Quaternion dragStartRotation;
    private GameObject trueTran;
    private System.Action callBack;

    /// <summary>
    /// YYPuzzlePanel places each piece right after Instantiate and before Start runs, so this
    /// records the scattered spot as home.
    /// </summary>
    void Start() {
        dragStartPos = transform.localPosition;
        dragStartRotation = transform.localRotation;
    }

    public void Init(GameObject trueTran, System.Action callBack) {
        this.trueTran = trueTran;
        this.callBack = callBack;
    }

    public void OnBeginDrag(PointerEventData data) {
        transform.SetAsLastSibling();
        dragPos = Camera.main.ScreenToWorldPoint(data.position);
        transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one;
    }

    public void OnDrag(PointerEventData data) {
        // The delta comes from the last pointer position, so the piece keeps its grab offset
        // instead of jumping under the pointer.
        Vector3 offset = Camera.main.ScreenToWorldPoint(data.position) - dragPos;
        dragPos = Camera.main.ScreenToWorldPoint(data.position);
        transform.position += offset;
    }

    public void OnEndDrag(PointerEventData data) {
        CheckPos();
        if (CheckPos()) {
            transform.localPosition = trueTran.transform.localPosition;
            GameObject star = transform.Find("Star").gameObject;
            star.SetActive(true);
            star.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", false).Complete += delegate (Spine.TrackEntry trackEntry) {
                star.SetActive(false);
                callBack.Invoke();
            };
            // Removing the component stops further drag events, so a placed piece stays put.
            Destroy(gameObject.GetComponent<YYPuzzleMgr>());
        } else {
            transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            transform.localRotation = dragStartRotation;
            transform.DOLocalMove(dragStartPos, 0.2f).SetEase(Ease.Linear).OnComplete(delegate { });
        }
    }

    /// <summary>
    /// Compares local positions and passes below 200. Example: piece at (150,100,0), target at
    /// origin, distance about 180, so it passes. The log uses a 2D distance and ignores z.
    /// </summary>
    private bool CheckPos() {
        Debug.Log("dbgLog:" + Vector2.Distance(transform.localPosition, trueTran.transform.localPosition));
        if (Vector3.Distance(transform.localPosition, trueTran.transform.localPosition) < 200) {
            return true;
        }
        return false;
    }
}
