/*
 * Runs the train round of a pinyin practice. Start builds trueWordList, the pool of possible
 * answers, from part or all of the scene's word list. It then wires each select button to
 * CheckAnswer and calls Init. Init draws an unused word and variant, plays its prompt, sets up
 * three image pieces, and fills the buttons with the answer plus distinct distractors. A correct
 * pick brightens the pieces, raises level and calls TrainMove, which animates a passenger and the
 * train. TrainMove then either re-runs Init a second later or, after five answers, opens the
 * balance panel. clickEnabled gates input between these sound and animation callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pinyin_LianxiTrain : Pinyin_Pra_Click
{
	
	public Text targetText;
	
	public GameObject trainAll;
	
	public GameObject train;
	
	public GameObject[] peoples;
	
	public GameObject[] quesWords;
	
	/// <summary>
	/// Variant of the current answer, 1 or 2 because Random.Range(1,3) on ints excludes 3; it picks
	/// which practice_ clip and lian_ image set are used.
	/// </summary>
	int wordType;
	
	/// <summary>
	/// Target X for trainAll: Start uses index 1, and each correct answer uses index level+1, so
	/// the fifth answer (level 5) moves to index 6, -3300.
	/// </summary>
	private float[] trainPosX = new float[]{3000,500,0,-600,-1200,-1800,-3300};
	
	/// <summary>
	/// Words that can be drawn as the answer; distractors are drawn from the full wordList instead.
	/// </summary>
	List<string> trueWordList = new List<string>();
       
	/// <summary>
	/// Holds keys of answer plus variant, such as ao2, so a word can come back with its other
	/// variant.
	/// </summary>
	List<string> selectedWordList = new List<string>();//已经选过的答案	
	
	void Start ()
	{
		wordList.Clear();
		selectedWordList.Clear();
		wordList = WordListInfo.GetWordList(Pinyin_LianxiMenu.sceneLevel);
		if(Pinyin_LianxiMenu.levelType == 1)
		{
			trueWordList.Clear();
			if(Pinyin_LianxiMenu.sceneLevel <= 6)
			{
				// Integer division: with 7 words, levelType 1 at sceneLevel 6 or below takes
				// indexes 0–2, while other levelTypes take 3–6.
				for(int i=0;i<wordList.Count/2;i++)
				{
					Debug.Log(wordList[i]);
					trueWordList.Add(wordList[i]);
				}
			}
			else
			{
				for(int i=0;i<wordList.Count;i++)
				{
					Debug.Log(wordList[i]);
					trueWordList.Add(wordList[i]);
				}

			}
		}
		else
		{
			for(int i=wordList.Count/2;i<wordList.Count;i++)
			{
				Debug.Log(wordList[i]);
				trueWordList.Add(wordList[i]);
			}
		}
		for (int i = 0; i < selectBtns.Length; i++) 
		{
			// Copied per iteration so each listener passes its own button index, not the loop
			// variable's final value.
			int j = i;
			selectBtns[i].onClick.AddListener (()=>{CheckAnswer(j);} );
		}
		for (int i = 0; i < quesWords.Length; i++) {
			quesWords[i].SetActive(false);
		}
		Init ();
		train.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"go",true);
		// level is still 0 here, so TrainMove takes its intro branch and only slides the train in.
		TrainMove(trainPosX[1]);
	}
	//初始化
	protected  override void Init ()
	{
		// The board for this round; level counts correct answers, so quesWords needs at least five
		// entries.
		quesWords[level].SetActive(true);
		initCount = 0;
		selectList.Clear ();
		wordType = UnityEngine.Random.Range(1,3);
		answer = trueWordList[UnityEngine.Random.Range(0, trueWordList.Count)];
		// Redraws both word and variant until that pair has not been asked before in this session.
		while(selectedWordList.Contains (answer+ wordType ))
		{
			wordType = UnityEngine.Random.Range(1,3);
			answer = trueWordList[UnityEngine.Random.Range(0, trueWordList.Count)];
		}
		// Runs before the key is added below, so on the first round selectedWordList is still
		// empty and PlayAudio picks its guided intro.
		PlayAudio ();

		selectedWordList.Add (answer+ wordType );
		selectList.Add (answer);
		// Slot that gets the correct answer; every other button gets a distractor.
		int number = UnityEngine.Random.Range (0, selectBtns.Length);
		targetText.text = answer;
		for(int i=1;i<=3;i++)
		{
			// Each pass repeats this on the same target: for sceneLevel 2–4 Word2's image goes
			// transparent, otherwise Word3's does. It stays hidden until a correct answer sets all
			// three back to full alpha.
			if(Pinyin_LianxiMenu.sceneLevel > 1 && Pinyin_LianxiMenu.sceneLevel < 5)
			{
				quesWords[level].transform.Find("Word"+2).transform.Find("Image").GetComponent<Image>().color = new Color32 (255,255,255,0);
			}
			else
			{
				quesWords[level].transform.Find("Word"+3).transform.Find("Image").GetComponent<Image>().color = new Color32 (255,255,255,0);
			}
			// For er the whole Word2 is collapsed and no sprite is loaded for it.
			if(answer.Equals("er") && i==2)
			{
				quesWords[level].transform.Find("Word"+i).transform.localScale = Vector3.zero;
			}
			else
			{
				quesWords[level].transform.Find("Word"+i).transform.Find("Image").localScale = Vector3.zero;
				// Loads lian_ plus answer, variant and piece number, for example lian_ao2_3 for
				// the third piece, from the current scene level's bundle.
				InitSprite ("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, "lian_"+answer+wordType + "_" + i, quesWords[level].transform.Find("Word"+i).transform.Find("Image").gameObject, null);
			}
		}

		for(int j=0;j<selectBtns.Length; j++)
		{
			selectBtns [j].transform.localScale = Vector3.zero;
			selectBtns [j].transform.Find ("Text").GetComponent<Text> ().color = new Color32 (50,50,50, 0);
			if (number == j) 
			{
				selectBtns [j].transform.Find ("Text").GetComponent<Text> ().text = answer;
				selectBtns [j].transform.Find ("Image").localScale = Vector3.zero;
				InitSprite ("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, "xhc_"+answer, selectBtns [j].transform.Find ("Image").gameObject, ()=>InitEnd ());
			} 
			else
			{
				
				// Redrawn while already in selectList, which starts with the answer, so every
				// button shows a different word.
				string ran = wordList [UnityEngine.Random.Range (0, wordList.Count)];
				while(selectList.Contains (ran))
				{
					ran = wordList [UnityEngine.Random.Range (0, wordList.Count)];
				}
				selectList.Add (ran);
				selectBtns [j].transform.Find ("Text").GetComponent<Text> ().text = ran;
				selectBtns [j].transform.Find ("Image").localScale = Vector3.zero;

				InitSprite ("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, "xhc_"+ran, selectBtns [j].transform.Find ("Image").gameObject, ()=>InitEnd ());
			}
		}
	}
	//播放当前音频
	void PlayAudio ()
	{
		// Unity's overloaded equality treats a destroyed component as null, so nothing plays once
		// the object is gone.
		if (this == null) 
		{
			return;
		}
		// Empty only on the first round, which plays the train intro and the target clip, then
		// adds the guide manager whose callback repeats a prompt and the clip; later rounds only
		// play the clip.
		if (selectedWordList.Count < 1) 
		{
			SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{"guide_train"}, SoundType.Operate, false, () =>
			{
				SoundManager.Instance.PlaySound ("PY" + answer, new string[]{"practice_"+answer+wordType}, SoundType.Operate, false,()=>
				{
					clickEnabled = true;
					gameObject.AddComponent<Pinyin_GuideManager> ();
					gameObject.GetComponent<Pinyin_GuideManager> ().Init (true, () => 
					{
						SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{"find_pinyin"}, SoundType.Effect, false, ()=>
						{
							SoundManager.Instance.PlaySound ("PY" + answer, new string[]{"practice_"+answer+wordType}, SoundType.Effect, false, ()=>
							{
								clickEnabled = true;
							});
						});
					});
				} );
			});
		}
		else 
		{
			SoundManager.Instance.PlaySound ("PY" + answer, new string[]{"practice_"+answer+wordType}, SoundType.Operate, false,()=>
			{
				clickEnabled = true;
			} );
		}
	}
	public override void CheckAnswer (int index)
	{
		// Cleared at once so taps during the following sounds are ignored; a wrong pick restores
		// it after the jump, and a right one leaves that to the next round's PlayAudio.
		if (clickEnabled == false)
			return;
		clickEnabled = false;
		gameObject.GetComponent<Pinyin_GuideManager> ().Reset ();
		
		SoundManager.Instance.PlaySound ("PY" + selectBtns [index].transform.Find ("Text").GetComponent<Text> ().text, new string[]{"letter_" + selectBtns [index].transform.Find ("Text").GetComponent<Text> ().text},
						             SoundType.Effect, false, () => 
		                                            {
								// The button's label is compared with answer, so labels must hold
								// the raw word text set in Init.
								if (answer.Equals (selectBtns [index].transform.Find ("Text").GetComponent<Text> ().text)) 
												{
					print ("选择正确:Train");
					// Random.Range(2,4) picks sound_success2 or sound_success3.
					SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{"sound_success" + UnityEngine.Random.Range (2, 4)}, 
					                                 SoundType.Effect, false, () => 
					                                 {
					                                 	TrueEffectFunc (selectBtns [index].transform.position);
						for(int i=1;i<=3;i++)
						{
							quesWords[level].transform.Find("Word"+i).transform.Find("Image").GetComponent<Image>().color=new Color32(255,255,255,255);
						}

						// Raised before TrainMove so the move target and the passenger index both
						// use the new count.
						level++;
						TrainMove(trainPosX[level+1]);
					});				
								} 
								else 
								{
					// Plays sound_wrong1 or sound_wrong2; the button hops twice in place over one
					// second before input returns.
					SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{"sound_wrong" + UnityEngine.Random.Range (1, 3)}, SoundType.Effect, false, null);
					selectBtns [index].transform.DOLocalJump (
								selectBtns [index].transform.localPosition, 10, 2, 1).OnComplete (() =>
								{
										clickEnabled = true;
									});
					
								}
						});														
	}

	void TrainMove(float vecX)
	{
		// Level 0 is the entry move from Start; levels 1–5 follow a correct answer and animate
		// passenger level-1, so peoples needs at least five entries.
		if(level > 0 )
		{
			SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{"train_music"+level}, SoundType.Effect, false,null);
			peoples[level-1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"right",false).Complete +=(a)=>
			{
                         
				peoples[level-1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"stand",true);
				train.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"go",true);
				if(level == 5)
				{
					SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{"train_success"},SoundType.Operate, false,null);
				}
				// The train slides for one second, starting only after the passenger's right
				// animation completes.
				trainAll.transform.DOLocalMoveX(vecX,1).SetEase(Ease.InQuad).SetLoops(1).OnComplete(()=>
				                                                                                     {
					train.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"stand",true);
					// Shows as many progress stars as correct answers.
					GameObject.Find("GameProgressBar").GetComponent<GameProgressBar>().SetStarsShowCout(level);
					// Five correct answers end the round; otherwise the next Init runs one second
					// after the loading animation starts.
					if(level == 5)
					{
						Debug.Log("GameOver");
						Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
						SoundManager.Instance.PlaySound ("PY" + Pinyin_Const.abSound, new string[]{"thanks_train"}, SoundType.Operate, false, () =>
						{
							PanelManager.Instance.OpenPanel("PYPrefabs","LianBalancePanel");
						});                              

					}
					else
					{
						gameObject.GetComponent<Pinyin_GuideManager> ().Reset ();
						LoadingAnimation (Vector3.zero);
						Invoke ("Init", 1);
					}
				} );
			};
		}
		else
		{
			for(int i=0;i<peoples.Length;i++)
			{
				peoples[i].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"stand",true);
			}
			train.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"go",true);
			trainAll.transform.DOLocalMoveX(vecX,1).SetEase(Ease.InQuad).SetLoops(1).OnComplete(()=>
			{
				train.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0,"stand",true);});
			}
	}
}
