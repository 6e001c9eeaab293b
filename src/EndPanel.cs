/*
 * Shows the level-end screen. On Start it wires the two buttons, plays the end music and spawns
 * tappable bubbles in batches of five until 30 exist, then reveals and punches the buttons.
 * SetInfo records which panel to close and hides the buttons until then. Return closes only this
 * panel and invokes OnRestart. Next level opens SmallList and, once it is ready, closes the level
 * panel and this one; isClick lets either button act once.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EndPanel : MonoBehaviour {

	public delegate void Restart();

	public Restart OnRestart;

	public Button returnMain;

	public Button enterNextLevel;

	public List<Vector3> beginPos;

	public List<Vector3> endPos;

	/// <summary>
	/// Total bubbles created so far, raised five at a time.
	/// </summary>
	int num;

	public DOTweenAnimation tweenAnimation;

	public GameObject bubbleObj;

	bool isClick;

	string curPanelType;

	int curPanelNum;

	string returnPanelName;

	void Start () {
		returnMain.onClick.AddListener (ReturnMainLevel);
		enterNextLevel.onClick.AddListener (EnterNextLevel);
		CreateBubble ();
		UnitySingleton<SoundManager>.Instance.PlayBackSound ("SXSounds", "levelEnd");
		UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "blow" }, SoundType.Operate);
	}

	void Update () {
		
	}

	public void SetInfo (string panelType, int panelNum, string returnName) {
		curPanelType = panelType; 
		curPanelNum = panelNum;
		returnPanelName = returnName;
		returnMain.gameObject.SetActive (false);
		enterNextLevel.gameObject.SetActive (false);
	}

	void ReturnMainLevel () {
		if (isClick) {
			return;
		}
		isClick = true;
		UnitySingleton<SoundManager>.Instance.StopAllSound ();
		UnitySingleton<SoundManager>.Instance.StopBackSound ();
		UnitySingleton<PanelManager>.Instance.ClosePanel ("EndPanel");
		if (OnRestart != null) {
			OnRestart ();
		}
	}

	void EnterNextLevel () {
		if (isClick) {
			return;
		}
		isClick = true;
		UnitySingleton<SoundManager>.Instance.StopAllSound ();
		UnitySingleton<PanelManager>.Instance.OpenPanel ("SmallList", delegate (GameObject go) {
			UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
			UnitySingleton<SoundManager>.Instance.PlayBackSound ("SXSounds", "BGM");
			UnitySingleton<PanelManager>.Instance.ClosePanel (curPanelType);
			UnitySingleton<PanelManager>.Instance.ClosePanel ("EndPanel");
			});
	}

	void CreateBubble () {
		// Each bubble starts at a random begin point and drifts to a random end point over 8
		// seconds; tapping it plays a sound and its bomb animation.
		for (int i = 0; i < 5; i++) {
			GameObject go = GameObject.Instantiate (bubbleObj) as GameObject;
			go.transform.SetParent (transform);
			go.transform.localPosition = beginPos [Random.Range (0, beginPos.Count)];
			go.transform.localScale = new Vector3 (1, 1, 1);
			var pos = endPos [Random.Range (0, endPos.Count)];
			go.transform.DOLocalMove (pos, 8f).OnComplete (delegate {
				
			});

			Spine.Unity.SkeletonGraphic skeAni = go.transform.Find ("SkeletonGraphic").GetComponent<Spine.Unity.SkeletonGraphic> ();
			go.GetComponent<Button> ().onClick.AddListener (delegate {
				UnitySingleton<SoundManager>.Instance.PlaySound ("SXSounds", new string[] { "Broken" }, SoundType.Effect);
				skeAni.AnimationState.SetAnimation (1, "bomb", false);
			});

		}
		num += 5;
		StartCoroutine (Wait ());
	}

	IEnumerator Wait () {
		yield return new WaitForSeconds (1f);
		// CreateBubble and Wait call each other a second apart, so six batches reach 30 after
		// about 5 seconds, and the buttons appear 3 seconds after the last batch.
		if (num == 30) {
			yield return new WaitForSeconds (2f);
			returnMain.gameObject.SetActive (true);
			enterNextLevel.gameObject.SetActive (true);
			returnMain.transform.DOPunchScale (new Vector3 (0.2f, 0.2f, 0.2f), 0.5f, 10, 1);
			enterNextLevel.transform.DOPunchScale (new Vector3 (0.2f, 0.2f, 0.2f), 0.5f, 10, 1);
		} else {
			CreateBubble ();
		}
	}
}
