/*
 * Drives an intro screen with native calls and tweens. On wake it sends an init message to the
 * native side through NativeManager, then slides the logo to the scene object named "EndPos" with
 * a one-second overshooting tween. EndAnimation sends the logo back to "StartPos" and starts the
 * animal's path tween. ShowUserCenter asks the native layer for a user center only on Android and
 * spawns a lock panel elsewhere; replies arrive as JSON strings at NativeCallBack.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using DG.Tweening;

public class PaintIndexManager : MonoBehaviour
{

    public GameObject logo;

    public GameObject animal;

    public GameObject enterBtn;

    // Use this for initialization
    void Awake()
    {

        // The init message holds only the type and this object's name; it is logged, then passed
        // on.
        JsonData userData = new JsonData();
        userData["type"] = "init";
        userData["goName"] = gameObject.name;

        string jsonStr = userData.ToJson();
        Debug.Log(jsonStr);
        NativeManager.callNativeFunc(jsonStr);
    }

    private void Start()
    {
        SetLogoAnimation(GameObject.Find("EndPos").transform.position);
    }

    private void SetLogoAnimation(Vector3 pos)
    {
        Debug.Log(logo.transform.position);
        Debug.Log(pos);
        logo.transform.DOMove(pos, 1).SetEase(Ease.OutBack).OnComplete(()=> {
            Debug.Log("移动完毕");
        });
    }

    private void SetAnimalAnimation()
    {
        animal.GetComponent<DOTweenPath>().DOPlay();
    }

    public void EndAnimation()
    {
        SetLogoAnimation(GameObject.Find("StartPos").transform.position);
        SetAnimalAnimation();
    }

    public void EnterScene()
    {
    }

    //用户中心
    public void ShowUserCenter()
    {
        // iOS and every other non-Android platform take the same path: the LockPanel prefab from
        // Resources is spawned at the origin under this object's parent and renamed "LockGO".
        if (Application.platform == RuntimePlatform.Android)
        {
            UserCenterFunc();
        }
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GameObject obj = Instantiate(Resources.Load("LockPanel") as GameObject, Vector3.zero, transform.rotation, transform.parent);
            obj.name = "LockGO";
        }
        else
        {
            GameObject obj = Instantiate(Resources.Load("LockPanel") as GameObject, Vector3.zero, transform.rotation, transform.parent);
            obj.name = "LockGO";
        }
    }

    public void UserCenterFunc()
    {
        // Unlike the init message, this one also names "NativeCallBack" as funcName, the handler
        // in this class for the reply.
        JsonData userData = new JsonData();
        userData["type"] = "userCenter";
        userData["goName"] = gameObject.name;
        userData["funcName"] = "NativeCallBack";

        string jsonStr = userData.ToJson();
        Debug.Log(jsonStr);
        NativeManager.callNativeFunc(jsonStr);
    }

    private void NativeCallBack(string content)
    {
        Debug.Log("CallBack------------" + content);

        // The "type" substring check keeps plain or unrelated replies away from
        // JsonMapper.ToObject; those are only logged.
        if (content != null && content.Contains("type"))
        {
            JsonData messageInform = JsonMapper.ToObject(content);
            if (messageInform != null)
            {
                Debug.Log("Json");
                string type = (string)messageInform["type"];
                if ("userCenter".Equals(type))
                {
                    
                }
            }
        }
    }
}
