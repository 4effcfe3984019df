// Stand-in for DOTween (DG.Tweening): tweens move their value linearly over game time and call their completion when done.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool killed;
        internal TweenCallback onComplete;

        // Moves the tween on by deltaTime; true once it has reached its end.
        internal bool Advance(float deltaTime)
        {
            if (!started)
            {
                started = true;
                CaptureStart();
            }
            elapsed += deltaTime;
            if (elapsed >= duration) return true;
            // Real DOTween eases with Ease.OutQuad by default. This stub passes the raw fraction,
            // so halfway through t is 0.5 rather than 0.75.
            ApplyAt(elapsed / duration);
            return false;
        }

        // Sets the end value, then calls the completion (once).
        internal void Complete()
        {
            if (killed) return;
            if (!started)
            {
                started = true;
                CaptureStart();
            }
            ApplyAt(1f);
            killed = true;
            TweenCallback callback = onComplete;
            onComplete = null;
            if (callback != null) callback();
        }

        protected abstract void CaptureStart();
        protected abstract void ApplyAt(float t);
    }

    public abstract class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }
    }

    // The running tweens, moved on once per frame by the engine's tick.
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            // Unsubscribe first so the handler is there exactly once, even after the host resets its event.
            EngineHost.Tick -= Update;
            EngineHost.Tick += Update;
            tweens.Add(tween);
        }

        internal static int Kill(UnityEngine.Object target, bool complete)
        {
            int count = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                count++;
                if (complete)
                {
                    try { t.Complete(); }
                    catch (Exception e) { Debug.LogError(e); }
                }
                t.killed = true;
            }
            tweens.RemoveAll(t => t.killed);
            return count;
        }

        private static void Update(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                if (t.target == null)
                {
                    t.killed = true;
                    continue;
                }
                try
                {
                    if (t.Advance(deltaTime)) t.Complete();
                }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogError(e);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    // The DOxxx shortcuts the game calls.
    public static class ShortcutExtensions
    {
        private static TweenerCore<T, T, NoOptions> To<T>(UnityEngine.Object target, Func<T> getter, Action<T> setter,
            T endValue, float duration, Func<T, T, float, T> lerp)
        {
            var tween = new TweenerCore<T, T, NoOptions>(target, getter, setter, endValue, duration, lerp);
            DOTween.Add(tween);
            return tween;
        }

        // At t = 1 each gives the end value exactly.
        private static Vector2 Lerp2(Vector2 a, Vector2 b, float t) { return t >= 1f ? b : a + (b - a) * t; }
        private static Vector3 Lerp3(Vector3 a, Vector3 b, float t) { return t >= 1f ? b : a + (b - a) * t; }
        private static float LerpF(float a, float b, float t) { return t >= 1f ? b : a + (b - a) * t; }

        private static Vector2 Snap(Vector2 v) { return new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)); }
        private static Vector3 Snap(Vector3 v) { return new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)); }

        public static TweenerCore<Vector2, Vector2, NoOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.anchoredPosition, v => target.anchoredPosition = snapping ? Snap(v) : v, endValue, duration, Lerp2);
        }

        public static TweenerCore<float, float, NoOptions> DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.anchoredPosition.y, y =>
            {
                Vector2 p = target.anchoredPosition;
                p.y = snapping ? (float)Math.Round(y) : y;
                target.anchoredPosition = p;
            }, endValue, duration, LerpF);
        }

        public static TweenerCore<Vector2, Vector2, NoOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.sizeDelta, v => target.sizeDelta = snapping ? Snap(v) : v, endValue, duration, Lerp2);
        }

        public static TweenerCore<Vector3, Vector3, NoOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp3);
        }

        public static TweenerCore<Vector3, Vector3, NoOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, NoOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.position, v => target.position = snapping ? Snap(v) : v, endValue, duration, Lerp3);
        }

        // Fast takes the shortest way round on each axis; FastBeyond360 goes the whole way; the AxisAdd modes add endValue.
        public static TweenerCore<Vector3, Vector3, NoOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, (from, to, t) =>
            {
                Vector3 delta;
                if (mode == RotateMode.Fast) delta = new Vector3(ShortDelta(from.x, to.x), ShortDelta(from.y, to.y), ShortDelta(from.z, to.z));
                else if (mode == RotateMode.FastBeyond360) delta = to - from;
                else delta = to;
                // Here WorldAxisAdd and LocalAxisAdd behave the same, both adding endValue to the
                // Euler angles. DOTween instead applies the added rotation about world or local
                // axes respectively.
                return from + delta * Math.Min(t, 1f);
            });
        }

        private static float ShortDelta(float from, float to)
        {
            float d = (to - from) % 360f;
            if (d > 180f) d -= 360f;
            if (d < -180f) d += 360f;
            return d;
        }

        public static TweenerCore<Color, Color, NoOptions> DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
        {
            return To(target, () => target.color, c => target.color = c, WithAlpha(target.color, endValue), duration,
                (from, to, t) => WithAlpha(target.color, LerpF(from.a, to.a, t)));
        }

        private static Color WithAlpha(Color c, float a) { c.a = a; return c; }

        // Kills the tweens of this target; with complete, they first jump to their end and call their completion.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}

namespace DG.Tweening.Core
{
    // The options slot of DOTween's generic tweener; this stand-in has no options.
    public struct NoOptions { }

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly Func<T1> getter;
        private readonly Action<T1> setter;
        private readonly Func<T1, T2, float, T1> lerp;
        private readonly T2 endValue;
        private T1 startValue;

        public TweenerCore(UnityEngine.Object target, Func<T1> getter, Action<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        protected override void CaptureStart() { startValue = getter(); }

        protected override void ApplyAt(float t) { setter(lerp(startValue, endValue, t)); }
    }
}
