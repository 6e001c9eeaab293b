/*
 * Runs a six-card menu. On start it freezes every card animator from CardBtn1 to CardBtn6, asks
 * the native host for lock states, and starts a coroutine that plays one randomly chosen card at a
 * time. Each request goes out as JSON through NativeManager.callNativeFunc and names this
 * GameObject and "callBackFunc" so the host can reply. callBackFunc dispatches on the reply's
 * "type": an all-lock reply toggles each card's Lock child, and a single-lock reply re-requests
 * all locks and, on "success" or "trial", loads the card scene. cardClickFunc stores the card
 * index in static fields that DownloadRes reads later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Spine.Unity;
using Dou;
using DG.Tweening;

public class CardMenuManager : MonoBehaviour {

    private string sourcePath = "";
    /// <summary>
    /// Index (1–6) of the card the coroutine last played; it starts at 1, so the first pass freezes
    /// CardBtn1.
    /// </summary>
    private int animationTag = 1;

    void Start() {
        // Covers indices 1 to 6. GameObject.Find only finds active objects, so a missing or
        // inactive CardBtn makes GetComponent run on null and throw.
        for (int i = 1; i < 7; i++) {
            GameObject.Find("CardBtn" + i).GetComponent<Animator>().speed = 0;
        }
        initLock();
        StartCoroutine(cardAnimation());
    }

    /// <summary>
    /// Sends get_all_lock_status with cate_id, sec_id and item_id as strings under "data"; the
    /// answer arrives later in callBackFunc as cb_get_all_lock_status.
    /// </summary>
    public void initLock() {
        JsonData jsonData = new JsonData {
            ["type"] = "get_all_lock_status",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "callBackFunc",
            ["data"] = new JsonData()
        };
        jsonData["data"]["cate_id"] = AppConst.cate_id.ToString();
        jsonData["data"]["sec_id"] = AppConst.sec_id.ToString();
        jsonData["data"]["item_id"] = AppConst.item_id.ToString();

        string json = jsonData.ToJson();
        Debug.Log(json);
        NativeManager.callNativeFunc(json);
    }

    /// <summary>
    /// Each pass first stops the card played last, then draws 1–6 (the int upper bound of
    /// Random.Range is exclusive). A repeat draw waits one frame and draws again. Otherwise the new
    /// card plays state "CardBtn1" for 1.2 s and is frozen. Example: animationTag 3, draw 5:
    /// CardBtn3 speed 0, CardBtn5 plays 1.2 s, stops, and the next pass sets it to 0 again.
    /// </summary>
    IEnumerator cardAnimation() {
        while (true) {
            GameObject.Find("CardBtn" + animationTag).GetComponent<Animator>().speed = 0;
            int tag = Random.Range(1, 7);
            if (tag == animationTag) {
                yield return null;
            } else {
                animationTag = tag;
                GameObject cardGO = GameObject.Find("CardBtn" + animationTag);
                cardGO.GetComponent<Animator>().speed = 1;
                cardGO.GetComponent<Animator>().SetBool("IsPlay", true);
                cardGO.GetComponent<Animator>().Play("CardBtn1");
                cardGO.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
                yield return new WaitForSeconds(1.2f);
                cardGO.GetComponent<Animator>().speed = 0;
                cardGO.GetComponent<Animator>().SetBool("IsPlay", false);
                yield return null;
            }
        }
    }

    /// <summary>
    /// Stores the card in two static fields, e.g. cardIndex 4 gives sceneId 4 and pra_item_id
    /// "2_4", then asks the host about this one card via prac_id. Whether the scene opens is
    /// decided later in callBackFunc.
    /// </summary>
    public void cardClickFunc(int cardIndex) {
        CardPracticeManager.sceneId = cardIndex;
        PricticeMenuManager.pra_item_id = "2_" + cardIndex;
        JsonData jsonData = new JsonData {
            ["type"] = "get_one_lock_status",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "callBackFunc",
            ["data"] = new JsonData()
        };
        jsonData["data"]["sec_id"] = AppConst.sec_id.ToString();
        jsonData["data"]["item_id"] = AppConst.item_id.ToString();
        jsonData["data"]["cate_id"] = AppConst.cate_id.ToString();
        jsonData["data"]["prac_id"] = cardIndex.ToString();

        string json = jsonData.ToJson();
        Debug.Log(json);
        NativeManager.callNativeFunc(json);
    }

    /// <summary>
    /// A load type of 0 for "YY" opens YYCardScene at once. Any other value downloads the bundle
    /// list for the stored sceneId and shows progress. The complete handler that opens the scene is
    /// assigned inside the progress callback, so it is set again on every progress report.
    /// </summary>
    void DownloadRes() {
        int resType = (int)UnitySingleton<GameManager>.Instance.GetResloadingTypeByPName("YY");
        if (resType == 0) {
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYCardScene", delegate {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        } else {
            UnitySingleton<DownloadManager>.Instance.Download("YY", GetYYDownloadBundleList.GetPracticeBundleList(CardPracticeManager.sceneId), delegate (float cur, float total) {
                UnitySingleton<ResLoadingManager>.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                UnitySingleton<ResLoadingManager>.Instance.complete = delegate {
                    UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYCardScene", delegate {
                        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                    });
                };
            }, false);
        }
    }

    /// <summary>
    /// Reports "bplay_prac" with prac_id offset by letterClassCount, e.g. stepIdx 2 and
    /// letterClassCount 10 give 11. Unlike sec_id, prac_id is sent as an int.
    /// </summary>
    void ShuShuFunc(int stepIdx) {
        JsonData jsonData = new JsonData();
        jsonData["sec_id"] = AppConst.sec_id.ToString();
        jsonData["prac_id"] = stepIdx + YY_Util.letterClassCount - 1;
        NativeManager.TAStatisticFunc("bplay_prac", jsonData);
    }
    public void BackFunc() {
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYPricticeMenuScene", delegate {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        });
    }

    /// <summary>
    /// The host reaches this by the name sent in each request. Null content, or text without
    /// "type", is ignored. A single-lock reply first re-requests all locks so the lock icons
    /// refresh. Only "success" (trial "0") and "trial" (trial "1") go on to DownloadRes; any other
    /// status stops here.
    /// </summary>
    private void callBackFunc(string content) {
        Debug.Log("CallBack------------" + content);
        if (content != null && content.Contains("type")) {
            JsonData jsonData = JsonMapper.ToObject(content);
            if (jsonData != null) {
                if ("cb_get_all_lock_status".Equals((string)jsonData["type"])) {
                    ResetLockStatus(jsonData["data"]["sec_list"]);
                } else if ("cb_get_one_lock_status".Equals((string)jsonData["type"])) {
                    initLock();
                    if (jsonData["data"]["status"].Equals("success")) {
                        AppConst.trial = "0";
                        DownloadRes();
                    } else if (jsonData["data"]["status"].Equals("trial")) {
                        AppConst.trial = "1";
                        DownloadRes();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reads only sec_list entries 2 to 5. Each sec_id names the card, so entry order and card
    /// order need not match. A sec_id that does not parse leaves index 0. "success" hides the
    /// card's Lock child; any other status shows it.
    /// </summary>
    private void ResetLockStatus(JsonData statusList) {
        for (int i = 2; i < 6; i++) {
            int index = 0;
            int.TryParse((string)statusList[i]["sec_id"], out index);
            if (((string)statusList[i]["status"]).Equals("success")) {
                GameObject.Find("CardBtn" + index).transform.Find("Lock").gameObject.SetActive(false);
            } else {
                GameObject.Find("CardBtn" + index).transform.Find("Lock").gameObject.SetActive(true);
            }
        }
    }
}
