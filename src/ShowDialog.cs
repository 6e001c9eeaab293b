/*
 * Drives a dish screen. It fills a scroll view with six dish entries, shows three frames one after
 * another and then pulses the third, and steps through audio using the static audioFlag. audioFlag
 * 0 waits for the AudioSource to go silent and then shows the finger hint. Value 1, which this
 * class never sets, calls CookController.actFunc and plays a prefix clip. Values 2 and 3 each wait
 * for the current clip to end, then play the dish-name clip chosen by cookIndex or load TownCook2.
 */
using UnityEngine;
using LitJson;
using System;
using UnityEngine.UI;
using DG.Tweening;

public class ShowDialog : MonoBehaviour
{
    /// <summary>
    /// audioFlag values: -1 idle after the hint, 0 waiting for silence, 1 requested, 2 prefix
    /// playing, 3 name playing, 4 leaving the scene.
    /// </summary>
    public static int cookIndex, audioFlag;
    public GameObject kuang1,kuang2,kuang3;
    public GameObject enableTouch;
    public GameObject finger;
    public GameObject bgGO1, bgGO2;
    public GameObject SVGO, SVcontent;

    private int timeCount; 
    private AudioSource audio;

    /// <summary>
    /// Tick length in seconds and pulse step for the frame animation in Update.
    /// </summary>
    private float timer = 0.2f;
    private float kscale = 0.1f;

    void Start()
    {
        JsonData jd = new JsonData();
        jd["sec_id"] = AppConst.sec_id.ToString();
        jd["item_id"] = AppConst.item_id.ToString();
        jd["trial"] = AppConst.trial;
        NativeManager.TAStatisticFunc("bplay_item_s2", jd);

        UnitySingleton<SoundManager>.Instance.PlaySceneSound("restownaudio", "i_cake_bkg", 1f, true);

        timer = 0.2f;
        timeCount = 0;
        kscale = 0.1f;
        audioFlag = 0;

        audio = GetComponent<AudioSource>();

        addGoods();
    }

	void Update () 
	{
        // Every 0.2 s, ticks 1 to 3 show kuang1 to kuang3, and later ticks grow or shrink kuang3
        // by 0.1. kscale flips sign before it is used, so tick 4 adds 0.1 and tick 5 subtracts it,
        // and the scale swings between its base and base plus 0.1.
        timer -= Time.deltaTime;
        if(timer < 0)
        {
            timer = 0.2f;
            kscale = -kscale;
            timeCount += 1;
            if(timeCount == 1)
                kuang1.SetActive(true);
            else if (timeCount == 2)
                kuang2.SetActive(true);
            else if (timeCount == 3)
                kuang3.SetActive(true);
            else
                kuang3.transform.localScale += new Vector3(kscale, kscale, kscale);
        }

        if(audioFlag==0)
        {
            if (!audio.isPlaying)
            {
                audioFlag = -1;
                enableTouch.SetActive(false);
                finger.SetActive(true);
                finger.GetComponent<FingerMoveController>()._moveFlag = true;
            }
        }
        else if(audioFlag==1)
        {
            // Moves to 2 at once, so this branch runs for a single frame.
            audioFlag = 2;
            enableTouch.SetActive(true);

            GameObject.Find("CookGO").GetComponent<CookController>().actFunc();

            string clip = "Audio/dish_prefix";
            audioPlay(clip);
        }
        else if(audioFlag==2)
        {
            if (!audio.isPlaying)
            {
                audioFlag = 3;

                string clip = "Audio/";
                // Any cookIndex outside 1 to 5 falls through to the last clip.
                if (cookIndex == 1)
                    clip = "Audio/dish_hsr";
                else if (cookIndex == 2)
                    clip = "Audio/dish_xlh";
                else if (cookIndex == 3)
                    clip = "Audio/dish_uy";
                else if (cookIndex == 4)
                    clip = "Audio/dish_qjtds";
                else if (cookIndex == 5)
                    clip = "Audio/dish_hlb";
                else
                    clip = "Audio/dish_hsly";

                audioPlay(clip);
            }
        }
        else if (audioFlag == 3)
        {
            if (!audio.isPlaying)
            {
                audioFlag = 4;
                // Setting 4 first keeps this branch from opening the scene again on later frames.
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownCook2", () =>
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
                });
            }
        }
	}

    public void addGoods()
    {
        // Requests six entries, idx 1 to 6, named CaiGO1 to CaiGO6 with sprites cai_0001 to
        // cai_0006; each is parented under SVcontent when its own load completes.
        for (int idx = 1; idx < 7; idx++)
        {
            InitPrefab(TownSceneNameManager.GetBundleName(), "CaiGO", SVcontent.transform, Vector3.zero, Vector3.one,
                    "cai_000" + idx, null, "CaiGO" + idx,
                (go, spriteRes) =>
                {
                    // Hides the entry until InitSprite sets its scale back to one.
                    go.transform.localScale = Vector3.zero;
                    InitSprite(TownSceneNameManager.GetBundleName(), spriteRes, go.transform.Find("CaiImg").gameObject);
                });
        }
    }

    public void HomeBtn()
    {
        NativeManager.StatisticFunc("BackClick", "progress2");
        UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMenu", () =>
        {
            UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(false, false);
        });

    }

	public void changeBGToPad()
	{
        // Applies to aspect ratios under 1.7. For example, 2048x1536 gives 1.33, and y becomes
        // minus half the height using integer division, here -768.
        if (Screen.width * 1.0f / Screen.height < 1.7f)
        {
			SVGO.transform.localPosition=new Vector3(SVGO.transform.localPosition.z,(float)(-Screen.height/2),SVGO.transform.localPosition.z);
        }
    }

	public void audioPlay(string clipname){
        string str = clipname.Substring(clipname.LastIndexOf("/") + 1);
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), str, audio, null);
	}

    private void InitSprite(string abName, string assetName, GameObject go)
    {
        UnitySingleton<ResourceManager>.Instance.LoadSprite(abName, new string[] { assetName }, objs =>
        {
            if (objs.Length == 0)
                return;
            Sprite tempSp = objs[0] as Sprite;
            if (tempSp == null)
                return;

            if (this == null)
                return;

            go.GetComponent<Image>().sprite = tempSp;
            go.GetComponent<Image>().SetNativeSize();
            // Scales the image's parent, the CaiGO entry, so the whole entry appears only once its
            // sprite is set.
            go.transform.parent.localScale = Vector3.one;
        });
    }

    /// <summary>
    /// Unlike the cutting step, goLocalScale is applied here, and spriteRes is only passed on to
    /// callback.
    /// </summary>
    private void InitPrefab(string abName, string assetName, Transform parentTran, Vector3 goLocalPos, Vector3 goLocalScale,
                            string spriteRes, GameObject go = null, string goName = null, Action<GameObject, string> callback = null)
    {
        UnitySingleton<ResourceManager>.Instance.LoadPrefab(abName, assetName, objs =>
        {
            if (objs.Length == 0)
                return;
            GameObject tempGO = objs[0] as GameObject;
            if (tempGO == null)
                return;

            if (this == null)
                return;

            go = Instantiate(tempGO) as GameObject;
            go.transform.SetParent(parentTran);
            go.transform.localPosition = goLocalPos;
            go.transform.localScale = goLocalScale;
            if (goName != null)
                go.name = goName;

            if (callback != null)
                callback(go, spriteRes);
        });
    }
}
