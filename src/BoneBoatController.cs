using System.Collections;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// The guide in the boat at the sea site. After the opening line the hint circle shows; actFunc 5
/// cheers a real bone and 6 sighs at a fake. SeaGame raises audioStep once all bones are up: the
/// site is then marked done and the lab opens again after the closing line.
/// </summary>
public class BoneBoatController : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    [Space(18), SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string talk;
    [SpineAnimation]
    public string happy;
    [SpineAnimation]
    public string sad;
    public GameObject circleGO;
    public int audioStep;
    private bool endFlag;
    private AudioSource audio;

    void Start()
    {
        audio = GetComponent<AudioSource>();
        audioStep = 0;
        playAudio("Audio/konglong/kaogu_sea_begin");
    }

    void Update()
    {
        // SeaGame raises audioStep once after the last bone; endFlag makes this run once.
        if (audioStep > 0 && !endFlag)
        {
            endFlag = true;
            WorkRoomController.seaFlag = true;
            BonePuzzleManager.BonePuzzleCount++;
            playAudio("Audio/konglong/kaogu_sea_done");
        }
    }

    public void actFunc(int index)
    {
        switch (index)
        {
            case 1:
                skeletonGraphic.AnimationState.SetAnimation(0, normal, true);
                break;
            case 2:
                skeletonGraphic.AnimationState.SetAnimation(0, talk, true);
                break;
            case 5:
                StartCoroutine(animatePlay(happy));
                break;
            case 6:
                StartCoroutine(animatePlay(sad));
                break;
            default:
                break;
        }
    }

    public IEnumerator animatePlay(string aniName)
    {
        Spine.AnimationState state = skeletonGraphic.AnimationState;
        Spine.TrackEntry te = state.SetAnimation(0, aniName, false);
        yield return new WaitForSpineAnimationComplete(te);
        state.SetAnimation(0, normal, true);
    }

    public void playAudio(string clipname)
    {
        string audioName = clipname.Substring(clipname.LastIndexOf("/") + 1);
        actFunc(2);
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), audioName, audio, HandleAudioCallBack);
    }

    private void HandleAudioCallBack()
    {
        if (this == null) return;
        actFunc(1);
        if (endFlag)
        {
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownDinosaur1", () =>
            {
                UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true);
            });
        }
        else
        {
            circleGO.SetActive(true);
        }
    }
}
