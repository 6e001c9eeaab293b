/*
 * Static state shared by the panels: per-level learning progress, which SaveLearn also sends
 * through the native bridge, and the ten-word review list built from that progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class SZ_Util
{
    public static string Version = "3.0";
    public static float sz_ScrollRectX = 0;
    public static int sz_SelectIndex = -1;
    public static void SaveLearn(int id,int num)
    {
        // Updates the local count first, then sends it to the native side under the key "hz" plus
        // the level id.
        LearnDic[id] = num;
        NativeManager.NativeFunc("save_progress", "", "", new Dictionary<string, string>
        {
            {"cate_id","3"},
            {"key","hz"+id },
            {"value",num.ToString() }
        });
    }

    /// <summary>
    /// Level id 1 to 5 mapped to the number of words of that level learned so far.
    /// </summary>
    public static Dictionary<int, int> LearnDic = new Dictionary<int, int>
    {
        { 1,0},
        { 2,0},
        { 3,0},
        { 4,0},
        { 5,0},
    };

    public static int GetLearn(int wordsNum)
    {
        // Each level covers 100 words: word 250 maps to level 3 and word 100 to level 1, while 0
        // gives level 0, which isn't in LearnDic, so the result is 0.
        int num = Mathf.CeilToInt(wordsNum / 100f);

        if (LearnDic.ContainsKey(num))
        {
            return LearnDic[num];
        }
        else
        {
            return 0;
        }
    }

    public static List<string> SZProgress = new List<string>();

    public static bool SZZIChange { get; set; }
    public static bool SZZIEnd { get; set; }

    public static int SceneId { get; set; }
    public static int ItemId { get; set; }

    public static bool Trial { get; set; }

    public static int SelectWords { get; set; }

    public static List<int> GetSZReviewList()
    {
        List<int> reviewList = new List<int>();

        List<int> levelList = new List<int>();

        foreach (var pair in LearnDic)
        {
            // Only levels with at least 10 learned words can supply a review.
            if (pair.Value >= 10)
            {
                levelList.Add(pair.Key);
            }
        }

        if (levelList.Count == 0)
        {
            // With no such level, the review uses word ids 1 to 10.
            for (int i = 1; i <= 10; i++)
            {
                reviewList.Add(i);
            }
        }
        else
        {
            int levelNum = Random.Range(0, levelList.Count);
            // For one random eligible level the range starts at that level's first word; for
            // example, level 2 with 35 learned gives starNum 101 and endNum 136, and each of the
            // ten picks passes the list built so far to Util.Random.
            int starNum = levelList[levelNum] * 100 - 100 + 1;
            int endNum = levelList[levelNum] * 100 - 100 + LearnDic[levelList[levelNum]] + 1;

            for (int i = 0; i < 10; i++)
            {
                reviewList.Add(Util.Random(starNum, endNum, reviewList));
            }
        }

        return reviewList;
    }
}
