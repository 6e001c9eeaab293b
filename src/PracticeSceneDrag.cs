/*
 * Lets the player drag one word piece onto its matching target slot. Init must be called first to
 * record the piece's resting pose and its target. While dragging, the piece follows the pointer's
 * movement in world space. On release, CheckTrueWord decides the outcome. A match snaps the piece
 * onto the target, clears the target's children, reveals the target image, runs the callback and
 * removes this component. A miss tweens the piece back home.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PracticeSceneDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 dragPos;        //拖拽位置  
    private Vector3 dragStartPos;
    private Quaternion dragStartRotation;
    private bool isBack;
    private Transform targetTran;
    private System.Action callBack;

    // Use this for initialization
    void Start()
    {
        isBack = true;
    }

    /// <summary>
    /// Must run before any drag, since OnEndDrag reads targetTran and callBack, and the home pose
    /// comes from the transform at this moment.
    /// </summary>
    public void Init(System.Action callBack,Transform targetTran)
    {
        this.callBack = callBack;
        this.dragStartPos = transform.localPosition;
        this.dragStartRotation = transform.localRotation;
        this.targetTran = targetTran;
    }


    public void OnBeginDrag(PointerEventData data)
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "pick", GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
        // Moves the piece to the end of its parent's children so it draws above its siblings while
        // dragged.
        transform.SetAsLastSibling();
        // Stores the pointer's world position so OnDrag can move the piece by the pointer's change
        // rather than jumping its centre to the pointer.
        dragPos = Camera.main.ScreenToWorldPoint(data.position); //初始化偏差  
        transform.eulerAngles = Vector3.zero;
        transform.localScale = Vector3.one * 1f;
    }

    public void OnDrag(PointerEventData data)
    {
        // If the pointer moves from world x 1.0 to 1.5, the piece moves 0.5 in x, keeping the grab
        // offset.
        Vector3 offset = Camera.main.ScreenToWorldPoint(data.position) - dragPos;
        dragPos = Camera.main.ScreenToWorldPoint(data.position);
        transform.position += offset;
    }

    public void OnEndDrag(PointerEventData data)
    {
        if (!CheckTrueWord())
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "loose" }, SoundType.Effect,false,null);
            // Restores the recorded rotation, since OnBeginDrag set the rotation to zero.
            transform.localRotation = dragStartRotation;
            transform.DOLocalMove(dragStartPos, 0.2f).SetEase(Ease.Linear).OnComplete(() => {
                
            });
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "correct" }, SoundType.Effect,false,null);
            transform.SetParent(targetTran.parent);
            transform.position = targetTran.position;
            // The dropped piece is shrunk to nothing, and the target's own image is shown in its
            // place instead.
            transform.localScale = Vector3.zero;
            // Removes everything under the target before its image is shown.
            foreach (Transform tran in targetTran)
            {
                Destroy(tran.gameObject);
            }
            // Gives the target a fully opaque tint. PracticeSceneManager sets the same colour with
            // zero alpha, so this step makes the target visible.
            targetTran.GetComponent<Image>().color = new Color32(255,255,225,255);
            callBack.Invoke();
            // Removing this component stops the placed piece from being dragged again.
            Destroy(gameObject.GetComponent<PracticeSceneDrag>());
        }
    }

    public bool CheckTrueWord()
    {
        // The names must match exactly and the distance must be under a fiftieth of half the rect
        // width. A width of 200 allows up to 1 world unit.
        if (targetTran.name.Equals(gameObject.name))
        {
            if (Vector3.Distance(transform.position, targetTran.position) < transform.GetComponent<RectTransform>().rect.width / 200)
            {
                return true;
            }
        }
        return false;
    }

}
