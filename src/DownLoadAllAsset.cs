/*
 * Keeps one persistent downloader alive across scenes that, at startup on a local-area connection,
 * queues zip downloads of a fixed list of scene names into the app's persistent data folder
 * through MyHttp. Start picks the remote base folder by platform, fills the name list and then
 * calls netCheckFunc, so the list must be filled before any queuing happens. Update then polls
 * MyHttp's completion list each frame, reports each newly finished scene to NativeManager, and
 * closes MyHttp once every entry has been counted or the connection stops being local-area.
 * OnApplicationQuit also closes MyHttp if a download is still marked active.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

public class DownLoadAllAsset : MonoBehaviour
{
    private static DownLoadAllAsset instance;

    private float assetProgress;

    private int s_count;

    public static DownLoadAllAsset Instance
    {
        get
        {
            return instance;
        }
    }

    // Use this for initialization
    private void Awake()
    {
        // A later copy destroys its own GameObject, so Instance keeps returning the first object
        // that woke.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            instance = this;

        }
        DontDestroyOnLoad(this.gameObject);

    }

    private string downloadPath = "";
    private string targetPath = "";
    private string assetName = "cakescene";
    private int version = 1;

    //场景名数组
    private List<string> s_name = new List<string>();

    void Start()
    {


        if (Application.platform == RuntimePlatform.Android)
        {
            downloadPath = "https://res1.kidsapp.example/com.kidsapp.town.a/scene/";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            downloadPath = "https://res1.kidsapp.example/com.kidsapp.town/scene/";
        }
        else
        {
            downloadPath = "https://res1.kidsapp.example/com.kidsapp.town.a/scene/";
        }

        // The trailing slash lets a scene name be appended directly, e.g. persistentDataPath +
        // "/cakescene/" for the folder check.
        targetPath = Application.persistentDataPath + "/";

        s_name.Add("outerspacescene");
        s_name.Add("kaoguscene");
        s_name.Add("cakescene");
        s_name.Add("cookscene");
        s_name.Add("supermarketscene");
        s_name.Add("policescene");
        s_name.Add("firescene");
        s_name.Add("teethscene");
        //下载管理
        netCheckFunc();
    }

    public Dictionary<string, MyHttp> m_http = new Dictionary<string, MyHttp>();

    bool isDownload;  //是否正在下载

    int downloadCompleteCount;

    // Update is called once per frame
    void Update()
    {
        // Only a local-area connection counts as usable here; clearing isDownload makes this
        // shutdown run once rather than every frame.
        if (isDownload && Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            isDownload = false;
            MyHttp.Instance().Close();
        }
        for (int i = 0; i < MyHttp.Instance().ListComplete.Count; i++)
        {
            // State 1 marks a just-finished entry; it is moved to 2 so the next frame does not
            // count or report it again.
            if (MyHttp.Instance().ListComplete[i].isComplete == 1)
            {
                Debug.Log("----下载完成" + MyHttp.Instance().ListComplete[i].theSceneName);
                //统计
                NativeManager.StatisticFunc("DownloadComplete", MyHttp.Instance().ListComplete[i].theSceneName);
                MyHttp.Instance().ListComplete[i].isComplete = 2;

                downloadCompleteCount++;
            }
        }

        // All queued entries have been reported, so the list is emptied and MyHttp closed.
        if (downloadCompleteCount == MyHttp.Instance().ListComplete.Count)
        {
            Debug.Log("全都下载完成了。");

            downloadCompleteCount = s_name.Count;
            MyHttp.Instance().ListComplete.Clear();
            isDownload = false;
            MyHttp.Instance().Close();
        }
    }

    void netCheckFunc()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //没网络
            Debug.Log("--------------------没网络");
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            //wifi环境下
            Debug.Log("--------------------wifi");
            MyHttp.Instance().Start();

            isDownload = true;
            for (int i = 0; i < s_name.Count; i++)
            {
                // For "cakescene": no folder means cakescene.zip is queued; a folder with
                // cakescene.zip still beside it is deleted and the zip queued again; a folder
                // without the zip is left alone.
                if (!Directory.Exists(targetPath + s_name[i] + "/"))
                {
                    MyHttp.Instance().addList(downloadPath + s_name[i] + ".zip", targetPath);
                }
                else
                {
                    if (File.Exists(targetPath + s_name[i] + ".zip"))
                    {
                        DeleteFolder(targetPath + s_name[i] + "/");
                        MyHttp.Instance().addList(downloadPath + s_name[i] + ".zip", targetPath);
                    }
                }
            }
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            //移动网络环境下
            Debug.Log("--------------------移动网络");
        }
    }

    /// <summary>
    /// Files are deleted and subfolders emptied recursively first, because Directory.Delete without
    /// the recursive flag only removes an empty folder; a missing folder does nothing.
    /// </summary>
    public void DeleteFolder(string dir)
    {
        if (Directory.Exists(dir)) //如果存在这个文件夹删除之 
        {
            foreach (string d in Directory.GetFileSystemEntries(dir))
            {
                if (File.Exists(d))
                    File.Delete(d); //直接删除其中的文件                        
                else
                    DeleteFolder(d); //递归删除子文件夹 
            }
            Directory.Delete(dir); //删除已空文件夹                    
        }
    }

    private void OnApplicationQuit()
    {
        if (isDownload)
        {
            Debug.Log("----------------Quit");
            // isClose is set before Close so MyHttp can see that the shutdown comes from quitting.
            MyHttp.Instance().isClose = true;
            MyHttp.Instance().Close();
        }
    }

}
