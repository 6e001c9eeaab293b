/*
 * Lets the player drag this object onto the oven and hold it there to fill a progress bar. Each
 * press hides the oven's finger hint, each drag moves the object by the world-space pointer delta,
 * and every release snaps it back to its start position. Contact switches the oven to act4 and
 * starts the ChaocaiGO sound. Leaving contact before the bar is full resets the bar and plays a
 * tip clip. A full bar removes the collider and the bar's parent; Update then slides panziGO left
 * and tells the oven to show its circle.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuochanMoveController : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
	private Vector3 vec3;
	private Vector3 pos;
	private Vector3 _position;//记录物体初始化的位置
	private Transform _parent;
	
	public GameObject bar;
	public GameObject ovenGO;
	public GameObject panziGO;
	private string PathURL="";
	
	private bool clickFlag;
	// Start is called before the first frame update
	void Start()
	{
		clickFlag = false;
	}

	// Update is called once per frame
	void Update()
	{
		if(clickFlag){
			// panziGO moves 10 units per second along its own left direction until its local x is
			// at most 900; clearing clickFlag then makes the done tip play only once.
			if(panziGO.transform.localPosition.x > 900f){
				Debug.Log(panziGO.transform.position.x);
				panziGO.transform.Translate(Vector3.left*Time.deltaTime*10.0f);
			}else{
				clickFlag = false;
				string clipname = "Audio/canting_chaocai_done_tip";
				guochanStart(clipname);
				ovenGO.GetComponent<CookOvenController>().showCircle = true;
			}
		}
		
	}
	
	public void OnPointerUp (PointerEventData data)
    {
		this.transform.localPosition = _position;
    }

    public void OnPointerDown (PointerEventData data)
    {
		ovenGO.GetComponent<CookOvenController>().finger.SetActive(false);
        vec3 = Camera.main.ScreenToWorldPoint(data.position);
		pos = transform.GetComponent<RectTransform>().position;
		_position = this.transform.localPosition;
		_parent = this.transform.parent;
    }
	

    public void OnDrag(PointerEventData data)
    {
		Vector3 position = Camera.main.ScreenToWorldPoint(data.position) - vec3;//偏移的距离  data.position当前的鼠标位置
		vec3 = Camera.main.ScreenToWorldPoint(data.position);
		pos = pos + position;
		
		transform.GetComponent<RectTransform>().position = pos;
    }
	
	public void OnCollisionEnter2D(Collision2D coll)
    {
		Debug.Log("=================");
		bar.GetComponent<Image>().fillAmount = 0;
		ovenGO.GetComponent<CookOvenController>().act4Func();
		this.transform.Find("GCImg").gameObject.SetActive(false);
		this.transform.Find("GCAct").gameObject.SetActive(false);
		ovenGO.transform.Find("ChaocaiGO").GetComponent<AudioSource>().Play();
    }
	
	private void OnCollisionStay2D(Collision2D coll)
    {
		// Each call adds 0.005, so it takes 200 calls in contact to fill the bar from zero.
		if(bar.GetComponent<Image>().fillAmount < 1){
			bar.GetComponent<Image>().fillAmount += 0.005f;
		}else{
			ovenGO.transform.Find("ChaocaiGO").GetComponent<AudioSource>().Stop();
			clickFlag = true;
			ovenGO.GetComponent<CookOvenController>().act3Func();
			ovenGO.GetComponent<CookOvenController>().enableTouch.SetActive(true);
			
			// Removing the collider and the bar's parent ends the filling step.
			Destroy(this.transform.GetComponent<BoxCollider2D>());
			Destroy(bar.transform.parent.gameObject);
			this.transform.Find("GCImg").gameObject.SetActive(false);
			this.transform.Find("GCAct").gameObject.SetActive(false);
			this.transform.localPosition = _position;
		}
    }
	
	private void OnCollisionExit2D(Collision2D coll)
    {
		ovenGO.transform.Find("ChaocaiGO").GetComponent<AudioSource>().Stop();
		if(bar.GetComponent<Image>().fillAmount < 1){
			bar.GetComponent<Image>().fillAmount = 0;
			string clipname = "Audio/canting_timeshort_tip";
			guochanStart(clipname);
		}
		ovenGO.GetComponent<CookOvenController>().act3Func();
		this.transform.Find("GCImg").gameObject.SetActive(true);
		this.transform.Find("GCAct").gameObject.SetActive(false);
    }
	
	public void panziClick(){
		UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownCook4", () =>
        {
          	UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true,true);
        });
	}
	
	public void guochanStart(string clipname){
		ovenGO.GetComponent<CookOvenController>().startStirFry(clipname);
	}
}
