/*
 * Runs a five-level addition game in which the player drags balls into two drop areas, rand1 balls
 * into the first and rand2 into the second. Init draws both addends, shows them and their sum as
 * number sprites, arms only the first drop area and plays the prompt for rand1. Each S7Drop
 * reports a finished drop through OnDropComplete, which counts drops in dropNum and switches to
 * the second area once rand1 balls are in. At needTotal drops the level ends with a spoken
 * summary, whose callback either opens the end panel or calls Init for the next level.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;

public class SmallLevel7Panel : SXBasePanel
{
    public List<Sprite> ballList;

    public List<Sprite> numList;
    public Image num1Img;
    public Image num2Img;
    public Image numResult;

    public S7Drag drag;

    public List<Image> ball1List;
    public List<Image> ball2List;
    public List<S7Drop> dropList;

    public SkeletonGraphic skeletonGraphic;

    public GameObject frame;

    /// <summary>
    /// Balls dropped so far in the current level, counted across both drop areas.
    /// </summary>
    int dropNum;

    /// <summary>
    /// rand1 + rand2, the number of drops that ends a level.
    /// </summary>
    int needTotal;
    int levelNum;

    int rand1;
    int rand2;

    public override void Start()
    {
        base.Start();

        for (int i = 0; i < dropList.Count; i++)
        {
            // Every drop area reports to this one handler, which uses dropNum to decide which area
            // is armed next.
            dropList[i].OnDropComplete = this.OnDropComplete;
        }
        // The first level waits for the begin clip's callback before Init runs and the frame
        // slides down 240 units.
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s07_begin" }, SoundType.Scene, false, delegate () {
            Init();
            frame.transform.DOLocalMoveY(frame.transform.localPosition.y - 240, 0.2f);
        });
    }

    void Update()
    {

    }

    public override void OnClickReturn()
    {
        base.OnClickReturn();
    }

    public override void OnRestart()
    {
        base.OnRestart();
        levelNum = 0;
        dropNum = 0;
        Init();
    }

    void Init()
    {
        // Each addend is 1 to 5, so needTotal is 2 to 10; numList is indexed by value minus 1 and
        // so needs ten sprites.
        rand1 = Random.Range(1, 6);
        rand2 = Random.Range(1, 6);
        needTotal = rand1 + rand2;

        num1Img.sprite = numList[rand1 - 1];
        num1Img.SetNativeSize();

        num2Img.sprite = numList[rand2 - 1];
        num2Img.SetNativeSize();

        numResult.sprite = numList[rand1 + rand2 - 1];
        numResult.SetNativeSize();

        dropList[0].SetNum(rand1);
        dropList[1].SetNum(rand2);

        dropList[0].gameObject.SetActive(true);
        dropList[1].gameObject.SetActive(false);

        // The second argument of SetImage matches the index of the active drop area: 0 here and 1
        // in the second half.
        int m = Random.Range(0, 5);
        drag.SetImage(ballList[m], 0);
        drag.gameObject.SetActive(true);

        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s07_q01", rand1.ToString(), "s07_q02" }, SoundType.Scene, true);
    }

    void OnDropComplete()
    {
        dropNum++;
        if (dropNum < needTotal)
        {
            int m = Random.Range(0, 5);

            // Example with rand1 = 2 and rand2 = 3: drop 1 keeps area 0; drop 2 equals rand1, so
            // the rand2 prompt plays and area 1 takes over; drops 3 and 4 stay on area 1; drop 5
            // reaches needTotal and finishes the level.
            if (dropNum < rand1)
            {
                dropList[0].gameObject.SetActive(true);
                dropList[1].gameObject.SetActive(false);
                drag.SetImage(ballList[m], 0);
            }
            else
            {
                // The prompt for the second addend plays once, on the drop that fills the first
                // area.
                if (dropNum == rand1)
                {
                    UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s07_q01", rand2.ToString(), "s07_q02" }, SoundType.Scene);
                }
                dropList[0].gameObject.SetActive(false);
                dropList[1].gameObject.SetActive(true);
                drag.SetImage(ballList[m], 1);
            }
        }
        else
        {
            if (needTotal == dropNum)
            {
                // The drag stays hidden from here until Init activates it again for the next
                // level.
                drag.gameObject.SetActive(false);
                drag.Reset();

                // Reset here because Init does not clear it; OnRestart clears it on its own.
                dropNum = 0;

                levelNum++;
                SetProgress(levelNum / 5f);

                UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "ses07_finish" }, SoundType.Effect);
                // The clip list speaks the total and both addends; its callback drives the move to
                // the next level.
                UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s07_right01", needTotal.ToString(), "s07_right02", needTotal.ToString(), "s07_right03", rand1.ToString(), "s07_right04", rand2.ToString() }, SoundType.Scene, false, delegate () {
                    if (levelNum == 5)
                    {
                        ShowEndPanel(gameObject.name, 7, "SmallList");
                    }
                    else
                    {
                        skeletonGraphic.gameObject.SetActive(true);
                        skeletonGraphic.Initialize(true);
                        skeletonGraphic.AnimationState.SetAnimation(1, "stand", false);
                        Init();
                    }
                });
            }
        }
    }
}
