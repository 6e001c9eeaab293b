/*
 * Runs a counting game: a random number of beads from 10 to 100 is shown, and the player taps the
 * button with that number. Init lays out the beads, puts the count on one of the first three
 * buttons and other numbers on the rest, then slides the frame in. A right tap adds a fifth to
 * progress and ends the level after five. A wrong tap hides that button, and isClick blocks taps
 * until the tiger's reaction finishes.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BigLevel1Panel : SXBasePanel {

	public List<Sprite> numSprList;
	public List<Sprite> beadSprList;
	public List<GameObject> numObjList;
	public GameObject frame;

	public Image bead;
	public Spine.Unity.SkeletonGraphic tigerSG;
	public Spine.Unity.SkeletonGraphic passSG;

	int completeNum = 0;

	int selectIndex = 0;

	bool isClick = false;
	public override void Start () {
		base.Start ();
		for (int i = 0; i < numObjList.Count; i++) {
			// Copied so each listener keeps its own index instead of the loop variable.
			int index = i;
			numObjList [i].GetComponent<Button> ().onClick.AddListener (delegate {
				OnClickNum (index);
			});
		}
		Init ();
	}

	public override void OnRestart () {
		base.OnRestart ();

		completeNum = 0;
		Init ();
	}

	void Update () {
		
	}

	void Init () {
		UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "b01_begin" }, SoundType.Scene, true);

		Transform con = bead.transform.parent;
		// All beads are hidden first and only the first num are shown again, so leftovers from a
		// bigger earlier count stay hidden.
		for (int i = 0; i < con.childCount; i++) {
			con.GetChild (i).gameObject.SetActive (false);
		}

		int num = Random.Range (10, 101); 
		int type = 0;
		for (int i = 0; i < num; i++) {
			// The sprite is rerolled every ten beads, so num 34 gives random sprites for beads
			// 0-9, 10-19, 20-29 and 30-33; neighbouring groups may match.
			if (i % 10 == 0) {
				type = Random.Range (0, 10);
			}
			if (con.childCount > i) {
				con.GetChild (i).gameObject.SetActive (true);
				con.GetChild(i).GetComponent<Image>().sprite = beadSprList[type];
			} else {
				GameObject beadGo = Instantiate (bead.gameObject) as GameObject;
				beadGo.transform.SetParent (con);
				beadGo.transform.localScale = new Vector3 (1, 1, 1);
				beadGo.GetComponent<Image> ().sprite = beadSprList [type];
			}			
        }

		selectIndex = Random.Range (0, 3);
		numObjList [selectIndex].GetComponent<Number> ().SetNumInfo (numSprList, num);

		List<int> removeNums = new List<int> ();
		removeNums.Add (num);
		for (int i = 0; i < numObjList.Count; i++) {
			numObjList [i].SetActive (true);
			if (i != selectIndex) {
				int n = Util.Random (10, 101, removeNums);
				removeNums.Add (n);
				numObjList [i].GetComponent<Number> ().SetNumInfo (numSprList, n);
			}
		}


		frame.transform.DOLocalMoveX (-15, 0.5f);
	}

	void OnClickNum (int index) {	
		if (isClick) {
			return;
		}
		isClick = true;
		if (selectIndex == index) {
			UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "se_right" });
			completeNum ++;
			SetProgress (completeNum / 5f);
			frame.transform.DOLocalMoveX (-1800, 0.5f).OnComplete (delegate {
				frame.transform.localPosition = new Vector3(1800,-441,0);

			});

			tigerSG.AnimationState.SetAnimation (1, "success", false).Complete += delegate (Spine.TrackEntry trackEntry) {
				isClick = false;
				tigerSG.AnimationState.SetAnimation (1, "stand", true);
				// After the fifth right answer the end panel is shown; otherwise a new round
				// starts under the pass animation.
				if (completeNum == 5) {
					ShowEndPanel (gameObject.name , 1, "SmallList");
				} else {
					Init ();
					passSG.gameObject.SetActive (true);
					passSG.Initialize (true);
					passSG.AnimationState.SetAnimation (1, "stand", false).Complete += delegate (Spine.TrackEntry track) {
						passSG.gameObject.SetActive (false);
					};
				}

			};

		} else {
			UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "se_wrong" });
			numObjList [index].SetActive (false);

			tigerSG.AnimationState.SetAnimation  (1, "wrong", false).Complete += delegate (Spine.TrackEntry trackEntry) {
				tigerSG.AnimationState.SetAnimation(1, "stand", true);	
				isClick = false;
			};
		}
	}

}
