/*
 * Runs the sliding badge panel. On Start, and again each time Show opens it, it sets sprites on
 * the Game badges whose scene has badge data 1, and it asks the native layer for the book badge
 * count through a JSON message. The reply arrives in BookHonorCallBack, which sets sprites on that
 * many Listen badges. Show toggles the panel between shown and hidden and slides it with Move, and
 * touchEnabled ignores further taps until the slide ends.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HonorPanelController : MonoBehaviour {

    public GameObject bggo;

    private bool showEnabled;

    private bool touchEnabled = true;
    // Use this for initialization
    void Start () {
        Debug.Log("Honor----->" + transform.localPosition);
        InitHonor();
        InitBookHonor();
    }

    void InitHonor()
    {
        // Scene IDs 1 to 6 map to the children Honor1 to Honor6 under Game.
        for (int i = 0; i < 6; i++)
        {
            if (YYProgressDataManager.GetBadgeDataBySceneID(i+1) == 1)
            {
                InitHonorGOImage(i);
            }
        }
    }

    void InitHonorGOImage(int honorGOIndex)
    {
        GameObject honorGO = transform.Find("Game").Find("Honor" + (honorGOIndex + 1)).gameObject;
        UnitySingleton<ResourceManager>.Instance.LoadSprite("yymenu", new string[] { "xunzhang_letter"+(honorGOIndex+1)+"_1" }, (Object[] objs) =>
        {
            // The sprite loads through a callback, so each guard returns without change when
            // nothing usable arrived or the badge object is gone.
            if (objs.Length == 0)
                return;
            Sprite sp = objs[0] as Sprite;
            if (sp == null)
                return;
            if (honorGO == null)
                return;
            honorGO.GetComponent<Image>().sprite = sp;
            honorGO.GetComponent<Image>().SetNativeSize();
        });
    }

    public void InitBookHonor()
    {
        //Android 通知上层
        JsonData jd = new JsonData();
        // The message names this object and BookHonorCallBack as the target for the reply, and it
        // carries cate_id as a string under data.
        jd["type"] = "bookHonor";
        jd["obj_name"] = gameObject.name;
        jd["func_name"] = "BookHonorCallBack";
        JsonData data = new JsonData();
        data["cate_id"] = AppConst.cate_id.ToString();
        jd["data"] = data;
        string content = jd.ToJson();
        Debug.Log("bookHonor--------" + content);
        NativeManager.callNativeFunc(content);
    }

    private void BookHonorCallBack(string content)
    {
        // Only strings containing "type" are parsed. A reply of type callBackBookHonor must hold
        // an integer count in data; a count of 3 sets sprites on Listen's Honor1 to Honor3.
        if (content != null) if (content.Contains("type"))
            {
                JsonData jd = JsonMapper.ToObject(content);
                if (jd != null)
                {
                    Debug.Log("Json");
                    if ("callBackBookHonor".Equals((string)jd["type"]))
                    {
                        int jsonHonorNum = (int)jd["data"];
                        for (int i = 0; i < jsonHonorNum; i++)
                        {
                            GameObject honorGO = transform.Find("Listen").Find("Honor" + (i + 1)).gameObject;
                            ResetHonorStatus("yymenu", new string[] { "xunzhang_moerduo" + (i + 1) }, honorGO);
                        }
                    }
                }
            }
    }

    private void ResetHonorStatus(string abName, string[] assetNames, GameObject honorGO)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, assetNames, (Object[] objs) =>
        {
            if (objs.Length == 0)
                return;
            Sprite sp = objs[0] as Sprite;
            if (sp == null)
                return;
            if (honorGO == null)
                return;
            honorGO.GetComponent<Image>().sprite = sp;
            honorGO.GetComponent<Image>().SetNativeSize();
        });
    }

    public void Show()
    {
        if (touchEnabled)
        {
            touchEnabled = false;
            // The badges are reloaded only on opening, while showEnabled is still false.
            if (!showEnabled)
            {
                NativeManager.StatisticFunc("Badge", "click");
                InitHonor();
                InitBookHonor();
            }
            showEnabled = !showEnabled;
            StartCoroutine(Move());
        }
    }

    IEnumerator Move()
    {
        // Opening activates bggo first and slides the panel to local x 700; closing slides it to x
        // 1542 and deactivates bggo after it arrives. Both directions move at 2000 units per
        // second and snap exactly onto the target at the end.
        if (showEnabled)
        {
            bggo.SetActive(true);
            Vector3 targetPos = new Vector3(700, transform.localPosition.y, transform.localPosition.z);
            while (Vector3.Distance(transform.localPosition, targetPos) > 0.01f)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, 2000 * Time.deltaTime);
                yield return null;
            }
            transform.localPosition = targetPos;
        }
        else
        {
            Vector3 targetPos = new Vector3(1542, transform.localPosition.y, transform.localPosition.z);
            while (Vector3.Distance(transform.localPosition, targetPos) > 0.01f)
            {
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, targetPos, 2000 * Time.deltaTime);
                yield return null;
            }
            transform.localPosition = targetPos;
            bggo.SetActive(false);
        }
        touchEnabled = true;
        StopCoroutine("Move");
    }
    

    private string sourcePath = "";

}
