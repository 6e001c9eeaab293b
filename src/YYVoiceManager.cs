/*
 * Records and plays back the player's voice through native commands. Start asks for recording
 * permission, and the first non-null native reply decides whether Record runs. Record first shows
 * "talk", starts recording and fills the bar over 5 seconds. It then shows "listen" and plays the
 * recording back for 5 seconds. After that it restores the section's music and notifies the
 * LittleEnglishFindLetterManager on "RockerBefore". GetMaxVolume reads the newest microphone
 * samples from this object's AudioSource clip.
 */
using System.Collections;
using UnityEngine;
using LitJson;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class YYVoiceManager : MonoBehaviour
{
    public Image voiceBar;

    public SkeletonGraphic voiceSpine;



    private bool isHaveMicrophone;

    private string[] devices;

    /// <summary>
    /// The number of samples GetMaxVolume reads per call.
    /// </summary>
    private static int VOLUME_DATA_LENGTH = 128;

    private bool showVolume = false;

    AudioSource voiceAudio;

    public const int SamplingRate = 8000;

    /// <summary>
    /// Cleared by the first non-null reply in NativeCallBackFunc.
    /// </summary>
    bool callBackEnabled = true;
    // Use this for initialization
    void Start ()
    {
        voiceAudio = GetComponent<AudioSource>();
        CheckDevices();
        
    }

    /// <summary>
    /// The whole sequence takes about 10 seconds: 5 seconds of recording followed by 5 seconds of
    /// playback.
    /// </summary>
    IEnumerator Record() {
        SoundManager.Instance.StopBackSound();

        Spine.AnimationState animationState = voiceSpine.AnimationState;
        // Resetting the pose and clearing the tracks before each SetAnimation keeps bones from the
        // previous animation out of the new one.
        voiceSpine.Skeleton.SetToSetupPose();
        animationState.ClearTracks();
        Debug.Log("开始录音啦---------------");
        animationState.SetAnimation(0, "talk", true);
        OnClickStartBtn();
        // Tweens fillAmount from its current value to 1 over 5 seconds, matching the wait below.
        // The bar is not reset here.
        DOTween.To(() => voiceBar.fillAmount, x => voiceBar.fillAmount = x, 1f, 5f);
        yield return new WaitForSeconds(5);
        voiceSpine.Skeleton.SetToSetupPose();
        animationState.ClearTracks();
        Debug.Log("开始录音播放啦---------------");
        animationState.SetAnimation(0, "listen", true);
        OnClickEndBtn();
        yield return new WaitForSeconds(5);
        string audioName = "";
        // Sections 1 and 3 both map to "bgm_forest". Any sec_id outside 1–5, including 0, falls
        // through to "bgm_castle".
        if (AppConst.sec_id == 1)
        {
            audioName = "bgm_forest";
        }else if (AppConst.sec_id == 2)
        {
            audioName = "bgm_town";
        }else if (AppConst.sec_id == 3)
        {
            audioName = "bgm_forest";
        }else if (AppConst.sec_id == 4)
        {
            audioName = "bgm_beach";
        }else if (AppConst.sec_id == 5)
        {
            audioName = "bgm_desert";
        }
        else
        {
            audioName = "bgm_castle";
        }
        SoundManager.Instance.PlayBackSound("YY" + Yingyu_Const.abSound, audioName);
        // Looks up "RockerBefore" by name, so an active object with that name and component must
        // exist when the sequence ends.
        GameObject.Find("RockerBefore").GetComponent<LittleEnglishFindLetterManager>().voiceEnd();
    }

    /// <summary>
    /// The reply is routed to NativeCallBackFunc, and a "cb_get_record_permission" reply there
    /// starts Record.
    /// </summary>
    private void CheckDevices()
    {
        JsonData cmdJson = new JsonData
        {
            ["type"] = "get_record_permission",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "NativeCallBackFunc",
        };
        string cmd = cmdJson.ToJson();
        Debug.Log(cmd);
        NativeManager.callNativeFunc(cmd);
    }

    /// <summary>
    /// Sends the "bplay_record" statistic with the current sec_id and item_id before the
    /// start_record command.
    /// </summary>
    private void OnClickStartBtn()
    {
        Debug.Log("start record");
        JsonData data = new JsonData();
        data["sec_id"] = AppConst.sec_id.ToString();
        data["item_id"] = AppConst.item_id.ToString();
        NativeManager.TAStatisticFunc("bplay_record", data);
        JsonData cmdJson = new JsonData
        {
            ["type"] = "start_record",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "NativeCallBackFunc",
        };
        string cmd = cmdJson.ToJson();
        Debug.Log(cmd);
        NativeManager.callNativeFunc(cmd);
    }

    private void OnClickEndBtn()
    {
        Debug.Log("play record");
        JsonData cmdJson = new JsonData
        {
            ["type"] = "play_record",
            ["obj_name"] = gameObject.name,
            ["func_name"] = "NativeCallBackFunc",
        };
        string cmd = cmdJson.ToJson();
        Debug.Log(cmd);
        NativeManager.callNativeFunc(cmd);
        OnClickPlayBtn();

    }

    void OnClickPlayBtn()
    {
    }

    /// <summary>
    /// The flag is cleared before the type is checked. Whatever the first non-null reply is, every
    /// later reply is ignored, so Record can start at most once per component.
    /// </summary>
    void NativeCallBackFunc(string content)
    {
        Debug.Log("CallBack------------" + content);

        if (content != null)
        {
            if (callBackEnabled)
            {
                callBackEnabled = false;
                if (content.Contains("type"))
                {
                    JsonData result = JsonMapper.ToObject(content);
                    if (result != null)
                    {
                        if ("cb_get_record_permission".Equals((string)result["type"]))
                        {
                            StartCoroutine(Record());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the largest positive sample among the newest 128 samples, and 0 if none is positive.
    /// For example, a position of 200 gives a start of 73, so samples 73–200 are read. Any position
    /// below 127 returns 0.
    /// </summary>
    private float GetMaxVolume()
    {
        float a = 0;
        float[] waveData = new float[VOLUME_DATA_LENGTH];

        // Passing null selects the default microphone device.
        int micPosition = Microphone.GetPosition(null) - VOLUME_DATA_LENGTH + 1;
        if (micPosition < 0)
        {
            return 0;
        }

        voiceAudio.clip.GetData(waveData, micPosition);

        for (int i = 0; i < VOLUME_DATA_LENGTH; ++i)
        {
            float wavePeak = waveData[i];
            if (wavePeak > a)
            {
                a = wavePeak;
            }
        }


        
        return a;
    }

}
