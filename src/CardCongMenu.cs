/*
 * Section menu in which the button at position i leads to section i+1 once the native layer
 * confirms it is unlocked. Start stops all sound, sets the category, wires the buttons, requests
 * lock states and then starts background music. Every native request names this GameObject and
 * NativeCallBackFunc, which dispatches on the reply's type. When a native window closes, music
 * restarts and the locks are queried again. The all-locks reply updates the lock icons, and the
 * single-lock reply sets AppConst.trial before loading CardCongGame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;

public class CardCongMenu : MonoBehaviour {

	/// <summary>
	/// Array order defines sections: items[k] is section k+1, and both EnterScene and
	/// ResetLockStatus depend on this mapping.
	/// </summary>
	public Button[] items;
	public Button giftBtn;
	public Button userBtn;
	public Button homeBtn;

    void Start () {

		UnitySingleton<SoundManager>.Instance.StopAllSound();

		AppConst.cate_id = AppConst.cate_rzk;

		Debug.Log("MENU");
		UnitySingleton<ResLoadingManager>.Instance.HideLoadingImg();

		for (int i = 0; i < items.Length; i++)
        {
			// Copied on each iteration so every listener keeps its own number; capturing i
			// directly would pass items.Length+1 to every button.
			int btnIndex = i+1;
            items[i].onClick.AddListener(() => { EnterScene(btnIndex); });
        }

		homeBtn.onClick.AddListener(BackHome);
		giftBtn.onClick.AddListener(EnterGiftScene);
		userBtn.onClick.AddListener(()=>{
            OpenNativeWindow("user_center");
        });

		InitLock();

		UnitySingleton<SoundManager>.Instance.PlaySound("RZKSounds", new string[] { "background" }, SoundType.Scene, true, null);
	}

	/// <summary>
	/// Reports AppConst.sec_id as it is at call time, so it must run after the section is chosen,
	/// as EnterScene does.
	/// </summary>
	void ShuShuFunc() {
        JsonData json = new JsonData();
        json["sec_id"] = AppConst.sec_id.ToString();
        NativeManager.TAStatisticFunc("bplay_sec", json);
    }

	void EnterScene(int index) {	
		UnitySingleton<SoundManager>.Instance.PlaySound("RZKSounds", new string[] { "btn" }, SoundType.Effect, false, null);
		
		// sec_id is set before the statistics call and the lock request, and it keeps this value
		// afterwards.
		AppConst.sec_id = index;
		ShuShuFunc();
        JsonData json = new JsonData();
        json["type"] = "get_one_lock_status";
        json["obj_name"] = gameObject.name;
        json["func_name"] = "NativeCallBackFunc";
        json["data"] = new JsonData();
        json["data"]["cate_id"] = AppConst.cate_id.ToString();
        json["data"]["sec_id"] = AppConst.sec_id.ToString();

        string jsonStr = json.ToJson();
        Debug.Log(jsonStr);
        NativeManager.callNativeFunc(jsonStr);
    }

    void EnterGiftScene() {
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("CardCongGift", () => {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
        });
    }

	void BackHome() {
		UnitySingleton<GameManager>.Instance.Return(AppConst.cate_rzk);
    }

	/// <summary>
	/// All locks are shown first, so a section stays locked until the reply unlocks it, and any
	/// section missing from the reply remains locked.
	/// </summary>
	public void InitLock() {
		for (int i = 0; i < items.Length; i++)
        {
			items[i].transform.Find("Lock").gameObject.SetActive(true); //开启所有锁
		}
		JsonData json = new JsonData();
        json["type"] = "get_all_lock_status";
        json["obj_name"] = gameObject.name;
        json["func_name"] = "NativeCallBackFunc";
        json["data"] = new JsonData();
        json["data"]["cate_id"] = AppConst.cate_id.ToString();

        string jsonStr = json.ToJson();
        Debug.Log(jsonStr);
        NativeManager.callNativeFunc(jsonStr);
	}

	/// <summary>
	/// Stops scene music before opening the native window; the cb_open_native_window reply restarts
	/// it and queries the locks again.
	/// </summary>
	void OpenNativeWindow(string windowName){
        //停掉背景音乐
		UnitySingleton<SoundManager>.Instance.StopSceneSound();

        JsonData json = new JsonData();
        json["type"] = "open_native_window";
        json["data"] = new JsonData();
        json["data"]["window_name"] = windowName;
        json["data"]["cate_id"] = AppConst.cate_id;
        json["obj_name"] = gameObject.name;
        json["func_name"] = "NativeCallBackFunc";

        String jsonStr = json.ToJson();
        Debug.Log("openNativeWindow--------"+jsonStr);
        NativeManager.callNativeFunc(jsonStr);
    }

	void NativeCallBackFunc(String content){
        Debug.Log("CallBack------------"+content);
        if(content!=null && content.Contains("type")){
            JsonData data = JsonMapper.ToObject(content);
            if(data != null){
                Debug.Log("Json");
                if("cb_open_native_window".Equals((string)data["type"])){
                    UnitySingleton<SoundManager>.Instance.PlaySound("RZKSounds", new string[] { "background" }, SoundType.Scene, true, null);
					// Locks are queried again after a native window closes so the icons reflect
					// the state reported once the player returns.
					InitLock();
                }else if("cb_get_all_lock_status".Equals((string)data["type"])){
					ResetLockStatus(data["data"]["sec_list"]);
				}else if("cb_get_one_lock_status".Equals((string)data["type"])){
                    // Here, a status other than success or trial does nothing, so the player stays
                    // on the menu (the gift screen opens the game with a random section instead).
                    if (data["data"]["status"].Equals("success")){
                        AppConst.trial = "0";
                        UnitySingleton<LoadSceneManager>.Instance.OpenScene("CardCongGame", () => {
                            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                        });
                    }else if (data["data"]["status"].Equals("trial")){
                        AppConst.trial = "1";
                        UnitySingleton<LoadSceneManager>.Instance.OpenScene("CardCongGame", () => {
                            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                        });
                    }
                }
            }
        }
    }

	/// <summary>
	/// Each entry's sec_id is a 1-based string; "3" becomes index 2, so every value must lie in
	/// 1..items.Length. A status of success hides that lock, and any other status shows it.
	/// </summary>
	void ResetLockStatus(JsonData statusList) {
        for (int j = 0; j < statusList.Count; j++)
        {
            int seid = 0;
            int.TryParse((string)statusList[j]["sec_id"], out seid);
            seid--;
            if (((string)statusList[j]["status"]).Equals("success")) {
                items[seid].transform.Find("Lock").gameObject.SetActive(false);
            } else {
                items[seid].transform.Find("Lock").gameObject.SetActive(true);
            }
        }
    }
}
