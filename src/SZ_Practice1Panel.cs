/*
 * Practice round in which the learner finds the target word among the buttons, three times over.
 * Start picks a random picture set and wires the buttons, and Init lays out one round.
 * OnClickWords plays the hit animations and advances completeNum, then either starts another round
 * or ends through ShowEndPanel.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
public class SZ_Practice1Panel : SZ_Practice
{
    public List<Image> imgList;
    public List<Sprite> sprite1List;
    public List<Sprite> sprite2List;
    public List<Sprite> sprite3List;
    /// <summary>
    /// Starts empty and is replaced in Start by one of the three public sets.
    /// </summary>
    List<Sprite> spriteList = new List<Sprite>();
    public SkeletonGraphic pigSG;
    public SkeletonGraphic makeSG;
    public GameObject frame;
    public List<Button> btnList;
    /// <summary>
    /// 正确选项
    /// </summary>
    int selectIndex;
    /// <summary>
    /// 正确次数
    /// </summary>
    int completeNum;

    public override void Start()
    {

        base.Start();
        // The integer Random.Range excludes 4, so values 1 to 3 pick a set. The chosen set needs
        // at least imgList.Count sprites and an index 4, which every button uses as its
        // background.
        int index = Random.Range(1, 4);
        switch (index)
        {
            case 1:
                {
                    spriteList = sprite1List;
                    break;
                }
            case 2:
                {
                    spriteList = sprite2List;
                    break;
                }
            case 3:
                {
                    spriteList = sprite3List;
                    break;
                }
        }

        for (int i = 0; i < imgList.Count; i++)
        {
            imgList[i].GetComponent<Image>().sprite = spriteList[i];
        }
        for (int i = 0; i < btnList.Count; i++)
        {
            int j = i;
            btnList[i].GetComponent<Image>().sprite = spriteList[4];
            btnList[i].onClick.AddListener(() =>
            {
                OnClickWords(j);
            });
        }


        // Only the first progress image starts visible; later ones are revealed as completeNum
        // rises.
        imgList[0].gameObject.SetActive(true);
        UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_practice01");
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "tt_lian", "practice01_begin", "find", UnitySingleton<CSVManager>.Instance.GetWordsInfo(SZ_Util.SelectWords, "Sound") });

        Init();
    }
    void Init()
    {
        List<int> wordsIndex = new List<int>();
        wordsIndex.Add(SZ_Util.SelectWords);

        // The correct answer's button position is 0 to 3. The other buttons take distractors from
        // the target's group of ten: word 37 gives CeilToInt(3.7) * 10 = 40, so candidates are 31
        // to 40, and the words already placed are passed to Util.Random.
        selectIndex = Random.Range(0, 4);
        for (int i = 0; i < btnList.Count; i++)
        {
            string text;
            if (i != selectIndex)
            {
                int randomIndex = Mathf.CeilToInt(SZ_Util.SelectWords / 10f) * 10;
                int index = Util.Random(randomIndex - 9, randomIndex, wordsIndex);
                wordsIndex.Add(index);
                text = UnitySingleton<CSVManager>.Instance.GetWordsInfo(index, "Text");
            }
            else
            {
                text = UnitySingleton<CSVManager>.Instance.GetWordsInfo(SZ_Util.SelectWords, "Text");
            }
            // Every button is reactivated each round, undoing the previous round's hidden hits and
            // misses.
            btnList[i].gameObject.SetActive(true);
            btnList[i].transform.GetChild(0).GetComponent<Text>().text = text;
        }
        // Slides the frame in to x = 0; after a hit it moves to -2000 and jumps to 2000, so each
        // round enters from the right.
        frame.transform.DOLocalMoveX(0, 1);
    }
    void Update()
    {

    }
    void OnClickWords(int index)
    {
        if (index == selectIndex)
        {
            // A hit hides its button at once, so repeated taps during the animations cannot score
            // again.
            btnList[index].gameObject.SetActive(false);
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "right" + Random.Range(1, 5) });
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "practice01_beat" }, SoundType.Effect);
            frame.transform.DOLocalMoveX(-2000, 1).OnComplete(() =>
             {
                 frame.transform.localPosition = new Vector3(2000, 0, 0);
             });
            pigSG.gameObject.SetActive(false);
            makeSG.gameObject.SetActive(true);
            makeSG.Initialize(true);
            // The rest of the hit runs when the one-shot stand animation on track 1 completes: the
            // pig plays finish and then loops stand, completeNum rises, and only the image at that
            // index stays visible.
            makeSG.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "practice01_cheer" }, SoundType.Effect);
                makeSG.gameObject.SetActive(false);
                pigSG.gameObject.SetActive(true);
                pigSG.AnimationState.SetAnimation(1, "finish", false).Complete += (track) => { pigSG.AnimationState.SetAnimation(1, "stand", true); };
                completeNum++;
                for (int i = 0; i < imgList.Count; i++)
                {
                    imgList[i].gameObject.SetActive(i == completeNum);
                }
                // Three hits end the exercise: SZ_Util.SZZIEnd is set and the end panel opens
                // after the closing sound. Otherwise the prompt repeats and Init draws a new
                // layout.
                if (completeNum == 3)
                {
                    SZ_Util.SZZIEnd = true;
                    UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "practice01_end" }, SoundType.Scene, false, () =>
                    {
                        ShowEndPanel();
                    }
                    );
                }
                else
                {
                    UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "find", UnitySingleton<CSVManager>.Instance.GetWordsInfo(SZ_Util.SelectWords, "Sound") });
                    Init();
                }
            };


            return;
        }
        // A miss plays the wrong sound and hides that button, narrowing the choices until the next
        // Init.
        if (completeNum < 3)
        {
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "wrong" });
            btnList[index].gameObject.SetActive(false);
        }
    }
}
