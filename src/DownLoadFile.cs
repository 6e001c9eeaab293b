/*
 * Downloads one zip from a remote folder on a button click, shows progress as the button Image's
 * fillAmount, writes the bytes under persistentDataPath and then asks a SharpZip component on the
 * same object to decompress it. The count field is shared state between the click handler and the
 * coroutine: 0 means idle, 1 downloading, and 2 written. A click while at 1 sets it back to 0,
 * which the running coroutine sees and then cancels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DownLoadFile : MonoBehaviour
{

    private string path = "https://res1.kidsapp.example/com.kidsapp.jigsawpuzzle/asset/";
    private int version = 1;
    /// <summary>
    /// The leading slash is needed because name is appended straight to persistentDataPath.
    /// </summary>
    private string name = "/package1_puzzle3.zip";

    public GameObject btnGO;

    private int count;

    private WWW www;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void BtnClick()
    {
        // A click while count is 2 does nothing, so a finished download is not repeated.
        if (count == 0)
        {
            Debug.Log("DownLoad...");
            count = 1;

            load(path, name, version);


        }
        else if (count == 1)
        {
            count = 0;
        }
    }


    public void load(string path, string name, int version)
    {

        //开启场景资源下载协程
        if (!System.IO.File.Exists(Application.persistentDataPath + name))
        {
            Debug.Log("不存在，下载资源。。。" + Application.persistentDataPath + name);
            StartCoroutine(loadBundle(path, name, version));
        }
        else
        {
            Debug.Log("存在，进入场景。。。");
        }
    }

    /// <summary>
    /// 下载资源
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    /// <param name="version"></param>
    /// <returns></returns>
    private IEnumerator loadBundle(string path, string name, int version)
    {
        string pathName = Application.persistentDataPath + name;

        string url = path + name;

        using (www = new WWW(url))
        {
            // Polls once per frame until the download reaches progress 1 or a click resets count
            // to 0.
            while (count != 0 && www.progress != 1)
            {
                Debug.Log("Load percent:" + www.progress);
                btnGO.GetComponent<Image>().fillAmount = www.progress;
                yield return null;
            }

            // Cancel path: the request is disposed and the fill reset to empty.
            if (count == 0)
            {
                www.Dispose();
                btnGO.GetComponent<Image>().fillAmount = 0;
                yield break;
            }

            // Waits for the request to finish fully before its error and bytes are read.
            yield return www;

            Debug.Log("Load percent:" + www.progress);
            btnGO.GetComponent<Image>().fillAmount = 1;

            if (www.error == null)
            {
                //写入文件
                if (!System.IO.File.Exists(pathName))
                {
                    System.IO.File.WriteAllBytes(pathName, www.bytes);

                    count = 2;

                    Debug.Log("Load bundle succeed,Write file path:" + pathName);

                    //解压文件
                    transform.GetComponent<SharpZip>().DecompressFileTest(name, 1);
                }
                else
                {
                    Debug.Log("Write file error...");
                }

            }

        }
    }

    IEnumerator loadBundleFromLocal(string path, string name, int version)
    {
        // The URL is built by plain concatenation of persistentDataPath, path, name and version,
        // with no separators added.
        using (WWW www = new WWW("file:///" + Application.persistentDataPath + path + name + version))
        {
            yield return www;
        }

    }
}
