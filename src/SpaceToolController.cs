using System.Collections;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// A space tool (kettle, hammer, shovel): actFunc 1 idles, 2 plays the use animation once and then
/// idles again, as ToolDigController does.
/// </summary>
public class SpaceToolController : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    [Space(18), SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string act;

    public void actFunc(int index)
    {
        switch (index)
        {
            case 1:
                skeletonGraphic.AnimationState.SetAnimation(0, normal, true);
                break;
            case 2:
                StartCoroutine(animatePlay(act));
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
}
