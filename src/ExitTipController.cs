/*
 * Handles the Android back key as a double-press exit. The first press loads an "ExitTip" prefab
 * from the current town's bundle and keeps it for two seconds before fading it out. A second press
 * before that cycle resets quits the application. homeBtn separately returns to the town menu
 * scene.
 */
using UnityEngine;

public class ExitTipController : MonoBehaviour
{
	/// <summary>
	/// Number of back presses in the current tip cycle: 0 means idle, 1 means the tip is showing
	/// and 2 quits.
	/// </summary>
	private int tipCount;

	/// <summary>
	/// Seconds left before the tip starts fading; exactly 2 marks the first frame of a cycle.
	/// </summary>
	private float timer;

	private GameObject tipGO;

	private void Start()
	{
		tipCount = 0;
		timer = 2f;
	}

	private void Update()
	{
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
		{
			tipCount++;
		}
		if (tipCount == 1)
		{
			// The timer is still exactly 2 only on the first frame after a press, so the prefab is
			// requested once; the decrement here moves it off 2 so later frames count down
			// instead.
			if (timer == 2f)
			{
				// The y offset uses integer division: on a 1080-pixel-high screen it is 100 - 540
				// = -440, near the bottom edge.
				InitPrefab(TownSceneNameManager.GetBundleName(), "ExitTip", tipGO, base.transform, new Vector3(0f, 100f - Screen.height / 2, 0f), Vector3.one);
				timer -= Time.deltaTime;
				return;
			}
			if (timer < 0f)
			{
				// The prefab loads through a callback, so tipGO can still be null here; the fade
				// then ends at once and the cycle resets.
				if (tipGO != null && tipGO.transform.GetComponent<CanvasGroup>().alpha > 0f)
				{
					// At 0.05 per frame, the tip fades from full alpha to zero in about 20 frames.
					tipGO.transform.GetComponent<CanvasGroup>().alpha -= 0.05f;
					return;
				}
				tipCount = 0;
				timer = 2f;
				Object.Destroy(tipGO);
			}
			else
			{
				timer -= Time.deltaTime;
			}
		}
		else if (tipCount == 2)
		{
			Application.Quit();
		}
	}

	public void homeBtn()
	{
		NativeManager.StatisticFunc("BackClick", "progress2");
		UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", delegate
		{
			UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(l: false, r: false);
		});
	}

	private void InitPrefab(string abName, string assetName, GameObject go, Transform parentTran, Vector3 goLocalPos, Vector3 goLocalScale)
	{
		UnitySingleton<ResourceManager>.Instance.LoadPrefab(abName, assetName, delegate(Object[] objs)
		{
			if (objs.Length != 0)
			{
				GameObject x = objs[0] as GameObject;
				// The comparison with this uses Unity's overloaded equality, so nothing is created
				// if this component was destroyed before loading finished.
				if (!(x == null) && !(this == null))
				{
					go = Object.Instantiate(x);
					go.transform.SetParent(parentTran);
					go.transform.localPosition = goLocalPos;
					go.transform.localScale = goLocalScale;
					tipGO = go;
				}
			}
		});
	}
}
