/*
 * Unlocks paid content with a rightward swipe across this UI element. OnPointerDown and
 * OnPointerUp record the pointer's local x, and a long enough swipe calls Pay on the MainUI of the
 * object named MainPanel and then destroys the enclosing panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RightMoveUnlockManager : MonoBehaviour,IPointerDownHandler,IPointerUpHandler
{

	private float offsetX;
	private float beginPosX;
	private float endPosX;
	private bool touchEnabled = false;

	void Start()
	{
		Debug.Log(this.GetComponent<RectTransform>().rect.width);
		// The swipe threshold is half the element's width; for example, a width of 600 needs the
		// release to land more than 300 units right of the press.
		offsetX = this.GetComponent<RectTransform>().rect.width / 2;

	}

	//监听点击事件
	public void OnPointerDown(PointerEventData data)
	{
		Vector2 po = new Vector2();
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(), data.position,
			data.pressEventCamera, out po);

		Debug.Log("......."+po);
		beginPosX = po.x;
	}

	public void OnPointerUp(PointerEventData data)
	{
		Vector2 po = new Vector2();
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(), data.position,
			data.pressEventCamera, out po);

		Debug.Log("......."+po);
		endPosX = po.x;
		Debug.Log(endPosX-beginPosX);
		// On Android, any release unlocks, no matter how far the pointer moved.
		if (UnityEngine.Application.platform == RuntimePlatform.Android)
		{
			//解锁
			var mainPanel = GameObject.Find("MainPanel");
			mainPanel.GetComponent<MainUI>().Pay();
			Close();
		}
		else if (endPosX - beginPosX > offsetX)
		{
			Debug.Log("解锁成功");
			//取消该界面
			var mainPanel = GameObject.Find("MainPanel");
			mainPanel.GetComponent<MainUI>().Pay();
			Close();
		}
	}

	public void Close()
	{
		// Destroys the grandparent, so this component must sit two levels below the panel to
		// remove.
		Destroy(transform.parent.parent.gameObject);
	}
	
}
