/*
 * Runs the writing phase of a level. It picks a background by which colour list holds the level
 * name, shows the grid guide image with its audio, and then loads the "Word_" prefab. Each direct
 * child of that prefab is a letter, and the children of a letter's "Write" node are its strokes.
 * Every stroke's "Objects" sprites are swapped for one object sprite chosen at random. Strokes are
 * shown one at a time: WriteGuide.OnFillEnd calls NextStep, wordCount indexes the letter and
 * writeCount the stroke, and after the last stroke RSXLManager.Init runs.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using FluffyUnderware.Curvy;

public class WriteManager : MonoBehaviour {
	public static int writeBG = 0;
	public GameObject bgGO;
	public Sprite[] bgSprites;
	public Image writeGuide;

	/// <summary>
	/// Letters of the current word, filled by GetWordStep.
	/// </summary>
	private List<GameObject> wordStepList = new List<GameObject> ();
	/// <summary>
	/// Strokes of the letter at wordCount, filled by GetWriteStep.
	/// </summary>
	private List<GameObject> writeStepList = new List<GameObject> ();
	public List<Transform> goChildList = new List<Transform> ();

	private int wordCount = 0;
	private int writeCount = 0;

	private string resPath = "Sprites/Level1/Write/";
	private string levelName = "a";
	private int level = 1;

	private GameObject writeWord;
	private int objRan = 1;

	private List<string> blues = new List<string> ();
	private List<string> yellows= new List<string>();
	private List<string> green =new List<string>();

	// Use this for initialization
	void Start () {
		NativeManager.StatisticFunc("Step3", AppConst.item_id.ToString());
		//shushu
		ShuShuFunc();

		resPath = "Sprites/Level" + AppConst.sec_id + "/Write/";

		levelName = Pinyin_Const.levelName;
		level = AppConst.sec_id;
		if (blues.Contains (levelName)) {
			bgGO.GetComponent <Image>().sprite = bgSprites[0];
		} else if (yellows.Contains(levelName)) {
			bgGO.GetComponent <Image> ().sprite = bgSprites[1];
		} else if (green.Contains(levelName)) {
			bgGO.GetComponent <Image> ().sprite = bgSprites[2];
		} else{
			// A level name found in none of the lists falls back to the first background.
			bgGO.GetComponent <Image>().sprite = bgSprites[0];
		}

		// The integer Range excludes its maximum, so this picks 1 or 2 as the object sprite
		// suffix.
		objRan = Random.Range (1, 3);

	
		ShowWriteGuide ();
	}

	private void ShuShuFunc()
	{
		JsonData doposEvent = new JsonData();
		doposEvent["sec_id"] = AppConst.sec_id.ToString();
		doposEvent["item_id"] = AppConst.item_id.ToString();
		doposEvent["trial"] = AppConst.trial;
		NativeManager.TAStatisticFunc("bplay_item_s3", doposEvent);
	}

	//从Write_13 预置体中，得到所有的 字母步骤的GameObject
	private void GetWordStep(){
		wordStepList.Clear ();
		// Unity's overloaded equality makes this true once the component is destroyed.
		if (this == null) {
			return;
		}

		foreach (Transform word in writeWord.transform) {
			Debug.Log (word.name);
			wordStepList.Add (word.gameObject);
		}
		Debug.Log (wordStepList.Count);
	}

	public void GetWriteStep(){
		writeStepList.Clear ();
		// Needs GetWordStep first, since it indexes wordStepList by wordCount.
		foreach (Transform tra in wordStepList[wordCount].transform.Find("Write")) {
			Debug.Log (tra.name);
			writeStepList.Add (tra.gameObject);
		}

		for (int i = 0; i < writeStepList.Count; i++) {

			writeStepList [i].transform.Find ("Objects").gameObject.AddComponent<Pinyin_UIDepth> ();
			writeStepList [i].transform.Find ("Objects").gameObject.GetComponent<Pinyin_UIDepth> ().order = 2;

			writeStepList [i].transform.Find ("GuideSpline").gameObject.AddComponent<Pinyin_UIDepth> ();
			writeStepList [i].transform.Find ("GuideSpline").gameObject.GetComponent<Pinyin_UIDepth> ().order = 2;


			int childCount = writeStepList [i].transform.Find ("Objects").childCount;
			
		for (int j = 0; j < childCount; j++) {
				ChangeObjects (i, j);
			}
	
		}
			
	}
	/// <summary>
	/// Hides the child until the new sprite arrives, so it never shows the prefab's sprite. If the
	/// load returns nothing usable, the child stays hidden.
	/// </summary>
	public void ChangeObjects(int stepIndex,int objIndex){
		writeStepList [stepIndex].transform.Find ("Objects").GetChild (objIndex).gameObject.SetActive (false);
		Image tempImage =writeStepList [stepIndex].transform.Find ("Objects").GetChild (objIndex).GetComponent<Image > ();
		ResourceManager.Instance.LoadSprite("PY" + Pinyin_Const.levelName,
				new string[]{ "object_"+levelName+objRan }, objs => 
				{ 
					if (objs.Length == 0)
					{
						return;
					}
					
					Sprite newSprite = objs[0] as Sprite; 
					if (newSprite == null)
					{
						return;
					}
					
					// The load can finish after the scene is gone, which the destroyed-object
					// check catches.
					if (this == null)
					{
						return;
					}
					tempImage.sprite = newSprite;
					tempImage.SetNativeSize ();
				    tempImage.raycastTarget = false;
					writeStepList [stepIndex].transform.Find ("Objects").GetChild (objIndex).gameObject.SetActive (true);

				});


	}

	private void GetLetterGOChild(){
		goChildList.Clear ();
		foreach(Transform go in writeStepList[writeCount].transform.Find("Objects")){
			goChildList.Add(go);

		}
		Debug.Log (goChildList.Count);
	}

	/// <summary>
	/// Levels with a one-character name play the generic "write" clip, then call CloseWriteGuide by
	/// name after 2.8 s. Longer names pass ShowWriteWord to PlaySound directly.
	/// </summary>
	public void ShowWriteGuide(){

		ResourceManager.Instance.LoadSprite("PY" + Pinyin_Const.levelName,
				new string[]{ "grid_"  + levelName}, objs => 
				{
					if (objs.Length == 0)
					{
						return;
					}
				
					Sprite newSprite = objs[0] as Sprite; 
					if (newSprite == null)
					{
						return;
					}
				
					if (writeGuide == null)
					{
						return;
					}

					writeGuide.sprite = newSprite;
					writeGuide.SetNativeSize ();
					writeGuide.gameObject.SetActive (true);

					if (Pinyin_Const.levelName.Length == 1) {
						//单个字母

						SoundManager.Instance.PlaySound ("PY"+Pinyin_Const.abSound, "write",GameObject.Find("AudioClip").GetComponent<AudioSource>(),null);
						// Invoke looks the method up by its name string, so renaming
						// CloseWriteGuide breaks this call.
						Invoke ("CloseWriteGuide", 2.8f);
					} else {
						//播放读音效

						SoundManager.Instance.PlaySound ("PY"+Pinyin_Const.levelName, "read_"+Pinyin_Const.levelName,GameObject.Find("AudioClip").GetComponent<AudioSource>(),ShowWriteWord);
					}

				});


	}
	public void CloseWriteGuide(){
		if (this == null) {
			return;
		}
		//播放 该写了

		SoundManager.Instance.PlaySound ("PY"+Pinyin_Const.levelName, "write_"+Pinyin_Const.levelName,GameObject.Find("AudioClip").GetComponent<AudioSource>(),ShowWriteWord);
	}
	public void ShowWriteWord(){
		if (this == null) {
			return;
		}
		writeGuide.gameObject.SetActive (false);
		ResourceManager.Instance.LoadPrefab("PY" + Pinyin_Const.levelName,
				"Word_" + levelName, objs => 
				{
					if (objs.Length == 0)
					{
						return;
					}
				
					GameObject newGO = objs[0] as GameObject; 
					if (newGO == null)
					{
						return;
					}
				
					if (this == null)
					{
						return;
					}
				
					// The copy goes under this object's parent at the world origin with unit
					// scale.
					writeWord = GameObject.Instantiate(newGO) as GameObject;
					writeWord.transform.parent = this.transform.parent;
					writeWord.transform.position = Vector3.zero;
					writeWord.transform.localScale = Vector3.one;

					writeWord.name = "Word_" + levelName;
					writeWord.SetActive (true);

					// The order matters: letters are read first, then strokes, then the stroke's
					// objects, and only then is the first stroke shown.
					GetWordStep ();
					GetWriteStep ();

					GetLetterGOChild ();
					ShowStep ();
				});
	}

	public void ShowStep(){
		//根据写的次数，来判断第几部分要显示出来
		writeStepList [writeCount].SetActive (true);

	}

	/// <summary>
	/// Finished strokes stay active and only their GuideSpline is hidden, so their filled images
	/// remain on screen. With three strokes, the third call raises writeCount to 3, hides stroke
	/// 2's spline and moves on to the next letter.
	/// </summary>
	public void NextStep(){
		Debug.Log ("画了第" + writeCount + "笔");
		writeCount++;
		//下一步还有步骤
		if (writeCount < writeStepList.Count) {
			if (writeCount > 0) {
				writeStepList [writeCount - 1].transform.Find ("GuideSpline").gameObject.SetActive(false);
			}
			ShowStep ();
			return;
		} else {
			//单步骤结束
			writeStepList [writeCount - 1].transform.Find ("GuideSpline").gameObject.SetActive(false);
			writeCount = 0;
			wordCount++;
			//下个字母
			if (wordCount < wordStepList.Count) {
				GetWordStep ();
				GetWriteStep ();

				GetLetterGOChild ();
				ShowStep ();
				return;
			}
			else {
				//整个字母写完
				//下一个场景
				Invoke("NextScene",1f);
			}
		}

	}
	public void NextScene(){
		GameObject.Find ("RSXLManager").GetComponent <RSXLManager>().Init();
	}



}
