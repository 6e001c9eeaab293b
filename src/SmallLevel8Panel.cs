/*
 * Runs a five-level number-line addition game in which a character walks along the marks in
 * indexList. Init chooses a start value rand1 and a step count rand2. It walks the character
 * across the first rand1 marks, points the arrow at mark rand1 + rand2 - 1, puts rand2 on a random
 * answer button, then slides in the answer box and plays the question. OnClickNum hides a wrong
 * button. The right one locks input, walks the character the remaining rand2 marks onto the arrow
 * and speaks the sum; in that clip's callback it opens the end panel after five levels or calls
 * Init again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class SmallLevel8Panel : SXBasePanel
{
    public List<Image> indexList;

    public List<Sprite> numSprList;

    public GameObject box;

    public List<GameObject> numList;

    public GameObject arrowObj;
    public SkeletonGraphic skeletonGraphic;

    public SkeletonGraphic passSG;

    /// <summary>
    /// Index into numList of the button carrying the correct number.
    /// </summary>
    int selectIndex;
    /// <summary>
    /// Step count rand2 of the current level, which is the value the correct button shows.
    /// </summary>
    int tragetIndex;
    /// <summary>
    /// Start value rand1, which is also the number of marks walked in Init.
    /// </summary>
    int startIndex;

    /// <summary>
    /// Every rand2 is appended here and passed to each later Util.Random call; only OnRestart
    /// clears it.
    /// </summary>
    List<int> rList = new List<int>();

    int levelNum;

    /// <summary>
    /// Set by the correct answer so that further taps are ignored until Init clears it for the next
    /// level.
    /// </summary>
    bool isAnswered;

    public override void Start()
    {
        base.Start();

        for (int i = 0; i < numList.Count; i++)
        {
            int index = i;
            numList[i].GetComponent<Button>().onClick.AddListener(() => { OnClickNum(index); });
        }

        // The first level waits for the begin clip's callback before Init runs.
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s08_begin" }, SoundType.Scene, false, delegate() { 
            Init();
        });
    }

    public override void OnClickReturn()
    {
        base.OnClickReturn();
    }

    public override void OnRestart()
    {
        base.OnRestart();

        levelNum = 0;
        rList.Clear();
        Init();
    }

    void Update()
    {

    }

    void Init()
    {
        // Before each level the box starts off screen at x 1800 and the character returns to its
        // start point.
        box.transform.localPosition = new Vector3(1800, box.transform.localPosition.y);
        skeletonGraphic.gameObject.transform.localPosition = new Vector3(-824, 205);
        skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);
        isAnswered = false;

        // rand1 is 1 to 5, because the upper bound of Random.Range is exclusive for integers.
        int rand1 = Random.Range(1, 6);
        int rand2 = Util.Random(1, 6, rList);
        rList.Add(rand2);

        startIndex = rand1;
        tragetIndex = rand2;

        for (int i = 0; i < indexList.Count; i++)
        {
            // Hides marks before the target and shows the target and those past it; e.g. with 2+3
            // marks 0 to 3 are hidden.
            indexList[i].gameObject.SetActive(i >= (rand1 + rand2) - 1);
        }

        int index = Random.Range(0, 3);
        Image ansImg = numList[index].transform.GetChild(0).GetComponent<Image>();
        // numSprList is indexed by value minus 1.
        ansImg.sprite = numSprList[rand2 - 1];
        ansImg.SetNativeSize();

        selectIndex = index;

        List<int> numIndexList = new List<int>();
        numIndexList.Add(rand2);

        for (int i = 0; i < numList.Count; i++)
        {
            numList[i].SetActive(true);
            if (index != i)
            {
                // Distractors are drawn with the bounds 1 and 10 passed to Util.Random;
                // numIndexList, seeded with the answer, collects them.
                int rand = Util.Random(1, 10, numIndexList);
                numIndexList.Add(rand);

                Image img = numList[i].transform.GetChild(0).GetComponent<Image>();
                img.sprite = numSprList[rand - 1];
                img.SetNativeSize();
            }
        }

        arrowObj.SetActive(true);
        // Parenting the arrow to the target mark and zeroing its local position places it on that
        // mark.
        arrowObj.transform.SetParent(this.indexList[(rand1 + rand2) - 1].transform);
        arrowObj.transform.localPosition = Vector3.zero;

        // The path visits marks 0 to rand1 - 1 in rand1 seconds, one second per mark; for example,
        // rand1 = 3 walks through marks 0, 1 and 2.
        Vector3[] traget = new Vector3[rand1];
        for (int i = 0; i < rand1; i++)
        {
            traget[i] = this.indexList[i].transform.localPosition;
        }

        skeletonGraphic.transform.DOLocalPath(traget, rand1, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(()=> {
            // The answer box and the question appear only after the first walk ends.
            box.transform.DOLocalMoveX(0, 1f);

            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s08_q01", rand1.ToString(), "s08_q02", "s08_q03" }, SoundType.Scene, true);
        });
    }

    void OnClickNum(int index)
    {
        if (isAnswered)
        {
            return;
        }
        if (index == selectIndex)
        {
            isAnswered = true;
            levelNum++;
            SetProgress(levelNum / 5f);
            box.transform.DOLocalMoveX(-1800, 1f);
            Vector3[] traget = new Vector3[tragetIndex];

            int m = 0;
            // The walk continues from mark startIndex for tragetIndex marks; for example, start 3
            // and step 2 visit marks 3 and 4, ending at mark 4, where the arrow sits.
            for (int i = startIndex; i < tragetIndex + startIndex; i++)
            {
                traget[m] = this.indexList[i].transform.localPosition;
                m++;
            }

            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "ses08_win" }, SoundType.Effect);

            skeletonGraphic.transform.DOLocalPath(traget, tragetIndex, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).OnComplete(() =>
            {
                arrowObj.SetActive(false);
                skeletonGraphic.AnimationState.SetAnimation(1, "success", true);
                // The spoken sentence gives the start, the step and their sum; its callback drives
                // the move to the next level.
                UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { startIndex.ToString(), "s08_right01", tragetIndex.ToString(), "s08_right02", (tragetIndex + startIndex).ToString() }, SoundType.Scene, false, delegate () {
                    if (levelNum == 5)
                    {
                        ShowEndPanel(gameObject.name, 8, "SmallList");
                    }
                    else
                    {
                        passSG.gameObject.SetActive(true);
                        passSG.Initialize(true);
                        passSG.AnimationState.SetAnimation(1, "stand", false);
                        Init();
                    }
                });
            });
        }
        else
        {
            // A wrong button stays hidden for the rest of this level; Init shows all buttons
            // again.
            numList[index].SetActive(false);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Operate);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "no" }, SoundType.Scene);
        }
    }
}
