/*
 * A drop slot that accepts one dragged NumDrag whose num equals its own: it then shows that tile's
 * sprite, plays a one-shot Spine animation, hides the dragged tile and raises OnDropComplete.
 * After a successful drop, isIn blocks further drops and selection highlighting.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NumDrop : MonoBehaviour ,IDropHandler,IPointerEnterHandler,IPointerExitHandler{

    public Image image;
    public delegate void DropComplete();

    public DropComplete OnDropComplete;

    public bool isIn = false;

    public int num;

    public GameObject selectBox;
    public SkeletonGraphic skeletonGraphic;
    public void ShowSelect(bool active)
    {
        if (isIn)
        {
            return;
        }
        selectBox.SetActive(active);
    }
    public void OnDrop(PointerEventData eventData)
    {
        if (isIn)
        {
            return;
        }
        NumDrag drag = eventData.pointerDrag.GetComponent<NumDrag>();
        if (drag.num != num)
        {
            return;
        }
        image.sprite = drag.sprite;
        image.gameObject.SetActive(true);
        skeletonGraphic.gameObject.SetActive(true);
        skeletonGraphic.Initialize(true);
        // The skeleton is reinitialised so stand plays from the start, and it hides itself once
        // the one-shot animation completes.
        skeletonGraphic.AnimationState.SetAnimation(1,"stand",false).Complete += delegate { skeletonGraphic.gameObject.SetActive(false); };
        eventData.pointerDrag.SetActive(false);
        // Returned to the start position captured in NumDrag.Start while the tile is hidden.
        eventData.pointerDrag.transform.localPosition = drag.sourePos;
        if (OnDropComplete != null)
        {
            OnDropComplete();
        }

        isIn = true;
        selectBox.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    /// <summary>
    /// 数字变大缩小
    /// </summary>
    public void NumScale()
    {
        
        // Grows the number to 1.2 times over one second, then shrinks it back to normal size over
        // another second.
        image.transform.DOScale(new Vector3(1.2f,1.2f,1f), 1).OnComplete(delegate { image.transform.DOScale(new Vector3(1f,1f,1f), 1); });
    }
    void Start () {
		
	}
	
	void Update () {
		
	}
}
