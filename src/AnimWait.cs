/*
 * Replays one non-looping Spine animation on this object's SkeletonGraphic at random gaps of 0.15
 * to 3 seconds, with no end. It does nothing if the component is absent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimWait : MonoBehaviour {
	Spine.Unity.SkeletonGraphic skeletonAnimation;
	// The name of the animation to play.
	public string animationName;

	IEnumerator Start () {
		skeletonAnimation = this.gameObject.GetComponent<Spine.Unity.SkeletonGraphic>();

		if (skeletonAnimation == null)
			yield break;

		while (true) {
			
			skeletonAnimation.AnimationState.SetAnimation (1, animationName, false);
			yield return new WaitForSeconds (Random.Range(0.15f,3f));
		}
	}

	void Update () {
		
	}
}
