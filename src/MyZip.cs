using System;
using System.IO;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Unzips a downloaded scene on a worker thread; isComplete turns true when it is done. The zip is
/// deleted afterwards, so a folder without its zip beside it is a finished download.
/// </summary>
public class MyZip
{
    public bool isComplete;

    public void UnZipFile(string zipPath, string targetDirectory)
    {
        isComplete = false;
        var thread = new Thread(() =>
        {
            try
            {
                new FastZip().ExtractZip(zipPath, targetDirectory, null);
                File.Delete(zipPath);
            }
            catch (Exception e)
            {
                Debug.LogError("Unzip error..." + e.Message);
            }
            isComplete = true;
        });
        thread.IsBackground = true;
        thread.Start();
    }
}
