/*
 * Shows a recommended icon from a URL, caching it on disk. Init hides the icon for a null URL;
 * otherwise DownloadImage fetches the web image the first time and the cached file afterwards, the
 * file being named by GetMd5Str of the URL under Application.persistentDataPath. Start hides both
 * images, a successful load shows them and a load error hides them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class SW_RecommendIconManager : MonoBehaviour
{
    public Image icon;
    public Image iconFrame;

    private void Start()
    {
        icon.gameObject.SetActive(false);
        iconFrame.gameObject.SetActive(false);
    }

    public void Init(string url)
    {
        if(url == null)
        {
            icon.gameObject.SetActive(false);
            iconFrame.gameObject.SetActive(false);
        }
        else 
        {
            if(!File.Exists(Application.persistentDataPath + "/" + GetMd5Str(url)))
            {
                StartCoroutine(DownloadImage(url, GetPicType.DownLoad));
            }
            else 
            {
                StartCoroutine(DownloadImage("file://" + Application.persistentDataPath + "/" + GetMd5Str(url), GetPicType.LocalLoad));
            }
        }
    }

    IEnumerator DownloadImage(string url, GetPicType getPicType)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
                icon.gameObject.SetActive(false);
                iconFrame.gameObject.SetActive(false);
            }
            else 
            {
                icon.gameObject.SetActive(true);
                iconFrame.gameObject.SetActive(true);
                Debug.Log("Show app icon-----------------");
                int width = (int)icon.GetComponent<RectTransform>().rect.width;
                int height = (int)icon.GetComponent<RectTransform>().rect.height;
                // LoadImage replaces the texture's size with the image's own, so the rect size
                // only sets the starting texture.
                Texture2D texture = new Texture2D(width, height);
                texture.LoadImage(www.bytes);
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
                icon.sprite = sprite;
                icon.transform.localPosition = Vector3.zero;
                Debug.Log(texture.width + "," + texture.height);
                // Only a fresh download is written back as PNG, so a cached file is never
                // rewritten.
                if(getPicType == GetPicType.DownLoad)
                {
                    Texture2D texture1 = texture;
                    if (texture1 != null)
                    {
                        byte[] pngData = texture.EncodeToPNG();
                        File.WriteAllBytes(Application.persistentDataPath + "/" + GetMd5Str(url), pngData);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns 16 hex characters: BitConverter.ToString takes the 8 hash bytes from offset 4 as
    /// pairs like 3F-A0, and removing the dashes joins them. The same URL always maps to the same
    /// file name.
    /// </summary>
    public string GetMd5Str(string ConvertString)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        string t2 = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(ConvertString)), 4, 8);
        t2 = t2.Replace("-", "");
        return t2;
    }
}
