/*
 * Holds one shared instance that owns three collections: the ListInfo task queue, a list of every
 * task ever added, and a dictionary from url or directory strings to tasks. Start launches a
 * background thread that loops forever. On each pass it copies ListQueue under its lock and calls
 * DownLoadandUnzip on each task; ListInfo removes itself from the queue once its extraction
 * finishes. Close aborts that thread, and Clear empties the dictionary and the queue.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using UnityEngine;

public class MyHttp
{
    private static MyHttp instance;

    //包含下载任务的列表，包看成任务，列表保存在这个队列里
    public List<ListInfo> ListQueue = new List<ListInfo>();
    //完成任务列表
    public List<ListInfo> ListComplete = new List<ListInfo>();

    public Dictionary<string, ListInfo> m_http = new Dictionary<string, ListInfo>();

    private Thread thread;

    /// <summary>
    /// Creates the instance on the first call and returns that same one afterwards.
    /// </summary>
    public static MyHttp Instance()
    {
        if (instance == null)
        {
            instance = new MyHttp();
        }
        return instance;
    }

    public bool isClose
    {
        get;
        set;
    }

    public void Start()
    {
        isClose = false;
        thread = new Thread(new ThreadStart(threadStart));
        thread.IsBackground = true;
        thread.Start();
    }

    public void addList(string url, string fileDirectory)
    {
        ListInfo qi = new ListInfo();
        // The directory is registered before the url. addAssets keeps the first task stored for a
        // key, so a repeated directory or url keeps pointing at the earlier ListInfo.
        addAssets(fileDirectory, qi);

        qi._url = url;
        qi._fileDirectory = fileDirectory;

        if (ListQueue.Contains(qi))
        {
            //文件正在下载=_=
            ScanQueue();
        }
        else
        {
            //走开走开。。。
            lock (ListQueue)
            {
                ListQueue.Add(qi);
            }
            ListComplete.Add(qi);
            addAssets(url, qi);
        }
    }

    void threadStart()
    {
        ScanQueue();
    }

    public void ScanQueue()
    {
        //只要有任务，就一直下载=_=
        while (true)
        {
            ListInfo[] tasks;
            lock (ListQueue)
            {
                // The copy is taken under the lock, so ListInfo can remove itself during a pass
                // without changing the array being walked. The outer loop has no exit and keeps
                // rescanning.
                tasks = ListQueue.ToArray();
            }
            for (int i = 0; i < tasks.Length; i++)
            {
                tasks[i].DownLoadandUnzip();
            }
        }
    }

    public void Close()
    {
        if (this.thread != null)
        {
            thread.Abort();
        }
    }
    /**
	 * 添加内容
	 */
    public void addAssets(string path, ListInfo qi)
    {
        if (!m_http.ContainsKey(path))
        {
            m_http.Add(path, qi);
        }
    }

    /**
	 * 移除一个资源
	 */
    public void removeAsset(string path)
    {
        if (m_http.ContainsKey(path))
        {
            m_http.Remove(path);
        }
    }

    /**
	 * 移除全部资源
	 */
    public void Clear()
    {
        m_http.Clear();
        lock (ListQueue)
        {
            ListQueue.Clear();
        }
    }
}
