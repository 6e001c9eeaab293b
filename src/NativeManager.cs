/*
 * Builds LitJson messages and sends each one as a string to the current Android activity's
 * "callApp" method. Every public helper fills in a "type" field and a "data" or routing payload,
 * then goes through callNativeFunc. On any platform other than Android the message is built but
 * nothing is sent.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class NativeManager : MonoBehaviour {
    /** 
     * 调用原生出来页面函数 
     */
    public static void callNativeFunc(string content)
    {
        //android
        if (Application.platform == RuntimePlatform.Android)
        {
            // The using blocks dispose of the Java class and activity references once the call is
            // made.
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    jo.Call("callApp", content);
                }
            }
        }
    }

    /**
     * 统计 
     */
    public static void StatisticFunc(string str1, string str2)
    {

        JsonData jd = new JsonData();
        jd["type"] = "um_statistics";
        jd["data"] = new JsonData();
        jd["data"]["params1"] = str1;
        jd["data"]["params2"] = str2;
        string content = jd.ToJson();
        Debug.Log("------statistic------" + content);
        NativeManager.callNativeFunc(content);
    }

    /**
     * 调用native方法
     */
    public static void NativeFunc(string type, string goName, string funcName, Dictionary<string, string> dataDic = null)
    {
        JsonData jd = new JsonData();
        jd["type"] = type;
        jd["obj_name"] = goName;
        jd["func_name"] = funcName;

        // With a null dataDic the message has no "data" key at all, not an empty object.
        if(dataDic != null)
        {
            jd["data"] = new JsonData();
            foreach (KeyValuePair<string, string> kv in dataDic)
            {
                // A later entry with the same key overwrites an earlier one in the JSON object.
                jd["data"][kv.Key] = kv.Value;
            }
        }

        string content = jd.ToJson();
        NativeManager.callNativeFunc(content);
    }
    /**
     * 数据TA统计事件
     */
    public static void NativeStatisticFunc(string key, Dictionary<string, string> dataDic = null)
    {
        JsonData jd = new JsonData();
        jd["type"] = "ta_statistics";
        jd["data"] = new JsonData();
        jd["data"]["ta_key"] = key;
        // With a null dataDic only the key is sent, with no "ta_value".
        if (dataDic != null)
        {
            jd["data"]["ta_value"] = new JsonData();
            foreach (KeyValuePair<string, string> kv in dataDic)
            {
                jd["data"]["ta_value"][kv.Key] = kv.Value;
            }
        }

        string content = jd.ToJson();
        NativeManager.callNativeFunc(content);
    }

    /// <summary>
    /// TA统计
    /// </summary>
    /// <param name="str1"></param>
    /// <param name="str2"></param>
    public static void TAStatisticFunc(string str1,JsonData str2)
    {
        // This adds "cate_id" to the caller's own JsonData, so the caller's object also holds the
        // field after the call.
        str2["cate_id"] = AppConst.cate_id.ToString();
        JsonData jd = new JsonData();
        jd["type"] = "ta_statistics";
        jd["data"] = new JsonData();
        jd["data"]["ta_key"] = str1;
        jd["data"]["ta_value"] = str2;

        string content = jd.ToJson();
        Debug.Log("------ta_statistics------" + content);
        NativeManager.callNativeFunc(content);
    }
}
