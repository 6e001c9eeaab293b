/*
 * Runs a five-round subtraction game. Apples appear on a tree, some of them fall, and the player
 * picks how many are left from a row of number buttons. Start and OnRestart each play an intro
 * clip and call Init only after that clip, and Init builds one round. OnClickNum judges each tap
 * and, after the tree's success animation, either starts the next round through Init or opens the
 * end panel. completeNum, selectIndex, result and answered carry a round's state between Init and
 * OnClickNum, and number sprites are read as numSprList[n - 1].
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class MiddleLevel2Panel : SXBasePanel
{
    public List<Sprite> numSprList;
    public List<SkeletonGraphic> appleSGList;
    public List<GameObject> selectObjList;
    public SkeletonGraphic treeSG;
    public SkeletonGraphic passSG;
    public GameObject operationObj;
    public GameObject frameObj;
    public Image num1Img;
    public Image num2Img;
    public Image resultImg;

    /// <summary>
    /// Holds the zero-based sprite index of the answer, not the answer itself: for 7 - 3 it holds
    /// 3, so numSprList[3] shows the sprite for 4.
    /// </summary>
    public int result;

    /// <summary>
    /// Holds the sprite the result image starts with, so Init can restore it each round after a
    /// correct answer has swapped in a number.
    /// </summary>
    Sprite resultSpr;

    int completeNum;
    int selectIndex;
    bool answered;

    public override void Start()
    {
        base.Start();

        // Must run before Init first changes resultImg, or the restore in Init would bring back a
        // number sprite.
        resultSpr = resultImg.sprite;

        for (int i = 0; i < selectObjList.Count; i++)
        {
            // Copies the loop variable so each listener keeps its own button index.
            int index = i;
            selectObjList[i].gameObject.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickNum(index);
            });
        }

        for (int i = 0; i < appleSGList.Count; i++)
        {
            appleSGList[i].gameObject.SetActive(false);
        }

        treeSG.AnimationState.SetAnimation(1, "stand", true);

        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m02_begin" }, SoundType.Scene, false, () =>
        {
            Init();
        });
    }

    public override void OnRestart()
    {
        base.OnRestart();

        completeNum = 0;

        for (int i = 0; i < appleSGList.Count; i++)
        {
            appleSGList[i].gameObject.SetActive(false);
        }

        operationObj.SetActive(false);

        treeSG.AnimationState.SetAnimation(1, "stand", true);

        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m02_begin" }, SoundType.Scene, false, () =>
        {
            Init();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Init()
    {
        resultImg.sprite = resultSpr;
        resultImg.SetNativeSize();

        answered = false;

        operationObj.SetActive(false);

        // num1 falls in 2..10 and num2 in 1..num1-1, so the difference is always between 1 and 9.
        int num1 = Random.Range(2, 11);
        int num2 = Random.Range(1, num1);

        num1Img.sprite = numSprList[num1 - 1];
        num2Img.sprite = numSprList[num2 - 1];
        num1Img.SetNativeSize();
        num2Img.SetNativeSize();

        // Only slots 0 to 2 can hold the answer; every other slot gets a distractor.
        selectIndex = Random.Range(0, 3);
        Image img = selectObjList[selectIndex].transform.GetChild(0).GetComponent<Image>();
        img.sprite = numSprList[num1 - num2 - 1];
        img.SetNativeSize();

        result = num1 - num2 - 1;

        // Starts with the answer, and each distractor is appended as it is picked; the growing
        // list is passed to Util.Random along with the range 1..10.
        List<int> randList = new List<int>();
        randList.Add(num1 - num2);
        for (int i = 0; i < selectObjList.Count; i++)
        {
            // Shows again any buttons that wrong taps hid in the previous round.
            selectObjList[i].SetActive(true);

            if (i != selectIndex)
            {
                int num = Util.Random(1, 11, randList);
                randList.Add(num);

                Image otherImg = selectObjList[i].transform.GetChild(0).GetComponent<Image>();
                otherImg.sprite = numSprList[num - 1];
                otherImg.SetNativeSize();
            }
        }

        // Shows exactly num1 apples and reinitialises their Spine state, so apples that fell last
        // round stand again.
        for (int i = 0; i < appleSGList.Count; i++)
        {
            if (i < num1)
            {
                appleSGList[i].gameObject.SetActive(true);
                appleSGList[i].Initialize(true);
                appleSGList[i].AnimationState.SetAnimation(1, "stand", true);
            }
            else
            {
                appleSGList[i].gameObject.SetActive(false);
            }
        }

        treeSG.AnimationState.SetAnimation(1, "stand", true);

        // Speaks the question as a clip sequence, with num1 and num2 used as clip names between
        // the three question clips.
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m02_q01", num1.ToString(), "m02_q02", num2.ToString(), "m02_q03" }, SoundType.Scene, true, null);
        // The falling apples and the answer panel wait until the tree's start animation ends, so
        // the player cannot answer before the subtraction is shown.
        treeSG.AnimationState.SetAnimation(1, "start", false).Complete += delegate (Spine.TrackEntry trackEntry)
        {
            treeSG.AnimationState.SetAnimation(1, "stand", true);

            List<int> indexList = new List<int>();
            // The first num2 apples play the fall animation, with one fall sound for each apple.
            for (int index = 0; index < num2; index++)
            {
                int appleIndex = Util.Random(0, 10, indexList);
                indexList.Add(appleIndex);

                appleSGList[index].Initialize(true);
                appleSGList[index].AnimationState.SetAnimation(1, "down", false);

                UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "sem02_fall" }, SoundType.Effect);
            }

            operationObj.SetActive(true);
            // Slides the answer frame into view; a correct answer parks it at x 1800, so this move
            // brings it in from the right.
            frameObj.transform.DOLocalMoveX(-15, 0.5f);
        };
    }

    void OnClickNum(int index)
    {
        // Blocks taps from a correct answer until the next Init; a wrong tap leaves it false so
        // the player can keep trying.
        if (answered)
        {
            return;
        }

        if (selectIndex == index)
        {
            answered = true;
            completeNum++;
            // Progress is a fraction of five rounds, so the third correct answer sets 0.6.
            SetProgress(completeNum / 5f);

            frameObj.transform.DOLocalMoveX(-1800, 0.5f).OnComplete(() =>
            {
                frameObj.transform.localPosition = new Vector3(1800, -441, 0);
            });

            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Operate);

            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "sem02_cheer" }, SoundType.Scene);

            // Shrinks the result image to zero, swaps in the answer sprite while it is hidden,
            // then grows it back over half a second.
            resultImg.transform.DOScale(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                resultImg.sprite = numSprList[result];
                resultImg.SetNativeSize();

                resultImg.transform.DOScale(new Vector3(1, 1, 1), 0.5f).OnComplete(() =>
                {
                    
                });
            });

            // The next round or the end panel waits for the success animation, so the answer stays
            // on screen until then.
            treeSG.AnimationState.SetAnimation(1, "success", false).Complete += delegate (Spine.TrackEntry trackEntry)
            {
                if (completeNum == 5)
                {
                    ShowEndPanel(gameObject.name, 2, "SmallList");
                }
                else
                {
                    Init();

                    passSG.gameObject.SetActive(true);
                    passSG.Initialize(true);
                    passSG.AnimationState.SetAnimation(1, "stand", false).Complete += delegate (Spine.TrackEntry track)
                    {
                        passSG.gameObject.SetActive(false);
                    };
                }
            };
        }
        else
        {
            // Hides a wrong pick so it cannot be chosen again this round.
            selectObjList[index].SetActive(false);

            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Operate);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "no" }, SoundType.Scene);
        }
    }
}
