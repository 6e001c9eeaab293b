/*
 * Runs a four-round tap game on Pinyin_Pra_Click: each round Init picks an unused answer from 1 to
 * 4, plays a prompt plus that tone's audio, and sets up the buttons. A tap plays the chosen tone;
 * then a right answer fires that button's firework and schedules the next round, while a wrong one
 * plays a bad animation. After the fourth right answer the cheering line plays and control passes
 * to the PracticeManager's EndPanel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Pinyin_FireWorksPanel : Pinyin_Pra_Click
{
    public GameObject firework = null;
    public GameObject[] fireworks;
    List<string> answerList = new List<string>();
    void Start()
    {
        answerList.Clear();
        wordList.Clear();
        wordList = WordListInfo.GetWordList(AppConst.sec_id);
        answer = WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1];
        for (int i = 0; i < selectBtns.Length; i++)
        {
            // A per-iteration copy so each listener gets its own index; capturing i would give
            // every button the loop's final value.
            int index = i;
            selectBtns[i].onClick.AddListener(() => { CheckAnswer(index); });
        }
        Init();
        
        gameObject.AddComponent<Pinyin_GuideManager>();
        gameObject.GetComponent<Pinyin_GuideManager>().Init(true, PlayAudio);
        
    }

    private void PlayAudio()
    {
        // clickEnabled is set true only after both prompt clips finish, so taps during the prompt
        // are ignored.
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "find_pinyin" }, SoundType.Operate, false,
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

        // Answers are the strings 1 to 4; with 2 and 4 already used, rerolls continue until 1 or 3
        // comes up, so four rounds use each value once.
        int randNum = Random.Range(0, 4);

        answer = (randNum + 1).ToString();
        while (answerList.Contains(answer))
        {
            randNum = Random.Range(0, 4);
            answer = (randNum + 1).ToString();
        }

        selectList.Add(answer);
        answerList.Add(answer);

        PlayAudio();

        InitSelectBtn();
    }

    public override void CheckAnswer(int index)
    {
        if (!clickEnabled)
        {
            return;
        }
        gameObject.GetComponent<Pinyin_GuideManager>().Reset();
        // Locking here keeps further taps out until the wrong animation ends or the next round's
        // prompt finishes.
        clickEnabled = false;
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, new string[] { "tong_" + WordListInfo.GetLevelList(AppConst.sec_id)[AppConst.item_id - 1] + selectBtns[index].transform.Find("Text").GetComponent<Text>().text }, SoundType.Effect, false, () =>
         {
             // The check waits for the tapped tone to finish; the button's Text is the value
             // compared with answer.
             if (answer.Equals(selectBtns[index].transform.Find("Text").GetComponent<Text>().text))
             {
                 Debug.Log("选择正确:fireworks");
                 UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_" + "success" + Random.Range(2, 4) }, SoundType.Effect, false, () =>
              {
                      fireworks[index].transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "fire", false).Complete += (a) =>
                        {
                            fireworks[index].transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", true);
                            Instantiate(firework, transform).SetActive(true);
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "firework_success" }, SoundType.Effect, false, null);

                            // Rounds advance only after the firework plays; the fourth correct
                            // answer starts the ending three seconds later.
                            level++;
                            if (level == 4)
                            {
                                Debug.Log("GameOver");
                                Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
                                Invoke("EndVoice", 3);
                            }
                            else
                            {
                                gameObject.GetComponent<Pinyin_GuideManager>().Reset();
                                LoadingAnimation(Vector3.zero);
                                Invoke("Init", 3.5f);
                            }
                        };
              });
                 // Runs right away at the tapped button, without waiting for the success sound.
                 TrueEffectFunc(selectBtns[index].transform.position);
             }
             else
             {
                 UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "sound_" + "wrong" + Random.Range(1,3) }, SoundType.Effect, false, null);
                 fireworks[index].transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "bad", false).Complete += (a) =>
                    {
                        clickEnabled = true;
                    };
             }
         });
    }

    private void EndVoice()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, new string[] { "cheers_fireworks" }, SoundType.Operate, false, EnterScene);
    }

    private void EnterScene()
    {
        GameObject.Find("PracticeManager").GetComponent<Pinyin_PracticeManager>().EndPanel();
    }
}
