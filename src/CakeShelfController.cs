/*
 * Runs the shop character's Spine animation and voice lines and sequences the cake stages.
 * CakeMoveController calls isTrue after each stage's drops. isTrue sets moveFlag from
 * CakeManager.cakeCount and plays a line or starts a one-second timer. The next stage's pieces are
 * then spawned either by the audio-finished callback (stages 1, 2 and the end) or by Update once
 * the timer runs out (stages 3 and 4). addCakeFlag makes each of those actions run only once per
 * stage.
 */
using System.Collections;
using UnityEngine;
using Spine.Unity;
using LitJson;

/// <summary>
/// 创建时间：2017年12月25日
/// 文件描述：角色的动画和对话语音控制
/// </summary>
public class CakeShelfController : MonoBehaviour {
    public SkeletonGraphic skeletonGraphic;
    [Space(18)]
    [SpineAnimation]
    public string welcome;
    [SpineAnimation]
    public string welcome2;
    [SpineAnimation]
    public string welcome3;
    [SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string end;

    public GameObject bgGO;
    public GameObject honorGO;
    public GameObject caidaiGO;
    private AudioSource _audio;
    /// <summary>
    /// Holds the step isTrue chose: 0 at the welcome, 1 to 4 after each stage, 5 after the final
    /// drop, and 6 during the closing line.
    /// </summary>
    private int moveFlag;
    private float timer;
    /// <summary>
    /// This counter is reset to 0 whenever moveFlag changes. An action runs only when the counter
    /// first reaches 1, and later ticks or callbacks keep raising it without repeating the action.
    /// </summary>
    private int addCakeFlag;

	void Start () {
        moveFlag = 0;
        timer = 1.0f;
        addCakeFlag = 0;
        _audio = GetComponent<AudioSource>();
        audioPlay("Audio/cake_welcome");
        StartCoroutine(animatePlay(welcome));
	}
	
	void Update () {
        // isTrue sets timer to 1 s. When it runs out, the board pieces are swapped once and the
        // four-piece stage starts with its shadow reveal.
        if (moveFlag == 3)
        {
            timer -= Time.deltaTime;
            if(timer < 0)
            {
                addCakeFlag += 1;
                if(addCakeFlag == 1)
                {
                    bgGO.GetComponent<CakeManager>().removeCake(8);
                    bgGO.GetComponent<CakeManager>().addCake2(4, 4);
                    bgGO.GetComponent<CakeManager>().changeBoardCake(true);
                    bgGO.GetComponent<CakeManager>().setShaderShow(2);
                }
            }
        }
        else if (moveFlag == 4)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                addCakeFlag += 1;
                if(addCakeFlag == 1)
                {
                    bgGO.GetComponent<CakeManager>().removeCake(3);
                    bgGO.GetComponent<CakeManager>().addCake(5, 6);
                    bgGO.GetComponent<CakeManager>().changeSVCake(true);

                    JsonData statisticsData = new JsonData();
                    statisticsData["sec_id"] = AppConst.sec_id.ToString();
                    statisticsData["item_id"] = AppConst.item_id.ToString();
                    statisticsData["trial"] = AppConst.trial;
                    NativeManager.TAStatisticFunc("bplay_item_s4", statisticsData);
                }
            }
        }
    }

    public IEnumerator animatePlay(string aniName)
    {
        Debug.Log(aniName);
        Spine.AnimationState state = skeletonGraphic.AnimationState;
        state.ClearTracks();
        // The clip plays once on track 0. After it completes, the idle animation loops.
        // ClearTracks first stops any clip still playing.
        Spine.TrackEntry track = state.SetAnimation(0, aniName, false);
        yield return new WaitForSpineAnimationComplete(track);
        state.SetAnimation(0, normal, true);
    }

    /// <summary>
    /// 播放对话语音
    /// </summary>
    /// <param name="clipname">语音路径</param>
    public void audioPlay(string clipname)
    {
        // Only the text after the last slash is used as the asset name. For example,
        // Audio/cake_welcome gives cake_welcome. A name with no slash is kept whole, because -1 +
        // 1 is 0.
        string path = clipname.Substring(clipname.LastIndexOf("/") + 1);
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), path, GetComponent<AudioSource>(), HandleAudioCallBack);
    }

    private void HandleAudioCallBack()
    {
        // After the welcome line finishes, touch blocking is removed and the guiding finger starts
        // moving.
        if(moveFlag == 0)
        {
            addCakeFlag += 1;
            if(addCakeFlag == 1)
            {
                GameObject.Find("EnableTouchGO").SetActive(false);
                bgGO.GetComponent<CakeManager>().finger.SetActive(true);
                bgGO.GetComponent<CakeManager>().finger.GetComponent<FingerMoveController>()._moveFlag = true;
            }
        }

        if(moveFlag == 1)
        {
            addCakeFlag += 1;
            if(addCakeFlag == 1)
            {
                bgGO.GetComponent<CakeManager>().removeCake(3);
                bgGO.GetComponent<CakeManager>().addCake(2, 6);
                bgGO.GetComponent<CakeManager>().changeSVCake(true);
            }
        }
        else if (moveFlag == 2)
        {
            addCakeFlag += 1;
            if (addCakeFlag == 1)
            {
                bgGO.GetComponent<CakeManager>().addCake2(3, 8);
                bgGO.GetComponent<CakeManager>().changeBoardCake(true);
                bgGO.GetComponent<CakeManager>().setShaderShow(1);

                JsonData statisticsData = new JsonData();
                statisticsData["sec_id"] = AppConst.sec_id.ToString();
                statisticsData["item_id"] = AppConst.item_id.ToString();
                statisticsData["trial"] = AppConst.trial;
                NativeManager.TAStatisticFunc("bplay_item_s3", statisticsData);
            }
        }
        else if (moveFlag == 5)
        {
            // The end line's callback switches to step 6 and plays the closing line. Because of
            // the else-if chain, the step 6 branch waits for that line's own callback, which then
            // makes the honor object touchable.
            addCakeFlag += 1;
            if(addCakeFlag == 1)
            {
                addCakeFlag = 0;
                moveFlag = 6;
                audioPlay("Audio/cake_all_done");
                honorGO.SetActive(true);

                caidaiGO.SetActive(true);

                NativeManager.StatisticFunc("SceneEnd", "CakeScene");
            }
        }
        else if (moveFlag == 6)
        {
            addCakeFlag += 1;
            if (addCakeFlag == 1)
            {
                honorGO.GetComponent<HonorManager>()._touchFlag = true;
            }
        }
    }

    public void isTrue()
    {
        // The timer is reset on every call, so stages 3 and 4 always wait a full second before
        // their Update action.
        timer = 1.0f;
        if(CakeManager.cakeCount == 1)
        {
            moveFlag = 1;
            addCakeFlag = 0;
            bgGO.GetComponent<CakeManager>().changeSVCake(false);
            audioPlay("Audio/cake_welcome_2");
            StartCoroutine(animatePlay(welcome2));
        }
        else if (CakeManager.cakeCount == 2)
        {
            moveFlag = 2;
            addCakeFlag = 0;
            bgGO.GetComponent<CakeManager>().changeSVCake(false);
            audioPlay("Audio/cake_welcome_3");
            StartCoroutine(animatePlay(welcome3));
        }
        else if (CakeManager.cakeCount == 3)
        {
            moveFlag = 3;
            addCakeFlag = 0;
            bgGO.GetComponent<CakeManager>().changeBoardCake(false);
        }
        else if (CakeManager.cakeCount == 4)
        {
            moveFlag = 4;
            addCakeFlag = 0;
            bgGO.GetComponent<CakeManager>().changeBoardCake(false);
        }
        else
        {
            // A cakeCount of 0, which CakeMoveController sets after the final drop, reaches this
            // branch and ends the sequence.
            moveFlag = 5;
            addCakeFlag = 0;
            CakeManager.cakeCount = 0;
            audioPlay("Audio/cake_make_done");
            bgGO.GetComponent<CakeManager>().changeSVCake(false);
            StartCoroutine(animatePlay(end));
        }
    }
}
