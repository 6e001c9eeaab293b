/*
 * Controls the customer's animations on track 0. The normal animation loops from start, eatFunc
 * switches to a looping eat animation, and endFunc plays end once before going back to the normal
 * loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class CustomEatController : MonoBehaviour
{
	public SkeletonGraphic skeletonGraphic;
	[Space(18)]
	[SpineAnimation]
	public string normal;
    [SpineAnimation]
	public string eat;
    [SpineAnimation]
	public string end;
	// Start is called before the first frame update
	void Start()
	{
		normalFunc();
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void endFunc(){
		StartCoroutine(animatePlay(end));
	}

	public IEnumerator animatePlay (string aniName) {
		Spine.AnimationState state = skeletonGraphic.AnimationState;
		// Playing the entry without looping lets the completion wait finish, after which normal
		// resumes as a loop.
		TrackEntry firstEntry = state.SetAnimation(0, aniName, false);
		yield return new WaitForSpineAnimationComplete(firstEntry);
		state.SetAnimation(0, normal, true);
	}
	
	public void normalFunc(){
		skeletonGraphic.AnimationState.SetAnimation(0, normal, true);
	}
	
	public void eatFunc(){
		skeletonGraphic.AnimationState.SetAnimation(0, eat, true);
	}
	
	/// <summary>
	/// Sends a BackClick statistic, then opens TownMenu and passes false, false to ShowLRImage in
	/// the OpenScene callback.
	/// </summary>
	public void homeBtn(){
		NativeManager.StatisticFunc("BackClick", "progress3");
		UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () =>
        {
          	UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false,false);
        });
	}
}
