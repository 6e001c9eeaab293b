/*
 * Drives the end-of-level panel: it spins a light, shows a medal sprite chosen by the scene
 * number, and offers share, home, restart and next. Share and Next send JSON requests to native
 * code, naming this object and callBackFunc as the reply target. For Next, the reply arrives in
 * callBackFunc, which advances the section and loads its scene when the native side returns
 * success or trial.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using Object = UnityEngine.Object;

public class EndPanelManager : MonoBehaviour {

	private string sourcePath = "";

	public GameObject light;

	// Use this for initialization
	void Start () {
		light.GetComponent<GORotateManager> ().speed = -150;
		light.GetComponent<GORotateManager> ().startAnimation ();

		InitUI ();
	}

	private void InitUI() {

		GameObject honor = transform.Find ("Honor").gameObject;
		// Scene number is read from the manager on the RockerBefore object, which must exist in
		// the loaded scene.
		int sceneNumber = GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ().sceneCount;

		UnitySingleton<ResourceManager>.Instance.LoadSprite("YYMenu",new string[]{"xunzhang_letter"+sceneNumber+"_1"},(Object[] objs)=>{
			if(objs.Length == 0)
			{
				return;
			}

			Sprite sp = objs[0] as Sprite;

			if(sp == null)
			{
				return;
			}


			if(honor == null)
			{
				return;
			}
			honor.GetComponent<Image>().sprite = sp;
			honor.GetComponent<Image>().SetNativeSize();
		});
	}

	public void Share(){
		JsonData json = new JsonData(); 

		json ["type"] = "share_wx";
		json ["obj_name"] = this.gameObject.name;
		json ["func_name"] = "callBackFunc";

		json ["data"] = new JsonData(); 

		json ["data"]["cate_id"]=AppConst.cate_id.ToString();
		json ["data"]["sec_id"]=AppConst.sec_id.ToString();

		string msg = json.ToJson();

		Debug.Log ("share--------" + msg);

		NativeManager.callNativeFunc (msg);
	}

	public void Home(){
		UnitySingleton<LoadSceneManager>.Instance.OpenScene ("YYGroupMenuScene",()=>{
			UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
		});
	}

	public void Restart(){
		int sceneNumber = GameObject.Find ("RockerBefore").GetComponent<LittleEnglishFindLetterManager> ().sceneCount;
		UnitySingleton<LoadSceneManager>.Instance.OpenScene ("YYScene"+sceneNumber,()=>{
			UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
		});
	}

	public void Next(){
		JsonData json = new JsonData(); 

		json ["type"] = "get_one_lock_status";
		json ["obj_name"] = this.gameObject.name;
		json ["func_name"] = "callBackFunc";

		json ["data"] = new JsonData();
		// Sections wrap after 6: section 6 requests section 1, any other requests sec_id + 1.
		if(AppConst.sec_id==6){
			json ["data"]["sec_id"] = "1";
		}else{
			json ["data"]["sec_id"] = (AppConst.sec_id+1).ToString();
		}
		json ["data"]["cate_id"] = AppConst.cate_id.ToString();

		string msg = json.ToJson();

		Debug.Log (msg);

		NativeManager.callNativeFunc (msg);
	}

	void callBackFunc(string content)  
	{  
		Debug.Log("CallBack------------"+content);  

		if(content != null && content.Contains("type")){
			JsonData json=JsonMapper.ToObject(content);
			// Only lock-status replies are handled; other types are ignored.
			if(json!=null && "cb_get_one_lock_status".Equals((string)json["type"])){
				// success and trial both advance sec_id with the same wrap after 6; trial stores
				// "1" instead of "0". Any other status leaves the panel unchanged.
				if(json["data"]["status"].Equals("success")){
					if(AppConst.sec_id==6){
						AppConst.sec_id = 1;
					}else{
						AppConst.sec_id++;
					}
					AppConst.trial="0";
					UnitySingleton<LoadSceneManager>.Instance.OpenScene ("YYScene"+ LetterType.getLetterSceneIndex (AppConst.sec_id),()=>{
						UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
					});
				}else if(json["data"]["status"].Equals("trial")){
					if(AppConst.sec_id==6){
						AppConst.sec_id = 1;
					}else{
						AppConst.sec_id++;
					}
					AppConst.trial="1";
					UnitySingleton<LoadSceneManager>.Instance.OpenScene ("YYScene"+ LetterType.getLetterSceneIndex (AppConst.sec_id),()=>{
						UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
					});
				}
			}
		}
	}
}
