/*
 * Drives the practice result screen: it spins the light and handles the Restart, Next and Home
 * buttons. Restart reloads the active scene. Home opens the card menu from YYCardScene and the
 * write menu from any other scene. Next sends native code a "get_one_lock_status" request naming
 * this object and callBackFunc. A "success" or "trial" reply sets AppConst.trial, advances both
 * CardPracticeManager.sceneId and WriteMenuManager.letterIndex, and reloads the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using LitJson;

using UnityEngine.UI;
using cn.sharesdk.unity3d;


public class PricticeHonorManager : MonoBehaviour
{

    public GameObject light;

    private int sceneId;

    private string sourcePath = "";

    void Start()
    {

        light.GetComponent<GORotateManager>().speed = -150;
        light.GetComponent<GORotateManager>().startAnimation();

    }

    public void Restart()
    {

        // The callback passed to OpenScene calls ShowLRImage(true, true).
        UnitySingleton<LoadSceneManager>.Instance.OpenScene(SceneManager.GetActiveScene().name, delegate
        {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
        });
    }

    public void Next()
    {

        if (SceneManager.GetActiveScene().name.Equals("YYCardScene"))
        {
            // sceneId cycles from 1 to 6: 6 goes back to 1, and any other value goes up by one.
            if (CardPracticeManager.sceneId == 6)
            {
                sceneId = 1;
            }
            else
            {
                sceneId = CardPracticeManager.sceneId + 1;
            }

            // Both branches send the same request. Its data holds sec_id and cate_id from
            // AppConst, as strings.
            JsonData get1LongStatusJD = new JsonData();
            get1LongStatusJD["type"] = "get_one_lock_status";
            get1LongStatusJD["obj_name"] = gameObject.name;
            get1LongStatusJD["func_name"] = "callBackFunc";
            get1LongStatusJD["data"] = new JsonData();
            get1LongStatusJD["data"]["sec_id"] = AppConst.sec_id.ToString();
            get1LongStatusJD["data"]["cate_id"] = AppConst.cate_id.ToString();

            string jds = get1LongStatusJD.ToJson();
            Debug.Log(jds);
            NativeManager.callNativeFunc(jds);

        }
        else
        {

            // letterIndex runs from 1 to 26. Below 26 it goes up by one, and at 26 or more it
            // starts again at 1.
            if (WriteMenuManager.letterIndex < 26)
            {
                sceneId = WriteMenuManager.letterIndex + 1;
            }
            else
            {
                sceneId = 1;
            }

            JsonData get1LongStatusJD = new JsonData();
            get1LongStatusJD["type"] = "get_one_lock_status";
            get1LongStatusJD["obj_name"] = gameObject.name;
            get1LongStatusJD["func_name"] = "callBackFunc";
            get1LongStatusJD["data"] = new JsonData();
            get1LongStatusJD["data"]["sec_id"] = AppConst.sec_id.ToString();
            get1LongStatusJD["data"]["cate_id"] = AppConst.cate_id.ToString();

            string jds = get1LongStatusJD.ToJson();
            Debug.Log(jds);
            NativeManager.callNativeFunc(jds);
        }

    }

    public void Home()
    {

        // Home picks the menu from the active scene's name. Any scene other than YYCardScene goes
        // to YYWriteMenuScene.
        if (SceneManager.GetActiveScene().name.Equals("YYCardScene"))
        {

            UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYCardMenuScene", delegate
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });

        }
        else
        {

            UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYWriteMenuScene", delegate
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        }

    }

    private void callBackFunc(string content)
    {

        Debug.Log("CallBack------------" + content);
        // Only non-null replies that contain "type" are parsed. Other replies are ignored.
        if (content != null && content.Contains("type"))
        {
            JsonData callbackJD = JsonMapper.ToObject(content);
            if (callbackJD != null)
            {

                // Only "cb_get_one_lock_status" replies are handled.
                if ("cb_get_one_lock_status".Equals((string)callbackJD["type"]))
                {

                    // "success" sets trial to "0" and "trial" sets it to "1". Any other status
                    // changes nothing, and the scene is not reloaded.
                    if (callbackJD["data"]["status"].Equals("success"))
                    {
                        AppConst.trial = "0";
                        // Both indices advance whatever scene is active, with the same wraps as
                        // Next. For example, sceneId 6 becomes 1 and letterIndex 26 becomes 1.
                        if (CardPracticeManager.sceneId < 6)
                        {
                            CardPracticeManager.sceneId++;
                        }
                        else
                        {
                            CardPracticeManager.sceneId = 1;
                        }

                        if (WriteMenuManager.letterIndex < 26)
                        {
                            WriteMenuManager.letterIndex++;
                        }
                        else
                        {
                            WriteMenuManager.letterIndex = 1;
                        }
                        // The active scene is reloaded straight through SceneManager, so it starts
                        // again with the advanced static indices.
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }
                    else if (callbackJD["data"]["status"].Equals("trial"))
                    {
                        AppConst.trial = "1";
                        if (CardPracticeManager.sceneId < 6)
                        {
                            CardPracticeManager.sceneId++;
                        }
                        else
                        {
                            CardPracticeManager.sceneId = 1;
                        }

                        if (WriteMenuManager.letterIndex < 26)
                        {
                            WriteMenuManager.letterIndex++;
                        }
                        else
                        {
                            WriteMenuManager.letterIndex = 1;
                        }
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                    }
                }

            }
        }
    }
}
