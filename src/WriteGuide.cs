/*
 * Lets the player trace a letter stroke by dragging this guide along a CurvyUISpline. Each drag
 * step finds the spline parameter (TF) nearest the finger and accepts only small forward moves.
 * The accepted point is held by a hidden follower object parented to the stroke Image that is
 * being filled, and that Image's fillAmount is worked out from the follower's local position or
 * angle. Touching an object named "Collider" chooses which stroke Image is filled, and touching
 * "object…" items plays the letter sound and sets them moving. Reaching TF 0.98 completes the
 * stroke and tells WriteManager to show the next one, and five idle seconds start a pulsing hint.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using FluffyUnderware.Curvy;
using FluffyUnderware.Curvy.Controllers;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class WriteGuide : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	/// <summary>
	/// Stays null until the first contact with a "Collider"; OnDrag and FillImage read it, so a
	/// drag only fills once such a contact has happened.
	/// </summary>
	private Image fillImage;//划线部分的image

	private Vector3 fingerPos;
	private Vector3 lastFingerPos;

	/// <summary>
	/// Hidden follower placed on the accepted spline point. It is parented to fillImage so that its
	/// localPosition is in that Image's space, which is what FillImage measures.
	/// </summary>
	private GameObject fingerGO;

	private Vector3 startPos;
	private bool isCheckCollider;

	/// <summary>
	/// Furthest accepted spline parameter, 0 at the stroke start and about 1 at its end.
	/// </summary>
	private float mTF = 0;
	/// <summary>
	/// Local scale after undoing the ancestor's scale; GuideAnimation pulses around it.
	/// </summary>
	private Vector3 tranScale;

	private bool isStopCheckClick;
	private int checkTime = 0;
	// Use this for initialization
	void Start()
	{
		mTF = 0f;
		fingerGO = new GameObject();

		// Removes the SplineController so that only the drag code moves this object from now on.
		Destroy(transform.GetComponent<SplineController>());
		// Dividing by the fourth ancestor's x scale keeps the guide's on-screen size fixed; an
		// ancestor scaled 2 halves the local scale.
		float scale = transform.parent.parent.parent.parent.localScale.x;
		tranScale = transform.localScale / scale;
		transform.localScale = transform.localScale / scale;

		StartCoroutine (CheckClick ());
	}

	/// <summary>
	/// Grows each axis by 0.5 over half a second, then shrinks back over half a second. The flag is
	/// checked only after the shrink, so stopping lets the current pulse finish.
	/// </summary>
	void GuideAnimation(){
		transform.DOScale (new Vector3 (tranScale.x+0.5f, tranScale.y + 0.5f, tranScale.z + 0.5f), 0.5f).SetEase (Ease.Linear).OnComplete (()=>{
			transform.DOScale (tranScale, 0.5f).SetEase (Ease.Linear).OnComplete (()=>{
				if(!isStopCheckClick){
					GuideAnimation();
				}
			});;
		});
	}

	/// <summary>
	/// Polls once a second. Five polls with no mouse button held (about five seconds) start the
	/// hint pulse. A held button at any poll ends the wait with no hint.
	/// </summary>
	IEnumerator CheckClick(){
		while(checkTime<5 && !isStopCheckClick){
			yield return new WaitForSeconds(1f);
			checkTime++;
			if (Input.GetMouseButton (0)) {
				checkTime = 0;
				isStopCheckClick = true;
			}
		}

		if (!isStopCheckClick) {
			checkTime = 0;
			GuideAnimation();
		}
	}


	/// <summary>
	/// Stay and Exit repeat the "object" handling, so the item reacts even if the contact is first
	/// reported through them.
	/// </summary>
	public void OnCollisionEnter2D(Collision2D coll)
	{
		//画到沿着轨迹运动的物体
		if (coll.gameObject.name.Substring(0, 6).Equals("object"))
		{
			// Removing the box collider ends contact with this item so it does not react again.
			Destroy(coll.gameObject.GetComponent<BoxCollider2D>());
			SoundManager.Instance.PlaySound("PY" + Pinyin_Const.levelName, "letter_"+ Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);

			//物体在轨迹上的移动

			coll.gameObject.GetComponent<GOScaleAnimation>().StopAnimation();
			coll.gameObject.GetComponent<GOMoveAnimaton>().RotateAndMove(null);
		}else
			if (coll.gameObject.name.Equals("Collider"))
			{
					Debug.Log("开始画");
					//和下一步的item 碰到
					if(fillImage==null)
					{
						// The collider is a child of its stroke Image, so the parent Image becomes
						// the one to fill.
						fillImage = coll.transform.parent.GetComponent<Image>();
						// Reparenting before any fill puts the follower's local coordinates in
						// this Image's space.
						fingerGO.transform.parent = fillImage.transform;
						fingerGO.transform.position = transform.position;
						
					}
					else if (fillImage !=coll.transform.parent.GetComponent<Image>())
					{
						//将上一步的碰撞体移除

						Destroy(fillImage.transform.Find("Collider").GetComponent<PolygonCollider2D >());
						
						Debug.Log("fillImage1"+fillImage.transform.name);
						//将上一步的item 图片状态改为 填充图太过满状态
						fillImage.fillAmount = 1f;


						// Contact with a different stroke's collider finishes the previous stroke
						// (full fill, polygon collider removed) and switches filling to the new
						// one.
						fillImage = coll.transform.parent.GetComponent<Image>();
						Debug.Log("fillImage2"+fillImage.transform.name);
						//改变手指的父节点的transform 和 位置信息
						fingerGO.transform.parent = fillImage.transform;
						fingerGO.transform.position = transform.position;
					}
			}

	}

	public void OnCollisionStay2D(Collision2D coll)
	{
		if (coll.gameObject.name.Substring(0, 6).Equals("object"))
		{
			Destroy(coll.gameObject.GetComponent<BoxCollider2D>());

			SoundManager.Instance.PlaySound("PY" + Pinyin_Const.levelName, "letter_"+ Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);

			coll.gameObject.GetComponent<GOScaleAnimation>().StopAnimation();
			coll.gameObject.GetComponent<GOMoveAnimaton>().RotateAndMove(null);
		}
	}

	public void OnCollisionExit2D(Collision2D coll)
	{

		if (coll.gameObject.name.Substring (0, 6).Equals ("object")) {
			//消除碰撞体
			Destroy (coll.gameObject.GetComponent<BoxCollider2D> ());
			//播放音效
			SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.levelName, "letter_"+ Pinyin_Const.levelName, GameObject.Find ("AudioClip").GetComponent<AudioSource> (), null);

			coll.gameObject.GetComponent<GOScaleAnimation> ().StopAnimation ();
			coll.gameObject.GetComponent<GOMoveAnimaton> ().RotateAndMove (null);
			
		}
	}
	/// <summary>
	/// Stops the idle hint and resynchronises mTF with the guide's current spot on the spline.
	/// </summary>
	public void OnBeginDrag(PointerEventData data)
	{
		Debug.Log ("BeginDrag");
		isStopCheckClick = true;
		checkTime = 0;
		startPos = Camera.main.ScreenToWorldPoint (data.position);
		//record的起始位置不断变为终止位置
		fingerPos = Camera.main.ScreenToWorldPoint (data.position);
		fingerGO.transform.position = transform.position;

		CurvyUISpline utilSpline = transform.parent.GetComponent<CurvyUISpline>();
		if (utilSpline && utilSpline.IsInitialized && fingerGO)
		{
			//判断移动的手指是否在Spline的某个控制点上
			Vector3 evaluatePos = utilSpline.transform.InverseTransformPoint(transform.position);
			float tf = utilSpline.GetNearestPointTF(evaluatePos, 0, -1);

			// A jump of more than 0.5 ahead resets progress; for example, mTF 0.1 and tf 0.7 set
			// mTF to 0. Smaller jumps, including backward ones, are taken as the new mTF.
			if(tf - mTF > 0.5){
				mTF = 0f;
				return;
			}

			mTF = tf;
		}
	}
	//必须画到图片中
	//点击图片时，手指绕着Fill Origin 转动，判断角度
	public void OnDrag(PointerEventData data)
	{
		isStopCheckClick = true;
		checkTime = 0;

		// Only drags whose pointer stays inside the guide's own rect count, so the player must
		// keep the finger on the guide.
		if (RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), data.position, data.enterEventCamera))
		{
			Debug.Log("OnDrag" + Vector2.zero);
			//record的起始位置不断变为终止位置
			fingerPos = Camera.main.ScreenToWorldPoint (data.position);
			//fingerGO的sceentPos判断是否是点击在图片上的,只能移动一定距离,手指在图片上

			//手指在spline的平滑线上的判断
			CurvyUISpline utilSpline = transform.parent.GetComponent<CurvyUISpline>();
			if (utilSpline && utilSpline.IsInitialized && fingerGO)
			{
				//判断移动的手指是否在Spline的某个控制点上
				Vector3 evaluatePos = utilSpline.transform.InverseTransformPoint(fingerPos);
				float tf = utilSpline.GetNearestPointTF(evaluatePos, 0, -1);
				Debug.Log("target在spline上的最近点的TF值:" + tf);

					Debug.Log("mTF值:" + tf);

					// Vertical strokes finish as soon as the finger is near the spline end,
					// without the forward-step check.
					if (fillImage.fillMethod == Image.FillMethod.Vertical && tf >= 0.98f)
					{
						OnFillEnd();
						return;
					}

					// Accepts only forward steps under 0.4. With mTF 0.3, a tf of 0.5 moves the
					// follower, while 0.75 or 0.25 is rejected.
					if (mTF <= tf && tf - mTF < 0.4f)
					{
						// InterpolateFast returns a point in the spline's local space, so
						// TransformPoint turns it into a world position.
						Vector3 lerpPos = utilSpline.transform.TransformPoint(utilSpline.InterpolateFast(tf));//将blue移动至原本在plane上的坐标
						fingerGO.transform.position = lerpPos;

						mTF = tf;
						if (mTF >= 0.98f)
						{
							OnFillEnd();
							return;
						}
						FillImage();

					}
					else
					{
						Debug.Log("不能滑动");
						fingerPos = transform.position;
						return;
					}
			}
		}else{
			Debug.Log("点不在图片上");
		}

	}

	//计算两个向量之间的夹角
	private float GettheAngle(Vector3 a, Vector3 b)
	{
		Vector3 cross = Vector3.Cross(a, b);//取法向量
		float angle = Vector2.Angle(a, b);

		if (cross.z > 0)
			return -angle;
		return angle;

	}

	/// <summary>
	/// Restarts the idle countdown, so a hint can pulse again after five seconds without a drag.
	/// </summary>
	public void OnEndDrag(PointerEventData data)
	{
		Debug.Log ("EndDrag");
		isStopCheckClick = false;
		checkTime = 0;
		StartCoroutine (CheckClick ());

	}

	/// <summary>
	/// Each branch first turns the guide toward the follower and then moves it there; moving first
	/// would leave a zero direction to measure.
	/// </summary>
	private void FillImage(){
		if (fillImage.fillMethod == Image.FillMethod.Vertical) {
			float height = fillImage.transform.GetComponent<RectTransform> ().rect.height;
			Debug.Log (fillImage.fillAmount);
			Debug.Log ((height / 2 - fingerGO.transform.localPosition.y) / height);

			transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y, GettheAngle (fingerGO.transform.position - transform.position, Vector3.up));
			transform.position = fingerGO.transform.position;
			// Measured from the Image's centre: y = h/2 gives 0 and y = -h/2 gives 1. With h = 200
			// and y = 50, the result is 0.25.
			fillImage.fillAmount = (height / 2 - fingerGO.transform.localPosition.y) / height;

		} else if (fillImage.fillMethod == Image.FillMethod.Horizontal) {
			float width = fillImage.transform.GetComponent<RectTransform> ().rect.width;
			Debug.Log (fillImage.fillAmount);
			Debug.Log ((width / 2 + fingerGO.transform.localPosition.x) / width);

			transform.eulerAngles = new Vector3 (transform.eulerAngles.x, transform.eulerAngles.y, GettheAngle (fingerGO.transform.position - transform.position, Vector3.up));
			transform.position = fingerGO.transform.position;
			// x = -w/2 gives 0 and x = w/2 gives 1. With w = 100 and x = 0, the result is 0.5.
			fillImage.fillAmount = (width / 2 + fingerGO.transform.localPosition.x) / width;


		} else if (fillImage.fillMethod == Image.FillMethod.Radial180) {
			//由手指的移动，运动轨迹Item开始转动
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y,GettheAngle(fingerGO.transform.position - transform.position,Vector3.up));
			transform.position = fingerGO.transform.position;

			Debug.Log(fillImage.name+"fillOrigin:"+fillImage.fillOrigin);
			// fillOrigin 0 to 3 measure from the bottom, left, top or right edge centre, and the
			// 0–360 angle is divided by 360.
			if (fillImage.fillOrigin == 0) {
				//fillOrigin == 0
				//开始于正下方，
				float x = 0;
				float y = fillImage.transform.GetComponent<RectTransform>().rect.height/2;
				Vector3 endPos = new Vector3(x, -y,fingerGO.transform.localPosition.z);
				// A follower at the left middle (-w/2, 0) is 90° from bottom, so fillAmount is
				// 0.25. At the right middle it gives 360 - 90 = 270, so 0.75.
				float Angle = GetAngleDown(fingerGO.transform.localPosition, endPos);

				Debug.Log("fingerLocalPos:"+fingerGO.transform.localPosition);
				Debug.Log("endPos:"+endPos);
				Debug.Log("Angle:"+Angle);
				fillImage.fillAmount = Angle / 360;

			} else if(fillImage.fillOrigin == 1) {
				//fillOrigin == 1
				//开始于正左方，
				float x = fillImage.transform.GetComponent<RectTransform>().rect.width/2;
				float y = 0;

				Vector3 endPos = new Vector3(-x,y ,fingerGO.transform.localPosition.z);
				float Angle = GetAngleLeft(fingerGO.transform.localPosition, endPos);

				fillImage.fillAmount = Angle / 360;

			} else if(fillImage.fillOrigin == 2) {
				//开始于正上方，
				float x = 0;
				float y = fillImage.transform.GetComponent<RectTransform>().rect.height/2;

				Vector3 endPos = new Vector3(x ,y ,fingerGO.transform.localPosition.z);
				float Angle = GetAngleUp(fingerGO.transform.localPosition, endPos);


				Debug.Log("Angle:"+Angle);
				fillImage.fillAmount = Angle / 360;

			} else {
				//开始于正右方，
				float x = fillImage.transform.GetComponent<RectTransform>().rect.width/2;
				float y = 0;

				Vector3 endPos = new Vector3(x ,y ,fingerGO.transform.localPosition.z);
				float Angle = GetAngleRight(fingerGO.transform.localPosition, endPos);
				fillImage.fillAmount = Angle / 360;


			}

		} else if (fillImage.fillMethod == Image.FillMethod.Radial90) {
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y,GettheAngle(fingerGO.transform.position - transform.position,Vector3.up));
			transform.position = fingerGO.transform.position;

			Debug.Log(fillImage.name+"fillOrigin:"+fillImage.fillOrigin);
			// Origins 0 and 1 both measure from the left edge, and 2 and 3 from the right.
			if (fillImage.fillOrigin == 0) {
				//以左方为参照，
				float x = fillImage.transform.GetComponent<RectTransform>().rect.width/2;
				float y = 0;

				Vector3 endPos = new Vector3(-x,y ,fingerGO.transform.localPosition.z);
				float Angle = GetAngleLeft(fingerGO.transform.localPosition, endPos);


				fillImage.fillAmount = Angle / 360;

			} else if(fillImage.fillOrigin == 1) {
				//以左方为参照，
				float x = fillImage.transform.GetComponent<RectTransform>().rect.width/2;
				float y = 0;

				Vector3 endPos = new Vector3(-x,y ,fingerGO.transform.localPosition.z);
				float Angle = GetAngleLeft(fingerGO.transform.localPosition, endPos);

				fillImage.fillAmount = Angle / 360;

			} else if(fillImage.fillOrigin == 2) {
				//以右方为参照，
				float x = fillImage.transform.GetComponent<RectTransform>().rect.width/2;
				float y = 0;

				Vector3 endPos = new Vector3(x ,y ,fingerGO.transform.localPosition.z);
				float Angle = GetAngleRight(fingerGO.transform.localPosition, endPos);


				fillImage.fillAmount = Angle / 360;

			} else {
				//以右方为参照，
				float x = fillImage.transform.GetComponent<RectTransform>().rect.width/2;
				float y = 0;

				Vector3 endPos = new Vector3(x ,y ,fingerGO.transform.localPosition.z);
				float Angle = GetAngleRight(fingerGO.transform.localPosition, endPos);
				fillImage.fillAmount = Angle / 360;

			}

		} else {
			// Other fill methods measure the follower's full-circle angle from the left direction.
			float angle = GetAngleLeft (fingerGO.transform.localPosition, Vector3.left);
			Debug.Log ("Angle:" + angle);
			Debug.Log (fillImage.fillAmount);
			Debug.Log (angle / 360);
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y,GettheAngle(fingerGO.transform.position - transform.position,Vector3.up));
			transform.position = fingerGO.transform.position;
			fillImage.fillAmount = angle / 360;

		}

	}

	/// <summary>
	/// Turns Vector2.Angle's 0–180 into 0–360 using the side test. From (0,1) to the left, the
	/// result is 90; from (0,-1), it is 360 - 90 = 270.
	/// </summary>
	private float  GetAngleLeft(Vector3 _from, Vector3 _to)
	{
		float angle = Vector2.Angle (_from, _to);
		Debug.Log ("--------------------------------------GetAngle:"+angle);
		if (_to.y > _from.y) {
			angle = 360f-angle;
		}
		return angle;
	}

	private float  GetAngleRight(Vector3 _from, Vector3 _to)
	{
		float angle = Vector2.Angle (_from, _to);
		Debug.Log ("--------------------------------------GetAngle:"+angle);
		if (_to.y < _from.y) {
			angle = 360f-angle;
		}
		return angle;
	}

	private float  GetAngleUp(Vector3 _from, Vector3 _to)
	{
		float angle = Vector2.Angle (_from, _to);
		Debug.Log ("--------------------------------------GetAngle:"+angle);
		if (_to.x > _from.x) {
			angle = 360f-angle;
		}
		return angle;
	}

	private float  GetAngleDown(Vector3 _from, Vector3 _to)
	{
		float angle = Vector2.Angle (_from, _to);
		Debug.Log ("--------------------------------------GetAngle:"+angle);
		if (_to.x < _from.x) {
			angle = 360f-angle;
		}
		return angle;
	}

	/// <summary>
	/// Locks the stroke fully filled and removes its polygon collider, then finds the manager by
	/// the object name "WriteManager" to advance.
	/// </summary>
	public void OnFillEnd(){
		Debug.Log ("------------------WriteEnd");
		fillImage.fillAmount = 1f;
		Destroy (fillImage.transform.Find ("Collider").GetComponent<PolygonCollider2D> ());

		GameObject.Find ("WriteManager").GetComponent<WriteManager> ().NextStep ();
	}

}
