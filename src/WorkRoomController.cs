/*
 * Runs a scripted dialogue scene through the integer audioStep. Update handles the steps that wait
 * on movement, silence or a one-second timer. HandleAudioCallBack handles the steps reached when a
 * clip started by playAudio calls back, and waitFunc is this class's only way past steps 7 and 15.
 * The static isBack picks the path: a first visit starts at step 0 and ends at the map prompt. A
 * return starts at step 16 and opens the map with finished regions marked, or at step 22 for a
 * celebration when all four region flags are set. nextScene and enterSceneFunc load a region, and
 * homeFunc loads the menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 工作室逻辑控制脚本
/// </summary>
public class WorkRoomController : MonoBehaviour
{

    /// <summary>
    /// Set by nextScene to the chosen region index 1 to 4; being static, it survives scene loads.
    /// </summary>
    public static int sceneFlag;    //场景是选标志
    /// <summary>
    /// enterSceneFunc raises this before a region loads, so the next Start of this controller takes
    /// the return path.
    /// </summary>
    public static bool isBack;    //场景是否是返回的标志

    /// <summary>
    /// Region completion flags, none of them set in this class. Start selects step 22 when all four
    /// are set, nextScene refuses a region whose flag is set, and onJuanzhouClickFunc hides that
    /// region's marker.
    /// </summary>
    public static bool iceFlag;
    public static bool groundFlag;
    public static bool desertFlag;
    public static bool seaFlag;

    /// <summary>
    /// normalFunc arms this at step 6 and the first onClickFunc clears it, so the toolbox opens
    /// only once.
    /// </summary>
    public bool bagClickFlag;   //工具箱出现标志
    public GameObject boshiGO;
    public GameObject belehuGO;
    public GameObject mapGO;
    public GameObject toolCanvas;
    public GameObject scrollImg;
    public GameObject circleGO1;
    public GameObject circleGO2;

    public GameObject caidaiGO; //彩带
    public GameObject honorGO;

    /// <summary>
    /// clickJuanzhouFunc arms this and onJuanzhouClickFunc clears it, so the map opens only once
    /// per arming.
    /// </summary>
    private bool juanzhouClickFlag;

    /// <summary>
    /// Makes the end-of-walk branch of steps 0 and 16 run only once.
    /// </summary>
    private bool moveFlag = true;
    /// <summary>
    /// The first accepted nextScene clears this, so further map clicks are ignored while the
    /// delayed load is pending.
    /// </summary>
    private bool enterFlag = true;

    private string sceneName = "";
    private AudioSource audio;
    /// <summary>
    /// Position in the script: it is 0 on a first visit, and Start sets it to 16 or 22 on a return.
    /// </summary>
    private int audioStep;

    void Start()
    {
        audio = GetComponent<AudioSource>();

        //--------这个脚本只能在调一级场景的时候执行播放一次
        if (!isBack)
        {
            //背景声音
            UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_cake_bkg", 1.0f, true);

            belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(3);
        }

        else
        {

            scrollImg.SetActive(false);
            if (iceFlag && groundFlag && desertFlag && seaFlag)
            {
                // All regions are done, so the dialogue is skipped and the scene goes straight to
                // the celebration.
                audioStep = 22;

            }
            else
            {
                audioStep = 16;

                boshiGO.GetComponent<BoshiController>().actFunc(4);
                belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(3);
            }
        }
    }

    /// <summary>
    /// Starts at exactly 1 and is reset to exactly 1, so the timer == 1 test fires only on the
    /// first silent frame of a wait. At 60 fps it drops by about 0.0167 per frame and falls below 0
    /// after roughly 60 frames, about one second.
    /// </summary>
    private float timer = 1;

    private string PathURL = "";

    void Update()
    {
        // While belehuGO's local x stays above 600, it is translated along its own right axis each
        // frame; once it is not, the entry walk is over.
        if (audioStep == 0)
        {
            //----进入动画出现
            if (belehuGO.transform.localPosition.x > 600)
            {
                belehuGO.transform.Translate(Vector3.right * Time.deltaTime * 2);
            }
            else
            {
                //移动完成
                if (moveFlag)
                {
                    audioStep++;
                    // Looping is turned off before the dialogue clips play on this AudioSource, so
                    // isPlaying can turn false and the silent waits can end.
                    audio.loop = false;
                    moveFlag = false;
                    belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(1);
                }
            }
        }
        else if (audioStep == 1)
        {
            // Steps 1, 6, 8, 14, 18, 20 and 22 advance before acting, so each runs for exactly one
            // frame.
            audioStep++;

            speakStart();
        }
        else if (audioStep == 3)
        {
            // Waits for the clip to end, poses belehuGO once and waits about a second. It then
            // moves to step 4 and calls HandleAudioCallBack directly, which runs the step-4
            // branch; steps 9 and 11 lead into branches 10 and 12 the same way.
            if (!audio.isPlaying)
            {
                if (timer == 1)
                {
                    belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(1);
                }
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    audioStep++;
                    timer = 1;
                    HandleAudioCallBack();
                }
            }
        }
        else if (audioStep == 6)
        {
            audioStep++;

            normalFunc();

            circleGO1.SetActive(true);
        }
        else if (audioStep == 8)
        {
            audioStep++;

            askMapFunc();
        }
        else if (audioStep == 9)
        {
            if (!audio.isPlaying)
            {
                if (timer == 1)
                {
                    belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(1);

                }
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    audioStep++;
                    timer = 1;
                    HandleAudioCallBack();
                }
            }
        }
        else if (audioStep == 11)
        {
            if (!audio.isPlaying)
            {
                if (timer == 1)
                {
                    boshiGO.GetComponent<BoshiController>().actFunc(4);
                }
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    audioStep++;
                    timer = 1;
                    HandleAudioCallBack();
                }
            }
        }
        else if (audioStep == 13)
        {
            if (!audio.isPlaying)
            {
                // Same wait, but with no direct callback: step 14 is handled by Update on the next
                // frame.
                if (timer == 1)
                {
                    belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(1);
                }
                timer -= Time.deltaTime;
                if (timer < 0)
                {
                    audioStep++;
                    timer = 1;
                }
            }
        }
        else if (audioStep == 14)
        {
            audioStep++;

            // Arms the map click and shows circleGO2; the script then rests at step 15.
            clickJuanzhouFunc();

            circleGO2.SetActive(true);
        }
        else if (audioStep == 16)
        {
            //----播放动画，都完成了，之后播报一级场景提示
            if (belehuGO.transform.localPosition.x > 600)
            {
                belehuGO.transform.Translate(Vector3.right * Time.deltaTime * 2);
            }
            else
            {
                //移动完成
                if (moveFlag)
                {
                    // taskDoneFunc's clip calls back at step 17, which continues through
                    // HandleAudioCallBack.
                    audioStep++;

                    moveFlag = false;

                    //播放
                    taskDoneFunc();
                }
            }
        }
        else if (audioStep == 18)
        {
            audioStep++;

            otherTaskFunc();
        }
        else if (audioStep == 20)
        {
            audioStep++;

            //执行出现地图操作
            clickJuanzhouFunc();
            // clickJuanzhouFunc must run first, because onJuanzhouClickFunc does nothing unless
            // juanzhouClickFlag is set; together they open the map without a click.
            onJuanzhouClickFunc();
        }
        else if (audioStep == 22)
        {
            audioStep++;

            //庆祝
            caidaiGO.SetActive(true);
            honorGO.SetActive(true);

            // This clip's callback arrives at step 23, which lets HonorManager accept touches.
            playAudio("Audio/konglong/kaogu_done");

            NativeManager.StatisticFunc("SceneEnd", "KaoguScene");

        }
    }

    /// <summary>
    /// Speaks the start.
    /// </summary>
    /// 
    public void speakStart()
    {
        playAudio("Audio/konglong/kaogu_labs_hurt");
        //动画
        boshiGO.GetComponent<BoshiController>().actFunc(5);
    }

    public void velvaviaSpeak()
    {

        playAudio("Audio/konglong/kaogu_labs_start");

        //动画
        belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(2);
        boshiGO.GetComponent<BoshiController>().actFunc(6);
    }

    public void boshiSpeak()
    {
        playAudio("Audio/konglong/kaogu_labs_reply");

        //动画
        boshiGO.GetComponent<BoshiController>().actFunc(1);
        belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(1);
    }

    public void normalFunc()
    {
        //动画
        boshiGO.GetComponent<BoshiController>().actFunc(2);

        bagClickFlag = true;
    }

    /// <summary>
    /// Steps 7 and 15 have no branch in Update or HandleAudioCallBack, so only this increment moves
    /// the script past them.
    /// </summary>
    public void waitFunc()
    {
        audioStep++;
    }

    public void askMapFunc()
    {
        playAudio("Audio/konglong/kaogu_tool_next");

        //动画
        belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(2);
    }

    public void juanzhouFunc()
    {
        playAudio("Audio/konglong/kaogu_labs_map_hint");

        scrollImg.SetActive(false);

        //动画
        boshiGO.GetComponent<BoshiController>().actFunc(3);
        belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(1);
    }

    public void pickJuanzhouFunc()
    {
        playAudio("Audio/konglong/kaogu_labs_map_go");

        //动画
        boshiGO.GetComponent<BoshiController>().actFunc(4);
        belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(2);
    }

    public void clickJuanzhouFunc()
    {
        //动画
        boshiGO.GetComponent<BoshiController>().actFunc(4);
        belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(1);

        juanzhouClickFlag = true;
    }

    public void taskDoneFunc()
    {
        playAudio("Audio/konglong/kaogu_task_alldone");

        //动画
        belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(2);
        boshiGO.GetComponent<BoshiController>().actFunc(4);
    }

    public void otherTaskFunc()
    {
        playAudio("Audio/konglong/kaogu_task_allreply");

        scrollImg.SetActive(false);

        //动画
        boshiGO.GetComponent<BoshiController>().actFunc(3);
        belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(1);
    }

    /// <summary>
    /// 工具箱点击事件
    /// </summary>
    public void onClickFunc()
    {
        // Clicks before normalFunc has run, or after the first accepted click, are ignored.
        if (bagClickFlag)
        {

            Debug.Log("---------click");

            bagClickFlag = false;

            GameObject.Find("BagImg").GetComponent<AudioSource>().Play();

            Destroy(circleGO1);

            toolCanvas.SetActive(true);
        }
    }

    /// <summary>
    /// 地图出现操作
    /// </summary>
    public void onJuanzhouClickFunc()
    {
        if (juanzhouClickFlag)
        {

            Debug.Log("---------地图出现");

            GameObject.Find("BoshiGO").transform.Find("Button").GetComponent<AudioSource>().Play();

            circleGO2.SetActive(false);

            juanzhouClickFlag = false;

            mapGO.SetActive(true);

            // Hides the Circle child on each finished region's button, leaving markers only on
            // regions still to do.
            if (iceFlag)
            {
                mapGO.transform.Find("IceBtn").Find("Circle").gameObject.SetActive(false);
            }
            if (groundFlag)
            {
                mapGO.transform.Find("GroundBtn").Find("Circle").gameObject.SetActive(false);
            }
            if (desertFlag)
            {
                mapGO.transform.Find("DesertBtn").Find("Circle").gameObject.SetActive(false);
            }
            if (seaFlag)
            {
                mapGO.transform.Find("SeaBtn").Find("Circle").gameObject.SetActive(false);
            }
        }
    }


    public void playAudio(string clipname)
    {
        string bundlename = TownSceneNameManager.GetBundleName();
        // Only the text after the last '/' is used: "Audio/konglong/kaogu_done" becomes
        // "kaogu_done", looked up in the bundle named by TownSceneNameManager.
        string auidoName = clipname.Substring(clipname.LastIndexOf("/") + 1);

        UnitySingleton<SoundManager>.Instance.PlaySound(bundlename, auidoName, audio, HandleAudioCallBack);
    }

    private void HandleAudioCallBack()
    {
        // Unity's overloaded == makes a destroyed component equal null, so a callback that arrives
        // after this object is gone stops here.
        if (this == null) return;

        //----对话播放完会调用对话之外的步骤，需要处理一下
        UnityEngine.Debug.Log("AudioStep:" + audioStep);
        // Steps 3, 9, 11 and 13 have no branch here; their clips end quietly and Update's timers
        // take over.
        if (audioStep == 2)
        {
            audioStep += 1;

            velvaviaSpeak();
        }
        else if (audioStep == 4)
        {
            audioStep += 1;

            boshiSpeak();
        }
        else if (audioStep == 5)
        {
            boshiGO.GetComponent<BoshiController>().actFunc(2);

            audioStep += 1;
        }
        else if (audioStep == 10)
        {
            audioStep += 1;

            juanzhouFunc();
        }
        else if (audioStep == 12)
        {
            audioStep += 1;

            pickJuanzhouFunc();
        }
        else if (audioStep == 17)
        {
            // At steps 17 and 19 the step advances and the method calls itself. Steps 18 and 20
            // have no branch here, so the recursion ends at once and Update acts on the next
            // frame.
            belehuGO.GetComponent<KaoGUVelvaviaController>().actFunc(1);

            audioStep += 1;

            HandleAudioCallBack();
        }
        else if (audioStep == 19)
        {
            boshiGO.GetComponent<BoshiController>().actFunc(4);
            audioStep += 1;

            HandleAudioCallBack();
        }

        else if (audioStep == 23)
        {
            // The final callback after the celebration clip; the step stays at 23.
            honorGO.GetComponent<HonorManager>()._touchFlag = true;
        }
    }

    /// <summary>
    /// 动画播放
    /// </summary>
    /// <param name="index">Index.</param>
    private IEnumerator AnimationFunc(int index)
    {
        while (true)
        {
            yield return null;
        }

    }

    public void nextScene(int sceneIdx)
    {
        if (enterFlag)
        {
            // Each index is accepted only while its region is undone; an unknown index or a
            // finished region leaves enterFlag set so the player can pick again. For example,
            // sceneIdx 3 with desertFlag false picks TownDesert, plays the clip
            // "kaogu_labs_map_confirm3" and loads after 4 seconds instead of 3.
            if (sceneIdx == 1 && !iceFlag)
            {
                enterFlag = false;
                sceneName = "TownIce";
                sceneFlag = sceneIdx;
                playAudio("Audio/konglong/kaogu_labs_map_confirm" + sceneIdx);
                // Invoke finds the method by its string name, so this string must keep matching
                // enterSceneFunc.
                Invoke("enterSceneFunc", 3f);
            }
            else if (sceneIdx == 2 && !groundFlag)
            {
                enterFlag = false;
                sceneName = "TownGround";
                sceneFlag = sceneIdx;
                playAudio("Audio/konglong/kaogu_labs_map_confirm" + sceneIdx);
                Invoke("enterSceneFunc", 3f);
            }
            else if (sceneIdx == 3 && !desertFlag)
            {
                enterFlag = false;
                sceneName = "TownDesert";
                sceneFlag = sceneIdx;
                playAudio("Audio/konglong/kaogu_labs_map_confirm" + sceneIdx);
                Invoke("enterSceneFunc", 4f);
            }
            else if (sceneIdx == 4 && !seaFlag)
            {
                enterFlag = false;
                sceneName = "TownSea";
                sceneFlag = sceneIdx;
                playAudio("Audio/konglong/kaogu_labs_map_confirm" + sceneIdx);
                Invoke("enterSceneFunc", 3f);
            }
        }
    }

    public void enterSceneFunc()
    {
        // Set before loading, so returning to this scene runs the return path in Start.
        isBack = true;

        UnitySingleton<LoadSceneManager>.Instance.OpenScene(sceneName, () =>
                    {
                        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                    });

    }

    public void homeFunc()
    {
        // Reports "progress3" once any region has been entered and "progress2" before that.
        if (WorkRoomController.isBack)
        {
            NativeManager.StatisticFunc("BackClick", "progress3");
        }
        else
        {
            NativeManager.StatisticFunc("BackClick", "progress2");
        }

        UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () =>
                    {
                        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
                    });
    }

}
