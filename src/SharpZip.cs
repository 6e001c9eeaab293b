using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

/// <summary>
/// Unzips a file downloaded under Application.persistentDataPath into a folder of the same name beside
/// it.
/// </summary>
public class SharpZip : MonoBehaviour
{
    /// <summary>
    /// name is the path after Application.persistentDataPath, such as "/package1_puzzle3.zip"; version
    /// is the download's version (DownLoadFile passes 1), which the unzip does not need.
    /// </summary>
    public void DecompressFileTest(string name, int version)
    {
        string zipPath = Application.persistentDataPath + name;
        string folder = zipPath.Substring(0, zipPath.LastIndexOf('.'));
        new FastZip().ExtractZip(zipPath, folder, null);
        Debug.Log("Unzip succeed:" + folder);
    }
}
