/*
 * Runs a five-round comparison on a seesaw. In the first two rounds the seesaw tips toward the
 * animal with the larger asset index, and the player taps that animal. In the last three the
 * player drags both animals into slots and succeeds only when slot 1 reports the smaller weight.
 * Init picks the pair and sets up whichever mode levelNum calls for. OnClickAnimal and
 * DropComplete score the two modes, and ReStart moves on or shows the end panel after round five.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using DG.Tweening;

public class SmallLevel2Panel : SXBasePanel
{
    public List<SkeletonDataAsset> animalAssetList;
    public List<GameObject> animalList;
    public List<GameObject> boxList;
    public List<S2Drag> dragList;
    public List<S2Drop> dropList;
    public SkeletonGraphic passSG;
    public SkeletonGraphic seesawSG;
    public Image balanceImg;
    public GameObject lineImg;

    /// <summary>
    /// Weights reported for drop slots 1 and 2; -1 marks an empty slot, and both must be filled
    /// before a drag round is judged.
    /// </summary>
    int[] compareArray = new int[]  {
         -1, -1
     };

    /// <summary>
    /// Indices into animalAssetList for the left and right animal of the current round.
    /// </summary>
    int compare1;
    int compare2;

    /// <summary>
    /// Which animal is the correct tap in a click round: 0 for the left, 1 for the right.
    /// </summary>
    int compareResult;

    /// <summary>
    /// Completed rounds, 0 to 5; values below 2 mean click rounds, 2 and above mean drag rounds.
    /// </summary>
    int levelNum;

    /// <summary>
    /// Every compare1 chosen so far, passed to Util.Random when drawing the next one and cleared on
    /// restart.
    /// </summary>
    List<int> rList = new List<int>();

    /// <summary>
    /// While true, animal taps are ignored; it is set while a tap is handled and while the seesaw
    /// tilt plays.
    /// </summary>
    bool isClick;
    public override void Start()
    {
        base.Start();
        Init();
        for (int i = 0; i < animalList.Count; i++)
        {
            // Copied per iteration because a lambda capturing i would see its value after the loop
            // ends, so every button would report the same index.
            int temIndex = i;
            animalList[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickAnimal(temIndex);
            });
        }
        for (int i = 0; i < dropList.Count; i++)
        {
            dropList[i].OnDropComplete = DropComplete;
        }

        SoundManager.Instance.PlaySound(
            nameSpace: "SXSounds",
            names: new string[]
            {
              "s02_begin",
              "s02_q01"
            },
            type: SoundType.Scene,
            nextPlay: true,
            callback: null);
    }

    public override void OnClickReturn()
    {
        base.OnClickReturn();
    }


    public override void OnRestart()
    {
        base.OnRestart();
        // Clearing rList and levelNum returns the level to its first click round; Init below sets
        // up the new pair.
        rList.Clear();
        levelNum = 0;
        compareArray = new int[] {
         -1, -1
     };
        // Hides the drag-mode pieces and shows the tap-mode animals; boxList.Count drives the
        // loop, so the drop, drag and animal lists need at least as many entries.
        for (int i = 0; i < boxList.Count; i++)
        {
            dropList[i].gameObject.SetActive(false);
            dragList[i].gameObject.SetActive(false);
            boxList[i].SetActive(false);
            animalList[i].gameObject.SetActive(true);
        }
        SoundManager.Instance.PlaySound(
             nameSpace: "SXSounds",
             names: new string[]
             {
              "s02_begin",
              "s02_q01"
             },
             type: SoundType.Scene,
             nextPlay: true,
             callback: null);
        Init();
    }

    private void Update()
    {

    }

    void Init()
    {
        // compare1 is drawn with rList as an extra argument and then recorded; compare2 is drawn
        // with compare1 as the extra argument.
        compare1 = Util.Random(0, 5, rList);
        rList.Add(compare1);
        compare2 = Util.Random(0, 5, compare1);
        if (levelNum < 2)
        {
            SkeletonGraphic leftAnimalSG = animalList[0].GetComponent<SkeletonGraphic>();
            leftAnimalSG.skeletonDataAsset = animalAssetList[compare1];
            leftAnimalSG.Initialize(true);
            SkeletonGraphic rightAnimalSG = animalList[1].GetComponent<SkeletonGraphic>();
            rightAnimalSG.skeletonDataAsset = animalAssetList[compare2];
            rightAnimalSG.Initialize(true);
            // Taps stay blocked until the seesaw animation below completes.
            isClick = true;
            SoundManager.Instance.PlaySound(
            nameSpace: "SXSounds",
            names: new string[]
            {
                       "ses02_seesaw",
            },
            type: SoundType.Effect,
            nextPlay: false,
            callback: null);

            // Example: compare1 = 3 and compare2 = 1 plays "left" and makes the left animal, index
            // 0, correct; when compare1 is not greater, "right" and index 1 are used.
            if (compare1 > compare2)
            {
                seesawSG.AnimationState.SetAnimation(1, "left", false).Complete += (trackEntry) =>
                {
                    isClick = false;
                };
                compareResult = 0;
            }
            else
            {
                seesawSG.AnimationState.SetAnimation(1, "right", false).Complete += (trackEntry) =>
                {
                    isClick = false;
                };
                compareResult = 1;
            }
        }
        else
        {
            lineImg.SetActive(true);
            // Drag rounds start from a reset seesaw instead of a tilt.
            seesawSG.Initialize(true);
            SoundManager.Instance.PlaySound(
             nameSpace: "SXSounds",
             names: new string[]
             {
              "s02_q02"
             },
             type: SoundType.Scene,
             nextPlay: true,
             callback: null);
            for (int i = 0; i < boxList.Count; i++)
            {
                dragList[i].gameObject.SetActive(true);
                animalList[i].gameObject.SetActive(false);
                boxList[i].SetActive(true);
                dropList[i].gameObject.SetActive(true);
            }

            // Each draggable gets its asset and index; the drop targets later report a weight per
            // slot to DropComplete.
            dragList[0].SetSkeletonGraphic(animalAssetList[compare1], compare1);
            dragList[1].SetSkeletonGraphic(animalAssetList[compare2], compare2);
        }
    }

    void OnClickAnimal(int index)
    {
        // Ignores taps while blocked, then blocks further ones until this tap has been handled.
        if (isClick)
            return;
        isClick = true;
        // Once levelNum is above 2 the tap is dropped and isClick is left true.
        if (levelNum > 2)
            return;
        // Cuts off any playing scene clip before the feedback sounds.
        SoundManager.Instance.StopSceneSound();
        if (index == compareResult)
        {
            SoundManager.Instance.PlaySound(
               nameSpace: "SXSounds",
               names: new string[]
               {
              "se_right"
               },
               type: SoundType.Operate,
               nextPlay: false,
               callback: null);
            SoundManager.Instance.PlaySound(
                nameSpace: "SXSounds",
                names: new string[]
                {
               "s02_q01"
                },
                type: SoundType.Scene,
                nextPlay: true,
                callback: null);
            // Counting the round before Init means the second correct tap, which makes levelNum 2,
            // switches Init to drag mode.
            levelNum++;
            SetProgress(levelNum / 5.0f);
            passSG.gameObject.SetActive(true);
            passSG.Initialize(true);
            // isClick is cleared when this animation ends; Init runs immediately and, in a click
            // round, sets it again until its own seesaw animation ends.
            passSG.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) =>
            {
                passSG.gameObject.SetActive(false);
                isClick = false;
            };
            Init();
        }
        else
        {
            // A wrong tap unblocks at once so the player can try again.
            isClick = false;
            SoundManager.Instance.PlaySound(
               nameSpace: "SXSounds",
               names: new string[]
               {
              "se_wrong"
               },
               type: SoundType.Operate,
               nextPlay: false,
               callback: null);
        }
    }

    /// <summary>
    /// index is the 1-based slot number, so slot 1 stores into compareArray[0].
    /// </summary>
    void DropComplete(int index, int weight)
    {
        compareArray[index - 1] = weight;
        if (compareArray[0] > -1 && compareArray[1] > -1)
        {
            // Correct only when slot 1's weight is strictly below slot 2's: weights 2 and 4 pass,
            // while 4 and 2 or 3 and 3 fail.
            if (compareArray[0] < compareArray[1])
            {
                levelNum++;
                SetProgress(levelNum / 5.0f);
                lineImg.SetActive(false);
                SoundManager.Instance.PlaySound(
                  nameSpace: "SXSounds",
                  names: new string[]
                  {
              "ses02_seesaw"
                  },
                  type: SoundType.Effect,
                  nextPlay: false,
                  callback: null);
                // Scoring is done at once, but ReStart waits for the seesaw tilt and then the
                // "yes" clip to finish.
                seesawSG.AnimationState.SetAnimation(1, "right", false).Complete += (trackEntry) =>
                {
                    SoundManager.Instance.PlaySound(
                   nameSpace: "SXSounds",
                   names: new string[]
                   {
                      "se_right"
                   },
                   type: SoundType.Effect,
                   nextPlay: false,
                   callback: null);
                    SoundManager.Instance.PlaySound(
                    nameSpace: "SXSounds",
                    names: new string[]
                    {
                      "yes"
                    },
                    type: SoundType.Operate,
                    nextPlay: false,
                    callback: () =>
                    {
                        ReStart();
                    });
                };
            }
            else
            {
                SoundManager.Instance.PlaySound(
                   nameSpace: "SXSounds",
                   names: new string[]
                   {
                      "se_wrong"
                   },
                   type: SoundType.Effect,
                   nextPlay: false,
                   callback: null);
                SoundManager.Instance.PlaySound(
                    nameSpace: "SXSounds",
                    names: new string[]
                    {
                      "no"
                    },
                    type: SoundType.Operate,
                    nextPlay: false,
                    callback: () =>
                    {
                        SoundManager.Instance.PlaySound(
                              nameSpace: "SXSounds",
                              names: new string[]
                              {
                               "s02_q02"
                              },
                              type: SoundType.Scene,
                              nextPlay: true,
                              callback: null);
                        // After the "no" clip the same pair is offered again: line shown, drops
                        // reset, draggables re-enabled and both slots emptied.
                        lineImg.SetActive(true);
                        for (int i = 0; i < dropList.Count; i++)
                        {
                            dropList[i].ResetDrop();
                            dragList[i].gameObject.SetActive(true);
                        }
                        compareArray[0] = -1;
                        compareArray[1] = -1;
                    });
            }
        }
    }
    /// <summary>
    /// Runs after a correct drag round; round five ends the level, otherwise the slots are cleared
    /// and a new pair is set up.
    /// </summary>
    void ReStart()
    {
        // Five rounds in all: two click rounds and three drag rounds.
        if (levelNum == 5)
        {
            SoundManager.Instance.PlaySound(
                  nameSpace: "SXSounds",
                  names: new string[]
                  {
                      "s02_end"
                  },
                  type: SoundType.Scene,
                  nextPlay: false,
                  callback: () =>
                  {
                      ShowEndPanel(this.gameObject.name, 2, "SmallList");
                  });
        }
        else
        {
            for (int i = 0; i < dropList.Count; i++)
            {
                dropList[i].ResetDrop();
                dragList[i].gameObject.SetActive(true);
            }
            compareArray[0] = -1;
            compareArray[1] = -1;

            // Moved last among its siblings so the pass animation draws above the rest of the
            // panel.
            passSG.transform.SetAsLastSibling();
            passSG.gameObject.SetActive(true);
            passSG.Initialize(true);
            passSG.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) =>
            {
                passSG.gameObject.SetActive(false);
            };
            Init();
        }
    }
}
