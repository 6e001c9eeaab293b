/*
 * Runs a five-round addition game. Two numbers are shown as a sum, three number targets are
 * offered, and tapping a target flies the arrow image to it. Init picks the sum and fills the
 * targets. OnClickNum animates the shot and, through the monster's Spine callbacks, either rearms
 * the arrow after a miss or advances progress and starts the next round. isClick blocks taps from
 * the start of a shot until its monster animation ends.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiddleLevel3Panel : SXBasePanel
{
    public List<Button> numBtnList;
    public List<Sprite> numImgList;
    public List<Number> numberList;
    public List<Sprite> arrowImgList;
    public Image arrowImg;
    public GameObject stone;
    public GameObject cookie;
    public Operation operation;
    public SkeletonGraphic monsterSG;
    public SkeletonGraphic passSG;

    /// <summary>
    /// Stores the position of the correct sum in numberList and is compared with the tapped button
    /// index, so numberList and numBtnList must list the targets in the same order.
    /// </summary>
    int resultIndex;

    int levelnum;

    bool isClick;

    public override void Start()
    {
        base.Start();

        for (int i = 0; i < numBtnList.Count; i++)
        {
            int index = i;
            numBtnList[i].onClick.AddListener(() =>
            {
                OnClickNum(index);
            });
        }

        Init();
    }

    public override void OnRestart()
    {
        base.OnRestart();

        levelnum = 0;

        arrowImg.sprite = arrowImgList[1];
        arrowImg.SetNativeSize();
        arrowImg.transform.localPosition = new Vector3(0, -538, 0);

        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    void Init()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m03_begin" }, SoundType.Scene, true, null);

        isClick = false;
        // Splits num1, in 11..20, into num2 + num3 with both parts at least 1: 15 becomes 6 + 9
        // when num2 is 6.
        int num1 = Random.Range(11, 21);
        int num2 = Random.Range(1, num1);
        int num3 = num1 - num2;
        // Puts the answer in slot 0, 1 or 2; the other slots get values from 1..20, with the
        // values already used passed to Util.Random.
        int index = Random.Range(0, 3);
        resultIndex = index;

        numberList[index].SetNumInfo(numImgList, num1);

        List<int> numList = new List<int>();
        numList.Add(num1);
        for (int i = 0; i < numberList.Count; i++)
        {
            if (i != index)
            {
                int num = Util.Random(1, 21, numList);
                numList.Add(num);
                numberList[i].SetNumInfo(numImgList, num);
            }
        }

        operation.SetOperationInfo(num2, "+", num3, numImgList);
    }

    void OnClickNum(int index)
    {
        if (isClick)
            return;

        isClick = true;

        // Button 2 gets its own arrow sprite and the others share arrowImgList[0]; arrowImgList[1]
        // is the resting sprite.
        if (index == 2)
        {
            arrowImg.sprite = arrowImgList[2];
        }
        else
        {
            arrowImg.sprite = arrowImgList[0];
        }

        arrowImg.SetNativeSize();

        // The arrow flies to the tapped button's x at height 80, and the hit or miss is only
        // resolved when the flight ends.
        arrowImg.transform.DOLocalMove(new Vector3(numBtnList[index].transform.localPosition.x, 80, 0), 0.2f).OnComplete(() =>
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "sem03_bow" }, SoundType.Effect);

            if (resultIndex != index)
            {
                // A miss drops the stone, then parks it back at (776, 900) ready for the next
                // miss.
                stone.transform.DOLocalMoveY(60, 0.5f).OnComplete(() =>
                {
                    stone.transform.localPosition = new Vector3(776, 900, 0);
                });

                UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "sem03_tongue" }, SoundType.Scene);
                monsterSG.AnimationState.SetAnimation(1, "monster_fail", false).Complete += delegate (Spine.TrackEntry trackEntry)
                {
                    arrowImg.sprite = arrowImgList[1];
                    arrowImg.SetNativeSize();
                    arrowImg.transform.DOLocalMove(new Vector3(0, -538), 0.2f);

                    monsterSG.AnimationState.SetAnimation(1, "monster_standby", true);

                    // Input reopens only after the fail animation ends and the arrow has been sent
                    // back to rest.
                    isClick = false;
                };
            }
            else
            {
                cookie.transform.DOLocalMoveY(-100, 0.5f).OnComplete(() =>
                {
                    cookie.transform.localPosition = new Vector3(776, 900, 0);
                });

                // levelnum counts correct answers, so progress reaches 1 on the fifth.
                levelnum++;
                SetProgress(levelnum / 5f);

                UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "sem03_eat" }, SoundType.Scene);
                monsterSG.AnimationState.SetAnimation(1, "monster_eat", false).Complete += delegate (Spine.TrackEntry trackEntry)
                {
                    // Cleared before the end check; after the fifth hit the end panel opens and
                    // Init is not called.
                    isClick = false;
                    if (levelnum == 5)
                    {
                        ShowEndPanel(gameObject.name, 3, "SmallList");
                    }
                    else
                    {
                        monsterSG.AnimationState.SetAnimation(1, "monster_standby", true);

                        passSG.Initialize(true);
                        passSG.gameObject.SetActive(true);

                        passSG.AnimationState.SetAnimation(1, "stand", false);

                        arrowImg.sprite = arrowImgList[1];
                        arrowImg.SetNativeSize();
                        // Puts the arrow back at once instead of tweening it as a miss does,
                        // before Init sets up the next sum.
                        arrowImg.transform.localPosition = new Vector3(0, -538, 0);

                        Init();
                    }
                };
            }
        });
    }
}
