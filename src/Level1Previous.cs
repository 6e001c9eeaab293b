/*
 * Drives a bath-time scene on its own MonoBehaviour: timed coroutines bring in the bathtub, water,
 * towel and sponge, then five cloned ducks move in one after another. When the last duck reports
 * leaving, the ducks are destroyed and nine cloned ships follow, each destroyed on completion
 * while the scrollbar grows. Ships one to five use distinct numbers from 0–4 with balloons. Ships
 * six and seven get one random entry and ships eight and nine get two. The ninth completion loads
 * MainLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Level1Previous : MonoBehaviour
{
	public delegate void WaitTimeCallback();

	public enum DuckType
	{
		MoveAndBalloon,
		Drag,
		DragAndballoon
	}

	private List<Duck> duckList = new List<Duck>();

	private List<int> alreadyStudy = new List<int>();

	public GameObject bathtub;

	public GameObject sponge;

	public GameObject towel;

	public GameObject water;

	public Duck duck;

	public Ship ship;

	public Button returnBtn;

	public Scrollbar scrollbar;

	public Image topImg;

	public Image downImg;

	private int curShipNum;

	private int duckIndex;

	private void Start()
	{
		StartCoroutine(DelaydCallback(0.5f, ShowBathtub));
		StartCoroutine(DelaydCallback(1f, ShowWater));
		returnBtn.onClick.AddListener(OnClickReturnBtn);
	}

	private void Update()
	{
	}

	private void OnClickReturnBtn()
	{
		SceneManager.LoadScene("MainLevel");
	}

	private void ShowBathtub()
	{
		bathtub.SetActive(value: true);
	}

	private void ShowSponge()
	{
		sponge.SetActive(value: true);
		InitDuck(DuckType.MoveAndBalloon);
	}

	private void ShowTowel()
	{
		towel.SetActive(value: true);
	}

	private void ShowWater()
	{
		water.SetActive(value: true);
		// The delays chain: water appears at 1 s and schedules the towel 1 s and the sponge 1.2 s
		// later, and the sponge starts the ducks.
		StartCoroutine(DelaydCallback(1f, ShowTowel));
		StartCoroutine(DelaydCallback(1.2f, ShowSponge));
	}

	private IEnumerator DelaydCallback(float time, WaitTimeCallback callback)
	{
		yield return new WaitForSeconds(time);
		callback();
	}

	private void InitDuck(DuckType type)
	{
		for (int i = 0; i < 5; i++)
		{
			GameObject obj = UnityEngine.Object.Instantiate(duck.gameObject);
			obj.SetActive(value: true);
			obj.transform.parent = base.gameObject.transform;
			obj.GetComponent<RectTransform>();
			// Every clone starts at the same spawn point; EndMove later sends each duck to its own
			// x.
			obj.transform.localPosition = new Vector3(2210f, -400f, 0f);
			obj.transform.localScale = new Vector3(1f, 1f, 1f);
			Duck component = obj.GetComponent<Duck>();
			switch (type)
			{
			case DuckType.MoveAndBalloon:
				component.SetNum(i);
				component.OnLevaeComplete = DuckLevaaeComplete;
				break;
			case DuckType.Drag:
				component.ShowBalloon(show: false);
				break;
			case DuckType.DragAndballoon:
				component.SetNum(i);
				break;
			}
			duckList.Add(component);
		}
		StartCoroutine(EndMove(0.5f));
	}

	/// <summary>
	/// Starts one duck every 0.5 s. Duck i targets x = -500 + 200·i, so the five ducks stop at
	/// -500, -300, -100, 100 and 300.
	/// </summary>
	private IEnumerator EndMove(float time)
	{
		yield return new WaitForSeconds(time);
		duckList[duckIndex].StartMove(-500 + duckIndex * 200, 5f);
		duckIndex++;
		if (duckList.Count > duckIndex)
		{
			StartCoroutine(EndMove(0.5f));
		}
	}

	private void DuckLevaaeComplete(int index)
	{
		// The reported index is zero-based, so index 4 (the fifth duck) becomes 5 and ends the
		// duck phase; every duck is told the new count.
		index++;
		for (int i = 0; i < duckList.Count; i++)
		{
			duckList[i].sureMoveIndex = index;
		}
		if (index == 5)
		{
			Debug.Log("结束");
			StartCoroutine(DelaydCallback(1f, EndPrevious));
		}
	}

	private void EndPrevious()
	{
		for (int i = 0; i < duckList.Count; i++)
		{
			UnityEngine.Object.DestroyObject(duckList[i].gameObject);
		}
		duckList.Clear();
		ship.gameObject.SetActive(value: true);
		scrollbar.size = 0.1f;
		int num = GetNum(alreadyStudy, 0, 5);
		alreadyStudy.Add(num);
		InitShip(num, new List<int>(), isBalloon: true);
	}

	private void InitShip(int num, List<int> haveNum, bool isBalloon)
	{
		GameObject shipGO = UnityEngine.Object.Instantiate(ship.gameObject);
		shipGO.transform.parent = base.gameObject.transform;
		shipGO.transform.localPosition = new Vector3(0f, 0f, 0f);
		shipGO.transform.localScale = new Vector3(1f, 1f, 1f);
		shipGO.SetActive(value: true);
		Ship newShip = shipGO.GetComponent<Ship>();
		newShip.SetInfo(num, haveNum, isBalloon);
		newShip.OnComplete = OnShipComplete;
	}

	private void OnShipComplete(GameObject obj)
	{
		curShipNum++;
		// Size starts at 0.1 and grows by 0.1 per completed ship, reaching 0.9 before the ninth
		// completion loads MainLevel.
		scrollbar.size = 0.1f * curShipNum + 0.1f;
		UnityEngine.Object.DestroyObject(obj);
		if (curShipNum == 9)
		{
			SceneManager.LoadScene("MainLevel");
			return;
		}
		if (curShipNum == 5 || curShipNum == 6)
		{
			StartAnim();
			List<int> list = new List<int>();
			list.Add(GetNum(list, 0, 5));
			InitShip(4, list, isBalloon: false);
			return;
		}
		if (curShipNum == 7 || curShipNum == 8)
		{
			StartAnim();
			List<int> list2 = new List<int>();
			list2.Add(GetNum(list2, 0, 5));
			list2.Add(GetNum(list2, 0, 5));
			InitShip(4, list2, isBalloon: false);
			return;
		}
		// Reached only for counts 1 to 4. Together with the pick in EndPrevious, this draws each
		// value 0–4 exactly once, so GetNum on alreadyStudy never runs out of free values.
		StartAnim();
		int num = GetNum(alreadyStudy, 0, 5);
		alreadyStudy.Add(num);
		InitShip(num, new List<int>(), isBalloon: true);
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

	private void StartAnim()
	{
		// Both images are reset before tweening, so each transition slides them apart from the
		// same start, from 1200 to 2000 above and below.
		topImg.transform.localPosition = new Vector3(0f, 1200f, 0f);
		downImg.transform.localPosition = new Vector3(0f, -1200f, 0f);
		topImg.transform.DOLocalMoveY(2000f, 1f);
		downImg.transform.DOLocalMoveY(-2000f, 1f);
	}
}
