/*
 * Shows one word's study screen. Start hides the LR image, resets SZ_Util's change and end flags
 * and sends a one-time statistic. SetWordsIndex then opens the HUD, plays the intro and
 * explanation sounds, and loads the word's Spine skeleton. When the skeleton's stand animation
 * completes, SZ_Anim opens unless SZ_Util.SZZIChange was set meanwhile. OnDestroy unloads the
 * asset bundle named after this GameObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine;
using Spine.Unity;
using Random = UnityEngine.Random;



public class SZ_ZIPanel:MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;

    void Start()
    {
        UnitySingleton<ResLoadingManager>.Instance.ShowLRImage (true, true);
        SZ_Util.SZZIChange = false;
        SZ_Util.SZZIEnd = false;
        // SZProgress keeps the statistic names already sent, so bplay_item_s1 is reported only
        // once even if the panel opens again.
        if (!SZ_Util.SZProgress.Contains ("bplay_item_s1")) {
            SZ_Util.SZProgress.Add ("bplay_item_s1");

            NativeManager.NativeStatisticFunc ("bplay_item_s1", new Dictionary<string, string> () {
                { "cate_id", "3" },
                { "sec_id", ""+SZ_Util.SceneId },
                { "item_id",""+SZ_Util.SelectWords }
            });
        }
        SetWordsIndex(SZ_Util.SelectWords);
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void SetWordsIndex(int wordsIndex)
    {
        UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_HUD", (go) => {
            go.GetComponent<SZ_HUDPanel>().SetInfo(gameObject,SZ_Progress.ZI);
        },0,true);
        // The integer Random.Range excludes its upper bound, so the track is bgm_study01,
        // bgm_study02 or bgm_study03.
        UnitySingleton<SoundManager>.Instance.PlayBackSound("SZSounds","bgm_study0"+Random.Range(1,4));
        UnitySingleton<SoundManager>.Instance.PlaySound("SZSounds", new string[] {"tt_zi" }, SoundType.Scene,false,()=> {
            UnitySingleton<SoundManager>.Instance.PlaySound("" + wordsIndex, new string[] { UnitySingleton<CSVManager>.Instance.GetWordsInfo(wordsIndex, "ExplainSound") }, SoundType.Operate, false, null);
        });
        // The skeleton lives in the bundle named by the word index, asset name taken from the CSV
        // Spine column plus "_SkeletonData"; e.g. index 12 with Spine value x loads x_SkeletonData
        // from bundle "12".
        UnitySingleton<ResourceManager>.Instance.LoadSpine(""+ wordsIndex, new string[] { UnitySingleton<CSVManager>.Instance.GetWordsInfo(wordsIndex, "Spine")+"_SkeletonData" }, (obj) => {
            skeletonGraphic.skeletonDataAsset = obj[0] as SkeletonDataAsset;
            skeletonGraphic.Initialize(true);
            skeletonGraphic.AnimationState.SetAnimation(1, "stand", false).Complete += (trackEntry) =>
            {
                if (SZ_Util.SZZIChange)
                {
                    return;
                }
                UnitySingleton<PanelManager>.Instance.OpenPanel("SZ_Anim", (go) => {
                    go.GetComponent<SZ_AnimPanel>().StartSkeleton("SZ_CI","SZ_ZI");
                },0,true);
            };
        });
    }
    void OnDestroy()
    {
        UnitySingleton<ResourceManager>.Instance.UnloadAssetBundle(gameObject.name,false);
        Util.ClearMemory();
    }

}
