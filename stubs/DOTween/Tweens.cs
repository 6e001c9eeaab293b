// Stand-in for the DOTween tweening plug-in's core (DG.Tweening): Tween, Tweener, TweenerCore, Sequence, the
// option and path types, the enums, and a hidden runner that advances every tween on Unity's frame loop
// (scaled time). Eases all run linear; a tween whose target is destroyed stops without completing.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only five eases are declared here, while DOTween's Ease lists many more; whichever is
    /// picked, the tween still runs linear.
    /// </summary>
    public enum Ease { Linear, InQuad, OutBack, InOutBack, InOutSine }
    public enum LoopType { Restart, Yoyo }
    public enum PathMode { Full3D = 1 }
    public enum PathType { Linear }
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum ScrambleMode { None }

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool playing = true, killed, started, completed, inSequence;
        internal TweenCallback onComplete;
        internal Func<Action<float>> init;   // called at startup (after the delay): reads the start value, gives the setter for 0..1
        Action<float> apply;

        internal float FullLength => loops < 0 ? float.PositiveInfinity : delay + duration * loops;
        internal virtual bool Dead => killed || target is Object o && o == null;

        // Shows the tween `p` seconds after its start (delay included); runs OnComplete once on reaching the end.
        internal bool Goto(float p)
        {
            if (p < delay && !started) return false;
            if (!started) { started = true; apply = init?.Invoke(); }
            float q = Math.Max(0f, p - delay);
            bool end = duration <= 0 || loops >= 0 && q >= duration * loops;
            int i = end ? Math.Max(loops, 1) - 1 : (int)(q / duration);
            float k = end ? 1f : q / duration - i;
            if (loopType == LoopType.Yoyo && i % 2 == 1) k = 1f - k;
            Render(k, i);
            if (end && !completed) { completed = true; onComplete?.Invoke(); }
            return end;
        }

        internal virtual void Render(float k, int loop) => apply?.Invoke(k);
    }

    public abstract class Tweener : Tween { }

    public sealed class Sequence : Tween
    {
        sealed class Item { public float at; public Tween tween; public TweenCallback callback; public bool fired; }
        readonly List<Item> items = new List<Item>();
        internal float lastAt;
        int loop;

        internal Sequence Add(float at, Tween t, TweenCallback cb)
        {
            if (t != null) t.inSequence = true;
            items.Add(new Item { at = at, tween = t, callback = cb });
            lastAt = at;
            duration = Math.Max(duration, at + (t != null ? t.FullLength : 0f));
            return this;
        }
        internal override bool Dead => base.Dead || items.Exists(e => e.tween != null && e.tween.Dead);

        internal override void Render(float k, int i)
        {
            if (i != loop)
            {
                loop = i;
                foreach (var e in items) { e.fired = false; if (e.tween != null) e.tween.completed = false; }
            }
            float t = k * duration;
            for (int j = items.Count - 1; j >= 0; j--)   // parts not reached yet go back to their start
            {
                var e = items[j];
                if (t < e.at && e.tween != null && e.tween.started) e.tween.Render(0f, 0);
            }
            for (int j = 0; j < items.Count; j++)
            {
                var e = items[j];
                if (t < e.at) continue;
                if (e.tween != null) e.tween.Goto(t - e.at);
                else if (!e.fired) { e.fired = true; e.callback?.Invoke(); }
            }
        }
    }

    // The hidden object whose Update advances all tweens; made again after StandIn.Reset destroyed it.
    sealed class DOTweenRunner : MonoBehaviour
    {
        static DOTweenRunner runner;
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
            return t;
        }

        internal static int Pause(object target)
        {
            int n = 0;
            foreach (var t in tweens)
                if (ReferenceEquals(t.target, target) && t.playing && !t.inSequence && !t.Dead) { t.playing = false; n++; }
            return n;
        }

        internal static int Kill(object target)
        {
            int n = 0;
            foreach (var t in tweens)
                if (ReferenceEquals(t.target, target) && !t.inSequence && !t.Dead) { t.killed = true; n++; }
            return n;
        }

        void Update()
        {
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray())
            {
                if (t.inSequence) continue;
                if (t.Dead) { t.killed = true; continue; }
                if (!t.playing) continue;
                t.elapsed += dt;
                if (t.Goto(t.elapsed)) t.killed = true;
            }
            tweens.RemoveAll(t => t.killed || t.inSequence);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Empty here: it carries no getter, setter, start or end value, unlike DOTween's TweenerCore,
    /// whose public fields hold them.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>
    /// Every option struct is empty here, so settings such as snapping cannot be set, unlike
    /// DOTween's option structs, which carry such fields.
    /// </summary>
    public struct FloatOptions { }
    public struct ColorOptions { }
    public struct VectorOptions { }
    public struct QuaternionOptions { }
    public struct StringOptions { }
    public struct PathOptions { }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    // The waypoints of DOPath/DOLocalPath, walked as straight lines at an even speed.
    public class Path
    {
        readonly Vector3[] points;
        readonly float[] dist;

        internal Path(Vector3[] points)
        {
            this.points = points;
            dist = new float[points.Length];
            for (int i = 1; i < points.Length; i++) dist[i] = dist[i - 1] + Vector3.Distance(points[i - 1], points[i]);
        }

        internal Vector3 At(float k)
        {
            float d = k * dist[dist.Length - 1];
            for (int i = 1; i < points.Length; i++)
                if (d <= dist[i] || i == points.Length - 1)
                {
                    float seg = dist[i] - dist[i - 1];
                    return Vector3.Lerp(points[i - 1], points[i], seg > 0 ? (d - dist[i - 1]) / seg : 1f);
                }
            return points[0];
        }
    }
}
