/*
 * Runs a ten-word listening quiz. After the inherited intro animation and a second guide clip,
 * Init puts the target word on a random button and other review words on the rest, plays the
 * word's sound, flies the bird in and slides the word frame onto the screen. OnClickWords checks
 * the pick and records the first result for each word in rateDic. It then moves to the next word
 * or, after the tenth, opens the review end panel. The isClick flag blocks taps until a round's
 * animations finish, and EndBtn either closes the panel or resets everything and replays the
 * intro.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using Spine.Unity;
using Spine;

public class SZ_Review6Panel : SZ_Review
{
    public Button returnBtn;
    public Button voiceBtn;
    public List<Button> btnList;
    public GameObject frameObj;
    public Text scoreTxt;

    public SkeletonGraphic birdSG;
    public SkeletonGraphic seaSG;
    /// <summary>
    /// Ten word ids from SZ_Util.GetSZReviewList; wordsIndex walks through them, and each id is
    /// looked up in CSVManager for text and sound.
    /// </summary>
    private List<int> reviewList = new List<int>();
    /// <summary>
    /// Button slot that holds the correct word in the current round, 0 to 3 from Random.Range.
    /// </summary>
    private int selectIndex;
    private int wordsIndex;
    private string voiceStr;

    /// <summary>
    /// Set on the first tap and cleared only when the round's animations finish; OnClickWords
    /// ignores taps while it is set.
    /// </summary>
    private bool isClick;

    /// <summary>
    /// Word text mapped to its first answer: true if the word was picked before any wrong pick,
    /// false otherwise; the end panel scores 10 percent per true entry.
    /// </summary>
    private Dictionary<string, bool> rateDic = new Dictionary<string, bool>();
    private string selectStr = string.Empty;

    public override void Start()
    {
        base.Start();
        reviewList = SZ_Util.GetSZReviewList();
        voiceBtn.onClick.AddListener(OnClickVoice);

        returnBtn.onClick.AddListener(() =>
        {
            UnitySingleton<SoundManager>.Instance.StopAllSound();
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false);
            UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_main");
            Destroy(gameObject);
        });

        for (int i = 0; i < btnList.Count; i++)
        {
            // Copies the loop variable so each listener passes its own button index rather than
            // the final value of i.
            var index = i;
            btnList[i].onClick.AddListener(() =>
            {
                OnClickWords(index);
            });
        }

        StartAnim();
    }

    private void StartAnim()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", "jingwei_guide1", SoundType.Scene, false, null);
        startAnim.SetActive(true);
        startSG.Initialize(true);
        startSG.AnimationState.SetAnimation(1, "stand", false);
        SetStartText(new SZAnimInfo("炎帝之少女名曰女娃，", 4.0f, 906.0f), new SZAnimInfo("女娃游于东海，溺而不返，故为精卫。", 6.0f, 1536.0f), new SZAnimInfo("常衔西山之木石，以堙于东海。", 5.0f, 1262.0f));
    }

    public override void StartComplete()
    {
        // Init waits for the second guide clip, so the first word doesn't appear while that
        // narration is still playing.
        base.StartComplete();
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", "jingwei_guide2", SoundType.Scene, false, () =>
        {
            Init();
        });
    }

    private void Update()
    {

    }

    private void Init()
    {
        // Holds the target word's index and each distractor index picked so far, and is passed to
        // Util.Random on every pick.
        List<int> indexList = new List<int>();

        indexList.Add(wordsIndex);

        selectIndex = UnityEngine.Random.Range(0, 4);

        for (int i = 0; i < btnList.Count; i++)
        {
            if (i != selectIndex)
            {
                // Distractors are positions 0 to 9 within reviewList, so they are other words from
                // the same review set.
                int index = Util.Random(0, 9, indexList);
                indexList.Add(index);
                btnList[i].transform.GetChild(0).GetComponent<Text>().text = UnitySingleton<CSVManager>.Instance.GetWordsInfo(reviewList[index], "Text");
            }
            else
            {
                selectStr = UnitySingleton<CSVManager>.Instance.GetWordsInfo(reviewList[wordsIndex], "Text");
                btnList[i].transform.GetChild(0).GetComponent<Text>().text = selectStr;
                voiceStr = UnitySingleton<CSVManager>.Instance.GetWordsInfo(reviewList[wordsIndex], "Sound");
            }
        }

        // Plays the "find" prompt and then the target word's own sound.
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "find", voiceStr }, SoundType.Scene, false, () =>
        {

        });

        birdSG.AnimationState.SetAnimation(1, "fly_forward", true);
        // The bird flies to a random x from 0 to 399 over 3 seconds; only then does the frame
        // slide in, and the replay button appears once the frame reaches x 0.
        birdSG.gameObject.transform.DOLocalMoveX(UnityEngine.Random.Range(0, 400), 3).OnComplete(() =>
        {
            frameObj.transform.DOLocalMoveX(0, 1.0f).OnComplete(() =>
            {
                voiceBtn.gameObject.SetActive(true);
            });
        });
    }

    private void OnClickVoice()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", voiceStr, SoundType.Operate, false, null);
    }

    private void OnClickWords(int index)
    {
        if (isClick)
        {
            return;
        }

        isClick = true;

        if (index == selectIndex)
        {
            voiceBtn.gameObject.SetActive(false);

            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", "right" + UnityEngine.Random.Range(1, 5), SoundType.Scene, false, null);
            // Counting the answer here lets the drop callback below see 10 on the last word; for
            // example, the tenth correct pick raises wordsIndex from 9 to 10 and the score shows
            // 10/10.
            wordsIndex++;
            scoreTxt.text = wordsIndex + "/" + 10;
            // The frame leaves to the left and is parked off screen at x 2000 so Init can slide it
            // back in; every button, including any hidden by wrong picks, is shown again for the
            // next word.
            frameObj.transform.DOLocalMoveX(-2000, 1f).OnComplete(() =>
            {
                frameObj.transform.localPosition = new Vector3(2000, -450, 0);

                for (int i = 0; i < btnList.Count; i++)
                {
                    btnList[i].gameObject.SetActive(true);
                }
            });

            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", "jingwei_stone", SoundType.Effect, false, null);
            birdSG.AnimationState.SetAnimation(1, "drop", false).Complete += delegate (TrackEntry trackEntry)
            {
                if (wordsIndex == 10)
                {
                    UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", "jingwei_end", SoundType.Scene, false, () =>
                    {
                        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ReviewEnd", (GameObject go) =>
                        {
                            var reviewEndPanel = go.GetComponent<SZ_ReviewEndPanel>();
                            reviewEndPanel.SetWordsInfo(rateDic);
                            reviewEndPanel.OnClickBtn = EndBtn;
                        });
                    });

                    // After the final word the bird drops stones while moving out to x -300, -800
                    // and -1500; isClick stays set, so no button reacts until EndBtn clears it.
                    BirdMove(-300, () =>
                    {
                        birdSG.AnimationState.SetAnimation(1, "drop", false).Complete += delegate (TrackEntry track)
                        {
                            BirdMove(-800, () =>
                            {
                                birdSG.AnimationState.SetAnimation(1, "drop", false).Complete += delegate (TrackEntry entry)
                                {
                                    BirdMove(-1500, () =>
                                    {

                                    });
                                };
                            });
                        };
                    });
                }
                else
                {
                    // Otherwise the bird flies back to x 1800 and Init starts the next word;
                    // isClick is cleared just before, so the new buttons accept taps.
                    birdSG.gameObject.transform.DOLocalMoveX(1800, 3).OnComplete(() =>
                    {
                        birdSG.AnimationState.SetAnimation(1, "fly_forward", true);
                        isClick = false;
                        Init();
                    });
                    birdSG.AnimationState.SetAnimation(1, "fly_back", true);
                }
            };
            // Recorded only if this word has no entry yet, so a word first answered wrongly stays
            // false even after a later correct pick.
            LearnNote(true);
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", "wrong", SoundType.Scene, false, null);
            LearnNote(false);
            // Hiding the wrong button leaves fewer choices for the next try at the same word.
            btnList[index].gameObject.SetActive(false);
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", "jingwei_bird", SoundType.Effect, false, null);
            seaSG.AnimationState.SetAnimation(1, "fail_sea", false).Complete += delegate (TrackEntry trackEntry)
            {

            };
            birdSG.AnimationState.SetAnimation(1, "fail", false).Complete += delegate (TrackEntry te)
            {
                // After the fail animation the bird is placed off screen at x 1800 and flies back
                // in; taps are accepted again only when it arrives.
                birdSG.gameObject.transform.localPosition = new Vector3(1800, 286, 0);
                birdSG.AnimationState.SetAnimation(1, "fly_forward", true);
                birdSG.gameObject.transform.DOLocalMoveX(UnityEngine.Random.Range(0, 400), 3).OnComplete(() =>
                {
                    isClick = false;
                });
            };
        }
    }

    /// <summary>
    /// Restarts the skeleton, loops the flight animation and moves the bird to moveValue over one
    /// second, then runs action if one is given.
    /// </summary>
    private void BirdMove(float moveValue, Action action)
    {
        birdSG.Initialize(true);
        birdSG.AnimationState.SetAnimation(1, "fly_forward", true);
        birdSG.gameObject.transform.DOLocalMoveX(moveValue, 1f).OnComplete(() =>
        {
            if (action != null)
            {
                action();
            }
        });
    }

    /// <summary>
    /// Keyed by selectStr, the current target word, so repeated answers for the same word are
    /// ignored.
    /// </summary>
    private void LearnNote(bool result)
    {
        if (!rateDic.ContainsKey(selectStr))
        {
            rateDic.Add(selectStr, result);
        }
    }

    /// <summary>
    /// Called by the end panel: type 0 closes this panel, and any other value loads a new word
    /// list, resets the score, bird and flag, shows the inherited skip button and replays the
    /// intro.
    /// </summary>
    private void EndBtn(int type)
    {
        // Cleared in both cases, so a replay starts with no recorded answers.
        rateDic.Clear();

        if (type == 0)
        {
            Destroy(gameObject);
            return;
        }

        wordsIndex = 0;
        scoreTxt.text = wordsIndex + "/" + 10;
        isClick = false;
        reviewList = SZ_Util.GetSZReviewList();
        birdSG.gameObject.transform.localPosition = new Vector3(1800, 286, 0);
        birdSG.Initialize(true);
        jumpBtn.gameObject.SetActive(true);
        StartAnim();
    }
}
