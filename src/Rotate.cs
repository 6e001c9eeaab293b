/*
 * Turns this object around its z axis to face the dragged pointer and reports the final angle
 * through OnRotAngles when the drag ends. OnDrag needs mainCamera, found by name in Start, to
 * locate the object on screen.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Rotate : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler
{

	//旋转结束传到外面

	public delegate void RotAngles(float angles);

	public RotAngles OnRotAngles;

	private Camera mainCamera;

	private float curAngles;

	public void OnBeginDrag(PointerEventData eventData)
	{
	}
	
	public void OnDrag(PointerEventData eventData)
	{
		if (mainCamera==null)
		{
			return;
		}

		var p = mainCamera.WorldToScreenPoint(transform.position );

		var dir = eventData.position - new Vector2(p.x ,p.y);
		 // Vector2.Angle is unsigned (0-180), so a pointer below the centre is mapped to 360 minus
		 // that value; pointing straight down gives 90, then 270.
		 var angle = Vector2.Angle(Vector2.right,dir);
		if (eventData.position.y<p.y)
		{
			angle = 360 - angle;
		}
		transform.localEulerAngles =  new Vector3(0 ,0, angle);
		curAngles = angle;
	}
	
	/// <summary>
	/// Returns the angle at this object between the directions to _from and _to, flipped to the
	/// reflex side when _from is higher. The Vector2 conversion drops z.
	/// </summary>
	public float GetAngle(Vector3 _from, Vector3 _to)
	{
		Vector2 _v3Distance = _from - transform.position;

		Vector2 _v3Distance2 = _to - transform.position;

		float _fAngle = Vector2.Angle(_v3Distance, _v3Distance2);

		if (_from.y > _to.y)
		{
			_fAngle = 360 - _fAngle;
		}

		return _fAngle;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		// Sends only the angle from the last OnDrag call, so a drag with no OnDrag call reports
		// the previous value.
		if (OnRotAngles != null)
		{
			OnRotAngles(curAngles);
		}
	}
	
	public void SetRotate(float posY)
	{
	}

	// Use this for initialization
	void Start ()
	{
		mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
