/*
 * Plays one looping Spine animation on a UI skeleton when the object starts.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LetterSpineController : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    public string aniName;
    private String sourcePath = "";

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Stand());
    }
    /// <summary>
    /// Resets to the setup pose and clears all tracks first, so no earlier pose or animation
    /// carries into aniName.
    /// </summary>
    IEnumerator Stand()
    {

        var animationState = skeletonGraphic.AnimationState;
        skeletonGraphic.Skeleton.SetToSetupPose();
        animationState.ClearTracks();
        animationState.SetAnimation(0, aniName, true);

        yield return null;
    }

    
}
