using System.Collections;
using UnityEngine;
using Spine.Unity;
using Spine;

/// <summary>
/// The supermarket clerk. GoodsShelfManager walks her in with aniFlag 1, then 2 (greeting) and 3
/// (waiting); setAnimationFunc(1) plays the greeting and 2 the cheer when the shelf is done.
/// </summary>
public class ClerkController : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    [Space(18), SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string walk;
    [SpineAnimation]
    public string welcome;
    [SpineAnimation]
    public string happy;
    public int aniFlag = 0;
    private bool walkFlag;

    void Update()
    {
        // aniFlag is set to 1 every frame of the walk; the walk loop starts on the first.
        if (aniFlag == 1 && !walkFlag)
        {
            walkFlag = true;
            skeletonGraphic.AnimationState.SetAnimation(0, walk, true);
        }
    }

    public void setAnimationFunc(int index)
    {
        switch (index)
        {
            case 1:
                StartCoroutine(animatePlay(welcome));
                break;
            case 2:
                StartCoroutine(animatePlay(happy));
                break;
            default:
                break;
        }
    }

    public IEnumerator animatePlay(string aniName)
    {
        Spine.AnimationState state = skeletonGraphic.AnimationState;
        TrackEntry entry = state.SetAnimation(0, aniName, false);
        yield return new WaitForSpineAnimationComplete(entry);
        state.SetAnimation(0, normal, true);
    }
}
