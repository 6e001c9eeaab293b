/*
 * Runs a ball-throwing round: each ball shows a word, and the player taps the ball whose word
 * matches SZ_Util.SelectWords to hit the wolf. Start wires the button on each ball's child 1 to
 * OnClickWords, hides the thrown-ball skeleton and calls Init, which deals the words, brings in
 * the balls, wolf and rabbit, and unlocks input once a ball finishes arriving. A click always
 * plays the throw first, and its completion decides the outcome. A right pick counts toward three
 * and either ends the practice or calls Init. A wrong pick makes the wolf mock from one side
 * before input unlocks. isClick is the shared lock and is true while animations play.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;

public class SZ_Practice3Panel : SZ_Practice {

    public SkeletonGraphic ballSG;
    public SkeletonGraphic wolfSG;
    public SkeletonGraphic rabbitSG;
    public List<GameObject> ballList;
    int selectIndex;
    int completeNum;
    bool isClick;

    public override void Start()
    {
        base.Start();
        for (int i = 0; i < ballList.Count; i++)
        {
            int inx = i;
            // Each ball's child 1 carries the button and child 0 the word text; inx is copied so
            // every listener keeps its own slot.
            ballList[i].transform.GetChild(1).GetComponent<Button>().onClick.AddListener(
                delegate () {
                    OnClickWords(inx);
                }
            );
        }
        ballSG.gameObject.SetActive(false);
        SoundManager.Instance.PlayBackSound("SZSounds", "bgm_practice03");
        SoundManager.Instance.PlaySound("SZSounds", new string[] { "tt_lian", "practice03_begin", "find", CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Sound") });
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
        // The correct slot is 0 to 3, and the distractors come from the target's block of ten:
        // target 14 gives num 20 and the bounds 11 and 20.
        selectIndex = UnityEngine.Random.Range(0, 4);
        for (int i = 0; i < ballList.Count; i++)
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
            ballList[i].gameObject.SetActive(true);
            int index = i;
            var txt = ballList[i].transform.GetChild(0).GetComponent<Text>();
            txt.text = str;
            // The word stays hidden until the ball's entry animation completes; then the ball
            // loops its idle animation and the text appears.
            txt.gameObject.SetActive(false);
            SkeletonGraphic curSG = ballList[i].GetComponent<SkeletonGraphic>();
            curSG.Initialize(true);
            curSG.AnimationState.SetAnimation(1, "came", false).Complete += delegate (TrackEntry trackEntry) {
                isClick = false;
                curSG.AnimationState.SetAnimation(1, "stand1", true);
                ballList[index].transform.GetChild(0).gameObject.SetActive(true);
            };
        }
        // The wolf and rabbit replay their entry each round and then settle into a looping idle.
        wolfSG.gameObject.SetActive(true);
        wolfSG.Initialize(true);
        wolfSG.AnimationState.SetAnimation(1, "came", false).Complete += delegate (TrackEntry trackEntry) {
            wolfSG.AnimationState.SetAnimation(1, "stand1", true);
        };
        rabbitSG.Initialize(true);
        rabbitSG.AnimationState.SetAnimation(1, "came", false).Complete += delegate (TrackEntry trackEntry) {
            rabbitSG.AnimationState.SetAnimation(1, "stand1", true);
        };
    }
    void OnClickWords(int index)
    {
        if (isClick)
        {
            return;
        }
        isClick = true;
        if (selectIndex != index)
        {
            // Int Random.Range leaves out 3, so side is 1 or 2 and the wolf moves to x -670 or 670
            // before the throw lands.
            int side = Random.Range(1, 3);
            wolfSG.gameObject.transform.localPosition = new Vector3(side == 1 ? -670 : 670, 85, 0);
            SoundManager.Instance.PlaySound("SZSounds", new string[] { "wrong" });
        }
        SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice03_throw" }, SoundType.Effect);
        // The tapped ball disappears and the separate thrown-ball skeleton plays; a ball thrown
        // wrongly stays hidden until Init reactivates all balls.
        ballList[index].SetActive(false);
        ballSG.gameObject.SetActive(true);
        ballSG.Initialize(true);
        ballSG.AnimationState.SetAnimation(1, "stand2", false).Complete += delegate (TrackEntry trackEntry) {
            // The wolf is reset before either reaction so it starts from a clean state after the
            // throw.
            wolfSG.Initialize(true);
            if (selectIndex == index)
            {
                SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice03_right" });
                SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice03_hit" }, SoundType.Operate);
                for (int i = 0; i < ballList.Count; i++)
                {
                    ballList[i].gameObject.SetActive(false);
                }
                // completeNum is raised only after the wolf's hit animation, so the end check sees
                // the new count. At three it sets SZ_Util.SZZIEnd and shows the end panel after
                // the closing sound; otherwise it repeats the prompt and calls Init.
                wolfSG.AnimationState.SetAnimation(1, "stand2", false).Complete += delegate (TrackEntry track) {
                    completeNum++;
                    // 是否全部点击
                    if (completeNum == 3)
                    {
                        SZ_Util.SZZIEnd = true;
                        SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice03_end" }, SoundType.Scene, false, delegate {
                            ShowEndPanel();
                        });
                    }
                    else
                    {
                        SoundManager.Instance.PlaySound("SZSounds", new string[] { "find", CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Sound") });
                        Init();
                    }
                };
            }
            else
            {
                SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice03_ridicule" }, SoundType.Effect);
                // After mocking, input unlocks and the wolf returns to the centre x of 0 in its
                // idle loop.
                wolfSG.AnimationState.SetAnimation(1, "stand3", false).Complete += delegate (TrackEntry track) {
                    isClick = false;
                    wolfSG.gameObject.transform.localPosition = new Vector3(0, 85, 0);
                    wolfSG.AnimationState.SetAnimation(1, "stand1", true);
                };
            }
        };
    }
}
