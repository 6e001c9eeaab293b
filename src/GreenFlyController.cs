using System.Collections;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// A germ on the teeth: act1Func idles, act2Func struggles under the rinse, act3Func dies and
/// removes it. A dead germ ignores the calls that follow its last contact.
/// </summary>
public class GreenFlyController : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    [Space(18), SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string hit;
    [SpineAnimation]
    public string die;
    private bool isDie;

    public void act1Func()
    {
        if (isDie) return;
        skeletonGraphic.AnimationState.SetAnimation(0, normal, true);
    }

    public void act2Func()
    {
        if (isDie) return;
        skeletonGraphic.AnimationState.SetAnimation(0, hit, true);
    }

    public void act3Func()
    {
        if (isDie) return;
        isDie = true;
        StartCoroutine(dieFunc());
    }

    private IEnumerator dieFunc()
    {
        Spine.TrackEntry te = skeletonGraphic.AnimationState.SetAnimation(0, die, false);
        yield return new WaitForSpineAnimationComplete(te);
        Destroy(gameObject);
    }
}
