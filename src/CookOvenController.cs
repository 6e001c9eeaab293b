/*
 * Drives the oven scene. On start it sends the step statistics, puts a skin chosen by
 * ShowDialog.cookIndex on the skeleton and plays act1. The first oven-button press starts act2 and
 * then act3 on track 0, and plays the button sound. The fire sound follows half a second later,
 * and the press also arms a one-second countdown in Update. Update works on its flags in turn:
 * when the countdown expires it plays a tip clip and sets showFinger. showFinger and showCircle
 * each wait for this AudioSource to go silent before showing the finger hint or placing the circle
 * at pos. Other scripts set showCircle and call startStirFry.
 */
using System;
using UnityEngine;
using Spine.Unity;
using LitJson;


public class CookOvenController : MonoBehaviour
{
	public SkeletonGraphic skeletonGraphic;
	public GameObject tiaoliaoGO;
	public GameObject circle;
	public GameObject finger;
	public GameObject enableTouch;
	public GameObject pos;
	public GameObject bgGO;
	public GameObject ovenBtnGO;
	public GameObject fireAudioGO;
	
	private AudioSource audio;
	public bool btnFlag;
	
	public bool showFinger;
	public bool showCircle;
	
	[Space(18)]
	[SpineAnimation]
	public string act1;
	[SpineAnimation]
	public string act2;
	[SpineAnimation]
	public string act3;
	[SpineAnimation]
	public string act4;
	
	private bool moveFlag;
	// Start is called before the first frame update
	void Start()
	{
		NativeManager.StatisticFunc("SceneStep3", "CookScene");

		JsonData je = new JsonData();
		je["sec_id"] = AppConst.sec_id.ToString();
		je["item_id"] = AppConst.item_id.ToString();
		je["trial"] = AppConst.trial;
		NativeManager.TAStatisticFunc("bplay_item_s4", je);

		moveFlag = false;
		btnFlag = true;
		showFinger = false;
		showCircle = false;
		audio = GetComponent<AudioSource>();
		setSkinFunc();
		act1Func();
	}
	/// <summary>
	/// Counts down once the oven button has been pressed, and is reset to 1 when it expires.
	/// </summary>
	private float timer = 1.0f;

	// Update is called once per frame
	void Update()
	{
		if(moveFlag){
			timer -= Time.deltaTime;
			if(timer < 0)
			{
				timer = 1f;
				moveFlag = false;
				enableTouch.SetActive(true);
				string clipname = "Audio/canting_tiaoliao_tip";
				audioPlay(clipname);
				showFinger = true;
				tiaoliaoGO.GetComponent<SVMoveController>().leftOrright = true;
			}
		}
		if(showFinger && !audio.isPlaying){
			showFinger = false;
			enableTouch.SetActive(false);
			finger.SetActive(true);
			finger.GetComponent<FingerMoveController>().moveReset();
			finger.GetComponent<FingerMoveController>()._moveFlag = true;
		}
		if(showCircle && !audio.isPlaying){
			enableTouch.SetActive(false);
			showCircle = false;
			circle.transform.position = pos.transform.position;
            circle.SetActive(true);
		}
	}
	
	public void act1Func(){
		skeletonGraphic.AnimationState.SetAnimation(0, act1, false);
	}
	
	public void act2Func(){
		// Nothing in this class sets btnFlag back to true, so only the first press takes effect.
		if(btnFlag){
			btnFlag = false;
			ovenBtnGO.GetComponent<AudioSource>().Play();
			skeletonGraphic.AnimationState.SetAnimation(0, act2, false);
			moveFlag = true;
			circle.SetActive(false);
			act3Func();
			Invoke ("fireOpen",0.5f);
		}
	}
	
	
	public void act3Func(){
		skeletonGraphic.AnimationState.SetAnimation(0, act3, true);
	}
	
	public void act4Func(){
		skeletonGraphic.AnimationState.SetAnimation(0, act4, true);
	}
	
	public void fireOpen(){
		fireAudioGO.GetComponent<AudioSource>().Play();
	}
	
	public void homeBtn(){
		NativeManager.StatisticFunc("BackClick", "progress3");
		UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () =>
        {
          	UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false,false);
        });
	}
	
	public void startStirFry(string clipname){
		audioPlay(clipname);
	}
	
	/// <summary>
	/// An index outside 1 to 6 leaves the skeleton's current skin in place.
	/// </summary>
	public void setSkinFunc(){
		if(ShowDialog.cookIndex == 1){
			skeletonGraphic.Skeleton.SetSkin("rou");
		}else if(ShowDialog.cookIndex == 2){
			skeletonGraphic.Skeleton.SetSkin("xilanhua");
		}else if(ShowDialog.cookIndex == 3){
			skeletonGraphic.Skeleton.SetSkin("youyu");
		}else if(ShowDialog.cookIndex == 4){
			skeletonGraphic.Skeleton.SetSkin("tudou");
		}else if(ShowDialog.cookIndex == 5){
			skeletonGraphic.Skeleton.SetSkin("huluobo");
		}else if(ShowDialog.cookIndex == 6){
			skeletonGraphic.Skeleton.SetSkin("yu");
		}
	}
	
	public void audioPlay(string clipname){
		// Only the part after the last slash is passed on, so "Audio/canting_tiaoliao_tip" becomes
		// "canting_tiaoliao_tip"; with no slash, LastIndexOf gives -1 and the whole name is kept.
		string subClipName = clipname.Substring(clipname.LastIndexOf ("/") + 1);
		UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), subClipName, audio, null);
	}
}
