/*
 * Runs an archery-themed pinyin practice round: the player hears a pinyin sound and taps the
 * button that shows it, arrow and light effects appear, and a monster eats a fruit on a hit or
 * plays a failure animation on a miss. Start builds the answer pool, wires each button to
 * CheckAnswer and calls Init, which draws the answer, fills the buttons and calls PlayAudio, whose
 * callbacks turn clickEnabled on. CheckAnswer plays the tapped word's sound, judges it, animates
 * fruit and monster, and either opens the result panel once level reaches 5 or calls ResetFruit
 * and Init for the next question.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class Pinyin_LianxiShoot : Pinyin_Pra_Click
{
    public Sprite[] fruits;      //水果图片
    public GameObject arrow;    //箭
    public GameObject shootArrow;    //射线
    public GameObject light;    //射线光
    public GameObject fruit;    //水果
    public GameObject startPos;      //发射点
    public GameObject falsePos;     //错误目的地
    public GameObject truePos;      //正确目的地
    public GameObject Monster;     //怪物

    private List<string> trueWordList = new List<string>();        //正确答案列表
    /// <summary>
    /// Answers already asked; once it holds four, Init repeats answers from it instead of drawing
    /// new ones.
    /// </summary>
    private List<string> selectedWordList = new List<string>();     //已抽取过的题目列表

    void Start()
    {
        wordList.Clear();
        selectedWordList.Clear();
        wordList = WordListInfo.GetWordList(Pinyin_LianxiMenu.sceneLevel);
        // trueWordList is the answer pool; the distractors in Init come from the whole wordList.
        if (Pinyin_LianxiMenu.levelType == 1)
        {
            trueWordList.Clear();
            if (Pinyin_LianxiMenu.sceneLevel <= 6)
            {
                for (int i = 0; i < wordList.Count / 2; i++)
                {
                    Debug.Log(wordList[i]);
                    trueWordList.Add(wordList[i]);
                }
            }
            else
            {
                for (int i = 0; i < wordList.Count; i++)
                {
                    Debug.Log(wordList[i]);
                    trueWordList.Add(wordList[i]);
                }
            }
        }
        else
        {
            // Starts at Count minus Count/2, so with 7 words it takes indexes 4-6 and with 8 it
            // takes 4-7.
            for (int i = wordList.Count - wordList.Count / 2; i < wordList.Count; i++)
            {
                Debug.Log(wordList[i]);
                trueWordList.Add(wordList[i]);
            }
        }

        for (int i = 0; i < selectBtns.Length; i++)
        {
            // Each listener captures its own copy of the index rather than the shared loop
            // variable.
            int index = i;
            selectBtns[i].onClick.AddListener(() =>
            {
                CheckAnswer(index);
            });
        }

        Init();
    }

    protected override void Init()
    {
        initCount = 0;
        selectList.Clear();

        // The first four questions each draw a word not yet asked; from the fifth question on the
        // answer is picked again from those four.
        if (selectedWordList.Count < 4)
        {
            answer = trueWordList[UnityEngine.Random.Range(0, trueWordList.Count)];
            while (selectedWordList.Contains(answer))
            {
                answer = trueWordList[UnityEngine.Random.Range(0, trueWordList.Count)];
            }
            // Called before the word is recorded, so the first call sees an empty list and plays
            // the guided intro.
            PlayAudio();
            selectedWordList.Add(answer);
            selectList.Add(answer);
        }
        else
        {
            answer = selectedWordList[UnityEngine.Random.Range(0, selectedWordList.Count)];
            selectList.Add(answer);
            PlayAudio();
        }

        // Slot that will hold the correct word; the other slots get distractors.
        int index = UnityEngine.Random.Range(0, selectBtns.Length);

        for (int i = 0; i < selectBtns.Length; i++)
        {
            // Each question starts with buttons and word images at zero scale; the text is made
            // transparent and is used only by CheckAnswer for comparison.
            selectBtns[i].transform.localScale = Vector3.zero;
            selectBtns[i].transform.Find("Text").GetComponent<Text>().color = new Color32(50, 50, 50, 0);

            if (index == i)
            {
                selectBtns[i].transform.Find("Text").GetComponent<Text>().text = answer;
                selectBtns[i].transform.Find("Word").localScale = Vector3.zero;
                // Loads the dbz_ + word image from the level's asset bundle with InitEnd as the
                // callback; initCount was reset to 0 above.
                InitSprite("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, "dbz_" + answer, selectBtns[i].transform.Find("Word").gameObject, InitEnd);
            }
            else
            {
                string temp = wordList[UnityEngine.Random.Range(0, wordList.Count)];
                // selectList already holds the answer, so retrying until an unused word appears
                // keeps every button distinct.
                while (selectList.Contains(temp))
                {
                    temp = wordList[UnityEngine.Random.Range(0, wordList.Count)];
                }
                selectList.Add(temp);
                selectBtns[i].transform.Find("Text").GetComponent<Text>().text = temp;
                selectBtns[i].transform.Find("Word").localScale = Vector3.zero;

                InitSprite("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, "dbz_" + temp, selectBtns[i].transform.Find("Word").gameObject, InitEnd);
            }
        }
    }

    private void PlayAudio()
    {
        // A destroyed component compares equal to null under Unity's ==, so pending sound
        // callbacks stop once this object is gone.
        if (this == null)
        {
            return;
        }
        // First question: guide clip, then the prompt, then taps are enabled and
        // Pinyin_GuideManager is added with a callback that replays the find-pinyin cue and the
        // prompt. Later questions only replay the prompt.
        if (selectedWordList.Count < 1)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "guide_arrow", SoundType.Operate, false, () =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + answer, "letter_" + answer, SoundType.Operate, false, () =>
                {
                    clickEnabled = true;
                    gameObject.AddComponent<Pinyin_GuideManager>();
                    gameObject.GetComponent<Pinyin_GuideManager>().Init(true, () =>
                    {
                        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "find_pinyin", SoundType.Effect, false, () =>
                        {
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + answer, "letter_" + answer, SoundType.Effect, false, () => { clickEnabled = true; });
                        });
                    });
                });
            });
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + answer, "letter_" + answer, SoundType.Operate, false, () => { clickEnabled = true; });
        }
    }

    public override void CheckAnswer(int index)
    {
        // Taps are ignored until the current shot is resolved.
        if (clickEnabled)
        {
            clickEnabled = false;
            gameObject.GetComponent<Pinyin_GuideManager>().Reset();
            shootArrow.SetActive(false);
            // Plays the arrow sound through the AudioSource on the scene object named AudioClip,
            // then swaps the main arrow for the one on the tapped button and turns the light on.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_arrow", GameObject.Find("AudioClip").GetComponent<AudioSource>());
            selectBtns[index].transform.Find("ShootArrow").gameObject.SetActive(true);
            light.SetActive(true);
            // The tapped button's own sound plays first; the answer is judged only when it
            // finishes.
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + selectBtns[index].transform.Find("Text").GetComponent<Text>().text, "letter_" + selectBtns[index].transform.Find("Text").GetComponent<Text>().text, SoundType.Effect, false, () =>
            {
                if (answer.Equals(selectBtns[index].transform.Find("Text").GetComponent<Text>().text))
                {
                    Debug.Log("选择正确:Shoot");
                    UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_success" + UnityEngine.Random.Range(2, 4), SoundType.Effect, false, () =>
                    {
                        level++;
                        // Random.Range with int bounds excludes fruits.Length - 1, so a hit never
                        // shows the last sprite, which the miss branch uses.
                        fruit.GetComponent<Image>().sprite = fruits[UnityEngine.Random.Range(0, fruits.Length - 1)];
                        fruit.GetComponent<Image>().SetNativeSize();
                        fruit.transform.DOLocalMove(truePos.transform.localPosition, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            for (int i = 0; i < selectBtns.Length; i++)
                            {
                                selectBtns[i].transform.Find("ShootArrow").gameObject.SetActive(false);
                            }
                            // The fruit returns to the launch point as the monster starts eating.
                            fruit.transform.localPosition = startPos.transform.localPosition;
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_eat", Monster.GetComponent<AudioSource>());
                            Monster.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "monster_eat", false).Complete += delegate (Spine.TrackEntry trackEntry)
                            {
                                // Stars and the end check wait until the eat animation completes.
                                GameObject.Find("GameProgressBar").GetComponent<GameProgressBar>().SetStarsShowCout(level);
                                Monster.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "monster_standby", true);
                                if (level == 5)
                                {   //结束，加载结算面板
                                    Debug.Log("GameOver");
                                    Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
                                    UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "thanks_arrow", SoundType.Operate, false, () =>
                                    {
                                        UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "BalancePanel");
                                    });
                                }
                                else
                                {
                                    // The next question starts right after the eat animation; taps
                                    // come back when PlayAudio's prompt ends.
                                    gameObject.GetComponent<Pinyin_GuideManager>().Reset();
                                    LoadingAnimation(Vector3.zero);
                                    ResetFruit();
                                    Init();
                                }
                            };
                        });
                    });
                }
                else
                {
                    UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_wrong" + UnityEngine.Random.Range(1, 3), SoundType.Effect, false, () =>
                    {
                        // A miss always shows the last sprite in fruits.
                        fruit.GetComponent<Image>().sprite = fruits[fruits.Length - 1];
                        fruit.GetComponent<Image>().SetNativeSize();
                        fruit.transform.DOLocalMove(falsePos.transform.localPosition, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_monsterfail");
                            fruit.transform.localPosition = startPos.transform.localPosition;
                            // After the fail animation the monster returns to standby and taps are
                            // re-enabled for the same question, without replaying the prompt.
                            Monster.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "monster_fail", false).Complete += delegate (Spine.TrackEntry trackEntry)
                            {
                                Monster.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "monster_standby", true);
                                ResetFruit();
                                clickEnabled = true;//允许点击
                            };
                        });
                    });
                }
            });
        }
    }

    /// <summary>
    /// Undoes what CheckAnswer changed: hides every button's arrow, shows the main arrow, returns
    /// the fruit to the launch point and turns the light off.
    /// </summary>
    public void ResetFruit()
    {
        for (int i = 0; i < selectBtns.Length; i++)
        {
            selectBtns[i].transform.Find("ShootArrow").gameObject.SetActive(false);
        }
        shootArrow.SetActive(true);
        fruit.transform.localPosition = startPos.transform.localPosition;
        light.SetActive(false);
    }
}
