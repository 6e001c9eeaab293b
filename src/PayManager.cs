/*
 * Runs a payment popup. Start grows it from zero scale with a coroutine and reports a show
 * statistic. LeftPay and rightPay send a JSON "pay" request to the native layer that names this
 * object and callBackFunc as the reply target. On a "payCallBack" reply, the lock state in the
 * active scene is refreshed and the popup's parent is destroyed. Close shrinks the popup first and
 * then destroys the parent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class PayManager : MonoBehaviour
{
    Transform lockBG;

    void Awake()
    {
        // Cached in Awake so that Start and both coroutines can rely on it.
        lockBG = transform;
    }

    // Use this for initialization
    void Start()
    {
        // Starting at zero scale is what lets openAnimation grow the popup in.
        lockBG.localScale = Vector3.zero;
        StartCoroutine(openAnimation());
        NativeManager.StatisticFunc("PayShow", AppConst.sec_id.ToString());
        ShuShuFunc();
    }

    private void ShuShuFunc()
    {
        JsonData shuMsg = new JsonData();
        shuMsg["succ"] = 1;
        shuMsg["sec_id"] = AppConst.sec_id.ToString();
        shuMsg["item_id"] = AppConst.item_id.ToString();
        NativeManager.TAStatisticFunc("bpay_show", shuMsg);
    }

    public void LeftPay()
    {
        JsonData unLockMsg = new JsonData();
        unLockMsg["type"] = "pay";
        unLockMsg["obj_name"] = this.gameObject.name;
        // The native side is expected to answer by calling callBackFunc on the object with this
        // name, which is why that private method has no caller here.
        unLockMsg["func_name"] = "callBackFunc";
        unLockMsg["data"] = new JsonData();
        // The pid written here is overwritten by the branch below: in the menu scene it comes from
        // the same sec_id, and elsewhere from the practice scene id.
        unLockMsg["data"]["pid"] = PinyinMenu.GetPid(AppConst.sec_id);
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("PYMenu"))
        {
            unLockMsg["data"]["pid"] = PinyinMenu.GetPid(AppConst.sec_id);
        }
        else
        {
            unLockMsg["data"]["pid"] = PinyinMenu.GetPid(PracticeSceneManager.PracticeSceneId);
        }
        string str = unLockMsg.ToJson();
        Debug.Log("Left--------" + str);
        NativeManager.callNativeFunc(str);
    }

    public void rightPay()
    {
        JsonData unLockMsg = new JsonData();
        unLockMsg["type"] = "pay";
        unLockMsg["obj_name"] = this.gameObject.name;
        unLockMsg["func_name"] = "callBackFunc";
        unLockMsg["data"] = new JsonData();
        // GetPid(-1) matches none of the unit cases, so it falls to the product id for all units.
        unLockMsg["data"]["pid"] = PinyinMenu.GetPid(-1);
        string str = unLockMsg.ToJson();
        Debug.Log("Right----------" + str);
        NativeManager.callNativeFunc(str);
    }

    private void callBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);
        // The "type" text check filters replies before parsing, and any message without it is
        // ignored.
        if (content != null && content.Contains("type"))
        {
            JsonData JD_Msg = JsonMapper.ToObject(content);
            if (JD_Msg != null)
            {
                Debug.Log("Json");
                string type = (string)JD_Msg["type"];
                if ("payCallBack".Equals(type))
                {
                    if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.Equals("PYMenu"))
                    {
                        // Refreshes the locks in whichever screen is showing, so a completed
                        // purchase shows at once.
                        GameObject.Find("PinyinMenu").GetComponent<PinyinMenu>().InitLock();
                    }
                    else
                    {
                        Debug.Log(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                        GameObject.Find("Level7").transform.Find("LevelMenuManager").GetComponent<Pinyin_LevelMenuManager>().InitLockStatus();
                    }
                    // Destroys the parent rather than this object, so the whole popup container
                    // goes.
                    Destroy(this.transform.parent.gameObject);
                }
            }
        }
    }

    public void Close()
    {
        StartCoroutine(closeAnimation());
    }

    private IEnumerator openAnimation()
    {
        // MoveTowards moves at most 5 × deltaTime per frame along the straight line. At 60 fps
        // that is about 0.083 of the 1.73 distance from zero to one, so the popup grows in about
        // 21 frames.
        while (Vector3.Distance(lockBG.localScale, Vector3.one) > 0.01f)
        {
            lockBG.localScale = Vector3.MoveTowards(lockBG.localScale, Vector3.one, 5 * Time.deltaTime);
            yield return null;
        }
        // Snaps exactly to full scale, because the loop stops as soon as the distance is within
        // 0.01.
        lockBG.localScale = Vector3.one;
        yield return null;
        StopCoroutine("openAnimation");
    }

    private IEnumerator closeAnimation()
    {
        while (Vector3.Distance(lockBG.localScale, Vector3.zero) > 0.01f)
        {
            lockBG.localScale = Vector3.MoveTowards(lockBG.localScale, Vector3.zero, 5 * Time.deltaTime);
            yield return null;
        }
        lockBG.localScale = Vector3.zero;
        yield return null;
        // The parent is destroyed only after the shrink finishes.
        Destroy(this.transform.parent.gameObject);
        StopCoroutine("closeAnimation");
    }
}
