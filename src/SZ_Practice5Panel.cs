/*
 * Runs a bridge-building round: colored word buttons are offered, each right pick flies to the
 * next target slot while the rabbit hops further, and three right picks send it on to the finish.
 * Start saves the frame's starting position, wires every button to OnClickWords along with its own
 * object, starts the audio and calls Init. Init deals the words and random colors, then calls
 * RabbitJump. RabbitJump chains hops until jumpCount reaches haveJump, then either slides the
 * frame of choices in or, once haveJump is 7, plays the ending. In this panel isClick is true when
 * input is allowed, and haveIndex counts filled target slots, choosing where the next right pick
 * goes.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Spine.Unity;
using Spine;

public class SZ_Practice5Panel : SZ_Practice {

    public SkeletonGraphic sg_Success;
    public SkeletonGraphic sg_Water;
    public SkeletonGraphic sg_Wolf;
    public SkeletonGraphic sg_Rabbit;
    public GameObject rabbit;
    public GameObject frame;
    public List<Button> btnList;
    public List<GameObject> tragetList;
    public List<Sprite> colorList;
    /// <summary>
    /// Input gate: true lets a click through; OnClickWords clears it and the outcome handlers set
    /// it again.
    /// </summary>
    bool isClick = true;
    /// <summary>
    /// Target total of hops, compared with the running jumpCount. It starts at 2, grows by one
    /// after each of the first two right picks and by three after the third, so the totals run 2,
    /// 3, 4 and then 7, the value RabbitJump treats as the finish.
    /// </summary>
    int haveJump = 2;
    int jumpCount;
    int haveIndex;
    /// <summary>
    /// Frame's starting local position, saved in Start so the frame can be put back after it slides
    /// out.
    /// </summary>
    Vector3 frameVec;
    int needIndex;
    int selectIndex;
    int completeNum;

    public override void Start()
    {
        base.Start();
        frameVec = frame.transform.localPosition;
        for (int i = 0; i < btnList.Count; i++)
        {
            int inx = i;
            btnList[i].onClick.AddListener(
                delegate () {
                    OnClickWords(inx, btnList[inx].gameObject);
                }
            );
        }
        SoundManager.Instance.PlayBackSound("SZSounds", "bgm_practice05");
        SoundManager.Instance.PlaySound("SZSounds", new string[] { "tt_lian", "practice05_begin", "find", CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Sound") });
        Init();
    }

    void Update()
    {

    }
    void Init()
    {
        List<int> haveIndexList = new List<int>();
        haveIndexList.Add(SZ_Util.SelectWords);
        selectIndex = UnityEngine.Random.Range(0, 4);
        List<int> colorIndexList = new List<int>();
        for (int i = 0; i < btnList.Count; i++)
        {
            string str;
            if (i != selectIndex)
            {
                int num = Mathf.CeilToInt(SZ_Util.SelectWords / 10f) * 10;
                int randomNum = Util.Random(num - 9, num, haveIndexList);
                haveIndexList.Add(randomNum);
                str = CSVManager.Instance.GetWordsInfo(randomNum, "Text");
            }
            else
            {
                str = CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Text");
            }
            // Util.Random receives the colors already used this round, and each pick is appended,
            // drawing a color index for each button from the bounds 0 and 4.
            int colorIndex = Util.Random(0, 4, colorIndexList);
            colorIndexList.Add(colorIndex);
            btnList[i].GetComponent<Image>().sprite = colorList[colorIndex];
            btnList[i].transform.gameObject.SetActive(true);
            btnList[i].transform.GetChild(0).GetComponent<Text>().text = str;
        }
        // Each round starts with at least one hop, since RabbitJump always hops before it checks
        // the count.
        RabbitJump();
    }
    public void RabbitJump()
    {
        Vector3 vec = rabbit.transform.localPosition;
        // Two-point path relative to the current position: up 100 and right 110 at the peak, then
        // down to 220 right of the start, travelled in one second.
        var path = new Vector3[]
        {
            new Vector3(vec.x + 110,vec.y + 100,0),new Vector3(vec.x+220,vec.y,0)
        };
        sg_Rabbit.AnimationState.SetAnimation(1, "jump", false);
        SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice05_jump" }, SoundType.Operate);
        rabbit.transform.DOLocalPath(path, 1).OnComplete(
            delegate ()
            {
                sg_Rabbit.AnimationState.SetAnimation(1, "stand", true);
                jumpCount++;
                // Hops repeat until the total reaches haveJump; with haveJump at 2 at the start,
                // the first round gives two hops.
                if (jumpCount < haveJump)
                {
                    RabbitJump();
                    return;
                }
                // Reached only after the third right pick: the rabbit is replaced by the landing
                // animation, the wolf's reaction sets SZ_Util.SZZIEnd, and the end panel opens
                // after the closing sound.
                if (haveJump == 7)
                {
                    rabbit.SetActive(false);
                    sg_Success.gameObject.SetActive(true);
                    sg_Success.AnimationState.SetAnimation(1, "landing", true);
                    sg_Wolf.AnimationState.SetAnimation(1, "stand1", false).Complete += delegate (TrackEntry trackEntry) {
                        SZ_Util.SZZIEnd = true;
                        sg_Wolf.AnimationState.SetAnimation(1, "stand2", true);
                        SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice05_end" }, SoundType.Scene, false, delegate {
                            ShowEndPanel();
                        });
                    };
                    return;
                }
                // Otherwise the choices frame slides in to x 0, ready for the next pick.
                frame.transform.DOLocalMoveX(0, 1);
            }
        );
    }
    void OnClickWords(int index, GameObject go)
    {
        if (!isClick)
        {
            return;
        }
        isClick = false;
        if (index != selectIndex)
        {
            SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice05_ wrong" }, SoundType.Operate);
            SoundManager.Instance.PlaySound("SZSounds", new string[] { "wrong" });
        }
        var vec = go.transform.localPosition;
        // The button flies to the world position of the next free target slot over one second
        // before the outcome plays.
        go.transform.DOMove(tragetList[haveIndex].transform.position, 1).OnComplete(
            delegate ()
            {
                if (index == selectIndex)
                {
                    SoundManager.Instance.PlaySound("SZSounds", new string[] { "practice05_right" }, SoundType.Operate);
                    // Right pick: the target slot takes the button's color and word, and haveIndex
                    // then advances to the next slot.
                    tragetList[haveIndex].GetComponent<Image>().sprite = go.GetComponent<Image>().sprite;
                    tragetList[haveIndex].transform.GetChild(0).GetComponent<Text>().text = go.transform.GetChild(0).GetComponent<Text>().text;
                    // The frame slides out to x -2000; then all its children are reactivated, it
                    // snaps back to the saved position and the chosen button is shown again.
                    frame.transform.DOLocalMoveX(-2000, 1).OnComplete(delegate ()
                    {
                        for (int i = 0; i < frame.transform.childCount; i++)
                        {
                            frame.transform.GetChild(i).gameObject.SetActive(true);
                        }
                        frame.transform.localPosition = frameVec;
                        go.SetActive(true);
                    });
                    // Meanwhile the button returns to where it started and stays hidden until the
                    // frame finishes sliding out.
                    go.transform.localPosition = vec;
                    go.SetActive(false);
                    tragetList[haveIndex].SetActive(true);
                    haveIndex++;
                    // Int Random.Range leaves out 5, so one of right1 to right4 plays, and the
                    // next step waits for it to end.
                    SoundManager.Instance.PlaySound("SZSounds", new string[] { "right" + Random.Range(1, 5) }, SoundType.Scene, false, delegate
                    {
                        // At the third filled slot, haveJump goes from 4 to 7 and only RabbitJump
                        // runs, so three more hops lead to the ending; otherwise haveJump rises by
                        // one, a new round is dealt and input opens again.
                        if (haveIndex == 3)
                        {
                            haveJump += 3;
                            //  兔子开始跳
                            RabbitJump();
                        }
                        else
                        {
                            haveJump++;
                            SoundManager.Instance.PlaySound("SZSounds", new string[] { "find", CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Sound") });
                            Init();
                            isClick = true;
                        }
                    });
                }
                else
                {
                    // Wrong pick: the water and the button each move to the first place among
                    // their siblings, and UI draws earlier siblings first, so both sit behind the
                    // rest.
                    sg_Water.transform.SetAsFirstSibling();
                    go.transform.SetAsFirstSibling();
                    // When this half-second Z tween ends, partway through the 0.8 s drop, the
                    // splash is placed 100 units below the button and played.
                    go.transform.DOLocalMoveZ(0, 0.5f).OnComplete(
                        delegate () {
                            sg_Water.transform.position = go.transform.position;
                            sg_Water.transform.localPosition = new Vector3(sg_Water.transform.localPosition.x, sg_Water.transform.localPosition.y - 100, 0);
                            sg_Water.gameObject.SetActive(true);
                            sg_Water.AnimationState.SetAnimation(1, "stand", false);
                        }
                    );
                    // The button sinks 350 units at constant speed; afterwards input reopens and
                    // the button is reset and hidden, staying away until Init reactivates all
                    // buttons.
                    go.transform.DOLocalMoveY(go.transform.localPosition.y - 350, 0.8f).OnComplete(
                        delegate ()
                        {
                            isClick = true;
                            go.transform.localPosition = vec;
                            go.SetActive(false);
                        }
                    ).SetEase(Ease.Linear);
                }
            }
        );
    }
}

/// <summary>
/// Plain holder for a string, a time value and a text length, all assigned by the constructor.
/// </summary>
public class SZAnimInfo
{
    public string str;
    public float time;
    public float txtLength;
    public SZAnimInfo(string _str, float _time, float _txtLength)
    {
        str = _str;
        time = _time;
        txtLength = _txtLength;
    }
}
