using UnityEngine;
using Spine.Unity;

/// <summary>
/// Plays the character's Spine animations by number: PlayAnimation(i) loops the i-th name of
/// animationNames (set in the Inspector) on track 0.
/// </summary>
public class VelvaviaAnimationManager : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;

    [Space(18)]
    [SpineAnimation]//选框
    public string[] animationNames;

    /// <summary>
    /// A number with no name set does nothing.
    /// </summary>
    public void PlayAnimation(int aniIndex)
    {
        if (animationNames == null || aniIndex < 0 || aniIndex >= animationNames.Length)
        {
            return;
        }
        Debug.Log("------------" + animationNames[aniIndex]);
        Spine.AnimationState skeletonAnimation = skeletonGraphic.AnimationState;
        // Clearing tracks first makes the new looping animation replace the old one at once.
        skeletonAnimation.ClearTracks();
        skeletonAnimation.SetAnimation(0, animationNames[aniIndex], true);
    }
}
