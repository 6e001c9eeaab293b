// Stand-in for the Spine runtime's Unity components (namespace Spine.Unity): SkeletonGraphic, SkeletonAnimation
// and SkeletonRenderer, which advance their AnimationState on the frame loop (scaled time), SkeletonDataAsset,
// BoneFollowerGraphic, WaitForSpineAnimationComplete and the inspector attributes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        public Dictionary<string, float> animationLengths = new Dictionary<string, float>();   // stand-in only: name -> seconds
    }

    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        Skeleton skeleton;
        internal AnimationState animationState;

        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }

        // Builds the skeleton and its animation state anew (always when overwrite, else only if there is none).
        public void Initialize(bool overwrite)
        {
            if (!overwrite && skeleton != null) return;
            skeleton = new Skeleton();
            animationState = new AnimationState(() => skeletonDataAsset);
        }
    }

    public class SkeletonAnimation : SkeletonRenderer
    {
        public AnimationState state { get { Initialize(false); return animationState; } }
        void Update() => animationState?.Update(Time.deltaTime);
    }

    public class SkeletonGraphic : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;
        Skeleton skeleton;
        AnimationState animationState;

        public Skeleton Skeleton { get { Initialize(false); return skeleton; } }
        public AnimationState AnimationState { get { Initialize(false); return animationState; } }

        public void Initialize(bool overwrite)
        {
            if (!overwrite && skeleton != null) return;
            skeleton = new Skeleton();
            animationState = new AnimationState(() => skeletonDataAsset);
        }

        void Update() => animationState?.Update(Time.deltaTime * timeScale);
    }

    // Keeps an object on a bone; there are no bones here, so it stays where it is.
    public class BoneFollowerGraphic : MonoBehaviour
    {
        public void Initialize() { }
    }

    public class WaitForSpineAnimationComplete : CustomYieldInstruction
    {
        bool done;
        public WaitForSpineAnimationComplete(TrackEntry t) { t.Complete += e => done = true; }
        public override bool keepWaiting => !done;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAnimation : Attribute
    {
        public SpineAnimation(string startsWith = "", string dataField = "", bool includeNone = true, bool fallbackToTextField = false) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineSlot : Attribute
    {
        public SpineSlot(string startsWith = "", string dataField = "", bool containsBoundingBoxes = false, bool includeNone = true, bool fallbackToTextField = false) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpineAttachment : Attribute
    {
        public SpineAttachment(bool currentSkinOnly = true, bool returnAttachmentPath = false, bool placeholdersOnly = false, string slotField = "", string dataField = "", string skinField = "", bool includeNone = true, bool fallbackToTextField = false) { }

        // The attachment named by the path ("skin/slot/attachment"); its name is the last part.
        public static Attachment GetAttachment(string attachmentPath, SkeletonDataAsset skeletonDataAsset)
            => new Attachment { Name = attachmentPath.Substring(attachmentPath.LastIndexOf('/') + 1) };
    }
}
