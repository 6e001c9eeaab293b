using LitJson;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HonorManager : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	private bool isShow;

	public bool _touchFlag;

	public Button home;

	public Button restart;

	private void Start()
	{
		isShow = true;
		_touchFlag = false;
		home.onClick.AddListener(Home);
		restart.onClick.AddListener(Restart);
		base.transform.localScale = new Vector3(1f, 0f, 1f);
		home.gameObject.SetActive(value: false);
		restart.gameObject.SetActive(value: false);
	}

	private void Update()
	{
		if (base.transform.localScale.y < 1f)
		{
			base.transform.localScale += new Vector3(0f, 0.08f, 0f);
			return;
		}
		if (isShow)
		{
			isShow = false;
			base.transform.Find("Honor").gameObject.SetActive(value: true);
			string text = "";
			if (AppConst.sec_id == 2)
			{
				text = "velvaviadachu";
			}
			else if (AppConst.sec_id == 6)
			{
				text = "baiyitianshi";
			}
			else if (AppConst.sec_id == 4)
			{
				text = "xiaofangyingxiong";
			}
			else if (AppConst.sec_id == 3)
			{
				text = "dangaoshi";
			}
			else if (AppConst.sec_id == 5)
			{
				text = "youxiujingcha";
			}
			else if (AppConst.sec_id == 1)
			{
				text = "zuijiadianyuan";
			}
			else if (AppConst.sec_id == 7)
			{
				text = "kaguxuejia";
			}
			else
			{
				text = "yuhangyuan";
			}
			Debug.Log(text);
			base.transform.Find("Honor").GetComponent<SkeletonRenderer>().Skeleton.SetSkin(text);
			Invoke("showShareBtn", 1f);
		}
	}

	public void OnPointerDown(PointerEventData data)
	{
	}

	public void showShareBtn()
	{
		JsonData jsonData = new JsonData();
		jsonData["sec_id"] = AppConst.sec_id.ToString();
		jsonData["item_id"] = AppConst.item_id.ToString();
		jsonData["trial"] = AppConst.trial;
		NativeManager.TAStatisticFunc("bplay_item_s5", jsonData);
		home.gameObject.SetActive(value: true);
		restart.gameObject.SetActive(value: true);
	}

	private void Home()
	{
		NativeManager.StatisticFunc("BackClick", "progress3");
		UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", delegate
		{
			UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();
			UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(l: false, r: false);
		});
	}

	private void Restart()
	{
		WorkRoomController.isBack = false;
		WorkRoomController.iceFlag = false;
		WorkRoomController.groundFlag = false;
		WorkRoomController.desertFlag = false;
		WorkRoomController.seaFlag = false;
		BonePuzzleManager.BonePuzzleCount = 0;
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
	}
}
