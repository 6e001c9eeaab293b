// Stand-in for the DOTween tweening plug-in's entry points (DG.Tweening): DOTween.To/Sequence, the DO... shortcut
// extensions on Unity components, the settings (delay, loops, ease, OnComplete, Sequence building) and control
// (Kill, Pause, Play) extensions, and the DOTweenAnimation/DOTweenPath components, whose settings live in scenes.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence() => DOTweenRunner.Add(new Sequence());

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => ShortcutExtensions.Make<float, float, FloatOptions>(null, duration, () => { float a = getter(); return k => setter(a + (endValue - a) * k); });
    }

    public static class ShortcutExtensions
    {
        internal static TweenerCore<T1, T2, O> Make<T1, T2, O>(object target, float duration, Func<Action<float>> init) where O : struct
            => DOTweenRunner.Add(new TweenerCore<T1, T2, O> { target = target, duration = duration, init = init });

        // A Vector3 tween: `at` gets the start value and gives the value for each 0..1 point.
        static TweenerCore<Vector3, Vector3, VectorOptions> Vec(object target, float d, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Func<float, Vector3>> at)
            => Make<Vector3, Vector3, VectorOptions>(target, d, () => { var f = at(get()); return k => set(f(k)); });
        static TweenerCore<Vector3, Vector3, VectorOptions> V3(object target, float d, Func<Vector3> get, Action<Vector3> set, Vector3 b)
            => Vec(target, d, get, set, a => k => Vector3.Lerp(a, b, k));
        // Moves one axis (0 x, 1 y, 2 z) and leaves the others to whatever else changes them.
        static TweenerCore<Vector3, Vector3, VectorOptions> Axis(object target, float d, Func<Vector3> get, Action<Vector3> set, int axis, float b)
            => Make<Vector3, Vector3, VectorOptions>(target, d, () => { float a = On(get(), axis); return k => set(On(get(), axis, a + (b - a) * k)); });
        static float On(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
        static Vector3 On(Vector3 v, int axis, float f) { if (axis == 0) v.x = f; else if (axis == 1) v.y = f; else v.z = f; return v; }
        static TweenerCore<float, float, FloatOptions> F(object target, float d, Func<float> get, Action<float> set, float b)
            => Make<float, float, FloatOptions>(target, d, () => { float a = get(); return k => set(a + (b - a) * k); });
        static TweenerCore<Color, Color, ColorOptions> C(Image t, float d, Func<Color, Color> end)
            => Make<Color, Color, ColorOptions>(t, d, () => { var a = t.color; var b = end(a); return k => t.color = Color.Lerp(a, b, k); });

        /// <summary>
        /// snapping is ignored in this stub and in every shortcut below that takes it, unlike
        /// DOTween, which rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, duration, () => target.position, v => target.position = v, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, duration, () => target.position, v => target.position = v, 0, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, duration, () => target.position, v => target.position = v, 1, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
            => V3(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 0, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 1, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
            => Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 2, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
            => V3(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
            => Axis(target, duration, () => target.localScale, v => target.localScale = v, 0, endValue);
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
            => Axis(target, duration, () => target.localScale, v => target.localScale = v, 1, endValue);
        public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
            => Make<Vector2, Vector2, VectorOptions>(target, duration, () => { var a = target.sizeDelta; return k => target.sizeDelta = Vector2.Lerp(a, endValue, k); });

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, duration, () => target.rotation, q => target.rotation = q, endValue, mode);
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, duration, () => target.localRotation, q => target.localRotation = q, endValue, mode);
        static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform t, float d, Func<Quaternion> get, Action<Quaternion> set, Vector3 end, RotateMode mode)
            => Make<Quaternion, Vector3, QuaternionOptions>(t, d, () =>
            {
                var a = get();
                var e = a.eulerAngles;
                if (mode == RotateMode.WorldAxisAdd) return k => set(Quaternion.Euler(end * k) * a);
                if (mode == RotateMode.LocalAxisAdd) return k => set(a * Quaternion.Euler(end * k));
                // Fast takes the shorter way round each axis; FastBeyond360 goes to the angles as given.
                var b = mode == RotateMode.FastBeyond360 ? end : e + new Vector3(Near(e.x, end.x), Near(e.y, end.y), Near(e.z, end.z));
                return k => set(Quaternion.Euler(Vector3.Lerp(e, b, k)));
            });
        static float Near(float from, float to) { float d = (to - from) % 360f; return d > 180f ? d - 360f : d < -180f ? d + 360f : d; }

        /// <summary>
        /// pathType, pathMode, resolution and gizmoColor are ignored in this stub, so the path is
        /// always the one Path builds from the start point and the waypoints, unlike DOTween, which
        /// can also curve it (PathType.CatmullRom) or lock its orientation by mode.
        /// </summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => FollowPath(target, duration, () => target.position, v => target.position = v, path);
        public static TweenerCore<Vector3, Path, PathOptions> DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
            => FollowPath(target, duration, () => target.localPosition, v => target.localPosition = v, path);
        static TweenerCore<Vector3, Path, PathOptions> FollowPath(Transform t, float d, Func<Vector3> get, Action<Vector3> set, Vector3[] wps)
            => Make<Vector3, Path, PathOptions>(t, d, () =>
            {
                var pts = new Vector3[wps.Length + 1];
                pts[0] = get();
                wps.CopyTo(pts, 1);
                var p = new Path(pts);
                return k => set(p.At(k));
            });

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(target, duration, () => target.position, v => target.position = v, endValue, jumpPower, numJumps);
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
            => Jump(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps);
        static Sequence Jump(Transform t, float d, Func<Vector3> get, Action<Vector3> set, Vector3 end, float power, int jumps)
        {
            var s = DOTween.Sequence();
            s.target = t;
            return s.Append(Vec(t, d, get, set, a => k => Vector3.Lerp(a, end, k) + Vector3.up * (power * Mathf.Abs(Mathf.Sin(k * jumps * Mathf.PI)))));
        }

        /// <summary>
        /// elasticity is ignored in this stub, unlike DOTween, which uses it to set how far the
        /// punch swings back past the start value.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
            => Vec(target, duration, () => target.localScale, v => target.localScale = v, a => k => a + punch * (Mathf.Sin(k * vibrato * Mathf.PI) * (1f - k)));
        /// <summary>
        /// randomness is ignored in this stub, unlike DOTween, which turns the shake direction by a
        /// random amount of up to that many degrees.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
            => Vec(target, duration, () => target.localPosition, v => target.localPosition = v, a => k => k >= 1f ? a : a + Shake(strength, vibrato, k, fadeOut));
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
            => Make<Quaternion, Vector3, QuaternionOptions>(target, duration, () =>
            {
                var a = target.localRotation;
                return k => target.localRotation = k >= 1f ? a : a * Quaternion.Euler(Shake(strength, vibrato, k, fadeOut));
            });
        // A steady, repeatable shake (no random numbers, so the game's own Random sequence is untouched).
        static Vector3 Shake(Vector3 s, int vibrato, float k, bool fadeOut)
        {
            float w = k * vibrato * 2f * Mathf.PI, f = fadeOut ? 1f - k : 1f;
            return new Vector3(s.x * Mathf.Sin(w), s.y * Mathf.Sin(w * 1.3f + 1f), s.z * Mathf.Sin(w * 0.7f + 2f)) * f;
        }

        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
            => C(target, duration, a => endValue);
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
            => C(target, duration, a => new Color(a.r, a.g, a.b, endValue));
        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
            => F(target, duration, () => target.alpha, v => target.alpha = v, endValue);
        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
            => F(target, duration, () => target.fillAmount, v => target.fillAmount = v, endValue);
        // Writes the new text in from the left over the old one.
        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
            => Make<string, string, StringOptions>(target, duration, () =>
            {
                // scrambleMode, scrambleChars and richTextEnabled are ignored in this stub, unlike
                // DOTween, which can fill the unwritten part with scrambled characters and steps
                // over rich text tags.
                string a = target.text ?? "";
                return k => { int n = (int)Math.Round(endValue.Length * k); target.text = endValue.Substring(0, n) + (a.Length > n ? a.Substring(n) : ""); };
            });

        // Pauses the running tweens of this target; gives how many.
        public static int DOPause(this Component target) => DOTweenRunner.Pause(target);
        // Kills the running tweens of this target, without completing them; gives how many.
        public static int DOKill(this Component target) => DOTweenRunner.Kill(target);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        /// <summary>
        /// The ease is ignored in this stub, unlike DOTween, which shapes each tween's progress by
        /// it and uses OutQuad when none is set.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) => s.Add(s.duration, t, null);
        public static Sequence Join(this Sequence s, Tween t) => s.Add(s.lastAt, t, null);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Add(atPosition, t, null);
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) => s.Add(s.duration, null, callback);
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) => s.Add(atPosition, null, callback);
    }

    public static class TweenExtensions
    {
        // complete: jumps to the end first (an endless loop to the end of one round) and runs OnComplete.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) { if (t.loops < 0) t.loops = 1; t.Goto(t.FullLength); }
            t.killed = true;
        }
        public static T Pause<T>(this T t) where T : Tween { if (t != null) t.playing = false; return t; }
        public static T Play<T>(this T t) where T : Tween { if (t != null) t.playing = true; return t; }
    }

    // The DOTween Pro inspector components: their tweens are set up in scenes, which are not here, so they run nothing.
    public class DOTweenAnimation : MonoBehaviour
    {
        public void DOPlay() { }
        public void DOPause() { }
        public void DORestart(bool fromHere = false) { }
    }

    public class DOTweenPath : MonoBehaviour
    {
        public void DOPlay() { }
        public void DORestart(bool fromHere = false) { }
    }
}
