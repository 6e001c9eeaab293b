/*
 * Runs a five-round clock-reading game. Init rotates clockImg1 to a time picked with this
 * session's earlier times passed to Util.Random. In rounds 0 to 2 the player picks its label from
 * four options on a sliding frame; in rounds 3 and 4 a dialogue shows two clocks and the player
 * picks the match with two buttons. Both paths lead to SelectOK, which advances progress and,
 * after the character's success animation, starts the next round or the end panel. selectIndex
 * holds the correct option for whichever mode is active.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiddleLevel7Panel : SXBasePanel
{
    /// <summary>
    /// Each entry pairs a clock rotation with the label sprite for that time, and both modes draw
    /// from this list.
    /// </summary>
    public List<ML7TimeInfo> timeInfoList;
    public List<GameObject> selectObjList;
    public Button selectBtn1;
    public Button selectBtn2;

    public SkeletonGraphic blhSG;
    public SkeletonGraphic passSG;
    public Image clockImg1;
    public Image clockImg2;
    public Image clockImg3;

    public GameObject frameObj;
    public GameObject dialogueObj;

    /// <summary>
    /// Records times already asked this session and is cleared only by OnRestart; Init declares a
    /// local list with the same name for one round's options.
    /// </summary>
    List<int> randList = new List<int>();

    int completeNum;
    int selectIndex;

    bool isClick;

    public override void Start()
    {
        base.Start();

        for (int i = 0; i < selectObjList.Count; i++)
        {
            int index = i;
            selectObjList[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                OnClickTime(index);
            });
        }

        selectBtn1.onClick.AddListener(() =>
        {
            OnClickSelectTime(1);
        });

        selectBtn2.onClick.AddListener(() =>
        {
            OnClickSelectTime(2);
        });

        Init();
    }

    public override void OnRestart()
    {
        base.OnRestart();

        isClick = false;
        completeNum = 0;
        dialogueObj.SetActive(false);
        randList.Clear();

        Init();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void Init()
    {
        // Passes the times already used to Util.Random, then records the new pick.
        int index = Util.Random(0, timeInfoList.Count, randList);
        randList.Add(index);
        clockImg1.transform.localEulerAngles = new Vector3(0, 0, timeInfoList[index].degree);

        if (completeNum < 3)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m07_q01" }, SoundType.Scene, true, null);

            // In option mode the correct label goes to slot 0..3, and the other slots get labels
            // from other entries.
            selectIndex = Random.Range(0, 4);

            Image img = selectObjList[selectIndex].transform.GetChild(0).GetComponent<Image>();
            img.sprite = timeInfoList[index].timeImg;
            img.SetNativeSize();

            List<int> randList = new List<int>();

            randList.Add(index);
            for (int i = 0; i < selectObjList.Count; i++)
            {
                selectObjList[i].SetActive(true);
                if (i != selectIndex)
                {
                    int num = Util.Random(0, timeInfoList.Count, randList);
                    randList.Add(num);
                    Image otherImg = selectObjList[i].transform.GetChild(0).GetComponent<Image>();
                    otherImg.sprite = timeInfoList[num].timeImg;
                    otherImg.SetNativeSize();
                }
            }

            // Slides the option frame in; a correct answer parks it at x 2000, so this move brings
            // it in from the right.
            frameObj.transform.DOLocalMoveX(15, 0.5f);
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "m07_q02" }, SoundType.Scene, true, null);
            dialogueObj.SetActive(true);
            List<int> rand = new List<int>();
            
            rand.Add(index);
            // In dialogue mode the answer is 1 or 2, matching the argument each dialogue button
            // sends to OnClickSelectTime.
            selectIndex = Random.Range(1, 3);

            // Puts the correct time on clockImg2 when selectIndex is 1 and on clockImg3 when it is
            // 2; the other clock gets a different entry.
            if (selectIndex == 1)
            {
                clockImg2.transform.localEulerAngles = new Vector3(0, 0, timeInfoList[index].degree);
                clockImg3.transform.localEulerAngles = new Vector3(0, 0, timeInfoList[Util.Random(0, timeInfoList.Count, rand)].degree);
            }
            else
            {
                clockImg2.transform.localEulerAngles = new Vector3(0, 0, timeInfoList[Util.Random(0, timeInfoList.Count, rand)].degree);
                clockImg3.transform.localEulerAngles = new Vector3(0, 0, timeInfoList[index].degree);
            }
        }
    }

    void OnClickTime(int index)
    {
        if (isClick)
            return;

        // A wrong option is hidden and isClick stays false, so the player can try again.
        if (selectIndex == index)
        {
            isClick = true;
            frameObj.transform.DOLocalMoveX(-2000, 0.5f).OnComplete(() =>
            {
                frameObj.transform.localPosition = new Vector3(2000, -440, 0);
            });

            SelectOK();
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Scene);

            selectObjList[index].SetActive(false);
        }
    }

    void OnClickSelectTime(int index)
    {
        // isClick blocks further choices until the round's success animation ends.
        if (isClick)
            return;

        // Set before judging and cleared right away on a wrong choice, so only a correct one keeps
        // the lock.
        isClick = true;

        if (selectIndex == index)
        {
            SelectOK();
        }
        else
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_wrong" }, SoundType.Scene);
            isClick = false;
        }
    }

    void SelectOK()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "se_right" }, SoundType.Operate);
        UnitySingleton<SoundManager>.Instance.PlaySound("SXSounds", new string[] { "Cheer" }, SoundType.Scene);

        // Both modes share this count, so all five rounds feed one progress value: the fourth
        // correct answer gives 0.8.
        completeNum++;
        SetProgress(completeNum / 5f);

        blhSG.AnimationState.SetAnimation(1, "success", false).Complete += delegate (Spine.TrackEntry trackEntry)
        {
            blhSG.AnimationState.SetAnimation(1, "stand", true);

            // After the fifth round isClick stays true, so no further choice is taken while the
            // end panel is up.
            if (completeNum == 5)
            {
                ShowEndPanel(gameObject.name, 7, "SmallList");
            }
            else
            {
                isClick = false;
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
}

/// <summary>
/// Marked serializable so Unity can show the entries in the inspector and save them with the panel.
/// </summary>
[System.Serializable]
public class ML7TimeInfo
{
    /// <summary>
    /// Z rotation in degrees, applied to a clock image's local Euler angles.
    /// </summary>
    public int degree;
    /// <summary>
    /// Sprite shown on an answer option for this time.
    /// </summary>
    public Sprite timeImg;
}
