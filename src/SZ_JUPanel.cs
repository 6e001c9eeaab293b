/*
 * Runs the JU stage for the selected word. It logs a statistic the first time the stage is
 * reached, opens the HUD toolbar in JU state, and loads the verse animation and three images from
 * the bundle named by the word number. Once the animation data arrives, a title sound plays
 * followed by the verse sound, and FillAmount starts the "stand" animation. When that animation
 * completes, the panel opens SZ_Anim to move on to the practice panel, unless a toolbar button has
 * already set isQuit. Meanwhile, Update reveals img2 by filling it in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

public class SZ_JUPanel : MonoBehaviour
{
    public Image bgImg;
    public Image img1;
    public Image img2;
    public SkeletonGraphic skeletonGraphic;
    /// <summary>
    /// isStart and lastTime form a timer for Update: FillAmount starts it, and it fires once after
    /// two seconds.
    /// </summary>
    private bool isStart;
    private float lastTime;
    private bool isLoad;
    /// <summary>
    /// Set through the toolbar's OnOperation so the animation-complete handler does not open
    /// practice after the user has switched away.
    /// </summary>
    private bool isQuit;

    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {
        // SZProgress remembers which events were already sent, so this fires once until the list
        // is cleared by going back home.
        if (!SZ_Util.SZProgress.Contains("bplay_item_s3"))
        {
            SZ_Util.SZProgress.Add("bplay_item_s3");
            string eventId = "bplay_item_s3";

            Dictionary<string, string> paramMap = new Dictionary<string, string>();
            paramMap.Add("cate_id", "3");
            paramMap.Add("sec_id", SZ_Util.SceneId.ToString());
            paramMap.Add("item_id", SZ_Util.SelectWords.ToString());

            NativeManager.NativeStatisticFunc(eventId, paramMap);
        }

        SetWordsIndex(SZ_Util.SelectWords);
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (isStart)
        {
            lastTime += Time.deltaTime;
            // Frame time accumulates until it reaches 2 seconds. Then img2 fills to 1 over 6
            // seconds and the timer stops, so the tween starts once per FillAmount call.
            if (lastTime >= 2)
            {
                img2.DOFillAmount(1, 6);
                isStart = false;
                lastTime = 0.0f;
            }
            
        }
    }

	public void SetWordsIndex(int wordsIndex)
	{
        PanelManager.Instance.OpenPanel("SZ_HUD", (go) =>
        {
            SZ_HUDPanel contentInfo = go.GetComponent<SZ_HUDPanel>();
            contentInfo.SetInfo(gameObject, SZ_Progress.JU);
            contentInfo.OnOperation = OnOperation;

        }, 0, true);

        ResourceManager.Instance.LoadSpine(wordsIndex.ToString(), new string[] { CSVManager.Instance.GetWordsInfo(wordsIndex, "VerseSpine") + "_SkeletonData" }, (objs) => {
            skeletonGraphic.skeletonDataAsset = objs[0] as SkeletonDataAsset;
            // Words 101 to 200 are drawn at 1.15 scale and all others at 1; the background below
            // follows the same rule.
            if (wordsIndex > 100 && wordsIndex <= 200)
            {
                skeletonGraphic.gameObject.transform.localScale = new Vector3(1.15f, 1.15f, 0);
            }
            else
            {
                skeletonGraphic.gameObject.transform.localScale = new Vector3(1.00f, 1.00f, 0);
            }
            // The title sound plays first as a Scene sound; its completion callback then plays the
            // verse sound from the word's bundle.
            SoundManager.Instance.PlaySound("SZSounds", new string[] { "tt_ju" }, SoundType.Scene, false, () =>
            {
                SoundManager.Instance.PlaySound(SZ_Util.SelectWords.ToString(), new string[] { CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "VerseSound") }, SoundType.Operate, false, null);
            });
            FillAmount();
        });

        ResourceManager.Instance.LoadSprite(wordsIndex.ToString(), new string[] { CSVManager.Instance.GetWordsInfo(wordsIndex, "VerseBG") }, (objs) => {
            bgImg.sprite = objs[0] as Sprite;
            bgImg.SetNativeSize();
            if (wordsIndex > 100 && wordsIndex <= 200)
            {
                bgImg.gameObject.transform.localScale = new Vector3(1.15f, 1.15f, 0);
            }
            else
            {
                bgImg.gameObject.transform.localScale = new Vector3(1.00f, 1.00f, 0);
            }
        });

        ResourceManager.Instance.LoadSprite(wordsIndex.ToString(), new string[] { CSVManager.Instance.GetWordsInfo(wordsIndex, "PhraseImg1") }, (objs) => {
            img1.sprite = objs[0] as Sprite;
            img1.SetNativeSize();
        });

        ResourceManager.Instance.LoadSprite(wordsIndex.ToString(), new string[] { CSVManager.Instance.GetWordsInfo(wordsIndex, "PhraseImg2") }, (objs) => {
            img2.sprite = objs[0] as Sprite;
            img2.SetNativeSize();
        });
	}

    void FillAmount()
    {
        isStart = true;
        skeletonGraphic.gameObject.SetActive(true);
        skeletonGraphic.Initialize(true);
        // Complete fires after the single non-looping play of "stand". Without the isQuit check, a
        // toolbar switch would be followed by a second, unwanted transition.
        skeletonGraphic.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) => {
            if (!isQuit)
            {
                string mode = CSVManager.Instance.GetWordsInfo(SZ_Util.SelectWords, "Mode");
                PanelManager.Instance.OpenPanel("SZ_Anim", (goPanel) =>
                {
                    goPanel.GetComponent<SZ_AnimPanel>().StartSkeleton("SZ_Practice" + mode, "SZ_JU");
                }, 0, true);
            }
        };
    }

    private void OnOperation()
    {
        isQuit = true;
    }
    
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(2);
        img2.DOFillAmount(1, 6);
    }

    private void OnDestroy()
	{
        ResourceManager.Instance.UnloadAssetBundle(gameObject.name, false);
        Util.ClearMemory();
    }
}
