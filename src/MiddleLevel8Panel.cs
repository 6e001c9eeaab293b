/*
 * Runs a five-round shape-matching game in which each round shows a shape and three answer
 * buttons, one with the matching result sprite and the rest with distractors. Init builds a round
 * and OnClickShape judges a tap. After a correct tap, the end of the rabbit animation either opens
 * the end panel or calls Init for the next round. selectIndex holds the correct button during a
 * round and -1 while a correct answer plays out, which blocks further taps.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class MiddleLevel8Panel : SXBasePanel
{
    public List<Sprite> shapeSprList;

    List<int> randList = new List<int>();
    public List<Sprite> resultSprList;

    public List<GameObject> selectObjList;
    public Image shapeImg;
    public GameObject frame;

    public Spine.Unity.SkeletonGraphic rabbitSG;
    public Spine.Unity.SkeletonGraphic passSG;

    private int selectIndex = 0;
    private int completeNum = 0;

    public override void Start()
    {
        base.Start();
        for (int i = 0; i < selectObjList.Count; i++)
        {
            // Copies the loop variable so each listener passes its own button index, not the final
            // value of i.
            int index = i;
            selectObjList[i].gameObject.GetComponent<Button>().onClick.AddListener(delegate
           {
               OnClickShape(index);
           });
        }
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "m08_begin", "m08_q01" }, SoundType.Scene, true);
        Init();
    }

    public override void OnRestart()
    {
        base.OnRestart();
        completeNum = 0;
        randList.Clear();
        SoundManager.Instance.PlaySound("SXSounds", new string[] { "m08_begin", "m08_q01" }, SoundType.Scene, true);
        Init();
    }

    private void Update()
    {
    }

    void Init()
    {
        // randList is passed in and then extended, so it builds up every shape index drawn since
        // the last restart.
        int rand = Util.Random(0, 8, randList);
        randList.Add(rand);
        shapeImg.sprite = shapeSprList[rand];
        shapeImg .SetNativeSize();
        // With int bounds Random.Range leaves out the upper bound, so the answer lands on button
        // 0, 1 or 2.
        selectIndex = Random.Range(0, 3);
        var img = selectObjList[selectIndex].transform.GetChild(0).GetComponent<Image>();
        img.sprite = resultSprList[rand];
        img.SetNativeSize();
        // Holds the indices already placed this round, starting with the answer, so each
        // distractor is drawn with the answer and all earlier distractors passed in.
        List<int> randList1 = new List<int>();
        randList1.Add(rand);
        for (int i = 0; i < selectObjList.Count; i++)
        {
            // Shows again any button that a wrong tap hid in the previous round.
            selectObjList[i].SetActive(true);
            if (i != selectIndex)
            {
                int randNum = 0;
                // Distractors come from the same half as the answer: shape 2 draws with bounds 0
                // and 4, and shape 6 with bounds 4 and 8.
                if (rand < 4)
                    randNum=Util.Random(0, 4, randList1);
                else
                    randNum = Util.Random(4, 8, randList1);
                randList1.Add(randNum);
                var img1 = selectObjList[i].transform.GetChild(0).GetComponent<Image>();
                img1.sprite = resultSprList[randNum];
                img1.SetNativeSize();
            }
        }
        frame.transform.DOLocalMoveX(-15, 0.5f);
    }

    private void OnClickShape(int index)
    {
        if (selectIndex < 0)
            return;
        if (selectIndex == index)
        {
            selectIndex = -1;
            SoundManager.Instance.PlaySound("SXSounds", new string[] {"se_right" }, SoundType.Operate, false);
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "Cheer" },SoundType.Scene,false);
            completeNum++;
            // Three correct answers give 3 / 5 = 0.6 on the progress bar.
            SetProgress((float)completeNum / 5);
            frame.transform.DOLocalMoveX(-1800, 0.5f).OnComplete(() =>
            {
                // Once it has left on the left side, the frame jumps to the right, so the next
                // Init slides it in to -15 from that side.
                frame.transform.localPosition = new Vector3(1800, -441);
            });
            rabbitSG.AnimationState.SetAnimation(1, "stand", false).Complete += delegate (Spine.TrackEntry trackEntry)
        {
                if (completeNum == 5)
                {
                    ShowEndPanel(this.gameObject.name, 08, "SmallList");
                    return;
                }

                SoundManager.Instance.PlaySound("SXSounds", new string[] { "m08_begin", "m08_q01" }, SoundType.Scene, true);
                Init();

                passSG.gameObject.SetActive(true);
                passSG.Initialize(true);
                passSG.AnimationState.SetAnimation(1, "stand", false).Complete += delegate (Spine.TrackEntry track)
           {
               passSG.gameObject.SetActive(false);
           };

            };
        }
        else
        {
            SoundManager.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Scene, false);
            // Hides only the wrong button; selectIndex is unchanged, so the round goes on.
            selectObjList[index].SetActive(false);
        }
    }
}
