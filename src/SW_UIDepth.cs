/*
 * Sets a sorting order once at Start: on a Canvas with override sorting, added if missing, when
 * isUI is set, otherwise on every child Renderer.
 */
using UnityEngine;

public class SW_UIDepth : MonoBehaviour
{
	public int order;
	public bool isUI = true;

	void Start()
	{
		if(isUI)
		{
			Canvas canvas = GetComponent<Canvas>();
			if(canvas == null)
			{
				canvas = gameObject.AddComponent<Canvas>();
			}
			canvas.overrideSorting = true;
			canvas.sortingOrder = order;
		}
		else 
		{
			foreach(Renderer render in GetComponentsInChildren<Renderer>())
			{
				render.sortingOrder = order;
			}
		}
	}
}
