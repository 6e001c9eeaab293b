/*
 * Runs a four-round popcorn drag exercise. Start loads the words for AppConst.sec_id, calls Init
 * and adds the guide manager. Init picks an unused target number from 1 to 4, plays its prompt and
 * loads the popcorn image. CheckAnswer compares the dropped item's name with that number. A match
 * hides that item and shows the next popcorn, then after the success sound either starts the next
 * round or, on the fourth, plays the closing sound and calls the practice manager's EndPanel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Pinyin_PopCornPanel : Pinyin_Pra_Drag
{

	public GameObject[] popcorns;



	public GameObject endEffect;

	void Start ()
	{
		answerList.Clear ();
		wordList.Clear ();
		wordList = WordListInfo.GetWordList (AppConst.sec_id);
		// item_id is one-based; Init later replaces answer with a round number.
		answer = WordListInfo.GetLevelList (AppConst.sec_id) [AppConst.item_id - 1];
		Init ();
		gameObject.AddComponent<Pinyin_GuideManager> ();
		gameObject.GetComponent<Pinyin_GuideManager> ().Init (true, PlayAudio);
	}

	void PlayAudio ()
	{

		SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{"guide_baomihua"}, SoundType.Operate, false, () => 
		                                 {
			// The clip name joins the level entry with the round number, for example tong_ao3 when
			// the entry is ao and answer is 3.
			SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.levelName, new string[]{"tong_" + WordListInfo.GetLevelList (AppConst.sec_id) [AppConst.item_id - 1] + answer}, SoundType.Operate, false, () => 
			                                 {
				clickEnabled = true;	
			});
			
		});
	}

	List<string> answerList = new List<string> ();

	protected override void Init ()
	{
		selectList.Clear ();
		// answerList keeps every number used, so the four rounds use 1–4 once each in random
		// order.
		int number = UnityEngine.Random.Range (0, 4);
		answer = (number + 1) + "";
		while(answerList.Contains (answer))
		{
			number = UnityEngine.Random.Range (0, 4);
			answer = (number + 1) + "";	
		}
		selectList.Add (answer);
		answerList.Add (answer);

		
		PlayAudio ();

		InitSprite ("PY" + Pinyin_Const.levelName, "popcorn_" + Pinyin_Const.levelName, targetWord.transform.Find ("Word").gameObject, null);
		InitTarget ();
		
	}


	protected override void CheckAnswer (string checkName)
	{   
		if(clickEnabled == false)
		{
			return;
		}
		
		gameObject.GetComponent<Pinyin_GuideManager> ().Reset ();	
		clickEnabled = false;
		if (answer.Equals (checkName)) {
			print ("选择正确:popcorn");
			foreach(GameObject obj in selectBtns)
			{
				if(obj.name.Equals (checkName))
				{
					obj.transform.localScale = Vector3.zero;
				}
			}
			
			
			
			SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{"sound_success" + UnityEngine.Random.Range (2, 4)},SoundType.Operate, false, () => 
			                                 {
				level++;
				
				if (level == 4) 
				{	
					Debug.Log("GameOver");
					Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
					Invoke ("EndVoice", 2);
					
				}
				else 
				{
					gameObject.GetComponent<Pinyin_GuideManager> ().Reset ();	
					LoadingAnimation (Vector3.zero);
					Invoke ("Init", 1);
				}

			});
			// Runs before the sound callback raises level, so popcorns is indexed 0–3.
			popcorns[level].SetActive(true);
			InitSprite ("PY" + Pinyin_Const.levelName, "popcorn_" + Pinyin_Const.levelName+answer, targetWord.transform.Find ("Word").gameObject, null);
			
		} else {
			SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{"sound_wrong" + UnityEngine.Random.Range (1, 3)},SoundType.Operate, false, null);
			// A wrong drop gives input back at once, without waiting for the sound to finish.
			clickEnabled = true;
		}
	}      

	void EndVoice ()
	{
		endEffect.SetActive (true);
		SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{"cheers_baomihua"}, SoundType.Operate, false, EnterScene);
	}

	void EnterScene ()
	{
		GameObject.Find ("PracticeManager").GetComponent<Pinyin_PracticeManager> ().EndPanel ();
	}
	
}
