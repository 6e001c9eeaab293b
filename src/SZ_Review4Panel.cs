/*
 * Runs a ten-round word review: a captioned intro plays, then each round plays a target word and
 * shows it on one of four buttons, with other words from reviewList on the rest. Start wires the
 * buttons and starts the intro. The StartComplete override plays a second guide sound and then
 * calls Init. Each correct tap in OnClickWords scrolls the background, and when the scroll ends it
 * calls Init again, until ten answers are in. wordsIndex is shared state that counts correct
 * answers, indexes the current target and drives the score, river, sun and ending. EndBtn either
 * destroys the panel or resets it and replays the intro.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using DG.DOTweenPro;
using Spine;

public class SZ_Review4Panel : SZ_Review
{
    public Image bgImg1;
    public Image bgImg2;
    public Button returnBtn;
    public Button voiceBtn;
    public List<Button> btnList;
    public GameObject frameObj;
    public Text scoreTxt;
    public GameObject sunObj;
    public GameObject riverObj;

    /// <summary>
    /// Word ids from SZ_Util. Init reads reviewList[wordsIndex] for the target, so a full game
    /// needs at least ten entries.
    /// </summary>
    List<int> reviewList = new List<int> ();

    public SkeletonGraphic skeletonGraphic;

    /// <summary>
    /// Button (0 to 3) holding the target this round; Init sets it and OnClickWords compares
    /// against it.
    /// </summary>
    int selectIndex;

    /// <summary>
    /// Correct answers so far (0 to 10); it also indexes the current target in reviewList, so each
    /// correct answer moves to the next word.
    /// </summary>
    int wordsIndex;

    string voiceStr;

    /// <summary>
    /// Target word to whether its first tap was right; handed to the end panel.
    /// </summary>
    Dictionary<string, bool> rateDic = new Dictionary<string, bool>();

    /// <summary>
    /// Current target text, used by LearnNote as the rateDic key.
    /// </summary>
    string selectStr = string.Empty;

    public override void Start()
    {
        base.Start();

        reviewList = SZ_Util.GetSZReviewList();
        // Hidden until Init's frame slide finishes.
        voiceBtn.gameObject.SetActive(false);
        voiceBtn.onClick.AddListener(OnClickVoice);
        // Leaving stops all sounds, restores the main background music and destroys the panel,
        // skipping the end panel.
        returnBtn.onClick.AddListener(() =>
        {
            UnitySingleton<SoundManager>.Instance.StopAllSound();
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_main");
            Destroy(this.gameObject);
        });

        for (int i = 0; i < btnList.Count; i++)
        {
            // Copy of the loop variable, so each listener passes its own button index rather than
            // the final i.
            int index = i;
            btnList[i].onClick.AddListener(() =>
            {

                OnClickWords(index);
            });
        }

        StartAnim();
    }

    //播放开场动画
    void StartAnim()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "kuafu_guide1" }, SoundType.Scene, false, null);
        startAnim.SetActive(true);
        startSG.Initialize(true);
        startSG.AnimationState.SetAnimation(1, "stand", false);
        SetStartText(new SZAnimInfo("夸父与日逐走，入日；", 4f, 903f),
                     new SZAnimInfo("渴，欲得饮，饮于河、渭；", 5f, 1090f),
                     new SZAnimInfo("河、渭不足，北饮大泽。", 4f, 990f),
                     new SZAnimInfo("未至，道渴而死。", 2f, 720f),
                     new SZAnimInfo("弃其杖，化为邓林。", 3f, 813f));
    }


    public override void StartComplete()
    {
        base.StartComplete();

        // The first round starts only when the second guide sound ends.
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "kuafu_guide2" }, SoundType.Scene, false, () => { 

            Init();
        });
    }


    private void Update()
    {
    }

    //初始化
    void Init()
    { 
        // Unlocks taps, which stay locked after the previous correct answer until this point.
        isClick = false;
        // The list starts with the target's index and gains each distractor pick; it is passed to
        // every Util.Random call.
        List<int> wordsIndexList = new List<int>();
        wordsIndexList.Add(wordsIndex);
        // Integer Random.Range excludes its upper bound, so this is 0 to 3.
        selectIndex = Random.Range(0, 4);
        for (int i = 0; i < btnList.Count; i++)
        {
            if (i != selectIndex)
            {
                int r = Util.Random(0, 9, wordsIndexList);
                wordsIndexList.Add(r);
                btnList[i].transform.GetChild(0).GetComponent<Text>().text =
                    UnitySingleton<CSVManager>.Instance.GetWordsInfo(reviewList[r], "Text");
            }
            else
            {
                // For example, after three correct answers wordsIndex is 3 and the fourth
                // reviewList entry is asked.
                selectStr =UnitySingleton<CSVManager>.Instance.GetWordsInfo(reviewList[wordsIndex], "Text");
                btnList[i].transform.GetChild(0).GetComponent<Text>().text =
                    selectStr;
                voiceStr = UnitySingleton<CSVManager>.Instance.GetWordsInfo(reviewList[wordsIndex], "Sound");
            }
        }

        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "find", voiceStr }, SoundType.Scene, false, () => { });
        // The voice button appears only once the frame reaches x 0.
        frameObj.transform.DOLocalMoveX(0f, 1).OnComplete(() =>
        {
            voiceBtn.gameObject.SetActive(true); 
        });
    }

    //点击声音播放按钮
    void OnClickVoice()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { voiceStr }, SoundType.Operate, false, null);
    }

    /// <summary>
    /// Set while the wrong-answer sound plays, or from a correct answer until the next round
    /// starts, so further taps are ignored until then.
    /// </summary>
    bool isClick;

    //点击四个词语的回调
    void OnClickWords(int index)
    {
        if (isClick)
        {
            return;
        }
        if (index == selectIndex)
        {
            isClick = true;
            voiceBtn.gameObject.SetActive(false);
            // One of right1 to right4.
            string str = "right" + Random.Range(1, 5);
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { str }, SoundType.Operate, false, null);
            wordsIndex++;
            scoreTxt.text = wordsIndex + "/" + 10;

            // A statistics event fires after answers 2, 4, 6, 8 and 10, named with suffixes 1 to
            // 5.
            if (wordsIndex%2 == 0)
            { 
                string reqStr = "bplay_item_s" + (wordsIndex / 2);
                Dictionary<string, string> ext = new Dictionary<string, string>();
                ext.Add("cate_id", 3 + "");
                ext.Add("sec_id", SZ_Util.SceneId + "");
                ext.Add("item_id", 6 + "");
                NativeManager.NativeStatisticFunc(reqStr, ext);
            }

            // The frame leaves to the left and is parked at x 2000, so the next Init slides it in
            // from the right. Buttons hidden by wrong taps are shown again.
            frameObj.transform.DOLocalMoveX(-2000f, 1).OnComplete(() =>
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "kuafu_run" }, SoundType.Scene, false, null);
                frameObj.transform.localPosition = new Vector3(2000f, -450f, 0f);
                for (int i = 0; i < btnList.Count; i++)
                {
                    btnList[i].gameObject.SetActive(true);
                }
                // Each layer moves 1104 left in three seconds, and one reaching -2208 jumps to
                // 2208. A layer starting at 0 goes to -1104, then to -2208, then to 2208.
                bgImg1.transform.DOLocalMoveX(bgImg1.transform.localPosition.x- 1104, 3).OnComplete(()=> 
                {
                    if(bgImg1.transform.localPosition.x == -2208)
                    {
                        bgImg1.transform.localPosition = new Vector3(2208, -246);
                    }
                    if (wordsIndex == 8)
                    {
                        riverObj.SetActive(true);
                    }
                }).SetEase(Ease.Linear);

                // Only this layer's completion moves the game on, so the next round waits for the
                // scroll.
                bgImg2.transform.DOLocalMoveX(bgImg2.transform.localPosition.x - 1104, 3).OnComplete(() =>
                {
                    if (bgImg2.transform.localPosition.x == -2208)
                    {
                        bgImg2.transform.localPosition = new Vector3(2208, -246);
                    }
                    // On the tenth answer, the end sound's completion opens the end panel, while
                    // the fall sound and dead animation start at once.
                    if (wordsIndex == 10)
                    {
                        voiceBtn.gameObject.SetActive(false);
                        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "kuafu_end" }, SoundType.Scene, false, () =>
                        {
                            UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ReviewEnd", (GameObject go) =>
                            {
                                SZ_ReviewEndPanel panel = go.GetComponent<SZ_ReviewEndPanel>();
                                panel.SetWordsInfo(rateDic);
                                panel.OnClickBtn = EndBtn;

                            }, 0, true);
                        });
                        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "kuafu_down" }, SoundType.Effect, false, null);
                        skeletonGraphic.AnimationState.SetAnimation(1, "dead", false);
                    }
                    else
                    {
                        Init();
                    }
                }).SetEase(Ease.Linear);

                // The sun grows 0.1 per correct answer: from EndBtn's 0.5 it reaches 1.5 after
                // ten.
                Vector3 scaleVec3 = new Vector3(sunObj.transform.localScale.x + 0.1f, sunObj.transform.localScale.y + 0.1f);

                sunObj.transform.DOScale(scaleVec3, 1f);
            });
            // Stays false if this word already had a wrong tap.
            LearnNote(true);
        }
        else
        {
            // Taps are blocked until the wrong sound finishes.
            isClick = true;
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "wrong" }, SoundType.Scene, false, () => {
                isClick = false;
            });
            LearnNote(false);
            // The wrong button can't be picked again this round; it returns after the next correct
            // answer.
            btnList[index].gameObject.SetActive(false);
        }
    }

    //答题对错存储数据
    void LearnNote(bool result)
    {
        // Only the first result per target is kept.
        if (!rateDic.ContainsKey(selectStr))
        {
            rateDic.Add(selectStr, result);
        }
    }

    /// <summary>
    /// End-panel callback: type 0 destroys the panel, and any other value replays the game.
    /// </summary>
    void EndBtn(int type)
    {
        // Cleared either way, so a replay records fresh results.
        rateDic.Clear();

        if (type == 0)
        {
            Destroy(this.gameObject);
        }
        else
        {
            wordsIndex = 0;
            scoreTxt.text = wordsIndex + "/" + 10;
            skeletonGraphic.Initialize(true);
            skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);

            riverObj.SetActive(false);

            sunObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

            // A new review list is fetched for the replay.
            reviewList = SZ_Util.GetSZReviewList();
            jumpBtn.gameObject.SetActive(true);
            StartAnim();
        }
    }
}
