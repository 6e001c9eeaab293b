/*
 * Drives the end-of-round panel's Home, Restart and Next buttons and, in CardScene, the reply from
 * a native window. Init must run first: it stores the scene to load next, re-enables clicks and
 * snapshots AppConst.item_id, so Restart and Next work from that value rather than from any later
 * change. Each button disables clicking, so only the first press on a panel takes effect. In
 * CardScene, Next asks native code to open a window, and native answers by calling callBackFunc by
 * name on this GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;
using UnityEngine.UI;

public class SW_BalanceManager : MonoBehaviour
{
	public GameObject maskImage;
	private bool clickEnabled = true;
	private string nextSceneName;
	private int itemID;
	public void Init(string sceneName)
	{
		nextSceneName = sceneName;
		clickEnabled = true;
		itemID = AppConst.item_id;//记录一下当前可以单词的id
	}
	//返回主菜单
	public void Home()
	{
		if(clickEnabled)
		{
			clickEnabled = false;

			YY_Util.LoadScene("SubmenuScene");
		}
	}
	//重玩
	public void Restart()
	{
		if(clickEnabled)
		{
			clickEnabled = false;
			
			// Restores the snapshot so the replayed round reports the same item as before.
			AppConst.item_id = itemID;

			//统计的时候不是新的item，是一样的item
			
			JsonData jsonData = new JsonData();
			jsonData["sec_id"] = AppConst.sec_id.ToString();
			jsonData["item_id"] = AppConst.item_id.ToString();
			jsonData["trial"] = AppConst.trial;
			NativeManager.TAStatisticFunc("bplay_item_s1", jsonData);

			UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			
		}
	}
	//下一关
	public void Next()
	{
		if(clickEnabled)
		{
			clickEnabled = false;
			
			AppConst.item_id = itemID + 1;

			
			// The item is reported only when the new id is 2, 3 or 4.
			if(AppConst.item_id > 1 && AppConst.item_id < 5)
			{
				JsonData jsonData = new JsonData();
				jsonData["sec_id"] = AppConst.sec_id.ToString();
				jsonData["item_id"] = AppConst.item_id.ToString();
				jsonData["trial"] = AppConst.trial;
				NativeManager.TAStatisticFunc("bplay_item_s1", jsonData);
			}

			if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("CardScene"))
			{
				maskImage.transform.localScale = Vector3.one;
				//需要调用BalancePanel接口
				//关掉声音
				UnitySingleton<SoundManager>.Instance.StopSceneSound();

				//调用BalancePanel的接口
				JsonData jsondata = new JsonData()
				{
					["type"] = "open_native_window",
					["data"] = new JsonData()
				};
				jsondata["data"]["window_name"] = "book";//页面名称(必传)
				jsondata["data"]["sec_id"] = AppConst.sec_id;
				jsondata["data"]["item_id"] = AppConst.item_id;
				jsondata["data"]["cate_id"] = AppConst.cate_id;
				jsondata["data"]["trial"] = AppConst.trial;
				// obj_name and func_name tell native code where to send its reply, so renaming
				// this GameObject or callBackFunc breaks that reply.
				jsondata["obj_name"] = this.gameObject.name;//父节点名称(必传)
                jsondata["func_name"] = "callBackFunc";//回调函数名(必传)

				string jsonString = jsondata.ToJson();
                Debug.Log("openNativeWindow--------" + jsonString);//u3d回调给Native的json字符串

                NativeManager.callNativeFunc(jsonString);//调用Native接口并传参（json字符串）
			}
			else 
			{
				YY_Util.LoadScene(nextSceneName);
			}
		}
	}
	/// <summary>
	/// Handles native replies, JSON strings with a type field; strings without "type" are ignored.
	/// cb_open_native_window returns to the menu. cb_next_level saves progress when AppConst.trial
	/// is "0", then returns to the menu in CardScene or advances the item elsewhere.
	/// cb_complete_play only saves progress when trial is "0".
	/// </summary>
	private void callBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);//content接收native回传给U3D的json字符串
        if(content != null && content.Contains("type") == true)
        {
            JsonData jsonData = JsonMapper.ToObject(content);
			if(jsonData != null)
			{
				Debug.Log("Json");
				//收到的回调函数，并判断回调函数的回调类型（cb_open_native_window为打开native的窗口）
                if ("cb_open_native_window".Equals((System.String)jsonData["type"]))
                {	
					UnitySingleton<SoundManager>.Instance.PlayBackSound(SW_Const.abSound, "bgm_menu");
					Invoke("BackToMenu", 0.1f);
                }
				else if("cb_next_level".Equals((System.String)jsonData["type"]))
				{
					Debug.Log("BalancePanel NextLevel:" + AppConst.sec_id + "," + AppConst.item_id);//SceneSelect中，section未改变
					UnitySingleton<SoundManager>.Instance.PlayBackSound(SW_Const.abSound, "bgm_menu");
					Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
					if(scene.name.Equals("CardScene"))
					{
						if(AppConst.trial.Equals("0"))
						{
							Debug.Log("是支付进入");
							//是支付就要记录进度条
							SW_ProgressDataManager.SetProgressData();
							//关闭场景

							Invoke("BackToMenu", 0.1f);
						}
						else 
						{
							Debug.Log("不是支付进入");
							Invoke("BackToMenu", 0.1f);
						}
					}
					else 
					{
						//前进一关
						if(AppConst.trial.Equals("0"))
						{
							SW_ProgressDataManager.SetProgressData();//需要设置一下进度条
						}
						// Advances item_id from its current value, so both the report below and
						// the next scene see the following item.
						AppConst.item_id = AppConst.item_id + 1;

						JsonData jsonData1 = new JsonData();
						jsonData1["sec_id"] = AppConst.sec_id.ToString();
						jsonData1["item_id"] = AppConst.item_id.ToString();
						jsonData1["trial"] = AppConst.trial;
						NativeManager.TAStatisticFunc("bplay_item_s1", jsonData1);
						YY_Util.LoadScene(nextSceneName);
					}
					
				}
				else if("cb_complete_play".Equals((System.String)jsonData["type"]))
				{
					Scene scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
					if(scene.name.Equals("CardScene"))
					{
						if(AppConst.trial.Equals("0"))
						{
							//是支付就要记录进度条
							SW_ProgressDataManager.SetProgressData();

						}
					}
					else 
					{
						//统计完成进度的变化
						if(AppConst.trial.Equals("0"))
						{
							//是支付就要记录进度条
							SW_ProgressDataManager.SetProgressData();

						}
					}
				}
			}
        }
    }

	void BackToMenu()
	{
		YY_Util.LoadScene("SubmenuScene");
	}
}
