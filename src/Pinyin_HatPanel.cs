/*
 * Runs a four-round drag game on Pinyin_Pra_Drag where the answer is placed on a hat. Init picks
 * an unused answer from 1 to 4, plays its prompt, collapses targetWord to zero scale and loads the
 * plain hat image. A correct drop hides that option, loads the answer's hat image and makes
 * targetWord jump; the next round or the ending starts when the jump ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
/// <summary>
/// 帽子页面
/// </summary>
public class Pinyin_HatPanel : Pinyin_Pra_Drag
{
    List<string> answerList = new List<string>();
    void Start()
    {
        answerList.Clear();
        wordList.Clear();
        wordList = WordListInfo.GetWordList(AppConst.sec_id);
        answer = WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1];
        Init();

        gameObject.AddComponent<Pinyin_GuideManager>();
        gameObject.GetComponent<Pinyin_GuideManager>().Init(true, PlayAudio);
    }

    private void PlayAudio()
    {
        // Clicks are enabled only when both prompt clips have finished.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "hat1_1" }, SoundType.Operate, false,
            () =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "tong_" + WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1] + answer }, SoundType.Operate, false, () =>
                 {
                     clickEnabled = true;
                 });
            });
    }

    protected override void Init()
    {
        selectList.Clear();
        int randNum = Random.Range(0, 4);

        // Answers are 1 to 4, redrawn until unused; answerList makes the four rounds each use one
        // value.
        answer = (randNum + 1).ToString();
        while (answerList.Contains(answer))
        {
            randNum = Random.Range(0, 4);
            answer = (randNum + 1).ToString();
        }
        selectList.Add(answer);
        answerList.Add(answer);

        PlayAudio();

        targetWord.transform.localScale = Vector3.zero;
        InitSprite("PY" + Pinyin_Const.levelName, "hat_" + Pinyin_Const.levelName, targetWord, null);

        InitTarget();
    }

    protected override void CheckAnswer(string checkName)
    {
        if (!clickEnabled)
        {
            return;
        }

        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
        clickEnabled = false;

        if (answer.Equals(checkName))
        {
            Debug.Log("选择正确:hat");
            foreach (GameObject item in selectBtns)
            {
                if (item.name.Equals(checkName))
                {
                    item.transform.localScale = Vector3.zero;
                }
            }
            // The success sound is not awaited here; the round advances from the jump's OnComplete
            // instead.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_" + "success" + Random.Range(2, 4) }, SoundType.Operate, false, null);

            InitSprite("PY" + Pinyin_Const.levelName, "hat_" + Pinyin_Const.levelName + answer, targetWord, null);

            // Jumps in place: power 10, two hops over one second, ending at the start position.
            targetWord.transform.DOLocalJump(targetWord.transform.localPosition, 10, 2, 1, false).OnComplete(() =>
            {
                level++;
                // The fourth correct answer removes the guide and plays the closing line two
                // seconds later.
                if (level == 4)
                {
                    Debug.Log("GameOver");
                    Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
                    Invoke("EndVoice", 2f);
                }
                else
                {
                    gameObject.GetComponent<Pinyin_GuideManager>().Reset();
                    LoadingAnimation(Vector3.zero);
                    // Input stays locked until the next round's PlayAudio re-enables it.
                    Invoke("Init", 1f);
                }
            });
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_" + "wrong" + Random.Range(1,3) }, SoundType.Operate, false, null);
            // A wrong drop plays one of two wrong sounds and unlocks input immediately.
            clickEnabled = true;
        }
    }

    private void EndVoice()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "cheers_hat" }, SoundType.Operate, false,EnterScene);
    }

    private void EnterScene()
    {
        GameObject.Find("PracticeManager").GetComponent<Pinyin_PracticeManager>().EndPanel();
    }
}
