/*
 * Turns a rightward drag across this UI element into an unlock. A press records the local x
 * position, and the release measures how far the pointer moved; for the "Pay" type it then asks
 * the PayManager on the "BG" object for the right-side purchase. The static
 * PinyinMenu.touchingLock works as a shared token, so only one pressed element handles a touch
 * until its release hands the token back.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class Pinyin_RightMoveUnlockManager :MonoBehaviour, IPointerDownHandler, IPointerUpHandler{
	//解锁type:Pay
	public string lockType;
	// Start is called before the first frame update
	float offsetX, beginPosX, endPosX;
	bool touchEnabled;
	void Start () {
		Debug.Log (GetComponent<RectTransform> ().rect.width);
		if (lockType.Equals ("Pay")) {
			offsetX = GetComponent<RectTransform> ().rect.width / 2;
		} else {
			offsetX = GetComponent<RectTransform> ().rect.width/5;
		}		
	}
	public void OnPointerDown(PointerEventData data) {
		if (PinyinMenu.touchingLock) {
			PinyinMenu.touchingLock = false;
			touchEnabled = true;
			Vector2 localPoint;
			RectTransformUtility.ScreenPointToLocalPointInRectangle (transform.GetComponent<RectTransform> (), data.position, data.pressEventCamera, out localPoint);
			Debug.Log ("......."+localPoint);
			beginPosX = localPoint.x;
		}
	}
	public void OnPointerUp(PointerEventData data) {
		if (touchEnabled) {
			PinyinMenu.touchingLock = true;
			touchEnabled = false;
			Vector2 localPoint;
			RectTransformUtility.ScreenPointToLocalPointInRectangle (transform.GetComponent<RectTransform> (), data.position, data.pressEventCamera, out localPoint);
			Debug.Log ("......."+localPoint);
			endPosX = localPoint.x;
			Debug.Log (endPosX-beginPosX);
			// On Android the distance check is skipped, so with lockType "Pay" any release after a
			// claimed press triggers the payment.
			if (Application.platform == RuntimePlatform.Android) {
				if (lockType.Equals ("Pay")) {
					//解锁成功，调用礼包请求
					GameObject.Find("BG").GetComponent<PayManager>().rightPay();
				}
			} else {
				if (endPosX - beginPosX > offsetX) {
					Debug.Log ("解锁成功");
					if (lockType.Equals ("Pay")) {
						//解锁成功，调用礼包请求
						GameObject.Find ("BG").GetComponent<PayManager> ().rightPay ();
					}
				}
			}			
		}
	}
}
