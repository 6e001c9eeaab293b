/*
 * Base class for tap-to-choose rounds. Init clears the round and, for praType 2, picks an answer
 * from "1" to "4". InitSelectBtn then hides every button, puts the answer on one random button,
 * fills the rest with distinct distractors and loads each button's sprite in the background. Each
 * successful load calls InitEnd, and when every button has loaded they all scale in. CheckAnswer
 * compares the tapped button's hidden Text label with answer. This class never assigns answer for
 * praType 1 and never fills wordList.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using Spine.Unity;

public class Pinyin_Pra_Click : MonoBehaviour
{

	/// <summary>
	/// 1 uses shape sprites from "PYlevel" + sec_id with distractors drawn from wordList; other
	/// values use letter sprites numbered 1 to 4.
	/// </summary>
	public int praType = 1;
	public int gameType = 1;
	//特效
	public GameObject trueEffect;

	public Button[] selectBtns;

	protected List<string> wordList = new List<string>();
	/// <summary>
	/// Labels already used this round; used to keep distractors distinct from each other and from
	/// the answer.
	/// </summary>
	protected List<string> selectList = new List<string>();

	protected int level;
	protected string answer;
	/// <summary>
	/// Init sets it false, and in this class only the end of a miss jump sets it true again.
	/// </summary>
	protected bool clickEnabled;

	/// <summary>
	/// Number of sprite loads that succeeded this round; reset in InitSelectBtn.
	/// </summary>
	protected int initCount;

	protected void CheckClick()
	{

	}

	protected virtual void Init ()
	{
		clickEnabled = false;
		selectList.Clear();
		if (praType == 2)
		{
			// Range(0, 4) gives 0 to 3, so answer is "1" to "4".
			int ind = UnityEngine.Random.Range(0,4);
			answer = (ind+1).ToString();
			selectList.Add(answer);
		}

		InitSelectBtn();
	}

	protected virtual void InitSelectBtn()
	{
		initCount = 0;
		int ind;
		if (praType == 1)
		{
			ind = UnityEngine.Random.Range(0,selectBtns.Length);
			selectList.Add(answer);
			for (int i = 0;i < selectBtns.Length;i++){
				selectBtns[i].transform.localScale = Vector3.zero;
				// Alpha 0 keeps the label invisible, but it still holds the value CheckAnswer
				// compares.
				selectBtns[i].transform.Find("Text").GetComponent<Text>().color = new Color32(50,50,50,0);
				if (ind == i)
				{
					selectBtns[i].transform.Find("Text").GetComponent<Text>().text = answer;
					InitSprite("PYlevel" + AppConst.sec_id, "shape_" + answer, selectBtns[i].transform.Find("Image").gameObject,InitEnd);
				}else
				{
					string text = wordList[UnityEngine.Random.Range(0,wordList.Count)];
					// Draws again until the word is unused, so every label in a round is
					// different.
					while(selectList.Contains(text))
					{
						text = wordList[UnityEngine.Random.Range(0,wordList.Count)];
					}
					selectList.Add(text);
					selectBtns[i].transform.Find("Text").GetComponent<Text>().text = text;
					InitSprite("PYlevel" + AppConst.sec_id, "shape_"+text, selectBtns[i].transform.Find("Image").gameObject,InitEnd);
				}
			}
		}else
		{
			// Range(0, 4) puts the answer on one of the first four buttons.
			ind = UnityEngine.Random.Range(0,4);
			for (int i = 0;i < selectBtns.Length;i++){
				selectBtns[i].transform.localScale = Vector3.zero;
				selectBtns[i].transform.Find("Text").GetComponent<Text>().color = new Color32(50,50,50,0);
				if (ind == i)
				{
					selectBtns[i].transform.Find("Text").GetComponent<Text>().text = answer;
					InitSprite("PY" + Pinyin_Const.levelName,"drag_letter" + Pinyin_Const.levelName + answer, selectBtns[i].transform.Find("Image").gameObject,InitEnd);
				}else
				{
					// Distractors are the other numbers from 1 to 4; since the answer is already
					// in selectList, a distractor never equals it. Example: with answer "3",
					// distractors come from 1, 2 and 4.
					string text = (UnityEngine.Random.Range(0,4)+1).ToString();
					while(selectList.Contains(text))
					{
						text = (UnityEngine.Random.Range(0,4)+1).ToString();
					}
					selectList.Add(text);
					selectBtns[i].transform.Find("Text").GetComponent<Text>().text = text;
					InitSprite("PY" + Pinyin_Const.levelName,"drag_letter" + Pinyin_Const.levelName + text, selectBtns[i].transform.Find("Image").gameObject,InitEnd);
				}
			}
		}
	}

	protected void InitEnd()
	{
		initCount++;
		// If a load fails, its callback never runs, initCount stays short of the button count and
		// the buttons stay at scale zero.
		if(initCount == selectBtns.Length)
		{
			LoadingAnimation(Vector3.one);
		}
	}

	protected virtual void LoadingAnimation(Vector3 vec)
	{
		for (int i = 0;i < selectBtns.Length;i++){
			selectBtns[i].transform.DOScale(vec,0.5f);
		}
	}

	/// <summary>
	/// Loads one sprite. On success it sets the sprite, applies its native size, resets the scale
	/// to one and then calls callback. On an empty result, a non-sprite or a missing target it
	/// returns without calling callback.
	/// </summary>
	protected void InitSprite(string bundleName, string assetName, GameObject assetGO, Action callback = null)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(bundleName, new[]
                                                                   {
                                                                        assetName
                                                                    }, delegate (UnityEngine.Object[] objs) {
                                                                        if (objs.Length == 0 )
                                                                        {
                                                                            return;
                                                                        }

                                                                        Sprite sprite = objs[0] as Sprite;
                                                                        if (sprite == null)
                                                                        {
                                                                            return;
                                                                        }

                                                                        if (assetGO == null)
                                                                        {
                                                                            return;                                                                            
                                                                        }

                                                                        assetGO.GetComponent<Image>().sprite = sprite;
                                                                        assetGO.GetComponent<Image>().SetNativeSize();
                                                                        // This resets the child Image; the parent button
                                                                        // stays at scale zero until LoadingAnimation runs.
                                                                        assetGO.transform.localScale = Vector3.one;
                                                                        if (callback != null)
                                                                        {
                                                                            callback();
                                                                        }
                                                                    });
    }

	public virtual void CheckAnswer(int index)
	{
		if (!clickEnabled){
			return;
		}
		clickEnabled = false;
		// index is a position in selectBtns; the comparison uses that button's hidden label.
		if (answer.Equals(selectBtns[index].transform.Find("Text").GetComponent<Text>().text))
		{
			Debug.Log("选择正确");
			LoadingAnimation(Vector3.zero);
			// Invoke calls Init by name after 1 second, which gives the 0.5-second scale-out time
			// to finish.
			Invoke("Init",1);
			return;
		}else{
			// Jumps in place with power 10, 2 jumps, over 1 second; clicks come back only when the
			// jump ends.
			selectBtns[index].transform.DOLocalJump(selectBtns[index].transform.localPosition,10,2,1).OnComplete(
					()=>
					{
						clickEnabled = true;
					}
				);
		}
	}

	public void TrueEffectFunc(Vector3 vec)
	{
		trueEffect.transform.position = vec;
		trueEffect.SetActive(true);
		// Hides the effect after one play of "stand"; each call subscribes on the new track entry.
		trueEffect.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"stand",false).Complete += (a)=>{
			trueEffect.SetActive(false);
		};
	}
}
