// Stand-in for the Spine animation runtime's core (namespace Spine): AnimationState with its tracks and Complete
// events, TrackEntry, and a Skeleton whose skin, slots and attachments only hold names (no bones, no drawing).
using System;
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;

namespace Spine
{
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public event TrackEntryDelegate Complete;

        readonly Func<SkeletonDataAsset> data;
        readonly SortedDictionary<int, TrackEntry> tracks = new SortedDictionary<int, TrackEntry>();

        internal AnimationState(Func<SkeletonDataAsset> data) { this.data = data; }

        // The animation's length comes from the skeleton's data asset when it knows it, else one second.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var d = data();
            float length = 1f;
            if (d != null && d.animationLengths.TryGetValue(animationName, out float l)) length = l;
            return tracks[trackIndex] = new TrackEntry { name = animationName, loop = loop, length = length };
        }

        public void ClearTracks() => tracks.Clear();

        // Moves every track on; Complete (the entry's, then the state's) fires at each end reached, once
        // for a single play, every round for a looping one.
        internal void Update(float dt)
        {
            foreach (var kv in tracks.ToList())
            {
                var e = kv.Value;
                e.time += dt;
                while ((e.loop || e.rounds == 0) && e.time >= e.length * (e.rounds + 1)
                       && tracks.TryGetValue(kv.Key, out var current) && current == e)
                {
                    e.rounds++;
                    e.OnComplete();
                    Complete?.Invoke(e);
                    if (e.length <= 0f) break;
                }
            }
        }
    }

    public class TrackEntry
    {
        public event AnimationState.TrackEntryDelegate Complete;
        internal string name;
        internal bool loop;
        internal float length, time;
        internal int rounds;
        internal void OnComplete() => Complete?.Invoke(this);
    }

    public class Skeleton
    {
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();
        public string SkinName { get; private set; }   // stand-in only: the skin last set
        public void SetSkin(string skinName) => SkinName = skinName;
        public void SetToSetupPose() { }   // no bones here: the pose does not change
        // Every slot asked for exists (the stand-in has no skeleton data to list them).
        public Slot FindSlot(string n) => slots.TryGetValue(n, out var s) ? s : slots[n] = new Slot { Name = n };
    }

    public class Slot
    {
        public string Name { get; internal set; }   // stand-in only
        public Attachment Attachment { get; set; }
    }

    public class Attachment
    {
        public string Name { get; internal set; }
    }
}
