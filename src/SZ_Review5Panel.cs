/*
 * Runs a ten-round word review where each correct answer makes the character shoot one of the suns
 * in sunSGList. Start wires the buttons and plays the captioned intro, and StartComplete's second
 * guide sound leads into Init. Init puts the target from reviewList[wordsIndex] on a random one of
 * four buttons. A correct tap picks a sun through randList and chains Spine Complete events:
 * archery, then the sun's dead animation, then the next Init. After the tenth answer the chain
 * plays the ending and opens the end panel. A wrong tap plays fail and unlocks input when it
 * completes.
 */
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using DG.DOTweenPro;
using Spine;

public class SZ_Review5Panel : SZ_Review
{
    public Image bgImg1;
    public Image bgImg2;
    public Button returnBtn;
    public Button voiceBtn;
    public List<Button> btnList;
    public GameObject frameObj;
    public Text scoreTxt;

    public SkeletonGraphic skeletonGraphic;
    public List<SkeletonGraphic> sunSGList;

    float rFormLerp = 0f;
    float rToLerp;
    Vector3 aFormLerp = Vector3.zero;
    float aToLerp;

    float lastTime = 0;
    float aLastTime = 0;

    /// <summary>
    /// Suns already chosen this game. Each pick is made with this list and then added to it, and
    /// EndBtn clears it.
    /// </summary>
    List<int> randList = new List<int>();//弓动画使用过的序列

    List<int> rotList = new List<int>() { 102, 118, 95, 102, 93, 86, 97, 87, 104, 107 };

    /// <summary>
    /// Word ids; reviewList[wordsIndex] is the target, so ten entries are needed.
    /// </summary>
    List<int> reviewList = new List<int>();

    string selectStr = string.Empty;

    int selectIndex;

    /// <summary>
    /// Correct answers so far (0 to 10) and the index of the current target in reviewList.
    /// </summary>
    int wordsIndex;

    string voiceStr;

    bool right = false;

    /// <summary>
    /// Sun chosen by the latest correct answer, read later by the archery completion handler.
    /// </summary>
    SkeletonGraphic selectSG;

    /// <summary>
    /// Target word to whether its first tap was right; given to the end panel.
    /// </summary>
    Dictionary<string, bool> rateDic = new Dictionary<string, bool>();

    public override void Start()
    {
        base.Start();
        voiceBtn.gameObject.SetActive(false);
        // The three-argument Color sets alpha 1, so the image starts opaque.
        bgImg1.color = new Color(255,255,255);
        reviewList = SZ_Util.GetSZReviewList();
        voiceBtn.onClick.AddListener(OnClickVoice);
        // Leaving stops all sounds, restores the main music and destroys the panel, skipping the
        // end panel.
        returnBtn.onClick.AddListener(() =>
        {
            UnitySingleton<SoundManager>.Instance.StopAllSound();
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
            UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds", "bgm_main");
            Destroy(this.gameObject);
        });

        for (int i = 0; i < btnList.Count; i++)
        {
            // Copy of i, so each listener passes its own index.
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
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "houyi_guide1" }, SoundType.Scene, false, null);
        startAnim.SetActive(true);
        startSG.Initialize(true);
        startSG.AnimationState.SetAnimation(1, "stand", false);
        SetStartText(new SZAnimInfo("尧时十日并出，草木焦枯,", 4f, 1040f),
                     new SZAnimInfo("尧命羿射十日，中其九日，", 4f, 1090f),
                     new SZAnimInfo("日中九乌皆死，堕其羽翼，", 4f, 1090f),
                     new SZAnimInfo("故留其一日也。", 3f, 635f));
    }


    public override void StartComplete()
    {
        base.StartComplete();

        // The first round waits for the second guide sound.
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "houyi_guide2" }, SoundType.Scene, false, () => { 

            Init();
        });
    }


    private void Update()
    {
    }

    //初始化
    void Init()
    { 
        // Starts with the target's index and gains each distractor pick; it is passed to every
        // Util.Random call.
        List<int> wordsIndexList = new List<int>();
        wordsIndexList.Add(wordsIndex);
        isClick = false;
        // Integer Random.Range excludes 4, so the target lands on button 0 to 3.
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
                // For example, with wordsIndex 3 the fourth reviewList entry is the target.
                selectStr =UnitySingleton<CSVManager>.Instance.GetWordsInfo(reviewList[wordsIndex], "Text");
                btnList[i].transform.GetChild(0).GetComponent<Text>().text =
                    selectStr;
                voiceStr = UnitySingleton<CSVManager>.Instance.GetWordsInfo(reviewList[wordsIndex], "Sound");
            }
        }

        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "find", voiceStr }, SoundType.Scene, false, () => { });
        // The word can be replayed only after the frame arrives at x 0.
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
    /// Set during the fail animation, so taps are ignored until the character is back to stand,
    /// and after a correct answer until the next round is initialised.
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
            // Stays locked until the next Init, which the animation chain below triggers.
            isClick = true;
            voiceBtn.gameObject.SetActive(false);
            string str = "right" + Random.Range(1, 5);
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { str }, SoundType.Operate, false, null);
            wordsIndex++;
            scoreTxt.text = wordsIndex + "/" + 10;

            // After answers 2, 4, ..., 10, a statistics event fires with suffix 1 to 5.
            if (wordsIndex % 2 == 0)
            {
                string reqStr = "bplay_item_s" + (wordsIndex / 2);
                Dictionary<string, string> ext = new Dictionary<string, string>();
                ext.Add("cate_id", 3 + "");
                ext.Add("sec_id", SZ_Util.SceneId + "");
                ext.Add("item_id", 7 + "");
                NativeManager.NativeStatisticFunc(reqStr, ext);
            }

            // The frame is parked at x 2000 for the next slide-in, and buttons hidden by wrong
            // taps return.
            frameObj.transform.DOLocalMoveX(-2000f, 1).OnComplete(()=> 
            {
                frameObj.transform.localPosition = new Vector3(2000f, -450f, 0f);
                for (int i = 0; i < btnList.Count; i++)
                {
                    btnList[i].gameObject.SetActive(true);
                }

            });

            // randList is passed in and then extended with this pick.
            int ind = Util.Random(0, sunSGList.Count, randList);
            randList.Add(ind);
            selectSG = sunSGList[ind];
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "houyi_arrow" }, SoundType.Scene, false, null);
            // On archery Complete the character loops stand. Unless this was the tenth answer, the
            // sun plays dead, and that completion starts the next round.
            skeletonGraphic.AnimationState.SetAnimation(1, "archery", false).Complete += (TrackEntry trackEntry)=> 
            {
                skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);
                if (wordsIndex == 10)
                {
                    // Ending chain: end sound, then the sun's end animation, then a one-second
                    // bgImg2 fade with the success animation. When success completes, the end
                    // panel opens with rateDic and EndBtn.
                    UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "houyi_end" }, SoundType.Scene, false, () =>
                    {
                        selectSG.AnimationState.SetAnimation(1, "end", false).Complete += (te) => 
                        {
                            bgImg2.DOFade(0, 1);
                            skeletonGraphic.AnimationState.SetAnimation(1, "success", false).Complete += (te2)=> 
                            {
                                UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_ReviewEnd", (GameObject go) =>
                                {
                                    SZ_ReviewEndPanel panel = go.GetComponent<SZ_ReviewEndPanel>();
                                    panel.SetWordsInfo(rateDic);
                                    panel.OnClickBtn = EndBtn;

                                }, 0, true);
                            };
                        };
                    });
                }
                else
                {
                    UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "houyi_success" }, SoundType.Scene, false, null);
                    selectSG.AnimationState.SetAnimation(1, "dead", false).Complete += (te)=>
                    {
                        Init();
                    };
                }
            };
 
            LearnNote(true);
        }
        else
        {
            // Taps stay blocked until the fail animation completes.
            isClick = true;
            UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] { "wrong" }, SoundType.Scene, false, null);
            LearnNote(false);
            // The wrong button can't be picked again this round.
            btnList[index].gameObject.SetActive(false);
            skeletonGraphic.AnimationState.SetAnimation(1, "fail", false).Complete += (TrackEntry trackEntry)=> 
            {
                // The skeleton is rebuilt before stand loops, and only then are taps unlocked.
                skeletonGraphic.Initialize(true);
                skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);

                isClick = false;
            };
        }
    }

    //答题对错存储数据
    void LearnNote(bool result)
    {
        // Only the first result per target is kept, so a word missed once stays false.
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
        // Clearing randList lets any sun be chosen again.
        randList.Clear();
        rateDic.Clear();

        if (type == 0)
        {
            Destroy(this.gameObject);
        }
        else
        {
            wordsIndex = 0;
            scoreTxt.text = wordsIndex + "/" + 10;
            for (int i = 0; i < sunSGList.Count; i++)
            {
                sunSGList[i].AnimationState.SetAnimation(1, "stand", true);
            }
            // Restores bgImg2's alpha after the ending faded it to 0.
            bgImg2.color = new Color(255, 255, 255);
            skeletonGraphic.Initialize(true);
            skeletonGraphic.AnimationState.SetAnimation(1, "stand", true);
            reviewList = SZ_Util.GetSZReviewList();
            jumpBtn.gameObject.SetActive(true);
            StartAnim();
        }
    }

    /// <summary>
    /// Signed angle between 2D vectors: a positive cross z means to is counterclockwise of from,
    /// and that case returns a negative angle. For example, (1,0) to (0,1) gives z 1 and -90.
    /// </summary>
    float VectorAngle(Vector2 from, Vector2 to)
    {
        Vector3 cross = Vector3.Cross(from, to);
        float angle = Vector2.Angle(from, to);
        return cross.z > 0 ? -angle : angle;
    }
    /// <summary>
    /// Returns the angle when to is counterclockwise of from, and 180 minus it otherwise. For
    /// example, from (1,0), to (1,1) gives 45 and to (1,-1) gives 180 - 45 = 135.
    /// </summary>
    float angle_360(Vector3 from_, Vector3 to_)
    {
        return Vector3.Cross(from_, to_).z > 0 ? Vector3.Angle(from_, to_) : 180 - Vector3.Angle(from_, to_);
    }
}
