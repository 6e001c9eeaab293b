/*
 * Loops a Spine character animation: "normal" on start, and later "normal" or "walk" through
 * startAnimation. animatePlay clears track 0's state and sets the chosen animation looping; the
 * coroutine finishes after one frame, so the switch happens at call time.
 */
using UnityEngine;
using System.Collections;
using Spine;
using Spine.Unity;
using DG.Tweening;
using System.Collections.Generic;

public class VelvaviaPrinceController : MonoBehaviour {
    public SkeletonGraphic skeletonGraphic;

    [Space(18)]
    [SpineAnimation]//选框
    public string normal;
    [SpineAnimation]//选框
    public string walk;

    void Start() {
        startAnimation(1);
    }

    /// <summary>
    /// Only 1 selects normal; every other value selects walk.
    /// </summary>
    public void startAnimation(int aniIndex) {
        if (aniIndex == 1) {
            StartCoroutine(animatePlay(normal));
        } else {
            StartCoroutine(animatePlay(walk));
        }
    }

    IEnumerator animatePlay(string aniName) {
        Debug.Log("------------" + aniName);
        Spine.AnimationState skeletonAnimation = skeletonGraphic.AnimationState;
        skeletonAnimation.ClearTracks();
        skeletonAnimation.SetAnimation(0, aniName, true);
        yield return null;
    }
}
