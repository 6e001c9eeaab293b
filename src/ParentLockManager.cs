using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The town's parent gate (userPanelGO of EnterSceneController): the product of two digits must be
/// entered before userCenterFunc asks the host for what lockType stands for. 1 opens the user
/// centre; 2 and 3 log in, 4 and 5 share, for scene sceneId (2 and 4 are called without the gate).
/// </summary>
public class ParentLockManager : MonoBehaviour
{
    public GameObject menuGO;
    public GameObject allParentGO;
    public GameObject numParentGO;
    public GameObject pos1;
    public GameObject pos2;
    public GameObject numPos1;
    public GameObject numPos2;
    public GameObject icon1;
    public GameObject icon2;
    public GameObject loginImg;
    public GameObject shareImg;
    public GameObject parentImg;

    public Text text1;
    public Text text2;
    public Text answerText;

    public int lockType;
    public int sceneId;

    private List<int> numList = new List<int>();
    private int trueAnswer;

    void OnEnable()
    {
        questionFunc();
    }

    public void questionFunc()
    {
        // Both factors are 4 to 9, so the answer always has two digits.
        int num1 = Random.Range(4, 10);
        text1.text = num1.ToString();
        int num2 = Random.Range(4, 10);
        text2.text = num2.ToString();
        trueAnswer = num1 * num2;
        numList.Clear();
        answerText.text = "?";
    }

    public void setAnswer(int ans)
    {
        if (numList.Count >= 2)
        {
            return;
        }
        numList.Add(ans);
        if (numList.Count == 1)
        {
            answerText.text = numList[0].ToString();
            return;
        }
        // Tens first: 5 then 6 gives 56. A wrong answer brings a new question.
        int num = numList[0] * 10 + numList[1];
        answerText.text = num.ToString();
        if (num != trueAnswer)
        {
            questionFunc();
        }
        else
        {
            Invoke("userCenterFunc", 0.1f);
        }
    }

    public void userCenterFunc()
    {
        JsonData json = new JsonData();
        json["type"] = lockType == 1 ? "userCenter" : lockType <= 3 ? "login" : "share";
        json["goName"] = menuGO.name;
        json["funcName"] = "nativeCallbackFunc";
        json["data"] = new JsonData();
        json["data"]["sceneId"] = sceneId;
        NativeManager.callNativeFunc(json.ToJson());
        hideFunc();
    }

    public void hideFunc()
    {
        loginImg.SetActive(false);
        shareImg.SetActive(false);
        parentImg.SetActive(false);
        icon1.SetActive(false);
        icon2.SetActive(false);
        menuGO.GetComponent<EnterSceneController>().touchImg.SetActive(false);
        gameObject.SetActive(false);
    }
}
