/*
 * Records from the first microphone Unity reports, shows its status as text, and plays the
 * recording back through the attached AudioSource. Start caches the device list and sets the flag
 * that each button handler checks before it touches devices[0]. The start button begins a looping
 * recording into the AudioSource clip and sets showVolume, so Update drives the image fill from
 * recent sample peaks until the end button stops recording.
 */
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(AudioSource))]
public class UseMicroPhone : MonoBehaviour
{
    AudioSource audio;
    public Text text;
    public Button startBtn;
    public Button endBtn;
    public Button playBtn;
    public Image image;
    private bool isHaveMicrophone;
    string[] devices;
    bool showVolume;
    /// <summary>
    /// Volume divides the microphone position by this value, while recording itself is started at
    /// 44100 Hz.
    /// </summary>
    public const int SamplingRate = 8000;
    private void Start()
    {
        audio = GetComponent<AudioSource>();//将AudioSource组件添加到脚本中
                                            //给3个按钮添加点击事件执行不同的方法
        startBtn.onClick.AddListener(OnClickStartBtn);
        endBtn.onClick.AddListener(OnClickEndBtn);
        playBtn.onClick.AddListener(OnClickPlayBtn);
        //判断设备是否有麦克风，并把有麦克风的设备付给Devices,无此项Microphone.Start()不能运使用。
        devices = Microphone.devices;
        if (devices.Length > 0)
        {
            isHaveMicrophone = true;
            text.text = "设备有麦克风:" + devices[0];
        }
        else
        {
            isHaveMicrophone = false;
            text.text = "设备没有麦克风";
        }
    }

    private void OnClickStartBtn()
    {
        if (isHaveMicrophone == true)
        {
            //如果正在录制，则直接下次录音中第一次开始录制的比较麻烦，所以直接返回，
            //留待“点击结束按钮”中解决这个问题。
            if (Microphone.IsRecording(devices[0]))
            {
                return;
            }
            text.text = "开始录音";
            //开始录音时将boll变量置为true；并搭配声音音量将ui中image.fillamont进行幅度改变
            showVolume = true;
            Microphone.End(devices[0]);     //结束某设备的录制

            // With loop set to true, the 10-second clip holds 441000 samples and writing wraps
            // back to its start, so recording never stops on its own.
            audio.clip = Microphone.Start(devices[0], //麦克风或者输入设备的名称
                true,                    //该片段是否被循环，如果为false那么录音时间为10秒之后就会停止
                10,         //录音时间的长度，单位为s
                44100);           //录制时的采样频率 44100Hz适合音乐类
        }
    }
    /// <summary>
    /// 结束按钮监听后，先判断设备是否有麦克风，如果有麦克风并且正在录音，
    /// 就停止当前录音
    /// </summary>
    private void OnClickEndBtn()
    {
        if (isHaveMicrophone == true)
        {
            if (Microphone.IsRecording(devices[0]))
            {
                text.text = "结束录音";
                showVolume = false;
                Microphone.End(devices[0]);

            }
        }
    }
    /// <summary>
    ///播放按钮监听后，先判断设备是否有麦克风；然后判断设备是否正在录音；
    ///以及录音片段是否有值，符合三点后，才进行播放录音的片段
    /// </summary>
    private void OnClickPlayBtn()
    {
        if (isHaveMicrophone == true)
        {
            if (!Microphone.IsRecording(devices[0]))
            {
                if (audio.clip != null)
                {
                    text.text = "播放录音";
                    audio.Play();

                }
            }
        }
    }

    public float Volume
    {

        get
        {
            // For example, a position of 16000 gives 2 through integer division, and a device that
            // is not recording gives 10.
            var avg = Microphone.GetPosition(devices[0]);
            var vol = 0;
            if (Microphone.IsRecording(devices[0]))
            {
                vol = avg / SamplingRate;
            }
            else
            {
                vol = 10;
            }
            return vol;
        }
    }

    private float GetMaxVolume()
    {
        float maxVolume = 0f;
        float[] volumeData = new float[128];
        // Reads the 128 samples ending at the write position: position 1000 gives offset 873,
        // which covers samples 873 to 1000.
        int offset = Microphone.GetPosition(devices[0]) - 128 + 1;

        if (offset < 0)
            return 0;

        audio.clip.GetData(volumeData, offset);

        for (int i = 0; i < 128; i++)
        {
            float tempMax = volumeData[i];

            if (maxVolume < tempMax)
            {
                maxVolume = tempMax;
            }
        }
        // A peak of 0.05 becomes a fill of 0.5, and Image.fillAmount clamps values above 1.
        return maxVolume * 10;
    }
    private void Update()
    {
        if (showVolume == true)
        {
            Debug.Log(GetMaxVolume());
            image.fillAmount = GetMaxVolume();
        }

    }
}
