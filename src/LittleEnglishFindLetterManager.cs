/*
 * Runs one find-the-letter egg round. Start plays the scene's background music, restores earned
 * medals from saved progress, counts the first egg and starts AudioisStop. AudioisStop is a
 * coroutine that polls audioStep every 0.1 s and advances through numbered stages as the
 * AudioSource falls silent. EggJump loads an egg prefab, takes its color, letter and word from
 * LetterType, and chains guide sounds before the egg becomes clickable. The public FindEgg,
 * voiceEnd and addEgg let other code move the flow on: addEgg saves progress, awards a medal and
 * rolls the next egg slot. Once eggCount reaches allEggCount, the last medal flight sets audioStep
 * to 24, which leads to the end panel.
 */
using DG.Tweening;
using LitJson;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BoardGame;
using Object = UnityEngine.Object;

public class LittleEnglishFindLetterManager : MonoBehaviour
{

    /// <summary>
    /// Eggs per round: 1 in the YY2 mode, otherwise 4 while sceneCount is below 5 and 5 from
    /// sceneCount 5 up. It is computed on every read, so it follows the current sceneCount.
    /// </summary>
    private int allEggCount
    {
        get {


            if (Util.CurSelectType == "YY2")
            {
                return 1;
            }
            else
            {
                if (sceneCount < 5)
                {
                    return 4;
                }
                else
                {
                    return 5;
                }
            }
           
        }
    }
  
    /// <summary>
    /// Set only by FindEgg, and only when that call passes a non-null callback; AudioisStop invokes
    /// it with true at steps 15 and 22.
    /// </summary>
    private System.Action<bool> eggCallBackFunc;

    public GameObject WriteLetterPannel;
    public GameObject LetterCardPannel;

    public GameObject FindLetterPannel;


    public int sceneCount;      //场景数
    /// <summary>
    /// Static, so the count is shared by every instance and outlives this object; Start resets it
    /// and initMedal may then restore it from saved progress.
    /// </summary>
    public static int eggCount; //蛋的个数
    /// <summary>
    /// Selects which of the letter's words and card colors EggJump uses; addEgg rolls it as 1 or 2.
    /// </summary>
    public static int goType = 0;
    /// <summary>
    /// EggJump writes goName and goColor statically, so other code can read the current word and
    /// card color without a reference to this manager.
    /// </summary>
    public static string goName;
    public static string goColor;

    #region 点“6”这个操作
    bool fingerShowEnabled = false; //是否展示手指进入点击区域状态
    /// <summary>
    /// Slot index, 0 to 7, of the previous egg; kept static so addEgg can avoid repeating it on the
    /// edge screens.
    /// </summary>
    public static int lastEggPos = 0;
    public GameObject touchImg;     //手指   
    #endregion

    public GameObject eggAllGO;
    AudioSource _audio;

    /// <summary>
    /// Stage of the AudioisStop loop. Values 12 and 13, and values with no branch there (0, 4, 16,
    /// 19, 23 and 26 on), hold until Start, addEgg, FindEgg, voiceEnd or medalMove writes a new
    /// one.
    /// </summary>
    public int audioStep = 0;      //当前音频播放顺序

    //当前点的蛋，字母，GO对应的名字
    public string theEgg;
    /// <summary>
    /// Current egg's letter; it also names the bundle for the letter's spine and guide sound, and
    /// is sent as the tag of the SceneEnd statistic.
    /// </summary>
    public string theLetter;
    public string theGo;

    /// <summary>
    /// Set when the last egg is counted; addMedal and medalMove then use eggCount instead of
    /// eggCount - 1, and medalMove hands off to the ending steps.
    /// </summary>
    bool isEnd = false;
    /// <summary>
    /// Lets the first addEgg call, made from Start, skip saving progress and awarding a medal.
    /// </summary>
    bool isStart = true;
    /// <summary>
    /// addEgg reads only its Count, as the bound of a random pick.
    /// </summary>
    public List<Transform> eggTransformLists = new List<Transform>();
    private string sourcePath = "";

    // Use this for initialization
    void Start()
    {
        // 播放背景音乐
        PlayBGM();
        // AudioisStop paces its stages on this source's isPlaying, and PlayAudio plays on it.
        _audio = GetComponent<AudioSource>();

        //讲蛋蛋的数量清0
        eggCount = 0;
        //初始化勋章
        initMedal();
        //添加第一个蛋蛋
        addEgg();

        // Must follow addEgg, which sets step 3 whenever a restored eggCount is non-zero; setting
        // 1 here makes every scene start at step 1, so step 2 launches EggJump.
        audioStep = 1;

        // The finger hint is hidden by scaling it to zero.
        touchImg.transform.localScale = Vector3.zero;
        StartCoroutine(AudioisStop());



    }

    /// <summary>
    /// Chooses the track by scene number. YY2 maps sec_id through LetterType.getLetterSceneIndex;
    /// other modes use sec_id directly. 1 and 3 give forest, 2 town, 4 beach, 5 desert, and
    /// anything else castle, e.g. sec_id 7 outside YY2 gives castle.
    /// </summary>
    void PlayBGM()
    {
        string BGName = "";

        if (Util.CurSelectType == "YY2")
        {
            if (LetterType.getLetterSceneIndex(AppConst.sec_id) == 1)
            {
                BGName = "bgm_forest";
            }
            else if (LetterType.getLetterSceneIndex(AppConst.sec_id) == 2)
            {
                BGName = "bgm_town";
            }
            else if (LetterType.getLetterSceneIndex(AppConst.sec_id) == 3)
            {
                BGName = "bgm_forest";
            }
            else if (LetterType.getLetterSceneIndex(AppConst.sec_id) == 4)
            {
                BGName = "bgm_beach";
            }
            else if (LetterType.getLetterSceneIndex(AppConst.sec_id) == 5)
            {
                BGName = "bgm_desert";
            }
            else
            {
                BGName = "bgm_castle";
            }
        }
        else
        {
            if (AppConst.sec_id == 1)
            {
                BGName = "bgm_forest";
            }
            else if (AppConst.sec_id == 2)
            {
                BGName = "bgm_town";
            }
            else if (AppConst.sec_id == 3)
            {
                BGName = "bgm_forest";
            }
            else if (AppConst.sec_id == 4)
            {
                BGName = "bgm_beach";
            }
            else if (AppConst.sec_id == 5)
            {
                BGName = "bgm_desert";
            }
            else
            {
                BGName = "bgm_castle";
            }
        }
        // Loaded from the bundle named "YY" plus Yingyu_Const.abSound, the same bundle the guide
        // voices use.
        SoundManager.Instance.PlayBackSound("YY" + Yingyu_Const.abSound, BGName);
    }

    /// <summary>
    /// Sends a statistics event named stepName with sec_id and eggCount as string fields. eggCount
    /// is read at call time, so in addEgg it is still the egg just found, before the increment.
    /// </summary>
    public void ShuShuFunc(string stepName)
    {
        JsonData jsondata = new JsonData();
        jsondata["sec_id"] = AppConst.sec_id.ToString();
        jsondata["item_id"] = eggCount.ToString();
        NativeManager.TAStatisticFunc(stepName, jsondata);
    }

    /// <summary>
    /// 添加一个蛋蛋
    /// </summary>
    public void addEgg()
    {

        Debug.Log("AudioStep-----------" + audioStep);
        Debug.Log("SceneCount-----------" + sceneCount);
        Debug.Log("allEggCount-----------" + allEggCount);

        // Below the round size another egg follows; otherwise the round is finished.
        if (eggCount < allEggCount)
        {

            // For eggs after the first, this moves AudioisStop to step 3, which hides the finger.
            if (eggCount != 0)
            {
                audioStep = 3;
            }
            //判断是否是项目开始，如果是项目开始就不做点亮勋章的操作
            if (isStart == false)
            {
                Debug.Log("PlayerPrefs--->" + eggCount);
                YYProgressDataManager.SetProgressDataByItemID(eggCount);
                //埋点统计，找到一个字母
                NativeManager.StatisticFunc("SceneEnd",theLetter);
                ShuShuFunc("bplay_item_s5");

                // Delayed 0.5 s, so addMedal runs after the eggCount++ below and uses eggCount - 1
                // for the egg just found.
                Invoke("addMedal", 0.5f);
            }
            else
            {
                isStart = false;
            }
            // Re-enables movement on the object named Rocker, which must exist in the scene.
            GameObject.Find("Rocker").GetComponent<RockerManager>().moveEnabled = true;
            eggCount++;

            // The int overload of Random.Range excludes the upper bound, so goType is 1 or 2.
            goType = UnityEngine.Random.Range(1, 3);
            int pos = UnityEngine.Random.Range(0, eggTransformLists.Count);
            int ScreenCount = GameObject.Find("Rocker").GetComponent<RockerManager>().nowScreenCount;

            Debug.Log("TrueScreen================" + ScreenCount);
            // The offset is -3..2 on middle screens, -1..2 on screen 1 and -3..0 on screen 4.
            int screenIndex = UnityEngine.Random.Range(-3, 3);
            if (ScreenCount == 1)
            {
                screenIndex = UnityEngine.Random.Range(-1, 3);
            }
            else if (ScreenCount == 4)
            {
                screenIndex = UnityEngine.Random.Range(-3, 1);
            }

            Debug.Log("TrueIndex================" + (ScreenCount * 2 + screenIndex));
            // Maps screen and offset to a slot, e.g. screen 2 with offset -3 gives 4 - 3 - 1 = 0.
            // Screen 1 yields 0..3, screen 4 yields 4..7, screen 3 yields 2..7.
            pos = ScreenCount * 2 + screenIndex - 1;

            // Clamps to slots 0..7 when ScreenCount lies outside 1..4.
            if (pos < 0)
            {
                pos = 0;
            }
            else if (pos > 7)
            {
                pos = 7;
            }

            // A repeat of the previous slot is shifted one step inward only on screens 1 and 4; on
            // other screens a repeat stays.
            if (pos == lastEggPos)
            {
                if (ScreenCount == 1)
                {
                    pos++;
                }
                else if (ScreenCount == 4)
                {
                    pos--;
                }
            }

            lastEggPos = pos;
        }
        else
        {

            // Final egg: eggCount is not incremented, saved item progress goes back to 0, the
            // scene badge is recorded, and addMedal runs at once with isEnd set.
            WriteLetterPannel.SetActive(false);
            isEnd = true;
            YYProgressDataManager.SetProgressDataByItemID(0);
            YYProgressDataManager.SetBadgeDataBySceneID();
            addMedal();
        }
    }

    /// <summary>
    /// Keeps only the part after the last '/', so "a/b/sound_egg2" becomes "sound_egg2". With no
    /// slash, LastIndexOf gives -1 and the whole name is kept.
    /// </summary>
    public void PlayAudio(string abName, string audioName)
    {
        audioName = audioName.Substring(audioName.LastIndexOf("/") + 1);

        Debug.Log(abName + "|" + audioName);
        SoundManager.Instance.PlaySound(abName, audioName, _audio, null);
    }

    public void StopAudio() {
        _audio.Stop();
    }

    /// <summary>
    /// Jumps AudioisStop to the given step. A null callback keeps the previous one, and omitting
    /// _audiostep sets 0, which has no branch and idles the loop.
    /// </summary>
    public void FindEgg(System.Action<bool> _callBackFunc, int _audiostep = 0)
    {
        if (_callBackFunc != null)
        {
            eggCallBackFunc = _callBackFunc;
        }
        audioStep = _audiostep;
    }

    #region 添加蛋
    public void EggJump()
    {
        // Uses <= because addEgg has already incremented eggCount for this egg.
        if (eggCount <= allEggCount)
        {
            Debug.Log("实例化蛋蛋");
            // Resets the landing point's x to 0, so the jump below ends at x 0.
            GameObject.Find("FindEggPos").transform.position = new Vector3(0, GameObject.Find("FindEggPos").transform.position.y, GameObject.Find("FindEggPos").transform.position.z);
            ResourceManager.Instance.LoadPrefab("ClickEgg", "Egg", (Object[] objs) =>
            {
                if (objs.Length == 0)
                {
                    return;
                }
                GameObject eggPrefab = objs[0] as GameObject;
                if (eggPrefab == null)
                {
                    return;
                }
                // Unity's overloaded == treats a destroyed manager as null, so nothing is built
                // after the scene is left. The egg then starts under FindEggPos, off to the right
                // at x = Screen.width / 200 + 2.5, e.g. 12.1 on a 1920-pixel screen.
                if (this == null)
                {
                    return;
                }
                //用prefab创建一个obj
                eggAllGO = Instantiate(eggPrefab) as GameObject;

                //设置父物体
                eggAllGO.transform.parent = GameObject.Find("FindEggPos").transform;
                //位置设置于飞碟上面
                eggAllGO.transform.position = new Vector3(Screen.width / 200f + 2.5f, GameObject.Find("FindEggPos").transform.position.y, 0);

                //正常缩放
                eggAllGO.transform.localScale = Vector3.one;

                // YY2 takes every value from sec_id, whatever sceneCount is.
                if (Util.CurSelectType == "YY2")
                {
                    //获得，随机并且显示这个蛋及字母

                    if (sceneCount < 6)
                    {
                        theEgg = LetterType.getColor(AppConst.sec_id);
                        theLetter = LetterType.getLetter(AppConst.sec_id);

                        theGo = LetterType.getWord(AppConst.sec_id, goType);
                        goName = theGo;
                        goColor = LetterType.getCardColor(AppConst.sec_id, goType);
                    }
                    else
                    {
                        theEgg = LetterType.getColor(AppConst.sec_id);
                        theLetter = LetterType.getLetter(AppConst.sec_id);

                        theGo = LetterType.getWord(AppConst.sec_id, goType);
                        goName = theGo;
                        goColor = LetterType.getCardColor(AppConst.sec_id, goType);
                    }
                }
                else
                {
                    //获得，随机并且显示这个蛋及字母

                    if (sceneCount < 6)
                    {
                        // Other modes index LetterType by eggCount + (sceneCount - 1) * 4, e.g.
                        // scene 2, egg 3 gives 7.
                        theEgg = LetterType.getColor(eggCount + ((sceneCount - 1) * 4));
                        theLetter = LetterType.getLetter(eggCount + ((sceneCount - 1) * 4));

                        theGo = LetterType.getWord(eggCount + ((sceneCount - 1) * 4), goType);
                        goName = theGo;
                        goColor = LetterType.getCardColor(eggCount + ((sceneCount - 1) * 4), goType);
                    }
                    else
                    {
                        // From scene 6 the index gains 1, e.g. scene 6, egg 1 gives 1 + 20 + 1 =
                        // 22.
                        theEgg = LetterType.getColor(eggCount + ((sceneCount - 1) * 4) + 1);
                        theLetter = LetterType.getLetter(eggCount + ((sceneCount - 1) * 4) + 1);
                        theGo = LetterType.getWord(eggCount + ((sceneCount - 1) * 4) + 1, goType);
                        goName = theGo;
                        goColor = LetterType.getCardColor(eggCount + ((sceneCount - 1) * 4) + 1, goType);
                    }

                }
                ShuShuFunc("bplay_item_s1");

                GameObject letterGO = eggAllGO.transform.Find("Letter").gameObject;
                // The SkeletonGraphic is added at runtime and handed to LetterSpineController
                // before its data exists; the load callback fills in the asset and the stand
                // animation name.
                SkeletonGraphic sg = letterGO.AddComponent<SkeletonGraphic>();
                letterGO.GetComponent<LetterSpineController>().skeletonGraphic = sg;
                Debug.Log("Spine---------");
                // The callback reads theLetter when it runs, not when the load starts.
                ResourceManager.Instance.LoadSpine(theLetter, new string[] { theLetter + "_SkeletonData" }, (Object[] spineObjs) =>
                {
                    if (spineObjs.Length == 0)
                    {
                        return;
                    }
                    SkeletonDataAsset sda = spineObjs[0] as SkeletonDataAsset;
                    if (sda == null)
                    {
                        return;
                    }
                    // Skips the assignment if the egg was destroyed while the spine was loading.
                    if (eggAllGO == null)
                    {
                        return;
                    }
                    sg.skeletonDataAsset = sda;
                    letterGO.GetComponent<LetterSpineController>().aniName = "act_le" + theLetter + "_stand";

                });

                GameObject eggGO = eggAllGO.transform.Find("EggGO").gameObject;
                // The whole egg and both halves use sprites named by the color suffix theEgg; each
                // callback stops if the egg is already gone.
                ResourceManager.Instance.LoadSprite("ClickEgg", new string[] { "egg_big_" + theEgg }, (Object[] spriteObjs) =>
                {
                    if (spriteObjs.Length == 0)
                    {
                        return;
                    }
                    Sprite sp = spriteObjs[0] as Sprite;
                    if (sp == null)
                    {
                        return;
                    }
                    if (eggAllGO == null)
                    {
                        return;
                    }
                    eggGO.GetComponent<Image>().sprite = sp;
                    eggGO.GetComponent<Image>().SetNativeSize();
                });
                GameObject eggHalfGO1 = eggAllGO.transform.Find("EggHalf1").gameObject;
                ResourceManager.Instance.LoadSprite("ClickEgg", new string[] { "egg_half01_" + theEgg }, (Object[] spriteObjs) =>
                {
                    if (spriteObjs.Length == 0)
                    {
                        return;
                    }
                    Sprite sp = spriteObjs[0] as Sprite;
                    if (sp == null)
                    {
                        return;
                    }
                    if (eggAllGO == null)
                    {
                        return;
                    }
                    eggHalfGO1.GetComponent<Image>().sprite = sp;
                    eggHalfGO1.GetComponent<Image>().SetNativeSize();
                });
                GameObject eggHalfGO2 = eggAllGO.transform.Find("EggHalf2").gameObject;
                ResourceManager.Instance.LoadSprite("ClickEgg", new string[] { "egg_half02_" + theEgg }, (Object[] spriteObjs) =>
                {
                    if (spriteObjs.Length == 0)
                    {
                        return;
                    }
                    Sprite sp = spriteObjs[0] as Sprite;
                    if (sp == null)
                    {
                        return;
                    }
                    if (eggAllGO == null)
                    {
                        return;
                    }
                    eggHalfGO2.GetComponent<Image>().sprite = sp;
                    eggHalfGO2.GetComponent<Image>().SetNativeSize();
                });

                // Chain: intro guide, then the egg sound on _audio with the jump, while the
                // letter's own guide plays, then guide_03_02. Only at the end of the chain does
                // the egg become clickable and start its scale animation.
                SoundManager.Instance.PlaySound("YY" + Yingyu_Const.abSound, new string[] { "guide_03_01" }, SoundType.Operate, false, () =>
                {
                    if (this == null)
                    {
                        return;
                    }
                    PlayAudio("YY" + Yingyu_Const.abSound, "sound_egg2");
                    // A linear 1.6 s jump with power 2 and 3 hops onto FindEggPos.
                    eggAllGO.transform.DOJump(GameObject.Find("FindEggPos").transform.position, 2, 3, 1.6f).SetEase(Ease.Linear).OnComplete(() =>
                      {
                          Debug.Log("移动完毕");
                      });
                    // The clip is "guide_" plus the lowercased letter, taken from the bundle named
                    // by the letter.
                    SoundManager.Instance.PlaySound(theLetter, new string[] { "guide_" + theLetter.ToLower() }, SoundType.Operate, false, () =>
                    {
                        if (this == null)
                        {
                            return;
                        }

                        SoundManager.Instance.PlaySound("YY" + Yingyu_Const.abSound, new string[] { "guide_03_02" }, SoundType.Operate, false, () =>
                        {
                            if (this == null)
                            {
                                return;
                            }
                            eggAllGO.transform.Find("EggGO").GetComponent<LetterEggManager>().clickEnabled = true;
                            eggAllGO.transform.Find("EggGO").GetComponent<LetterEggManager>().EggScaleAnimation();
                        });
                    });
                });
            });
        }
    }


    /// <summary>
    /// Polls every 0.1 s for the object's lifetime, advancing audioStep one stage at a time; most
    /// stages first wait for _audio to be silent. EggJump, the voice prompt and the end panel are
    /// launched only from here.
    /// </summary>
    IEnumerator AudioisStop()
    {
        while (true)
        {

            // Step 1 passes straight to 2, so _audio is first checked one tick later.
            if (audioStep == 1)
            {
                audioStep++;
            }

            else if (audioStep == 2)
            {
                if (_audio.isPlaying == false)
                {
                    // Step 2 spawns the egg once the audio is quiet.
                    EggJump();

                    audioStep++;
                }
            }

            else if (audioStep == 3)
            {
                if (_audio.isPlaying == false)
                {
                    // Step 3 hides the finger. Step 4 has no branch, so the loop waits there for
                    // another writer of audioStep.
                    touchImg.transform.localScale = Vector3.zero;
                    audioStep++;
                }
            }
            else if (audioStep == 5)
            {
                if (_audio.isPlaying == false)
                {
                    int listenNum = UnityEngine.Random.Range(1, 5);
                    audioStep++;
                }
            }
            else if (audioStep == 6)
            {

                if (_audio.isPlaying == false)
                {
                    // Range(3, 5) gives 3 or 4, so audio_3 or audio_4 plays.
                    int listenNum = UnityEngine.Random.Range(3, 5);
                    PlayAudio("YY" + Yingyu_Const.abSound, "audio_" + listenNum);
                    audioStep++;
                }


            }
            else if (audioStep == 7)
            {

                // Steps 7 to 10 only wait for silence between stages.
                if (_audio.isPlaying == false)
                {
                    audioStep++;
                }
            }
            else if (audioStep == 8)
            {

                if (_audio.isPlaying == false)
                {
                    audioStep++;
                }


            }
            else if (audioStep == 9)
            {

                if (_audio.isPlaying == false)
                {
                    audioStep++;
                }


            }
            else if (audioStep == 10)
            {
                if (_audio.isPlaying == false)
                {
                    audioStep++;
                }
            }
            else if (audioStep == 11)
            {
                if (_audio.isPlaying == false)
                {
                    // Step 11 adds the VoiceGO prompt under this object's parent, 375 units below
                    // its centre. voiceEnd later destroys it by that name and moves to step 15.
                    ResourceManager.Instance.LoadPrefab("ClickEgg", "VoiceGO", (Object[] objs) =>
                    {
                        if (objs.Length == 0)
                        {
                            return;
                        }
                        GameObject voiceTips = objs[0] as GameObject;
                        if (voiceTips == null)
                        {
                            return;
                        }
                        if (this == null)
                        {
                            return;
                        }
                        GameObject voiceGO = Instantiate(voiceTips) as GameObject;
                        voiceGO.name = "VoiceGO";
                        voiceGO.transform.SetParent(transform.parent);
                        voiceGO.transform.localPosition = new Vector3(0, -375, 0);
                        voiceGO.transform.localScale = Vector3.one;
                    });

                    audioStep++;
                }
            }
            else if (audioStep == 12)
            {

                // Steps 12 and 13 never advance on their own; voiceEnd or FindEgg must set the
                // next step.
                if (_audio.isPlaying == false)
                {
                }
            }
            else if (audioStep == 13)
            {
            }
            else if (audioStep == 14)
            {
                if (_audio.isPlaying == false)
                {
                    audioStep++;
                }
            }
            else if (audioStep == 15)
            {
                if (_audio.isPlaying == false)
                {
                    // Step 15 reports success through the callback stored by FindEgg, then parks
                    // on 16, which has no branch.
                    eggCallBackFunc(true);
                    audioStep++;

                }
            }


            else if (audioStep == 17)
            {
                if (_audio.isPlaying == false)
                {
                    // Steps 17 and 18 play audio_5, then hide the finger and stop at 19.
                    PlayAudio("YY" + Yingyu_Const.abSound, "audio_5");
                    audioStep++;
                }
            }
            else if (audioStep == 18)
            {
                if (_audio.isPlaying == false)
                {
                    touchImg.transform.localScale = Vector3.zero;
                    audioStep++;
                }
            }
            else if (audioStep == 20)
            {
                if (_audio.isPlaying == false)
                {
                    // Steps 20 to 22 play audio_2, then report success through the stored callback
                    // and park on 23.
                    PlayAudio("YY" + Yingyu_Const.abSound, "audio_2");
                    audioStep++;
                }
            }
            else if (audioStep == 21)
            {
                if (_audio.isPlaying == false)
                {
                    audioStep++;
                }
            }

            else if (audioStep == 22)
            {
                if (_audio.isPlaying == false)
                {
                    eggCallBackFunc(true);
                    audioStep++;
                }
            }
            else if (audioStep == 24)
            {
                // Steps 24 and 25 follow medalMove after the last medal lands. They report the
                // scene end, then open the shared EndPanel under this object's parent and stop at
                // 26.
                if (_audio.isPlaying == false)
                {
                    audioStep++;
                }
            }
            else if (audioStep == 25)
            {
                if (_audio.isPlaying == false)
                {
                    NativeManager.StatisticFunc("SceneEnd", theLetter);

                    ShuShuFunc("bplay_item_s5");


                    ResourceManager.Instance.LoadPrefab("commonpanel", "EndPanel", (Object[] objs) =>
                    {
                        if (objs.Length == 0)
                        {
                            return;
                        }
                        //创建一个物体
                        GameObject endMain = objs[0] as GameObject;
                        if (endMain == null)
                        {
                            return;
                        }
                        if (this == null)
                        {
                            return;
                        }

                        GameObject endGO = GameObject.Instantiate(endMain) as GameObject;
                        endGO.name = "EndPanel";
                        endGO.transform.parent = transform.parent;
                        endGO.transform.localScale = Vector3.one;
                        
                    });
                    audioStep++;

                }
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Removes the voice prompt found by name and jumps the loop to step 15, which fires the
    /// callback once _audio is silent.
    /// </summary>
    public void voiceEnd()
    {
        Destroy(GameObject.Find("VoiceGO"));
        UnityEngine.Random.Range(1, 5);

        Debug.Log(audioStep);
        audioStep = 15;

    }
    #endregion

    #region 初始化奖杯、点亮一个勋章

    /// <summary>
    /// 初始化勋章
    /// </summary>
    void initMedal()
    {
        // The saved item progress is the number of eggs already found in this scene. A non-zero
        // value resumes eggCount and repaints medal slots Medal1 to MedalN.
        int itemcount = YYProgressDataManager.GetProgressDataByItemID();
        Debug.Log(itemcount);
        if (itemcount != 0)
        {
            eggCount = itemcount;
            for (int i = 0; i < itemcount; i++)
            {
                // One-based letter index, as in EggJump: for sceneCount 3 with two saved items,
                // Medal1 and Medal2 get letters 9 and 10. Scene 6 adds 1.
                string medalletter = LetterType.getLetter(i + 1 + ((sceneCount - 1) * 4));

                if (sceneCount == 6)
                {
                    medalletter = LetterType.getLetter(i + 1 + ((sceneCount - 1) * 4) + 1);
                }

                Transform medalGO = GameObject.Find("HonorCollection").transform.Find("Medal" + (i + 1));

                ResetMedal(medalGO, medalletter);

            }
        }
        else
        {
            eggCount = 0;
        }

    }

    /// <summary>
    /// Swaps an existing slot's image for the sprite "medal_" + letter + "01" at native size;
    /// nothing happens if the slot is gone when loading completes.
    /// </summary>
    void ResetMedal(Transform medalGO, string medalLetter)
    {
        ResourceManager.Instance.LoadSprite("medals",
            new string[] {
                "medal_" + medalLetter + "01",

            }, (Object[] objs) =>
            {
                if (objs.Length == 0)
                {
                    return;
                }
                Sprite sp = objs[0] as Sprite;
                if (sp == null)
                {
                    return;
                }
                if (medalGO == null)
                {
                    return;
                }
                medalGO.GetComponent<Image>().sprite = sp;
                medalGO.GetComponent<Image>().SetNativeSize();
            });
    }

    /// <summary>
    /// Spawns a medal at local y -900 under this object's parent and resolves its letter. Once the
    /// sprite is set, medalMove flies it into its slot.
    /// </summary>
    public void addMedal()
    {
        WriteLetterPannel.SetActive(false);

        ResourceManager.Instance.LoadPrefab("medals", "Medal", (Object[] objs) =>
        {
            if (objs.Length == 0)
            {
                return;
            }

            GameObject medalprefab = objs[0] as GameObject;
            if (medalprefab == null)
            {
                return;
            }
            if (this == null)
            {
                return;
            }
            //实例化勋章
            GameObject medal = Instantiate(medalprefab);
            medal.transform.SetParent(transform.parent);
            medal.transform.localPosition = new Vector3(0, -900, 0);
            medal.transform.localScale = Vector3.one;

            // eggCount - 1 is the egg just found, because addEgg incremented first. E.g. scene 2
            // after the second egg: eggCount is 3, so the index is 2 + 4 = 6, the same index
            // EggJump used.
            string medalletter = LetterType.getLetter(eggCount - 1 + ((sceneCount - 1) * 4));
            // In YY2 every branch resolves the letter from sec_id.
            if (Util.CurSelectType == "YY2")
            {
                medalletter = LetterType.getLetter(AppConst.sec_id);

                if (isEnd)
                {
                    medalletter = LetterType.getLetter(AppConst.sec_id);
                }

                if (sceneCount == 6)
                {

                    medalletter = LetterType.getLetter(AppConst.sec_id);

                    if (isEnd)
                    {
                        medalletter = LetterType.getLetter(AppConst.sec_id);
                    }
                }
            }
            else
            {
                if (isEnd)
                {
                    medalletter = LetterType.getLetter(eggCount + ((sceneCount - 1) * 4));
                }

                if (sceneCount == 6)
                {

                    // Scene 6 adds 1, matching EggJump's offset.
                    medalletter = LetterType.getLetter(eggCount - 1 + (((sceneCount - 1) * 4) + 1));

                    if (isEnd)
                    {
                        medalletter = LetterType.getLetter(eggCount + (((sceneCount - 1) * 4) + 1));
                    }
                }
            }

            ResourceManager.Instance.LoadSprite("medals",
                new string[] {
                "medal_" + medalletter + "01",

                }, (Object[] spriteObjs) =>
                {
                    if (spriteObjs.Length == 0)
                    {
                        return;
                    }
                    Sprite sp = spriteObjs[0] as Sprite;
                    if (sp == null)
                    {
                        return;
                    }
                    if (medal == null)
                    {
                        return;
                    }
                    medal.GetComponent<Image>().sprite = sp;
                    medal.GetComponent<Image>().SetNativeSize();

                    StartCoroutine(medalMove(medal));
                });


        });
    }


    IEnumerator medalMove(GameObject go)
    {
        PlayAudio("YY" + Yingyu_Const.abSound, "sound_badge");

        // The target slot matches the medal's letter: Medal(eggCount - 1), or Medal(eggCount) once
        // isEnd is set.
        int medalCount = eggCount - 1;

        if (isEnd)
        {
            medalCount = eggCount;
        }

        Debug.Log("MedalCount-------------" + medalCount);

        Vector3 targetPos = GameObject.Find("HonorCollection").transform.Find("Medal" + medalCount).transform.position;

        // Each frame moves the medal at 10 units per second and spins it about y at 4000 degrees
        // per second, until it is within 0.01 of the slot.
        while (Vector3.Distance(go.transform.position, targetPos) > 0.01f)
        {

            go.transform.Rotate(Vector3.up * Time.deltaTime * 4000f);
            go.transform.position = Vector3.MoveTowards(go.transform.position, targetPos, 10f * Time.deltaTime);
            yield return null;
        }

        // Snaps exactly onto the slot, clears the spin and reparents the medal under
        // HonorCollection.
        go.transform.position = targetPos;
        go.transform.rotation = Quaternion.Euler(0, 0, 0);
        go.transform.parent = GameObject.Find("HonorCollection").transform;

        // The placeholder slot is destroyed, so the flown medal takes its place.
        Destroy(GameObject.Find("HonorCollection").transform.Find("Medal" + medalCount).gameObject);
        // The last medal starts the ending at step 24; otherwise the Rocker is told to move right.
        if (isEnd)
        {
            audioStep = 24;
        }
        else
        {
            GameObject.Find("Rocker").GetComponent<RockerManager>().leftOrRight("Right");
        }
        StopCoroutine("medalMove");
    }
    #endregion
    #region 退出游戏
    /// <summary>
    /// Sets the menu's scroll index to sec_id + 1, stops every sound and opens YYGroupMenuScene,
    /// calling ShowLRImage(false, false) in the open callback.
    /// </summary>
    public void BackHome()
    {

        ScrollController.curIndex = AppConst.sec_id + 1;

        SoundManager.Instance.StopAllSound();
        LoadSceneManager.Instance.OpenScene("YYGroupMenuScene", () => {

            ResLoadingManager.Instance.ShowLRImage(false, false);
        });


    }

    #endregion
}
