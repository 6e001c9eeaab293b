/*
 * Handles picking a letter to write. enterScene stores the letter, maps it to a practice id and
 * sends a get_one_lock_status request that names callBackFunc on this object. A "success" or
 * "trial" reply sets AppConst.trial and runs DownloadRes, which opens YYWriteScene directly or
 * after downloading the letter's bundles; any other reply is ignored.
 */
using Common;
///书写菜单界面
///
using LitJson;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WriteMenuManager : MonoBehaviour
{
    public static int letterIndex = 1;
    string sourcePath = "";
    private int sceneId;

	void Start () {

    }
    /// <summary>
    /// 进入场景
    /// </summary>
    /// <param name="idx"></param>
    public void enterScene(int idx)
    {
        //idx 大写字母
        Debug.Log("下面来书写字母---2-----"+idx);
        letterIndex = idx;
        sceneId = 1;
        // Below 17 every four letters share an id, and above that every five after 4. idx 5 gives
        // ceil(1.25) = 2, idx 17 gives 4 + ceil(0.2) = 5, and idx 26 gives 4 + ceil(2) = 6.
        if (idx < 17)
        {
            sceneId = Mathf.CeilToInt(idx / 4f);
        }
        else
        {
            sceneId = 4 + Mathf.CeilToInt((idx-16) / 5f);
        }
        Debug.Log(sceneId);

        PricticeMenuManager.pra_item_id = "1_"+idx;

        JsonData obj = new JsonData();
        obj["type"] = "get_one_lock_status";
        // obj_name and func_name match this GameObject and callBackFunc below, where the reply is
        // handled.
        obj["obj_name"] = gameObject.name;
        obj["func_name"] = "callBackFunc";
        JsonData data = new JsonData();
        data["sec_id"] = AppConst.sec_id.ToString();
        data["prac_id"] = sceneId.ToString();
        data["item_id"] = AppConst.item_id.ToString();
        data["cate_id"] = AppConst.cate_id.ToString();
        obj["data"] = data;
        string json = obj.ToJson();
        Debug.Log(json);
        NativeManager.callNativeFunc(json);

    }
    void DownloadRes()
    {
        if (GameManager.Instance.GetResloadingTypeByPName("YY")==ResLoadingType.LR)
        {
            LoadSceneManager.Instance.OpenScene("YYWriteScene", () =>
            {
                ResLoadingManager.Instance.ShowLRImage(true, true);
            });
        }
        else
        {
            // The progress callback reassigns complete on each report, so the scene opens from
            // whichever handler is current when complete is invoked.
            DownloadManager.Instance.Download("YY", GetYYDownloadBundleList.GetPracticeBundleList(letterIndex), (float cur, float total) =>
            {
                ResLoadingManager.Instance.ShowProgress(cur, total, ResLoadingManager.ProgressType.Download);
                ResLoadingManager.Instance.complete = () =>
                {
                    LoadSceneManager.Instance.OpenScene("YYWriteScene", () =>
                    {
                        ResLoadingManager.Instance.ShowLRImage(true, true);
                    });
                };
            }, false);
        }
    }

    void ShuShuFunc(int stepIdx)
    {
        JsonData data = new JsonData();
        data["sec_id"] = AppConst.sec_id.ToString();
        data["prac_id"] = stepIdx;
        NativeManager.TAStatisticFunc("bplay_prac", data);
    }


    public void BackFunc()
    {
        LoadSceneManager.Instance.OpenScene("YYPricticeMenuScene", () =>
        {
            ResLoadingManager.Instance.ShowLRImage(false, false);
        });
    }

    void callBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);
        if (content != null && content.Contains("type"))
        {
            JsonData obj = JsonMapper.ToObject(content);
            // Only a cb_get_one_lock_status reply is handled, and only "success" (trial "0") or
            // "trial" (trial "1") continue.
            if (obj != null && "cb_get_one_lock_status".Equals((string)obj["type"]))
            {
                if (obj["data"]["status"].Equals("success"))
                {
                    //set lock_status to success
                    AppConst.trial = "0";
                    DownloadRes();
                }
                else if (obj["data"]["status"].Equals("trial"))
                {
                    //set lock_status to trial
                    AppConst.trial = "1";
                    DownloadRes();
                }
            }
        }
    }
}
