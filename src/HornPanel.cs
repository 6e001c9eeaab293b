/*
 * Shows the current letter on a drum. On start it loops a Spine idle animation and loads the
 * "drum_" sprite for Pinyin_Const.levelName, showing the word only if that load succeeds. A click
 * on the word's parent button plays a one-shot animation. When that animation completes, the
 * letter's sound plays, the idle loop resumes and clicks are accepted again. clickEnabled blocks
 * clicks while an animation is running, and the fifth reading hands over to KnowManager's word
 * panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class HornPanel : MonoBehaviour
{

    /// <summary>
    /// Only written to the log; sprite and sound keys read Pinyin_Const.levelName instead.
    /// </summary>
    string levelName = "a";

    string resPath = "Sprites/Level1/";

    public GameObject horn;

    public GameObject word;

    /// <summary>
    /// Counts accepted clicks only; taps made while clicks are disabled are not counted.
    /// </summary>
    int clickCount;

    bool clickEnabled = true;
    // Use this for initialization
    void Start()
    {
        resPath = "Sprites/Level" + AppConst.sec_id + "/Horn/";
        // The listener is on the parent, so a click anywhere on the parent button reaches
        // ReadWord.
        word.transform.parent.GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    ReadWord();
                }
            );
        // Idle animation on track 0, looping.
        horn.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_drum2", true);
        InitWord();
    }

    void InitWord()
    {
        Image wordImage = word.GetComponent<Image>();
        word.SetActive(false);
        UnitySingleton<ResourceManager>.Instance.LoadSprite("PY" + Pinyin_Const.levelName, new[]
                                                                   {
                                                                        "drum_" + Pinyin_Const.levelName
                                                                    }, delegate (UnityEngine.Object[] objs) {
                                                                        if (objs.Length == 0 )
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
    }

    void ReadWord()
    {
        if(!clickEnabled)
        {
            return;
        }
        // Cleared before the animation starts so taps during it are dropped; only the Complete
        // handler turns it back on.
        clickEnabled = false;
        clickCount++;
        Debug.Log(levelName);
        // Complete is subscribed on the TrackEntry that SetAnimation returns for this play, so the
        // handler runs once, for this click only.
        horn.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_drum1_1", false).Complete +=
                        delegate (Spine.TrackEntry trackEntry)
                        {
                            UnitySingleton<SoundManager>.Instance.PlaySound("PY" + Pinyin_Const.levelName, "letter_" + Pinyin_Const.levelName, GameObject.Find("AudioClip").GetComponent<AudioSource>(), null);
                            // Tracks are cleared before the idle loop is restarted.
                            horn.GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
                            horn.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "action_drum2", true);

                            // Trace: clicks 1 to 4 arrive with clickCount 1 to 4 and turn clicks
                            // back on; the fifth arrives with 5 and takes the else branch, so the
                            // letter is read exactly five times and clicks stay off.
                            if (clickCount < 5)
                            {
                                clickEnabled = true;
                            }
                            else
                            {
                                horn.SetActive(false);
                                word.SetActive(false);
                                GameObject.Find("KnowManger").GetComponent<KnowManager>().ShowWordPanel();
                            }
                        };
    }
}
