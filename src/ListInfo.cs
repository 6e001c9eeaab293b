/*
 * Extracts a downloaded zip archive into the folder that holds it and counts entries in doneCount.
 * It then deletes the archive, maps the archive's file name to a scene name in theSceneName, sets
 * isComplete to 1 and removes this instance from the shared MyHttp ListQueue. Each entry goes
 * through UnzipFile. UnzipFile skips entries whose paths resolve outside that folder, using
 * IsInsideFolder, and treats names ending in '/' as directories. MyHttp's worker loop calls
 * DownLoadandUnzip on each queued instance.
 */
using UnityEngine;

using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 包，列表信息
/// </summary>
public partial class ListInfo
{
    //一个包里有n个文件需要下载
    private int totalCount;
    /// <summary>
    /// Incremented once per entry read in UnzipWithPath, including directory entries, empty-named
    /// entries and entries skipped for lying outside the target folder.
    /// </summary>
    private int doneCount;

    /// <summary>
    /// Set by MyHttp.addList, which also registers this instance in MyHttp.m_http under both _url
    /// and _fileDirectory.
    /// </summary>
    public string _url;
    public string _fileDirectory;

    public float progress
    {
        private set;
        get;
    }

    /// <summary>
    /// 是否请求完成
    /// </summary>
    /// <value>
    /// 1,完成  2，失败
    /// </value>
    public int isComplete
    {
        get;
        set;
    }

    /// <summary>
    /// Stays "CakeScene" whenever the archive name matches none of the known names.
    /// </summary>
    public string theSceneName
    {
        get;
        set;
    }

    /// <summary>
    /// Close only raises this flag; UnzipWithPath never reads it, so an extraction already running
    /// carries on.
    /// </summary>
    public bool isStop
    {
        get;
        set;
    }

    public void Close()
    {
        isStop = true;
    }

    public void UnzipWithPath(string path)
    {
        // The folder is everything before the last '/', so path must contain a '/' or Substring
        // throws; "a/b/cookscene.zip" extracts into "a/b".
        string directoryPath = path.Substring(0, path.LastIndexOf('/'));

        ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry = null;

        ICSharpCode.SharpZipLib.Zip.ZipInputStream zipInStream = null;

        zipInStream = new ICSharpCode.SharpZipLib.Zip.ZipInputStream(System.IO.File.OpenRead(path));

        // GetNextEntry returns null after the last entry; each call positions zipInStream so the
        // reads in UnzipFile return only that entry's bytes.
        while ((theEntry = zipInStream.GetNextEntry()) != null)
        {
            UnzipFile(theEntry, zipInStream, directoryPath);
            doneCount += 1;
        }

        try
        {
            zipInStream.Close();
        }
        catch (Exception)
        {
            throw;
        }
        Debug.Log("解压完成：" + path);


        //删除压缩包
        File.Delete(path);

        //好坑爹的代码命名规范。。
        string sceneName = path;
        // Strips the extension and then the folders: "a/b/cookscene.zip" becomes "a/b/cookscene"
        // and then "cookscene".
        if (sceneName.LastIndexOf('.') >= 0)
        {
            sceneName = sceneName.Substring(0, sceneName.LastIndexOf('.'));
        }
        if (sceneName.LastIndexOf('/') >= 0)
        {
            sceneName = sceneName.Substring(sceneName.LastIndexOf('/') + 1);
        }

        //为啥不把sceneName作为变量传进去呢？非要写这么长==
        theSceneName = "CakeScene";
        // Comparison is ordinal and case-sensitive, so an archive named "CookScene.zip" gives
        // "CookScene", matches nothing and keeps the default "CakeScene".
        if (sceneName.Equals("cookscene"))
        {
            theSceneName = "CookScene";
        }
        else if (sceneName.Equals("teethscene"))
        {
            theSceneName = "TeethScene";
        }
        else if (sceneName.Equals("firescene"))
        {
            theSceneName = "FireScene";
        }
        else if (sceneName.Equals("cakescene"))
        {
            theSceneName = "CakeScene";
        }
        else if (sceneName.Equals("policescene"))
        {
            theSceneName = "PoliceScene";
        }
        else if (sceneName.Equals("supermarketscene"))
        {
            theSceneName = "SupermarketScene";
        }
        else if (sceneName.Equals("kaoguscene"))
        {
            theSceneName = "KaoguScene";
        }
        else if(sceneName.Equals("outerspacescene"))
        {
            theSceneName = "OuterSpaceScene";
        }

        Debug.Log(theSceneName);

        //表示下载完成
        isComplete = 1;

        // MyHttp.ScanQueue copies ListQueue under a lock on every pass; removing this instance
        // drops it from the next copy.
        if (MyHttp.Instance().ListQueue.Contains(this))
        {
            MyHttp.Instance().ListQueue.Remove(this);
        }
    }

    /// <summary>
    /// 解压文件
    /// </summary>
    private static void UnzipFile(ICSharpCode.SharpZipLib.Zip.ZipEntry zip, ICSharpCode.SharpZipLib.Zip.ZipInputStream zipInStream, string dirPath)
    {
        try
        {
            // Entries with an empty name are skipped without writing anything.
            if (!string.IsNullOrEmpty(zip.Name))
            {
                string fileNamePath = dirPath;
                // Entry names use '/' separators, so "img/a.png" under "a/b" becomes
                // "a/b/img/a.png".
                fileNamePath = fileNamePath + '/' + zip.Name;

                //只解压到目标文件夹之内
                if (!IsInsideFolder(dirPath, fileNamePath))
                {
                    // An entry such as "../x.txt" resolves outside dirPath and is skipped without
                    // reading its data.
                    return;
                }

                //说明是文件夹
                if (IsDirectory(fileNamePath))
                {
                    if (!Directory.Exists(fileNamePath))
                        Directory.CreateDirectory(fileNamePath);
                }
                else //说明是文件
                {
                    FileStream fs = null;
                    // Any existing file at the target is removed first, so the entry's bytes start
                    // an empty file.
                    if (File.Exists(fileNamePath))
                    {
                        File.Delete(fileNamePath);
                    }
                    fs = File.Create(fileNamePath);

                    int size = 2048;
                    byte[] data = new byte[2048];

                    while (true)
                    {
                        // Read returns 0 at the end of the current entry, not the end of the
                        // archive, which ends the copy for this file only.
                        size = zipInStream.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            fs.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }
                    fs.Close();
                }
            }
        }
        catch (System.Exception)
        {
            throw;
        }
    }

    /// <summary>
    /// 返回ZIP正在解压文件是否是文件夹
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    private static bool IsDirectory(string path)
    {
        // Zip directory entries end in '/'; path is never empty here because it always contains
        // dirPath followed by '/'.
        if (path[path.Length - 1] == '/')
            return true;
        return false;
    }

    /// <summary>
    /// 判断路径是否位于目标文件夹之内
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string path)
    {
        // Both paths go through Path.GetFullPath, which resolves ".." segments. basePath is forced
        // to end in a separator, so a sibling such as "a/bc" does not count as inside "a/b". For
        // example, "a/b/../c.txt" resolves to ".../a/c.txt", which does not start with ".../a/b/",
        // so the method returns false. The comparison is ordinal and case-sensitive.
        string basePath = Path.GetFullPath(baseDir + '/');
        char last = basePath[basePath.Length - 1];
        if (last != Path.DirectorySeparatorChar && last != Path.AltDirectorySeparatorChar)
        {
            basePath += Path.DirectorySeparatorChar;
        }
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(basePath, StringComparison.Ordinal);
    }

    /// <summary>
    /// 此变量用于往界面扔 解压进度==
    /// </summary>
    private int indicatorStep = 1;

}
