/*
 * A draggable box that shows a given number of fries and follows the pointer while dragged,
 * switching its sprite, then snaps back to its home spot on release. SetNum also returns it home
 * and sets how many fries are visible.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class FriesBox : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public List<GameObject> friesList;
    public Image boxImg;
    public List<Sprite> spriteList;
    public Vector3 sourePos;
    public int selfNum = 0;
    void Awake () {
        // Captures the home spot on activation, so SetNum called before Start uses it.
        sourePos = transform.localPosition;
    }

    void Start () {
        sourePos = transform.localPosition;
    }

	void Update () {
		
	}

    public void SetNum(int num)
    {
        this.transform.localPosition = sourePos;
        selfNum = num;
        // The first num fries are shown and the rest hidden: num 3 with five fries shows indices 0
        // to 2, and num above the list size shows all of them.
        for (int i = 0; i < friesList.Count; i++)
        {
            friesList[i].SetActive(false);
            if(i < num)
            {
                friesList[i].SetActive(true);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
        // spriteList needs two entries: index 1 is used while dragging, index 0 at rest.
        boxImg.sprite = spriteList[1];
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
        // The final pointer position is applied, then immediately replaced by the home spot.
        this.transform.localPosition = sourePos;
        boxImg.sprite = spriteList[0];
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        RectTransform dragRectTransform = gameObject.GetComponent<RectTransform>();
        Vector3 globalMousePos;

        // Projects the screen point onto the plane of this RectTransform using the press camera;
        // if the point cannot be mapped, the box stays where it is.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(dragRectTransform, eventData.position,
            eventData.pressEventCamera, out globalMousePos))
        {
            dragRectTransform.position = globalMousePos;
        }
    }
}
