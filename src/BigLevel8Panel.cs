/*
 * Runs a five-step sum game. Init makes a random addition or subtraction, shows it through
 * Operation, and puts the result on one of the first three buttons and other numbers on the rest,
 * each with a random colour sprite. A right tap flies the button to the next slot in numImgList
 * and copies its look there. Once the frame slides out, it starts the next problem, or on the
 * fifth step walks the character across and shows the end panel. A wrong tap just hides its
 * button.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine;

public class BigLevel8Panel : SXBasePanel {

	public List<Sprite> numSpriteList;

	public List<Sprite> colorSpriteList;

	public List<Image> numImgList;

	public List<Button> numBtnList;

	public Operation operation;

	public Spine.Unity.SkeletonGraphic skeletonGraphic;

	public GameObject frame;

	int resultIndex;

	int levelNum;

	int result;

	bool isClick;

	public override void Start () {
		base.Start ();
		for (int i = 0; i < numBtnList.Count; i++) {
			int index = i;
			numBtnList [i].onClick.AddListener (delegate {
				OnClickNum (index, numBtnList [index].gameObject);
			});
		}
		Init ();
	}

	public override void OnRestart () {
		base.OnRestart ();
		// Back to the start x of -800, since the fifth step walks the character to 820.
		skeletonGraphic.transform.localPosition = new Vector3 (-800f, -21.77f, 0f);
		for (int i = 0; i < numImgList.Count; i++) {
			numImgList [i].gameObject.SetActive (false);
		}
		operation.gameObject.SetActive (true);
		levelNum = 0;
		Init ();
	}

	void Update () {
		
	}

	void Init () {
		UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "b08_begin" }, SoundType.Scene, true);
		// Cleared here and not in the right-tap path, so taps stay blocked until the next problem
		// is set.
		isClick = false;
		int num1;
		int num2;
		string sysbol;
		// Addition yields 25 to 50 with both operands at least 1, e.g. 12 + 25 = 37; subtraction
		// yields 1 to 49, e.g. 40 - 13 = 27.
		if (Random.Range (0, 2) == 0) {
			sysbol = "+";
			result = Random.Range (25, 51);
			num1 = Random.Range (1, result);
			num2 = result - num1;
		} else {
			sysbol = "-";
			num1 = Random.Range (25, 51);
			num2 = Random.Range (1, num1);
			result = num1 - num2;
		}
		operation.SetOperationInfo (num1, sysbol, num2, numSpriteList);

		frame.transform.DOLocalMoveX (0f, 1f);

		resultIndex = Random.Range (0, 3);
		numBtnList [resultIndex].GetComponent<Image> ().sprite = colorSpriteList [Random.Range (0, colorSpriteList.Count)];
		numBtnList [resultIndex].transform.GetChild (0).GetComponent<Number> ().SetNumInfo (numSpriteList, result);

		List<int> removeNums = new List<int> ();
		removeNums.Add (result);
		for (int i = 0; i < numBtnList.Count; i++) {
			if (i != resultIndex) {				
				int n = Util.Random (1, 51, removeNums);
				removeNums.Add (n);
				numBtnList [i].GetComponent<Image> ().sprite = colorSpriteList [Random.Range (0, colorSpriteList.Count)];
				numBtnList [i].transform.GetChild (0).GetComponent<Number> ().SetNumInfo (numSpriteList, n);
			}
		}
	}

	void OnClickNum (int index, GameObject go) {	
		if (isClick) {
			return;
		}
		isClick = true;
		if (resultIndex == index) {
			UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "se_right" });
			numImgList [levelNum].GetComponent<Image> ().sprite = numBtnList [index].GetComponent<Image> ().sprite;
			numImgList [levelNum].transform.GetChild (0).GetComponent<Number> ().SetNumInfo (numSpriteList, result);
			// Saved so the button can be put back in its place after flying to the slot.
			var pos = go.transform.localPosition;
			go.transform.DOMove (numImgList [levelNum].transform.position, 1f).OnComplete (delegate {
				go.SetActive (false);
				go.transform.localPosition = pos;
				numImgList [levelNum].gameObject.SetActive (true);
				// levelNum, the next free slot, grows only after the slot at its old value is
				// shown.
				levelNum ++;
				SetProgress (levelNum / 5f);
				frame.transform.DOLocalMoveX (-1750, 0.5f).OnComplete (delegate {

					frame.transform.localPosition = new Vector3(1750,-475,0);
					// Re-activates every child of the frame, including any hidden during the
					// round.
					for (int i = 0; i < frame.transform.childCount; i++) {
						frame.transform.GetChild (i).gameObject.SetActive (true);
					}

					if (levelNum == 5) {
						operation.gameObject.SetActive (false);
						skeletonGraphic.AnimationState.SetAnimation (1, "act_role_go", true);
						skeletonGraphic.transform.DOLocalMoveX (820f, 6f).OnComplete (delegate {				
							UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "sem02_cheer" }, SoundType.Effect);
							skeletonGraphic.AnimationState.SetAnimation (1, "act_success", false).Complete += delegate(Spine.TrackEntry tEntry) {
								ShowEndPanel (gameObject.name , 8, "SmallList");
							};
						}).SetEase(Ease.Linear);					
					} else {
						Init ();
					}

				});
				
			});
			
		} else {
			UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "se_wrong" });
			go.SetActive (false);
			isClick = false;
		}
	}
}
