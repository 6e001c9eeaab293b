using UnityEngine;
using Spine.Unity;

/// <summary>
/// The thief's animation: animFlag 0 loops the normal animation, 1 the caught one while the officer
/// leads him back to the car. BGController only sets the flag; the loop changes when it does.
/// </summary>
public class AnimtionController : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    [Space(18), SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string catched;
    public int animFlag = 0;
    private int playFlag = -1;

    void Update()
    {
        if (playFlag != animFlag)
        {
            playFlag = animFlag;
            skeletonGraphic.AnimationState.SetAnimation(0, animFlag == 1 ? catched : normal, true);
        }
    }
}
