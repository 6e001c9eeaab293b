/*
 * A swipe-left lock. A press records the local x position, and the release compares it with the
 * end position. The static Yingyu_MenuManager.touchingLock flag lets only one lock handle a touch
 * at a time. Off Android, the drag must go further left than offsetX. On Android, any press and
 * release unlocks. A "Pay" lock calls LeftPay on the "BG" object. Any other lock opens the user
 * center and destroys the object two levels above this one.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Yingyu_LeftMoveUnlockManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{

    public string lockType = "";

    private float offsetX = 0;

    private float beginPosX = 0;
    private float endPosX = 0;

    private bool touchEnabled = false;

    // Use this for initialization
    void Start()
    {

        Debug.Log(GetComponent<RectTransform>().rect.width);
        // The threshold is negative, meaning leftward. It is half the width for "Pay" and a fifth
        // otherwise. For example, width 500 gives -250 or -100.
        if (lockType.Equals("Pay"))
        {
            offsetX = -GetComponent<RectTransform>().rect.width / 2f;
        }
        else
        {
            offsetX = -GetComponent<RectTransform>().rect.width / 5f;
        }

    }

    public void OnPointerDown(PointerEventData data)
    {

        // A press is taken only while touchingLock is true. The flag is cleared here and restored
        // on release. A refused press leaves touchEnabled false, so its release is ignored too.
        if (Yingyu_MenuManager.touchingLock)
        {
            Yingyu_MenuManager.touchingLock = false;
            touchEnabled = true;
            Vector2 vect2 = new Vector2();
            // The point is converted into this RectTransform's local space, so the drag is
            // measured in the same units as rect.width.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out vect2);
            Debug.Log("......." + vect2);
            beginPosX = vect2.x;
        }
    }

    public void OnPointerUp(PointerEventData data)
    {

        if (touchEnabled)
        {
            Yingyu_MenuManager.touchingLock = true;
            touchEnabled = false;
            Vector2 vect2 = new Vector2();
            RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out vect2);
            Debug.Log("......." + vect2);
            endPosX = vect2.x;

            Debug.Log(endPosX - beginPosX);

            //模拟器测试
            if (Application.platform != RuntimePlatform.Android)
            {

                // For example, a press at 200 and a release at 50 give -150. That passes a -100
                // threshold but not the "Pay" threshold of -250.
                if (endPosX - beginPosX < offsetX)
                {
                    Debug.Log("解锁成功");
                    if (lockType.Equals("Pay"))
                    {
                        GameObject.Find("BG").GetComponent<Yingyu_PayManager>().LeftPay();
                    }
                    else
                    {
                        GameObject.Find("BGGO").GetComponent<Yingyu_MenuManager>().openNativeWindow("openUserCenter");
                        Destroy(transform.parent.parent.gameObject);
                    }

                }
            }
            else
            {

                // On Android the distance is not checked, and any accepted release unlocks.
                if (lockType.Equals("Pay"))
                {
                    GameObject.Find("BG").GetComponent<Yingyu_PayManager>().LeftPay();
                }
                else
                {
                    GameObject.Find("BGGO").GetComponent<Yingyu_MenuManager>().openNativeWindow("openUserCenter");
                    Destroy(transform.parent.parent.gameObject);
                }

            }



        }
    }

}
