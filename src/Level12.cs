/*
 * Runs a clock level in two modes. In round one, four random numerals are removed from the face
 * and must be placed back along with the minute and hour drops. Each later round has a wolf
 * announce a random hour, and the player turns a rotating hand until its angle lies within 15
 * degrees of that hour's entry in timeNumList. Spine animation and sound completion callbacks
 * chain the steps (OnPlaceComplete or OnRotAngles, then SetTime, then SetClock), with curLv,
 * placeNum and timeNum as shared state. Round 6 plays closing clips and shows the end panel.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class Level12 : SXBasePanel
{
	public List<TimeDrop> numList;

	public List<TimeDrag> numDragList;

	public GameObject selectBox;

	public GameObject minuteDropObj;

	public GameObject hourDropObj;

	public GameObject rotClock;

	public GameObject clockObj;

	public TimeDrop minuteDrop;

	public TimeDrop hourDrop;

	public SkeletonGraphic wolf;

	public List<Vector3> targetList;

	public GameObject minuteImage;

	private int placeNum;

	private int timeNum;

	public List<int> timeNumList;

	public SkeletonGraphic skeletonGraphic;

	public TimeDrag minuteDrag;

	public TimeDrag hourDrag;

	public override void Start()
	{
		base.Start();
		clockObj.SetActive(value: true);
		UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l12_begin" });
		for (int i = 0; i < numList.Count; i++)
		{
			numList[i].OnPlaceComplete = OnPlaceComplete;
		}
		// The hand drops report to the same handler as the numerals, so their successes also count
		// toward placeNum.
		minuteDrop.OnPlaceComplete = OnPlaceComplete;
		hourDrop.OnPlaceComplete = OnPlaceComplete;
		rotClock.GetComponent<Rotate>().OnRotAngles = OnRotAngles;
		wolf.gameObject.SetActive(value: false);
		skeletonGraphic.gameObject.SetActive(value: false);
		Begin();
	}

	public override void StartAnimComplete()
	{
		base.StartAnimComplete();
		UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l12_q01" }, SoundType.Scene, nextPlay: true);
	}

	/// <summary>
	/// Restores the first-round state: drop targets are re-enabled but emptied, and both hand
	/// pieces return to their start positions.
	/// </summary>
	public override void OnRestart()
	{
		base.OnRestart();
		curLv = 1;
		placeNum = 0;
		timeNum = 0;
		clockObj.SetActive(value: true);
		minuteDrop.Show(active: false);
		hourDrop.Show(active: false);
		minuteDrop.gameObject.SetActive(value: true);
		hourDrop.gameObject.SetActive(value: true);
		minuteDrag.ResetPosition();
		hourDrag.ResetPosition();
		Begin();
		UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l12_q01" }, SoundType.Scene, nextPlay: true);
	}

	private void Begin()
	{
		if (curLv == 1)
		{
			selectBox.SetActive(value: true);
			hourDropObj.SetActive(value: true);
			minuteDropObj.SetActive(value: true);
			rotClock.SetActive(value: false);
			minuteImage.SetActive(value: false);
			SetRandNum();
		}
		else
		{
			selectBox.SetActive(value: false);
			hourDropObj.SetActive(value: false);
			minuteDropObj.SetActive(value: false);
			rotClock.SetActive(value: true);
			minuteImage.SetActive(value: true);
		}
	}

	/// <summary>
	/// Picks four distinct indices in 0–11, since Random.Range excludes the upper bound. It hides
	/// those numerals and gives each one's sprite and number to the next drag piece in ascending
	/// index order. For example, picks 7, 2, 10 and 4 fill drag pieces 0–3 from the numerals at
	/// indices 2, 4, 7 and 10.
	/// </summary>
	private void SetRandNum()
	{
		List<int> list2 = new List<int>();
		for (int i = 0; i < 4; i++)
		{
			list2.Add(GetNum(list2, 0, 12));
		}
		int num = 0;
		for (int j = 0; j < numList.Count; j++)
		{
			if (list2.Contains(j))
			{
				numList[j].Show(active: false);
				numDragList[num].SetInfo(numList[j].image.sprite, numList[j].num);
				num++;
			}
		}
	}

	private void OnPlaceComplete(bool success)
	{
		if (success)
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "eliminate" });
			placeNum++;
			// Six matches the four hidden numerals plus the two hand drops; the round is scored
			// only after the celebration animation completes.
			if (placeNum == 6)
			{
				skeletonGraphic.gameObject.SetActive(value: true);
				skeletonGraphic.AnimationState.SetAnimation(1, "stand", loop: false).Complete += delegate
				{
					skeletonGraphic.gameObject.SetActive(value: false);
					SetFillAmount(curLv);
					curLv++;
					minuteDrop.gameObject.SetActive(value: false);
					hourDrop.gameObject.SetActive(value: false);
					clockObj.SetActive(value: false);
					UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l12_q02" }, SoundType.Scene, nextPlay: false, SetTime);
				};
			}
		}
		else
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "error" });
		}
	}

	/// <summary>
	/// After round five curLv is 6, so the clock6 and final result clips play in turn and then the
	/// end panel opens.
	/// </summary>
	private void SetTime()
	{
		if (curLv == 6)
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "clock6" }, SoundType.Scene, nextPlay: false, delegate
			{
				UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l12_result5" }, SoundType.Scene, nextPlay: false, HappyBritday);
			});
			return;
		}
		wolf.gameObject.SetActive(value: true);
		// curLv is 2 to 5 here, so the wolf uses targetList entries 0 to 3.
		wolf.transform.localPosition = targetList[curLv - 2];
		wolf.AnimationState.SetAnimation(1, "came", loop: false).Complete += delegate
		{
			wolf.AnimationState.SetAnimation(1, "stand", loop: true);
			switch (curLv)
			{
			case 2:
				timeNum = UnityEngine.Random.Range(6, 9);
				UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[2]
				{
					"l12_num" + timeNum,
					"l12_result1"
				}, SoundType.Scene, nextPlay: false, SetClock);
				break;
			case 3:
				timeNum = UnityEngine.Random.Range(9, 12);
				UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[2]
				{
					"l12_num" + timeNum,
					"l12_result2"
				}, SoundType.Scene, nextPlay: false, SetClock);
				break;
			case 4:
				// Range(12, 15) yields 12, 13 or 14, folded to 12, 1 or 2 so the hour stays on a
				// twelve-hour face.
				timeNum = UnityEngine.Random.Range(12, 15);
				if (timeNum > 12)
				{
					timeNum -= 12;
				}
				UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[2]
				{
					"l12_num" + timeNum,
					"l12_result3"
				}, SoundType.Scene, nextPlay: false, SetClock);
				break;
			case 5:
				timeNum = UnityEngine.Random.Range(3, 6);
				UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[2]
				{
					"l12_num" + timeNum,
					"l12_result4"
				}, SoundType.Scene, nextPlay: false, SetClock);
				break;
			}
		};
	}

	private void HappyBritday()
	{
		ShowEndPanel(base.gameObject.name, 12, "SmallList");
	}

	/// <summary>
	/// The rotating clock reappears only once the wolf's go animation completes, while the question
	/// and hour clips start at once.
	/// </summary>
	private void SetClock()
	{
		wolf.AnimationState.SetAnimation(1, "go", loop: false).Complete += delegate
		{
			clockObj.SetActive(value: true);
			selectBox.SetActive(value: false);
			hourDropObj.SetActive(value: false);
			minuteDropObj.SetActive(value: false);
			rotClock.SetActive(value: true);
			minuteImage.SetActive(value: true);
		};
		UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[2]
		{
			"l12_q03",
			timeNum.ToString()
		}, SoundType.Scene, nextPlay: true);
	}

	private void OnRotAngles(float angles)
	{
		Debug.Log("Angles:" + angles);
		if (GetResult(angles))
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "eliminate" });
			skeletonGraphic.gameObject.SetActive(value: true);
			skeletonGraphic.AnimationState.SetAnimation(1, "stand", loop: false).Complete += delegate
			{
				skeletonGraphic.gameObject.SetActive(value: false);
				// Snaps the rotating hand to the exact angle for the target hour, so the clock
				// shows the answer before it is hidden.
				rotClock.transform.localEulerAngles = new Vector3(0f, 0f, timeNumList[timeNum - 1]);
				SetFillAmount(curLv);
				curLv++;
				clockObj.SetActive(value: false);
				UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l12_q02" }, SoundType.Scene, nextPlay: false, SetTime);
			};
		}
		else
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "error" });
		}
	}

	/// <summary>
	/// Only the entry at timeNum - 1 can match, because the loop also requires i + 1 == timeNum. If
	/// that entry were 90, any angle strictly between 75 and 105 would pass.
	/// </summary>
	private bool GetResult(float angles)
	{
		for (int i = 0; i < timeNumList.Count; i++)
		{
			if (timeNumList[i] - 15f < angles && angles < timeNumList[i] + 15f && i + 1 == timeNum)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Redraws until the value is not in list, so list must leave at least one free value in [min,
	/// max) or the loop never ends.
	/// </summary>
	private int GetNum(List<int> list, int min, int max)
	{
		int num = UnityEngine.Random.Range(min, max);
		while (list.Contains(num))
		{
			num = UnityEngine.Random.Range(min, max);
		}
		return num;
	}
}
