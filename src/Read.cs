/*
 * Runs the reading stage: it shows the current letter, plays a reading prompt and the letter's own
 * reading, then asks the native side for record permission. The native reply arrives in
 * callBackFunc, which starts a timed cycle that sends start_record, waits three seconds while the
 * voice bar fills, and then sends play_record. Three seconds later it restores background music
 * and advances RSXLManager. Native requests are JSON naming this GameObject and callBackFunc as
 * the reply target, so the object's name and that method's name must stay as they are.
 */
using System;
using System.Collections;
using LitJson;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

[RequireComponent(typeof(AudioSource))]
public class Read : MonoBehaviour
{
    public SkeletonGraphic voice;
    public Image voiceBar;
    public GameObject word;
    private bool isHaveMicrophone = false;
    private string[] devices = null;
    private bool showVolume = false;
    /// <summary>
    /// Samples per second, used to turn a microphone position into seconds in Volume.
    /// </summary>
    public const int SamplingRate = 8000;
    private AudioSource audio;
    private string resPath = "Sprites/Level1/";
    /// <summary>
    /// Lets only the first native reply through; callBackFunc clears it before looking at the
    /// content.
    /// </summary>
    private bool callBackEnabled = true;
   

    // Use this for initialization
    void Start()
    {
        NativeManager.StatisticFunc("Step2", AppConst.item_id.ToString());
        ShuShuFunc();
        resPath = "Sprites/Level" + AppConst.sec_id + "/";
        // The speaking character stays hidden until permission is granted.
        voice.gameObject.SetActive(false);
        voiceBar.fillAmount = 0;
        Init();
        audio = GetComponent<AudioSource>();
    }

    private void ShuShuFunc()
    {
        JsonData datas = new JsonData();
        datas["sec_id"] = AppConst.sec_id.ToString();
        datas["item_id"] = AppConst.item_id.ToString();
        datas["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s2",datas);
    }

    // 发起检测对应的权限
    private void CheckDevices()
    {
        if (voice == null)
        {
            return;
        }
        // Background music is stopped before recording; EndPlay starts it again.
        SoundManager.Instance.StopBackSound();
        JsonData data = new JsonData();
        data["type"] = "get_record_permission";
        data["obj_name"] = this.gameObject.name;
        data["func_name"] = "callBackFunc";
        String datastr = data.ToJson();
        Debug.Log(datastr);
        NativeManager.callNativeFunc(datastr);
    }


    public void Init()
    {
        // 标题
        word.SetActive(false);
        Image wordImage = word.GetComponent<Image>();
        ResourceManager.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new string[] { "letter_" + Pinyin_Const.levelName }, (objs) => {
            if (objs.Length == 0)
            {
                return;
            }
            Sprite sprite = objs[0] as Sprite;
            if (sprite == null)
            {
                return;
            }
            if (wordImage == null)
            {
                return;
            }
            wordImage.sprite = sprite;
            wordImage.SetNativeSize();
            word.SetActive(true);
        });
        // Starts the prompt chain: the shared "read" clip, then PlaySecondAudio, then
        // CheckDevices, each started from the previous clip's completion callback.
        PlayNormalAudio();
    }

    void PlayNormalAudio()
    {
        SoundManager.Instance.PlaySound("PY" + Pinyin_Const.abSound, "read",GameObject.Find("AudioClip").GetComponent<AudioSource>(), PlaySecondAudio);
    }

    void PlaySecondAudio()
    {
        // Stops the chain if the character was destroyed before the first clip ended.
        if (voice == null)
        {
            return;
        }
        SoundManager.Instance.PlaySound("PY" + Pinyin_Const.levelName, "read_" + Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), CheckDevices);
    }

    IEnumerator StartRecord()
    {

        voice.AnimationState.SetAnimation(1, "action_say", true);
        // Fills the bar from its current value, 0 after Start, to 1 over the same three seconds
        // the recording lasts.
        DOTween.To(() => { return voiceBar.fillAmount; }, x => { voiceBar.fillAmount = x; }, 1, 3);
        OnClickStartBtn();
        yield return new WaitForSeconds(3);
        OnClickEndBtn();
        voice.AnimationState.SetAnimation(1, "action_listen", true);
    }

    private void OnClickStartBtn()
    {
        JsonData datas = new JsonData();
        datas["sec_id"] = AppConst.sec_id.ToString();
        datas["item_id"] = AppConst.item_id.ToString();
        NativeManager.TAStatisticFunc("bplay_record", datas);

        JsonData data = new JsonData();
        data["type"] = "start_record";
        data["obj_name"] = this.gameObject.name;
        data["func_name"] = "callBackFunc";
        String datastr = data.ToJson();
        Debug.Log(datastr);
        NativeManager.callNativeFunc(datastr);
    }


    private void OnClickEndBtn()
    {
        JsonData data = new JsonData();
        data["type"] = "play_record";
        data["obj_name"] = this.gameObject.name;
        data["func_name"] = "callBackFunc";
        String datastr = data.ToJson();
        Debug.Log(datastr);
        NativeManager.callNativeFunc(datastr);
        // play_record is sent at once, and EndPlay then waits another three seconds before moving
        // on.
        OnClickPlayBtn();
    }

    private void OnClickPlayBtn()
    {
        StartCoroutine(EndPlay());

    }

    IEnumerator EndPlay()
    {
        yield return new WaitForSeconds(3f);
        // Units below 7 have their own music; every later unit reuses unit 1's.
        if (AppConst.sec_id < 7)
        {
            SoundManager.Instance.PlayBackSound("PY" + Pinyin_Const.abSound, "bgm_unit" + AppConst.sec_id);
        }
        else
        {
            SoundManager.Instance.PlayBackSound("PY" + Pinyin_Const.abSound, "bgm_unit1");
        }
        
        // Requires an object named RSXLManager; its Init moves the lesson to the next stage.
        GameObject.Find("RSXLManager").GetComponent<RSXLManager>().Init();    
    }


    void Update()
    {

    }

    // Monitor the output result in real time
    // 获取实时音量
    public float Volume
    {
        get
        {
            int micPosition;
            int VolumePosition = Microphone.GetPosition(devices[0]);
            if ((Microphone.IsRecording(devices[0])))
            {
                // The microphone position counts samples, so dividing by 8000 gives whole seconds:
                // 16000 gives 2; when not recording the result is 10.
                micPosition = VolumePosition / SamplingRate;
            }
            else
            {
                micPosition = 10;
            }
            return micPosition;
        }
    }
    // 音量监听
    private float GetMaxVolume()
    {
        float maxVolume = 0f;
        float[] volumeData = new float[128];
        // Reads the 128 samples ending at the current position; with fewer recorded, e.g. position
        // 100 gives offset -27, it returns 0.
        int offset = Microphone.GetPosition(devices[0]) - 128 + 1;
        if (offset < 0)
        {
            return 0;
        }
        audio.clip.GetData(volumeData, offset);
        for (int i = 0; i < 128; ++i)
        {
            float tempMax = volumeData[i];
            if (maxVolume < tempMax)
            {
                maxVolume = tempMax;
            }
        }
        // The peak sample is scaled by 10, so a peak of 0.3 returns 3.
        return maxVolume * 10;
    }


    //收到原生应用的数据返回调用的方法
    private void callBackFunc(String content)
    {
        Debug.Log("CallBack------------"+content);
        if(content != null && callBackEnabled)
        {
            callBackEnabled = false;
            // A reply of any other type still uses up callBackEnabled, so only the first reply can
            // start recording.
            if (content.Contains("type"))
            {
                JsonData data = JsonMapper.ToObject(content);
                if (data != null && "cb_get_record_permission".Equals((string)data["type"]))
                {
                    word.SetActive(false);
                    voice.gameObject.SetActive(true);
                    StartCoroutine(StartRecord());
                }
            }    
        }     
    }
}
