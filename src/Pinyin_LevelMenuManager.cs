/*
 * Runs a level-select menu. Start stops all sound, picks background music from AppConst.sec_id,
 * wires every level button to SetCurrentScene and its CheckBtn child to CheckButton, then calls
 * InitLockStatus. For sec_id 11, both the lock state and the scene choice come from the native
 * side: JSON requests go through NativeManager.callNativeFunc carrying this GameObject's name and
 * "callBackFunc", and callBackFunc routes the replies either to ResetLockStatus or to loading
 * PYPracticeScene. Every other section reads its progress from PlayerPrefs and opens a scene
 * chosen from the level's entry in WordListInfo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System;
using DG.Tweening;
using Homework;

public class Pinyin_LevelMenuManager : MonoBehaviour
{
    /// <summary>
    /// Indexed by level, so the button order must match the order of the lists from
    /// WordListInfo.GetLevelList; each button is looked up for a "CheckBtn" child, and in section
    /// 11 for a "Lock" child.
    /// </summary>
    public Button[] levelBtns;
    /// <summary>
    /// Connector graphics between levels; InitLockStatus sets only their interactable flag, and
    /// section 11 never touches them.
    /// </summary>
    public Button[] lines;
    // Start is called before the first frame update
    void Start()
    {
        UnitySingleton<SoundManager>.Instance.StopAllSound();
        if (AppConst.sec_id < 7)  //1~6单元 为汉语拼音内容
        {
            UnitySingleton<SoundManager>.Instance.PlayBackSound("PY"+Pinyin_Const.abSound, "bgm_unit" + AppConst.sec_id);
        }
        else  //7  8（幼小衔接）
        {
            UnitySingleton<SoundManager>.Instance.PlayBackSound("PY"+Pinyin_Const.abSound, "bgm_unit1");//使用声母韵母的背景音乐
        }
        for (int i = 0; i < levelBtns.Length; i++)
        {
            Button levelBtn = levelBtns[i];
            // The CheckBtn child starts hidden here and is shown by InitLockStatus on levels that
            // are not yet reached, where it plays the refusal sound instead of opening the level.
            Button checkBtn = levelBtns[i].transform.Find("CheckBtn").GetComponent<Button>();
            if (levelBtn != null)
            {
                // A copy of i is needed because a C# for-loop variable is shared by all
                // iterations; without it every listener would see levelBtns.Length.
                int index = i;
                levelBtn.onClick.AddListener(() =>
                {
                    SetCurrentScene(index);
                });

                checkBtn.gameObject.SetActive(false);
                checkBtn.onClick.AddListener(CheckButton);
            }
        }
        //初始化锁定状态
        InitLockStatus();
    }

    public void InitLockStatus()
    {
        if (AppConst.sec_id == 11)
        {
            // Before the native reply arrives, only the first two buttons are shown without a
            // lock. The early return then skips the PlayerPrefs path and leaves interactable and
            // the lines untouched.
            for (int i = 2; i < levelBtns.Length; i++)
            {
                levelBtns[i].transform.Find("Lock").gameObject.SetActive(true);
            }
            JsonData _json11 = new JsonData();
            _json11["type"] = "get_all_lock_status";
            _json11["obj_name"] = gameObject.name;
            _json11["func_name"] = "callBackFunc";
            string path = _json11.ToJson();
            Debug.Log(path);
            NativeManager.callNativeFunc(path);
            return;
        }

        int lastLevel = PlayerPrefs.GetInt("Level" + AppConst.sec_id);
        for (int i = 0; i < levelBtns.Length; i++)
        {
            if (i <= lastLevel)
            {
                levelBtns[i].interactable = true;
                levelBtns[i].transform.Find("CheckBtn").gameObject.SetActive(false);
                if (i == lastLevel)
                {
                    // Loops forever (-1) in yoyo mode, scaling between the current scale and 1.1
                    // every half second, to mark the furthest level reached.
                    levelBtns[i].transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                }
            }
            else
            {
                levelBtns[i].interactable = false;
                levelBtns[i].transform.Find("CheckBtn").gameObject.SetActive(true);
                levelBtns[i].transform.Find("CheckBtn").GetComponent<Button>().interactable = true;
            }
        }
        for (int i = 0; i < lines.Length; i++)
        {
            if (i < lastLevel)
            {
                lines[i].interactable = false;
            }
            else
            {
                lines[i].interactable = true;
            }
        }
    }

    void CheckButton()
    {
        Debug.Log("没学到");
        UnitySingleton<SoundManager>.Instance.PlaySound("PYSounds", "no_enter", null);
    }
    void SetCurrentScene(int index)
    {
        Debug.Log("SetCurrentScene--------------------------" + index);
        // Both values are one-based, while index is zero-based.
        AppConst.item_id = index + 1;  //关卡选择
        PracticeSceneManager.PracticeSceneId = index + 1;
        // The scene is not opened here; it opens only if the later "callBackOneSceneStatus" reply
        // says success or trial. Any other status opens nothing.
        if (AppConst.sec_id == 11)  //幼小衔接
        {
            JsonData _json11 = new JsonData();
            _json11["type"] = "getOneSceneStatus";
            _json11["obj_name"] = gameObject.name;
            _json11["func_name"] = "callBackFunc";
            _json11["data"] = new JsonData();
            _json11["data"]["sec_id"] = AppConst.sec_id.ToString();
            _json11["data"]["item_id"] = AppConst.item_id.ToString();
            string path = _json11.ToJson();
            Debug.Log(path);
            NativeManager.callNativeFunc(path);
            return;
        }

        // The list is indexed by button index, so it must have at least as many entries as there
        // are level buttons.
        List<string> wordList = WordListInfo.GetLevelList(AppConst.sec_id);
        Pinyin_Const.levelName = wordList[index];

        UnitySingleton<ResLoadingManager>.Instance.ShowLoadingImg();

        // These four level names each have their own scene, named "PY" plus the name (for example
        // "Candy" opens "PYCandy"). Every other name shares the PYRSXL scene, which can read
        // Pinyin_Const.levelName.
        if (wordList[index].Equals("Doll") || wordList[index].Equals("Puzzle") || wordList[index].Equals("Line") || wordList[index].Equals("Candy"))
        {
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("PY" + wordList[index], () => {

            });
        }
        else
        {
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYRSXL", () => {
            });//"所有场景界面"
        }
    }

    /// <summary>
    /// Its name is what InitLockStatus and SetCurrentScene send as func_name, together with this
    /// object's name, so the reply can be delivered to this method.
    /// </summary>
    void callBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);
        // This cheap text check drops null or unrelated messages before any JSON parsing.
        if (content == null || !content.Contains("type"))
        {
            return;
        }
        JsonData json_data = JsonMapper.ToObject(content);
        if (json_data == null)
        {
            return;
        }
        Debug.Log("Json");

        //打开界面
        if ("cb_open_native_window".Equals((string)json_data["type"]))
        {
            UnitySingleton<SoundManager>.Instance.PlayBackSound("PY" + Pinyin_Const.abSound, "bgm_menu");
            return;
        }

        //获取全部课的的解锁状态
        if ("cb_get_all_lock_status".Equals((string)json_data["type"]))
        {
            ResetLockStatus(json_data["data"]["sec_list"]);
            return;
        }


        //获取单个课的状态
        if ("callBackOneSceneStatus".Equals((string)json_data["type"]))
        {
            // Both accepted statuses open the same scene and differ only in AppConst.trial ("0"
            // for success, "1" for trial).
            if (json_data["data"]["status"].Equals((JsonData)"success"))
            {
                AppConst.trial = "0";
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYPracticeScene", () => {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);  //关闭加载界面
                });
            }
            else if (json_data["data"]["status"].Equals((JsonData)"trial"))
            {
                AppConst.trial = "1";
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("PYPracticeScene", () => {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);  //关闭加载界面
                });
            }
        }
    }

    //改变UI解锁状态
    private void ResetLockStatus(JsonData statusList)
    {
        // Each entry's sec_id is parsed into a levelBtns index; an unparsable value leaves index
        // at 0. An index outside the array would throw. Status "success" hides the Lock overlay,
        // and any other status shows it.
        for (int i = 0; i < statusList.Count; i++)
        {
            int index = 0;
            int.TryParse((string)statusList[i]["sec_id"], out index);

            if (((string)statusList[i]["status"]).Equals("success"))
            {
                levelBtns[index].transform.Find("Lock").gameObject.SetActive(false);
            }
            else
            {
                levelBtns[index].transform.Find("Lock").gameObject.SetActive(true);
            }
        }
    }
}
