/*
 * Detects a leftward swipe on a lock panel. Pointer down records the local x, and pointer up
 * compares the distance moved with a negative threshold; for the "Pay" lock a long enough swipe
 * calls PayManager.LeftPay. The static PinyinMenu.touchingLock acts as a shared token: pointer
 * down takes it and pointer up gives it back, so only one lock at a time can own a press.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Pinyin_LeftMoveUnlockManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {  
    public string lockType;

    private float offsetX;
    private float beginPosX, endPosX;
    private bool touchEnabled = false;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log(GetComponent<RectTransform>().rect.width);
        if (lockType.Equals("Pay"))
        {
            // The threshold is negative because a leftward swipe lowers x. A 400-wide panel needs
            // a move below -200 for "Pay" and below -80 for any other type.
            offsetX = -this.GetComponent<RectTransform>().rect.width / 2;
        }else{
            offsetX = -this.GetComponent<RectTransform>().rect.width / 5;
        }
    }
    
    public void OnPointerDown(PointerEventData data)
    {
        if (PinyinMenu.touchingLock)
        {
            PinyinMenu.touchingLock = false;
            touchEnabled = true;
            Vector2 localPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out localPosition);
            Debug.Log("......."+localPosition);
            beginPosX = localPosition.x;
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (touchEnabled)
        {
            PinyinMenu.touchingLock = true;
            touchEnabled = false;
            Vector2 localPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out localPosition);
            Debug.Log("......."+localPosition);
            endPosX = localPosition.x;
            Debug.Log(endPosX-beginPosX);
            // On Android the distance is not checked, so any press and release on a Pay lock calls
            // LeftPay.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (lockType.Equals("Pay"))
                {
                    GameObject.Find("BG").GetComponent<PayManager>().LeftPay();
                }
            }else{
                // Example: start 150 and end -80 give -230, which is below -200, so the Pay lock
                // fires.
                if (endPosX-beginPosX < offsetX)
                {
                    Debug.Log("解锁成功");
                    if (lockType.Equals("Pay"))
                    {
                        GameObject.Find("BG").GetComponent<PayManager>().LeftPay();
                    }
                }
            }
        }
    }
}
