/*
 * Holds static state shared across panels: a fixed image count per scene id, sprite caches keyed
 * by scene id or string key, a sound flag and the current scene id. Each cache keeps the first
 * list stored under a key, and its getter returns null for a missing key; Clear empties both
 * caches but leaves numDic, sound_Switch and sceneId alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class PT_Util
{
    static public Dictionary<int, int> numDic = new Dictionary<int, int> {
        {1, 12}, {2, 10}, {3, 10}, {4, 12}
    };

    static public Dictionary<int, List<Sprite>> sceneImgDic = new Dictionary<int, List<Sprite>>();
    static public Dictionary<string, List<Sprite>> puzzleImgDic = new Dictionary<string, List<Sprite>>();
    static public bool sound_Switch = true;

    static public int sceneId { get; set; }

    /// <summary>
    /// Ids not in numDic give 0. For example, id 5 gives 0, so a caller looping up to this count
    /// does nothing.
    /// </summary>
    static public int GetSceneImgNum(int sceneId)
    {
        if(numDic.ContainsKey(sceneId))
        {
            return numDic[sceneId];
        }
        return 0;
    }

    static public void SetSceneImgList(int sceneId, List<Sprite> list)
    {
        // The first write wins and later calls for the same id are ignored. The caller's list
        // object itself is stored.
        if(!sceneImgDic.ContainsKey(sceneId))
        {
            sceneImgDic.Add(sceneId, list);
        }
    }

    static public List<Sprite> GetSceneImgList(int sceneId)
    {
        if(sceneImgDic.ContainsKey(sceneId))
        {
            return sceneImgDic[sceneId];
        }
        return null;
    }

    static public void SetPuzzleImgList(string key, List<Sprite> list)
    {
        if(!puzzleImgDic.ContainsKey(key))
        {
            // Unlike scene lists, puzzle lists are copied, so later changes to the caller's list
            // do not reach the cache.
            List<Sprite> spriteList = new List<Sprite>();
            spriteList.AddRange(list);
            puzzleImgDic.Add(key, spriteList);
        }
    }

    static public List<Sprite> GetPuzzleImgList(string key)
    {
        if(puzzleImgDic.ContainsKey(key))
        {
            return puzzleImgDic[key];
        }
        return null;
    }

    static public void Clear()
    {
        sceneImgDic.Clear();
        puzzleImgDic.Clear();
    }
}

public class PuzzleInfo
{
    public int puzzleId;
    public Sprite bg;

    public Dictionary<int, List<Sprite>> dic = new Dictionary<int, List<Sprite>>();
}
