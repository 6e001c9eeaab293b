using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Fetches a project's asset bundles from the resource server into Util.DataPath/project/, where
/// ResourceManager loads them. Bundles already there are not fetched again.
/// </summary>
public class DownloadManager : UnitySingleton<DownloadManager>
{
    /// <summary>
    /// The resource server; a bundle is fetched from serverUrl + project + "/" + bundle name.
    /// </summary>
    public static string serverUrl = "http://localhost:8080/";

    private Coroutine downloading;

    private WWW www;

    /// <summary>
    /// Reports progress(cur, total) at the start and after each bundle, so it reaches total of
    /// total when all are there (at once when none is left to fetch). A bundle that can't be
    /// fetched stops the download; with isTips the no-network tip is played.
    /// </summary>
    public void Download(string pName, List<string> bundles, Action<float, float> progress, bool isTips = true)
    {
        StopDownload();
        downloading = StartCoroutine(OnDownload(pName, bundles, progress, isTips));
    }

    IEnumerator OnDownload(string pName, List<string> bundles, Action<float, float> progress, bool isTips)
    {
        string dir = Util.DataPath + pName + "/";
        List<string> list = bundles.FindAll(ab => !File.Exists(dir + ab.ToLower()));
        // A total of 0 would never read as finished.
        float total = Mathf.Max(bundles.Count, 1);
        float cur = total - list.Count;
        progress(cur, total);
        for (int i = 0; i < list.Count; i++)
        {
            string abName = list[i].ToLower();
            www = new WWW(serverUrl + pName + "/" + abName);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("Download " + abName + ": " + www.error);
                www = null;
                downloading = null;
                if (isTips)
                {
                    UnitySingleton<ResLoadingManager>.Instance.NoNetAvailable();
                }
                yield break;
            }
            Directory.CreateDirectory(dir);
            File.WriteAllBytes(dir + abName, www.bytes);
            www = null;
            cur++;
            progress(cur, total);
        }
        downloading = null;
    }

    public void StopDownload()
    {
        if (downloading != null)
        {
            StopCoroutine(downloading);
            downloading = null;
        }
        if (www != null)
        {
            www.Dispose();
            www = null;
        }
    }
}
