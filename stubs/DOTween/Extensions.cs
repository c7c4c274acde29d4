// Stand-in for DOTween (DG.Tweening): settings, control and Transform shortcut extensions.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// Takes only the ease type; this stub lacks DOTween's SetEase overloads that also take
        /// overshoot, or amplitude and period.
        /// </summary>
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

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onPlay = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);

        public static bool IsActive(this Tween t) => t != null && t.active;

        public static bool IsPlaying(this Tween t) => t != null && t.active && t.isPlaying && !t.isComplete;

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.isPlaying) return t;
            t.isPlaying = true;
            if (t.started) t.onPlay?.Invoke();
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOMove, DOMoveY, DOLocalMove and DOLocalMoveY take no snapping argument here, unlike
        /// DOTween's, which can round values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => To(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
            => To(target, () => target.position.y, y => target.position = With(target.position, 1, y), endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => To(target, () => target.localPosition.y, y => target.localPosition = With(target.localPosition, 1, y), endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => To(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
            => To(target, () => target.localScale.y, y => target.localScale = With(target.localScale, 1, y), endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, false, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, true, endValue, duration, mode);

        // Swings the local rotation by punch and back, vibrato half-swings per second, each smaller;
        // swings against the punch reach elasticity of its size.
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            Vector3 start = default;
            float swings = Math.Max(2f, vibrato * duration);
            return new Tweener(target, duration, () => start = target.localRotation.eulerAngles, f =>
            {
                float wave = MathF.Sin(f * swings * MathF.PI) * (1f - f);
                target.localRotation = Quaternion.Euler(start + punch * (wave < 0f ? wave * elasticity : wave));
            }).SetEase(Ease.Linear);
        }

        // Shakes the local position through vibrato points per second, each within strength and
        // smaller than the one before, turned by up to randomness degrees; it ends where it began.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f)
        {
            // There is no snapping or fadeOut argument here, unlike DOTween, so the shake cannot
            // be kept at full strength to its end.
            Vector3 start = default;
            Vector3[] points = null;
            return new Tweener(target, duration, () =>
            {
                start = target.localPosition;
                int n = Math.Max(2, (int)(vibrato * duration));
                points = new Vector3[n + 1];
                for (int i = 0; i < n; i++)
                {
                    Vector3 p = strength * ((1f - (float)i / n) * ((i & 1) == 0 ? 1f : -1f));
                    float a = UnityEngine.Random.Range(-randomness, randomness) * Mathf.Deg2Rad;
                    points[i + 1] = i == n - 1 ? Vector3.zero : new Vector3(p.x * MathF.Cos(a) - p.y * MathF.Sin(a), p.x * MathF.Sin(a) + p.y * MathF.Cos(a), p.z);
                }
            }, f =>
            {
                float k = f * (points.Length - 1);
                int i = Math.Min((int)k, points.Length - 2);
                target.localPosition = start + points[i] + (points[i + 1] - points[i]) * (k - i);
            }).SetEase(Ease.Linear);
        }

        // Moves to endValue in a straight line while hopping numJumps times (at least once) jumpPower high.
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // There is no snapping argument here, unlike DOTween's DOJump.
            int jumps = Math.Max(1, numJumps);
            Vector3 start = default;
            Tweener move = new Tweener(target, duration, () => start = target.position, f =>
            {
                float hop = f * jumps - MathF.Floor(f * jumps);
                Vector3 p = start + (endValue - start) * f;
                p.y += jumpPower * 4f * hop * (1f - hop);
                target.position = p;
            }).SetEase(Ease.Linear);
            Sequence s = DOTween.Sequence().Append(move);
            s.target = target;
            return s;
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target, complete);

        static Tweener To(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 start = default;
            return new Tweener(target, duration, () => start = get(), f => set(start + (end - start) * f));
        }

        static Tweener To(Transform target, Func<float> get, Action<float> set, float end, float duration)
        {
            float start = 0f;
            return new Tweener(target, duration, () => start = get(), f => set(start + (end - start) * f));
        }

        static Vector3 With(Vector3 v, int axis, float value)
        {
            v[axis] = value;
            return v;
        }

        // Fast takes the shortest turn on each axis, FastBeyond360 turns the whole difference,
        // LocalAxisAdd turns by endValue around the object's own axes.
        static Tweener Rotate(Transform target, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion startRotation = default;
            Vector3 start = default, change = default;
            return new Tweener(target, duration, () =>
            {
                startRotation = local ? target.localRotation : target.rotation;
                start = startRotation.eulerAngles;
                change = mode == RotateMode.LocalAxisAdd ? endValue : endValue - start;
                if (mode == RotateMode.Fast)
                {
                    change = new Vector3(Mathf.DeltaAngle(0f, change.x), Mathf.DeltaAngle(0f, change.y), Mathf.DeltaAngle(0f, change.z));
                }
            }, f =>
            {
                Quaternion q = mode == RotateMode.LocalAxisAdd ? startRotation * Quaternion.Euler(change * f) : Quaternion.Euler(start + change * f);
                if (local) target.localRotation = q;
                else target.rotation = q;
            });
        }
    }
}
