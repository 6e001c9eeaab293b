/*
 * Runs a five-round comparison game on two stages, each showing an animal skeleton picked by index
 * from animalList; the stage holding the higher index wins. Init fills both stages and raises them
 * into view. OnClickStage checks the tapped stage against compareResult. On a hit it drops the
 * other stage, gives it a new animal and raises it again, while the winning stage keeps its
 * animal. The isClick flag blocks taps from the first tap of a round until the replacement stage
 * has risen, but a wrong tap releases it at once. Every judge animation ends in OnComplete, which
 * returns the judge to its idle loop and opens the end panel after the fifth hit.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using System;
using Spine;

public class SmallLevel4Panel : SXBasePanel
{
    public List<SkeletonDataAsset> animalList;
    public SkeletonGraphic judgeSG;
    public StageInfo stageInfo1;
    public StageInfo stageInfo2;

    /// <summary>
    /// Each drawn animal index is appended here, and the list is passed to every later Util.Random
    /// call; only OnRestart clears it, so it grows across all rounds of a play.
    /// </summary>
    List<int> randomList = new List<int>();

    /// <summary>
    /// Indices into animalList for the animals now standing on stage 1 and stage 2.
    /// </summary>
    int compare1;
    int compare2;

    /// <summary>
    /// Stage number, 1 or 2, that counts as correct: 1 when compare1 is larger, otherwise 2, so a
    /// tie goes to stage 2.
    /// </summary>
    int compareResult;

    int completeNum;

    /// <summary>
    /// Input lock for both stage buttons; OnClickStage sets it on every tap and releases it as
    /// described there.
    /// </summary>
    bool isClick;

    public override void Start()
    {
        base.Start();

        // Listeners are added once here; OnRestart calls Init again without adding them a second
        // time.
        stageInfo1.button.onClick.AddListener(() => { OnClickStage(1); });
        stageInfo2.button.onClick.AddListener(() => { OnClickStage(2); });

        Init();
    }

    public override void OnClickReturn()
    {
        base.OnClickReturn();
    }

    public override void OnRestart()
    {
        base.OnRestart();

        // isClick must be cleared here because after the fifth hit it is left set.
        completeNum = 0;
        randomList.Clear();
        isClick = false;
        Init();
    }

    void Update()
    {
        
    }

    void Init()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s04_begin", "s04_q01" }, SoundType.Scene, true);

        // Draws the first two animals with the bounds 0 and 6 passed to Util.Random, recording
        // each in randomList before the next draw.
        compare1 = Util.Random(0, 6, randomList);
        randomList.Add(compare1);
        compare2 = Util.Random(0, 6, randomList);
        randomList.Add(compare2);

        stageInfo1.skeletonGraphic.skeletonDataAsset = animalList[compare1];
        stageInfo2.skeletonGraphic.skeletonDataAsset = animalList[compare2];
        stageInfo1.skeletonGraphic.Initialize(true);
        stageInfo2.skeletonGraphic.Initialize(true);

        // Both stages tween up to y -376 over one second; a replaced stage returns to the same
        // height.
        stageInfo1.stage.transform.DOLocalMoveY(-376, 1f);
        stageInfo2.stage.transform.DOLocalMoveY(-376, 1f);

        // Example: compare1 = 4 and compare2 = 2 give compareResult 1, so only a tap on stage 1 is
        // a hit.
        if (compare1 > compare2)
        {
            compareResult = 1;
        }
        else
        {
            compareResult = 2;
        }
    }

    public void OnClickStage(int index)
    {
        if (isClick)
        {
            return;
        }

        isClick = true;

        if (index == compareResult)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Operate);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_judge" }, SoundType.Scene);

            // Progress is the share of five hits; for example, the third hit sends 3 / 5f = 0.6.
            completeNum++;
            SetProgress(completeNum / 5f);

            if (index == 1)
            {
                // OnComplete is attached to the judge animation, so the end panel waits for this
                // animation rather than for the stage tween.
                judgeSG.AnimationState.SetAnimation(1, "success_left", false).Complete += OnComplete;

                // The losing stage 2 drops off screen, and only once it is down is a new animal
                // drawn for it; stage 1 keeps its animal.
                stageInfo2.stage.transform.DOLocalMoveY(-1500, 1f).OnComplete(() => {
                    // After the fifth hit no new animal is drawn and isClick stays set, so no
                    // further taps are taken before the end panel.
                    if (completeNum == 5)
                    {
                        return;
                    }

                    UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "ses04_arise" }, SoundType.Effect);
                    UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s04_q01" }, SoundType.Scene, true);
                    compare2 = Util.Random(0, 6, randomList);
                    randomList.Add(compare2);
                    stageInfo2.skeletonGraphic.skeletonDataAsset = animalList[compare2];
                    stageInfo2.skeletonGraphic.Initialize(true);

                    // isClick is released only when the new stage has fully risen.
                    stageInfo2.stage.transform.DOLocalMoveY(-376, 1f).OnComplete(()=> {
                        isClick = false;
                    });

                    // compareResult is recomputed against the animal kept on stage 1.
                    if (compare1 > compare2)
                    {
                        compareResult = 1;
                    }
                    else
                    {
                        compareResult = 2;
                    }
                });
            }
            else
            {
                // Mirror of the stage 1 branch: stage 1 lost, so it is dropped, refilled and
                // raised again while stage 2 keeps its animal.
                judgeSG.AnimationState.SetAnimation(1, "success_right", false).Complete += OnComplete;
                stageInfo1.stage.transform.DOLocalMoveY(-1500, 1f).OnComplete(() =>
                {
                    if (completeNum == 5)
                    {
                        return;
                    }

                    UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "ses04_arise" }, SoundType.Effect);
                    UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s04_q01" }, SoundType.Scene, true);
                    compare1 = Util.Random(0, 6, randomList);
                    randomList.Add(compare1);
                    stageInfo1.skeletonGraphic.skeletonDataAsset = animalList[compare1];
                    stageInfo1.skeletonGraphic.Initialize(true);

                    stageInfo1.stage.transform.DOLocalMoveY(-376, 1f).OnComplete(() => {
                        isClick = false;
                    });

                    if (compare1 > compare2)
                    {
                        compareResult = 1;
                    }
                    else
                    {
                        compareResult = 2;
                    }
                });
            }
        }
        else
        {
            // A wrong tap frees input at once and leaves compare1, compare2 and compareResult
            // unchanged, so the same pair can be tried again.
            isClick = false;
            judgeSG.AnimationState.SetAnimation(1, "fail", false).Complete += OnComplete;
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Operate);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "no" }, SoundType.Scene);
        }
    }

    /// <summary>
    /// Runs at the end of each success or fail judge animation; the five-hit check sits here so the
    /// end panel opens only after the last judge animation ends.
    /// </summary>
    void OnComplete(TrackEntry trackEntry)
    {
        judgeSG.AnimationState.SetAnimation(1, "stand", true);

        if (completeNum == 5)
        {
            ShowEndPanel(gameObject.name, 4, "SmallList");
        }
    }
}
