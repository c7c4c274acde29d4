// Stand-in for DOTween (DG.Tweening): the Ease values the game uses and their curves.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear, InQuad, OutQuad, InOutQuad, InCubic, InOutSine, InExpo,
        InBack, OutBack, InOutBack, OutBounce, OutElastic
    }

    static class EaseCurves
    {
        /// <summary>
        /// Back eases always use this overshoot and OutElastic a fixed period, unlike DOTween,
        /// whose SetEase overloads can change overshoot, amplitude and period.
        /// </summary>
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return t * (2f - t);
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
                case Ease.InCubic: return t * t * t;
                case Ease.InOutSine: return 0.5f * (1f - MathF.Cos(MathF.PI * t));
                case Ease.InExpo: return t <= 0f ? 0f : MathF.Pow(2f, 10f * (t - 1f));
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                case Ease.InOutBack:
                    const float s = Overshoot * 1.525f;
                    t *= 2f;
                    if (t < 1f) return 0.5f * t * t * ((s + 1f) * t - s);
                    t -= 2f;
                    return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
                case Ease.OutBounce: return Bounce(t);
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return MathF.Pow(2f, -10f * t) * MathF.Sin((t - 0.075f) * 2f * MathF.PI / 0.3f) + 1f;
                default: return t;
            }
        }

        static float Bounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
