/*
 * Runs a matching game in which the player links picture buttons to pinyin word buttons by drawing
 * lines. Start connects each picture button to UpButton and each word button to DownButton.
 * InitImageAndWord then picks the round's word and loads sprites tagged 1 or 2, renaming each
 * button to the word plus its tag, so a correct link is two buttons with equal names. The click
 * handlers share pointList, selectName and two enable flags, which force picks to alternate
 * between the picture side and the word side. Two correct links finish a round, and level counts
 * rounds. When level reaches 5, EndPanel opens the balance panel.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LinePanel : MonoBehaviour
{
	private int trueIndex;
	/// <summary>
	/// The line drawn most recently; DelectLine removes only this one.
	/// </summary>
	private GameObject clone;
	private LineRenderer line;
	public GameObject target;
	/// <summary>
	/// Random button index that gets the round's selectTag; reused for the picture row and then for
	/// the word row.
	/// </summary>
	private int targetIndex;
	/// <summary>
	/// Name of the first button pressed in the current link; cleared after the second press.
	/// </summary>
	private string selectName;
	/// <summary>
	/// Correct links in the current round; the round ends when it reaches 2.
	/// </summary>
	private int trueCount;

	public List<Button> imageList = new List<Button>();
	public List<Button> wordList = new List<Button>();
	/// <summary>
	/// Completed rounds; it drives word choice, progress stars, statistics steps and the end at 5.
	/// </summary>
	private int level;
	private string levelName = "t";
	string resPath = "Sprites/Line/";

	private List<GameObject> clones = new List<GameObject>();
	/// <summary>
	/// Transforms of the buttons picked for the current link, never more than two; DrawLine reads
	/// them as line end points.
	/// </summary>
	private List<Transform> pointList = new List<Transform>();
	private List<int> selectList = new List<int>();
	/// <summary>
	/// Words already used this game, in the order they were chosen; later rounds replay them from
	/// this list.
	/// </summary>
	private List<string> selectedList = new List<string>();
	/// <summary>
	/// An image press clears upClickEnabled and sets downClickEnbled, and a word press does the
	/// reverse, so each link takes one button from each side.
	/// </summary>
	bool upClickEnabled = true;
	bool downClickEnbled = true;
	/// <summary>
	/// Names of buttons already linked correctly; presses on them are ignored until
	/// InitImageAndWord removes the names for a replayed word.
	/// </summary>
	private List<string> oldList = new List<string>();

	void Start()
	{
		ResLoadingManager.Instance.HideLoadingImg();
		ResLoadingManager.Instance.ShowLRImage(true,true);
		ShuShuFunc("bplay_item_s1");
		for (int i = 0; i < imageList.Count; i++)
		{
			Button _btn = imageList[i];
			if (_btn != null)
			{
				// Copies the loop counter, because a C# for loop shares one variable across
				// iterations and the closure would otherwise see its final value.
				int index = i;
				_btn.onClick.AddListener(() =>
				{
					UpButton(_btn, index);
				});
			}
		}

		for (int i = 0; i < wordList.Count; i++)
		{
			Button _btn = wordList[i];
			if (_btn != null)
			{
				int index = i;
				_btn.onClick.AddListener(() =>
				{
					DownButton(_btn, index);
				});
			}
		}
		InitImageAndWord();
		PlayAudio();
		// Every click handler fetches this component with GetComponent, so it has to be added
		// before the first press.
		gameObject.AddComponent<Pinyin_GuideManager>();
		gameObject.GetComponent<Pinyin_GuideManager>().Init(true, PlayAudio);
	}

	void ShuShuFunc(string stepName)
	{
		JsonData jsonData = new JsonData();
		jsonData["sec_id"] = AppConst.sec_id.ToString();
		jsonData["item_id"] = AppConst.item_id.ToString();
		jsonData["trial"] = AppConst.trial;
		NativeManager.TAStatisticFunc(stepName, jsonData);
	}

	void InitImageAndWord()
    {
		var words = WordListInfo.GetWordList(AppConst.sec_id);
		// Up to section 6, only the first half of the word list can be chosen: with 10 words,
		// amount is 5 and indices 0 to 4 are eligible.
		int amount = words.Count / 2;
		if (AppConst.sec_id > 6)
		{
			amount = words.Count;
		}
		levelName = words[Random.Range(0, amount)];
		// Unity's integer Random.Range excludes the upper bound, so the tag is 1 or 2.
		int selectTag = Random.Range(1, 3);
		Debug.Log(level);
		// The first amount rounds pick new unused words; later rounds repeat earlier words in
		// order (from the first again after the last) and clear their matched names so they can be
		// matched again.
		if (level < amount)
		{
			// Ends only while an unused word remains among the first amount entries; one word is
			// added per round and level stays below amount here, so one remains if the entries are
			// distinct.
			while (selectedList.Contains(levelName))
			{
				levelName = words[Random.Range(0, amount)];
			}
			selectedList.Add(levelName);
		}
		else
        {
			// With amount 3, level 3 replays selectedList[0] and level 4 replays selectedList[1].
			levelName = selectedList[(level - amount) % selectedList.Count];
			oldList.Remove(levelName+"1");
			oldList.Remove(levelName+"2");
		}


		//图片区
		targetIndex = Random.Range(0, imageList.Count);
		for (int i = 0; i < imageList.Count; i++)
		{
			if (i == targetIndex)
			{
				InitTrueImage(i, selectTag);
			}
			else
			{
				int tempTag = Random.Range(1, 3);
				// With only tags 1 and 2, this leaves each non-target button with the opposite
				// tag, so each side holds one button per tag.
				while (tempTag == selectTag)
				{
					tempTag = Random.Range(1, 3);
				}
				InitTrueImage(i, tempTag);
			}
		}
		//字母区
		targetIndex = Random.Range(0, wordList.Count);
		for (int i = 0; i < wordList.Count; i++)
		{
			if (i == targetIndex)
			{
				InitTrueSelectWord(i, selectTag);
			}
			else
			{
				int tempTag = Random.Range(1, 3);
				while (tempTag == selectTag)
				{
					tempTag = Random.Range(1, 3);
				}
				InitTrueSelectWord(i, tempTag);
			}
		}
	}

	/// <summary>
	/// Loads "line_"+levelName+tag from the section's bundle; the button is renamed only when the
	/// sprite arrives, so it keeps its old name until then.
	/// </summary>
	void InitTrueImage(int imageIndex, int targetTag)
	{
		Image imageListImage = imageList[imageIndex].transform.Find("Image").GetComponent<Image>();
		ResourceManager.Instance.LoadSprite("PYLevel" + AppConst.sec_id, new string[] { "line_" + levelName + targetTag }, (objs) =>
		{
			if (objs.Length == 0) return;
			var spriteObj = objs[0] as Sprite;
			if (spriteObj == null) return;
			if (imageListImage == null) return;
			imageListImage.GetComponent<Image>().sprite = spriteObj;
			imageListImage.GetComponent<Image>().SetNativeSize();
			imageList[imageIndex].transform.name = levelName + targetTag;
			imageList[imageIndex].transform.localScale = Vector3.one;
		});
	}

	void InitFlaseImage(int imageIndex, int targetTag, List<string> selectWordList)
	{
		int selectIndex = Random.Range(0, selectWordList.Count);
		while (selectList.Contains(selectIndex) || selectWordList[selectIndex].Equals(levelName + targetTag))
		{
			selectIndex = Random.Range(0, selectWordList.Count);
		}
		selectList.Add(selectIndex);

		Image imageListImage = imageList[imageIndex].transform.Find("Image").GetComponent<Image>();
		ResourceManager.Instance.LoadSprite("PYLevel" + AppConst.sec_id , new string[] { "line_" + selectWordList[selectIndex] }, (objs) =>
		{
			if (objs.Length == 0) return;
			var spriteObj = objs[0] as Sprite;
			if (spriteObj == null) return;
			if (imageListImage == null) return;
			imageListImage.sprite = spriteObj;
			imageListImage.SetNativeSize();
			imageList[imageIndex].transform.name = selectWordList[selectIndex];
			imageList[imageIndex].transform.localScale = Vector3.one;
			if (selectList.Count == imageList.Count - 1)
			{
				targetIndex = Random.Range(0, wordList.Count);
				for (int j = 0; j < wordList.Count; j++)
				{
					if (j == targetIndex)
					{
						InitTrueSelectWord(j, targetTag);
					}
					else
					{
						int tempTag = Random.Range(1, 3);
						while (tempTag == targetTag)
						{
							tempTag = Random.Range(1, 3);
						}
						InitTrueSelectWord(j, tempTag);
					}
				}
			}
		});
	}

	/// <summary>
	/// Word buttons take the same levelName+tag name as the matching picture, which is what the
	/// click handlers compare.
	/// </summary>
	void InitTrueSelectWord(int selectWordIndex, int targetTag)
	{
		Image wordListImage = wordList[selectWordIndex].transform.Find("Word").GetComponent<Image>();
		ResourceManager.Instance.LoadSprite("PYLevel" + AppConst.sec_id, new string[] { "pinyin_" + levelName + targetTag }, (objs) =>
		{
			if (objs.Length == 0) return;
			var spriteObj = objs[0] as Sprite;
			if (spriteObj == null) return;
			if (wordListImage == null) return;
			wordListImage.sprite = spriteObj;
			wordListImage.SetNativeSize();
			wordList[selectWordIndex].transform.name = levelName + targetTag;
			wordList[selectWordIndex].transform.localScale = Vector3.one;
		});
	}

	void InitFlaseSelectWord(int selectWordIndex, List<string> selectWordList)
	{
		int tempIndex = Random.Range(0, selectList.Count);
		Debug.Log("line_p_" + selectWordList[selectList[tempIndex]]);
		int selectListValue = selectList[tempIndex];
		selectList.RemoveAt(tempIndex);
		Image wordListImage = wordList[selectWordIndex].transform.Find("Word").GetComponent<Image>();
		ResourceManager.Instance.LoadSprite("PYResLine", new string[] { "line_p_" + selectWordList[selectListValue] }, (objs) =>
		{
			if (objs.Length == 0) return;
			var spriteObj = objs[0] as Sprite;
			if (spriteObj == null) return;
			if (wordListImage == null) return;
			wordListImage.sprite = spriteObj;
			wordListImage.SetNativeSize();
			wordList[selectWordIndex].transform.name = selectWordList[selectListValue];
			wordList[selectWordIndex].transform.localScale = Vector3.one;
		});
	}

	void PlayAudio()
	{
		// Plays the "line" instruction as an Operate sound; Start also passes this method to the
		// guide manager.
		SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] {"line"}, SoundType.Operate);
	}

	void DrawLine()
	{
		// Draws only when a link has both ends, copying target under this panel and joining the
		// two buttons at z 0.
		if (pointList.Count == 2)
		{
			clone = Instantiate(target, target.transform.position, Quaternion.identity, transform);
			if (clone != null)
			{
				Debug.Log("划线");
				clones.Add(clone);
			}
			line = clone.GetComponent<LineRenderer>();
			line.startColor = Color.white;
			line.endColor = Color.white;
			line.startWidth = 0.05f;
			line.endWidth = 0.05f;
			line.positionCount = pointList.Count;
			for (int i = 0; i < pointList.Count; i++)
			{
				line.SetPosition(i, new Vector3(pointList[i].position.x, pointList[i].position.y, 0));
			}
		}
	}

	/// <summary>
	/// Handles a picture press: the first press of a link records its name, and the second compares
	/// names, draws the line and either keeps it or removes it a second later.
	/// </summary>
	void UpButton(Button button, int btnIndex)
	{
		if (oldList.Contains(button.gameObject.name))
		{
			return;
		}
		if (!upClickEnabled)
		{
			return;
		}

		upClickEnabled = false;
		downClickEnbled = true;

		gameObject.GetComponent<Pinyin_GuideManager>().Reset();

		if (pointList.Count < 2)
		{
			// The pressed button stays non-interactable while it is part of a link; DelectLine or
			// CleanAllLine turns it back on.
			button.interactable = false;
			pointList.Add(button.transform);
			if (pointList.Count == 2)
			{
				DrawLine();
				if (selectName.Equals(button.gameObject.name))
				{
					Debug.Log("true");
					oldList.Add(selectName);
					// Range(2, 4) picks sound_success2 or sound_success3; the round bookkeeping
					// waits until this sound finishes.
					SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_success" + Random.Range(2, 4) }, SoundType.Effect, false, () =>
					{
						trueCount++;
						pointList.Clear();
						upClickEnabled = true;
						downClickEnbled = true;
						if (trueCount == 2)
						{
							trueCount = 0;
							level += 1;
							GameObject.Find("GameProgressBar").GetComponent<GameProgressBar>().SetStarsShowCout(level);
							// Levels 1 to 3 report steps s2 to s4, and level 5 reports s5.
							if (level < 4)
							{
								ShuShuFunc("bplay_item_s" + (level + 1));
							}
							else if (level == 5)
							{
								ShuShuFunc("bplay_item_s5");
							}
							if (level == 5)
                            {
								Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
							}
							if (level == 5)
                            {
								// The return skips setting up another round, so level 5 ends the
								// game after a two-second delay.
								Invoke("EndPanel", 2);
								return;
							}
							gameObject.GetComponent<Pinyin_GuideManager>().Reset();
							Invoke("CleanAllLine", 1);
							// Both run one second later, clearing the old lines before the new
							// round renames the buttons.
							Invoke("InitImageAndWord", 1);
						}
					});
				}
				else
				{
					Debug.Log("false");
					SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_wrong" + Random.Range(1, 3) }, SoundType.Effect);
					// Both sides stay locked until DelectLine has removed the wrong line.
					upClickEnabled = false;
					downClickEnbled = false;
					Invoke("DelectLine", 1);
				}
				selectName = null;
			}
			else
			{
				selectName = button.gameObject.name;
			}
		}
	}

	/// <summary>
	/// Mirrors UpButton for word presses with the two flags swapped; the final EndPanel delay is
	/// one second here instead of two.
	/// </summary>
	void DownButton(Button button, int btnIndex)
	{
		if (oldList.Contains(button.gameObject.name))
		{
			return;
		}
		if (!downClickEnbled)
		{
			return;
		}

		downClickEnbled = false;
		upClickEnabled = true;

		gameObject.GetComponent<Pinyin_GuideManager>().Reset();

		if (pointList.Count < 2)
		{
			button.interactable = false;
			pointList.Add(button.transform);
			if (pointList.Count == 2)
			{
				DrawLine();
				if (selectName.Equals(button.gameObject.name))
				{
					Debug.Log("true");
					oldList.Add(selectName);
					SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_success" + Random.Range(2, 4) }, SoundType.Effect, false, () =>
					{
						trueCount++;
						pointList.Clear();
						upClickEnabled = true;
						downClickEnbled = true;
						if (trueCount == 2)
						{
							trueCount = 0;

							level += 1;
							GameObject.Find("GameProgressBar").GetComponent<GameProgressBar>().SetStarsShowCout(level);
							if (level < 4)
							{
								ShuShuFunc("bplay_item_s" + (level + 1));
							}
							else if (level == 5)
							{
								ShuShuFunc("bplay_item_s5");
							}

							if (level == 5)
							{
								Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
							}
							if (level == 5)
                            {
								Invoke("EndPanel", 1);
								return;
							}
							gameObject.GetComponent<Pinyin_GuideManager>().Reset();

							Invoke("CleanAllLine", 1);
							Invoke("InitImageAndWord", 1);
						}
					});
				}
				else
				{
					Debug.Log("false");
					SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_wrong" + Random.Range(1, 3) }, SoundType.Effect);
					upClickEnabled = false;
					downClickEnbled = false;
					Invoke("DelectLine", 1);
				}
				selectName = null;
			}
			else
			{
				selectName = button.gameObject.name;
			}
		}
	}

	/// <summary>
	/// Runs after a wrong link, when pointList holds both picks; it removes that line and frees
	/// both buttons for another try.
	/// </summary>
	private void DelectLine()
	{
		clones.Remove(clone);
		Destroy(clone);
		for (int i = 0; i < pointList.Count; i++)
		{
			pointList[i].GetComponent<Button>().interactable = true;
		}
		pointList.Clear();
		upClickEnabled = true;
		downClickEnbled = true;
	}

	private void CleanAllLine()
	{
		// Indexes both lists with the same counter, so imageList needs at least as many buttons as
		// wordList.
		for (int i = 0; i < wordList.Count; i++)
		{
			wordList[i].interactable = true;
			imageList[i].interactable = true;
		}
		foreach (GameObject item in clones)
		{
			Destroy(item);
		}
		clones.Clear();
	}

	void EndPanel()
	{
		NativeManager.StatisticFunc("LineEnd",AppConst.sec_id.ToString());
		PanelManager.Instance.OpenPanel("PYPrefabs", "BalancePanel",(go) => {
			// Unity's null check skips cleanup if this panel was destroyed before the balance
			// panel finished opening.
			if( this == null) return;
			CleanAllLine();
		});
	}
}
