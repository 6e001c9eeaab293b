/*
 * Runs a matching round in which each match item shows a word and the player taps the one matching
 * SZ_Util.SelectWords. Each right pick plays a rabbit and a dream animation, and the third right
 * pick ends the practice. Start loads the first entry of dreamList into the dream skeleton, wires
 * the button on each item's child 1 to OnClickWords, starts the audio and calls Init. Init clears
 * the round's wrong picks in hideList, deals the words and unlocks input once an item finishes
 * arriving. isClick locks input while animations run, and completeNum both counts right picks and
 * selects the next dream asset.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;

public class SZ_Practice4Panel : SZ_Practice {

    public List<SkeletonDataAsset> dreamList;
    public List<GameObject> matchList;
    /// <summary>
    /// Slots picked wrongly in the current round; their text is already hidden, and tapping them
    /// again does nothing.
    /// </summary>
    List<int> hideList = new List<int>();
    public SkeletonGraphic dreamSG;
    public SkeletonGraphic rabbitSG;
    public SkeletonGraphic flySG;
    int selectIndex;
    int completeNum;
    bool isClick;

    public override void Start()
    {
        base.Start();
        // completeNum is still 0 here, so the first dream asset is loaded.
        dreamSG.skeletonDataAsset = dreamList[completeNum];
        for (int i = 0; i < matchList.Count; i++)
        {
            int inx = i;
            matchList[i].transform.GetChild(1).GetComponent<Button>().onClick.AddListener(
                delegate () {
                    OnClickWords(inx);
                }
            );
        }
        SoundManager.Instance.PlayBackSound("SZSounds", "bgm_practice04");
        SoundManager.Instance.PlaySound("SZSounds", new string[] { "tt_lian", "practice04_begin", "find", CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Sound") });
        Init();
    }

    void Update()
    {

    }
    void Init()
    {
        isClick = true;
        hideList.Clear();
        List<int> haveIndexList = new List<int>();
        haveIndexList.Add(SZ_Util.SelectWords);
        // The correct slot is 0 to 3, and other slots get words from the target's block of ten:
        // target 7 rounds up to 10 and uses the bounds 1 and 10.
        selectIndex = UnityEngine.Random.Range(0, 4);
        for (int i = 0; i < matchList.Count; i++)
        {
            string str;
            if (i != selectIndex)
            {
                int num = Mathf.CeilToInt(SZ_Util.SelectWords / 10f) * 10;
                int randomNum = Util.Random(num - 9, num, haveIndexList);
                haveIndexList.Add(randomNum);
                str = CSVManager.Instance.GetWordsInfo(randomNum, "Text");
            }
            else
            {
                str = CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Text");
            }
            matchList[i].gameObject.SetActive(true);
            int index = i;
            var txt = matchList[i].transform.GetChild(0).GetComponent<Text>();
            txt.text = str;
            txt.gameObject.SetActive(false);
            SkeletonGraphic curSG = matchList[i].GetComponent<SkeletonGraphic>();
            curSG.Initialize(true);
            // When an item finishes arriving, input unlocks; the item then idles in a loop and
            // reveals its word.
            curSG.AnimationState.SetAnimation(1, "came", false).Complete += delegate (TrackEntry trackEntry) {
                isClick = false;
                curSG.AnimationState.SetAnimation(1, "stand1", true);
                matchList[index].transform.GetChild(0).gameObject.SetActive(true);
            };
        }
        // Puts the rabbit back in its idle loop after the previous round's stand3.
        rabbitSG.AnimationState.SetAnimation(1, "stand1", true);
    }
    void OnClickWords(int index)
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        if (index == selectIndex)
        {
            // Right pick: every item not knocked out by a wrong pick plays its exit and hides its
            // word; items in hideList have already played theirs.
            for (int i = 0; i < matchList.Count; i++)
            {
                if (!hideList.Contains(i))
                {
                    var sg = matchList[i].GetComponent<SkeletonGraphic>();
                    sg.AnimationState.SetAnimation(1, "stand2", false);
                    matchList[i].transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice04_match" });
            rabbitSG.AnimationState.SetAnimation(1, "stand2", false).Complete += delegate (TrackEntry trackEntry) {
                rabbitSG.AnimationState.SetAnimation(1, "stand3", true);
                // The asset is chosen before completeNum is raised, so the first, second and third
                // right picks show dreamList entries 0, 1 and 2; Initialize(true) makes the new
                // asset take effect.
                dreamSG.skeletonDataAsset = dreamList[completeNum];
                dreamSG.Initialize(true);
                dreamSG.gameObject.SetActive(true);
                completeNum++;
                SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice04_dream" }, SoundType.Effect);
                // Uses the raised count, so the three rounds play practice04_right1, right2 and
                // right3.
                SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice04_right" + completeNum }, SoundType.Operate);
                dreamSG.AnimationState.SetAnimation(1, "stand", false).Complete += delegate (TrackEntry track) {
                    // 是否全部点击
                    if (completeNum == 3)
                    {
                        // After the third dream, flags the practice as finished, swaps the rabbit
                        // for the fly animation, and opens the end panel once the closing sound
                        // ends.
                        SZ_Util.SZZIEnd = true;
                        SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice04_die" }, SoundType.Effect);

                        SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice04_end" }, SoundType.Scene, false, delegate {
                            ShowEndPanel();
                        });
                        rabbitSG.gameObject.SetActive(false);
                        flySG.gameObject.SetActive(true);
                        flySG.Initialize(true);
                        flySG.AnimationState.SetAnimation(1, "stand", false);
                    }
                    else
                    {
                        // Otherwise repeats the prompt and starts a new round; Init clears
                        // hideList.
                        SoundManager.Instance.PlaySound("SZSounds", new string[] { "find", CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Sound") });
                        Init();
                    }

                };
            };
        }
        else
        {
            // Tapping a slot already marked wrong only unlocks input again, with no sound or
            // animation replay.
            if (hideList.Contains(index))
            {
                isClick = false;
                return;
            }
            SoundManager.Instance.PlaySound("SZSounds", new string[] { "wrong" });
            // Marks the slot so the right-pick branch skips it and a repeat tap is ignored; input
            // unlocks when its exit animation ends.
            hideList.Add(index);
            matchList[index].transform.GetChild(0).gameObject.SetActive(false);
            var sg = matchList[index].GetComponent<SkeletonGraphic>();
            sg.AnimationState.SetAnimation(1, "stand2", false).Complete += delegate (TrackEntry trackEntry) {
                isClick = false;
            };
        }
    }
}
