/*
 * Switches the guide's skeleton between three looping Spine animations. Each actFunc call sets
 * track 0, so the new animation replaces whatever was playing there rather than queuing after it.
 */
using UnityEngine;
using Spine.Unity;

/// <summary>
/// The guide in the dinosaur lab: actFunc 1 idles, 2 talks, 3 walks in.
/// </summary>
public class KaoGUVelvaviaController : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    [Space(18), SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string talk;
    [SpineAnimation]
    public string walk;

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
            case 3:
                skeletonGraphic.AnimationState.SetAnimation(0, walk, true);
                break;
            // Any other index changes nothing, so the animation already running keeps looping.
            default:
                break;
        }
    }
}
