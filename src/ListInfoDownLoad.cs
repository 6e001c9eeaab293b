using System;
using System.IO;
using System.Net;
using UnityEngine;

/// <summary>
/// 包，列表信息: the download. MyHttp's thread calls DownLoadandUnzip over and over for each queued
/// package; a package is fetched from its server once, written into _fileDirectory and unzipped
/// there (UnzipWithPath then marks it complete and takes it off the queue).
/// </summary>
public partial class ListInfo
{
    private bool isLoading;

    public void DownLoadandUnzip()
    {
        if (isLoading || isStop || isComplete != 0)
        {
            return;
        }
        isLoading = true;
        string path = _fileDirectory + _url.Substring(_url.LastIndexOf('/') + 1);
        try
        {
#pragma warning disable SYSLIB0014
            var request = (HttpWebRequest)WebRequest.Create(_url);
#pragma warning restore SYSLIB0014
            using (var response = request.GetResponse())
            using (var stream = response.GetResponseStream())
            using (var fs = File.Create(path))
            {
                long length = response.ContentLength;
                long done = 0;
                byte[] data = new byte[2048];
                int size;
                while (!isStop && (size = stream.Read(data, 0, data.Length)) > 0)
                {
                    fs.Write(data, 0, size);
                    done += size;
                    progress = length > 0 ? (float)done / length : 0;
                }
            }
            if (isStop)
            {
                isLoading = false;
                return;
            }
            UnzipWithPath(path);
        }
        catch (Exception e)
        {
            Debug.Log("Download error..." + _url + " " + e.Message);
            isComplete = 2;
            MyHttp.Instance().ListQueue.Remove(this);
        }
    }
}
