/*
 * Runs a sea-themed pinyin practice round in which fish carrying candidate words swim across the
 * screen and the player taps the one that matches a spoken prompt. Start builds the answer pool,
 * hooks each fish button to CheckAnswer, then calls Init and sets every fish swimming. Init draws
 * a question, fills the fish and question images and calls PlayAudio, whose callbacks turn
 * clickEnabled on. CheckAnswer turns the cannon; on a hit it fires the bubble, drags the fish away
 * and advances level, then either opens the result panel at 5 or respawns the fish and calls Init
 * again a second later. FishMove and InitFishAnimation keep each fish looping across the screen
 * with chained tweens.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Pinyin_LianxiSea : Pinyin_Pra_Click
{
    public GameObject pao;      //大炮的底盘
    public GameObject bubbleImg;        //泡泡图片
    public GameObject bubble;   //泡泡动画
    public Text targetText;     //目标文字
    public GameObject catchEndPos;      //捕获过程结束点
    public GameObject startPos;     //鱼游移出口
    public GameObject[] quesWords;      //问答汉字
    /// <summary>
    /// Vertical offset from startPos for the next respawned fish; InitFishAnimation flips its sign
    /// on every call, so successive respawns, whichever fish they belong to, alternate 1.25 above
    /// and below the entry point.
    /// </summary>
    private float lastOffset = -1.25f;      //最近偏移的位置
    private List<string> trueWordList = new List<string>();        //正确答案列表
    /// <summary>
    /// Stores answer plus question type, e.g. a word asked with type 2 is kept as that word
    /// followed by "2", so the same word can come back with the other type but not twice with the
    /// same one.
    /// </summary>
    private List<string> selectedWordList = new List<string>();     //已抽取过的题目列表
    /// <summary>
    /// Captured once in Start so Init can put the bubble back after CheckAnswer has moved it onto a
    /// fish.
    /// </summary>
    private Vector3 bubblePos;  //泡泡原始位置
    /// <summary>
    /// Either 1 or 2, chosen in Init; it selects both the prompt clip and the question images.
    /// </summary>
    private int wordType;   //问答题型

    void Start()
    {
        wordList.Clear();
        selectedWordList.Clear();
        wordList = WordListInfo.GetWordList(Pinyin_LianxiMenu.sceneLevel);
        // trueWordList is the pool that answers are drawn from, while the distractors in Init come
        // from the whole wordList.
        if (Pinyin_LianxiMenu.levelType == 1)
        {
            trueWordList.Clear();
            if (Pinyin_LianxiMenu.sceneLevel <= 6)
            {
                // Type 1 at levels 1-6 asks only the first half, e.g. 3 of 7 words. The other
                // type takes the rest from Count/2, e.g. indexes 3-6 of 7.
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
            for (int i = wordList.Count / 2; i < wordList.Count; i++)
            {
                Debug.Log(wordList[i]);
                trueWordList.Add(wordList[i]);
            }
        }

        for (int i = 0; i < selectBtns.Length; i++)
        {
            // Copying i gives each listener its own value; capturing the loop variable directly
            // would make every button report the final value.
            int index = i;
            selectBtns[i].onClick.AddListener(() =>
            {
                CheckAnswer(index);
            });
        }

        bubblePos = bubbleImg.transform.localPosition;      //保存泡泡的原始位置
        Init();

        // The first swim starts from each fish's placed position; every later lap starts at
        // startPos.
        for (int i = 0; i < selectBtns.Length; i++)
        {
            FishMove(i);
        }
    }

    protected override void Init()
    {
        // Reset before the sprite loads below, each of which passes InitEnd as its callback.
        initCount = 0;
        selectList.Clear();
        // Random.Range with int bounds excludes the maximum, so wordType is 1 or 2.
        wordType = UnityEngine.Random.Range(1, 3);
        answer = trueWordList[UnityEngine.Random.Range(0, trueWordList.Count)];
        // Redraws both the type and the word until that pair has not been asked yet in this
        // session.
        while (selectedWordList.Contains(answer + wordType))
        {
            wordType = UnityEngine.Random.Range(1, 3);
            answer = trueWordList[UnityEngine.Random.Range(0, trueWordList.Count)];
        }
        // Called before the pair is recorded, so on the first question selectedWordList is still
        // empty and PlayAudio takes its guided branch.
        PlayAudio();
        selectedWordList.Add(answer + wordType);
        selectList.Add(answer);

        // Slot that will hold the correct word; all other slots get distractors.
        int index = UnityEngine.Random.Range(0, selectBtns.Length);
        targetText.text = answer;

        for (int i = 1; i <= 3; i++)
        {   //读取问题的汉字图片
            // One question image is made transparent, the second at levels 2-4 and the third
            // otherwise; CheckAnswer sets all three opaque after a correct answer, revealing it.
            if (Pinyin_LianxiMenu.sceneLevel > 1 && Pinyin_LianxiMenu.sceneLevel < 5)
            {
                quesWords[1].transform.Find("Image").GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            }
            else
            {
                quesWords[2].transform.Find("Image").GetComponent<Image>().color = new Color32(255, 255, 255, 0);
            }

            quesWords[i - 1].transform.Find("Image").localScale = Vector3.zero;

            // Loads images named lian_ + word + type + _1 to _3 from the level's asset bundle, one
            // per question slot.
            InitSprite("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, "lian_" + answer + wordType + "_" + i, quesWords[i - 1].transform.Find("Image").gameObject);
        }

        bubbleImg.transform.localScale = new Vector3(0.28f, 0.28f, 0.28f);
        bubbleImg.transform.localPosition = bubblePos;

        targetText.text = answer;

        for (int i = 0; i < selectBtns.Length; i++)
        {   //鱼选项汉字
            // The fish text is kept invisible; the image shows the word, and the text only serves
            // as the value CheckAnswer compares with answer.
            selectBtns[i].transform.Find("Text").GetComponent<Text>().color = new Color32(50, 50, 50, 0);

            if (index == i)
            {
                selectBtns[i].transform.Find("Text").GetComponent<Text>().text = answer;
                selectBtns[i].transform.Find("Image").localScale = Vector3.zero;

                InitSprite("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, "by_" + answer, selectBtns[i].transform.Find("Image").gameObject, InitEnd);
            }
            else
            {
                string temp = wordList[UnityEngine.Random.Range(0, wordList.Count)];
                // selectList already holds the answer, so retrying until an unused word appears
                // keeps every fish distinct and no distractor equals the answer.
                while (selectList.Contains(temp))
                {
                    temp = wordList[UnityEngine.Random.Range(0, wordList.Count)];
                }
                selectList.Add(temp);
                selectBtns[i].transform.Find("Text").GetComponent<Text>().text = temp;
                selectBtns[i].transform.Find("Image").localScale = Vector3.zero;

                InitSprite("PYLianxi" + Pinyin_LianxiMenu.sceneLevel, "by_" + temp, selectBtns[i].transform.Find("Image").gameObject, InitEnd);
            }
        }
    }

    private void PlayAudio()
    {
        // Unity's overloaded == treats a destroyed component as null, so sound callbacks still
        // pending after this object is gone do nothing.
        if (this == null)
        {
            return;
        }
        // First question: guide clip, then the prompt, then taps are enabled and
        // Pinyin_GuideManager is added, whose Init callback replays the find-pinyin cue and the
        // prompt. CheckAnswer calls Reset on this component at every tap, and it is added in the
        // same callback that first enables taps.
        if (selectedWordList.Count < 1)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "guide_fish", SoundType.Operate, false, () =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + answer, "practice_" + answer + wordType, SoundType.Operate, false, () =>
                {
                    clickEnabled = true;
                    gameObject.AddComponent<Pinyin_GuideManager>();
                    gameObject.GetComponent<Pinyin_GuideManager>().Init(true, () =>
                    {
                        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "find_pinyin", SoundType.Effect, false, () =>
                        {
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + answer, "practice_" + answer + wordType, SoundType.Effect, false, () => { clickEnabled = true; });
                        });
                    });
                });
            });
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + answer, "practice_" + answer + wordType, SoundType.Operate, false, () => { clickEnabled = true; });
        }
    }

    public override void CheckAnswer(int index)
    {
        // Taps are ignored while an answer is being resolved; clickEnabled comes back only through
        // PlayAudio or the wrong-answer path.
        if (clickEnabled)
        {
            clickEnabled = false;
            gameObject.GetComponent<Pinyin_GuideManager>().Reset();
            // Pauses the tapped fish's swim tween so the cannon and bubble aim at a still target.
            selectBtns[index].transform.DOPause();
            if (answer.Equals(selectBtns[index].transform.Find("Text").GetComponent<Text>().text))
            {
                Debug.Log("选择正确:Sea");
                //大炮旋转
                bubble.transform.parent.DORotate(new Vector3(0, 0, GetAngle(pao.transform.parent.position, selectBtns[index].transform.position)), .5f);
                pao.transform.parent.DORotate(new Vector3(0, 0, GetAngle(pao.transform.parent.position, selectBtns[index].transform.position)), .5f).OnComplete(() =>
                {
                });

                // Random.Range(2, 4) picks success clip 2 or 3.
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_success" + UnityEngine.Random.Range(2, 4), SoundType.Effect, false, () =>
                {
                    // level counts correct answers; it sets the progress stars and ends the round
                    // when it reaches 5.
                    level++;

                    ///气泡出来
                    bubbleImg.SetActive(true);
                    UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "bubble_out");
                    // Moves the bubble to 1.8 units below the fish's position over one second.
                    bubbleImg.transform.DOMove(new Vector3(selectBtns[index].transform.position.x, selectBtns[index].transform.position.y - 1.8f, bubbleImg.transform.position.z), 1).OnComplete(() =>
                    {
                        ///气泡消失，动画播放
                        bubbleImg.SetActive(false);
                        bubble.GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
                        bubble.GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
                        UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "bubble_encase");
                        selectBtns[index].gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "catch", true);

                        for (int i = 1; i <= 3; i++)
                        {   //展示汉字
                            quesWords[i - 1].transform.Find("Image").GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                        }

                        // Drags the caught fish vertically to catchEndPos over three seconds while
                        // its looping catch animation plays.
                        selectBtns[index].transform.DOMoveY(catchEndPos.transform.position.y, 3).OnComplete(() =>
                        {
                            //拉动
                            GameObject.Find("GameProgressBar").GetComponent<GameProgressBar>().SetStarsShowCout(level);
                            selectBtns[index].gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", true);

                            if (level == 5)
                            {   //结束，加载结算面板
                                Debug.Log("GameOver");
                                Destroy(gameObject.GetComponent<Pinyin_GuideManager>());
                                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "thanks_fish", SoundType.Operate, false, () =>
                                {
                                    UnitySingleton<PanelManager>.Instance.OpenPanel("PYPrefabs", "LianBalancePanel");
                                });
                            }
                            else
                            {
                                // Sends the caught fish back to the entry point to swim again;
                                // Invoke calls Init by name one second later to ask the next
                                // question.
                                InitFishAnimation(index);
                                Invoke("Init", 1f);    //重新出题
                            }
                        });
                    });
                });
            }
            else
            {
                // Random.Range(1, 3) picks wrong clip 1 or 2.
                UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.abSound, "sound_wrong" + UnityEngine.Random.Range(1, 3));

                //大炮转动
                bubble.transform.parent.DORotate(new Vector3(0, 0, GetAngle(pao.transform.parent.position, selectBtns[index].transform.position)), .5f);
                pao.transform.parent.DORotate(new Vector3(0, 0, GetAngle(pao.transform.parent.position, selectBtns[index].transform.position)), .5f).OnComplete(() =>
                {
                    ///播放泡泡动画
                    bubble.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "lose", false).Complete += delegate
                    {
                        ///切换动画
                        bubble.GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
                        bubble.GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
                        selectBtns[index].transform.DOLocalJump(selectBtns[index].transform.localPosition, 10, 2, 1).OnComplete(() =>
                        {
                            clickEnabled = true;
                            FishMove(index);
                        });
                    };
                });
            }
        }
    }

    private void FishMove(int index)
    {   //摆动
        selectBtns[index].gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", true);
        // Swims to the x mirrored from startPos at a fixed speed: the duration is the remaining
        // distance divided by a speed that crosses from startPos to its mirror in 25 seconds. With
        // startPos at x = -10 the speed is 20 / 25 = 0.8 units per second, so a fish at x = 2
        // needs (10 - 2) / 0.8 = 10 seconds.
        selectBtns[index].gameObject.transform.DOMoveX(-startPos.transform.position.x, (-startPos.transform.position.x - selectBtns[index].transform.position.x) / (-2 * startPos.transform.position.x / 25)).SetEase(Ease.Linear).OnComplete(() =>
        {
            InitFishAnimation(index);
        });
    }

    private void InitFishAnimation(int index)
    {   //摆动
        // Respawns the fish at startPos shifted by lastOffset, swims the full width in 25 seconds
        // and calls itself again on arrival, so each fish keeps looping.
        selectBtns[index].gameObject.transform.position = new Vector3(startPos.transform.position.x, startPos.transform.position.y + lastOffset, startPos.transform.position.z);
        lastOffset = -lastOffset;
        selectBtns[index].gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "stand", true);
        selectBtns[index].gameObject.transform.DOMoveX(-startPos.transform.position.x, (-startPos.transform.position.x - selectBtns[index].transform.position.x) / (-2 * startPos.transform.position.x / 25)).SetEase(Ease.Linear).OnComplete(() =>
        {
            InitFishAnimation(index);
        });
    }

    float GetAngle(Vector3 _from, Vector3 _to)
    {
        //计算旋转的角度   
        float angle = Vector2.Angle(_to - _from, Vector3.up);
        if (_to.x > _from.x)
        {
            angle = -angle;
        }
        return angle;
    }
}
