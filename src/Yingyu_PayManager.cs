/*
 * Runs a pay popup on its own transform. Start scales the popup from zero up to full size and logs
 * a "PayShow" statistic. LeftPay and rightPay send native "pay" commands whose replies reach
 * callBackFunc. A "payCallBack" reply refreshes the menu's locks when it arrives in YYMenuScene
 * and destroys the popup's parent. Close shrinks the popup and then destroys the same parent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using LitJson;

public class Yingyu_PayManager : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake so that Start and both coroutines use it.
    /// </summary>
    Transform lockBG;

    void Awake()
    {
        lockBG = transform;
    }

    void Start()
    {
        lockBG.localScale = Vector3.zero;
        StartCoroutine(openAnimation());
        NativeManager.StatisticFunc("PayShow", AppConst.sec_id.ToString());
    }

    /// <summary>
    /// In YYMenuScene, YYCardMenuScene or YYWriteMenuScene the product id is for AppConst.sec_id;
    /// in any other scene it is for sec_id + 1. For example, sec_id 3 in another scene sends
    /// getPid(4), and sec_id 6 sends getPid(7), the fallback id.
    /// </summary>
    public void LeftPay()
    {
        JsonData cmdJson = new JsonData();
        cmdJson["type"] = "pay";
        cmdJson["obj_name"] = gameObject.name;
        cmdJson["func_name"] = "callBackFunc";
        cmdJson["data"] = new JsonData();
        cmdJson["data"]["pid"] = Yingyu_MenuManager.getPid(AppConst.sec_id);
        if (!SceneManager.GetActiveScene().name.Equals("YYMenuScene"))
        {
            if (!SceneManager.GetActiveScene().name.Equals("YYCardMenuScene"))
            {
                if (!SceneManager.GetActiveScene().name.Equals("YYWriteMenuScene"))
                {
                    cmdJson["data"]["pid"] = Yingyu_MenuManager.getPid(AppConst.sec_id + 1);
                }
            }
        }
        string cmd = cmdJson.ToJson();
        Debug.Log("Left--------" + cmd);
        NativeManager.callNativeFunc(cmd);
    }

    public void rightPay()
    {
        JsonData cmdJson = new JsonData
        {
            ["type"] = "pay",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "callBackFunc",
            ["data"] = new JsonData()
        };
        // 7 lies outside 3–6, so this always sends getPid's fallback id.
        cmdJson["data"]["pid"] = Yingyu_MenuManager.getPid(7);
        string cmd = cmdJson.ToJson();
        Debug.Log("Right----------" + cmd);
        NativeManager.callNativeFunc(cmd);
    }

    private void callBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);
        if (content != null)
        {
            if (content.Contains("type"))
            {
                JsonData result = JsonMapper.ToObject(content);
                if (result != null)
                {
                    Debug.Log("Json");
                    if ("payCallBack".Equals((string)result["type"]))
                    {
                        // initLock is called again only in the phonics menu "YYMenuScene"; in
                        // any other scene only the name is logged.
                        if (SceneManager.GetActiveScene().name.Equals("YYMenuScene"))
                        {
                            // Requires an object named "BGGO" that carries the menu manager.
                            GameObject.Find("BGGO").GetComponent<Yingyu_MenuManager>().initLock();
                        }
                        else
                        {
                            Debug.Log(SceneManager.GetActiveScene().name);
                        }
                        // Only a "payCallBack" reply removes the popup; other replies leave it
                        // open.
                        Destroy(transform.parent.gameObject);
                    }
                }
            }
        }
    }

    public void Close()
    {
        StartCoroutine(closeAnimation());
        
    }

    /// <summary>
    /// Moves 5 units per second along the vector distance. From zero to one that distance is about
    /// 1.73, so the popup opens in about 0.35 seconds, roughly 21 frames at 60 fps. Within 0.01 of
    /// full size it snaps exactly to one.
    /// </summary>
    IEnumerator openAnimation()
    {
        while (Vector3.Distance(lockBG.localScale, Vector3.one) > 0.01f)
        {
            lockBG.localScale = Vector3.MoveTowards(lockBG.localScale, Vector3.one, 5 * Time.deltaTime);
            yield return null;
        }
        lockBG.localScale = Vector3.one;
        yield return null;
        StopCoroutine("openAnimation");
    }

    /// <summary>
    /// Uses the same speed toward zero, then destroys the parent, which removes this popup along
    /// with it.
    /// </summary>
    IEnumerator closeAnimation()
    {
        while (Vector3.Distance(lockBG.localScale, Vector3.zero) > 0.01f)
        {
            lockBG.localScale = Vector3.MoveTowards(lockBG.localScale, Vector3.zero, 5 * Time.deltaTime);
            yield return null;
        }
        lockBG.localScale = Vector3.zero;
        yield return null;
        Destroy(transform.parent.gameObject);
        StopCoroutine("closeAnimation");
    }
}
