using System;
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Transition between the lesson stages. The "start" animation covers the screen, the next stage
/// opens and the old one closes behind it, then the "end" animation uncovers it. The panel stays
/// under the Canvas, hidden, until the next transition asks for it again.
/// </summary>
public class SZ_AnimPanel : MonoBehaviour
{
    public SkeletonGraphic skeletonGraphic;

    /// <summary>
    /// openName and closeName are panel names as PanelManager.OpenPanel takes them, e.g. "SZ_JU";
    /// without closeName no panel is closed.
    /// </summary>
    public void StartSkeleton(string openName, string closeName = "")
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        skeletonGraphic.gameObject.SetActive(true);
        skeletonGraphic.Initialize(true);
        skeletonGraphic.AnimationState.SetAnimation(1, "start", false).Complete += (trackEntry) =>
        {
            UnitySingleton<PanelManager>.Instance.OpenPanel(openName, (go) =>
            {
                if (!string.IsNullOrEmpty(closeName))
                {
                    UnitySingleton<PanelManager>.Instance.ClosePanel(closeName + "Panel");
                }
                // The new panel was added last under the Canvas, so the cover is moved back on top
                // before it opens.
                EndSkeleton(null);
            }, 0, true);
        };
    }

    /// <summary>
    /// Plays the uncovering half alone, then hides the panel and calls complete.
    /// </summary>
    public void EndSkeleton(Action complete)
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        skeletonGraphic.gameObject.SetActive(true);
        skeletonGraphic.AnimationState.SetAnimation(1, "end", false).Complete += (trackEntry) =>
        {
            gameObject.SetActive(false);
            if (complete != null)
            {
                complete();
            }
        };
    }
}
