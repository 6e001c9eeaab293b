/*
 * Runs a dress-up step: a welcome clip chosen by sec_id plays, then the player picks clothes and
 * afterwards a cap. isTrue compares each pick with "ClothGO" or "CapGO" plus sec_id.
 * HandleAudioCallBack opens the matching scroll view and may show the finger hint when a clip
 * ends. Update replays a tip after 8 idle seconds using the shared FittingBtnManager.waitTimer. A
 * correct cap leads, after its clip, to EnterScene, which opens the next scene for that sec_id.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class VelvaviaController : MonoBehaviour
{
    [Space(18), SpineAnimation]
    public string welcome;
    [SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string tip;
    [SpineAnimation]
    public string clothT;
    [SpineAnimation]
    public string clothF;
    [SpineAnimation]
    public string capT;
    [SpineAnimation]
    public string capF;
    string happyOrsad;
    /// <summary>
    /// Stage: 1 clothes, 2 cap, 3 both correct while the hat clip plays, 4 scene loading.
    /// </summary>
    public int changeFlag = 0;
    /// <summary>
    /// The object name a correct pick must match in the current stage.
    /// </summary>
    private string _sceneFlag = "";
    string selectFlag;

    List<string> paths = new List<string>();
    string PathURL = "";

    public GameObject clothSV;
    public GameObject CapSV;
    public GameObject finger;

    public SkeletonAnimation skeletonAnimation;

    AudioSource _audio;
    /// <summary>
    /// True between a clip's end and the next audioPlay, which lets the idle timer run.
    /// </summary>
    bool audioIsEnd;
    // Use this for initialization
    void Start()
    {
        changeFlag = 1;
        _sceneFlag = "ClothGO" + AppConst.sec_id;
        _audio = GetComponent<AudioSource>();
        GuideAudio();
        StartCoroutine(animatePlay(welcome));
    }
    private void GuideAudio()
    {
        string str = "Audio/";
        // The initial "Audio/" is replaced in each branch; sec_id values not listed fall to the
        // last one.
        if (AppConst.sec_id == 5)
        {
            str = "Audio/room_jingcha_welcome";
        }
        else if (AppConst.sec_id == 4)
        {
            str = "Audio/room_xiaofang_welcome";
        }
        else if (AppConst.sec_id == 3)
        {
            str = "Audio/room_gaodian_welcome";
        }
        else if (AppConst.sec_id == 1)
        {
            str = "Audio/room_chaoshi_welcome";
        }
        else if (AppConst.sec_id == 6)
        {
            str = "Audio/room_yayi_welcome";
        }
        else if (AppConst.sec_id == 2)
        {
            str = "Audio/room_canting_welcome";
        }
        else
        {
            str = "Audio/konglong/clothes_kaogu_welcome";
        }
        audioPlay(str);
    }
    void Update()
    {
        // In stage 3 the hat clip is started without audioPlay, so audioIsEnd can stay true.
        // Zeroing the timer here each frame keeps it from passing 8 seconds, so no tip plays.
        if (changeFlag == 3)
        {
            FittingBtnManager.waitTimer = 0;
        }
        if (audioIsEnd)
        {
            FittingBtnManager.waitTimer += Time.deltaTime;
            // After 8 seconds with no clip playing, the tip clip and animation play, and the timer
            // restarts.
            if (FittingBtnManager.waitTimer > 8f)
            {
                FittingBtnManager.waitTimer = 0;
                string str = "Audio/room_tip";
                audioPlay(str);
                StartCoroutine(animatePlay(tip));
            }
        }
    }

    public void audioPlay(string clipName)
    {
        audioIsEnd = false;
        clipName = clipName.Substring(clipName.LastIndexOf("/") + 1);
        // Clips come from the restownfitting bundle; the callback fires when the clip ends.
        UnitySingleton<SoundManager>.Instance.PlaySound("restownfitting", clipName, _audio, HandleAudioCallBack);
    }

    private void HandleAudioCallBack()
    {
        // A destroyed component compares equal to null, so a late callback does nothing.
        if (this == null)
        {
            return;
        }
        audioIsEnd = true;
        FittingBtnManager.waitTimer = 0;
        if (changeFlag == 1)
        {
            clothSV.SetActive(true);
            clothSV.GetComponent<SVMoveController>().leftOrright = true;
            // The hint appears only while isStop is true, and clearing it stops later callbacks
            // from showing it again.
            if (clothSV.GetComponent<SVMoveController>().isStop)
            {
                Debug.Log("-------1------提示手指出来");
                clothSV.GetComponent<SVMoveController>().isStop = false;
                finger.SetActive(true);
                finger.GetComponent<FingerMoveController>()._moveFlag = true;
            }
        }
        else if (changeFlag == 2)
        {
            CapSV.SetActive(true);
            CapSV.GetComponent<SVMoveController>().leftOrright = true;
            if (CapSV.GetComponent<SVMoveController>().isStop)
            {
                CapSV.GetComponent<SVMoveController>().isStop = false;
                finger.SetActive(true);
                // Unlike the cloth branch, the finger is reset with moveReset before it moves
                // again.
                finger.GetComponent<FingerMoveController>().moveReset();
                finger.GetComponent<FingerMoveController>()._moveFlag = true;
            }
        }
    }

    /// <summary>
    /// Example: with sec_id 4, a pick of "ClothGO4" in stage 1 moves to stage 2, which then expects
    /// "CapGO4"; any other name plays the wrong clip and stays in the same stage.
    /// </summary>
    public void isTrue(string clothName)
    {
        Debug.Log(clothName);
        if (clothName == _sceneFlag)
        {
            if (changeFlag == 1)
            {
                clothSV.GetComponent<SVMoveController>().leftOrright = false;
                changeFlag = 2;
                _sceneFlag = "CapGO" + AppConst.sec_id;
                string str = "Audio/room_clothes_correct";
                audioPlay(str);
                StartCoroutine(animatePlay(clothT));
            }
            else if (changeFlag == 2)
            {
                CapSV.GetComponent<SVMoveController>().leftOrright = false;
                changeFlag = 3;
                // Uses EnterScene as the callback instead of HandleAudioCallBack, so no scroll
                // view opens and audioIsEnd is left unchanged.
                UnitySingleton<SoundManager>.Instance.PlaySound("restownfitting", "room_hat_correct", _audio, EnterScene);
                StartCoroutine(animatePlay(capT));
            }
        }
        else
        {
            if (changeFlag == 1)
            {
                string str = "Audio/room_clothes_wrong";
                audioPlay(str);
                StartCoroutine(animatePlay(clothF));
            }
            else if (changeFlag == 2)
            {
                string str = "Audio/room_hat_wrong";
                audioPlay(str);
                StartCoroutine(animatePlay(capF));
            }
        }
    }

    public IEnumerator animatePlay(string aniName)
    {
        Spine.AnimationState state = skeletonAnimation.state;
        // Clearing tracks first ends any animation still playing, such as a tip that overlaps a
        // pick.
        state.ClearTracks();
        TrackEntry entry = state.SetAnimation(0, aniName, false);
        yield return new WaitForSpineAnimationComplete(entry);
        state.SetAnimation(0, normal, true);
    }
    private string GetLower(string s)
    {
        return s.ToLower();
    }
    private void EnterScene()
    {
        // Moving to stage 4 keeps a second callback from opening the scene again.
        if (changeFlag == 3)
        {
            audioIsEnd = false;
            changeFlag = 4;
            if (AppConst.sec_id == 5)
            {
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownPolice", delegate ()
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true);
                });
            }
            else if (AppConst.sec_id == 3)
            {
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownCake", delegate ()
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true);
                });
            }
            else if (AppConst.sec_id == 1)
            {
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownMarket1", delegate ()
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true);
                });
            }
            else if (AppConst.sec_id == 4)
            {
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownFireBegin", delegate ()
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true);
                });
            }
            else if (AppConst.sec_id == 2)
            {
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownCook1", delegate ()
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true);
                });
            }
            else if (AppConst.sec_id == 6)
            {
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownTeethDoctor1", delegate ()
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true);
                });
            }
            else
            {
                UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownDinosaur1", delegate ()
                {
                    UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true);
                });
            }
        }
    }
}
