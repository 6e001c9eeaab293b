/*
 * Makes a number tile draggable: it follows the pointer while dragged, snaps back to movePos with
 * an error sound when released, and reports the start and end of a drag through OnOperation.
 * MoveAnim raises the tile into place and records that raised position as movePos.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class NumDrag : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler {

    public delegate void Operation(bool active);

    public Operation OnOperation;
    public int num;
    public Sprite sprite;

    public DOTweenAnimation doTweenAnim;
    /// <summary>
    /// Local start position captured in Start; Vector3.zero doubles as not set, so MoveAnim skips
    /// the reset for a tile that starts at the origin.
    /// </summary>
    public Vector3 sourePos = Vector3.zero;
    public Vector3 movePos = Vector3.zero;
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (OnOperation != null)
        {
            OnOperation(true);
        }
        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        transform.position = movePos;
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new[] { "error" }, SoundType.Scene);
        if (OnOperation != null)
        {
            OnOperation(false);
        }
    }

    /// <summary>
    /// 设置拖拽的坐标
    /// </summary>
    /// <param name="eventData"></param>
    private void SetDraggedPosition(PointerEventData eventData)
    {
        var rt = gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        // Projects the screen point onto the tile's plane in world space; if the ray misses that
        // plane the tile stays where it is.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out globalMousePos))
        {
            rt.position = globalMousePos;
        }
    }

    
    public void MoveAnim()
    {
        if (sourePos != Vector3.zero)
        {
            transform.localPosition = sourePos;
        }

        
        float posY = gameObject.transform.localPosition.y;
        // Moves up 360 local units over one second, then stores the world position as the return
        // point used by OnEndDrag.
        transform.DOLocalMoveY(posY+360, 1).OnComplete(delegate { movePos = transform.position; });

    }
    
    void Start () {
        sourePos = transform.localPosition;
    }
	
	void Update () {
		
	}
}
