using UnityEngine;
using Spine.Unity;

/// <summary>
/// The professor in the dinosaur lab. WorkRoomController picks his loop by index: 1 reply, 2 hurt
/// idle, 3 talk, 4 idle, 5 hurt talk, 6 hurt listening.
/// </summary>
public class BoshiController : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;
    [Space(18), SpineAnimation]
    public string reply;
    [SpineAnimation]
    public string hurtNormal;
    [SpineAnimation]
    public string talk;
    [SpineAnimation]
    public string normal;
    [SpineAnimation]
    public string hurtTalk;
    [SpineAnimation]
    public string hurtListen;

    public void actFunc(int index)
    {
        string aniName;
        switch (index)
        {
            case 1: aniName = reply; break;
            case 2: aniName = hurtNormal; break;
            case 3: aniName = talk; break;
            case 4: aniName = normal; break;
            case 5: aniName = hurtTalk; break;
            case 6: aniName = hurtListen; break;
            default: return;
        }
        skeletonGraphic.AnimationState.SetAnimation(0, aniName, true);
    }
}
