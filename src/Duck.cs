using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A bath duck with a numbered balloon. It swims to its place; in the counting round a tap sends
/// it away when its number is the next one (sureMoveIndex), and on the ship it is dragged onto a
/// DuckDrop seat.
/// </summary>
public class Duck : MonoBehaviour, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public delegate void LeaveComplete(int index);

	public LeaveComplete OnLevaeComplete;

	public delegate void Operation();

	public Operation OnOperation;

	public delegate void ShowSelect(bool active);

	public ShowSelect OnShowSelect;

	public GameObject balloon;

	public Image numImg;

	public List<Sprite> numList = new List<Sprite>();

	public int num;

	// The number that may leave next; ducks leave in the order 1, 2, 3...
	public int sureMoveIndex;

	public bool isDrag;

	private bool isArrive;

	private bool isLeave;

	private Vector3 startPos;

	public void SetNum(int n)
	{
		num = n;
		if (numList.Count > n)
		{
			numImg.sprite = numList[n];
		}
	}

	public void ShowBalloon(bool show)
	{
		balloon.SetActive(show);
	}

	/// <summary>
	/// Swims to local x in t seconds; only then can it be tapped or dragged.
	/// </summary>
	public void StartMove(float x, float t)
	{
		transform.DOLocalMoveX(x, t).OnComplete(() =>
		{
			startPos = transform.localPosition;
			isArrive = true;
		});
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (isDrag || !isArrive || isLeave)
		{
			return;
		}
		Operate();
		if (num != sureMoveIndex)
		{
			UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new[] { "error" }, SoundType.Scene);
			transform.DOShakePosition(0.5f, new Vector3(30, 0, 0));
			return;
		}
		isLeave = true;
		UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new[] { (num + 1).ToString() }, SoundType.Scene);
		// The balloon carries the duck up and out of the bath.
		transform.DOLocalMoveY(1500, 2).OnComplete(() =>
		{
			if (OnLevaeComplete != null)
			{
				OnLevaeComplete(num);
			}
		});
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!isDrag || !isArrive)
		{
			return;
		}
		Operate();
		if (OnShowSelect != null)
		{
			OnShowSelect(true);
		}
		SetDraggedPosition(eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!isDrag || !isArrive)
		{
			return;
		}
		SetDraggedPosition(eventData);
	}

	/// <summary>
	/// Only reached when no seat took the duck: a seat that takes it hides it first.
	/// </summary>
	public void OnEndDrag(PointerEventData eventData)
	{
		if (!isDrag || !isArrive)
		{
			return;
		}
		transform.localPosition = startPos;
		if (OnShowSelect != null)
		{
			OnShowSelect(false);
		}
	}

	private void Operate()
	{
		if (OnOperation != null)
		{
			OnOperation();
		}
	}

	private void SetDraggedPosition(PointerEventData eventData)
	{
		var rt = gameObject.GetComponent<RectTransform>();
		Vector3 pos;
		if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt, eventData.position, eventData.pressEventCamera, out pos))
		{
			rt.position = pos;
		}
	}
}
