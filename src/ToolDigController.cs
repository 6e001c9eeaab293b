/*
 * Plays Spine animations on skeletonGraphic on request: actFunc(1) plays normal and actFunc(2)
 * plays dig. Any other index does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Spine.Unity;

public class ToolDigController : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    [Space(18), SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string dig;

    public void actFunc(int index)
    {
        switch (index)
        {
            case 1:
                StartCoroutine(animatePlay(normal));
                break;
            case 2:
                StartCoroutine(animatePlay(dig));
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
        // After any animation completes once, track 0 loops normal, so dig returns to idle.
        state.SetAnimation(0, normal, true);
    }
}
