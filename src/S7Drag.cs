/*
 * A draggable ball that follows the pointer without any lock and snaps back when released. It
 * hides its water object during the drag. SetImage sets the ball sprite and shows the drop image
 * at the given index; End and Reset hide all drop images. S7Drop reads ballImg when the ball is
 * dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class S7Drag : MonoBehaviour,IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private Vector3 vector;
    public GameObject waterObj;

    public Image ballImg;

    public List<GameObject> dropImgList;

    // Use this for initialization
    void Start()
    {
        // Home is stored once at Start, so later moves of the object don't change where a drag
        // returns to.
        vector = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetImage(Sprite sprite,int index)
    {
        ballImg.sprite = sprite;
        for (int i = 0; i < dropImgList.Count; i++)
        {
            // Shows only the drop image at index; an index outside the list hides them all.
            if (i == index)
                dropImgList[i].SetActive(true);
            else
                dropImgList[i].SetActive(false);
        }
        waterObj.SetActive(true);
    }

    public void End()
    {
        for (int i = 0; i < dropImgList.Count; i++)
        {
            dropImgList[i].SetActive(false);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Hidden only for the length of the drag; OnEndDrag shows it again.
        waterObj.SetActive(false);
        SetDraggedPosition(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        SetDraggedPosition(eventData);
    }
    public void OnEndDrag(PointerEventData eventData)
    {
        waterObj.SetActive(true);
        transform.localPosition = vector;
    }

    private void SetDraggedPosition(PointerEventData eventData)
    {
        var rt = gameObject.GetComponent<RectTransform>();
        var pos = Vector3.zero;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out pos))
        {
            rt.position = pos;
        }
    }

    public void Reset()
    {
        // Returns home and hides the drop images, but leaves the ball sprite and the water object
        // as they are.
        transform.localPosition = vector;
        for (int i = 0; i < dropImgList.Count; i++)
        {
            dropImgList[i].SetActive(false);
        }
    }
}
