using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// The rightward twin of the swipe-left lock. The press and release x positions are measured in
/// this RectTransform's space, with the shared touchingLock flag letting one lock take a touch at a
/// time. Off Android the drag must go further right than offsetX. On Android any accepted release
/// unlocks. A "Pay" lock calls rightPay on "BG". Any other lock opens the user center and destroys
/// the object two levels above.
/// </summary>
public class Yingyu_RightMoveUnlockManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	public string lockType = "";

	private float offsetX = 0;

	private float beginPosX = 0;
	private float endPosX = 0;

	private bool touchEnabled = false;

    // Use this for initialization
    void Start()
    {

        Debug.Log(GetComponent<RectTransform>().rect.width);
        // The threshold is positive, meaning rightward. It is half the width for "Pay" and a fifth
        // otherwise. For example, width 500 gives 250 or 100.
        if (lockType.Equals("Pay"))
        {
            offsetX = GetComponent<RectTransform>().rect.width / 2f;
        }
        else
        {
            offsetX = GetComponent<RectTransform>().rect.width / 5f;
        }

    }

	public void OnPointerDown(PointerEventData data){

		// While another lock holds the touch, touchingLock is false, so this press and its release
		// are both ignored.
		if (Yingyu_MenuManager.touchingLock) {
			Yingyu_MenuManager.touchingLock = false;
			touchEnabled = true;
			Vector2 vect2 = new Vector2 ();
			RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(),data.position,data.pressEventCamera,out vect2);
			Debug.Log("......."+vect2);
			beginPosX = vect2.x;
		}
	}

	public void OnPointerUp(PointerEventData data){

		// touchingLock is given back on every accepted release, whether or not the lock opens.
		if (touchEnabled) {
			Yingyu_MenuManager.touchingLock = true;
			touchEnabled = false;
			Vector2 vect2 = new Vector2 ();
			RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(),data.position,data.pressEventCamera,out vect2);
			Debug.Log("......."+vect2);
			endPosX = vect2.x;

			Debug.Log (endPosX - beginPosX);

            //模拟器测试
            if (Application.platform != RuntimePlatform.Android)
            {

                // For example, a press at -100 and a release at 200 give 300. That is more than
                // 250, so even a "Pay" lock opens.
                if (endPosX - beginPosX > offsetX)
                {
                    Debug.Log("解锁成功");
                    if (lockType.Equals("Pay"))
                    {
                        GameObject.Find("BG").GetComponent<Yingyu_PayManager>().rightPay();
                    }
                    else
                    {
                        GameObject.Find("BGGO").GetComponent<Yingyu_MenuManager>().openNativeWindow("openUserCenter");
                        Destroy(transform.parent.parent.gameObject);
                    }

                }

            }else{

                // On Android the distance is not checked, and any accepted release unlocks.
                if (lockType.Equals("Pay"))
                {
                    GameObject.Find("BG").GetComponent<Yingyu_PayManager>().rightPay();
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
