/*
 * Shared static names for the Prefabs, Sprites, Sounds, Scenes, Spines and CommonPanel groups,
 * plus a static englishType selector.
 */
using UnityEngine;

public class Yingyu_Const : MonoBehaviour {

    public static string abPrefab = "Prefabs";
    public static string abSprite = "Sprites";
    public static string abSound = "Sounds";
    public static string abScene = "Scenes";
    public static string abSpine = "Spines";
    public static string abCommonPanel = "CommonPanel";


    public enum EnglishType {
        Phonics = 1,
        Course = 2
    }

    /// <summary>
    /// Until something assigns it, englishType holds the enum default 0, which is neither Phonics
    /// nor Course.
    /// </summary>
    public static EnglishType englishType { get; set; }

}
