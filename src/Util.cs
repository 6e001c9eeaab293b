using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared state of the selected subject, the resource folders and random picks.
/// </summary>
public class Util
{
    public enum Subject
    {
        YY,
        PY,
        SX,
        SZ,
        SW
    }

    public static Subject SubjectType;

    /// <summary>
    /// The project Launch has selected (YY, SZ, SX, PY, XZYYS, BLHXZ, PT, RZK).
    /// </summary>
    public static string CurSelectPName;

    /// <summary>
    /// "YY" from the English menu, "YY2" from a deep link, "PY" for pinyin.
    /// </summary>
    public static string CurSelectType;

    public static string ResType;

    public static string ResVersion;

    /// <summary>
    /// Downloaded bundles live here, one folder per project.
    /// </summary>
    public static string DataPath
    {
        get { return Application.persistentDataPath + "/"; }
    }

    /// <summary>
    /// The content that ships with the app, as a URL for WWW.
    /// </summary>
    public static string AppContentPath()
    {
        return "file://" + Application.streamingAssetsPath + "/";
    }

    /// <summary>
    /// The resource name of the selected subject: the town's resources are "BTown" and the cards'
    /// "CardCong"; the others use the project name.
    /// </summary>
    public static string GetSubjectResName()
    {
        switch (CurSelectPName)
        {
            case "BLHXZ":
                return "BTown";
            case "RZK":
                return "CardCong";
        }
        return CurSelectPName;
    }

    public static void ClearMemory()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }

    /// <summary>
    /// A value from min up to max (max not included) that is not in exclude.
    /// </summary>
    public static int Random(int min, int max, List<int> exclude)
    {
        List<int> list = new List<int>();
        for (int i = min; i < max; i++)
        {
            if (!exclude.Contains(i))
            {
                list.Add(i);
            }
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    public static int Random(int min, int max, int exclude)
    {
        return Random(min, max, new List<int> { exclude });
    }

    /// <summary>
    /// A cell (x, y), each from min up to max (max not included), that is not in exclude.
    /// </summary>
    public static Vector2 Random(int min, int max, List<Vector2> exclude)
    {
        List<Vector2> list = new List<Vector2>();
        for (int x = min; x < max; x++)
        {
            for (int y = min; y < max; y++)
            {
                if (!exclude.Contains(new Vector2(x, y)))
                {
                    list.Add(new Vector2(x, y));
                }
            }
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }
}
