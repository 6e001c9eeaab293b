using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A seat on the ship. It takes one dragged Duck: any duck when isArbitrarily is set (the ship
/// asks for a count), otherwise only the duck whose number is the seat's index.
/// </summary>
public class DuckDrop : MonoBehaviour, IDropHandler
{
	public delegate void DropComplete();

	public DropComplete OnDropComplete;

	public GameObject duckImg;

	public GameObject balloonImg;

	public GameObject circular;

	public int index;

	public bool isIn;

	// Set when the ship has all its ducks; no more are taken.
	public bool result;

	public bool isArbitrarily;

	// The seat was filled before the round began.
	public bool isAboard;

	public void OnDrop(PointerEventData eventData)
	{
		if (isIn || isAboard || result || eventData.pointerDrag == null)
		{
			return;
		}
		Duck duck = eventData.pointerDrag.GetComponent<Duck>();
		if (duck == null || !duck.isDrag || (!isArbitrarily && duck.num != index))
		{
			return;
		}
		// The dragged duck is hidden and shown sitting in the seat instead.
		duck.gameObject.SetActive(false);
		isIn = true;
		duckImg.SetActive(true);
		balloonImg.SetActive(duck.balloon.activeSelf);
		if (OnDropComplete != null)
		{
			OnDropComplete();
		}
	}

	public void SetAboard()
	{
		duckImg.SetActive(true);
		balloonImg.SetActive(true);
	}

	public void ShowCircular(bool active)
	{
		circular.SetActive(active && !isIn && !isAboard);
	}
}
