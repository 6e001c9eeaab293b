/*
 * Shows a popup whose "BG" child grows open on Start, asks native code for the lucky bag, and
 * reacts to the native reply. getLuckyBag sends a JSON request that carries this object's name and
 * "callBackFunc" as the method to answer to. A "getCampaignGift" reply with data "1" hides the
 * menu's lucky bag and calls its initLock. Any "getCampaignGift" reply destroys the popup.
 * hideFunc shrinks BG to zero and then destroys the object.
 */
using UnityEngine;
using LitJson;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LuckyBagManager : MonoBehaviour
{

    private Transform panelBG;

    // Use this for initialization
    void Awake()
    {
        // Awake runs before Start, so panelBG is set before openAnimation reads it.
        panelBG = transform.Find("BG");
    }

    void Start()
    {
        StartCoroutine(openAnimation());
    }

    /**********************************************获取回调********************************************/
    public void getLuckyBag()
    {

        // The request names this GameObject and the callback method, so the native side knows
        // where to send its answer.
        JsonData jd = new JsonData();
        jd["type"] = "getLuckyBag";
        jd["obj_name"] = gameObject.name;
        jd["func_name"] = "callBackFunc";
        string callFunc = jd.ToJson();
        NativeManager.callNativeFunc(callFunc);
    }

    private void callBackFunc(string content)
    {

        Debug.Log("CallBack------------" + content);
        // The reply is parsed only when it is non-null and contains "type". Anything else is
        // ignored, and the popup stays open.
        if (content != null && content.Contains("type"))
        {
            JsonData callbackJD = JsonMapper.ToObject(content);
            if (callbackJD != null)
            {
                Debug.Log("Json");
                // Appending "" turns the JsonData value into a string. Replies of any other type
                // leave the popup in place.
                if ("getCampaignGift".Equals(callbackJD["type"] + ""))
                {
                    // Only data "1" counts as success. Any other value just logs, but the popup is
                    // still destroyed below.
                    if ("1" == callbackJD["data"] + "")
                    {
                        Debug.Log("兑换成功");
                        GameObject.Find("BGGO").GetComponent<Yingyu_MenuManager>().luckyBagGO.SetActive(false);
                        GameObject.Find("BGGO").GetComponent<Yingyu_MenuManager>().initLock();
                    }
                    else
                    {
                        Debug.Log("兑换失败");
                    }
                    Destroy(transform.gameObject);
                }

            }
        }
    }

    public void hideFunc()
    {
        StartCoroutine(closeAnimation());
    }

    IEnumerator openAnimation()
    {
        // MoveTowards moves 8 units per second along the scale vector. For example, from scale
        // zero the distance to one is about 1.73, so opening takes roughly 0.22 s.
        while (Vector3.Distance(panelBG.localScale, Vector3.one) > 0.01f)
        {
            panelBG.localScale = Vector3.MoveTowards(panelBG.localScale, Vector3.one, 8 * Time.deltaTime);
            yield return null;
        }
        // The loop stops within 0.01 of the target, so the scale is snapped to exactly one.
        panelBG.localScale = Vector3.one;
        yield return null;
        StopCoroutine("openAnimation");
    }

    IEnumerator closeAnimation()
    {
        while (Vector3.Distance(panelBG.localScale, Vector3.zero) > 0.01f)
        {
            panelBG.localScale = Vector3.MoveTowards(panelBG.localScale, Vector3.zero, 8 * Time.deltaTime);
            yield return null;
        }
        panelBG.localScale = Vector3.zero;
        yield return null;
        // The popup is destroyed only after the scale has reached zero.
        Destroy(gameObject);
        StopCoroutine("closeAnimation");
    }

}
