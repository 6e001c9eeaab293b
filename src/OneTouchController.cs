/*
 * Holds a static isTouch flag, starting true, with empty Unity hooks.
 */
using UnityEngine;

public class OneTouchController : MonoBehaviour
{
	public static bool isTouch = true;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
