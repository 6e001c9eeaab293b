/*
 * Shows a picture popup that is unlocked by swiping right across it. Init reads the image from a
 * local copy named by a hash of the URL when one exists, and otherwise fetches the URL. Only after
 * a successful load are the popup, close button and background scaled into view and the
 * background's sound played. A failed load sends a tip message as JSON to the native side and
 * destroys the popup. On release, a rightward drag longer than half the popup's width, or any
 * release on iPhone, calls DownloadLock(3) on the menu manager and closes the popup.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.IO;
using LitJson;

public class DownloadLockManager : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Image icon;

    public GameObject closeBtn;

    public GameObject bg;

    private float offsetX;

    private float beginPosX;

    private float endPosX;

    private bool touchEnabled;

    void Start()
    {
        Debug.Log(GetComponent<RectTransform>().rect.width);
        // Half the rect width is the drag threshold: for an 800-wide rect, the finger must move
        // more than 400 units to the right.
        offsetX = GetComponent<RectTransform>().rect.width / 2;
        // Everything stays hidden at scale zero until the image has loaded.
        transform.localScale = Vector3.zero;
        closeBtn.transform.localScale = Vector3.zero;
        bg.transform.localScale = Vector3.zero;
    }

    public void Init(string url)
    {
        // 图片已下载过
        if (File.Exists(Application.persistentDataPath + "/" + GetMd5Str(url)))
        {
            StartCoroutine(DownloadImage("file://" + Application.persistentDataPath + "/" + GetMd5Str(url), GetPicType.LocalLoad));
        }
        else
        {
            StartCoroutine(DownloadImage(url, GetPicType.DownLoad));
        }
    }

    private IEnumerator DownloadImage(string url, GetPicType getPicType)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;

            if (! string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                JsonData jd = new JsonData();
                jd["type"] = "tips";
                jd["describe"] = "当前网络状况不佳，请检查您的网络设置。";
                string data = jd.ToJson();
                Debug.Log(" Tips--------" + data);
                NativeManager.callNativeFunc(data);

                Close();
            }
            else
            {
                Texture2D t = www.texture;
                // The sprite covers the whole texture, with its pivot at the bottom-left corner.
                Sprite sprite = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0, 0));
                icon.sprite = sprite;
                icon.SetNativeSize();

                transform.localScale = Vector3.one;
                closeBtn.transform.localScale = Vector3.one;
                bg.transform.localScale = Vector3.one;
                
                bg.GetComponent<AudioSource>().Play();

                // Only network downloads are written back, re-encoded as PNG, so the next Init for
                // the same URL loads the local copy.
                if (getPicType == GetPicType.DownLoad)
                {
                    if (t != null)
                    {
                        byte[] bytes = t.EncodeToPNG();

                        File.WriteAllBytes(Application.persistentDataPath + "/" + GetMd5Str(url), bytes);
                    }
                }
            }
        }
    }

    public string GetMd5Str(string ConvertString)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        // Keeps 8 of the 16 MD5 bytes, starting at byte 4, and drops the dashes that BitConverter
        // inserts, which gives a 16-character hex name.
        return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(ConvertString)), 4, 8).Replace("-", "");
    }

    public void OnPointerDown(PointerEventData data)
    {
        Vector2 localPoint = new Vector2();
        // Press and release are both converted into this rect's local space, so their difference
        // is in the same units as offsetX.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out localPoint);
        Debug.Log("......." + localPoint);
        beginPosX = localPoint.x;
    }

    public void OnPointerUp(PointerEventData data)
    {
        Vector2 localPoint = new Vector2();
        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.GetComponent<RectTransform>(), data.position, data.pressEventCamera, out localPoint);
        Debug.Log("......." + localPoint);
        endPosX = localPoint.x;

        Debug.Log(endPosX - beginPosX);

        // On iPhone the swipe distance is ignored, and any release unlocks.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            GameObject.Find("SightWordMenuManager").GetComponent<SightWordMenuManager>().DownloadLock(3);
            Close();

            return;
        }

        if (endPosX - beginPosX > offsetX)
        {
            Debug.Log("解锁成功");
            GameObject.Find("SightWordMenuManager").GetComponent<SightWordMenuManager>().DownloadLock(3);

            Close();
        }
    }

    public void Close()
    {
        // Destroys the grandparent, which removes the popup's whole hierarchy from two levels up.
        Destroy(transform.parent.parent.gameObject);
    }

}
