/*
 * Runs a colour-matching round in which five animals are dragged, one at a time, onto the drop
 * target whose number matches their colour number. Start shuffles which box picture each drop
 * target gets and records the animals' starting spots. Init then shuffles the colour swatches,
 * gives each animal its colour number, plays the prompt and tweens the train object to x = 0. Each
 * drop reports to OnDropComplete, which advances the shared colorIndex and unlocks the next animal
 * and swatch; after the fifth success it drives the train out and opens the end panel. OnRestart
 * puts animals and train back and zeroes colorIndex before calling Init again.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SmallLevel1Panel : SXBasePanel
{
    /// <summary>
    /// Start, Init and OnDropComplete index these lists with values 0 to 4, so each needs at least
    /// five entries; animalList must hold exactly five, since Init indexes a five-entry order by
    /// animal.
    /// </summary>
    public List<GameObject> boxList;
    public List<Image> colorList;
    public List<Sprite> imgList;
    public List<SkeletonDataAsset> skeletonList = new List<SkeletonDataAsset>();

    public List<GameObject> animalList;
    public List<S1Drop> dropList;
    public List<Sprite> boxImgList;

    public GameObject trainObj;
    public GameObject animalObj;

    /// <summary>
    /// Each animal's starting local position, captured once in Start and restored by OnRestart
    /// after the animals have been moved.
    /// </summary>
    private List<Vector3> animaPosList = new List<Vector3>();
    /// <summary>
    /// Colour order chosen by the latest Init; entry k is the imgList index of the k-th swatch,
    /// used to pick the voice clip for the colour being asked for.
    /// </summary>
    private List<int> colorIndexList;

    /// <summary>
    /// How many animals have been placed correctly so far, 0 to 5; it also selects the animal,
    /// swatch and colour clip currently in play.
    /// </summary>
    private int colorIndex;

    public override void Start()
    {
        base.Start();
        List<int> indices = new List<int>();
        indices.Add(0);
        indices.Add(1);
        indices.Add(2);
        indices.Add(3);
        indices.Add(4);
        // The shuffle works in place, so boxOrder is the same list as indices; e.g. if it comes
        // out 2,0,4,1,3, box 0 shows boxImgList[2] and its drop target is numbered 3.
        List<int> boxOrder = ListRandom(indices);
        for (int i = 0; i < boxOrder.Count; i++)
        {
            boxList[i].transform.GetChild(0).GetComponent<Image>().sprite = boxImgList[boxOrder[i]];
            dropList[i].SetInfo(boxOrder[i] + 1, boxList[i].transform);
            // Every drop target reports to the same handler, which treats true as a correct
            // placement.
            dropList[i].OnDropComplete = OnDropComplete;
        }
        for (int i = 0; i < animalList.Count; i++)
        {
            // Recorded before any animal can be dragged, so OnRestart can put each one back where
            // the scene placed it.
            animaPosList.Add(animalList[i].transform.localPosition);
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
        for (int i = 0; i < animalList.Count; i++)
        {
            // Animals may still be on the looping drive animation from the end of the last run, so
            // each goes back to its looping idle before being reparented and repositioned.
            animalList[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(1, "stand", true);
            animalList[i].transform.SetParent(animalObj.transform);
            animalList[i].transform.localPosition = animaPosList[i];

        }
        // Parks the train at x = 2300, the start of the 5-second slide to x = 0 that Init begins.
        trainObj.transform.localPosition = new Vector3(2300, 144.6f, 0);
        // Must be zeroed before Init, which reads colorIndex both for the first prompt and when
        // the train tween completes.
        colorIndex = 0;

        Init();
    }
    void Init()
    {
        List<int> indices = new List<int>();
        indices.Add(0);
        indices.Add(1);
        indices.Add(2);
        indices.Add(3);
        indices.Add(4);
        // A new colour order on every start and restart: swatch i shows imgList[colorOrder[i]],
        // while the box order from Start stays fixed.
        List<int> colorOrder = ListRandom(indices);
        for (int i = 0; i < colorOrder.Count; i++)
        {
            colorList[i].sprite = imgList[colorOrder[i]];
            colorList[i].SetNativeSize();
        }
        // Kept so OnDropComplete can later look up which colour each step asks for.
        colorIndexList = colorOrder;

        List<int> temList2 = new List<int>();
        temList2.Add(0);
        temList2.Add(1);
        temList2.Add(2);
        temList2.Add(3);
        temList2.Add(4);
        List<int> temList3 = ListRandom(temList2);
        for (int i = 0; i < animalList.Count; i++)
        {
            // Needs each animal's name to have more than 15 characters, all after the 15th being
            // digits, or int.Parse throws and Init stops.
            int animalNumber = int.Parse(animalList[i].name.Substring(15));
            // Animal i takes colour colorOrder[i] + 1, the same 1-based numbering the drop targets
            // use.
            animalList[i].GetComponent<S1Drag>().SetInfo(colorOrder[i] + 1, colorList[i].transform.parent.transform.gameObject);
        }

        // Queues the intro and then the prompt for the first colour; with colorIndex 0 and
        // colorOrder[0] = 3, the second clip is "c1_01".
        SoundManager.Instance.PlaySound(
           nameSpace: "SXSounds",
           names: new string[]
           {
               "s01_begin",
               GetColorSound(colorOrder[colorIndex]) + "_01"
           },
           type: SoundType.Scene,
           nextPlay: true,
           callback: null);
        SoundManager.Instance.PlaySound(
          nameSpace: "SXSounds",
          names: new string[]
          {
              "ses01_train",
          },
          type: SoundType.Effect,
          nextPlay: false,
          callback: null);
        // The current animal's drag flag is set and its swatch's parent shown only once the
        // 5-second slide ends; colorIndex is read at that moment.
        trainObj.transform.DOLocalMoveX(0, 5).OnComplete(() =>
        {
            animalList[colorIndex].GetComponent<S1Drag>().isDrag = true;
            colorList[colorIndex].gameObject.transform.parent.transform.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// Maps a colour index 0 to 4 to the prefix of its voice clips, which callers finish with _01,
    /// _02 or _03; any other index gives an empty prefix.
    /// </summary>
    private string GetColorSound(int index)
    {
        string soundName = "";
        switch (index)
        {
            case 0:
                soundName = "c5";
                break;
            case 1:
                soundName = "c3";
                break;
            case 2:
                soundName = "c4";
                break;
            case 3:
                soundName = "c1";
                break;
            case 4:
                soundName = "c2";
                break;
        }
        return soundName;
    }

    private void Update()
    {

    }

    /// <summary>
    /// On success it advances colorIndex, updates progress and, once the confirmation clip ends,
    /// either finishes the level or offers the next colour; on failure it only replays the current
    /// colour's _03 clip.
    /// </summary>
    private void OnDropComplete(bool result)
    {
        if (result)
        {
            colorIndex++;

            // Progress grows in fifths: the third correct drop sets 3 / 5.0 = 0.6.
            SetProgress(colorIndex / 5.0f);

            SoundManager.Instance.PlaySound(
                nameSpace: "SXSounds",
                names: new string[]
                {
                  "se_right",
                },
                type: SoundType.Operate,
                nextPlay: false,
                callback: null);
            // colorIndex has already been incremented, so colorIndex - 1 names the colour just
            // placed, and that colour's _02 clip is played.
            SoundManager.Instance.PlaySound(
            nameSpace: "SXSounds",
            names: new string[]
            {
                   GetColorSound(colorIndexList[colorIndex - 1])+"_02",
            },
            type: SoundType.Scene,
            nextPlay: false,
            callback: () =>
            {
                // The check runs in the clip's callback, so the level ends only after the fifth
                // colour's clip has finished.
                if (colorIndex == 5)
                {
                    for (int i = 0; i < animalList.Count; i++)
                    {
                        SkeletonGraphic item = animalList[i].GetComponent<SkeletonGraphic>();
                        // Reinitialising resets each skeleton before the looping drive animation
                        // is set.
                        item.Initialize(true);
                        item.AnimationState.SetAnimation(1, "drive", true);

                    }
                  
                    SoundManager.Instance.PlaySound(
                    nameSpace: "SXSounds",
                    names: new string[]
                    {
                        "s01_end"
                    },
                    type: SoundType.Scene,
                    nextPlay: false,
                    callback: () =>
                    {
                        ShowEndPanel(this.gameObject.name, 1, "SmallList");
                    });
                    SoundManager.Instance.PlaySound(
                   nameSpace: "SXSounds",
                   names: new string[]
                   {
                       "ses01_train",
                   },
                   type: SoundType.Effect,
                   nextPlay: false,
                   callback: null);
                    // Slides the train to x = -2300 over 6 seconds while the end clip plays; the
                    // end panel is tied to the clip's callback, not to this tween.
                    trainObj.transform.DOLocalMoveX(-2300, 6).OnComplete(() =>
                    {

                    });
                }
                else
                {
                    // colorIndex now points at the next colour, so its animal is unlocked and its
                    // swatch parent shown before its prompt plays.
                    animalList[colorIndex].GetComponent<S1Drag>().isDrag = true;
                   
                    colorList[colorIndex].gameObject.transform.parent.transform.gameObject.SetActive(true);
                    SoundManager.Instance.PlaySound(
                    nameSpace: "SXSounds",
                    names: new string[]
                    {
                         GetColorSound(colorIndexList[colorIndex])+"_01"
                    },
                    type: SoundType.Scene,
                    nextPlay: true,
                    callback: () =>
                    {
                       
                    });

                }
            });
        }
        else
        {
            // A wrong drop leaves colorIndex unchanged and replays the _03 clip of the colour
            // still being asked for.
            SoundManager.Instance.PlaySound(
              nameSpace: "SXSounds",
              names: new string[]
              {
                  "se_wrong",
              },
              type: SoundType.Operate,
              nextPlay: false,
              callback: null);
            SoundManager.Instance.PlaySound(
                nameSpace: "SXSounds",
                names: new string[]
                {
                    GetColorSound(colorIndexList[colorIndex])+"_03"
                },
                type: SoundType.Scene,
                nextPlay: false,
                callback: null);
        }



    }

    /// <summary>
    /// Shuffles objects by swapping their local positions rather than their order in the list; each
    /// i swaps with an index drawn from 0 to Count - 2, because Unity's integer Random.Range
    /// excludes the upper bound.
    /// </summary>
    void ListRandom(List<GameObject> myList)
    {
        int index = 0;
        Vector3 temp = Vector3.zero;
        for (int i = 0; i < myList.Count; i++)
        {
            index = UnityEngine.Random.Range(0, myList.Count - 1);
            if (index != i)
            {
                temp = myList[i].transform.localPosition;
                myList[i].transform.localPosition = myList[index].transform.localPosition;
                myList[index].transform.localPosition = temp;
            }
        }
    }
    /// <summary>
    /// Shuffles the given list in place with the same swap scheme and returns that same list, so
    /// the caller's input and the result are one object.
    /// </summary>
    List<int> ListRandom(List<int> myList)
    {
        int index = 0;
        int temp = 0;
        for (int i = 0; i < myList.Count; i++)
        {
            index = UnityEngine.Random.Range(0, myList.Count - 1);
            if (index != i)
            {
                temp = myList[i];
                myList[i] = myList[index];
                myList[index] = temp;
            }
        }

        return myList;
    }
}
