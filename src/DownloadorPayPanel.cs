/*
 * Shows a theme panel that downloads its background image from a URL and offers pay and download
 * buttons that hand JSON requests to native code. The panel stays at zero scale until the image
 * arrives, so it appears only once its art is ready. A failed download closes it. The native side
 * answers through callBackFunc, and a successful payment unlocks the current scene through
 * EnterSceneController and closes the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;


public class DownloadorPayPanel : MonoBehaviour
{
	public GameObject menuGO;
    public GameObject wholeGO;
	public GameObject bgGO;

    public GameObject themeImg;
    public GameObject themeText;
	public List<Sprite> themeImgSprites=new List<Sprite>();
	public List<Sprite> themeTextSprites=new List<Sprite>();

    public GameObject leftPanel;

    public static bool touchingLock=true;

    private float uiScale;
    private float standard_width = 2208;
    private float standard_height = 1242;
    private float targetScale;

    private void Start()
    {
        uiScale = 1;

       
        // The panel is kept invisible by zero scale until DownloadImage finishes.
        wholeGO.transform.localScale = Vector3.zero;
    }

   
    //选择缩放
    private void UIScale()
    {
        Debug.Log("ScreenHeight"+Screen.height);
        
        // Only screens wider than 16:9 are scaled down to fit the 1242-pixel design height. For
        // example, 2436×1125 has a ratio of about 2.17, which gives 1125 / 1242 ≈ 0.91. Narrower
        // screens keep a scale of 1.
        if ((float)Screen.width / (float)Screen.height>(float)(16.0f/9.0f))
        {
            uiScale = Screen.height / standard_height;
        }
        else
        {
            uiScale = 1;
        }
        
    }

	public void Init(string url)
	{
        StartCoroutine(DownloadImage(url));

        // Scene 7 uses the first theme image and title, and every other scene uses the second.
        // Each list needs at least two sprites.
        if (EnterSceneController.sceneValue == 7)
        {
            themeImg.GetComponent<Image>().sprite = themeImgSprites[0];
            themeImg.GetComponent<Image>().SetNativeSize();
            themeText.GetComponent<Image>().sprite = themeTextSprites[0];
            themeText.GetComponent<Image>().SetNativeSize();

           
        }
        else
        {
            themeImg.GetComponent<Image>().sprite = themeImgSprites[1];
            themeImg.GetComponent<Image>().SetNativeSize();
            themeText.GetComponent<Image>().sprite = themeTextSprites[1];
            themeText.GetComponent<Image>().SetNativeSize();
        }
    }

	IEnumerator DownloadImage(string url)
	{
		using (WWW www = new WWW(url))
		{
			yield return www;
			// On a download error the panel closes instead of staying hidden at zero scale.
			if (!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError(www.error);
                Close();
                yield break;
			}
			Texture2D tempTexture = www.texture;
			Sprite sprite = Sprite.Create(tempTexture, new Rect(0, 0, tempTexture.width, tempTexture.height), new Vector2(0, 0));
			bgGO.GetComponent<Image>().sprite = sprite;
            bgGO.GetComponent<Image>().SetNativeSize();
          
            // The background is scaled so its height matches the left panel's. For example, a
            // 1600-pixel-tall texture with an 800-unit panel gives a scale of 0.5.
            targetScale= (leftPanel.GetComponent<RectTransform>().rect.height*1.0f / tempTexture.height) ;
            bgGO.transform.localScale=new Vector3(targetScale, targetScale, 1.0f);

           
            wholeGO.transform.localScale = new Vector3(uiScale, uiScale, uiScale);
        }
	}

    public void LeftPay()
    {
        JsonData jsonData = new JsonData();
        jsonData["type"] = "townPay";
        // The object name and callback method name are sent with the request so the native side
        // can address its reply to this panel's callBackFunc.
        jsonData["goName"] = gameObject.name;
        jsonData["funcName"] = "callBackFunc";
        jsonData["data"] = new JsonData();
        jsonData["data"]["sceneId"] = EnterSceneController.sceneValue;

        string jsonStr = jsonData.ToJson();
        Debug.Log("Left--------" + jsonStr);
        NativeManager.callNativeFunc(jsonStr);

    }

    public void RightPay()
    {
        JsonData jsonData = new JsonData();
        jsonData["type"] = "townDownload";
        jsonData["goName"] = gameObject.name;
        jsonData["funcName"] = "callBackFunc";
        jsonData["data"] = new JsonData();
        jsonData["data"]["sceneId"] = EnterSceneController.sceneValue;

        string jsonStr = jsonData.ToJson();
        Debug.Log("Right----------" + jsonStr);
        NativeManager.callNativeFunc(jsonStr);
    }

    
    private void callBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);
        // Replies are parsed only if they mention "type". Only a payCallBack reply unlocks the
        // scene and closes the panel.
        if (content != null && content.Contains("type"))
        {
            JsonData jsonData = JsonMapper.ToObject(content);
            if (jsonData != null)
            {
                Debug.Log("Json");
                if ("payCallBack".Equals((string)jsonData["type"]))
                {
                    menuGO.GetComponent<EnterSceneController>().getUnlockTypeFunc(EnterSceneController.sceneValue);
                    Close();
                }
            }
        }
    }

	public void Close()
	{
        // The menu's touch blocker is hidden together with the panel.
        menuGO.GetComponent<EnterSceneController>().touchImg.SetActive(false);
		gameObject.SetActive(false);

    }
}
