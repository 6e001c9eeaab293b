/*
 * Animates a tap hint: a finger slides up-left to a target, stars grow around it, and the finger
 * slides back, twice in a row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ClickGuideManager : MonoBehaviour {

	/// <summary>
	/// Starts at 1, so the hint plays twice and then resets for the next startAction call.
	/// </summary>
	private int fingerCount=1;

	// Use this for initialization
	void Start () {
		startAction ();
	}
	
	public void startAction(){
		StartCoroutine (MoveFunc ());
	}

	IEnumerator MoveFunc(){
		for (int i = 0; i < 4; i++) {
			transform.Find ("Star" + (i + 1)).localScale = Vector3.zero;
		}
		// Moves 2.5 units per frame until x reaches 125, then snaps to (125, -110) so per-frame
		// overshoot can't shift the end point.
		while (transform.Find ("FingerPoint").localPosition.x > 125) {
			transform.Find ("FingerPoint").localPosition += new Vector3 (-2.5f, 2.5f, 0);
			yield return null;
		}
		transform.Find ("FingerPoint").localPosition = new Vector3 (125, -110, 0);
		StartCoroutine (ScaleFunc ());
		while (transform.Find ("FingerPoint").localPosition.x < 145) {
			transform.Find ("FingerPoint").localPosition += new Vector3 (2.5f, -2.5f, 0);
			yield return null;
		}
		transform.Find ("FingerPoint").localPosition =new Vector3 (145, -130, 0);
		fingerCount++;
		if (fingerCount < 3) {
			Invoke ("startAction", 0.5f);
		} else {
			fingerCount = 1;
		}
		yield return null;
	}

	IEnumerator ScaleFunc(){
		// Grows all four stars by 0.1 per frame, about ten frames judged by Star1 alone, then
		// hides them.
		while (transform.Find ("Star1").localScale.x < 1.0f) {
			for (int i = 0; i < 4; i++) {
				transform.Find ("Star" + (i + 1)).localScale += new Vector3 (0.1f, 0.1f, 0.1f);
			}
			yield return null;
		}
		for (int i = 0; i < 4; i++) {
			transform.Find ("Star" + (i + 1)).localScale = Vector3.zero;
		}
	}

}
