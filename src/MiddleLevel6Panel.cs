/*
 * Runs a five-round shape-matching game. Init picks a target shape, puts it on one draggable piece
 * and other shapes on the rest, tells the drop target which index is correct and speaks the
 * question. The drop target reports each drop as true or false through OnDropComplete. On a
 * correct drop it plays the monster's eat animation, advances progress and then starts the next
 * round or the end panel.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class MiddleLevel6Panel : SXBasePanel
{
    public List<Sprite> imgList;
    public List<M6Drag> dragList;
    public SkeletonGraphic monsterSG;
    public SkeletonGraphic passSG;
    public M6Drop drop;
    /// <summary>
    /// Holds the target shapes already used this session; it is passed to Util.Random each round
    /// and cleared only by OnRestart.
    /// </summary>
    List<int> randList = new List<int>();

    int completeNum;

    public override void Start()
    {
        base.Start();

        drop.OnDropComplete = OnDropComplete;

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

    // Update is called once per frame
    void Update()
    {

    }

    void Init()
    {
        int index = Util.Random(0, imgList.Count, randList);
        randList.Add(index);

        // Only pieces 0 to 3 can carry the target.
        int dragIndex = Random.Range(0, 4);

        List<int> dragRandList = new List<int>();
        // Starts with the target and is rebuilt each round, collecting the other shapes picked for
        // the pieces.
        dragRandList.Add(index);

        for (int i = 0; i < dragList.Count; i++)
        {
            if (dragIndex == i)
            {
                dragList[i].SetInfo(index, imgList[index]);
            }
            else
            {
                int num = Util.Random(0, imgList.Count, dragRandList);
                dragRandList.Add(num);

                dragList[i].SetInfo(num, imgList[num]);
            }

            dragList[i].gameObject.SetActive(true);
        }

        drop.SetInfo(index);

        // Builds the shape clip name from the one-based index, so index 0 plays "m06_shape01".
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m06_q01", "m06_shape0" + (index + 1), "m06_q02" }, SoundType.Scene, true);
    }

    void OnDropComplete(bool result)
    {
        if (result)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m06_right" }, SoundType.Operate);
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "sem03_eat" }, SoundType.Scene);

            // Progress and the next round wait until the eat animation ends.
            monsterSG.AnimationState.SetAnimation(1, "monster_eat", false).Complete += delegate (Spine.TrackEntry trackEntry)
            {
                monsterSG.AnimationState.SetAnimation(1, "monster_standby", true);

                completeNum++;
                SetProgress(completeNum / 5f);

                if (completeNum == 5)
                {
                    ShowEndPanel(gameObject.name, 6, "SmallList");
                }
                else
                {
                    Init();

                    passSG.gameObject.SetActive(true);
                    passSG.Initialize(true);
                    passSG.AnimationState.SetAnimation(1, "stand", false).Complete += delegate (Spine.TrackEntry entry)
                    {
                        passSG.gameObject.SetActive(false);
                    };
                }
            };
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "sem03_tongue" }, SoundType.Scene);
            // A wrong drop only plays the fail sound and animation; the round and progress stay
            // unchanged.
            monsterSG.AnimationState.SetAnimation(1, "monster_fail", false);
        }
    }
}
