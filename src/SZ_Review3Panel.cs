/*
 * Runs a ten-question listening review: after an intro animation, a frame of word buttons slides
 * in, the target word is spoken, and the player taps its text. Start wires the buttons and plays
 * the intro; StartComplete waits for the second guide clip, then calls Init to fill the buttons
 * and slide the frame in. A right tap advances wordsIndex, pushes heaven and earth apart and grows
 * the skeleton. After the jump animation it calls Init again or, at ten, opens SZ_ReviewEnd.
 * EndBtn destroys the panel or restores the opening layout and replays the intro.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SZ_Review3Panel : SZ_Review
{
    public Image bg1, bg2;
    public Button returnBtn;
    public Button voiceBtn;
    public List<Button> btnList;
    public GameObject frameObj, heavenObj, earthObj;
    public SkeletonGraphic skeletonGraphic;
    public Text scoreTxt;

    /// <summary>
    /// Button slot that holds the right word for the current question.
    /// </summary>
    private int selectIndex;
    /// <summary>
    /// Count of right answers and also the position in reviewList of the word being asked, so words
    /// come in list order.
    /// </summary>
    private int wordsIndex;
    private string voiceStr;
    private bool isClick;
    private List<int> reviewList = new List<int>();
    private Dictionary<string, bool> rateDic = new Dictionary<string, bool>();
    /// <summary>
    /// Text of the current right word; LearnNote files results under it.
    /// </summary>
    private string selectStr = String.Empty;

    public override void Start()
    {
        base.Start();

        bg1.color = new Color(255, 255, 255);
        // The questions read entries 0 to 9 through wordsIndex, so the list needs at least ten.
        reviewList = SZ_Util.GetSZReviewList();

        // Hidden until Init's frame slide ends, so the word can't be replayed before the buttons
        // are on screen.
        voiceBtn.gameObject.SetActive(false);
        voiceBtn.onClick.AddListener(OnClickVoice);
        returnBtn.onClick.AddListener(()=> {
            UnitySingleton<SoundManager>.Instance.StopAllSound();
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_main");
            Destroy(gameObject);
        });

        for (int i = 0; i < btnList.Count; i++)
        {
            // A per-iteration copy of i, so each listener passes its own button's index.
            int index = i;
            btnList[i].onClick.AddListener(() => {
                OnClickWords(index);
            });
        }
        StartAnim();
    }

    private void StartAnim()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "pangu_guide1" }, SoundType.Scene);
        startAnim.SetActive(true);
        startSG.Initialize(true);

        startSG.AnimationState.SetAnimation(1, "stand", false);
        SetStartText(new SZAnimInfo[] {
            new SZAnimInfo( "天地浑沌如鸡子,盘古生其中。" , 5f , 1220f),
            new SZAnimInfo("万八千岁，天地开辟," , 4f , 858f),
            new SZAnimInfo("阳清为天，阴浊为地。" , 4f , 909f)});
    }

    public override void StartComplete()
    {
        base.StartComplete();
        // Init waits for the second guide clip to finish, so the first question starts only after
        // the intro narration.
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "pangu_guide2" }, SoundType.Scene,false, ()=> {
            Init();
        });
    }

    void Update()
    {

    }

    private void Init()
    {
        isClick = false;
        List<int> indexList = new List<int>();
        // Seeded with the answer index, so Util.Random is handed the answer and each distractor
        // picked so far.
        indexList.Add(wordsIndex);
        // Range(0, 4) with ints gives 0 to 3, so the right word lands in one of the first four
        // buttons.
        selectIndex = UnityEngine.Random.Range(0, 4);
        for (int i = 0; i < btnList.Count; i++)
        {
            if (i != selectIndex)
            {
                int rand = Util.Random(0, 9, indexList);
                indexList.Add(rand);
                btnList[i].transform.GetChild(0).GetComponent<Text>().text = UnitySingleton<CSVManager>.Instance.GetWordsInfo(reviewList[rand], "Text");
            }
            else
            {
                selectStr = UnitySingleton<CSVManager>.Instance.GetWordsInfo(reviewList[wordsIndex], "Text");
                btnList[i].transform.GetChild(0).GetComponent<Text>().text = selectStr;
                voiceStr = UnitySingleton<CSVManager>.Instance.GetWordsInfo(reviewList[wordsIndex], "Sound");
            }
        }

        // The prompt plays find and then the target word's clip.
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "find" , voiceStr }, SoundType.Scene , false , ()=> {

        });
        //界面动画    文字框移入
        frameObj.transform.DOLocalMoveX(0, 1f).OnComplete(() => {
            voiceBtn.gameObject.SetActive(true);
        });
    }

    /// <summary>
    /// 语音
    /// </summary>
    private void OnClickVoice()
    {
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { voiceStr }, SoundType.Operate);
    }

    /// <summary>
    /// 单词选择
    /// </summary>
    /// <param name="index"></param>
    private void OnClickWords(int index)
    {
        // isClick here means "locked": it is set during the wrong-answer sound, and from a right
        // answer until the next Init, so extra taps are ignored.
        if (isClick)return;
        //选择正确
        if (index == selectIndex)
        {
            isClick = true;
            voiceBtn.gameObject.SetActive(false);
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "pangu_lift" }, SoundType.Effect);
            //夸奖
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "right" + UnityEngine.Random.Range(1, 5) }, SoundType.Scene);

            // Advancing here makes the next Init ask the next word in reviewList.
            wordsIndex++;
            scoreTxt.text = wordsIndex + "/" + 10;

            // Statistic every second right answer: wordsIndex 4 sends bplay_item_s2, with item_id
            // 5.
            if (wordsIndex % 2 == 0)
            {
                var id = "bplay_item_s" + wordsIndex/2;
                //统计
                Dictionary<string, string> dic = new Dictionary<string, string>()
                {
                    { "cate_id", "3" },{ "sec_id",SZ_Util.SceneId.ToString() },{ "item_id", "5" }
                };
                NativeManager.NativeStatisticFunc(id, dic);
            }

            //界面动画     文字框移出
            frameObj.transform.DOLocalMoveX(-2000, 1f).OnComplete(() => {
                frameObj.transform.localPosition = new Vector3(2000, -450, 0);
                for (int i = 0; i < btnList.Count; i++)
                {
                    btnList[i].gameObject.SetActive(true);
                }
            });

            //天地分离 头顶天，脚下地
            heavenObj.transform.DOLocalMoveY(heavenObj.transform.localPosition.y+30 , 1f);
            earthObj.transform.DOLocalMoveY(earthObj.transform.localPosition.y - 30, 1f);

            //盘古长大
            Vector3 orginScale = skeletonGraphic.gameObject.transform.localScale;
            // Grows 0.1 per right answer, so from the 0.6 that EndBtn restores it reaches 1.6
            // after ten.
            skeletonGraphic.gameObject.transform.DOScale(new Vector3(orginScale.x + 0.1f, orginScale.y + 0.1f, 0), 1f);

            //庆祝动画
            skeletonGraphic.AnimationState.SetAnimation(1, "jump", false).Complete += delegate (TrackEntry trackEntry)
            {
                UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "pangu_success" }, SoundType.Effect);
                if (wordsIndex == 10)
                {
                    voiceBtn.gameObject.SetActive(false);
                    //播放结束语音
                    UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "pangu_end" },
                        SoundType.Scene, false, () => {
                            UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ReviewEnd", (GameObject go) => {
                                SZ_ReviewEndPanel panel = go.GetComponent<SZ_ReviewEndPanel>();
                                panel.SetWordsInfo(rateDic);
                                panel.OnClickBtn = EndBtn;
                            }, 0, true);
                        });
                    heavenObj.transform.DOLocalMoveY(heavenObj.transform.localPosition.y + 100, 1f);
                    //白色蒙版消失
                    bg2.DOFade(0, 1f).OnComplete(() => {
                        skeletonGraphic.AnimationState.SetAnimation(1, "success", true);
                    });
                }
                else
                {
                    skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);
                    Init();
                }
            };

            // Runs before Init replaces selectStr, since Init only runs later in the jump
            // callback, so the result is filed under the word just answered.
            LearnNote(true);
        }
        else
        {
            isClick = true;
            LearnNote(false);
            // The wrong button stays hidden for the rest of this question, and taps stay locked
            // until the wrong clip ends.
            btnList[index].gameObject.SetActive(false);
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "wrong" }, SoundType.Scene , false , ()=> {
                isClick = false;
            });
        }
    }

    /// <summary>
    /// 判断正确还是错误
    /// </summary>
    private void LearnNote(bool result)
    {
        // Only the first result per word is kept, so a word missed before it is answered stays
        // false.
        if (!rateDic.ContainsKey(selectStr))
        {
            rateDic.Add(selectStr, result);
        }
    }

    /// <summary>
    /// 结束按钮点击
    /// type  0返回  1继续
    /// </summary>
    private void EndBtn(int type)
    {
        rateDic.Clear();

        if (type == 0)
        {
            Destroy(gameObject);
        }
        else
        {
            //回归初位
            wordsIndex = 0;
            // Restores the opening layout: score, heaven and earth positions, skeleton at 0.6
            // scale, the bg2 overlay fully transparent and a fresh review list, then the intro
            // replays.
            scoreTxt.text = wordsIndex + "/" + 10;
            skeletonGraphic.Initialize(true);
            voiceBtn.gameObject.SetActive(true);
            skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);
            skeletonGraphic.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            heavenObj.transform.localPosition = new Vector3(0, 658, 0);
            earthObj.transform.localPosition = new Vector3(0, -455, 0);
            bg2.color = new Color(0, 0, 0, 0);
            reviewList = SZ_Util.GetSZReviewList();
            jumpBtn.gameObject.SetActive(true);
            StartAnim();
        }
    }
}
