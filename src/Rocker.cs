/*
 * Turns a horizontal drag into left, right and stop signals. A press records the pointer position,
 * and each drag event compares the new x with the last one seen. The control then shows a matching
 * sprite, snaps to a fixed local spot and raises OnMove. Release restores the default sprite and
 * position and raises STOP.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Rocker : MonoBehaviour, IPointerDownHandler, IEventSystemHandler, IPointerUpHandler, IPointerExitHandler, IPointerClickHandler, IDragHandler
{
    public delegate void Move(MoveType type);


    public Move OnMove;

    /// <summary>
    /// Set on press and cleared on release; OnDrag acts only while it is true.
    /// </summary>
    private bool isPointDown = false;

    public Sprite spriteLeft, spriteDefault, spriteRight;

    Image image;
    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
    }

    private Vector2 first = Vector2.zero;
    private Vector2 second = Vector2.zero;
    // Update is called once per frame
    void Update()
    {
      
    }

    #region 事件处理
    public void OnPointerDown(PointerEventData eventData)
    {
        isPointDown = true;
        first = eventData.position;
        if (eventData.IsPointerMoving())
        {
            Debug.Log("移动");
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPointDown = false;
        image.sprite = spriteDefault;
        // Rest spot sits between the left drag spot (46 units left) and the right drag spot (52
        // units right).
        this.transform.localPosition = new Vector3(-170f, -427f, 0f);
        if (OnMove != null)
        {
            OnMove.Invoke(MoveType.STOP);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
      
    }

    public void OnPointerClick(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        if(isPointDown)
        {
          
            second = eventData.position;
            if(second.x < first.x)
            {
                image.sprite = spriteLeft;
                this.transform.localPosition = new Vector3(-216f, -427f, 0f);
                if (OnMove != null)
                {
                    OnMove.Invoke(MoveType.LEFT);
                }
            }
            // If x has not changed, nothing fires, and the sprite and position from the previous
            // event remain.
            if (second.x > first.x)
            {
                image.sprite = spriteRight;
                this.transform.localPosition = new Vector3(-118f, -427f, 0f);
                if (OnMove != null)
                {
                    OnMove.Invoke(MoveType.RIGHT);
                }
            }
            // Direction follows the latest motion, not the press point: x 100→90 gives LEFT, then
            // 90→95 gives RIGHT.
            first = second;
         
        }
      
    }
    #endregion
}
