/*
 * Guards an action with a multiplication question. Two random factors from 4 to 9 are shown, and
 * the answer is typed as two digits. A correct product opens the user center through PinyinMenu
 * and removes this object, while a wrong one draws a new question. Start grows the BG child toward
 * full scale, and hideFunc shrinks it and then destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Pinyin_LockManager : MonoBehaviour
{
	public Text text1;

	public Text text2;

	public Text answerText;

	Transform lockBG;

	List<int> numList = new List<int> ();
	int trueAnswer;
	void Awake ()
	{
		lockBG = transform.Find ("BG");
	}

	void Start ()
	{
		StartCoroutine (openAnimation ());
		questionFunc ();
	}

	public void questionFunc ()
	{
		// Range(4,10) on ints gives 4–9, so products run from 16 to 81 and always have two digits.
		int num1 = UnityEngine.Random.Range (4, 10);
		text1.text = num1.ToString ();
		int num2 = UnityEngine.Random.Range (4, 10);
		text2.text = num2.ToString ();
		trueAnswer = num1 * num2;
	}

	public void setAnswer (int ans)
	{
		
		// Input past two digits is ignored, which covers the 0.1 s before UserCenterFunc destroys
		// the lock.
		if (numList.Count < 2) {
			numList.Add (ans);
			if (numList.Count == 1) {
				answerText.text = numList [0].ToString ();
			} else {
				// Digits combine as tens then units: pressing 5 then 6 gives 56, which matches 7
				// times 8.
				int userAnswer = numList [0] * 10 + numList [1];
				answerText.text = userAnswer.ToString ();
				if (userAnswer != trueAnswer) {
					questionFunc ();
					numList.Clear ();
					answerText.text = "?";
				} else {
					Debug.Log ("-----------调用用户中心");
					Invoke ("UserCenterFunc", 0.1f);
				}
				
			}
		}
	}

	public void UserCenterFunc ()
	{
		GameObject.Find ("PinyinMenu").GetComponent<PinyinMenu> ().OpenUserCenterFunc ();
		
		Destroy (this.gameObject);
	}

	public void hideFunc ()
	{
		StartCoroutine (closeAnimation ());

	}

	IEnumerator openAnimation ()
	{
		while (Vector3.Distance (lockBG.localScale, Vector3.one) > 0.01f) {
			// Changes the scale at 8 units per second of vector distance and snaps to the end once
			// within 0.01.
			lockBG.localScale = Vector3.MoveTowards (lockBG.localScale, Vector3.one, 8 * Time.deltaTime);
			yield return null;
		}
		lockBG.localScale = Vector3.one;
		yield return null;
		StopCoroutine ("openAnimation");
	}

	IEnumerator closeAnimation ()
	{
		while (Vector3.Distance (lockBG.localScale, Vector3.zero) > 0.01f) {
			lockBG.localScale = Vector3.MoveTowards (lockBG.localScale, Vector3.zero, 8 * Time.deltaTime);
			yield return null;
		}
		lockBG.localScale = Vector3.zero;
		yield return null;
		Destroy (gameObject);
		StopCoroutine ("closeAnimation");
	}
}
