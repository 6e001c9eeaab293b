using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Spine.Unity;
using Object = UnityEngine.Object;

/// <summary>
/// Loads assets from the asset bundles of the current project: those DownloadManager has written
/// under Util.DataPath, else those that ship with the app. A bundle stays loaded until
/// UnloadAssetBundle. Each load calls back on a later frame with the objects found, in the order
/// asked; what is not found is left out, so nothing found gives an empty array.
/// </summary>
public class ResourceManager : UnitySingleton<ResourceManager>
{
    private string pName;

    private Dictionary<string, AssetBundle> bundleDic = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Follows the project GameManager has switched to; the bundles of the one before are let go.
    /// </summary>
    public void Init()
    {
        string curPName = UnitySingleton<GameManager>.Instance.curPName;
        if (curPName == pName) return;
        foreach (AssetBundle ab in bundleDic.Values)
        {
            ab.Unload(false);
        }
        bundleDic.Clear();
        pName = curPName;
    }

    public void LoadPrefab(string abName, string assetName, Action<Object[]> func)
    {
        LoadAsset<GameObject>(abName, new string[] { assetName }, func);
    }

    public void LoadSprite(string abName, string assetName, Action<Object[]> func)
    {
        LoadAsset<Sprite>(abName, new string[] { assetName }, func);
    }

    public void LoadSprite(string abName, string[] assetNames, Action<Object[]> func)
    {
        LoadAsset<Sprite>(abName, assetNames, func);
    }

    public void LoadSpine(string abName, string[] assetNames, Action<Object[]> func)
    {
        LoadAsset<SkeletonDataAsset>(abName, assetNames, func);
    }

    /// <summary>
    /// Loads the scene's bundle so that the scene can be opened; calls back with the bundle.
    /// </summary>
    public void LoadScene(string abName, string assetName, Action<Object[]> func)
    {
        StartCoroutine(OnLoadScene(abName, func));
    }

    public void LoadAsset<T>(string abName, string[] assetNames, Action<Object[]> func) where T : Object
    {
        StartCoroutine(OnLoadAsset<T>(abName, assetNames, func));
    }

    IEnumerator OnLoadScene(string abName, Action<Object[]> func)
    {
        yield return null;
        AssetBundle ab = GetAssetBundle(abName);
        if (func != null)
        {
            func(ab == null ? new Object[0] : new Object[] { ab });
        }
    }

    IEnumerator OnLoadAsset<T>(string abName, string[] assetNames, Action<Object[]> func) where T : Object
    {
        yield return null;
        AssetBundle ab = GetAssetBundle(abName);
        List<Object> result = new List<Object>();
        if (ab != null)
        {
            for (int i = 0; i < assetNames.Length; i++)
            {
                T obj = ab.LoadAsset<T>(assetNames[i]);
                if (obj != null)
                {
                    result.Add(obj);
                }
            }
        }
        if (func != null)
        {
            func(result.ToArray());
        }
    }

    /// <summary>
    /// Bundle names are lower case, as the engine writes them.
    /// </summary>
    AssetBundle GetAssetBundle(string abName)
    {
        abName = abName.ToLower();
        AssetBundle ab = null;
        if (bundleDic.TryGetValue(abName, out ab)) return ab;
        string path = Util.DataPath + pName + "/" + abName;
        if (!File.Exists(path))
        {
            path = Application.streamingAssetsPath + "/" + pName + "/" + abName;
        }
        ab = AssetBundle.LoadFromFile(path);
        if (ab != null)
        {
            bundleDic.Add(abName, ab);
        }
        return ab;
    }

    public void UnloadAssetBundle(string abName, bool isThorough = false)
    {
        abName = abName.ToLower();
        AssetBundle ab = null;
        if (bundleDic.TryGetValue(abName, out ab))
        {
            bundleDic.Remove(abName);
            ab.Unload(isThorough);
        }
    }
}
