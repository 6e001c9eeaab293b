/*
 * Builds a 30-slot gift wall from flags saved in PlayerPrefs, and asks the native layer from its
 * tip panel whether the next section is unlocked. Start wires the buttons and then runs Init once.
 * Init picks the claimed (yellow) or unclaimed (gray) template for each slot and loads its sprite
 * asynchronously through InitSprite. The tip button advances the shared AppConst.sec_id and sends
 * a get_one_lock_status request naming this GameObject and NativeCallBackFunc. The native reply to
 * that request sets the trial flag and opens the game scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class CardCongGift : MonoBehaviour
{
    public GameObject grayItem;
    public GameObject yellowItem;
    public Transform svContent;
    public GameObject backBtn;
    public GameObject tip;

    void Start()
    {
        // Tapping the tip overlay itself closes it, while its child Button sends the unlock
        // request below.
        tip.GetComponent<Button>().onClick.AddListener(() => { tip.SetActive(false); });
        backBtn.GetComponent<Button>().onClick.AddListener(Home);
        tip.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => 
        {
            // sec_id cycles through 1..12: 5 becomes 6, 11 becomes 12, and 12 (or anything larger)
            // wraps to 1.
            if(AppConst.sec_id<12) {
                AppConst.sec_id++;
            } else {
                AppConst.sec_id=1;
            }
            JsonData json = new JsonData();
            json["type"] = "get_one_lock_status";
            // obj_name and func_name tell the native side where to deliver the reply, so renaming
            // this GameObject or NativeCallBackFunc breaks the callback.
            json["obj_name"] = gameObject.name;
            json["func_name"] = "NativeCallBackFunc";
            json["data"] = new JsonData();
            json["data"]["cate_id"] = AppConst.cate_id.ToString();
            json["data"]["sec_id"] = AppConst.sec_id.ToString();

            string jsonStr = json.ToJson();
            Debug.Log(jsonStr);
            NativeManager.callNativeFunc(jsonStr);
        });
        Init();
    }

    void Init() {
        // Slots are numbered 1 to 30 and read the PlayerPrefs keys RZKGift1..RZKGift30; only the
        // exact string "true" counts as claimed, so an unset key shows a gray slot.
        for (int i = 1; i <= 30; i++)
        {
            if(PlayerPrefs.GetString("RZKGift"+i).Equals("true")) {
                //已经领取
                GameObject item = Instantiate<GameObject>(yellowItem, svContent);
                item.name = "item"+i;
                item.SetActive(true);
                item.GetComponent<Button>().onClick.AddListener(() => { ClickGift(2); });
                
                int index = i;
                // The image stays hidden at scale zero until its sprite arrives; InitSprite
                // restores scale one only when loading succeeds, so a failed load leaves the
                // slot's image invisible.
                item.transform.Find("Image").localScale = Vector3.zero;
                InitSprite("RZKGift", "gift_"+index, item.transform.Find("Image").gameObject, null);
            }else {
                //没有领取
                GameObject item = Instantiate<GameObject>(grayItem, svContent);
                item.name = "item"+i;
                item.SetActive(true);
                // Unclaimed slots open the tip panel and play click sound 1, while claimed slots
                // only play sound 2.
                item.GetComponent<Button>().onClick.AddListener(() => { tip.SetActive(true);ClickGift(1); });
                
                int index = i;
                item.transform.Find("Image").localScale = Vector3.zero;
                InitSprite("RZKGift", "gift_"+index+"_2", item.transform.Find("Image").gameObject, null);
            }
        }
    }

    /// <summary>
    /// Loads one sprite by name from the given bundle; on arrival it is set on go's Image at native
    /// size, the scale is restored and the optional callback runs.
    /// </summary>
    void InitSprite(string abName, string assetName, GameObject go, System.Action callback = null) {
		UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { assetName }, delegate (UnityEngine.Object[] obj) {
			// Unity's overloaded == is true once this component is destroyed, for example after a
			// scene change that happens before the load finishes, so the result is dropped.
			if (this == null) {
				return;
			}

			if (obj.Length == 0) {
				return;
			}

			Sprite sp = obj[0] as Sprite;

			if (sp == null) {
				return;
			}

            go.GetComponent<Image>().sprite = sp;
            go.GetComponent<Image>().SetNativeSize();
            go.transform.localScale = Vector3.one;
			if (callback != null) {
				callback();
			}
		});
	}

    void Home() {
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("CardCongMenu", () => {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false,false);
        });
    }

    /// <summary>
    /// index selects the clip name, so 1 plays click_gift1 and 2 plays click_gift2.
    /// </summary>
    void ClickGift(int index) {
        UnitySingleton<SoundManager>.Instance.PlaySound("RZKSounds", new string[] { "click_gift" + index }, SoundType.Operate, false, null);
    }

    /// <summary>
    /// Reached only through the native reply; content must be JSON containing a type field, and
    /// anything else is ignored.
    /// </summary>
    void NativeCallBackFunc(String content){
        Debug.Log("CallBack------------"+content);
        if(content!=null && content.Contains("type")){
            JsonData data = JsonMapper.ToObject(content);
            if(data != null){
                Debug.Log("Json");
                if("cb_get_one_lock_status".Equals((string)data["type"])){
                    // A status of success sets trial to "0" and trial sets it to "1". Any other
                    // status picks a random sec_id from 1 to 4 (Range's int upper bound is
                    // exclusive), leaves trial unchanged and still opens the game.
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
                    }else{
                        AppConst.sec_id = UnityEngine.Random.Range(1, 5);
                        UnitySingleton<LoadSceneManager>.Instance.OpenScene("CardCongGame", () => {
                            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                        });
                    }
                }
            }
        }
    }
}
