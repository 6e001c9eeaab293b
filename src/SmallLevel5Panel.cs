/*
 * Runs a five-round find-the-item game with balls that each hide an item skeleton. Init puts one
 * item from itemList in each of the first five balls and records the item index for ball i at
 * randList[i]. GoOut then spreads the balls from the centre. Its magic animation ends by unlocking
 * input and playing the prompt for the item held in ball number completeNum. OnClickBall accepts
 * any ball whose item index equals the prompted one; a hit breaks the ball and reveals its item,
 * and when the item animation ends it either opens the end panel after five hits or runs GoBack,
 * which gathers the balls into the centre and calls GoOut again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using System;
using Spine;

/// <summary>
/// Inspector-set parts of one ball: its button, the ball skeleton and the item skeleton hidden
/// inside it.
/// </summary>
[Serializable]
public class Ball
{
    public Button button;
    public SkeletonGraphic ballSG;
    public SkeletonGraphic itemSG;
}

public class SmallLevel5Panel : SXBasePanel
{
    public List<SkeletonDataAsset> itemList;

    public List<Ball> ballList;
    public SkeletonGraphic magicSG;

    /// <summary>
    /// randList[i] is the itemList index hidden in ball i; Init fills it and only OnRestart clears
    /// it.
    /// </summary>
    List<int> randList = new List<int>();

    int completeNum;

    /// <summary>
    /// Starts true, so taps are ignored until the first magic animation ends; every accepted tap
    /// sets it again, and it is released by a wrong tap or by the next magic animation.
    /// </summary>
    bool isClick = true;

    public override void Start()
    {
        base.Start();

        for (int i = 0; i < ballList.Count; i++)
        {
            int index = i;
            ballList[i].button.onClick.AddListener(()=> { OnClickBall(index); });
        }

        Init();
    }

    public override void OnClickReturn()
    {
        base.OnClickReturn();
    }

    public override void OnRestart()
    {
        base.OnRestart();

        completeNum = 0;
        randList.Clear();
        Init();
    }

    void Update()
    {

    }

    void Init()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s05_begin" }, SoundType.Scene);

        // Fills exactly five balls, so ballList must have at least five entries; each draw, made
        // with the bounds 0 and 5 passed to Util.Random, is appended to randList before the next
        // one.
        for (int i = 0; i < 5; i++)
        {
            int rand = Util.Random(0, 5, randList);
            randList.Add(rand);

            // The item stays hidden until its ball is broken.
            ballList[i].itemSG.gameObject.SetActive(false);
            ballList[i].itemSG.skeletonDataAsset = itemList[rand];
            ballList[i].itemSG.Initialize(true);
        }

        StartCoroutine(GoOut());
    }

    IEnumerator GoOut()
    {
        for (int i = 0; i < ballList.Count; i++)
        {
            // Ball 2 is not moved here; the other balls grow to full size and slide to their own
            // slots one after another, half a second apart.
            if (i != 2)
            {
                ballList[i].button.transform.DOScale(1, 0.5f);
                ballList[i].button.transform.DOLocalMove(GetTraget(i), 0.5f);
                ballList[i].ballSG.AnimationState.SetAnimation(1, "stand", true);
                yield return new WaitForSeconds(0.5f);
            }
        }

        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se05_magic" }, SoundType.Effect);
        // The prompt is chosen only when the magic animation ends, so it uses completeNum as
        // counted after the latest hit.
        magicSG.AnimationState.SetAnimation(1, "magic", false).Complete += delegate(TrackEntry trackEntry){
            isClick = false;

            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { GetSoundName(randList[completeNum]) }, SoundType.Scene, true);
        };
    }

    /// <summary>
    /// Returns the local position of a ball slot: slot 2 at (274, -60) is the centre, slots 0 and 3
    /// lie 360 above and below it, and slots 1 and 4 lie 360 to its left and right.
    /// </summary>
    Vector3 GetTraget(int index)
    {
        Vector3 pos = new Vector3();

        switch (index)
        {
            case 0:
                pos = new Vector3(274, 300, 0);
                break;
            case 1:
                pos = new Vector3(-86, -60, 0);
                break;
            case 2:
                pos = new Vector3(274, -60, 0);
                break;
            case 3:
                pos = new Vector3(274, -420, 0);
                break;
            case 4:
                pos = new Vector3(634, -60, 0);
                break;
        }

        return pos;
    }

    /// <summary>
    /// Maps an itemList index to the name of its prompt clip; only indices 0 to 4 have a case.
    /// </summary>
    string GetSoundName(int index)
    {
        string sound = string.Empty;

        switch (index)
        {
            case 0:
                sound = "s05_q01";
                break;
            case 1:
                sound = "s05_q03";
                break;
            case 2:
                sound = "s05_q05";
                break;
            case 3:
                sound = "s05_q02";
                break;
            case 4:
                sound = "s05_q04";
                break;
        }

        return sound;
    }

    IEnumerator GoBack()
    {
        // Ball 2 is not tweened, so its scale and idle animation are reset directly.
        ballList[2].button.transform.localScale = new Vector3(1f, 1f, 1f);
        ballList[2].ballSG.AnimationState.SetAnimation(1, "stand", true);
        for (int i = 0; i < ballList.Count; i++)
        {
            if (i != 2)
            {
                // Each other ball shrinks to zero while moving onto the centre slot, ready for
                // GoOut to spread them again.
                ballList[i].button.transform.DOScale(0, 0.5f);
                ballList[i].button.transform.DOLocalMove(GetTraget(2), 0.5f);
                yield return new WaitForSeconds(0.5f);
            }
        }

        // GoOut restarts on a new frame; isClick stays set through this whole regathering until
        // the next magic animation ends.
        yield return new WaitForEndOfFrame();

        StartCoroutine(GoOut());
    }

    void OnClickBall(int index)
    {
        if (isClick)
        {
            return;
        }

        isClick = true;

        // The correct ball is the one whose item in randList matches the item at completeNum, the
        // ball that holds the item that has just been prompted.
        if (randList[index] == randList[completeNum])
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Operate);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s05_right" }, SoundType.Scene);

            // On a hit the ball breaks and the item shows at once, but the round advances only
            // when the item's stand animation completes.
            ballList[index].ballSG.AnimationState.SetAnimation(1, "broken", false).Complete += delegate (TrackEntry trackEntry) { 
            };
            ballList[index].itemSG.gameObject.SetActive(true);
            ballList[index].itemSG.AnimationState.SetAnimation(1, "stand", false).Complete += delegate (TrackEntry track) { 

                completeNum++;
                SetProgress(completeNum / 5f);
                if (completeNum == 5)
                {
                    ShowEndPanel(gameObject.name, 5, "SmallList");
                }
                else
                {
                    StartCoroutine(GoBack());
                }
            };
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Operate);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s05_wrong" }, SoundType.Scene);
            // A wrong ball only plays its wrong animation and frees input, so the player can keep
            // trying for the same prompt.
            ballList[index].ballSG.AnimationState.SetAnimation(1, "wrong", false);
            isClick = false;
        }
    }
}
