/*
 * Runs a number level on a train in odd rounds and a plane in even rounds, both driven through the
 * vehicle field. Each round, ReStart gives the vehicle its callbacks and a puzzle. The vehicle's
 * completion callback scores the round and sets up the next until curLv passes totalLv. Rounds 1–2
 * ask for a spoken number to be clicked, rounds 3–4 mark one entry of a three-number group as
 * needing supply, and later rounds mark two.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Level2 : SXBasePanel
{
	public Train train;

	public AirPlane plane;

	private Vehicle vehicle;

	private Dictionary<int, List<int>> dictionary = new Dictionary<int, List<int>>();

	private List<int> randList = new List<int>();

	private int selectNum;

	private int curType;

	public override void Start()
	{
		base.Start();
		vehicle = new Vehicle();
		UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l02_begin" });
		// Keys 1–3 select overlapping three-number groups, used from round 3 on.
		dictionary.Add(1, new List<int> { 6, 7, 8 });
		dictionary.Add(2, new List<int> { 7, 8, 9 });
		dictionary.Add(3, new List<int> { 8, 9, 10 });
		InitData();
	}

	public override void StartAnimComplete()
	{
		base.StartAnimComplete();
		ReStart();
	}

	public override void OnRestart()
	{
		base.OnRestart();
		curLv = 1;
		selectNum = 0;
		curType = 0;
		randList.Clear();
		InitData();
		ReStart();
	}

	private void InitData()
	{
		if (curLv % 2 == 1)
		{
			vehicle = train;
			train.gameObject.SetActive(value: true);
			plane.gameObject.SetActive(value: false);
			curType = 0;
		}
		else
		{
			vehicle = plane;
			plane.gameObject.SetActive(value: true);
			train.gameObject.SetActive(value: false);
			curType = 1;
		}
	}

	private void ReStart()
	{
		vehicle.StartMove();
		// Assigning rather than adding keeps a single handler when the same vehicle is reused in a
		// later round.
		vehicle.OnClickOperation = OnOperation;
		vehicle.OnCompelete = OnCompelete;
		vehicle.SetCurLv(curLv);
		if (curLv < 3)
		{
			List<int> list = new List<int>();
			// The target comes from 6–10 and is recorded in randList, so round 2's target differs
			// from round 1's. The two distractors only avoid numbers already in this round's list.
			int num = GetNum(randList, 6, 11);
			list.Add(num);
			randList.Add(num);
			list.Add(GetNum(list, 6, 11));
			list.Add(GetNum(list, 6, 11));
			list.Sort();
			vehicle.SetClickNum(list, num);
			selectNum = num;
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[2]
			{
				"findNum",
				num.ToString()
			}, SoundType.Scene, nextPlay: true);
		}
		else if (curLv >= 3 && curLv <= 4)
		{
			vehicle.ShowNum();
			// For example, num2 = 2 and index = 1 select {7, 8, 9} and mark 8 as the one to
			// supply.
			int num2 = UnityEngine.Random.Range(1, 4);
			int index = UnityEngine.Random.Range(0, 3);
			List<NumInfo> list2 = new List<NumInfo>();
			for (int i = 0; i < dictionary[num2].Count; i++)
			{
				NumInfo numInfo = new NumInfo();
				numInfo.num = dictionary[num2][i];
				numInfo.supply = false;
				if (numInfo.num == dictionary[num2][index])
				{
					numInfo.supply = true;
				}
				list2.Add(numInfo);
			}
			vehicle.SetSupplyNum(list2);
			PlayNeedSound();
		}
		else
		{
			vehicle.ShowNum();
			int num3 = UnityEngine.Random.Range(1, 4);
			List<int> list3 = new List<int>();
			int index2 = UnityEngine.Random.Range(0, 3);
			list3.Add(index2);
			// A second index distinct from the first, so exactly two of the three entries are
			// marked.
			int num4 = GetNum(list3, 0, 3);
			list3.Add(num4);
			List<NumInfo> list4 = new List<NumInfo>();
			for (int j = 0; j < dictionary[num3].Count; j++)
			{
				NumInfo numInfo2 = new NumInfo();
				numInfo2.num = dictionary[num3][j];
				numInfo2.supply = false;
				if (list3.Contains(j))
				{
					numInfo2.supply = true;
				}
				list4.Add(numInfo2);
			}
			vehicle.SetSupplyNum(list4);
			PlayNeedSound();
		}
	}

	private void PlayNeedSound()
	{
		if (curType == 0)
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l02_q01" }, SoundType.Scene, nextPlay: true);
		}
		else
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[1] { "l02_q02" }, SoundType.Scene, nextPlay: true);
		}
	}

	private void OnOperation()
	{
		// Each vehicle click is passed on to the sound manager's ResetTime.
		UnitySingleton<SoundManager>.Instance.ResetTime();
	}

	private void OnCompelete()
	{
		SetFillAmount(curLv);
		curLv++;
		if (curLv > totalLv)
		{
			Debug.Log("结束");
			ShowEndPanel(base.gameObject.name, 2, "SmallList");
		}
		else
		{
			InitData();
			ReStart();
		}
	}

	private int GetNum(List<int> list, int min, int max)
	{
		int num = UnityEngine.Random.Range(min, max);
		while (list.Contains(num))
		{
			num = UnityEngine.Random.Range(min, max);
		}
		return num;
	}

	private List<int> RandomNum()
	{
		int index = UnityEngine.Random.Range(1, 4);
		return dictionary[index];
	}
}
