using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// The guide's space suit, on the guide that SpaceVelvaviaManager keeps across the space scenes.
/// SpaceClothMoveController records each worn item in its list and sets skeletonDataSource before
/// ChangeCloths swaps a slot's attachment. Once suit, helmet, gloves and boots are all on, the
/// closing line plays and the rocket scene opens. actFunc 1 talks, 2 idles.
/// </summary>
public class SpaceClothManager : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    [Space(18), SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string talk;
    public SkeletonDataAsset skeletonDataSource;

    public List<GameObject> clothList = new List<GameObject>();
    public List<GameObject> hadList = new List<GameObject>();
    public List<GameObject> gloveList = new List<GameObject>();
    public List<GameObject> shoesList = new List<GameObject>();
    public bool hasCloth;
    public bool hasHat;
    public bool hasGlove;
    public bool hasShoes;
    /// <summary>
    /// 0 opening line, 1 dressing, 2 closing line, 3 scene requested.
    /// </summary>
    private int audioStep;
    private AudioSource _audio;

    void Start()
    {
        _audio = GetComponent<AudioSource>();
        PlayAudio("space_cloth_begin");
    }

    void Update()
    {
        if (audioStep == 1 && hasCloth && hasHat && hasGlove && hasShoes)
        {
            audioStep = 2;
            PlayAudio("space_cloth_end");
        }
    }

    //更换服装
    public IEnumerator ChangeCloths(string slot)
    {
        // The attachment path is the same for every suit; the suit shown depends on the data asset
        // the dropped item loaded.
        skeletonGraphic.Skeleton.FindSlot(slot).Attachment = SpineAttachment.GetAttachment("normal/" + slot + "/" + slot, skeletonDataSource);
        yield return null;
    }

    public void actFunc(int index)
    {
        switch (index)
        {
            case 1:
                skeletonGraphic.AnimationState.SetAnimation(0, talk, true);
                break;
            case 2:
                skeletonGraphic.AnimationState.SetAnimation(0, normal, true);
                break;
            default:
                break;
        }
    }

    private void PlayAudio(string audioName)
    {
        actFunc(1);
        UnitySingleton<SoundManager>.Instance.PlaySound(TownSceneNameManager.GetBundleName(), audioName, _audio, HandleAudioCallBack);
    }

    private void HandleAudioCallBack()
    {
        if (this == null) return;
        actFunc(2);
        if (audioStep == 0)
        {
            audioStep = 1;
        }
        else if (audioStep == 2)
        {
            audioStep = 3;
            UnitySingleton<LoadSceneManager>.Instance.OpenScene("TownSpaceRocketPuzzle", () => UnitySingleton<ResLoadingManager>.Instance.ShowLRImage(true, true));
        }
    }
}
