// Replacement for the DOTween library (DG.Tweening): each tween, after its delay, moves its value
// from the current one to the target over its duration on the engine clock, with the game's eases,
// ends exactly on the target and then calls OnComplete; a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InCubic,
        OutCubic,
        OutQuad,
        OutElastic
    }

    public enum PathType
    {
        Linear,
        CatmullRom
    }

    public enum PathMode
    {
        Ignore,
        Full3D
    }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal float delay;
        internal TweenCallback onComplete;
        internal Action begin;
        internal Action<float, bool> apply;
        internal bool started;

        internal static float Evaluate(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return k;
                case Ease.InCubic:
                    return k * k * k;
                case Ease.OutCubic:
                    return 1 - (1 - k) * (1 - k) * (1 - k);
                case Ease.OutElastic:
                    return k <= 0 ? 0 : (float)(Math.Pow(2, -10 * k) * Math.Sin((k - 0.075) * 2 * Math.PI / 0.3) + 1);
                default:
                    return 1 - (1 - k) * (1 - k);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Add<TV>(UnityEngine.Object target, Func<TV> get, Action<TV> set, TV end, float duration, Func<TV, TV, float, TV> lerp)
        {
            TV start = default;
            var t = new Tweener { target = target, duration = duration };
            t.begin = () => start = get();
            t.apply = (k, last) => set(last ? end : lerp(start, end, k));
            tweens.Add(t);
            return t;
        }

        internal static void Tick(float dt)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (t.delay > 1e-5f)
                {
                    t.delay -= dt;
                    continue;
                }
                if (!t.started)
                {
                    t.started = true;
                    t.begin();
                }
                t.elapsed += dt;
                bool last = t.duration <= 0 || t.elapsed >= t.duration - 1e-5f;
                t.apply(last ? 1 : Tween.Evaluate(t.ease, t.elapsed / t.duration), last);
                if (last)
                {
                    tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }

        internal static void Kill(UnityEngine.Object target, bool complete)
        {
            foreach (Tween t in tweens.Where(t => t.target == target).ToList())
            {
                tweens.Remove(t);
                if (complete)
                {
                    t.apply(1, true);
                    t.onComplete?.Invoke();
                }
            }
        }

        internal static void Clear()
        {
            tweens.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        static Color Alpha(Color c, float a) => new Color(c.r, c.g, c.b, a);

        static Tweener To(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration) =>
            TweenManager.Add(target, get, set, end, duration, (a, b, k) => a + (b - a) * k);

        static Tweener To(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            TweenManager.Add(target, get, set, end, duration, Vector3.LerpUnclamped);

        static Tweener To(UnityEngine.Object target, Func<Color> get, Action<Color> set, Color end, float duration) =>
            TweenManager.Add(target, get, set, end, duration, Color.LerpUnclamped);

        /// <summary>Stops the target's tweens; with complete, each first jumps to its end and calls OnComplete.</summary>
        public static void DOKill(this Component target, bool complete = false) => TweenManager.Kill(target, complete);

        public static Tweener DOFade(this SpriteRenderer r, float end, float duration) =>
            To(r, () => r.color.a, a => r.color = Alpha(r.color, a), end, duration);

        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            To(g, () => g.color.a, a => g.color = Alpha(g.color, a), end, duration);

        public static Tweener DOFade(this AudioSource s, float end, float duration) =>
            To(s, () => s.volume, v => s.volume = v, end, duration);

        public static Tweener DOColor(this Camera c, Color end, float duration) =>
            To(c, () => c.backgroundColor, v => c.backgroundColor = v, end, duration);

        public static Tweener DOColor(this Material m, Color end, float duration) =>
            To(m, () => m.color, v => m.color = v, end, duration);

        public static Tweener DOColor(this TMP_Text t, Color end, float duration) =>
            To(t, () => t.color, v => t.color = v, end, duration);

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            To(t, () => t.localScale, v => t.localScale = v, end, duration);

        public static Tweener DOMove(this Transform t, Vector3 end, float duration) =>
            To(t, () => t.position, v => t.position = v, end, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration) =>
            To(t, () => t.localPosition, v => t.localPosition = v, end, duration);

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration) =>
            To(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), end, duration);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration) =>
            To(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, duration);

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 end, float duration) =>
            To(t, () => t.sizeDelta, v => t.sizeDelta = v, end, duration);

        public static Tweener DOValue(this Slider s, float end, float duration) =>
            To(s, () => s.value, v => s.value = v, end, duration);

        /// <summary>Moves along the waypoints at an even speed, from the current position.</summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.CatmullRom,
            PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored: the position moves in
            // straight lines between waypoints, unlike DOTween, where a CatmullRom path curves
            // through them.
            var points = new List<Vector3>();
            Tweener tween = To(t, () => 0f, k =>
            {
                float length = 0;
                for (int i = 1; i < points.Count; i++)
                {
                    length += Vector3.Distance(points[i - 1], points[i]);
                }
                float left = k * length;
                for (int i = 1; i < points.Count; i++)
                {
                    float d = Vector3.Distance(points[i - 1], points[i]);
                    if (left <= d || i == points.Count - 1)
                    {
                        t.position = Vector3.LerpUnclamped(points[i - 1], points[i], d == 0 ? 1 : Math.Min(left / d, 1));
                        return;
                    }
                    left -= d;
                }
            }, 1f, duration);
            Action begin = tween.begin;
            tween.begin = () =>
            {
                begin();
                points.Add(t.position);
                points.AddRange(path);
            };
            return tween;
        }
    }
}
