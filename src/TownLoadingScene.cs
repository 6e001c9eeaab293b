/*
 * Shows a rotating town loading backdrop for three seconds, then opens the next scene based on
 * AppConst.sec_id. A coroutine turns the layers at different speeds until the object goes away.
 * Init then routes to TownFitting, to the section's own scene, or to a group menu.
 */
using UnityEngine;

public class TownLoadingScene : MonoBehaviour
{
	private string sceneName = "";

	public GameObject farGO;

	public GameObject houseGO;

	public GameObject RoadGO;

	public GameObject nearGO;

	public GameObject cloudGO;

	private float farTurnZ;

	private float houseTurnZ;

	private float roadTurnZ;

	private float nearTurnZ;

	private void Start()
	{
		StartCoroutine(RotateFunc());
		Invoke("Init", 3f);
	}

	/// <summary>
	/// Each frame, Rotate turns the layers about z in degrees: far at 1, houses at 15 and road at
	/// 16 degrees per second.
	/// </summary>
	private System.Collections.IEnumerator RotateFunc()
	{
		while (true)
		{
			farTurnZ += Time.deltaTime;
			farGO.transform.Rotate(Vector3.forward * Time.deltaTime);
			houseTurnZ += Time.deltaTime * 15f;
			houseGO.transform.Rotate(Vector3.forward * Time.deltaTime * 15f);
			roadTurnZ += Time.deltaTime * 16f;
			RoadGO.transform.Rotate(Vector3.forward * Time.deltaTime * 16f);
			nearTurnZ += Time.deltaTime * 17f;
			yield return null;
		}
	}

	/// <summary>
	/// Runs once through Invoke after 3 seconds. The first two branches match HonorManager.Restart.
	/// Values above 8 set cate_id to 1 and open the group menu with both side images off.
	/// </summary>
	private void Init()
	{
		if (AppConst.sec_id <= 7)
		{
			UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownFitting", delegate
			{
				UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(l: true, r: true);
			});
		}
		else if (AppConst.sec_id == 8)
		{
			UnitySingleton<LoadSceneManager>.Instance.OpenScene(TownSceneNameManager.GetSceneName(), delegate
			{
				UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(l: true, r: true);
			});
		}
		else
		{
			AppConst.cate_id = 1;
			UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYGroupMenuScene", delegate
			{
				UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(l: false, r: false);
			});
		}
	}
}
