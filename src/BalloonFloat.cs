/*
 * Makes the object bob by looping a 2-second local path 15 units up and back. Start begins this on
 * its own when isPlay is set, Play begins it after 0.1 s, and Stop kills the loop.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BalloonFloat : MonoBehaviour {

	int value = 10;

	public bool isPlay = true;

	Tweener tw;

	void Start () {
		if (isPlay) {
			float n = Random.Range (0.1f, 0.5f);
			StartCoroutine (BalloonFoat(n));
		}
	}

	void Update () {
	}

	public void Play () {
		float randomTime = Random.Range (0.1f, 0.5f);
		StartCoroutine (BalloonFoat(0.1f));
	}

	public void Stop () {
		if (tw != null) {
			Debug.Log ("kill");
			tw.Kill ();
		}
	}

	IEnumerator BalloonFoat (float time) {
		yield return new WaitForSeconds (time);
		// Read after the delay, so the bob centres on the position at that moment.
		float x = this.gameObject.transform.localPosition.x;
		float y = this.gameObject.transform.localPosition.y;
		Vector3[] rectPath = new Vector3[2];
		rectPath [0] = new Vector3 (x, y + 15, 0);
		rectPath [1] = new Vector3 (x, y, 0);
		tw = this.gameObject.transform.DOLocalPath (rectPath, 2f).SetLoops(-1);
	} 
}
