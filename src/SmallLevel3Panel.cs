/*
 * Runs a five-round counting comparison between two trays of fruit. Init picks two counts and a
 * fruit picture, shows that many items on each tray and records which tray holds more; the player
 * taps the animal on that side. A correct tap plays judge and shine animations and a chain of
 * voice clips naming each count. Only when the last clip ends does End either start the next round
 * or, after five successes, show the end panel. isClick blocks taps for the whole of that chain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class SmallLevel3Panel : SXBasePanel
{
    /// <summary>
    /// Tray slots; slot i is shown when i is at most the round's count, so each tray needs at least
    /// ten slots for the largest count.
    /// </summary>
    public List<Image> tray1List;
    public List<Image> tray2List;
    public List<GameObject> animalList;
    public List<Sprite> fruitList;
    public SkeletonGraphic judgeSG;
    public SkeletonGraphic passSG;
    public SkeletonGraphic shineSG;

    /// <summary>
    /// Counts for the two trays, 1 to 9; each tray shows one item more, matching the number clip
    /// compare + 1.
    /// </summary>
    int compare1;
    int compare2;

    /// <summary>
    /// Correct answers so far; five ends the level.
    /// </summary>
    int completeNum;

    /// <summary>
    /// 0 when the first tray holds more and its animal is the right tap, 1 otherwise.
    /// </summary>
    int compareResult;

    Button onClickBtn;

    /// <summary>
    /// True while a tap is being handled, from the tap until the last voice clip of a correct
    /// answer ends.
    /// </summary>
    bool isClick;
    bool isSuccess;
    // Start is called before the first frame update
    public override void Start()
    {
        base.Start();
        for (int i = 0; i < animalList.Count; i++)
        {
            // Index and skeleton are copied per iteration so each button's lambda keeps its own
            // animal rather than the loop's final values.
            int temIndex = i;
            SkeletonGraphic tempSG = animalList[i].GetComponent<SkeletonGraphic>();
            animalList[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickAnimal(temIndex, tempSG);

            });
        }
        SoundManager.Instance.PlaySound(
              nameSpace: "SXSounds",
              names: new string[]
              {
              "s03_begin",
              "s03_q01"
              },
              type: SoundType.Scene,
              nextPlay: true,
              callback: null);
        Init();
    }
    public override void OnClickReturn()
    {
        base.OnClickReturn();
    }


    public override void OnRestart()
    {
        base.OnRestart();
        // Clears the tap block so the restarted round accepts taps even if an earlier answer's
        // clips were still playing.
        isClick = false;
        completeNum = 0;
        SoundManager.Instance.PlaySound(
              nameSpace: "SXSounds",
              names: new string[]
              {
              "s03_begin",
              "s03_q01"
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
        if (onClickBtn != null)
        {
            onClickBtn.interactable = true;
        }

        // Fruit picture index 0 to 3 and first count 1 to 9, since Unity's integer Random.Range
        // excludes the upper bound.
        int temIntRandom = UnityEngine.Random.Range(0, 4);
        compare1 = UnityEngine.Random.Range(1, 10);
        compare2 = Util.Random(1, 10, compare1);


        for (int i = 0; i < tray1List.Count; i++)
        {
            tray1List[i].sprite = fruitList[temIntRandom];
            tray1List[i].SetNativeSize();
            // Example: compare1 = 4 shows slots 0 through 4, five fruits, and the clip announced
            // later is "5".
            tray1List[i].gameObject.SetActive(i <= compare1);
        }
        // For the first two rounds both trays use the same fruit picture; from the third onward
        // the second tray's picture is redrawn with the first as the extra argument to
        // Util.Random.
        if (completeNum > 1)
        {
            temIntRandom = Util.Random(0, 4, temIntRandom);
        }
        for (int i = 0; i < tray2List.Count; i++)
        {
            tray2List[i].sprite = fruitList[temIntRandom];
            tray2List[i].SetNativeSize();
            tray2List[i].gameObject.SetActive(i <= compare2);
        }
        if (compare1 > compare2)
        {
            compareResult = 0;
        }
        else
        {
            compareResult = 1;
        }
    }

    void OnClickAnimal(int index, SkeletonGraphic skeletonGraphic)
    {
        if (isClick)
            return;
        // Blocked here; a wrong answer releases it at the end of this method, a correct one only
        // when its final clip ends.
        isClick = true;
        SoundManager.Instance.StopSceneSound();
        if (index == compareResult)
        {
            SoundManager.Instance.PlaySound(
              nameSpace: "SXSounds",
              names: new string[]
              {
                 "se_right",
              },
              type: SoundType.Operate,
              nextPlay: false,
              callback: null);
            SoundManager.Instance.PlaySound(
             nameSpace: "SXSounds",
             names: new string[]
             {
                 "se_judge",
             },
             type: SoundType.Effect,
             nextPlay: false,
             callback: null);
            // Progress goes up in fifths, so the second correct tap sets 0.4.
            completeNum++;
            SetProgress(completeNum / 5.0f);
            skeletonGraphic.AnimationState.SetAnimation(1, "success", false).Complete += (trackEntry) =>
            {
                skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);

            };
            // The shine first marks the side that holds more, -700 for the first tray and 700 for
            // the second, while that tray's count is announced; the callback then marks the other
            // side and announces its count.
            if (compareResult == 0)
            {
                judgeSG.AnimationState.SetAnimation(1, "success_left", false).Complete += OnComplete;
                shineSG.transform.localPosition = new Vector3(-700, 250, 0);

                shineSG.gameObject.SetActive(true);
                shineSG.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) =>
                {
                    shineSG.gameObject.SetActive(false);
                };
                SoundManager.Instance.PlaySound(
                    nameSpace: "SXSounds",
                    names: new string[]
                    {
                       (compare1+1).ToString(),
                         "s03_right",
                    },
                    type: SoundType.Scene,
                    nextPlay: false,
                    callback: () =>
                    {
                        shineSG.transform.localPosition = new Vector3(700, 250, 0);
                        shineSG.gameObject.SetActive(true);
                        shineSG.AnimationState.SetAnimation(1, "stand", false).Complete += (Spine.TrackEntry te) =>
                        {
                            shineSG.gameObject.SetActive(false);
                        };
                        SoundManager.Instance.PlaySound(
              nameSpace: "SXSounds",
              names: new string[]
              {
                       (compare2+1).ToString(),
                         "s03_right",
              },
              type: SoundType.Scene,
              nextPlay: false,
              callback: () =>
              {
                  // After both counts, a clip sequence joins them, the correct tray's count first,
                  // and its end releases taps and moves on.
                  SoundManager.Instance.PlaySound(
                nameSpace: "SXSounds",
                names: new string[]
                {
                       (compare1+1).ToString(),
                       "s03_a01",
                       (compare2+1).ToString(),
                         "s03_a02",
                }, type: SoundType.Scene, nextPlay: false,
                callback: () =>
                {
                    isClick = false;
                    End();
                });
              });
                    });
            }
            else if (compareResult == 1)
            {
                judgeSG.AnimationState.SetAnimation(1, "success_right", false).Complete += OnComplete;
                shineSG.transform.localPosition = new Vector3(700, 250, 0);

                shineSG.gameObject.SetActive(true);
                shineSG.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) =>
                {
                    shineSG.gameObject.SetActive(false);
                };
                SoundManager.Instance.PlaySound(
                    nameSpace: "SXSounds",
                    names: new string[]
                    {
                       (compare2+1).ToString(),
                         "s03_right",
                    },
                    type: SoundType.Scene,
                    nextPlay: false,
                    callback: () =>
                    {
                        shineSG.transform.localPosition = new Vector3(-700, 250, 0);
                        shineSG.gameObject.SetActive(true);
                        shineSG.AnimationState.SetAnimation(1, "stand", false).Complete += (Spine.TrackEntry te) =>
                        {
                            shineSG.gameObject.SetActive(false);
                        };
                        SoundManager.Instance.PlaySound(
              nameSpace: "SXSounds",
              names: new string[]
              {
                       (compare1+1).ToString(),
                         "s03_right",
              },
              type: SoundType.Scene,
              nextPlay: false,
              callback: () =>
              {
                  SoundManager.Instance.PlaySound(
                nameSpace: "SXSounds",
                names: new string[]
                {
                        (compare2+1).ToString(),
                         "s03_a01",
                       (compare1+1).ToString(),
                         "s03_a02",
                }, type: SoundType.Scene, nextPlay: false,
                callback: () =>
                {
                    isClick = false;
                    End();
                });
              });
                    });
            }

            isSuccess = true;
        }
        else
        {
            // A wrong tap only plays the judge's fail animation and sounds; the counts stay and
            // taps are released at once.
            judgeSG.AnimationState.SetAnimation(1, "fail", false).Complete += OnComplete;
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
                    "no"
            },
            type: SoundType.Scene,
            nextPlay: false,
            callback: null);

            isSuccess = false;
            isClick = false;
        }
    }
    /// <summary>
    /// Runs when a judge result animation finishes and returns the judge to its looping idle.
    /// </summary>
    void OnComplete(Spine.TrackEntry trackEntry)
    {
        judgeSG.AnimationState.Complete -= OnComplete;
        judgeSG.AnimationState.SetAnimation(1, "stand", true);
    }

    /// <summary>
    /// Called after a correct answer's final clip; five correct answers open the end panel for
    /// level 3, otherwise the pass animation and question clip play while Init sets up the next
    /// pair.
    /// </summary>
    void End()
    {
        if (completeNum == 5)
        {
            ShowEndPanel(this.gameObject.name, 3, "SmallList");
        }
        else
        {
            passSG.gameObject.SetActive(true);
            passSG.Initialize(true);
            passSG.AnimationState.SetAnimation(1, "stand", false).Complete += (Spine.TrackEntry te) =>
            {
                passSG.gameObject.SetActive(false);
            };
            SoundManager.Instance.PlaySound(
              nameSpace: "SXSounds",
              names: new string[]
              {
                "s03_q01"
              },
              type: SoundType.Scene,
              nextPlay: true,
              callback: null);
            Init();
        }
    }
}
