/*
 * Detects a rightward swipe on this panel and then calls RightPay on the DownloadorPayPanel; on
 * Android, any accepted press and release calls it whatever the distance. The shared
 * DownloadorPayPanel.touchingLock is cleared on press and restored on release, so a press on
 * either swipe panel is ignored until then.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RightMoveDownload: MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{
	private bool touchEnabled;
	
	private float offsetX;
	private float beginPosX;
	private float endPosX;
	
	void Start(){
		offsetX = this.GetComponent<RectTransform>().rect.width/2;
	}

	public void OnPointerDown(PointerEventData data)
    {
		if(DownloadorPayPanel.touchingLock){
			DownloadorPayPanel.touchingLock = false;
			touchEnabled = true;
			Vector2 ss = new Vector2();
			RectTransformUtility.ScreenPointToLocalPointInRectangle (transform.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out ss);
			Debug.Log("......."+ss);
			beginPosX = ss.x;
		}
    }
	
	
	public void OnPointerUp (PointerEventData data)
    {
		if(touchEnabled){
			DownloadorPayPanel.touchingLock = true;
			touchEnabled = false;
			Vector2 ss = new Vector2();
			RectTransformUtility.ScreenPointToLocalPointInRectangle (transform.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out ss);
			Debug.Log("......."+ss);
			endPosX = ss.x;
			Debug.Log(endPosX - beginPosX);
			if(Application.platform == RuntimePlatform.Android){
				GameObject.Find("DownloadorPayPanel").GetComponent<DownloadorPayPanel>().RightPay();
			}else{
				// On a rect 400 wide, offsetX is 200, so the release must land more than 200 local
				// units right of where the press began.
				if((endPosX - beginPosX) > offsetX){
					Debug.Log("解锁成功");
					GameObject.Find("DownloadorPayPanel").GetComponent<DownloadorPayPanel>().RightPay();
				}
			}
		}
	}
}
