/*
 * Runs a word-recognition round in which the player picks the button showing the target word
 * SZ_Util.SelectWords, and repeats the round until three picks are right. Start wires each button
 * to OnClickWords, starts the music and spoken prompt, then calls Init, which deals the words and
 * plays each button's entry animation. The shared isClick flag locks input: Init sets it, a
 * finished entry animation clears it, and each click sets it again until that click's animation
 * ends. A right pick is counted in completeNum and chains the button, splash and animal animations
 * through AnimalSkeleton, which either ends the practice at three or calls Init for the next
 * round.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;

public class SZ_Practice2Panel : SZ_Practice {

    public SkeletonGraphic tigerSG;
    public SkeletonGraphic monkeySG;
    public SkeletonGraphic rabbitSG;
    public SkeletonGraphic waterSG;
    public List<Button> btnList;
    int selectIndex;
    int completeNum;
    /// <summary>
    /// Local x positions for the splash, indexed by the clicked button's slot, so a right pick at
    /// slot 2 places the splash at x -126.
    /// </summary>
    List<int> waterList = new List<int>() { -627, -490, -126, 96 };
    /// <summary>
    /// Input lock: while true, OnClickWords returns at once.
    /// </summary>
    bool isClick;

    public override void Start()
    {
        base.Start();
        for (int i = 0; i < btnList.Count; i++)
        {
            // Copies the loop counter because a for-loop variable is shared by every iteration;
            // without the copy every listener would see the final value of i.
            int inx = i;
            btnList[i].onClick.AddListener(
                delegate () {
                    OnClickWords(inx);
                }
            );
        }
        SoundManager.Instance.PlayBackSound("SZSounds", "bgm_practice02");
        SoundManager.Instance.PlaySound("SZSounds", new string[] { "tt_lian", "practice02_begin", "find", CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Sound") });
        Init();
    }

    void Update()
    {

    }
    void Init()
    {
        isClick = true;
        List<int> haveIndexList = new List<int>();
        haveIndexList.Add(SZ_Util.SelectWords);
        // Random.Range on ints leaves out the upper bound, so the correct word lands in slot 0 to
        // 3.
        selectIndex = UnityEngine.Random.Range(0, 4);
        for (int i = 0; i < btnList.Count; i++)
        {
            string str;
            if (i != selectIndex)
            {
                // Rounds the target id up to the next multiple of ten to find its block of ten:
                // for id 23, 23/10f is 2.3, the ceiling is 3 and num is 30, so distractors use the
                // bounds 21 and 30, and an id of 30 stays in the same block.
                int num = Mathf.CeilToInt(SZ_Util.SelectWords / 10f) * 10;
                // Passes the ids already taken, starting with the target, and appends each pick so
                // the next call sees it.
                int randomNum = Util.Random(num - 9, num, haveIndexList);
                haveIndexList.Add(randomNum);
                str = CSVManager.Instance.GetWordsInfo(randomNum, "Text");
            }
            else
            {
                str = CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Text");
            }
            SkeletonGraphic curSG = btnList[i].GetComponent<SkeletonGraphic>();
            // Rebuilds the skeleton so a button hidden or left mid-animation by the previous round
            // starts its entry animation cleanly.
            curSG.Initialize(true);
            int index = i;
            btnList[i].gameObject.SetActive(true);
            // The word and full text scale are applied only when the entry animation finishes, and
            // that completion also unlocks clicks.
            curSG.AnimationState.SetAnimation(1, "came", false).Complete +=
           (TrackEntry track) => {
               var txt = btnList[index].transform.GetChild(0).GetComponent<Text>();
               txt.text = str;
               txt.transform.localScale = new Vector3(1, 1, 1);
               isClick = false;
           };
        }
    }
    void OnClickWords(int index)
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        SkeletonGraphic sg = btnList[index].GetComponent<SkeletonGraphic>();
        // Right pick: every button's text shrinks to nothing over half a second while the chosen
        // button plays its exit animation.
        if (selectIndex == index)
        {
            SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice02_drop" }, SoundType.Operate);
            completeNum++;
            for (int i = 0; i < btnList.Count; i++)
            {
                btnList[i].transform.GetChild(0).DOScale(new Vector3(0, 0, 0), 0.5f);
            }
            // When the exit finishes, the button is hidden and reset, then the animal for the
            // current count and the splash at this slot play together.
            sg.AnimationState.SetAnimation(1, "stand2", false).Complete += delegate (TrackEntry trackEntry) {
                sg.gameObject.SetActive(false);
                sg.Initialize(true);
                SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice02_afraid" });
                SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice02_right" }, SoundType.Effect, false, delegate {

                });
                AnimalSkeleton();
                waterSG.gameObject.transform.localPosition = new Vector3(waterList[index], -462, 0);
                waterSG.gameObject.SetActive(true);
                waterSG.Initialize(true);
                waterSG.AnimationState.SetAnimation(1, "stand", false);
            };
        }
        else
        {
            SoundManager.Instance.PlaySound("SZSounds", new string[] { "wrong" });
            // Wrong pick: only this button's text shrinks, and input unlocks when its short
            // animation ends, so another slot can be tried.
            sg.AnimationState.SetAnimation(1, "stand1", false).Complete += delegate (TrackEntry trackEntry) {
                isClick = false;
            };
            btnList[index].transform.GetChild(0).transform.DOScale(new Vector3(0, 0, 0), 0.5f);
        }
    }

    // 动物动画
    void AnimalSkeleton()
    {
        // completeNum has already been raised by OnClickWords, so the first right pick plays the
        // tiger, the second the monkey and the third the rabbit.
        SkeletonGraphic skeleton = null;
        switch (completeNum)
        {
            case 1:
                skeleton = tigerSG;
                break;
            case 2:
                skeleton = monkeySG;
                break;
            case 3:
                skeleton = rabbitSG;
                break;
            default:
                break;
        }
        // All word buttons stay hidden while the animal plays; Init reactivates them for the next
        // round.
        for (int i = 0; i < btnList.Count; i++)
        {
            btnList[i].gameObject.SetActive(false);
        }
        skeleton.AnimationState.SetAnimation(1, "stand2", false).Complete += delegate (TrackEntry trackEntry) {
            skeleton.gameObject.SetActive(false);
            // 是否全部点击
            if (completeNum == 3)
            {
                // Third right pick: marks the practice as finished and opens the end panel only
                // after the closing sound ends.
                SZ_Util.SZZIEnd = true;
                SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice02_end" }, SoundType.Scene, false, delegate {
                    ShowEndPanel();
                });
            }
            else
            {
                // Otherwise repeats the spoken prompt and deals a new round, and Init locks input
                // again until the buttons arrive.
                SoundManager.Instance.PlaySound("SZSounds", new string[] { "find", CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Sound") });
                Init();
            }

        };
    }
}
