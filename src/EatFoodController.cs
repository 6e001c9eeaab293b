/*
 * Runs the eating step. The plate starts on the first food sprite for ShowDialog.cookIndex, and
 * the circle hint appears once this AudioSource is silent. The first tap starts the customer's eat
 * animation and the eating sound. Update then swaps the plate sprite on a timer until the plate is
 * empty, and then plays the customer's end animation. After that, timer serves as a stage marker
 * (4, 3, 2) that plays the done clips in turn, shows honorGO and caidaiGO, and at the end enables
 * touch on the honor panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EatFoodController : MonoBehaviour, IPointerDownHandler
{
	private bool eatFlag;
	public GameObject bgGO;
	public GameObject tableGO;
	public GameObject customGO;
	public GameObject honorGO;
	public GameObject caidaiGO;
	
	public GameObject circle;
	public GameObject enableTouch;
	
	private float timer;
	
	private int eatCount;
	
	private AudioSource audio;
	
	private bool showCircle;
	// Start is called before the first frame update
	void Start()
	{
		eatFlag = false;
		timer = 1f;
		eatCount = 1;
		showCircle = true;
		audio = GetComponent<AudioSource>();
		InitSprite(TownSceneNameManager.GetBundleName(),"caibianshao"+ShowDialog.cookIndex+"_1", this.gameObject);
	}

	// Update is called once per frame
	void Update()
	{
		if(showCircle && !audio.isPlaying){
			showCircle = false;
			circle.SetActive(true);
			enableTouch.SetActive(false);
		}
		if(eatFlag){
			timer -= Time.deltaTime;
			
			
			// With cookIndex 2, the sprite becomes caibianshao2_2 one second after the tap and
			// caibianshao2_3 two seconds later. Two seconds after that it becomes kongpan with
			// YanGO hidden, and eating ends one second later.
			if(timer < 0){
				eatCount++;
				if(eatCount<4){
					InitSprite(TownSceneNameManager.GetBundleName(),"caibianshao"+ShowDialog.cookIndex+"_"+(eatCount), this.gameObject);
					timer = 2f;
					
				}else if(eatCount == 4){
					this.transform.Find("YanGO").gameObject.SetActive(false);
					InitSprite(TownSceneNameManager.GetBundleName(),"kongpan", this.gameObject);
					timer = 1.0f;
				}else{
					eatFlag = false;
					timer = 4f;
					GameObject.Find("EatGO").GetComponent<AudioSource>().Stop();
					customGO.GetComponent<CustomEatController>().endFunc();
				}
			}
		}else{
			// The exact float compares hold because timer only takes these literal values while
			// eatFlag is off; the starting value of 1 matches no branch, so nothing runs here
			// before the first tap.
			Debug.Log("timer"+timer);
			if(timer == 4f){
				string clipname = "Audio/canting_eat_done";
				AudioPlay(clipname);
				timer = 3f;
			}else if(timer == 3){
				if(!audio.isPlaying){
					timer = 2;
					honorGO.SetActive(true);
					caidaiGO.SetActive(true);
					NativeManager.StatisticFunc("SceneEnd", "CookScene");

					string clipname = "Audio/canting_done";
					AudioPlay(clipname);
				}
			}else if(timer == 2){
				if(!audio.isPlaying){
					honorGO.GetComponent<HonorManager>()._touchFlag = true;
				}
			}
		}
	}
	
	public void OnPointerDown (PointerEventData data)
    {
		Debug.Log("Click");
		// Taps count only while eatCount is still 1, that is, before the first sprite change.
		if(eatCount == 1){
			circle.SetActive(false);
			eatFlag = true;
			customGO.GetComponent<CustomEatController>().eatFunc();
			
			UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), "i_canting_eat", GameObject.Find("EatGO").GetComponent<AudioSource>(), null);
		}
    }
	
	public void changeBGToPad(){
		if(1f * Screen.width / Screen.height < 1.7f){
			tableGO.transform.localPosition = new Vector3(tableGO.transform.localPosition.z, -Screen.height/2-50f, tableGO.transform.localPosition.z);
		}
	}
	
	public void AudioPlay(string clipname){
		string subClipName = clipname.Substring(clipname.LastIndexOf ("/") + 1);
		UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), subClipName, audio, null);
	}
	
	void InitSprite(string abName, string assetName, GameObject go)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName,
            new string[] { assetName }, (objs) =>
        {
            // The callback stops on an empty result, a non-sprite asset or a destroyed controller,
            // and the current sprite stays in place.
            if (objs.Length == 0) return;
            Sprite sprite = objs[0] as Sprite;

            if (sprite == null) return;
            if (this == null) return;

            go.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
            go.GetComponent<UnityEngine.UI.Image>().SetNativeSize();
        });
    }
}
