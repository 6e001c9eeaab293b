/*
 * Turns a press and release on a UI element into an unlock gesture: the pointer's x position is
 * recorded on press and on release in the element's own local space, and when the gesture
 * qualifies OnMoveHandler is invoked and the grandparent object destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class MoveUnlock : MonoBehaviour,IPointerDownHandler,IPointerUpHandler {

    public MoveHandler OnMoveHandler;
    public MoveType moveType;
    
    float offsetX;
    float beginPosX;
    float endPosX;

	void Start () {
        // Half the element's width is the distance a swipe must exceed.
        offsetX = GetComponent<RectTransform>().rect.width / 2;
    }
	
	void Update () {
		
	}

    public delegate void MoveHandler();
    public enum MoveType
    {
       Left,Right
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera, out pos);
        beginPosX = pos.x;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Vector2 pos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(), eventData.position, eventData.pressEventCamera, out pos);
        endPosX = pos.x;
        // On Android any press followed by a release counts, regardless of direction or distance.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (OnMoveHandler != null)
            {
                OnMoveHandler();
            }
            Close();
        }
        else
        {
            if (moveType == MoveType.Left)
            {
                // Left needs a leftward travel above half the width: for width 200, pressing at
                // x=60 and releasing at x=-50 gives 110 > 100 and unlocks.
                if (beginPosX - endPosX > offsetX)
                {
                    if (OnMoveHandler != null)
                    {
                        OnMoveHandler();
                    }
                    Close();
                }
            }
            else if (moveType == MoveType.Right)
            {
                if (endPosX - beginPosX > offsetX)
                {
                    if (OnMoveHandler != null)
                    {
                        OnMoveHandler();
                    }
                    Close();
                }
            }
        }
        
    }

    public void Close()
    {
        // Destroys the grandparent; for the ShareBtn inside PayPanel that is the whole panel
        // instance.
        Destroy(transform.parent.parent.gameObject);
    }
}
