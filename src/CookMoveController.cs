/*
 * Lets the player drag one item out of its slot and drop it onto an object it collides with. A
 * drag begins only while the shared OneTouchController.isTouch flag is set, and the flag stays
 * cleared until release, so other handlers that check it stay blocked meanwhile. While the item is
 * held, it is reparented under BGImg's parent and moved by the world-space pointer delta. On
 * release it snaps into the last collided object's parent and local position, or returns to the
 * slot where the drag started.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;

public class CookMoveController : MonoBehaviour, IDragHandler,IPointerUpHandler, IPointerDownHandler
{
	private Vector3 vec3;
	private Vector3 pos;
	private Vector3 _position;//记录物体初始化的位置
	private Transform _parent;
	
	private Vector3 _Tposition;
	private Transform _Tparent;
	private bool trueFlag;
	
	private bool _isTouch;

	void Start(){
		trueFlag = false;
		_isTouch = false;
	}
	
	void Update(){
		
	}
	
	public void OnPointerUp (PointerEventData data)
    {
		if(_isTouch){
			OneTouchController.isTouch = true;
			_isTouch = false;
			if(trueFlag){
				this.transform.SetParent(_Tparent);
				this.transform.localPosition = _Tposition;
				ShowDialog.audioFlag = 1;
			}else{
				this.transform.SetParent(_parent);
				this.transform.localPosition = _position;
			}
			
		}

			
            
    }

    public void OnPointerDown (PointerEventData data)
    {
		if(OneTouchController.isTouch){
			OneTouchController.isTouch = false;
			_isTouch = true;
			GameObject.Find("CookGO").transform.Find("GameObject").GetComponent<ShowDialog>().finger.SetActive(false);
			vec3 = Camera.main.ScreenToWorldPoint(data.position);
			
			Debug.Log(vec3);
			pos = transform.GetComponent<RectTransform>().position;
			Debug.Log(pos);
			Debug.Log(transform.position);
			
			_position = this.transform.localPosition;
			_parent = this.transform.parent;
			
			this.transform.SetParent(GameObject.Find("BGImg").transform.parent);
		} 
    }
	

    public void OnDrag(PointerEventData data)
    {
		if(_isTouch){
			Vector3 position = Camera.main.ScreenToWorldPoint(data.position) - vec3;//偏移的距离  data.position当前的鼠标位置
			vec3 = Camera.main.ScreenToWorldPoint(data.position);
			pos = pos + position;
			
			transform.GetComponent<RectTransform>().position = pos;
		}
			
    }
	
	/// <summary>
	/// The name of the slot the item came from picks ShowDialog.cookIndex: CaiGO1 to CaiGO5 give 1
	/// to 5, and any other name gives 6.
	/// </summary>
	public void OnCollisionEnter2D(Collision2D coll)
    {
		Debug.Log("================="+_parent.name);
		if(_parent.name=="CaiGO1"){
			ShowDialog.cookIndex = 1;
		}else if(_parent.name=="CaiGO2"){
			ShowDialog.cookIndex = 2;
		}else if(_parent.name=="CaiGO3"){
			ShowDialog.cookIndex = 3;
		}else if(_parent.name=="CaiGO4"){
			ShowDialog.cookIndex = 4;
		}else if(_parent.name=="CaiGO5"){
			ShowDialog.cookIndex = 5;
		}else{
			ShowDialog.cookIndex = 6;
		}
		trueFlag = true;
		_Tposition = coll.gameObject.transform.localPosition;
		_Tparent = coll.gameObject.transform.parent;
    }
	
	/// <summary>
	/// Leaving the target clears trueFlag, so a release after that sends the item back to its slot.
	/// </summary>
	private void OnCollisionExit2D(Collision2D coll)
    {
		trueFlag = false;
    }


}
