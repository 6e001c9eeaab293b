/*
 * Holds shared helpers for the English section as a singleton with static state. EnterScene sets
 * levelName from sec_id, and _levelName serves it unless the selected type is "YY2". LoadScene and
 * EnterScene both open scenes through LoadSceneManager, hiding the left-right image for menu
 * scenes and showing it for others.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Video;
using Excel;
using System;
using Dou;

public class YY_Util : UnitySingleton<YY_Util> {
    public static int letterClassCount;
    public static string levelName;
    private static string _LevelName2;
    /// <summary>
    /// The getter returns _LevelName2 when Util.CurSelectType is "YY2", else levelName; the setter
    /// writes only _LevelName2.
    /// </summary>
    public static string _levelName {
        get {
            if (Util.CurSelectType == "YY2") {
                return _LevelName2;
            } else {
                return levelName;
            }
        }

        set {
            _LevelName2 = value;
        }
    }

    public static string Version = "3.0";

    public static bool isFirstLoad = true;
    void Start() {
    }

    /// <summary>
    /// Builds a folder path under Application.dataPath for iOS, Android and all other platforms.
    /// </summary>
    public static string AppContentPath() {
        string path = string.Empty;
        switch (Application.platform) {
            case RuntimePlatform.IPhonePlayer:
                path = Application.dataPath + "/Raw/";
                break;
            case RuntimePlatform.Android:
                path = Application.dataPath + "!assets/";
                break;
            default:
                path = Application.dataPath + "/StreamingAssets/";
                break;
        }
        return path;
    }

    public static void LoadScene(string sceneName) {
        UnitySingleton<SoundManager>.Instance.PlaySound("SWSound", "sound_button", null);
        // Only SubmenuScene and YYGroupMenuScene open with ShowLRImage(false, false); every other
        // scene uses (true, true).
        if (sceneName.Equals("SubmenuScene") || sceneName.Equals("YYGroupMenuScene")) {
            UnitySingleton<LoadSceneManager>.Instance.OpenScene(sceneName, delegate {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            });
        } else {
            UnitySingleton<LoadSceneManager>.Instance.OpenScene(sceneName, delegate {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        }
    }

    public void OpenScene(int TypeNum) {
        string name = base.name;
        string uiName = (Util.GetSubjectResName() + base.name).ToLower();
        EnterScene(TypeNum);
    }

    private void EnterScene(int enterType) {
        // Type 1 opens the letter scene chosen by sec_id; any other value goes to the category
        // submenu.
        if (enterType == 1) {
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("YYScene" + LetterType.getLetterSceneIndex(AppConst.sec_id), delegate {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        } else {
            // Example: letterClassCount 10 and sec_id 13 give offset 3, so Profession. Offsets
            // below 0 or above 7 fall back to Number, as offset 0 does.
            switch (AppConst.sec_id - letterClassCount) {
                case 0:
                    levelName = "Number";
                    break;
                case 1:
                    levelName = "Animal";
                    break;
                case 2:
                    levelName = "Color";
                    break;
                case 3:
                    levelName = "Profession";
                    break;
                case 4:
                    levelName = "Body";
                    break;
                case 5:
                    levelName = "Fruit";
                    break;
                case 6:
                    levelName = "Family";
                    break;
                case 7:
                    levelName = "Cloth";
                    break;
                default:
                    levelName = "Number";
                    break;
            }
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("SubmenuScene", delegate {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            });
        }
    }
}
