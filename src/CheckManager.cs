using UnityEngine;
using LitJson;

/// <summary>
/// Checkout scene of the market: each good dragged onto the till raises checkCount
/// (GoodsCheckController); once every good is checked the honour shows with the closing line and
/// takes touches when the line ends.
/// </summary>
public class CheckManager : MonoBehaviour
{
    public static int checkCount;
    public GameObject finger;
    public GameObject honorGO;
    public GameObject caidaiGO;
    private int goodsCount;
    /// <summary>
    /// 0 checking, 1 closing line playing, 2 done.
    /// </summary>
    private int endFlag;
    private AudioSource audio;

    void Start()
    {
        JsonData data = new JsonData();
        data["sec_id"] = AppConst.sec_id.ToString();
        data["item_id"] = AppConst.item_id.ToString();
        data["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s4", data);
        UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_cake_bkg", 1.0f, true);
        checkCount = 0;
        endFlag = 0;
        audio = GetComponent<AudioSource>();
        // Every good still waiting for the till carries a GoodsCheckController.
        goodsCount = transform.parent.GetComponentsInChildren<GoodsCheckController>().Length;
        audioPlay("Audio/chaoshi_check_welcome");
    }

    void Update()
    {
        if (endFlag == 0 && checkCount == goodsCount)
        {
            endFlag = 1;
            honorGO.SetActive(true);
            caidaiGO.SetActive(true);
            NativeManager.StatisticFunc("SceneEnd", "SupermarketScene");
            audioPlay("Audio/chaoshi_check_done");
        }
    }

    public void audioPlay(string clipname)
    {
        string assetName = clipname.Substring(clipname.LastIndexOf("/") + 1);
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), assetName, audio, AudioCallBack);
    }

    private void AudioCallBack()
    {
        if (this == null) return;
        if (endFlag == 0)
        {
            // The welcome line has ended: the finger shows the way to the till.
            finger.SetActive(true);
            finger.GetComponent<FingerMoveController>()._moveFlag = true;
        }
        else if (endFlag == 1)
        {
            endFlag = 2;
            honorGO.GetComponent<HonorManager>()._touchFlag = true;
        }
    }
}
