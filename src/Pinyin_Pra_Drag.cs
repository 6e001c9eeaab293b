/*
 * Drag-and-drop version of the practice round. Buttons are named after their labels, and the
 * target's CollisionDetectionManager passes the name of whatever touches it to CheckAnswer.
 * praType 1 fills the buttons as the click version does and also wires each button's click to the
 * same check. Other praType values label the buttons 1 to N in order and count them as loaded at
 * once. When initCount reaches the button count, the buttons scale in and the collision callback
 * is registered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Pinyin_Pra_Drag : MonoBehaviour
{

	public int praType = 1;
	public int gameType = 1;

	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	protected string levelName = "i";

	public GameObject targetWord;
	public GameObject[] selectBtns;

	protected List<string> wordList = new List<string>();
	protected List<string> selectList = new List<string>();

	protected int level;
	protected int targetIndex;
	protected bool clickEnabled;
	protected string answer;

	protected int initCount;

	protected virtual void Init ()
	{
		clickEnabled = false;
		selectList.Clear();
		if (praType == 2)
		{
			int ind = UnityEngine.Random.Range(0,4);
			answer = (ind+1).ToString();
			selectList.Add(answer);
		}

		InitTarget();
	}

	protected void InitTarget()
	{
		initCount = 0;
		if(praType == 1)
		{
			int ind = UnityEngine.Random.Range(0,selectBtns.Length);
			selectList.Add(answer);
			for (int i = 0;i < selectBtns.Length;i++){
				selectBtns[i].transform.Find("Text").GetComponent<Text>().color = new Color32(50,50,50,0);
				selectBtns[i].transform.localScale = Vector3.zero;
				if (ind == i)
				{
					// The GameObject name matches the label, so the click path and the collision
					// path report the same string.
					selectBtns[i].name = answer;
					selectBtns[i].transform.Find("Text").GetComponent<Text>().text = answer;
					InitSprite("PYlevel" + AppConst.sec_id, "shape_" + answer, selectBtns[i].transform.Find("Image").gameObject,InitEnd);
				}else
				{
					string text = wordList[UnityEngine.Random.Range(0,wordList.Count)];
					while(selectList.Contains(text))
					{
						text = wordList[UnityEngine.Random.Range(0,wordList.Count)];
					}
					selectList.Add(text);
					selectBtns[i].name = text;
					selectBtns[i].transform.Find("Text").GetComponent<Text>().text = text;
					InitSprite("PYlevel" + AppConst.sec_id, "shape_"+text, selectBtns[i].transform.Find("Image").gameObject,InitEnd);
				}
				if (selectBtns[i].GetComponent<Button>() != null)
				{
					// Clearing first stops listeners from earlier rounds from piling up.
					selectBtns[i].GetComponent<Button>().onClick.RemoveAllListeners();
					// Copied into a local so each lambda captures its own button's name, not the
					// shared loop variable.
					string strtemp = selectBtns[i].name;
					selectBtns[i].GetComponent<Button>().onClick.AddListener(
							() =>
							{
								CheckAnswer (strtemp);
							}
						);
				}
			}
		}else
		{
			for (int i = 0;i < selectBtns.Length;i++){
				selectBtns[i].transform.localScale = Vector3.zero;
				selectBtns[i].transform.Find("Text").GetComponent<Text>().color = new Color32(50,50,50,0);
				// Example: with 4 buttons, names and labels are "1" to "4", and a praType 2 answer
				// from Init always matches one of them.
				selectBtns[i].transform.Find("Text").GetComponent<Text>().text = (i+1).ToString();
				selectBtns[i].name = (i+1).ToString();
				// No sprite is loaded here, so each button counts at once and the last one
				// triggers the scale-in.
				InitEnd();
			}
		}
	}

	protected void InitEnd()
	{
		initCount++;
		if(initCount == selectBtns.Length)
		{
			LoadingAnimation(Vector3.one);
			
			// Runs each time a round finishes loading, so the callback is registered once per
			// round.
			targetWord.GetComponent<CollisionDetectionManager>().Init(CheckAnswer);
		}
	}

	protected virtual void LoadingAnimation(Vector3 vec)
	{
		for (int i = 0;i < selectBtns.Length;i++){
			selectBtns[i].transform.DOScale(vec,0.5f);
		}
	}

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
                                                                        assetGO.transform.localScale = Vector3.one;
                                                                        if (callback != null)
                                                                        {
                                                                            callback();
                                                                        }
                                                                    });
    }

	protected virtual void CheckAnswer(string checkName)
	{
		if (!clickEnabled){
			return;
		}
		clickEnabled = false;
		// checkName is a button name, coming from either a collision or a click.
		if (answer.Equals(checkName))
		{
			Debug.Log("选择正确");
			LoadingAnimation(Vector3.zero);
			Invoke("Init",1);
			return;
		}else{
			// Every button with that name jumps; names are distinct within a praType 1 round.
			foreach (var item in selectBtns)
			{
				if (item.name.Equals(checkName))
				{
					item.transform.DOLocalJump(item.transform.localPosition,10,2,1).OnComplete(
						()=>
						{
							clickEnabled = true;
						}
					);
				}
			}
		}
	}
}
