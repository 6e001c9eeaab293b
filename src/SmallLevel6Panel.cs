/*
 * Runs a five-level counting game: five fruit images appear one by one, and the player taps the
 * number button that gives their total value. Init picks five fruit indices and sums their values
 * into totalNum. It puts that total on a random button and other numbers drawn by Util.Random on
 * the rest, then starts ShowFruits, which reveals the fruits and turns the buttons face up.
 * OnClickNum flips a wrong button away. On the right button it flips all buttons and speaks the
 * total; in that sound's callback it hides the fruits, advances levelNum, and either opens the end
 * panel or starts the next level through Init.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class SmallLevel6Panel : SXBasePanel
{
    public SkeletonGraphic skeletonGraphic;
    public SkeletonGraphic passSG;

    public List<Sprite> fruitsSprList;

    public List<Image> fruitsImgList;

    public List<Sprite> numSprList;

    public List<GameObject> numList;

    Dictionary<int, List<Sprite>> fruitsDic = new Dictionary<int, List<Sprite>>();

    /// <summary>
    /// Count of solved levels, 0 to 5; it also selects how Init draws the fruits.
    /// </summary>
    int levelNum;

    /// <summary>
    /// Sum of the fruit values for the current level, which is the correct answer.
    /// </summary>
    int totalNum;
    /// <summary>
    /// Index into numList of the button carrying the correct number.
    /// </summary>
    int selectIndex;

    public override void Start()
    {
        base.Start();

        for (int i = 0; i < numList.Count; i++)
        {
            int index = i;
            numList[i].GetComponent<Button>().onClick.AddListener(() => { OnClickNum(index); });
        }

        // The begin clip plays only here, so a restart goes straight to Init without it.
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s06_begin" }, SoundType.Scene);

        Init();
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
        Init();
    }

    void Init()
    {
        totalNum = 0;

        List<int> fruitsList = new List<int>();

        // The first two levels draw all five fruits from one pair of adjacent indices, chosen at
        // random from 0-1, 2-3 and 4-5; later levels draw each fruit from all six.
        if (levelNum < 2)
        {
            int type = Random.Range(0, 3);
            if (type == 0)
            {
                fruitsList = RandFruitsByType(0, 2);
            }
            else if (type == 1)
            {
                fruitsList = RandFruitsByType(2, 4);
            }
            else
            {
                fruitsList = RandFruitsByType(4, 6);
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                int fruit = Random.Range(0, 6);
                // An even fruit index adds 1 and an odd one adds 2, so five fruits total 5 to 10;
                // for example, indices 0, 1, 1, 0, 1 give 1 + 2 + 2 + 1 + 2 = 8.
                totalNum = totalNum + (fruit % 2 + 1);
                fruitsList.Add(fruit);
            }
        }

        // The loop reads fruitsList[i] for each image, and fruitsList holds five entries, so
        // fruitsImgList can have at most five images.
        for (int i = 0; i < fruitsImgList.Count; i++)
        {
            fruitsImgList[i].sprite = fruitsSprList[fruitsList[i]];
            fruitsImgList[i].SetNativeSize();
        }

        // The correct number goes on one of the first three buttons; numSprList is indexed by
        // value minus 5, so its entries cover the values 5 to 10.
        int index = Random.Range(0, 3);
        selectIndex = index;
        numList[index].transform.GetChild(0).GetComponent<Image>().sprite = numSprList[totalNum - 5];

        // indexList starts with the answer and collects each distractor as it is drawn; it is
        // passed to every Util.Random call, which uses the bounds 5 and 11.
        List<int> indexList = new List<int>();
        indexList.Add(totalNum);

        for (int i = 0; i < numList.Count; i++)
        {
            if (index != i)
            {
                int rand = Util.Random(5, 11, indexList);
                indexList.Add(rand);

                numList[i].transform.GetChild(0).GetComponent<Image>().sprite = numSprList[rand - 5];
            }
        }

        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "ses06_run" }, SoundType.Effect);

        skeletonGraphic.Initialize(true);
        skeletonGraphic.AnimationState.SetAnimation(1, "stand", false);
        StartCoroutine(ShowFruits());
    }

    List<int> RandFruitsByType(int min, int max)
    {
        List<int> fruitsList = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            int fruit = Random.Range(min, max);
            totalNum = totalNum + (fruit % 2 + 1);
            fruitsList.Add(fruit);
        }

        return fruitsList;
    }

    IEnumerator ShowFruits()
    {
        for (int i = 0; i < 5; i++)
        {
            // Each fruit appears one second after the previous one, and the buttons flip up only
            // after the fifth fruit is shown.
            yield return new WaitForSeconds(1f);
            fruitsImgList[i].gameObject.SetActive(true);
        }

        for (int i = 0; i < numList.Count; i++)
        {
            numList[i].transform.DOScaleY(1, 1f);
        }

        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "s06_q01" }, SoundType.Scene, true);
    }

    void OnClickNum(int index)
    {
        // A correct tap turns every button away by tweening its Y scale to -1, the reverse of the
        // 1 set in ShowFruits.
        if (selectIndex == index)
        {
            for (int i = 0; i < numList.Count; i++)
            {
                numList[i].transform.DOScaleY(-1, 1f);
            }

            // The total is spoken with totalNum's digits used as a clip name, followed by the
            // right clip; the callback drives the change of level.
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { totalNum.ToString(), "s03_right" }, SoundType.Scene, false, delegate () {
                for (int i = 0; i < 5; i++)
                {
                    fruitsImgList[i].gameObject.SetActive(false);
                }
                // levelNum counts up only here, so from the third level on Init draws fruits from
                // all six kinds.
                levelNum++;
                SetProgress(levelNum / 5f);
                if (levelNum == 5)
                {
                    ShowEndPanel(gameObject.name, 6, "SmallList");
                }
                else
                {
                    passSG.gameObject.SetActive(true);
                    passSG.Initialize(true);
                    // The pass animation hides itself when it ends, while Init already sets up the
                    // next level behind it.
                    passSG.AnimationState.SetAnimation(1, "stand", false).Complete += delegate (TrackEntry trackEntry) { 
                        passSG.gameObject.SetActive(false);
                    };
                    Init();
                }
            });

            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Operate);
        }
        else
        {
            // A wrong tap flips only that button away, so the remaining buttons stay available.
            numList[index].transform.DOScaleY(-1, 1f);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Operate);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "no" }, SoundType.Scene);
        }
    }
}
