/*
 * Runs a number-sequence game: three terms with a common step are laid out with one replaced by a
 * symbol, and the player taps the button showing the hidden term. Init builds the terms and puts
 * the answer on one of the first three buttons, with other numbers from Util.Random on the rest.
 * It brings the submarine in before the frame. Each right tap reveals the term and adds a fifth to
 * progress. The fifth shows the end panel; earlier ones play the pass animation and then call
 * Init.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BL2Num {
	public GameObject symbol;
	public Number number;
}

public class BigLevel2Panel : SXBasePanel {

	public List<Sprite> sprList;

	public List<BL2Num> bl2NumList;

	public List<GameObject> numList;
	public GameObject frame;

	public Spine.Unity.SkeletonGraphic submarineSG;
	public Spine.Unity.SkeletonGraphic passSG;

	int selectIndex;

	int symbolIndex;
	int completeNum = 0;

	public override void Start () {
		base.Start ();
		for (int i = 0; i < numList.Count; i++) {
			int index = i;
			numList [i].GetComponent<Button> ().onClick.AddListener (delegate {
				OnClickNum(index);
			});
		}

		Init ();
	}

	public override void OnRestart () {
		base.OnRestart ();

		completeNum = 0;
		Init ();
	}
		
	void Init () {
		UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "b02_q01" }, SoundType.Scene, true);

		List<int> numsIF = new List<int> ();
		int increase = Random.Range (1, 6);
		// Step is 1 to 5 and the start stays below 100 - 4*step, e.g. step 5 gives starts 21 to
		// 79, so the third term is at most 89.
		int increaseBegin = Random.Range (21, (100 - (increase * 5)) + increase);
		for (int i = 0; i < 3; i++) {
			numsIF.Add (increaseBegin + i * increase);
		}

		symbolIndex = Random.Range (0, 3);
		bl2NumList [symbolIndex].symbol.SetActive (true);
		bl2NumList [symbolIndex].number.gameObject.SetActive (false);

		for (int i = 0; i < bl2NumList.Count; i++) {
			bl2NumList [i].symbol.SetActive (i == symbolIndex);
			bl2NumList [i].number.gameObject.SetActive (i != symbolIndex);
			bl2NumList [i].number.SetNumInfo (sprList, numsIF [i]);
		}

		selectIndex = Random.Range (0, 3);
		numList [selectIndex].GetComponent<Number> ().SetNumInfo (sprList, numsIF[symbolIndex]);

		List<int> removeNums = new List<int> ();
		removeNums.Add(numsIF[symbolIndex]);
		for (int i = 0; i < numList.Count; i++) {
			numList [i].SetActive (true);
			// Restores the button that a right tap disabled in the previous round.
			numList [i].GetComponent<Button> ().interactable = true;
			if (i != selectIndex) {
				int n = Util.Random (21, 100, removeNums);
				removeNums.Add (n);
				numList [i].GetComponent<Number> ().SetNumInfo (sprList, n);
			}
		}

		UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "seb02_water" }, SoundType.Effect);
		submarineSG.gameObject.SetActive (true);
		// The frame slides in only after the submarine's came animation ends.
		submarineSG.AnimationState.SetAnimation (1, "came", false).Complete += delegate (Spine.TrackEntry trackEntry) {
			submarineSG.AnimationState.SetAnimation (1, "stand", true);
			frame.transform.DOLocalMoveX (-15, 0.5f);
		};
	}

	void Update () {
		
	}

	/// <summary>
	/// The right button turns non-interactable until Init, so a second tap during the "go"
	/// animation cannot count twice; wrong buttons still reach this handler.
	/// </summary>
	void OnClickNum (int index) {	
		if (selectIndex == index) {
			UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "se_right" });
			numList [index].GetComponent<Button> ().interactable = false;
			completeNum ++;
			SetProgress (completeNum / 5f);
			bl2NumList[symbolIndex].symbol.SetActive(false);
			bl2NumList [symbolIndex].number.gameObject.SetActive (true);
			frame.transform.DOLocalMoveX (-1800, 0.5f).OnComplete (delegate {
				frame.transform.localPosition = new Vector3(1800,-441,0);
			});
			submarineSG.AnimationState.SetAnimation (1, "go", false).Complete += delegate (Spine.TrackEntry trackEntry) {
				// On the fifth right tap the submarine stays, and the end panel takes the place of
				// the next round.
				if (completeNum == 5) {
					ShowEndPanel (gameObject.name , 2, "SmallList");
					return;
				}
				submarineSG.gameObject.SetActive (false);
				passSG.gameObject.SetActive (true);
				passSG.Initialize (true);
				passSG.AnimationState.SetAnimation (1, "stand", false).Complete += delegate (Spine.TrackEntry track) {
					passSG.gameObject.SetActive (false);
					Init ();
				};
			};

		} else {
			UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "se_wrong" });
			// A hidden wrong button stays off until the next Init re-activates it.
			numList [index].SetActive (false);
		}
	}
}
