/*
 * Runs a ten-round counting drill. Each round shows some fruit pictures, a target number in a slot
 * and three number buttons, and the player taps the button matching the target. Start caches the
 * fruit images and button positions, wires every button to OnClickNum and calls InitNum for the
 * first round. OnClickNum locks input and plays the right or wrong feedback tweens. It then either
 * calls InitNum for the next round or, once cur reaches total, shows the end screen with the
 * percentage score.
 */
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PracticePanel : MonoBehaviour
{
	public List<Sprite> fruitsSprite;
	public List<Sprite> numSprite;
	public List<GameObject> selectNumList;
	public List<Button> selectBtnList;

	public GameObject imgGrid;
	public GameObject slotObj;
	public Text scoreText;
	public GameObject endObj;
	public Text statisticsText;

	public Button returnBtn;
	public Button homeBtn;

	/// <summary>
	/// Rounds per session. GetNum draws targets from 1 to 10 with no repeats, so this must stay at
	/// 10 or below, or the final draw never finds an unused value.
	/// </summary>
	private int total = 10;
	private int selectIndex;
	private int cur;
	/// <summary>
	/// Percentage score. Each correct answer adds 10, which matches 100 only because total is 10;
	/// for example, 7 right gives 70%.
	/// </summary>
	private int correctRate;
	/// <summary>
	/// Set on the first tap of a round and cleared only at the end of InitNum, so taps during the
	/// feedback tweens are ignored.
	/// </summary>
	private bool answering;
	private List<Image> fruitsList = new List<Image>();
	private List<Vector3> vectorList = new List<Vector3>();
	/// <summary>
	/// Targets already used this session. It is never cleared, so each round's answer differs from
	/// all earlier ones.
	/// </summary>
	private List<int> randList = new List<int>();

	// Use this for initialization
	void Start ()
	{
		for (int i = 0, j = imgGrid.transform.childCount; i < j; i++)
		{
			fruitsList.Add(imgGrid.transform.GetChild(i).gameObject.GetComponent<Image>());
		}
		for (int i = 0; i < selectBtnList.Count; i++)
		{
			vectorList.Add(selectBtnList[i].transform.localPosition);
			// Copies the loop variable because a C# for loop shares one i across iterations;
			// without the copy, every listener would see the final count.
			var index = i;
			selectBtnList[i].onClick.AddListener(() => { OnClickNum(index, selectBtnList[index].gameObject); });
		}

		returnBtn.onClick.AddListener(OnClickReturn);
		homeBtn.onClick.AddListener(OnClickReturn);
		InitNum();
		Statistic("NumpracticeClick");
	}

	private void Statistic(string s)
	{
		if (GameInstance.Instance.IsPlatform)
		{
			// Sends {type, goName, data:{s1}} as a JSON string to native code, and only when
			// running inside the platform.
			JsonData jsonObj = new JsonData
			{
				["type"] = "statistic",
				["goName"] = this.gameObject.name,
				["data"] = new JsonData(),
			};
			jsonObj["data"]["s1"] = s;
			NativeManager.callNativeFunc(jsonObj.ToJson());
		}
	}
	
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnClickReturn()
	{
		Destroy(this.gameObject);
	}

	void OnClickNum(int index,GameObject go)
	{
		if (answering)
		{
			return;
		}
		answering = true;
		if (index == selectIndex)
		{
			//答题正确音效
			UnitySingleton<SoundManager>.Instance.PlaySceneSound("Practice/answer_right");
			UnitySingleton<SoundManager>.Instance.PlayOperateSound("level1/yes");
			correctRate = correctRate + 10;
			// Slides the outer buttons to the middle button's height. The callback on the second
			// tween drives the rest of the chain.
			selectBtnList[0].gameObject.transform.DOLocalMoveY(vectorList[1].y,0.2f);
			selectBtnList[2].gameObject.transform.DOLocalMoveY(vectorList[1].y,0.2f).OnComplete
				(()=>
				{
					for (int i = 0; i < selectBtnList.Count; i++)
					{
						selectBtnList[i].gameObject.SetActive(false);
					}
					// Grows the slot, moves it to x 407 and plays its stand animation; the round
					// ends or resets only when that animation completes.
					slotObj.transform.DOScale(new Vector3(1, 1, 1), 0.2f).OnComplete
						(()=>
						{
							slotObj.transform.DOLocalMoveX(407,0.2f).OnComplete
								(() =>
								{
									slotObj.transform.GetChild(0).gameObject.GetComponent<SkeletonGraphic>().AnimationState
										.SetAnimation(1, "stand", false).Complete += trackEntry =>
									{
										// InitNum already incremented cur for the round just
										// answered, so equality means the last round is done.
										if (cur == total)
										{
											Statistic("NumpracticeEnd");
											endObj.SetActive(true);
											statisticsText.text = correctRate + "%";
										}
										else
										{
											InitNum();
											// Puts the slot and buttons back into the state this
											// animation changed, after InitNum has drawn the new
											// numbers.
											slotObj.transform.localScale= new Vector3(0f,0f,0f);
											slotObj.transform.localPosition = new Vector3(574,-43,0);
											for (int i = 0; i < selectBtnList.Count; i++)
											{
												selectBtnList[i].transform.localPosition = vectorList[i];
												selectBtnList[i].gameObject.SetActive(true);
											}
										}
									};
								});
						});
				});
		}
		else
		{
			UnitySingleton<SoundManager>.Instance.PlaySceneSound("Practice/answer_wrong");
			UnitySingleton<SoundManager>.Instance.PlayOperateSound("no");
			// A wrong answer still ends the round after a one-second shake. There is no retry, and
			// correctRate is unchanged.
			go.transform.DOShakePosition(1f, new Vector3(30, 0, 0), 10, 90, false, true).OnComplete(() =>
			{
				if (cur == total)
				{
					Statistic("NumpracticeEnd");
					endObj.SetActive(true);
					statisticsText.text = correctRate + "%";
				}
				else
				{
					InitNum();
				}
			}).SetEase(Ease.Linear);
		}
	}
	
	void InitNum()
	{
		// Random.Range with ints excludes max, so targets run from 1 to 10.
		var num = GetNum(randList,1,11);
		randList.Add(num);
		var tempNum = new List<int>();
		tempNum.Add(num);
		tempNum.Add(GetNum(tempNum,1,11));
		tempNum.Add(GetNum(tempNum,1,11));
		// Sorting puts the choices in ascending order, and selectIndex records where the target
		// landed; for example, target 7 with distractors 3 and 9 gives 3,7,9 and selectIndex 1.
		tempNum.Sort();
		for (int i = 0; i < tempNum.Count; i++)
		{
			if (tempNum[i] == num)
			{
				selectIndex = i;
			}
		}
		var goList = new List<GameObject>();
		for (int i = 0, j = slotObj.transform.GetChild(1).gameObject.transform.childCount; i < j; i++)
		{
			goList.Add(slotObj.transform.GetChild(1).GetChild(i).gameObject);
		}
		SetNum(num,goList,numSprite);

		// selectNumList entry i shows tempNum[i], matching button i in OnClickNum, so both lists
		// are expected to hold three entries.
		for (int i = 0; i < selectNumList.Count; i++)
		{
			var selList = new List<GameObject>();
			for (int j = 0, k = selectNumList[i].transform.childCount; j < k; j++)
			{
				selList.Add(selectNumList[i].transform.GetChild(j).gameObject);
			}
			SetNum(tempNum[i],selList,numSprite);
		}
		SetFruitesImg(num,fruitsSprite[Random.Range(0,fruitsSprite.Count)]);
		cur ++;
		scoreText.text = cur + "/" + total;
		answering = false;
	}

	/// <summary>
	/// Shows the first count images with one shared sprite and hides the rest; a count larger than
	/// the grid shows all of them.
	/// </summary>
	private void SetFruitesImg(int count,Sprite sprite)
	{
		for (int i = 0; i < fruitsList.Count; i++)
		{
			if (i < count)
			{
				fruitsList[i].gameObject.SetActive(true);
				fruitsList[i].sprite = sprite;
			}
			else
			{
				fruitsList[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// numSprite is indexed by digit 0-9. Two-digit values split into tens and units, so 10 shows
	/// sprite 1 then sprite 0. numObj needs at least two entries.
	/// </summary>
	private void SetNum(int num, List<GameObject> numObj, List<Sprite> numSprite)
	{
		if (num < 10)
		{
			var img1 = numObj[0].GetComponent<Image>();
			img1.sprite = numSprite[num];
			img1.SetNativeSize();
			numObj[1].SetActive(false);
		}
		else
		{
			numObj[1].SetActive(true);
			var img1 = numObj[0].GetComponent<Image>();
			img1.sprite = numSprite[num / 10 ];
			img1.SetNativeSize();
			var img2 = numObj[1].GetComponent<Image>();
			img2.sprite = numSprite[num % 10];
			img2.SetNativeSize();
		}
	}

	/// <summary>
	/// Redraws until the value is not in list. Max is exclusive, and the loop ends only if some
	/// value in range is missing from list.
	/// </summary>
	private int GetNum(List<int> list, int min, int max)
	{
		var n = Random.Range(min, max);
		while (list.Contains(n))
		{
			n = Random.Range(min, max);
		}
		return n;
	}
}
