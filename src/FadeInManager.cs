/*
 * Fades a CanvasGroup in or out by 0.04 per frame, about 25 frames for a full fade, and can chain
 * into the opposite fade.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FadeInManager : MonoBehaviour {

	public CanvasGroup canvasGroup;

	private float speed=0.04f;

	public bool fadeOutToFadeIn=false;
	public bool fadeInToFadeOut=false;

	// Use this for initialization
	void Awake () {
		canvasGroup=GetComponent<CanvasGroup>();
	}

	// Use this for initialization
	void Start () {
		
	}

	public void FadeIn() {
		StartCoroutine (fadeIn ());
	}

	public void FadeOut() {
		StartCoroutine (fadeOut ());
	}

	IEnumerator fadeIn() {
		while (canvasGroup.alpha < 1) {
			canvasGroup.alpha=canvasGroup.alpha+speed;
			yield return null;
		}
		// With both flags set, the two fades start each other in turn and the group keeps pulsing.
		if(fadeInToFadeOut){
			StartCoroutine (fadeOut ());
		}
		yield return null;
	}
	IEnumerator fadeOut() {
		while (canvasGroup.alpha > 0) {
			canvasGroup.alpha=canvasGroup.alpha-speed;
			yield return null;
		}
		if(fadeOutToFadeIn){
			StartCoroutine (fadeIn ());
		}
		yield return null;
	}
}
