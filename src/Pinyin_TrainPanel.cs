/*
 * Runs a four-round quiz in which a train advances after each correct pick. Each Init round picks
 * an answer from "1" to "4" not used in earlier rounds. It puts that answer on the target for the
 * current level and random, distinct values on the other targets, then sets up the select buttons.
 * CheckAnswer plays the clicked button's sound and then compares its text with answer. A correct
 * pick moves the train to the next stop and starts a new round after one second. The fourth
 * correct pick plays the closing audio and calls Pinyin_PracticeManager.EndPanel. Fields such as
 * answer, level, selectBtns and clickEnabled come from Pinyin_Pra_Click.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Pinyin_TrainPanel : Pinyin_Pra_Click
{
    public GameObject[] targets;
    public GameObject train;

    /// <summary>
    /// Train stops: index 0 is the start, index 1 the first stop, and after n correct answers the
    /// train moves to index n + 1, so the fourth answer sends it to -3000.
    /// </summary>
    private float[] trainPosX = new float[] { 3000f, 500f, 0f, -600f, -1200f, -3000f };
    /// <summary>
    /// Values already placed on targets this round, so no two targets show the same number.
    /// </summary>
    private List<string> targetList = new List<string>();
    /// <summary>
    /// Answers used in earlier rounds, so each round asks a different number.
    /// </summary>
    private List<string> answerList = new List<string>();

    void Start()
    {
        wordList.Clear();
        wordList = WordListInfo.GetWordList(AppConst.sec_id);
        answer = WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1];

        for (int i = 0; i < selectBtns.Length; i++)
        {
            int index = i;
            // Copied so each listener keeps its own zero-based button index.
            selectBtns[i].onClick.AddListener(() => { CheckAnswer(index); });
        }
        level = 0;
        Init();
        // Puts the train at the start position before it tweens to the first stop.
        train.transform.localPosition = new Vector3(trainPosX[0], train.transform.localPosition.y, train.transform.localPosition.z);
        train.transform.Find("TrainAnimation").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "action_train", true);
        TrainMove(trainPosX[1]);

        gameObject.AddComponent<Pinyin_GuideManager>();
        // The guide manager callback replays the "find_pinyin" prompt and the current answer's
        // sound, then enables clicks.
        gameObject.GetComponent<Pinyin_GuideManager>().Init(true, () =>
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "find_pinyin" }, SoundType.Effect, false, () =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "tong_" + WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1] + answer }, SoundType.Effect, false, () =>
                {
                    clickEnabled = true;
                });
            });
        });
    }
    /// <summary>
    /// Called from Init at each round start; clicks are enabled only after both prompts finish.
    /// </summary>
    void PlayAudio()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "guide_train" }, SoundType.Operate, false, () =>
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "tong_" + WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1] + answer }, SoundType.Operate, false, () =>
            {
                clickEnabled = true;
            });
        });
    }

    protected override void Init()
    {
        targetList.Clear();

        // Redraws until the value has not been used in an earlier round, so the four rounds ask 1
        // to 4 in some order.
        int index = UnityEngine.Random.Range(0, 4);
        answer = (index + 1).ToString();
        while (answerList.Contains(answer))
        {
            index = UnityEngine.Random.Range(0, 4);
            answer = (index + 1).ToString();
        }
        answerList.Add(answer);
        targetList.Add(answer);
        PlayAudio();

        for (int i = 0; i < targets.Length; i++)
        {
            // Alpha 0 hides the digit text; only the loaded image shows, while the text and object
            // name still hold the value.
            targets[i].transform.Find("Text").GetComponent<Text>().color = new Color32(50, 50, 50, 0);
            // The target at index level holds the answer. Example: in round two (level 1),
            // targets[1] gets it and the others get distinct random values.
            if (level == i)
            {
                targets[i].transform.Find("Text").GetComponent<Text>().text = answer;
                targets[i].name = answer;
                InitSprite("PY" + Pinyin_Const.levelName, "drag_letter" + Pinyin_Const.levelName + answer, targets[i].transform.Find("Image").gameObject);
            }
            else
            {
                string tempIndex = (UnityEngine.Random.Range(0, 4) + 1).ToString();
                while (targetList.Contains(tempIndex))
                {
                    tempIndex = (UnityEngine.Random.Range(0, 4) + 1).ToString();
                }
                targetList.Add(tempIndex);
                targets[i].transform.Find("Text").GetComponent<Text>().text = tempIndex;
                targets[i].name = tempIndex;
                InitSprite("PY" + Pinyin_Const.levelName, "drag_letter" + Pinyin_Const.levelName + tempIndex, targets[i].transform.Find("Image").gameObject);
            }
        }
        selectList.Clear();
        // Only the answer is added here before InitSelectBtn runs.
        selectList.Add(answer);
        InitSelectBtn();
    }

    public override void CheckAnswer(int index)
    {
        if (!clickEnabled)
        {
            return;
        }

        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
        Debug.Log(index + "," + answer + "," + selectBtns[index].transform.Find("Text").GetComponent<Text>().text);
        // Cleared before the sound so a second tap during playback is ignored.
        clickEnabled = false;

        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "tong_" + WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1] + selectBtns[index].transform.Find("Text").GetComponent<Text>().text }, SoundType.Effect, false, () =>
           {
               // The button's Text value, not its index, is compared with answer.
               if (answer.Equals(selectBtns[index].transform.Find("Text").GetComponent<Text>().text))
               {
                   Debug.Log("选择正确:train");
                   level++;
                   // Random.Range(2, 4) picks sound_success2 or sound_success3.
                   UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_success" + UnityEngine.Random.Range(2, 4) }, SoundType.Effect, false, () =>
                   {
                       TrainMove(trainPosX[level + 1]);
                       if (level == 4)
                       {
                           Debug.Log("GameOver");
                           Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
                           UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "train_success" }, SoundType.Effect, false, EndVoice);
                       }
                       else
                       {
                           gameObject.GetComponent<Pinyin_GuideManager>().Reset();
                           LoadingAnimation(Vector3.zero);
                           // Init runs after a one-second delay, while the loading animation
                           // plays, to start the next round.
                           Invoke("Init", 1f);
                       }
                   });
                   // Shows the effect at the picked button right away, while the success sound
                   // plays.
                   TrueEffectFunc(selectBtns[index].transform.position);
               }
               else
               {
                   // Plays sound_wrong1 or sound_wrong2 and re-enables clicks so the player can
                   // try again.
                   UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_wrong" + UnityEngine.Random.Range(1, 3) }, SoundType.Effect, false, null);
                   clickEnabled = true;
               }
           });
    }

    /// <summary>
    /// Plays action_train while the train eases to vecX over one second, then switches to
    /// action_train2 on arrival.
    /// </summary>
    void TrainMove(float vecX)
    {
        train.transform.Find("TrainAnimation").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "action_train", true);
        train.transform.DOLocalMoveX(vecX, 1).SetEase(Ease.InQuad).SetLoops(1).OnComplete(() =>
        {
            train.transform.Find("TrainAnimation").GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "action_train2", true);
        });
    }

    /// <summary>
    /// Runs after train_success ends; when this sound finishes, EnterScene closes the practice.
    /// </summary>
    void EndVoice()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "cheers_juice2" }, SoundType.Operate, false, EnterScene);
    }
    void EnterScene()
    {
        GameObject.Find("PracticeManager").GetComponent<Pinyin_PracticeManager>().EndPanel();
    }
}
