/*
 * Runs one found-letter reveal. addLetter picks the letter and grows its prefab in, then loads the
 * click layer and then the object layer; each load starts in the previous one's callback. Each
 * removeGO call counts down the clickable children. The last call destroys the click layer and
 * spins the letter's two parts, whose callbacks feed showLetterGO. When their total reaches 2, it
 * plays the object audio and, three seconds later, showCard hides this object and opens the letter
 * card panel.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Object = UnityEngine.Object;

public class FindLetterGOManager : MonoBehaviour {

	private string sourcePath = "";

	public static int eggCount=0;
	public bool startClick = false;

	/// <summary>
	/// Children of LetterGOClick still to be cleared; getGOCount sets it once all three loads
	/// finish.
	/// </summary>
	private int goCount = 0;
	/// <summary>
	/// Sum of the values passed back by the two letter rotations; getGOCount resets it along with
	/// goCount.
	/// </summary>
	private int letterCount = 0;

	// Use this for initialization
	void Awake () {
		
	}

	private void getGOCount() {
		goCount = 0;
		letterCount = 0;

		foreach (Transform child in transform.Find("LetterGOClick")) {
			goCount++;
		}
	}

	public void addLetter() {

		startClick = true;

		// Default index is eggCount plus four per earlier scene, so eggCount 3 with sceneCount 2
		// gives 7. Scenes above 5 add one more, and YY2 uses AppConst.sec_id instead.
		string currentLetterName = LetterType.getLetter (LittleEnglishFindLetterManager.eggCount + (GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ().sceneCount-1) * 4);
		if (Util.CurSelectType == "YY2") {
			if (GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ().sceneCount > 5) {
				currentLetterName = LetterType.getLetter (AppConst.sec_id);
			} else {
				currentLetterName = LetterType.getLetter (AppConst.sec_id);
			}
		} else {
			if (GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ().sceneCount > 5) {
				currentLetterName = LetterType.getLetter (LittleEnglishFindLetterManager.eggCount + (GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ().sceneCount-1) * 4 + 1);
			}
		}

		UnitySingleton<ResourceManager>.Instance.LoadPrefab (currentLetterName, "Letter" + currentLetterName, (Object[] objs) => {
			if (objs.Length == 0)
			{
				return;
			}

			GameObject letterPrefab = objs[0] as GameObject;

			if (letterPrefab == null)
			{
				return;
			}

			// Unity's null check: it stops if this object was destroyed while the prefab was
			// loading.
			if(this == null)
			{
				return;
			}


			GameObject  letter=GameObject.Instantiate(letterPrefab);
			// Renamed because the other methods find the children by these exact names.
			letter.name = "Letter";
			letter.transform.parent = transform;
			letter.transform.localPosition=Vector3.zero;
			letter.transform.localScale=Vector3.zero;

			letter.transform.DOScale (Vector3.one, 0.8f).OnComplete (delegate () {
				UnitySingleton<ResourceManager>.Instance.LoadPrefab (currentLetterName, "LetterGOClick" + currentLetterName+"_" + LittleEnglishFindLetterManager.goType, (Object[] objs1) => {
					if (objs1.Length == 0)
					{
						return;
					}

					GameObject letterGOClickPrefab = objs1[0] as GameObject;

					if (letterGOClickPrefab == null)
					{
						return;
					}

					if(this == null)
					{
						return;
					}


					GameObject letterGOClick=GameObject.Instantiate(letterGOClickPrefab);
					letterGOClick.name="LetterGOClick";
					letterGOClick.transform.parent = transform;
					letterGOClick.transform.localPosition=Vector3.zero;
					letterGOClick.transform.localScale=Vector3.one;

					UnitySingleton<ResourceManager>.Instance.LoadPrefab (currentLetterName, "LetterGO" + currentLetterName+"_" + LittleEnglishFindLetterManager.goType, (Object[] objs2) => {
						if (objs2.Length == 0)
						{
							return;
						}

						GameObject letterGOPrefab = objs2[0] as GameObject;

						if (letterGOPrefab == null)
						{
							return;
						}

						if(this == null)
						{
							return;
						}

						GameObject letterGO=GameObject.Instantiate(letterGOPrefab);
						letterGO.name="LetterGO";
						letterGO.transform.parent = transform;
						letterGO.transform.localPosition=Vector3.zero;
						letterGO.transform.localScale=Vector3.one;

						getGOCount();

					});

				});

			});
		});

	}

	public void removeGO() {

		// Each call removes one item from the count. At the last one, the click layer is destroyed
		// and the reveal begins.
		if (goCount > 1) {
			goCount--;
		} else {
			goCount = 0;
			Destroy (transform.Find ("LetterGOClick").gameObject);
			GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ().PlayAudio("YY"+ Yingyu_Const.abSound,"SoundEffect/sound_shaking");
			transform.Find("Letter").Find("LetterBig").GetComponent<LetterRotateByPointManager> ().initRotate (2, showLetterGO);
			transform.Find ("Letter").Find ("LetterSmall").GetComponent<LetterRotateByPointManager> ().initRotate (2, showLetterGO);
		}
	}

	private void showLetterGO(int index) {

		letterCount += index;

		// Acts only when the running total equals exactly 2.
		if (letterCount == 2) {
			Destroy (transform.Find("Letter").gameObject);
			transform.Find ("LetterGO").gameObject.SetActive (true);
			LittleEnglishFindLetterManager letterManager=GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager>();

			letterManager.PlayAudio(letterManager.theLetter,"audio_"+letterManager.theGo);
			Invoke ("showCard", 3);
		}
	}

	private void showCard() {
		// Frees assets left by the destroyed letter objects before the card panel opens.
		Resources.UnloadUnusedAssets ();
		System.GC.Collect ();

		Destroy (transform.Find("LetterGO").gameObject);
		GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ().LetterCardPannel.SetActive (true);
		GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ().LetterCardPannel.GetComponent<LetterCardManager> ().addCard ();
		GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ().ShuShuFunc ("bplay_item_s" + 3);
		gameObject.SetActive (false);
	}
}
