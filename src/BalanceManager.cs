/*
 * Drives the end-of-round panel's navigation and progress saving. Start either sends two analytics
 * events, for the five practice scenes listed in every branch, or raises the stored highest level
 * for the current module under the key "Level" + sec_id. Home, Restart and Next pick a destination
 * by checking the active scene against those same five names. Outside them they find the current
 * level's place in WordListInfo's list through Pinyin_Const.levelName. Next moves
 * Pinyin_Const.levelName and AppConst.item_id forward before loading. callBackFunc handles a JSON
 * reply and, through BackToMenu, ends up in Home.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BalanceManager : MonoBehaviour {

    void Start() {
        // The five scene names tested here, and again in Home, Restart and Next, mark the practice
        // games; any other active scene is treated as a numbered level of a module.
        if (SceneManager.GetActiveScene().name.Equals("PYLianxiTrain") ||
           SceneManager.GetActiveScene().name.Equals("PYLianxiCandy") ||
           SceneManager.GetActiveScene().name.Equals("PYLianxiSea") ||
           SceneManager.GetActiveScene().name.Equals("PYShoot") ||
           SceneManager.GetActiveScene().name.Equals("PYWhacAMole")) {
            ShuShuFunc("bplay_item_s4");
            ShuShuFunc("bplay_item_s5");
        } else {
            // GetInt returns 0 when the key is absent, so a first visit to any level of the module
            // always stores curLevel.
            int level = PlayerPrefs.GetInt("Level" + AppConst.sec_id);
            //寻找当前模块的关数
            List<string> levelList = WordListInfo.GetLevelList(AppConst.sec_id);
            //通过关数名查找当前关是第几关
            int curLevel = levelList.IndexOf(Pinyin_Const.levelName) + 1;

            // curLevel is one-based: if levelName is third in the list, IndexOf gives 2 and
            // curLevel is 3; the stored value only rises, so a stored 5 stays 5 when level 3 is
            // replayed, and a name missing from the list gives curLevel 0, which cannot beat a
            // stored value of 0 or more.
            if (level < curLevel) {
                //保存关数
                PlayerPrefs.SetInt("Level" + AppConst.sec_id, curLevel);
            }
        }
    }

    private string nextSceneName;
    /**
     * 埋点
     * stepName  埋点名称
     */
    private void ShuShuFunc(string stepName) {
        // The payload carries sec_id and item_id as strings and trial unchanged, then goes with
        // the step name to NativeManager.TAStatisticFunc.
        JsonData tempData = new JsonData();
        tempData["sec_id"] = AppConst.sec_id.ToString();
        tempData["item_id"] = AppConst.item_id.ToString();
        tempData["trial"] = AppConst.trial; NativeManager.TAStatisticFunc(stepName, tempData);
    }

    /// <summary>
    /// Restart and Next overwrite nextSceneName before they use it, and Home never reads it, so the
    /// name stored here does not pick their destination.
    /// </summary>
    public void Init(string sceneName) {
        nextSceneName = sceneName;
    }

    public void Home() {
        if (SceneManager.GetActiveScene().name.Equals("PYLianxiTrain") ||
           SceneManager.GetActiveScene().name.Equals("PYLianxiCandy") ||
           SceneManager.GetActiveScene().name.Equals("PYLianxiSea") ||
           SceneManager.GetActiveScene().name.Equals("PYShoot") ||
           SceneManager.GetActiveScene().name.Equals("PYWhacAMole")) {
            // Practice scenes go back to PYLianxiMenu and hide the left/right images in the load
            // callback; level scenes show the loading image first and go to PYLevelMenu.
            LoadSceneManager.Instance.OpenScene("PYLianxiMenu", () => {
                ResLoadingManager.Instance.ShowLRImage(false, false);
            });
        } else {
            ResLoadingManager.Instance.ShowLoadingImg();
            ResLoadingManager.Instance.ShowLRImage(false, false);
            LoadSceneManager.Instance.OpenScene("PYLevelMenu", () => { });
        }
    }

    /// <summary>
    ///  返回练习模块
    /// </summary>
    public void Restart() {
        // For practice scenes Restart reopens PYPracticeScene and turns both left/right images on
        // once it has loaded.
        if (SceneManager.GetActiveScene().name.Equals("PYLianxiTrain") ||
           SceneManager.GetActiveScene().name.Equals("PYLianxiCandy") ||
           SceneManager.GetActiveScene().name.Equals("PYLianxiSea") ||
           SceneManager.GetActiveScene().name.Equals("PYShoot") ||
           SceneManager.GetActiveScene().name.Equals("PYWhacAMole")) {
            LoadSceneManager.Instance.OpenScene("PYPracticeScene", () => {
                ResLoadingManager.Instance.ShowLRImage(true, true);
            });
        } else {
            //加载重启关卡
            GameObject.Find("Home").GetComponent<AudioSource>().Play();
            List<string> levelList = WordListInfo.GetLevelList(AppConst.sec_id);
            // This index is zero-based, unlike the one in Start, so levelList[curLevel] is the
            // current level's own name.
            int curLevel = levelList.IndexOf(Pinyin_Const.levelName);

            Debug.Log("levelIndex:" + curLevel);
            Debug.Log("name:" + levelList[curLevel]);
            // Only these four level names have their own scenes, loaded as "PY" + name, so "Doll"
            // opens PYDoll; every other level name loads the shared PYRSXL scene.
            if (levelList[curLevel].Equals("Doll") ||
                levelList[curLevel].Equals("Puzzle") ||
                levelList[curLevel].Equals("Line") ||
                levelList[curLevel].Equals("Candy")) {
                nextSceneName = Pinyin_Const.levelName;

                ResLoadingManager.Instance.ShowLoadingImg();
                ResLoadingManager.Instance.ShowLRImage(false, false);
                LoadSceneManager.Instance.OpenScene("PY" + nextSceneName, () => { });
            } else {
                nextSceneName = "RSXL";//RSXL专属
                ResLoadingManager.Instance.ShowLoadingImg();
                ResLoadingManager.Instance.ShowLRImage(false, false);
                LoadSceneManager.Instance.OpenScene("PY" + nextSceneName, () => { });
            }
            // The panel object is destroyed right after the load is requested, so nothing on it
            // can run after this.
            Destroy(gameObject);
        }
    }

    public void Next() {
        //加载下一个关卡
        GameObject.Find("Home").GetComponent<AudioSource>().Play();
        // For practice scenes Next only plays the click sound and returns without loading
        // anything.
        if (SceneManager.GetActiveScene().name.Equals("PYLianxiTrain") ||
           SceneManager.GetActiveScene().name.Equals("PYLianxiCandy") ||
           SceneManager.GetActiveScene().name.Equals("PYLianxiSea") ||
           SceneManager.GetActiveScene().name.Equals("PYShoot") ||
           SceneManager.GetActiveScene().name.Equals("PYWhacAMole")) {
            return;
        } else {
            //获取该模块所有关卡
            List<string> levelList = WordListInfo.GetLevelList(AppConst.sec_id);
            //通过名寻找当前关卡
            int curLevel = levelList.IndexOf(Pinyin_Const.levelName);
            //判断当前关卡是不是该模块最后一关
            if (curLevel + 1 == levelList.Count) {
                //回到关卡选择界面
                nextSceneName = "LevelMenu";

                // This branch is reached on the last level: with 6 levels, curLevel 5 gives 5 + 1
                // == 6, so the player goes to PYLevelMenu.
                ResLoadingManager.Instance.ShowLoadingImg();
                ResLoadingManager.Instance.ShowLRImage(false, false);
                LoadSceneManager.Instance.OpenScene("PY" + nextSceneName, () => { });
            } else {
                //进行下一关
                Pinyin_Const.levelName = levelList[curLevel + 1];
                // Both shared values move forward before the load, so the next scene and its
                // analytics read the new level.
                AppConst.item_id++;
                if (levelList[curLevel + 1].Equals("Doll") ||
                    levelList[curLevel + 1].Equals("Puzzle") ||
                    levelList[curLevel + 1].Equals("Line") ||
                    levelList[curLevel + 1].Equals("Candy")) {
                    nextSceneName = levelList[curLevel + 1];

                    ResLoadingManager.Instance.ShowLoadingImg();
                    ResLoadingManager.Instance.ShowLRImage(false, false);
                    LoadSceneManager.Instance.OpenScene("PY" + nextSceneName, () => { });
                } else {
                    nextSceneName = "RSXL";//RSXL专属

                    ResLoadingManager.Instance.ShowLoadingImg();
                    ResLoadingManager.Instance.ShowLRImage(false, false);
                    LoadSceneManager.Instance.OpenScene("PY" + nextSceneName, () => { });
                }
            }
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Empty text and text without "type" are dropped before JsonMapper parses anything. Only type
    /// "callBackUnity" acts: menu music restarts, the per-level key levelName + "Level" is raised
    /// to at least 5, and "PicktureBookStar" keeps the larger of the stored and incoming scores.
    /// </summary>
    private void callBackFunc(string content) {
        Debug.Log("CallBack------------" + content);
        if (string.IsNullOrEmpty(content)) return;
        if (!content.Contains("type")) return;
        JsonData info = JsonMapper.ToObject(content);
        if (info == null) return;
        Debug.Log("Json");
        if ("callBackUnity".Equals((string)info["type"])) {
            SoundManager.Instance.PlayBackSound("PY" + Pinyin_Const.abSound, "bgm_menu");
            if (PlayerPrefs.GetInt(Pinyin_Const.levelName + "Level") < 5) {
                PlayerPrefs.SetInt(Pinyin_Const.levelName + "Level", 5);
            }
            // The cast expects "data" to hold a JSON integer.
            int score = (int)info["data"];
            if (score > PlayerPrefs.GetInt("PicktureBookStar")) {
                PlayerPrefs.SetInt("PicktureBookStar", score);
            }
            // The 0.1 second Invoke defers the return to the menu until after the preference
            // writes above.
            Invoke("BackToMenu", 0.1f);
        }
    }

    // Called by name from callBackFunc: back to the menu, where Home goes.
    void BackToMenu() {
        Home();
    }
}
