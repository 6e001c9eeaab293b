/*
 * Plays the welcome animation once on track 0, then loops the normal one; Start and actFunc each
 * launch this sequence as a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class CookController : MonoBehaviour
{
	public SkeletonGraphic skeletonGraphic;
	[Space(18)]
	[SpineAnimation]
	public string welcome;
	[SpineAnimation]
	public string normal;
	// Start is called before the first frame update
	void Start()
	{
		StartCoroutine(animatePlay());
	}

	// Update is called once per frame
	void Update()
	{
		
	}

	public void actFunc(){
		StartCoroutine(animatePlay());
	}

	public IEnumerator animatePlay () {
		Spine.AnimationState state = skeletonGraphic.AnimationState;
		TrackEntry firstEntry = state.SetAnimation(0, welcome, false);
		// Waiting on the entry keeps the loop from cutting the welcome animation short.
		yield return new WaitForSpineAnimationComplete(firstEntry);
		state.SetAnimation(0, normal, true);
	}
			
}
